/*
 * Shows either a sale offer with its name, icon and discount text or a no-sale placeholder; a
 * click forwards the stored item's ID, category and discount to saleItem.
 */
using UnityEngine;

public class SalePanel : MonoBehaviour {
	
	public UISprite Icon;
	public UILabel NameLabel;
	public UILabel DiscountLabel;
	
	public GameObject saleItem;
	public GameObject noSale;
	
	private SaleStruct CurrentItem;
	
	public void setSaleItem(SaleStruct Item)
	{
		
		saleItem.SetActive(true);
		noSale.SetActive(false);
		CurrentItem = Item;
		NameLabel.text = Item.Name;
		// A Discount of 25 shows as "25% Off!".
		DiscountLabel.text = Item.Discount + "% Off!";
		Icon.spriteName = Item.Icon;
	}
	
	public void setNoSale()
	{
		saleItem.SetActive(false);
		noSale.SetActive(true);
	}
	
	void OnClick()
	{
		if(PanelEvent.saleItem != null)
			PanelEvent.saleItem(CurrentItem.ID, CurrentItem.Category, CurrentItem.Discount);
	}
	
}
