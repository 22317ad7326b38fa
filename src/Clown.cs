/*
 * Challenge subclass whose check only logs a tag and returns false, so IsCompleted stays false.
 */
using UnityEngine;

public class Clown:Challenge
{
	GameObject HUD;
	public Clown():base(){}
	
	public Clown(ChallengeType type, ChallengeTier tier, string nameId, string titleId, string msgId, string reward)
		:base(type, tier,nameId,titleId, msgId,reward)
	{
		
	}
	
	public override bool CheckChallenge()
	{
		Debug.Log(" Soy Clown");
		return false;
	}
}
