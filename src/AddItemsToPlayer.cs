/*
 * When this object gets a click, it gives the player grenades by calling Player.BuyConsumable six
 * times. The calls cover the individual and group variants of the distraction, explosive and toxic
 * types, and each passes the same 0, 10 and false arguments.
 */
using UnityEngine;

public class AddItemsToPlayer : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	}
	
	/// <summary>
	/// Click message handler; all the work happens in GiveItems.
	/// </summary>
	void OnClick()
	{
		GiveItems();
	}
	
	private void GiveItems()
	{

		// Only the combat item type changes between these calls.
		Player.BuyConsumable(ConsumableBuyButton.ItemType.Grenade, DataCombatItems.CombatItemsType.Individual_Distraction, 0, 10, false);
		Player.BuyConsumable(ConsumableBuyButton.ItemType.Grenade, DataCombatItems.CombatItemsType.Individual_Explosive, 0, 10, false);
		Player.BuyConsumable(ConsumableBuyButton.ItemType.Grenade, DataCombatItems.CombatItemsType.Individual_Toxic, 0, 10, false);
		Player.BuyConsumable(ConsumableBuyButton.ItemType.Grenade, DataCombatItems.CombatItemsType.Group_Distraction, 0, 10, false);
		Player.BuyConsumable(ConsumableBuyButton.ItemType.Grenade, DataCombatItems.CombatItemsType.Group_Explosive, 0, 10, false);
		Player.BuyConsumable(ConsumableBuyButton.ItemType.Grenade, DataCombatItems.CombatItemsType.Group_Toxic, 0, 10, false);
	}
 }
