/*
 * Minimal challenge subclass whose constructors match both CreateChallengeInstance overloads;
 * CheckChallenge logs and always returns false.
 */
using UnityEngine;

public class TemplateChallenge : Challenge
{
	public TemplateChallenge():base()
	{}

	public TemplateChallenge(ChallengeType type, ChallengeTier tier, string nameId, string titleId, string msgId, string reward):
		base(type, tier, nameId, titleId, msgId, reward)
	{
	}

	public override bool CheckChallenge()
	{
		Debug.Log(" Soy TemplateChallenge ");
		return false;
	}
}
