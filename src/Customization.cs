/*
 * Builds a scrolling store catalog of armor or weapons, chosen by IsWeaponStore, and filters it in
 * place. Awake fills the list once and then shows one default class. FillCatalogAll loads every
 * item, sorts the items, spawns one prefab per kept item and registers each with the catalog
 * panel. The filter methods only toggle and lay out the objects already held in CatalogItemList,
 * so FillCatalogAll must run before them. Filter buttons call FilterCatalog or
 * FilterWeaponCatalog, and UpdateOwnedIcons refreshes the ownership marks.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Xml;


public class Customization : MonoBehaviour
{
	
	private XmlDocument XMLEquipmentFile;
	private XmlNode xml_Equipment;
	private Hashtable[] m_hsTables;
	private Hashtable[] m_SaleshTables;
	private Hashtable currentHashtable;
	private int i_EquipmentSlots;
	private int currentEquipmentIndex;
	private SaleStruct[] Sales;
	
	/// <summary>
	/// Spawned catalog entries in display order; after FillCatalogAll it has exactly one slot per
	/// instantiated entry.
	/// </summary>
	public GameObject[] CatalogItemList;
	public GameObject Parent;
	public UIScrollView Panel;
	public HeroEquipment HEquipment;
	public EquipHeroItems EquipItems;
	public LoadAssets loadAssets;
	public Stats Stats;
	public bool IsWeaponStore;
	/// <summary>
	/// Gap added after half of an entry's icon width when entries are laid out along x.
	/// </summary>
	public float ItemSeparation;
	
	
	
	private StoreCatalogPanel CatalogPanel;
	private StoreSalePanel SalePanel;
	private int MyCurrentGroup;
	private int MyMaxGroup;
	/// <summary>
	/// Record the class last shown by FilterCatalog and FilterWeaponCatalog.
	/// </summary>
	private ItemClassButton.CLASSTYPE CurClassType = new ItemClassButton.CLASSTYPE();
	private WeaponClassButton.CLASSTYPE CurWeaponType = new WeaponClassButton.CLASSTYPE();
	private GameObject MyBackButton;
	private GameObject MyForwardButton;
	
	
	
	/// <summary>
	/// CatalogPanel must sit on this same object because FillCatalogAll uses it, so the catalog is
	/// built before the first filter picks Helmet armor or ShortSharp weapons.
	/// </summary>
	void Awake()
	{
		Player.ShowGearInLair = true;
		CatalogPanel = GetComponent<StoreCatalogPanel>();
		SalePanel = FindObjectOfType(typeof(StoreSalePanel)) as StoreSalePanel;
		
		FillCatalogAll();
		
		if(!IsWeaponStore)
		{
			StartEquipmentItem(ItemClassButton.CLASSTYPE.HELMET);
		}
		else
		{
			StartWeapon();
		}
	}
	
	void StartWeapon()
	{
		FilterWeaponCatalog(WeaponClassButton.CLASSTYPE.ShortSharp);
	}
	void StartEquipmentItem(ItemClassButton.CLASSTYPE _type)
	{
		FilterCatalog(_type);
	}
	/// <summary>
	/// Shows only entries whose item class matches _type and packs them left to right from x =
	/// -416; each next x is the previous x plus half the icon's scale x plus ItemSeparation. With
	/// scale 100 and separation 20 the entries land at -416, -346 and -276. A null entry, a missing
	/// ItemIcon child or a missing CatalogItem ends the pass early, which leaves later entries
	/// untouched and skips the final ResetPosition.
	/// </summary>
	public void FilterCatalog(ItemClassButton.CLASSTYPE _type)
	{
		Panel.ResetPosition();
		Debug.Log ("aparezco");
		int c = 0;
		float fPos = -416;
		
		CurClassType = _type;
		 
		for (int i = 0; i < CatalogItemList.Length; i++)
		{
			if(CatalogItemList[i] == null) 
				return;
			
			Transform TransformItemIcon = CatalogItemList[i].transform.Find("ItemIcon");
			if(TransformItemIcon == null) 
				return;
			
			CatalogItem CatalogItem = TransformItemIcon.GetComponent<CatalogItem>();
			if(CatalogItem == null) 
				return;
			
			// Every entry is hidden first, so only the matches stay visible.
			CatalogItemList[i].SetActive(false);
			
			if(CatalogItem.GetClassType() == _type)
			{
				CatalogItemList[i].SetActive(true);
				//Add Widget Collider, this allows the user to drag the scroll panel on a specific location. Specially, clicking on item icons.
				NGUITools.AddWidgetCollider(CatalogItem.Textureinside.gameObject);
				CatalogItemList[i].transform.localPosition = new Vector3(fPos, 0f, 0f);
				fPos = CatalogItemList[i].transform.localPosition.x + (CatalogItem.Textureinside.localScale.x/2f + ItemSeparation);	
				c++;
			}
			
		}
		
		Panel.ResetPosition();
	}
	
	/// <summary>
	/// Re-applies the ShortSharp weapon filter to the existing entries.
	/// </summary>
	public void FillWeaponCatalog(e_EquipmentType _type)
	{
		FilterWeaponCatalog(WeaponClassButton.CLASSTYPE.ShortSharp);
	}
	/// <summary>
	/// Rebuilds the catalog from scratch: clears the panel, destroys the old entries, loads all
	/// items, sorts them and spawns prefabs for the items this store keeps.
	/// </summary>
	public void FillCatalogAll()
	{
		
		CatalogPanel.Empty ();
		CatalogPanel.StartUp();
		
		if(CatalogItemList != null)
		{
			for(int i = CatalogItemList.Length - 1; i >= 0; i--)
			{
				Destroy(CatalogItemList[i]);
			}
			// Destroy takes effect at the end of the frame; the references are cleared now.
			System.Array.Clear(CatalogItemList, 0, CatalogItemList.Length);
		}
		
		CustomItem.LoadAllItems();
		
		catalogSpecs[] specs = null;
		
		if(IsWeaponStore)
		{
			specs = new catalogSpecs[CustomItem.S_Weapons.Count];
		}
		else
		{
			// Sizing counts every item in the chosen lists, and items this store does not show are
			// removed further down.
			specs = new catalogSpecs[CustomItem.S_BodyPart.Count + CustomItem.S_Head.Count];
		}
		CustomItem[] customItems = new CustomItem[specs.Length];
		
		
		CatalogItemList = new GameObject[specs.Length];
		
		List<List<CustomItem>> Items = new List<List<CustomItem>>();
		
		if(IsWeaponStore)
		{
			Items.Add(CustomItem.S_Weapons);
		}
		else
		{
			Items.Add(CustomItem.S_BodyPart);
			Items.Add(CustomItem.S_Head);
		}
		
		int k = 0;
		int q = 0;
		for(; k < Items.Count; k++)
		{
			for(int j = 0; j < Items[k].Count; j++)
			{
				specs[q].Name = Items[k][j].name;
				specs[q].Icon = Items[k][j].m_ArmorWeaponsDatabase.m_imageIcon;
				specs[q].Level = Items[k][j].m_ArmorWeaponsDatabase.m_level;
				specs[q].Price = Items[k][j].m_ArmorWeaponsDatabase.m_Currency==CustomItem.Currency.Coin? Items[k][j].m_ArmorWeaponsDatabase.m_BaseStats.m_Cost : 0;
				specs[q].RPrice = Items[k][j].m_ArmorWeaponsDatabase.m_Currency==CustomItem.Currency.Diamond? Items[k][j].m_ArmorWeaponsDatabase.m_BaseStats.m_Cost : 0;
				specs[q].VisibleOnStore = Items[k][j].m_ArmorWeaponsDatabase.m_isVisibleInStore;
				specs[q].IsDimonds = Items[k][j].m_ArmorWeaponsDatabase.m_isDimonds;
				
				
				//Sort
				customItems[q] = Items[k][j];
				
				// Insertion step: the new item at q sinks toward the front past its neighbours.
				// Coin-priced items pass items in another currency, and within one currency
				// cheaper items pass dearer ones. Example: coin 50 and diamond 5 are in place when
				// coin 20 arrives; it swaps past diamond 5 and then past coin 50, giving coin 20,
				// coin 50, diamond 5.
				if(q > 0)
				{	
					
					for(int p_k = q; p_k >= 1; p_k--)
					{
						CustomItem m_Item_1 = customItems[p_k];
						CustomItem m_Item_2 = customItems[p_k - 1];
						
						
						if(m_Item_1.m_ArmorWeaponsDatabase.m_Currency != m_Item_2.m_ArmorWeaponsDatabase.m_Currency)
						{
							if(m_Item_1.m_ArmorWeaponsDatabase.m_Currency == CustomItem.Currency.Coin)
							{
								CustomItem temp_Item = new CustomItem();
								
								temp_Item = m_Item_1;
								customItems[p_k] = m_Item_2;
								customItems[p_k - 1] = temp_Item;
							}
						}
						else
						{
							if(m_Item_1.m_ArmorWeaponsDatabase.m_BaseStats.m_Cost < m_Item_2.m_ArmorWeaponsDatabase.m_BaseStats.m_Cost)
							{
								CustomItem temp_Item = new CustomItem();
								
								temp_Item = m_Item_1;
								customItems[p_k] = m_Item_2;
								customItems[p_k - 1] = temp_Item;
							}
						}
					}
					
				}
				//end Sort
				
				
				q++;
			}
		}
		
		
		// Write index into CatalogItemList; it advances only for items that get a prefab.
		int CatalogItemNum = 0;
		for(int i = 0; i < specs.Length; i++)
		{
			if(!IsWeaponStore)
			{
				// Armor stores drop weapons and items flagged as hidden in the store.
				if(customItems[i].type == CustomItem.ItemType.Weapon)
				{
					// Each skipped item shrinks the list by one, so its length ends equal to the
					// number spawned, and Array.Resize keeps the leading slots that are already
					// filled. Example: 5 items with 2 skipped leave 3 slots, filled at indices 0
					// to 2.
					Array.Resize<GameObject>(ref CatalogItemList, CatalogItemList.Length - 1);
					continue;
				}

				if(!customItems[i].m_ArmorWeaponsDatabase.m_isVisibleInStore)
				{
					Array.Resize<GameObject>(ref CatalogItemList, CatalogItemList.Length - 1);
					
					continue;
				}
				
				CatalogItemList[CatalogItemNum] = (GameObject) Instantiate(Resources.Load("Prefabs/Store/CatalogItem"), CatalogPanel.transform.position, CatalogPanel.transform.rotation);
				
			}
			else
			{
				
				// Weapon stores keep only weapons and drop the Fist and Kick types.
				if(customItems[i].type != CustomItem.ItemType.Weapon)
				{
					Array.Resize<GameObject>(ref CatalogItemList, CatalogItemList.Length - 1);
					continue;
				}
				
				
				if(customItems[i].m_ArmorWeaponsDatabase.m_weaponType == CustomItem.WeaponType.Fist || customItems[i].m_ArmorWeaponsDatabase.m_weaponType == CustomItem.WeaponType.Kick)
				{
					Array.Resize<GameObject>(ref CatalogItemList, CatalogItemList.Length - 1);
					continue;
				}
				
				CatalogItemList[CatalogItemNum] = (GameObject) Instantiate(Resources.Load("Prefabs/Store/CatalogWeapon"), CatalogPanel.transform.position, CatalogPanel.transform.rotation);
				
			}
			
			// Setting parent keeps the world scale, so local scale is reset to one after
			// reparenting under Parent.
			CatalogItemList[CatalogItemNum].transform.parent = Parent.transform;
			CatalogItemList[CatalogItemNum].transform.localScale = new Vector3(1,1,1);
			
			// Each prefab must have an ItemIcon child carrying a CatalogItem, which receives the
			// sorted item and is registered with the catalog panel.
			CatalogItem CatalogItem = CatalogItemList[CatalogItemNum].transform.Find("ItemIcon").GetComponent<CatalogItem>();
			CatalogItem.SetItemInfo ( customItems[i] );
			CatalogPanel.AddItemInfo(e_EquipmentType.Armguards, CatalogItem);
			
			CatalogItemNum ++;
			
		}
	}
	
	/// <summary>
	/// The null check skips empty or destroyed entries, because a destroyed Unity object tests
	/// false.
	/// </summary>
	public void UpdateOwnedIcons()
	{
		CatalogItem CatalogItem;
		for(int i = 0; i < CatalogItemList.Length; i++)
		{
			if(CatalogItemList[i])
			{
				CatalogItem = CatalogItemList[i].transform.Find("ItemIcon").GetComponent<CatalogItem>();
				CatalogItem.RefreshOwnedIcon();
			}
		}
	}
	
	/// <summary>
	/// Uses the same layout and early-exit rules as the class filter above, but matches on each
	/// entry's weapon class.
	/// </summary>
	public void FilterWeaponCatalog(WeaponClassButton.CLASSTYPE _type)
	{
		Panel.ResetPosition();
		int c = 0;
		float fPos = -416;
		
		CurWeaponType = _type;
		
		for (int i = 0; i < CatalogItemList.Length; i++)
		{
			if(CatalogItemList[i] == null) 
				return;
			
			Transform TransformItemIcon = CatalogItemList[i].transform.Find("ItemIcon");
			if(TransformItemIcon == null) 
				return;
			
			CatalogItem CatalogItem = TransformItemIcon.GetComponent<CatalogItem>();
			if(CatalogItem == null) 
				return;
			
			CatalogItemList[i].SetActive(false);
			if(CatalogItem.GetWeaponClassType() == _type)
			{
				CatalogItemList[i].SetActive(true);
				//Add Widget Collider, this allows the user to drag the scroll panel on a specific location. Specially, clicking on item icons.
				NGUITools.AddWidgetCollider(CatalogItem.Textureinside.gameObject);
				CatalogItemList[i].transform.localPosition = new Vector3(fPos, 0f, 0f);
				fPos = CatalogItemList[i].transform.localPosition.x + (CatalogItem.Textureinside.localScale.x/2f + ItemSeparation);	
				c++;
			}
			
		}
		
		Panel.ResetPosition();
	}
	
	/// <summary>
	/// Filters by ownership or price instead of class and lays entries out from x = 0. Unlike the
	/// class filters it has no null checks, so every entry must exist and have an ItemIcon with a
	/// CatalogItem.
	/// </summary>
	public void FilterCatalog(StoreFilterButton.CATALOG_FILTER_TYPE _filter)
	{
		switch(_filter)
		{
		case StoreFilterButton.CATALOG_FILTER_TYPE.ALL:
		
			// ALL shows every entry, including ones a class filter had hidden.
			float fi = 0;
			for(int i = 0; i < CatalogItemList.Length; i++)
			{
				CatalogItem CatalogItem = CatalogItemList[i].transform.Find("ItemIcon").GetComponent<CatalogItem>();
				CatalogItemList[i].SetActive(true);
				CatalogItemList[i].transform.localPosition = new Vector3(fi, 0f, 0f);
				fi = CatalogItemList[i].transform.localPosition.x + (CatalogItem.Textureinside.localScale.x/2f + ItemSeparation);	
			}
			
			break;
		
		case StoreFilterButton.CATALOG_FILTER_TYPE.AFFORDABLE:
		
			int ct = 0;
			float f = 0;
			for(int i = 0; i < CatalogItemList.Length; i++)
			{
				CatalogItem CatalogItem = CatalogItemList[i].transform.Find("ItemIcon").GetComponent<CatalogItem>();
				// AFFORDABLE lists only items the player does not own yet and whose cost fits the
				// balance of that item's own currency. Coin is compared with soft currency and
				// Diamond with hard currency.
				if(Player.Owns(CatalogItem.MyItem) == Player.E_ITEM_OWNED.ITEM_NOT_OWNED)
				{
					// Example: a Coin item costing 300 shows with 300 or more soft currency and is
					// hidden with 299.
					if((CatalogItem.MyItem.m_ArmorWeaponsDatabase.m_Currency == CustomItem.Currency.Coin && CatalogItem.MyItem.m_ArmorWeaponsDatabase.m_BaseStats.m_Cost <= Player.GetSoftCurrency() ) || 
					   (CatalogItem.MyItem.m_ArmorWeaponsDatabase.m_Currency == CustomItem.Currency.Diamond && CatalogItem.MyItem.m_ArmorWeaponsDatabase.m_BaseStats.m_Cost <= Player.GetHardCurrency() ))
					{
						CatalogItemList[i].SetActive(true);
						CatalogItemList[i].transform.localPosition = new Vector3(f, 0f, 0f);
						f= CatalogItemList[i].transform.localPosition.x + (CatalogItem.Textureinside.localScale.x/2f + ItemSeparation);	
						ct++;
						continue;
					}
				}
				CatalogItemList[i].SetActive(false);
			}
			break;
		case StoreFilterButton.CATALOG_FILTER_TYPE.OWNED:
				
				int f1 = 0;
				float Pos = 0;
			for(int i = 0; i < CatalogItemList.Length; i++)
			{
					CatalogItem CatalogItem = CatalogItemList[i].transform.Find("ItemIcon").GetComponent<CatalogItem>();
					// Any ownership state other than ITEM_NOT_OWNED counts as owned.
					if(Player.Owns(CatalogItem.MyItem) != Player.E_ITEM_OWNED.ITEM_NOT_OWNED)
					{
						CatalogItemList[i].SetActive(true);
						CatalogItemList[i].SetActive(true);
						CatalogItemList[i].transform.localPosition = new Vector3(Pos, 0f, 0f);
						Pos = CatalogItemList[i].transform.localPosition.x + (CatalogItem.Textureinside.localScale.x/2f + ItemSeparation);
						f1 ++;
						continue;
					}
				CatalogItemList[i].SetActive(false);
			}
			break;

		}
	}
	
	/// <summary>
	/// Store the navigation button objects for this catalog.
	/// </summary>
	public void SetForwardButton(GameObject _btn){
		MyForwardButton = _btn;
	}
	
	public void SetBackButton(GameObject _btn){
		MyBackButton = _btn;
	}
}
