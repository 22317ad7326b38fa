/*
 * Builds the weapon store from two XML text assets and answers the store UI's panel events. Start
 * subscribes the handlers and reads every weapon into per-category ID tables plus an "All" table,
 * then reads the sale list. onWeaponPanelSetUp must run before item selection, because it fixes
 * the hero weapon slot being edited and fills Sales, which the discount lookup reads. Buying and
 * upgrading change the cached item in both its category table and "All", edit the loaded XML
 * document in place, and save that document to disk.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// Unity component that other scripts reach only through PanelEvent callbacks; the public fields
/// are panel and equipment references assigned outside this class and used without null checks.
/// </summary>
public class WeaponStore : MonoBehaviour
{
		
		/// <summary>
		/// The parsed equipment document is kept for the object's lifetime, because buying and
		/// upgrading edit its nodes and save the whole document again.
		/// </summary>
		private XmlDocument XMLEquipmentFile;
		/// <summary>
		/// Root node of the equipment document (its first child), whose "Weapons" element holds one
		/// child element per category.
		/// </summary>
		private XmlNode xml_Equipment;
		/// <summary>
		/// Maps a category name to a Hashtable of weapon ID to ItemInfo, plus the key "All" holding
		/// every weapon across categories.
		/// </summary>
		Hashtable m_hsTables;
		/// <summary>
		/// Maps the sale element's name ("Weapons") to the SaleStruct array read from the Sale
		/// asset.
		/// </summary>
		Hashtable m_SaleshTables;
		/// <summary>
		/// Index into HEquipment.i_Weapons for the slot being edited; set in onWeaponPanelSetUp and
		/// used by onEquipItem.
		/// </summary>
		int CurrentWeaponIndex;
		/// <summary>
		/// Copy of the sale entries holding only ID, Discount and Category; null until
		/// onWeaponPanelSetUp runs, so onChangeItem depends on that call coming first.
		/// </summary>
		SaleStruct[] Sales;
		public HeroEquipment HEquipment;
		public EquipHeroItems EquipItems;
		public LoadAssets loadAssets;
		public Stats Stats;
		public CategoriesPanel Categories;
		public CatalogPanel Catalog;
		public SalePanel Sale;
		public EquipPanel Equip;
		public UpgradePanel Upgrade;
	
		// Use this for initialization
		void Start ()
		{
				// Subscribing here and removing the same handlers in OnDestroy keeps the events
				// from calling into a destroyed component.
				PanelEvent.changeItem += onChangeItem;
				PanelEvent.changeCategory += onChangeCategory;
				PanelEvent.equipItem += onEquipItem;
				PanelEvent.buyItem += onBuyItem;
				PanelEvent.upgradeEquipment += onUpgradeItem;	
				PanelEvent.saleItem += onSaleItem;
				PanelEvent.weaponPanelSetUp += onWeaponPanelSetUp;
			
				
				XMLEquipmentFile = new XmlDocument ();
				// With no resolver, loading does not fetch external DTDs or entities referenced by
				// the document.
				XMLEquipmentFile.XmlResolver = null;
				// Resources.Load returns null if no "Equipment" text asset exists, and reading
				// .text on the next line then throws.
				TextAsset textAsset = (TextAsset)Resources.Load ("Equipment", typeof(TextAsset));  
				XMLEquipmentFile.Load (new StringReader (textAsset.text));
				xml_Equipment = XMLEquipmentFile.FirstChild;
				m_hsTables = new Hashtable ();
				Hashtable hsAllWeapons = new Hashtable ();

				// Each child of "Weapons" is a category element; its element name becomes the
				// Category value and the key in m_hsTables.
				foreach (XmlNode Category in xml_Equipment.SelectSingleNode("Weapons")) {
						Hashtable hsWeapons = new Hashtable ();
						// Every weapon node is read by attribute position, not attribute name, so
						// reordering attributes in the XML silently shifts values between fields
						// or makes a parse throw.
						foreach (XmlNode node in Category) {
								ItemInfo itmItem;
								itmItem = new ItemInfo ();
								// The weapon node's first attribute is its ID; the same value is
								// parsed again below as the table key.
								itmItem.ID = int.Parse (node.Attributes.Item (0).Value);
								// The weapon's first child element holds twelve header attributes,
								// from name (0) through store visibility (11); Unlocked at
								// position 4 and ItemLevel at position 6 are the ones rewritten
								// later by buy and upgrade.
								itmItem.Name = node.FirstChild.Attributes.Item (0).Value;
								itmItem.Description = node.FirstChild.Attributes.Item (1).Value;
								itmItem.Asset = node.FirstChild.Attributes.Item (2).Value;
								itmItem.Icon = node.FirstChild.Attributes.Item (3).Value;
								itmItem.Unlocked = XmlConvert.ToBoolean (node.FirstChild.Attributes.Item (4).Value);
								itmItem.Category = Category.Name;
								// The invariant culture makes a value such as "1.5" parse the same
								// on any device locale; the int.Parse calls use the current
								// culture.
								itmItem.Version = float.Parse (node.FirstChild.Attributes.Item (5).Value, System.Globalization.CultureInfo.InvariantCulture);
								itmItem.ItemLevel = int.Parse (node.FirstChild.Attributes.Item (6).Value);
								itmItem.Level = int.Parse (node.FirstChild.Attributes.Item (7).Value);
								itmItem.Price = int.Parse (node.FirstChild.Attributes.Item (8).Value);
								itmItem.RPrice = int.Parse (node.FirstChild.Attributes.Item (9).Value);
								itmItem.Chapter = int.Parse (node.FirstChild.Attributes.Item (10).Value);
								itmItem.VisibleOnStore = XmlConvert.ToBoolean (node.FirstChild.Attributes.Item (11).Value);

								// Each LvL1 to LvL5 child carries 29 attributes in fixed order:
								// 0-5 attack, 6-11 accuracy, 12-18 resistance (only this group has
								// a Gun entry), 19-24 defence, 25 stealth, 26 intimidation, 27-28
								// the two prices.
								itmItem.LvL1.AtkFist = int.Parse (node.SelectSingleNode ("LvL1").Attributes.Item (0).Value);
								itmItem.LvL1.AtkKick = int.Parse (node.SelectSingleNode ("LvL1").Attributes.Item (1).Value);
								itmItem.LvL1.AtkHammer = int.Parse (node.SelectSingleNode ("LvL1").Attributes.Item (2).Value);
								itmItem.LvL1.AtkKnives = int.Parse (node.SelectSingleNode ("LvL1").Attributes.Item (3).Value);
								itmItem.LvL1.AtkBats = int.Parse (node.SelectSingleNode ("LvL1").Attributes.Item (4).Value);
								itmItem.LvL1.AtkBlades = int.Parse (node.SelectSingleNode ("LvL1").Attributes.Item (5).Value);

								itmItem.LvL1.AccFist = int.Parse (node.SelectSingleNode ("LvL1").Attributes.Item (6).Value);
								itmItem.LvL1.AccKick = int.Parse (node.SelectSingleNode ("LvL1").Attributes.Item (7).Value);
								itmItem.LvL1.AccHammer = int.Parse (node.SelectSingleNode ("LvL1").Attributes.Item (8).Value);
								itmItem.LvL1.AccKnives = int.Parse (node.SelectSingleNode ("LvL1").Attributes.Item (9).Value);
								itmItem.LvL1.AccBats = int.Parse (node.SelectSingleNode ("LvL1").Attributes.Item (10).Value);
								itmItem.LvL1.AccBlades = int.Parse (node.SelectSingleNode ("LvL1").Attributes.Item (11).Value);

								itmItem.LvL1.ResFist = int.Parse (node.SelectSingleNode ("LvL1").Attributes.Item (12).Value);
								itmItem.LvL1.ResKick = int.Parse (node.SelectSingleNode ("LvL1").Attributes.Item (13).Value);
								itmItem.LvL1.ResHammer = int.Parse (node.SelectSingleNode ("LvL1").Attributes.Item (14).Value);
								itmItem.LvL1.ResKnives = int.Parse (node.SelectSingleNode ("LvL1").Attributes.Item (15).Value);
								itmItem.LvL1.ResBats = int.Parse (node.SelectSingleNode ("LvL1").Attributes.Item (16).Value);
								itmItem.LvL1.ResBlades = int.Parse (node.SelectSingleNode ("LvL1").Attributes.Item (17).Value);
								itmItem.LvL1.ResGun = int.Parse (node.SelectSingleNode ("LvL1").Attributes.Item (18).Value);

								itmItem.LvL1.DefFist = int.Parse (node.SelectSingleNode ("LvL1").Attributes.Item (19).Value);
								itmItem.LvL1.DefKick = int.Parse (node.SelectSingleNode ("LvL1").Attributes.Item (20).Value);
								itmItem.LvL1.DefHammer = int.Parse (node.SelectSingleNode ("LvL1").Attributes.Item (21).Value);
								itmItem.LvL1.DefKnives = int.Parse (node.SelectSingleNode ("LvL1").Attributes.Item (22).Value);
								itmItem.LvL1.DefBats = int.Parse (node.SelectSingleNode ("LvL1").Attributes.Item (23).Value);
								itmItem.LvL1.DefBlades = int.Parse (node.SelectSingleNode ("LvL1").Attributes.Item (24).Value);

								itmItem.LvL1.Stealth = int.Parse (node.SelectSingleNode ("LvL1").Attributes.Item (25).Value);
								itmItem.LvL1.Intimidation = int.Parse (node.SelectSingleNode ("LvL1").Attributes.Item (26).Value);

								itmItem.LvL1.Price = int.Parse (node.SelectSingleNode ("LvL1").Attributes.Item (27).Value);
								itmItem.LvL1.RPrice = int.Parse (node.SelectSingleNode ("LvL1").Attributes.Item (28).Value);

								// Same 29-attribute layout as LvL1; a missing LvL2 element makes
								// SelectSingleNode return null and the access throws.
								itmItem.LvL2.AtkFist = int.Parse (node.SelectSingleNode ("LvL2").Attributes.Item (0).Value);
								itmItem.LvL2.AtkKick = int.Parse (node.SelectSingleNode ("LvL2").Attributes.Item (1).Value);
								itmItem.LvL2.AtkHammer = int.Parse (node.SelectSingleNode ("LvL2").Attributes.Item (2).Value);
								itmItem.LvL2.AtkKnives = int.Parse (node.SelectSingleNode ("LvL2").Attributes.Item (3).Value);
								itmItem.LvL2.AtkBats = int.Parse (node.SelectSingleNode ("LvL2").Attributes.Item (4).Value);
								itmItem.LvL2.AtkBlades = int.Parse (node.SelectSingleNode ("LvL2").Attributes.Item (5).Value);

								itmItem.LvL2.AccFist = int.Parse (node.SelectSingleNode ("LvL2").Attributes.Item (6).Value);
								itmItem.LvL2.AccKick = int.Parse (node.SelectSingleNode ("LvL2").Attributes.Item (7).Value);
								itmItem.LvL2.AccHammer = int.Parse (node.SelectSingleNode ("LvL2").Attributes.Item (8).Value);
								itmItem.LvL2.AccKnives = int.Parse (node.SelectSingleNode ("LvL2").Attributes.Item (9).Value);
								itmItem.LvL2.AccBats = int.Parse (node.SelectSingleNode ("LvL2").Attributes.Item (10).Value);
								itmItem.LvL2.AccBlades = int.Parse (node.SelectSingleNode ("LvL2").Attributes.Item (11).Value);

								itmItem.LvL2.ResFist = int.Parse (node.SelectSingleNode ("LvL2").Attributes.Item (12).Value);
								itmItem.LvL2.ResKick = int.Parse (node.SelectSingleNode ("LvL2").Attributes.Item (13).Value);
								itmItem.LvL2.ResHammer = int.Parse (node.SelectSingleNode ("LvL2").Attributes.Item (14).Value);
								itmItem.LvL2.ResKnives = int.Parse (node.SelectSingleNode ("LvL2").Attributes.Item (15).Value);
								itmItem.LvL2.ResBats = int.Parse (node.SelectSingleNode ("LvL2").Attributes.Item (16).Value);
								itmItem.LvL2.ResBlades = int.Parse (node.SelectSingleNode ("LvL2").Attributes.Item (17).Value);
								itmItem.LvL2.ResGun = int.Parse (node.SelectSingleNode ("LvL2").Attributes.Item (18).Value);

								itmItem.LvL2.DefFist = int.Parse (node.SelectSingleNode ("LvL2").Attributes.Item (19).Value);
								itmItem.LvL2.DefKick = int.Parse (node.SelectSingleNode ("LvL2").Attributes.Item (20).Value);
								itmItem.LvL2.DefHammer = int.Parse (node.SelectSingleNode ("LvL2").Attributes.Item (21).Value);
								itmItem.LvL2.DefKnives = int.Parse (node.SelectSingleNode ("LvL2").Attributes.Item (22).Value);
								itmItem.LvL2.DefBats = int.Parse (node.SelectSingleNode ("LvL2").Attributes.Item (23).Value);
								itmItem.LvL2.DefBlades = int.Parse (node.SelectSingleNode ("LvL2").Attributes.Item (24).Value);

								itmItem.LvL2.Stealth = int.Parse (node.SelectSingleNode ("LvL2").Attributes.Item (25).Value);
								itmItem.LvL2.Intimidation = int.Parse (node.SelectSingleNode ("LvL2").Attributes.Item (26).Value);

								itmItem.LvL2.Price = int.Parse (node.SelectSingleNode ("LvL2").Attributes.Item (27).Value);
								itmItem.LvL2.RPrice = int.Parse (node.SelectSingleNode ("LvL2").Attributes.Item (28).Value);

								// Same layout for LvL3.
								itmItem.LvL3.AtkFist = int.Parse (node.SelectSingleNode ("LvL3").Attributes.Item (0).Value);
								itmItem.LvL3.AtkKick = int.Parse (node.SelectSingleNode ("LvL3").Attributes.Item (1).Value);
								itmItem.LvL3.AtkHammer = int.Parse (node.SelectSingleNode ("LvL3").Attributes.Item (2).Value);
								itmItem.LvL3.AtkKnives = int.Parse (node.SelectSingleNode ("LvL3").Attributes.Item (3).Value);
								itmItem.LvL3.AtkBats = int.Parse (node.SelectSingleNode ("LvL3").Attributes.Item (4).Value);
								itmItem.LvL3.AtkBlades = int.Parse (node.SelectSingleNode ("LvL3").Attributes.Item (5).Value);

								itmItem.LvL3.AccFist = int.Parse (node.SelectSingleNode ("LvL3").Attributes.Item (6).Value);
								itmItem.LvL3.AccKick = int.Parse (node.SelectSingleNode ("LvL3").Attributes.Item (7).Value);
								itmItem.LvL3.AccHammer = int.Parse (node.SelectSingleNode ("LvL3").Attributes.Item (8).Value);
								itmItem.LvL3.AccKnives = int.Parse (node.SelectSingleNode ("LvL3").Attributes.Item (9).Value);
								itmItem.LvL3.AccBats = int.Parse (node.SelectSingleNode ("LvL3").Attributes.Item (10).Value);
								itmItem.LvL3.AccBlades = int.Parse (node.SelectSingleNode ("LvL3").Attributes.Item (11).Value);

								itmItem.LvL3.ResFist = int.Parse (node.SelectSingleNode ("LvL3").Attributes.Item (12).Value);
								itmItem.LvL3.ResKick = int.Parse (node.SelectSingleNode ("LvL3").Attributes.Item (13).Value);
								itmItem.LvL3.ResHammer = int.Parse (node.SelectSingleNode ("LvL3").Attributes.Item (14).Value);
								itmItem.LvL3.ResKnives = int.Parse (node.SelectSingleNode ("LvL3").Attributes.Item (15).Value);
								itmItem.LvL3.ResBats = int.Parse (node.SelectSingleNode ("LvL3").Attributes.Item (16).Value);
								itmItem.LvL3.ResBlades = int.Parse (node.SelectSingleNode ("LvL3").Attributes.Item (17).Value);
								itmItem.LvL3.ResGun = int.Parse (node.SelectSingleNode ("LvL3").Attributes.Item (18).Value);

								itmItem.LvL3.DefFist = int.Parse (node.SelectSingleNode ("LvL3").Attributes.Item (19).Value);
								itmItem.LvL3.DefKick = int.Parse (node.SelectSingleNode ("LvL3").Attributes.Item (20).Value);
								itmItem.LvL3.DefHammer = int.Parse (node.SelectSingleNode ("LvL3").Attributes.Item (21).Value);
								itmItem.LvL3.DefKnives = int.Parse (node.SelectSingleNode ("LvL3").Attributes.Item (22).Value);
								itmItem.LvL3.DefBats = int.Parse (node.SelectSingleNode ("LvL3").Attributes.Item (23).Value);
								itmItem.LvL3.DefBlades = int.Parse (node.SelectSingleNode ("LvL3").Attributes.Item (24).Value);

								itmItem.LvL3.Stealth = int.Parse (node.SelectSingleNode ("LvL3").Attributes.Item (25).Value);
								itmItem.LvL3.Intimidation = int.Parse (node.SelectSingleNode ("LvL3").Attributes.Item (26).Value);

								itmItem.LvL3.Price = int.Parse (node.SelectSingleNode ("LvL3").Attributes.Item (27).Value);
								itmItem.LvL3.RPrice = int.Parse (node.SelectSingleNode ("LvL3").Attributes.Item (28).Value);

								// Same layout for LvL4.
								itmItem.LvL4.AtkFist = int.Parse (node.SelectSingleNode ("LvL4").Attributes.Item (0).Value);
								itmItem.LvL4.AtkKick = int.Parse (node.SelectSingleNode ("LvL4").Attributes.Item (1).Value);
								itmItem.LvL4.AtkHammer = int.Parse (node.SelectSingleNode ("LvL4").Attributes.Item (2).Value);
								itmItem.LvL4.AtkKnives = int.Parse (node.SelectSingleNode ("LvL4").Attributes.Item (3).Value);
								itmItem.LvL4.AtkBats = int.Parse (node.SelectSingleNode ("LvL4").Attributes.Item (4).Value);
								itmItem.LvL4.AtkBlades = int.Parse (node.SelectSingleNode ("LvL4").Attributes.Item (5).Value);

								itmItem.LvL4.AccFist = int.Parse (node.SelectSingleNode ("LvL4").Attributes.Item (6).Value);
								itmItem.LvL4.AccKick = int.Parse (node.SelectSingleNode ("LvL4").Attributes.Item (7).Value);
								itmItem.LvL4.AccHammer = int.Parse (node.SelectSingleNode ("LvL4").Attributes.Item (8).Value);
								itmItem.LvL4.AccKnives = int.Parse (node.SelectSingleNode ("LvL4").Attributes.Item (9).Value);
								itmItem.LvL4.AccBats = int.Parse (node.SelectSingleNode ("LvL4").Attributes.Item (10).Value);
								itmItem.LvL4.AccBlades = int.Parse (node.SelectSingleNode ("LvL4").Attributes.Item (11).Value);

								itmItem.LvL4.ResFist = int.Parse (node.SelectSingleNode ("LvL4").Attributes.Item (12).Value);
								itmItem.LvL4.ResKick = int.Parse (node.SelectSingleNode ("LvL4").Attributes.Item (13).Value);
								itmItem.LvL4.ResHammer = int.Parse (node.SelectSingleNode ("LvL4").Attributes.Item (14).Value);
								itmItem.LvL4.ResKnives = int.Parse (node.SelectSingleNode ("LvL4").Attributes.Item (15).Value);
								itmItem.LvL4.ResBats = int.Parse (node.SelectSingleNode ("LvL4").Attributes.Item (16).Value);
								itmItem.LvL4.ResBlades = int.Parse (node.SelectSingleNode ("LvL4").Attributes.Item (17).Value);
								itmItem.LvL4.ResGun = int.Parse (node.SelectSingleNode ("LvL4").Attributes.Item (18).Value);

								itmItem.LvL4.DefFist = int.Parse (node.SelectSingleNode ("LvL4").Attributes.Item (19).Value);
								itmItem.LvL4.DefKick = int.Parse (node.SelectSingleNode ("LvL4").Attributes.Item (20).Value);
								itmItem.LvL4.DefHammer = int.Parse (node.SelectSingleNode ("LvL4").Attributes.Item (21).Value);
								itmItem.LvL4.DefKnives = int.Parse (node.SelectSingleNode ("LvL4").Attributes.Item (22).Value);
								itmItem.LvL4.DefBats = int.Parse (node.SelectSingleNode ("LvL4").Attributes.Item (23).Value);
								itmItem.LvL4.DefBlades = int.Parse (node.SelectSingleNode ("LvL4").Attributes.Item (24).Value);

								itmItem.LvL4.Stealth = int.Parse (node.SelectSingleNode ("LvL4").Attributes.Item (25).Value);
								itmItem.LvL4.Intimidation = int.Parse (node.SelectSingleNode ("LvL4").Attributes.Item (26).Value);

								itmItem.LvL4.Price = int.Parse (node.SelectSingleNode ("LvL4").Attributes.Item (27).Value);
								itmItem.LvL4.RPrice = int.Parse (node.SelectSingleNode ("LvL4").Attributes.Item (28).Value);

								// Same layout for LvL5, the last level read here.
								itmItem.LvL5.AtkFist = int.Parse (node.SelectSingleNode ("LvL5").Attributes.Item (0).Value);
								itmItem.LvL5.AtkKick = int.Parse (node.SelectSingleNode ("LvL5").Attributes.Item (1).Value);
								itmItem.LvL5.AtkHammer = int.Parse (node.SelectSingleNode ("LvL5").Attributes.Item (2).Value);
								itmItem.LvL5.AtkKnives = int.Parse (node.SelectSingleNode ("LvL5").Attributes.Item (3).Value);
								itmItem.LvL5.AtkBats = int.Parse (node.SelectSingleNode ("LvL5").Attributes.Item (4).Value);
								itmItem.LvL5.AtkBlades = int.Parse (node.SelectSingleNode ("LvL5").Attributes.Item (5).Value);

								itmItem.LvL5.AccFist = int.Parse (node.SelectSingleNode ("LvL5").Attributes.Item (6).Value);
								itmItem.LvL5.AccKick = int.Parse (node.SelectSingleNode ("LvL5").Attributes.Item (7).Value);
								itmItem.LvL5.AccHammer = int.Parse (node.SelectSingleNode ("LvL5").Attributes.Item (8).Value);
								itmItem.LvL5.AccKnives = int.Parse (node.SelectSingleNode ("LvL5").Attributes.Item (9).Value);
								itmItem.LvL5.AccBats = int.Parse (node.SelectSingleNode ("LvL5").Attributes.Item (10).Value);
								itmItem.LvL5.AccBlades = int.Parse (node.SelectSingleNode ("LvL5").Attributes.Item (11).Value);

								itmItem.LvL5.ResFist = int.Parse (node.SelectSingleNode ("LvL5").Attributes.Item (12).Value);
								itmItem.LvL5.ResKick = int.Parse (node.SelectSingleNode ("LvL5").Attributes.Item (13).Value);
								itmItem.LvL5.ResHammer = int.Parse (node.SelectSingleNode ("LvL5").Attributes.Item (14).Value);
								itmItem.LvL5.ResKnives = int.Parse (node.SelectSingleNode ("LvL5").Attributes.Item (15).Value);
								itmItem.LvL5.ResBats = int.Parse (node.SelectSingleNode ("LvL5").Attributes.Item (16).Value);
								itmItem.LvL5.ResBlades = int.Parse (node.SelectSingleNode ("LvL5").Attributes.Item (17).Value);
								itmItem.LvL5.ResGun = int.Parse (node.SelectSingleNode ("LvL5").Attributes.Item (18).Value);

								itmItem.LvL5.DefFist = int.Parse (node.SelectSingleNode ("LvL5").Attributes.Item (19).Value);
								itmItem.LvL5.DefKick = int.Parse (node.SelectSingleNode ("LvL5").Attributes.Item (20).Value);
								itmItem.LvL5.DefHammer = int.Parse (node.SelectSingleNode ("LvL5").Attributes.Item (21).Value);
								itmItem.LvL5.DefKnives = int.Parse (node.SelectSingleNode ("LvL5").Attributes.Item (22).Value);
								itmItem.LvL5.DefBats = int.Parse (node.SelectSingleNode ("LvL5").Attributes.Item (23).Value);
								itmItem.LvL5.DefBlades = int.Parse (node.SelectSingleNode ("LvL5").Attributes.Item (24).Value);

								itmItem.LvL5.Stealth = int.Parse (node.SelectSingleNode ("LvL5").Attributes.Item (25).Value);
								itmItem.LvL5.Intimidation = int.Parse (node.SelectSingleNode ("LvL5").Attributes.Item (26).Value);

								itmItem.LvL5.Price = int.Parse (node.SelectSingleNode ("LvL5").Attributes.Item (27).Value);
								itmItem.LvL5.RPrice = int.Parse (node.SelectSingleNode ("LvL5").Attributes.Item (28).Value);

								// Hashtable.Add throws on a repeated key, so IDs must be unique
								// within a category; the "All" table below also requires them
								// unique across all categories.
								hsWeapons.Add (int.Parse (node.Attributes.Item (0).Value), itmItem);
								hsAllWeapons.Add (int.Parse (node.Attributes.Item (0).Value), itmItem);
						}

						// A category with no weapons still gets an empty table, so it still
						// appears in the category list.
						m_hsTables.Add (Category.Name, hsWeapons);

        
				}
		
				// Adding "All" after the categories means a category element actually named "All"
				// would make this Add throw.
				m_hsTables.Add ("All", hsAllWeapons);
		
				XmlDocument XMLSaleFile = new XmlDocument ();
				XMLSaleFile.XmlResolver = null;
				textAsset = (TextAsset)Resources.Load ("Sale", typeof(TextAsset));  
				XMLSaleFile.Load (new StringReader (textAsset.text));
				XmlNode dSale = XMLSaleFile.FirstChild;
				m_SaleshTables = new Hashtable ();
				SaleStruct[] Weapons;
				// The array is sized by the child count so the positional fill below lands one
				// entry per sale node.
				Weapons = new SaleStruct[dSale.SelectSingleNode ("Weapons").ChildNodes.Count];
				int count = 0;
				// Sale nodes are also read by attribute position: 0 ID, 1 Discount, 2 Category, 3
				// Icon, 4 Name.
				foreach (XmlNode node in dSale.SelectSingleNode("Weapons")) {
						Weapons [count].ID = int.Parse (node.Attributes.Item (0).Value);
						Weapons [count].Discount = int.Parse (node.Attributes.Item (1).Value);
						Weapons [count].Category = node.Attributes.Item (2).Value;
						Weapons [count].Icon = node.Attributes.Item (3).Value;
						Weapons [count].Name = node.Attributes.Item (4).Value;
						count++;
				}
				// Keyed by the element name, which is "Weapons" because it was selected by that
				// name; onWeaponPanelSetUp looks it up with the same literal.
				m_SaleshTables.Add (dSale.SelectSingleNode ("Weapons").Name, Weapons);

				// Logs the device's network reachability state once at start-up.
				Debug.Log (Application.internetReachability);

		}

		void OnDestroy ()
		{
				// Each handler added in Start is removed here, so the subscriptions stay balanced.
				PanelEvent.changeItem -= onChangeItem;
				PanelEvent.changeCategory -= onChangeCategory;
				PanelEvent.equipItem -= onEquipItem;
				PanelEvent.buyItem -= onBuyItem;
				PanelEvent.upgradeEquipment -= onUpgradeItem;
				PanelEvent.saleItem -= onSaleItem;
				PanelEvent.weaponPanelSetUp -= onWeaponPanelSetUp;
		}
	
	
		/// <summary>
		/// Fills the category and catalog panels, picks the featured sale item and loads the model
		/// of the weapon equipped in the chosen slot. The type argument selects that slot of
		/// HEquipment.i_Weapons and must be a valid index into it.
		/// </summary>
		void onWeaponPanelSetUp (int type)
		{
				CurrentWeaponIndex = type;
				// The category list includes "All", and its order follows Hashtable enumeration,
				// not the order of the XML.
				string[] allCategories = new string[m_hsTables.Count];
				// The catalog is sized from "All", so it lists every weapon from every category.
				catalogSpecs[] ItemSpecs = new catalogSpecs[(m_hsTables ["All"] as Hashtable).Count];
				int count = 0;
				foreach (DictionaryEntry Category in m_hsTables) {
						allCategories [count] = Category.Key.ToString ();
						count++;
				}
				int cu = 0;
				foreach (DictionaryEntry item in m_hsTables["All"] as Hashtable) {
						ItemSpecs [cu].ID = ((ItemInfo)item.Value).ID;
						ItemSpecs [cu].Name = ((ItemInfo)item.Value).Name;
						ItemSpecs [cu].Icon = ((ItemInfo)item.Value).Icon;
						ItemSpecs [cu].Unlocked = ((ItemInfo)item.Value).Unlocked;
						ItemSpecs [cu].Level = ((ItemInfo)item.Value).Level;
						ItemSpecs [cu].Category = ((ItemInfo)item.Value).Category;
						ItemSpecs [cu].Version = ((ItemInfo)item.Value).Version;
						ItemSpecs [cu].Price = ((ItemInfo)item.Value).Price;
						ItemSpecs [cu].RPrice = ((ItemInfo)item.Value).RPrice;
						ItemSpecs [cu].VisibleOnStore = ((ItemInfo)item.Value).VisibleOnStore;
						cu++;
				}
		
				// m_SaleshTables holds only the "Weapons" entry, so Sales ends up as a trimmed
				// copy of that array in the same order and length; getItemonSale's index is
				// therefore valid for the full array used on the Sale panel.
				Sales = null;
				foreach (DictionaryEntry category in m_SaleshTables) {
						int count2 = 0;
						Sales = new SaleStruct[(category.Value as SaleStruct[]).Length];
						foreach (SaleStruct sale in category.Value as SaleStruct[]) {
								Sales [count2].ID = sale.ID;
								Sales [count2].Discount = sale.Discount;
								Sales [count2].Category = sale.Category;
								count2++;
						}
				}
		
				// The index found on the trimmed copy is applied to the full "Weapons" array,
				// which also carries Icon and Name for the panel.
				int OnSaleItemPos = getItemonSale (Sales);
				// Panel updates run as coroutines, so they may finish over later frames rather
				// than before this method returns.
				StartCoroutine (Categories.setCategories (allCategories));
				StartCoroutine (Catalog.setCatalog (ItemSpecs));
				Sale.setSaleItem ((m_SaleshTables ["Weapons"] as SaleStruct[]) [OnSaleItemPos]);
				// The hero's ID stored in the current slot must exist in "All", or the lookup
				// returns null and the cast throws.
				StartCoroutine (EquipItems.LoadWeapon (getWeaponAssetfromID (HEquipment.i_Weapons [CurrentWeaponIndex])));
		}

		/// <summary>
		/// Returns the index of the first sale entry, checked from index 1 up, whose weapon is
		/// still locked; index 0 is never checked and is the fallback when every later entry is
		/// unlocked. With three entries where entry 1 is unlocked and entry 2 locked, it returns 2.
		/// </summary>
		int getItemonSale (SaleStruct[] SaleItem)
		{
				for (int i = 1; i < SaleItem.Length; i++) {
						// Each sale's Category and ID must match an existing weapon, otherwise the
						// lookup yields null and the cast throws.
						if (!((ItemInfo)(m_hsTables [SaleItem [i].Category] as Hashtable) [SaleItem [i].ID]).Unlocked) { 
								return i;
						}
				}
				return 0;
		}

		/// <summary>
		/// Maps a weapon ID to its asset string through the "All" table; an unknown ID makes the
		/// unboxing cast throw.
		/// </summary>
		string getWeaponAssetfromID (int WeaponID)
		{
				return ((ItemInfo)(m_hsTables ["All"] as Hashtable) [WeaponID]).Asset;
		}

		/// <summary>
		/// Handles selecting a catalog item: looks up its discount, updates the equip and upgrade
		/// panels and swaps the previewed weapon model.
		/// </summary>
		public void onChangeItem (int ID, string Category)
		{
				ItemInfo item = (ItemInfo)(m_hsTables [Category] as Hashtable) [ID];

				// A linear scan over Sales in which the first matching ID wins; items not on sale
				// keep 0. If Sales holds {ID 7, Discount 20}, selecting weapon 7 passes 20 and any
				// other weapon passes 0.
				int Discount = 0;
				for (int i = 0; i < Sales.Length; i++) {
						if (Sales [i].ID == item.ID) { 
								Discount = Sales [i].Discount;
								break;
						}
				}

				Equip.setItem (item, Discount);
				Upgrade.setUpgradePanel (item);
				StartCoroutine (EquipItems.SwapWeapon (item.Asset));
		}

		/// <summary>
		/// Only swaps the previewed model to the sale item's asset; the equip and upgrade panels
		/// are left unchanged.
		/// </summary>
		public void onSaleItem (int ID, string Category, int Discount)
		{
				ItemInfo item = (ItemInfo)(m_hsTables [Category] as Hashtable) [ID];

				StartCoroutine (EquipItems.SwapWeapon (item.Asset));
		}

		/// <summary>
		/// Rebuilds the catalog from one category's table; passing "All" gives the same list as the
		/// initial setup.
		/// </summary>
		public void onChangeCategory (string newCategory)
		{
				// An unknown category name makes the table lookup null and the .Count access
				// throws.
				catalogSpecs[] newCatalog = new catalogSpecs[(m_hsTables [newCategory] as Hashtable).Count];
				int count = 0;
				foreach (DictionaryEntry item in m_hsTables[newCategory] as Hashtable) {
						newCatalog [count].ID = ((ItemInfo)item.Value).ID;
						newCatalog [count].Name = ((ItemInfo)item.Value).Name;
						newCatalog [count].Icon = ((ItemInfo)item.Value).Icon;
						newCatalog [count].Unlocked = ((ItemInfo)item.Value).Unlocked;
						newCatalog [count].Level = ((ItemInfo)item.Value).Level;
						newCatalog [count].Category = ((ItemInfo)item.Value).Category;
						newCatalog [count].Version = ((ItemInfo)item.Value).Version;
						newCatalog [count].Price = ((ItemInfo)item.Value).Price;
						newCatalog [count].RPrice = ((ItemInfo)item.Value).RPrice;
						newCatalog [count].VisibleOnStore = ((ItemInfo)item.Value).VisibleOnStore;
						count++;
				}
				StartCoroutine (Catalog.setCatalog (newCatalog));
		
		}

		/// <summary>
		/// Writes the weapon ID into the slot chosen by the last onWeaponPanelSetUp call; the ID is
		/// not checked against the weapon tables.
		/// </summary>
		public void onEquipItem (int ID)
		{
				HEquipment.i_Weapons [CurrentWeaponIndex] = ID;
		}

		/// <summary>
		/// Marks a weapon as bought in both the XML document and the cached tables. Any price check
		/// or deduction is not done here.
		/// </summary>
		public void onBuyItem (int ID, string Category)
		{
		
				// Walks the category element matching the Category argument; that argument must
				// name an existing category, because the XML is searched by element name.
				XmlNode ex_Weapons = xml_Equipment.SelectSingleNode ("Weapons");
				ex_Weapons = ex_Weapons.SelectSingleNode (Category);
		
				foreach (XmlNode node in ex_Weapons) {

						if (int.Parse (node.Attributes.Item (0).Value) == ID) { 
								// Attribute 4 of the header element is the Unlocked flag read in
								// Start, written back as the XmlConvert boolean text "true".
								node.FirstChild.Attributes.Item (4).Value = "true";
								// Saves the whole in-memory document over Equipment.xml under the
								// data path; the save happens only when a node with the ID is
								// found.
								XMLEquipmentFile.Save (Application.dataPath + "/Resources/Equipment.xml");
								break;
						}
				}
				// The cached tables are updated even if no XML node matched the ID.
				ItemInfo item = (ItemInfo)(m_hsTables [Category] as Hashtable) [ID];
		
				// Writing the item back into both the category table and "All" keeps the two views
				// in step; onChangeItem reads the category table while setup and the sale lookups
				// read through "All" and the category tables.
				item.Unlocked = true;
				(m_hsTables [Category] as Hashtable) [ID] = item; 
				(m_hsTables ["All"] as Hashtable) [ID] = item; 

				int OnSaleItemPos = getItemonSale (Sales);
		}

		/// <summary>
		/// Raises a weapon's item level by one in both the cache and the XML document. For example,
		/// level 2 becomes 3 and is written as "3".
		/// </summary>
		public void onUpgradeItem (int ID, string Category)
		{
				XmlNode ex_Weapons = xml_Equipment.SelectSingleNode ("Weapons");
				ex_Weapons = ex_Weapons.SelectSingleNode (Category);
				// The item is read from the category table, so an unknown ID or category throws
				// here before any change is made.
				ItemInfo item = (ItemInfo)(m_hsTables [Category] as Hashtable) [ID];
		
				item.ItemLevel++;
		
				foreach (XmlNode node in ex_Weapons) {
						if (int.Parse (node.Attributes.Item (0).Value) == ID) {
								// Attribute 6 of the header element is ItemLevel, matching the
								// position parsed in Start.
								node.FirstChild.Attributes.Item (6).Value = item.ItemLevel.ToString ();
								// As in onBuyItem, the file is saved only when the ID is found,
								// while the tables below are updated either way.
								XMLEquipmentFile.Save (Application.dataPath + "/Resources/Equipment.xml");
								break;
						}
				}

				(m_hsTables [Category] as Hashtable) [ID] = item; 
				(m_hsTables ["All"] as Hashtable) [ID] = item; 

		}


}
