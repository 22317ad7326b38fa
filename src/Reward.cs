/*
 * Serializable reward record, built from the Rewards file by ChallengeManager and attached to
 * challenges by RewardId.
 */
using UnityEngine;

[System.Serializable]
public class Reward  
{
	#region Enumerations
	public enum RewardType{
		Money, 
		Gems,
		Item,
		Consumable
	};
	#endregion Enumerations
	#region Constructors
	/// <summary>
	/// The isRandom argument is what sets IsHidden.
	/// </summary>
	public Reward(string rewardId, RewardType type, Challenge.ChallengeTier tier, bool isRandom, string rewardItem, int quantity)
	{
		RewardId = rewardId;
		RewardItem = rewardItem;
		IsHidden = isRandom;
		Type = type;
		Tier = tier;
		Quantity = quantity;
	}
	#endregion Constructors
	public string RewardId {get;set;}
	public RewardType Type {get;set;}
	public Challenge.ChallengeTier Tier {get;set;}
	public bool IsHidden{ get; set; }
	public string RewardItem {get;set;}
	public int Quantity {get;set;}
}
