/*
 * This action button sits under the selected store item, and MyType decides whether it equips,
 * buys or unequips. StoreSelectedItem links itself through SetStoreSelectedItemClass and sets the
 * item through SetEquipmentBuyInfo. A click advances any tutorial, performs the action through
 * Player and the preview character, reports back so the panel relabels the button, then refreshes
 * the weapon and owned-item icons. While a weapon slot index is set, equip and buy only hide the
 * buttons and show a select-slot message.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoreItemButton : MonoBehaviour 
{
	public GameObject CustomizationObj;
	public GameObject StoreCharacterObj;
	private Customization MyCustomization;
	
	public GameObject ButtonsContainerObj;
	
	public TweenScale m_messageObjSelectSlot;
	public ChangeUIPanel m_ChangeUIPanel;
	
	private CustomItem MyItem;
	
	private bool PayWithHardCurrency;
	private int HardCurrencyPrice;
	private int SoftCurrencyPrice;

	private StoreSelectedItem MyStoreSelected;
	
	private StoreVigilanteCustomizer MyVigilante;
	
	private WeaponIconManager WeapIconMngr;
	
	public int WeaponIndex = -1;
	
	public enum TYPE
	{
		EQUIP_ITEM,
		BUY_ITEM,
		UNEQUIP_ITEM
	};
	public TYPE MyType;
	/// <summary>
	/// Never changed here, so every purchase from this button is for one unit.
	/// </summary>
	private int Quantity = 1;
	
	public List<GameObject> PriceStuff = new List<GameObject>();
	public UILabel ButtonLabel;
	public GameObject MoneyNotificationObj;
	
	public CustomItem GetItem()
	{
		return MyItem;
	}
	
	// Use this for initialization
	void Start ()
	{
		MyCustomization = (Customization)GameObject.FindObjectOfType(typeof(Customization));
		MyVigilante = StoreCharacterObj.GetComponent<StoreVigilanteCustomizer>();
		
		WeapIconMngr = (WeaponIconManager)GameObject.FindObjectOfType(typeof(WeaponIconManager));
	}
	
	
	public void SetStoreSelectedItemClass(StoreSelectedItem _ob)
	{
		MyStoreSelected = _ob;
	}
	
	void OnClick()
	{
		print(MyItem.name);

		if(MyStoreSelected.TutoManager != null)
		{
			MyStoreSelected.TutoManager.NextTuto();
		}
		
		if(MyStoreSelected.TutoManagerW != null)
		{
			MyStoreSelected.TutoManagerW.NextTuto();
		}
		switch(MyType)
		{
			case TYPE.EQUIP_ITEM:
			// A non-negative store weapon index means a slot is being chosen: the button container
			// shrinks away and the select-slot message plays instead of equipping now.
			if(Player.GetCurrentWeaponStoreIndex() >= 0)
			{
				WeapIconMngr.UpdateIcons();
				ButtonsContainerObj.GetComponent<TweenScale>().PlayReverse();
				m_messageObjSelectSlot.PlayForward();
				m_ChangeUIPanel.ShowBackground();
			}
			else
			{
				MyVigilante.PreviewItem(MyItem, false);
				Player.EquipItem(MyItem);
				MyStoreSelected.ItemEquipped();
				MyVigilante.ItemWasBoughtOrEquipped();
			}
			break;
			case TYPE.BUY_ITEM:
			if(Player.GetCurrentWeaponStoreIndex() >= 0)
			{
				// In slot mode this branch only checks the price against the matching balance; it
				// calls neither Player.Buy nor any currency removal.
				if(PayWithHardCurrency == true && HardCurrencyPrice <= Player.GetHardCurrency())
				{
					WeapIconMngr.UpdateIcons();
					
					ButtonsContainerObj.GetComponent<TweenScale>().PlayReverse();
					m_messageObjSelectSlot.PlayForward();
					m_ChangeUIPanel.ShowBackground();
					PriceStuffEnable(false);
					
					LorlabexPlugins.GetInstance().FlurryTrackEvent(MyItem.name);
				}
				else if(PayWithHardCurrency == false && SoftCurrencyPrice <= Player.GetSoftCurrency())
				{
					WeapIconMngr.UpdateIcons();
					
					ButtonsContainerObj.GetComponent<TweenScale>().PlayReverse();
					m_messageObjSelectSlot.PlayForward();
					m_ChangeUIPanel.ShowBackground();
					PriceStuffEnable(false);
					LorlabexPlugins.GetInstance().FlurryTrackEvent(MyItem.name);
				}
				else
				{
					MoneyNotificationObj.SetActive(true);
				}
			}
			else if(Player.Buy(MyItem, PayWithHardCurrency, Quantity, (PayWithHardCurrency == true ? HardCurrencyPrice : SoftCurrencyPrice)))
			{
				// The purchase succeeded, so the item is also equipped at once; after ItemBought
				// and then ItemEquipped, the button is left as unequip.
				AudioManager.GetInstance().PlayAudioFX("buy");
				
				MyStoreSelected.ItemBought();
				Player.EquipItem(MyItem);
				MyStoreSelected.ItemEquipped();
				MyVigilante.ItemWasBoughtOrEquipped();
				
				PriceStuffEnable(false);
				
			}
			else
			{
				// Player.Buy returned false, which is shown as a money shortage.
				MoneyNotificationObj.SetActive(true);
			}
			break;
			case TYPE.UNEQUIP_ITEM:
			MyVigilante.UnEquip(MyItem);
			Player.Unequip(MyItem);
			MyStoreSelected.ItemUnequipped();
			MyVigilante.SetIsInPreview(true,0);
			break;
		}
		
		// Start may not have found a WeaponIconManager, hence the check.
		if(WeapIconMngr != null)
		{
			WeapIconMngr.UpdateIcons();
		}
		
		MyCustomization.UpdateOwnedIcons();
	}
	
	/// <summary>
	/// Buys and equips without the slot-mode check, the preview character update or the price
	/// hiding that OnClick performs.
	/// </summary>
	public void ForceBuy()
	{
		if(Player.Buy(MyItem, PayWithHardCurrency, Quantity, (PayWithHardCurrency == true ? HardCurrencyPrice : SoftCurrencyPrice)))
		{
			AudioManager.GetInstance().PlayAudioFX("buy");
			
			MyStoreSelected.ItemBought();
			Player.EquipItem(MyItem);
			MyStoreSelected.ItemEquipped();
		}
	}
	
	public void PriceStuffEnable(bool _enable)
	{
		for(int i = 0; i < PriceStuff.Count; ++i )
		{
			PriceStuff[i].SetActive(_enable);
		}
	}
	
	public void SetEquipmentBuyInfo(CustomItem _item)
	{
		MyItem = _item;
		// The item's currency decides which price is set and the other is zeroed, so the price
		// handed to Player.Buy always matches PayWithHardCurrency.
		PayWithHardCurrency = (_item.m_ArmorWeaponsDatabase.m_Currency == CustomItem.Currency.Diamond);
		if(PayWithHardCurrency == true)
		{
			HardCurrencyPrice = _item.m_ArmorWeaponsDatabase.m_BaseStats.m_Cost;
			SoftCurrencyPrice = 0;
		}
		else
		{
			SoftCurrencyPrice = _item.m_ArmorWeaponsDatabase.m_BaseStats.m_Cost;
			HardCurrencyPrice = 0;
		}
		
		// Price widgets show only for BUY_ITEM, so MyType must be set before this call, which
		// StoreSelectedItem does.
		switch(MyType)
		{
			case TYPE.BUY_ITEM:
			PriceStuffEnable(true);
			break;
			
			case TYPE.EQUIP_ITEM:
			PriceStuffEnable(false);
			break;
			
			case TYPE.UNEQUIP_ITEM:
			PriceStuffEnable(false);
			break;
		}
	}
}
