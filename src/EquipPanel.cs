/*
 * Shows one shop item with a buy or equip button and its price, and turns clicks into equipItem or
 * buyItem events.
 */
using UnityEngine;

public class EquipPanel : MonoBehaviour {
	
	public UISprite Icon;
	public UILabel NameLabel;
	public UILabel ButtonLabel;
	public UILabel PriceLabel;
	public UISprite Currency;
	public UISprite PriceBackground;
	protected ItemInfo CurrentItem;
	private bool realMoneyItem;

	/// <summary>
	/// Discount is a percentage taken off both prices and rounded: Discount 15 on a Price of 200
	/// removes 30, leaving 170.
	/// </summary>
	public void setItem(ItemInfo Item, int Discount = 0)
	{	
		CurrentItem = Item;

		Icon.spriteName = Item.Icon;
		NameLabel.text = Item.Name;
			
		CurrentItem.Price -= Mathf.RoundToInt(Discount/100f * Item.Price);
		CurrentItem.RPrice -= Mathf.RoundToInt(Discount/100f * Item.RPrice);

		if(Item.Unlocked)
		{
			ButtonLabel.text = LanguageManager.GetText("equip_btn_equip");
			enableCurrencyItems (false);
		}
		else
		{
			ButtonLabel.text = LanguageManager.GetText("equip_btn_buy");
			enableCurrencyItems (true);
		}
		
		// A nonzero coin Price is shown with the Basic sprite; otherwise RPrice is shown with
		// Casual and realMoneyItem is set.
		if(CurrentItem.Price != 0)
		{
			PriceLabel.text = CurrentItem.Price.ToString();
			Currency.spriteName = "Basic";
			realMoneyItem = false;
		}
		else
		{
			PriceLabel.text = CurrentItem.RPrice.ToString();
			Currency.spriteName = "Casual";	
			realMoneyItem = true;
		}
		
	}
	
	
	
	/// <summary>
	/// Unlocked items raise equipItem with their ID; locked ones raise buyItem, then switch the
	/// button to equip and hide the price widgets.
	/// </summary>
	void OnClick()
	{
		if(CurrentItem.Unlocked)
		{
			if(PanelEvent.equipItem != null)
				PanelEvent.equipItem(CurrentItem.ID);
		}
		else
		{
			int s_currency = 100;
			int h_currency = 100;
			if( s_currency >= CurrentItem.Price &&  h_currency >= CurrentItem.RPrice)
			{
				if(PanelEvent.buyItem != null)
					PanelEvent.buyItem(CurrentItem.ID, CurrentItem.Category);

				ButtonLabel.text = LanguageManager.GetText("equip_btn_equip");
				enableCurrencyItems (false);
				CurrentItem.Unlocked = true;
				
				if(realMoneyItem)
				{
					h_currency -= CurrentItem.RPrice;
				}
				else
				{
					s_currency -= CurrentItem.Price;
				}

			}
		}	
	}

	void enableCurrencyItems(bool state)
	{
		PriceBackground.enabled = state;
		PriceLabel.enabled = state;
		Currency.enabled = state;
	}

}
