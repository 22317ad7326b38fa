/*
 * The detail panel for the item chosen in the store. SetItem shows the item's icon, name and
 * price, previews it on the character, and sets up the linked StoreItemButton to buy, equip or
 * unequip based on ownership; CheckCurrentItemOwned redoes this for the current item using
 * Player.Owns. The button then calls ItemBought, ItemEquipped or ItemUnequipped to relabel itself.
 * Update hides PriceThingies every frame unless the item is unowned. Start must run first because
 * it finds the children and links the button.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoreSelectedItem : MonoBehaviour 
{
	public UISprite CurrencyIcon;
	public UISprite CurrencyLabel;
	
	private UILabel PriceLabel;
	private UILabel NameLabel;
	
	private UISprite Sprite;
	private UISprite ButtonFrame;
	private UILabel ButtonLabel;

	/// <summary>
	/// Holds the value the caller passed to SetItem; Update and CheckCurrentItemOwned ask
	/// Player.Owns directly instead.
	/// </summary>
	private Player.E_ITEM_OWNED IsOwned;
	
	private CustomItem Info;

	public TypeDataAbility[] m_DatasAbility;

	private int Price;
	private StoreItemButton MyButton;
	public GameObject MyVigilanteObj;
	
	public StoreVigilanteCustomizer MyVigilante;
	
	public TutorialEquipment TutoManager;
	public TutorialWeapon TutoManagerW;
	
	public List<GameObject> PriceThingies = new List<GameObject>();
	public UIAtlas HighlightAtlas;
	
	void Start()
	{
		GameObject button = transform.Find ("UI_EquipButton").gameObject;
		MyVigilante = MyVigilanteObj.GetComponent<StoreVigilanteCustomizer>();
		Sprite = transform.Find ("Sprite").gameObject.GetComponent<UISprite>();
		NameLabel = transform.Find ("NameLabel").gameObject.GetComponent<UILabel>();
		PriceLabel = transform.Find ("PriceLabel").gameObject.GetComponent<UILabel>();
		ButtonLabel = button.transform.Find ("Label").gameObject.GetComponent<UILabel>();
		ButtonFrame = button.transform.Find ("Frame").gameObject.GetComponent<UISprite>();
		MyButton = button.GetComponent<StoreItemButton>();
		// Gives the button a reference back to this panel so its clicks can call ItemBought,
		// ItemEquipped and ItemUnequipped.
		MyButton.SetStoreSelectedItemClass(this);
		
		
		// Everything stays hidden until SetItem chooses an item.
		NameLabel.enabled = false;
		PriceLabel.enabled = false;
		Sprite.enabled = false;
		ButtonLabel.enabled = false;
		ButtonFrame.enabled = false;
		
		if(CurrencyIcon.gameObject.activeSelf)
		{
			CurrencyIcon.gameObject.SetActive(false);
		}
	}
	
	public void SetPrice(int _price)
	{
		// Shows the currency widgets that Start hid.
		if(!CurrencyIcon.gameObject.activeSelf)
		{
			CurrencyIcon.gameObject.SetActive(true);
		}
		if(!CurrencyLabel.gameObject.activeSelf)
		{
			CurrencyLabel.gameObject.SetActive(true);
		}
		Price = _price;
		PriceLabel.text = (_price).ToString();
		// Coin items show the bills icon, and any other currency shows gems.
		if(Info.m_ArmorWeaponsDatabase.m_Currency==CustomItem.Currency.Coin)
		{
			CurrencyIcon.spriteName = "store_bills";
		}
		else
		{
			CurrencyIcon.spriteName = "store_gems";
		}
		// The icon is sized pixel-perfect and then cut to 60% with truncation, so a 45x30 icon
		// ends as 27x18.
		CurrencyIcon.MakePixelPerfect();
		CurrencyIcon.height = (int) (CurrencyIcon.localSize.y*0.6f);
		CurrencyIcon.width= (int) (CurrencyIcon.localSize.x *0.6f);
	}
	
	// Update is called once per frame
	void Update () 
	{
		// With no item, Unbought stays false and the price widgets are hidden.
		bool Unbought = false;
		
		if(Info != null)
		{
			// This local shadows the IsOwned field, so Update leaves the field unchanged.
			Player.E_ITEM_OWNED IsOwned = Player.Owns(Info);
			
			switch(IsOwned)
			{
				case Player.E_ITEM_OWNED.ITEM_NOT_OWNED: Unbought = true; break;
				case Player.E_ITEM_OWNED.ITEM_EQUIPPED: Unbought = false; break;
				case Player.E_ITEM_OWNED.ITEM_OWNED: Unbought = false; break;
			}
		}

		for(int i = 0; i < PriceThingies.Count; ++i)
		{
			PriceThingies[i].SetActive(Unbought);
		}
		
	}
	
	/// <summary>
	/// Re-reads ownership of the current item from Player; an item that is owned but not equipped
	/// leaves the panel as it is.
	/// </summary>
	public void CheckCurrentItemOwned()
	{
		if(Info == null)
		{
			return;
		}
		
		MyVigilante.PreviewItem(Info, false);
		
		Player.E_ITEM_OWNED isOwned = Player.Owns(Info);
		
		MyButton.gameObject.SetActive(true);
		
		switch(isOwned)
		{
			case Player.E_ITEM_OWNED.ITEM_NOT_OWNED:
				SetPrice(Info.m_ArmorWeaponsDatabase.m_BaseStats.m_Cost);
				ButtonLabel.enabled = true;
				ButtonFrame.enabled = true;
				ButtonLabel.text = LanguageManager.GetText("equip_btn_buy");
				PriceLabel.enabled = true;
				MyButton.MyType = StoreItemButton.TYPE.BUY_ITEM;
				MyButton.SetEquipmentBuyInfo(Info);
			break;
			
			case Player.E_ITEM_OWNED.ITEM_EQUIPPED: 
				ButtonLabel.enabled = true;
				ButtonFrame.enabled = true;
				PriceLabel.enabled = false;
				ButtonLabel.text = LanguageManager.GetText("equip_btn_unequip");
				MyButton.SetEquipmentBuyInfo(Info);
			break;
			
			case Player.E_ITEM_OWNED.ITEM_OWNED: 
			break;
		}
	}
	
	public void SetItem(CustomItem _item, Player.E_ITEM_OWNED _is_owned, Rect _rect)
	{
		if(TutoManager != null)
		{
			// If a tutorial rejects this item's name, the selection stops here; otherwise the
			// tutorial advances.
			if(!TutoManager.TutorialCanBuy(_item.name))
			{
				return;
			}
			else
			{
				TutoManager.NextTuto();
			}
		}
		
		if(TutoManagerW != null)
		{
			if(!TutoManagerW.TutorialCanBuy(_item.name))
			{
				return;
			}
			else
			{
				TutoManagerW.NextTuto();
			}
		}
		
		MyVigilante.PreviewItem(_item, false);
		
		NameLabel.enabled = true;
		Sprite.enabled = true;
		
		Info = _item;
		
		MyButton.gameObject.SetActive(true);

		Sprite.spriteName = _item.m_ArmorWeaponsDatabase.m_imageIcon;
		Sprite.MakePixelPerfect();
		
		NameLabel.text = LanguageManager.GetText(_item.m_ArmorWeaponsDatabase.m_nameLanguage);
		
		IsOwned = _is_owned;
		
		switch(_is_owned)
		{
			case Player.E_ITEM_OWNED.ITEM_NOT_OWNED:
				SetPrice(_item.m_ArmorWeaponsDatabase.m_BaseStats.m_Cost);
				ButtonLabel.enabled = true;
				ButtonFrame.enabled = true;
				ButtonLabel.text = LanguageManager.GetText("equip_btn_buy");
				PriceLabel.enabled = true;
				MyButton.MyType = StoreItemButton.TYPE.BUY_ITEM;
				MyButton.SetEquipmentBuyInfo(_item);
			break;
			
			case Player.E_ITEM_OWNED.ITEM_EQUIPPED: 
				ButtonLabel.enabled = true;
				ButtonFrame.enabled = true;
				PriceLabel.enabled = false;
				MyButton.MyType = StoreItemButton.TYPE.UNEQUIP_ITEM;
				ButtonLabel.text = LanguageManager.GetText( "equip_btn_unequip");
				MyButton.SetEquipmentBuyInfo(_item);
			break;
			
			// Owned but not equipped. In slot mode, an item already in one of the four current
			// weapon slots gets no button; any other item is offered for equipping.
			default: 
			if(Player.GetCurrentWeaponStoreIndex() >= 0)
			{
				bool bItemFound = false;
				for(int i = 0; i < 4; ++i)
				{
					if(Player.GetCurrentWeapon(i) == _item)
					{
						bItemFound = true;
						
						ButtonLabel.enabled = false;
						ButtonFrame.enabled = false;
						
						MyButton.gameObject.SetActive(false);
						
						
						break;
					}
				}
				
				if(bItemFound == true)
				{
					// Leaves the switch and skips the equip setup below.
					break;
				}
			}
			
			ButtonLabel.enabled = true;
			ButtonFrame.enabled = true;
			ButtonLabel.text = LanguageManager.GetText( "equip_btn_equip");
			PriceLabel.enabled = false;
			MyButton.MyType = StoreItemButton.TYPE.EQUIP_ITEM;
			MyButton.SetEquipmentBuyInfo(_item);
			break;
		}
		
		UpdateSpecs();
	}
	
	public void UpdateSpecs()
	{

		// Stats without an item are the baseline, and each ability row compares them with the
		// stats that include this item.
		CustomItem.Stats MainStats = Player.StoreStatCalculation(null);
		CustomItem.Stats NewStats = Player.StoreStatCalculation(Info);
		for(int i = 0; i < m_DatasAbility.Length; i++)
		{
			m_DatasAbility[i].UpdateSpecs(MainStats, NewStats, Info);
		}

	}
	
	/// <summary>
	/// StoreItemButton calls this after an equip, and after a purchase right after ItemBought.
	/// </summary>
	public void ItemEquipped()
	{
		PriceLabel.enabled = false;
		
		ButtonLabel.text = LanguageManager.GetText("equip_btn_unequip");
		MyButton.MyType = StoreItemButton.TYPE.UNEQUIP_ITEM;
	}
	
	public void ItemUnequipped()
	{
		PriceLabel.enabled = false;
		ButtonLabel.text = LanguageManager.GetText("equip_btn_equip");
		MyButton.MyType = StoreItemButton.TYPE.EQUIP_ITEM;
	}
	
	/// <summary>
	/// A bought item is offered for equipping, although the buy path in StoreItemButton immediately
	/// moves it on to unequip.
	/// </summary>
	public void ItemBought()
	{
		ButtonLabel.text = LanguageManager.GetText("equip_btn_equip");
		
		PriceLabel.enabled = false;
		MyButton.MyType = StoreItemButton.TYPE.EQUIP_ITEM;
	}
}
