/*
 * Nested plain data classes describe store offerings: recovery and combat items, special items,
 * currency bundles and chapters. Most entries are int and string fields that default to 0 and the
 * empty string. Each nested object is created with its parent, so a new Consumables already has
 * every branch filled in. Save and Load pass the whole tree through JsonUtilsLoad, either appended
 * to a JSON array or read back into this same instance.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class Consumables
{
	#region SubClasses
	#region RecoveryConsumables
	/// <summary>
	/// Four tiers (single, few, handful, bunch), each with two ints (price and package) and two
	/// strings (sprite and text). A tier left unset keeps 0 and the empty string.
	/// </summary>
	public class Item // Used by RecoveryConsumables and CombatItems
	{
		public int m_PriceSinglePack = 0;
		public int m_PackageSinglePack = 0;
		public string m_SpriteSinglePack = string.Empty;
		public string m_TextSinglePack = string.Empty;
		
		public int m_PriceFewPacks = 0;
		public int m_PackageFewPacks = 0;
		public string m_SpriteFewPacks = string.Empty;
		public string m_TextFewPacks = string.Empty;
		
		public int m_PriceHandfulOfPacks = 0;
		public int m_PackageHandfulOfPacks = 0;
		public string m_SpriteHandfulOfPacks = string.Empty;
		public string m_TextHandfulOfPacks = string.Empty;
		
		public int m_PriceBunchOfPacks = 0;
		public int m_PackageBunchOfPacks = 0;
		public string m_SpriteBunchOfPacks = string.Empty;
		public string m_TextBunchOfPacks = string.Empty;
	}
	
	public class RecoveryConsumables
	{
		public Item m_Health = new Item();
		public Item m_Stamina = new Item();
		public Item m_Adrenaline = new Item();
		/// <summary>
		/// One atlas name for the whole group, beside the per-item sprite names.
		/// </summary>
		public string m_nameAtlas = string.Empty;
	}
	#endregion
	
	#region CombatItems
	public class CombatItems
	{
		public Item m_IndividualDistractionGrenade = new Item();
		public Item m_GroupDistractionGrenade = new Item();
		public Item m_IndividualToxicGrenade = new Item();
		public Item m_GroupToxicGrenade = new Item();
		public Item m_IndividualExplosiveGrenade = new Item();
		public Item m_GroupExplosiveGrenade = new Item();
		public string m_nameAtlas = string.Empty;
	}
	#endregion
	
	#region SpecialItems
	/// <summary>
	/// Seven tools, each with one int plus a sprite name and a text. Unlike Item, a tool has a
	/// single value and no tiers or package count.
	/// </summary>
	public class GroupAttack
	{
		public int m_Lighter = 0;
		public string m_SpriteLighter = string.Empty;
		public string m_TextLighter = string.Empty;
		
		public int m_Screwdriver = 0;
		public string m_SpriteScrewdriver = string.Empty;
		public string m_TextScrewdriver = string.Empty;
		
		public int m_Scissors = 0;
		public string m_SpriteScissors = string.Empty;
		public string m_TextScissors = string.Empty;
		
		public int m_Slip_JointPlier = 0;
		public string m_SpriteSlip_JointPlier = string.Empty;
		public string m_TextSlip_JointPlier = string.Empty;
		
		public int m_ElectronicPliers = 0;
		public string m_SpriteElectronicPlier = string.Empty;
		public string m_TextElectronicPlier = string.Empty;
		
		public int m_LockingPlier = 0;
		public string m_SpriteLockingPlier = string.Empty;
		public string m_TextLockingPlier = string.Empty;
		
		public int m_MetalShears = 0;
		public string m_SpriteMetalShears = string.Empty;
		public string m_TextMetalShears = string.Empty;
	}
	
	/// <summary>
	/// Only four ints here, with no sprite or text fields.
	/// </summary>
	public class Supplier
	{
		public int m_BikeOne = 0;
		public int m_BikeTwo = 0;
		public int m_MotorBikeOne = 0;
		public int m_MotorBikeTwo = 0;
	}
	
	public class SpecialItems
	{
		public GroupAttack m_GroupAttack = new GroupAttack();
		public Supplier m_Supplier = new Supplier();
		public string m_nameAtlas = string.Empty;
	}
	#endregion
	
	#region Currency
	/// <summary>
	/// Six bundle sizes, each a pair: the plain field and its matching Amount field. Diamonds below
	/// uses the same layout.
	/// </summary>
	public class Bills
	{
		public int m_BunchOfBills = 0;
		public int m_AmountBunchOfBills = 0;
		public int m_CaseOfBills = 0;
		public int m_AmountCaseOfBills = 0;
		public int m_WalletOfBills = 0;
		public int m_AmountWalletOfBills = 0;
		public int m_BagOfBills = 0;
		public int m_AmountBagOfBills = 0;
		public int m_BriefcaseOfBills = 0;
		public int m_AmountBriefcaseOfBills = 0;
		public int m_SafeBoxOfBills = 0;
		public int m_AmountSafeBoxOfBills = 0;
	}
	
	public class Diamonds
	{
		public int m_BunchOfDiamonds = 0;
		public int m_AmountBunchOfDiamonds = 0;
		public int m_CaseOfDiamonds = 0;
		public int m_AmountCaseOfDiamonds = 0;
		public int m_WalletOfDiamonds = 0;
		public int m_AmountWalletOfDiamonds = 0;
		public int m_BagOfDiamonds = 0;
		public int m_AmountBagOfDiamonds = 0;
		public int m_BriefcaseOfDiamonds = 0;
		public int m_AmountBriefcaseOfDiamonds = 0;
		public int m_SafeBoxOfDiamonds = 0;
		public int m_AmountSafeBoxOfDiamonds = 0;
	}
	
	public class Currency
	{
		public Bills m_Bills = new Bills();
		public Diamonds m_Diamonds = new Diamonds();
	}
	#endregion
	
	#region Chapters
	/// <summary>
	/// Three int values with no display strings.
	/// </summary>
	public class Chapters
	{
		public int m_NewChapter = 0;
		public int m_Future5Chapters = 0;
		public int m_LifetimeFutureChapters = 0;
	}
	#endregion
	#endregion
	
	/// <summary>
	/// These five roots are created with their nested objects in place, so Load has a full tree to
	/// fill.
	/// </summary>
	public RecoveryConsumables m_RecoveryConsumables = new RecoveryConsumables();
	public CombatItems m_CombatItems = new CombatItems(); 
	public SpecialItems m_SpecialItems = new SpecialItems();
	public Currency m_Currency = new Currency();
	public Chapters m_Chapters = new Chapters();
	
	/// <summary>
	/// Appends one serialized object each time it is called, so calling it twice leaves two entries
	/// in the array.
	/// </summary>
	public void Save(JSONArray array){
		JSONObjectNV json = JsonUtilsLoad.Serialize(this);
		array.Add( json );
	}
	
	/// <summary>
	/// Writes the parsed values into the fields of this instance instead of returning a new object.
	/// </summary>
	public void Load(JSONObjectNV json){
		JsonUtilsLoad.Deserialize(this, json);
	}
}
