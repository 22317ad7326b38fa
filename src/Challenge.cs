/*
 * Base for challenges. It holds the text and reward identifiers of one challenge, reports
 * completion through the overridable CheckChallenge, and pays out the attached Reward by type into
 * the player's currencies or items.
 */
using System;
using UnityEngine;

public abstract class Challenge
{

	public string NameId { get; set; }
	
	public ChallengeType Type { get; set; }
	
	public ChallengeTier Tier { get; set; }
	
	public string TitleId { get; set; }
	
	public string MessageId { get; set; }
	
	public string RewardId { get; set; }
	
	public Reward Reward { get; set; }
	
	
	public Challenge()
	{
        NameId = "default Challenge";
        Type = ChallengeType.Attack;
        Tier = ChallengeTier.Low;
        TitleId = "defeault Title";
        MessageId = "Default message";
        RewardId = " default reward";
        // Reward stays null here and in the other constructor, so it must be assigned before
        // GiveReward, which reads Reward.Type.
        Reward = null;
    }
	
	public Challenge(ChallengeType type, ChallengeTier tier, string nameId, string titleId, string msgId, string rewardId)
	{
		Type = type;
		Tier = tier;
		NameId = nameId;
		TitleId = titleId;
		MessageId = msgId;
		RewardId = rewardId;
	}

	/// <summary>
	/// Evaluated on every read; with the base CheckChallenge it is always false.
	/// </summary>
	public bool IsCompleted 
	{
		get{
			return CheckChallenge();	
		}
	}	
	
	public virtual bool CheckChallenge()
	{
		return false;
		
	}
	
	public virtual void GiveReward()
	{
		switch (Reward.Type)
		{
			case Reward.RewardType.Money:
				// Soft currency is also added to the MoneyEarned record; gems are not recorded.
				Player.GiveSoftCurrency(Reward.Quantity);
                RecordsManager.MoneyEarned += Reward.Quantity;
				break;
			case Reward.RewardType.Gems:
				Player.GiveHardCurrency(Reward.Quantity);
				break;
			case Reward.RewardType.Consumable:
				break;
			case Reward.RewardType.Item:
	            CustomItem item = CustomItem.GetItemFromId(Reward.RewardItem);
				// An item is added only when the player does not own it yet, so a repeated reward
				// adds nothing.
				if (Player.Owns(item) == Player.E_ITEM_OWNED.ITEM_NOT_OWNED)
					Player.AddItem(item);
				break;
		}
	}
   
	public enum ChallengeType { Attack, Defense, Result }
   
	public enum ChallengeTier { Low, Mid, High }
   
	public override string ToString()
	{
		return " NameId "+ NameId + "  |  Type "+Type + " |  Tier "+Tier + "  | TitleId" + TitleId+ " | Message Id "+ MessageId;
	}

}
