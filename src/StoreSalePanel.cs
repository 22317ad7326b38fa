/*
 * A sale tile. SetItemInfo shows the item's icon at its atlas size and uses the sale discount as
 * the price. A click sends the item, marked not owned, to the StoreSelectedItem panel with that
 * rect and the discount price. Awake finds the sprite, the price label and the panel by fixed
 * child names relative to the parent.
 */
using UnityEngine;

public class StoreSalePanel : MonoBehaviour 
{
	public bool IsWeapons;
	
	private CustomItem Info;
	private SaleStruct Sale;
	
	private UILabel PriceLabel;
	private UISprite Sprite;
	
	private UISprite ButtonFrame;
	private UILabel ButtonLabel;
	
	
	private StoreSelectedItem SelectedItem;

	private Rect SpriteRect;
	
	
	public void SetItemInfo(SaleStruct _sale, CustomItem _item)
	{
		this.Sale = _sale;
		this.Info = _item;
		
		Sprite.spriteName = Info.m_ArmorWeaponsDatabase.m_imageIcon;
		// The icon's rect in the atlas gives its pixel size, which becomes the sprite's local
		// scale and is passed on when the tile is clicked.
		UISpriteData SpriteData = Sprite.atlas.GetSprite(Info.m_ArmorWeaponsDatabase.m_imageIcon);
		SpriteRect = new Rect(SpriteData.x, SpriteData.y, SpriteData.width, SpriteData.height);
		Sprite.transform.localScale = new Vector3(SpriteRect.width, SpriteRect.height, 1.0f);
		
		PriceLabel.text = ( Sale.Discount ).ToString();
	}
	
	void OnClick()
	{
		// SetItem comes first because, for an unowned item, it sets the price to the base cost;
		// SetPrice then overrides that with the discount.
		SelectedItem.SetItem(Info, Player.E_ITEM_OWNED.ITEM_NOT_OWNED, SpriteRect);
		SelectedItem.SetPrice(Sale.Discount);
	}


	void Awake()
	{
		if(IsWeapons == true)
		{
			Sprite = transform.parent.transform.Find ("WeaponSprite").gameObject.GetComponent<UISprite>();
		}
		else
		{
			Sprite = transform.parent.transform.Find ("Sprite").gameObject.GetComponent<UISprite>();
		}
		PriceLabel = transform.parent.transform.Find ("PriceNumLabel").gameObject.GetComponent<UILabel>();
		
		Transform RootObj = transform.parent;
		// The Panel/SelectedPanel path is looked up two levels above the parent.
		RootObj = RootObj.parent.parent;
		SelectedItem = RootObj.Find ("Panel").Find ("SelectedPanel").GetComponent<StoreSelectedItem>();
	}
}
