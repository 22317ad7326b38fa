/*
 * Challenge subclass whose check only logs a tag and returns false, so IsCompleted is never true.
 */
using UnityEngine;

public class Untouchable:Challenge
{
	public Untouchable():base(){}
	
	public Untouchable(ChallengeType type, ChallengeTier tier, string nameId, string titleId, string msgId, string reward)
		:base(type, tier,nameId,titleId, msgId,reward)
	{
		
	}
	
	public override bool CheckChallenge()
	{
		Debug.Log(" Soy untouchable ");
		return false;
	}
}
