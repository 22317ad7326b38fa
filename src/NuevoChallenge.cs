/*
 * Challenge subclass using both base constructors; its check logs a tag and returns false, so
 * IsCompleted stays false.
 */
using UnityEngine;

public class NuevoChallenge : Challenge {
	public NuevoChallenge():base(){}
	public NuevoChallenge(ChallengeType type, ChallengeTier tier, string nameId, string titleId, string msgId, string reward)
		:base(type, tier,nameId,titleId, msgId,reward)
	{
	}
	
	public override bool CheckChallenge()
	{
		Debug.Log(" Soy NuevoChallenge ");
		return false;
	}
}
