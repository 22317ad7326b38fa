/*
 * Keeps a static catalog of items read once from the "CustomItems" JSON resource and answers
 * lookups against it. LoadAllItems builds each entry with the ItemType constructor, so the
 * matching payload exists, then lets Load fill it, and splits the results into static lists by
 * type and by the default flag. Each item carries either an ArmorWeaponsDatabase or a WeaponsEnemy
 * payload, chosen by its type. Save and Load use the same JSON keys, with enums stored as numbers
 * and stats nested under BaseStats, Upgrade_0 to Upgrade_3 or EnemyStats. Only GetInfoItem and
 * GetInfoItemEnemy load on demand; every other lookup expects LoadAllItems to have run.
 */
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;
using UnityEngine;

/// <summary>
/// One catalog entry. Exactly one of the two payload fields is set by the constructors, picked by
/// item type, and Save and Load both dereference that payload without checking it.
/// </summary>
public class CustomItem {
	
	/// <summary>
	/// Set for BodyPart, Weapon and Head items; stays null for enemy weapons built through the
	/// ItemType or copy constructors.
	/// </summary>
	public ArmorWeaponsDatabase m_ArmorWeaponsDatabase;
	
	/// <summary>
	/// Set only for EnemyWeapon items; every other constructor path leaves it null.
	/// </summary>
	public WeaponsEnemy         m_weaponsEnemy;
	
	public string               name   = "None";
	public ItemType             type;
	
	/// <summary>
	/// Deep copy: the payload that matches other.type is cloned through its own copy constructor,
	/// so edits to the copy's stats do not reach the source. The other payload stays null, and the
	/// branch expects the source's matching payload to be non-null.
	/// </summary>
	public CustomItem(CustomItem other)
	{
		type = other.type;
		if (type != ItemType.EnemyWeapon)
		{
			m_ArmorWeaponsDatabase = new ArmorWeaponsDatabase(other.m_ArmorWeaponsDatabase);
		}
		else
		{
			m_weaponsEnemy = new WeaponsEnemy(other.m_weaponsEnemy);
		}
		name              = other.name;
	}
	
	/// <summary>
	/// Builds an armor or weapon payload. The type field keeps its default of zero, which is
	/// BodyPart.
	/// </summary>
	public CustomItem()
	{
		m_ArmorWeaponsDatabase = new ArmorWeaponsDatabase();
	}
	
	/// <summary>
	/// Only the parameter chooses which payload is allocated; the type field itself keeps its
	/// default until Load assigns it from JSON.
	/// </summary>
	public CustomItem(ItemType type)
	{
		if (type == ItemType.EnemyWeapon)
		{
			m_weaponsEnemy = new WeaponsEnemy();
		}
		else
		{
			m_ArmorWeaponsDatabase = new ArmorWeaponsDatabase();
		}
	}
	
	/// <summary>
	/// Set only at the end of a successful LoadAllItems. A missing or unreadable resource leaves it
	/// false, so a later call tries again.
	/// </summary>
	private static bool isLoad = false;
	
	/// <summary>
	/// Serialises this item as one JSON object and appends it to the array. Enums are cast to int
	/// and then to double because numbers are written as doubles; Load reverses this with int
	/// casts, so renumbering an enum changes how saved data reads back.
	/// </summary>
	public void Save(JSONArray array) {

		JSONObjectNV json = new JSONObjectNV();
		json.Add("ItemName", name);
		json.Add("ItemType",           (double)(int)type);
			
		// Armor, weapons and head items write the full descriptive field set; enemy weapons write
		// only the five fields their payload has.
		if (type != ItemType.EnemyWeapon) {
			
			json.Add("NameFile",         m_ArmorWeaponsDatabase.m_nameFile);
			json.Add("NameLanguage",     m_ArmorWeaponsDatabase.m_nameLanguage);
			json.Add("Atlas",            m_ArmorWeaponsDatabase.m_nameAtlas);
			json.Add("Image",            m_ArmorWeaponsDatabase.m_imageIcon);
			json.Add("Level",            (double) m_ArmorWeaponsDatabase.m_level);
			json.Add("IsVisibleInStore", m_ArmorWeaponsDatabase.m_isVisibleInStore);
			json.Add("IsDimonds",        m_ArmorWeaponsDatabase.m_isDimonds);
			json.Add("UseBlendShape",    m_ArmorWeaponsDatabase.m_useBlendShape);
			json.Add("IsDefault",        m_ArmorWeaponsDatabase.m_isDefault);
			json.Add("IsTorsoComplete",  m_ArmorWeaponsDatabase.m_isTorsoComplete);
			json.Add("Currency",         (double)(int)m_ArmorWeaponsDatabase.m_Currency);
			json.Add("BodyPartType",     (double)(int)m_ArmorWeaponsDatabase.m_BodyPartType);
			json.Add("HeadType", (double)(int)m_ArmorWeaponsDatabase.m_HeadType);
			json.Add("WeaponType", (double)(int)m_ArmorWeaponsDatabase.m_weaponType);
			json.Add("ObjectType", (double)      m_ArmorWeaponsDatabase.m_objectType);
			json.Add("PositionType", (double)(int)m_ArmorWeaponsDatabase.m_posType);
			json.Add("MaterialType", (double)(int)m_ArmorWeaponsDatabase.m_materialType);
			json.Add("AnimationType", (double)(int)m_ArmorWeaponsDatabase.m_animationType);
			json.Add("WeaponsSize", (double)(int)m_ArmorWeaponsDatabase.m_weaponsSize);
			
			JSONArray uprgadeArray = new JSONArray();
			
			// Stats go into nested objects under fixed keys. LoadStats looks them up by the same
			// strings, so a key renamed on one side only breaks reading.
			SaveStats("BaseStats", json, m_ArmorWeaponsDatabase.m_BaseStats);
			
			// Four upgrade levels, written as Upgrade_0 to Upgrade_3, matching the fixed length of
			// m_Upgrade.
			for (int i = 0; i < 4; i++)
			{
				SaveStats("Upgrade_"+i, json, m_ArmorWeaponsDatabase.m_Upgrade[i]);
			}
			
		}
		else
		{
			json.Add("NameFile",             m_weaponsEnemy.m_nameFile);
			json.Add("WeaponType",           (double) (int) m_weaponsEnemy.m_weaponType);
			json.Add("MaterialType",         (double) (int) m_weaponsEnemy.m_materialType);
			json.Add("AnimationType",        (double) (int) m_weaponsEnemy.m_animationType);
			json.Add("WeaponsSize",          (double) (int) m_weaponsEnemy.m_weaponsSize);

			SaveStats("EnemyStats", json, m_weaponsEnemy.m_EnemyStats);
		}

		array.Add(json);
	}
	
	/// <summary>
	/// Writes one Upgrade, its cost and all thirty stat values, as a nested JSON object under
	/// saveName. Any field added to Stats must be added here, in LoadStats and in both Stats
	/// constructors to survive a save and reload.
	/// </summary>
	void SaveStats(string saveName, JSONObjectNV json, Upgrade upgrade)
	{
		var stats = upgrade.m_Stats;
		var jsonStats = new JSONObjectNV();

		jsonStats.Add("Cost",                        upgrade.m_Cost);
		
		jsonStats.Add("physicalAttackFist",          stats.m_physicalAttackFist);
		jsonStats.Add("physicalAttackKick",          stats.m_physicalAttackKick);
		jsonStats.Add("physicalAttackHammers",       stats.m_physicalAttackHammers);
		jsonStats.Add("physicalAttackKnives",        stats.m_physicalAttackKnives);
		jsonStats.Add("physicalAttackBats",          stats.m_physicalAttackBats);
		jsonStats.Add("physicalAttackBlades",        stats.m_physicalAttackBlades);
		jsonStats.Add("physicalAttackGun",           stats.m_physicalAttackGun);
		jsonStats.Add("accuracyFist",                stats.m_accuracyFist);
		jsonStats.Add("accuracyKick",                stats.m_accuracyKick);
		jsonStats.Add("accuracyHammers",             stats.m_accuracyHammers);
		jsonStats.Add("accuracyKnives",              stats.m_accuracyKnives);
		jsonStats.Add("accuracyBats",                stats.m_accuracyBats);
		jsonStats.Add("accuracyBlades",              stats.m_accuracyBlades);
		jsonStats.Add("accuracyGun",                 stats.m_accuracyGun);
		
		jsonStats.Add("physicalResistanceFist",      stats.m_physicalResistanceFist);
		jsonStats.Add("physicalResistanceKick",      stats.m_physicalResistanceKick);
		jsonStats.Add("physicalResistanceHammers",   stats.m_physicalResistanceHammers);
		jsonStats.Add("physicalResistanceKnives",    stats.m_physicalResistanceKnives);
		jsonStats.Add("physicalResistanceBats",      stats.m_physicalResistanceBats);
		jsonStats.Add("physicalResistanceBlades",    stats.m_physicalResistanceBlades);
		jsonStats.Add("physicalResistanceGun",       stats.m_physicalResistanceGun);
		
		jsonStats.Add("physicalDefenseFist",         stats.m_physicalDefenseFist);
		jsonStats.Add("physicalDefenseKick",         stats.m_physicalDefenseKick);
		jsonStats.Add("physicalDefenseHammers",      stats.m_physicalDefenseHammers);
		jsonStats.Add("physicalDefenseKnives",       stats.m_physicalDefenseKnives);
		// This key is spelled without the trailing s the other defense keys use, and LoadStats
		// reads the same spelling.
		jsonStats.Add("physicalDefenseBat",          stats.m_physicalDefenseBat);
		jsonStats.Add("physicalDefenseBlades",       stats.m_physicalDefenseBlades);

		jsonStats.Add("stealth",                     stats.m_stealth);
		jsonStats.Add("intimidation",                stats.m_intimidation);
		jsonStats.Add("disarm",                      stats.m_disarm);

		json.Add(saveName, jsonStats);
	}
	
	/// <summary>
	/// Fills this item from one JSON object written by Save. The type is read from JSON first and
	/// picks which payload to fill, so that payload must already exist; LoadAllItems ensures this
	/// by constructing with the same type before calling here.
	/// </summary>
	public void Load(JSONObjectNV json)
	{
		name                                                   = json.GetString("ItemName");
		
		// The stored double is truncated to int before the enum cast, so 2.0 gives Head and 3.0
		// gives EnemyWeapon.
		type         = (ItemType) (int) json.GetNumber("ItemType");
		
		if (type != ItemType.EnemyWeapon)
		{
			m_ArmorWeaponsDatabase.m_nameFile                = json.GetString("NameFile");
			m_ArmorWeaponsDatabase.m_nameLanguage            = json.GetString("NameLanguage");
			m_ArmorWeaponsDatabase.m_nameAtlas               = json.GetString("Atlas");
			m_ArmorWeaponsDatabase.m_imageIcon               = json.GetString("Image");
			m_ArmorWeaponsDatabase.m_level                   = (int) json.GetNumber("Level");
			m_ArmorWeaponsDatabase.m_isVisibleInStore        = json.GetBoolean("IsVisibleInStore");
			m_ArmorWeaponsDatabase.m_isDimonds               = json.GetBoolean("IsDimonds");
			m_ArmorWeaponsDatabase.m_useBlendShape           = json.GetBoolean("UseBlendShape");
			m_ArmorWeaponsDatabase.m_isDefault               = json.GetBoolean("IsDefault");
			m_ArmorWeaponsDatabase.m_isTorsoComplete         = json.GetBoolean("IsTorsoComplete");
			m_ArmorWeaponsDatabase.m_Currency                = (Currency)          (int) json.GetNumber("Currency");
			// The stored number is capped at 4 before the cast: a stored 7 becomes 4, while a
			// stored 2 stays Torso.
			m_ArmorWeaponsDatabase.m_BodyPartType            = (BodyPartType)      (int) System.Math.Min(4d, json.GetNumber("BodyPartType"));
			m_ArmorWeaponsDatabase.m_HeadType                = (HeadType)          (int) json.GetNumber("HeadType");
			m_ArmorWeaponsDatabase.m_weaponType              = (WeaponType)        (int) json.GetNumber("WeaponType");
			// Kept as a plain int, not an enum, so no cast is applied.
			m_ArmorWeaponsDatabase.m_objectType              =                     (int) json.GetNumber("ObjectType");
			m_ArmorWeaponsDatabase.m_posType                 = (PositionType)      (int) json.GetNumber("PositionType");
			m_ArmorWeaponsDatabase.m_materialType            = (MaterialType)      (int) json.GetNumber("MaterialType");
			m_ArmorWeaponsDatabase.m_animationType           = (AnimationType)     (int) json.GetNumber("AnimationType");
			m_ArmorWeaponsDatabase.m_weaponsSize             = (WeaponSize)        (int) json.GetNumber("WeaponsSize");

			LoadStats("BaseStats", json, m_ArmorWeaponsDatabase.m_BaseStats);
			for (int i = 0; i < 4; i++)
			{
				LoadStats("Upgrade_"+i, json, m_ArmorWeaponsDatabase.m_Upgrade[i]);
			}
			
		}
		else
		{
			m_weaponsEnemy.m_nameFile                = json.GetString("NameFile");
			m_weaponsEnemy.m_weaponType              = (WeaponType)        (int) json.GetNumber("WeaponType");
			m_weaponsEnemy.m_materialType            = (MaterialType)      (int) json.GetNumber("MaterialType");
			m_weaponsEnemy.m_animationType           = (AnimationType)     (int) json.GetNumber("AnimationType");
			m_weaponsEnemy.m_weaponsSize             = (WeaponSize)        (int) json.GetNumber("WeaponsSize");

			LoadStats("EnemyStats", json, m_weaponsEnemy.m_EnemyStats);
		}
	}
	
	/// <summary>
	/// Reads the nested object named saveName and overwrites the given Upgrade in place. Values are
	/// JSON doubles, narrowed to float for stats and truncated toward zero for the cost, so a
	/// stored cost of 12.9 loads as 12.
	/// </summary>
	void LoadStats(string saveName, JSONObjectNV json, Upgrade upgrade)
	{
		var stats = upgrade.m_Stats;
		// The nested object must be present, because every later line reads from it.
		var jsonStats = json.GetObject(saveName);

		upgrade.m_Cost                              =          (int) jsonStats.GetNumber("Cost");
		
		stats.m_physicalAttackFist                  =  (float) jsonStats.GetNumber("physicalAttackFist");
		stats.m_physicalAttackKick                  =  (float) jsonStats.GetNumber("physicalAttackKick");
		stats.m_physicalAttackHammers               =  (float) jsonStats.GetNumber("physicalAttackHammers");
		stats.m_physicalAttackKnives                =  (float) jsonStats.GetNumber("physicalAttackKnives");
		stats.m_physicalAttackBats                  =  (float) jsonStats.GetNumber("physicalAttackBats");
		stats.m_physicalAttackBlades                =  (float) jsonStats.GetNumber("physicalAttackBlades");
		stats.m_physicalAttackGun                   =  (float) jsonStats.GetNumber("physicalAttackGun");
		stats.m_accuracyFist                        =  (float) jsonStats.GetNumber("accuracyFist");
		stats.m_accuracyKick                        =  (float) jsonStats.GetNumber("accuracyKick");
		stats.m_accuracyHammers                     =  (float) jsonStats.GetNumber("accuracyHammers");
		stats.m_accuracyKnives                      =  (float) jsonStats.GetNumber("accuracyKnives");
		stats.m_accuracyBats                        =  (float) jsonStats.GetNumber("accuracyBats");
		stats.m_accuracyBlades                      =  (float) jsonStats.GetNumber("accuracyBlades");
		stats.m_accuracyGun                         =  (float) jsonStats.GetNumber("accuracyGun");

		stats.m_physicalResistanceFist              =  (float) jsonStats.GetNumber("physicalResistanceFist");
		stats.m_physicalResistanceKick              =  (float) jsonStats.GetNumber("physicalResistanceKick");
		stats.m_physicalResistanceHammers           =  (float) jsonStats.GetNumber("physicalResistanceHammers");
		stats.m_physicalResistanceKnives            =  (float) jsonStats.GetNumber("physicalResistanceKnives");
		stats.m_physicalResistanceBats              =  (float) jsonStats.GetNumber("physicalResistanceBats");
		stats.m_physicalResistanceBlades            =  (float) jsonStats.GetNumber("physicalResistanceBlades");
		stats.m_physicalResistanceGun               =  (float) jsonStats.GetNumber("physicalResistanceGun");

		stats.m_physicalDefenseFist                 =  (float) jsonStats.GetNumber("physicalDefenseFist");
		stats.m_physicalDefenseKick                 =  (float) jsonStats.GetNumber("physicalDefenseKick");
		stats.m_physicalDefenseHammers              =  (float) jsonStats.GetNumber("physicalDefenseHammers");
		stats.m_physicalDefenseKnives               =  (float) jsonStats.GetNumber("physicalDefenseKnives");
		stats.m_physicalDefenseBat                  =  (float) jsonStats.GetNumber("physicalDefenseBat");
		stats.m_physicalDefenseBlades               =  (float) jsonStats.GetNumber("physicalDefenseBlades");

		stats.m_stealth                             =  (float) jsonStats.GetNumber("stealth");
		stats.m_intimidation                        =  (float) jsonStats.GetNumber("intimidation");
		stats.m_disarm                              =  (float) jsonStats.GetNumber("disarm");
	}
	
	/// <summary>
	/// Thirty float stats: seven attack values, seven accuracy values, seven resistance values, six
	/// defense values (no gun entry) and three social values. Both constructors, SaveStats and
	/// LoadStats list every field by hand.
	/// </summary>
	public class Stats                {
		
		//---------------------------------------------------------------------------------
		// Attack's properties
		//---------------------------------------------------------------------------------
		public float m_physicalAttackFist;
		public float m_physicalAttackKick;
		public float m_physicalAttackHammers;
		public float m_physicalAttackKnives;
		public float m_physicalAttackBats;
		public float m_physicalAttackBlades;
		public float m_physicalAttackGun;
		public float m_accuracyFist;
		public float m_accuracyKick;
		public float m_accuracyHammers;
		public float m_accuracyKnives;
		public float m_accuracyBats;
		public float m_accuracyBlades;
		public float m_accuracyGun;
		//---------------------------------------------------------------------------------
		// Resistance's properties
		//---------------------------------------------------------------------------------
		
		public float m_physicalResistanceFist;
		public float m_physicalResistanceKick;
		public float m_physicalResistanceHammers;
		public float m_physicalResistanceKnives;
		public float m_physicalResistanceBats;
		public float m_physicalResistanceBlades;
		public float m_physicalResistanceGun;
		//---------------------------------------------------------------------------------
		// Defence's properties
		//---------------------------------------------------------------------------------
		public float m_physicalDefenseFist;
		public float m_physicalDefenseKick;
		public float m_physicalDefenseHammers;
		public float m_physicalDefenseKnives;
		public float m_physicalDefenseBat;
		public float m_physicalDefenseBlades;

		// social
		public float m_stealth;
		public float m_intimidation;
		public float m_disarm;

		public Stats()
		{
			m_physicalAttackFist         = 0;
			m_physicalAttackKick         = 0;
			m_physicalAttackHammers      = 0;
			m_physicalAttackKnives       = 0;
			m_physicalAttackBats         = 0;
			m_physicalAttackBlades       = 0;
			m_physicalAttackGun          = 0;
			m_accuracyFist               = 0;
			m_accuracyKick               = 0;
			m_accuracyHammers            = 0;
			m_accuracyKnives             = 0;
			m_accuracyBats               = 0;
			m_accuracyBlades             = 0;
			m_accuracyGun                = 0;

			m_physicalResistanceFist     = 0;
			m_physicalResistanceKick     = 0;
			m_physicalResistanceHammers  = 0;
			m_physicalResistanceKnives   = 0;
			m_physicalResistanceBats     = 0;
			m_physicalResistanceBlades   = 0;
			m_physicalResistanceGun      = 0;

			m_physicalDefenseFist        = 0;
			m_physicalDefenseKick        = 0;
			m_physicalDefenseHammers     = 0;
			m_physicalDefenseKnives      = 0;
			m_physicalDefenseBat         = 0;
			m_physicalDefenseBlades      = 0;

			m_stealth                    = 0;
			m_intimidation               = 0;
			m_disarm                     = 0;
		}

		/// <summary>
		/// Field-by-field copy. All fields are floats, so the new object shares nothing with the
		/// source.
		/// </summary>
		public Stats(Stats other)
		{
			m_physicalAttackFist         = other.m_physicalAttackFist;
			m_physicalAttackKick         = other.m_physicalAttackKick;
			m_physicalAttackHammers      = other.m_physicalAttackHammers;
			m_physicalAttackKnives       = other.m_physicalAttackKnives;
			m_physicalAttackBats         = other.m_physicalAttackBats;
			m_physicalAttackBlades       = other.m_physicalAttackBlades;
			m_physicalAttackGun          = other.m_physicalAttackGun;
			m_accuracyFist               = other.m_accuracyFist;
			m_accuracyKick               = other.m_accuracyKick;
			m_accuracyHammers            = other.m_accuracyHammers;
			m_accuracyKnives             = other.m_accuracyKnives;
			m_accuracyBats               = other.m_accuracyBats;
			m_accuracyBlades             = other.m_accuracyBlades;
			m_accuracyGun                = other.m_accuracyGun;

			m_physicalResistanceFist     = other.m_physicalResistanceFist;
			m_physicalResistanceKick     = other.m_physicalResistanceKick;
			m_physicalResistanceHammers  = other.m_physicalResistanceHammers;
			m_physicalResistanceKnives   = other.m_physicalResistanceKnives;
			m_physicalResistanceBats     = other.m_physicalResistanceBats;
			m_physicalResistanceBlades   = other.m_physicalResistanceBlades;
			m_physicalResistanceGun      = other.m_physicalResistanceGun;

			m_physicalDefenseFist        = other.m_physicalDefenseFist;
			m_physicalDefenseKick        = other.m_physicalDefenseKick;
			m_physicalDefenseHammers     = other.m_physicalDefenseHammers;
			m_physicalDefenseKnives      = other.m_physicalDefenseKnives;
			m_physicalDefenseBat         = other.m_physicalDefenseBat;
			m_physicalDefenseBlades      = other.m_physicalDefenseBlades;

			m_stealth                    = other.m_stealth;
			m_intimidation               = other.m_intimidation;
			m_disarm                     = other.m_disarm;
		}
	};
	
	/// <summary>
	/// One upgrade level: a price plus the stats it grants. Items use it for their base stats, for
	/// each of their four upgrade levels and for enemy weapon stats.
	/// </summary>
	public class Upgrade
	{
		public int   m_Cost;
		
		/// <summary>
		/// Every Upgrade starts with its own zeroed Stats; the copy constructor replaces it with a
		/// clone of the source's stats.
		/// </summary>
		public Stats m_Stats = new Stats();

		public Upgrade()
		{
			m_Cost = 0;
		}

		public Upgrade(Upgrade other)
		{
			m_Cost = other.m_Cost;
			m_Stats = new Stats(other.m_Stats);
		}
	}
	
	/// <summary>
	/// These properties return the shared static lists themselves, not copies, so a caller that
	/// changes a list changes it for every lookup. Each is null until LoadAllItems succeeds.
	/// </summary>
	static public List<CustomItem> S_BodyPart
	{
		get {return s_BodyPart;}
	}
	
	static public List<CustomItem> S_Weapons
	{
		get {return s_Weapons;}
	}
	
	static public List<CustomItem> S_Head
	{
		get {return s_Head;}
	}
	
	static public List<CustomItem> S_Defaults
	{
		get {return s_Defaults;}
	}
	
	static public List<CustomItem> S_EnemyWeapons
	{
		get { return s_EnemyWeapons; }
	}
	
	/// <summary>
	/// Data for a player-facing item: file, language, atlas and icon names, store flags, category
	/// enums, base stats and four upgrade levels.
	/// </summary>
	public class ArmorWeaponsDatabase
	{
		
		public string m_nameFile;
		public string m_nameLanguage;
		public string m_nameAtlas;
		public string m_imageIcon;
		
		public int    m_level;
		
		public bool m_isVisibleInStore;
		public bool m_isDimonds;
		public bool m_useBlendShape;
		public bool m_isDefault;

		public bool m_isTorsoComplete;

		public Currency m_Currency;
		
		public BodyPartType  m_BodyPartType;
		public HeadType m_HeadType;
		public WeaponType m_weaponType;
		
		public int m_objectType;
		
		public PositionType m_posType;
		public MaterialType m_materialType;
		public AnimationType m_animationType;
		public WeaponSize m_weaponsSize;
		public List<string> m_IconsList;

		public Upgrade m_BaseStats = new Upgrade();
		
		/// <summary>
		/// Fixed at four slots. Save, Load and both constructors index 0 to 3, and the default
		/// constructor fills every slot so none is null.
		/// </summary>
		public Upgrade[] m_Upgrade = new Upgrade[4];

		/// <summary>
		/// Every string defaults to "None", every flag to false, and the enum fields to fixed
		/// members; each upgrade slot gets a zero-cost, zero-stat Upgrade.
		/// </summary>
		public ArmorWeaponsDatabase()
		{
			m_nameFile = "None";
			m_nameLanguage = "None";
			m_nameAtlas = "None";
			m_imageIcon = "None";
			m_level = 0;
			
			m_isVisibleInStore = false;
			m_isDimonds = false;
			m_useBlendShape = false;
			m_isDefault = false;

			m_isTorsoComplete = false;

			m_Currency = Currency.Coin;
			
			m_BodyPartType = BodyPartType.Arms;
			m_HeadType = HeadType.Glasses;
			m_weaponType = WeaponType.Bludgeon_Large;
			m_objectType = 0;
			m_posType = PositionType.Bottom;
			m_materialType = MaterialType.iron;
			m_animationType = AnimationType.BL;
			m_weaponsSize = WeaponSize.SMALL;
			
			for (int i = 0; i < m_Upgrade.Length; ++i)
			{
				m_Upgrade[i] = new Upgrade();
			}
		}

		/// <summary>
		/// Deep copy of the descriptive fields plus fresh Upgrade clones. The loop runs over this
		/// object's four slots, so the source needs at least four upgrades.
		/// </summary>
		public ArmorWeaponsDatabase(ArmorWeaponsDatabase other)
		{
			m_nameFile = other.m_nameFile;
			m_nameLanguage = other.m_nameLanguage;
			m_nameAtlas = other.m_nameAtlas;
			m_imageIcon = other.m_imageIcon;
			m_level = other.m_level;
			
			m_isVisibleInStore = other.m_isVisibleInStore;
			m_isDimonds = other.m_isDimonds;
			m_useBlendShape = other.m_useBlendShape;
			m_isDefault = other.m_isDefault;

			m_isTorsoComplete = other.m_isTorsoComplete;
			
			m_Currency = other.m_Currency;
			
			m_BodyPartType = other.m_BodyPartType;
			m_HeadType = other.m_HeadType;
			m_weaponType = other.m_weaponType;
			m_objectType = other.m_objectType;
			
			m_posType = other.m_posType;
			m_materialType = other.m_materialType;
			m_animationType = other.m_animationType;
			m_weaponsSize = other.m_weaponsSize;
			m_BaseStats = new Upgrade(other.m_BaseStats);
		
			for (int i = 0; i < m_Upgrade.Length; ++i)
			{
				m_Upgrade[i] = new Upgrade(other.m_Upgrade[i]);
			}
		}
	}
	
	/// <summary>
	/// Data for an enemy-only weapon: a file name, the combat enums and one stat block, with no
	/// store data and no upgrade levels.
	/// </summary>
	public class WeaponsEnemy
	{
		
		public string m_nameFile;
		
		public WeaponType m_weaponType;
		
		public MaterialType m_materialType;
		public AnimationType m_animationType;
		public WeaponSize m_weaponsSize;
		
		public Upgrade m_EnemyStats = new Upgrade();
		

		/// <summary>
		/// m_EnemyStats is created by its field initializer, so a new enemy weapon always has
		/// zeroed stats and a cost of zero.
		/// </summary>
		public WeaponsEnemy()
		{
			m_nameFile = "None";
			m_weaponType = WeaponType.Bludgeon_Large;
			m_materialType = MaterialType.iron;
			m_animationType = AnimationType.BL;
			m_weaponsSize = WeaponSize.SMALL;
		}
		
		public WeaponsEnemy(WeaponsEnemy other)
		{
			m_nameFile = other.m_nameFile;
			m_weaponType = other.m_weaponType;
			m_materialType = other.m_materialType;
			m_animationType = other.m_animationType;
			m_weaponsSize = other.m_weaponsSize;
			m_EnemyStats = new Upgrade(other.m_EnemyStats);
		}
	}

	/// <summary>
	/// Stored in JSON by number and used to route items into the static lists, so these numeric
	/// values must stay stable.
	/// </summary>
	public enum ItemType
	{
		BodyPart   = 0,
		Weapon     = 1,
		Head       = 2,
		EnemyWeapon = 3,
	}

	/// <summary>
	/// This and the other enums without explicit values are numbered by position and saved by
	/// number, so reordering members changes what existing data means.
	/// </summary>
	public enum Currency
	{
		Coin,
		Diamond,
	}
	
	public enum WeaponSize
	{
		BIG,
		SMALL,
		GUN
	}
	
	public enum WeaponType
	{
		Bludgeon_Large   = 0,
		Bludgeon_Short   = 1,
		Sharp_Large      = 2,
		Sharp_Short      = 3,
		
		Fist             = 4,
		Kick             = 5,
		
		HG               = 6,
	}
	
	public enum BodyPartType
	{
		All   = 0,
		Pants = 1,
		Torso = 2,
		Arms = 3,
	}
	
	public enum HeadType
	{
		Hair = 0,
		Helmet = 1,
		Beard = 2,
		Glasses = 3,
		Earrings = 4,
		Skin = 5,
		Mouth = 6
	}
	
	public enum AnimationType
	{
		BL,
		BS,
		SL,
		SS,
		Kick,
		Fist,
		nW,
		HG
	}
	
	public enum MaterialType
	{
		iron      = 0,
		wood      = 1,
		steel     = 2,
		fist      = 3,
		kick      = 4,
		gun       = 5,
		grenade   = 6
	}
	
	public enum PositionType
	{
		Top                = 0,
		Middle             = 1,
		Bottom             = 2,
		Top_Middle         = 3,
		Bottom_Middle      = 4,
		Top_Bottom         = 5,
		Top_Middle_Bottom  = 6,
	}
	
	/// <summary>
	/// Backing lists filled only by LoadAllItems. An item can sit in two lists, for example a
	/// default torso in both s_BodyPart and s_Defaults.
	/// </summary>
	static private List<CustomItem> s_BodyPart;
	static private List<CustomItem> s_Weapons;
	static private List<CustomItem> s_Head;
	static private List<CustomItem> s_Defaults;
	
	static private List<CustomItem> s_EnemyWeapons;

	/// <summary>
	/// Reads the JSON array once, builds each CustomItem, then partitions the items. If the
	/// resource cannot be read, it returns early with the lists still null and isLoad still false.
	/// </summary>
	static public void LoadAllItems()
	{
		if (isLoad)
		{
			return;
		}
		
		JSONArray items;
		
		// Holds every parsed item before the per-type split, so each list holds the same instances
		// in file order.
		var items2 = new List<CustomItem>();

		JsonUtilsLoad.LoadJsonFromFile (out items, "CustomItems");
		
		if (items == null)
		{
			return;
		}

		foreach (var value in items) {
			JSONObjectNV jItem = value.Obj;
			
			// Construction uses the type stored in JSON so the payload Load needs is already
			// allocated.
			CustomItem item = new CustomItem( (ItemType)(int)jItem.GetNumber("ItemType"));
			item.Load(jItem);

			items2.Add(item);
		}

		s_BodyPart  = items2.Where(i => i.type == ItemType.BodyPart).ToList();
		s_Weapons   = items2.Where(i => i.type == ItemType.Weapon).ToList();
		s_Head      = items2.Where(i => i.type == ItemType.Head).ToList();
		// The default filter ignores type and checks the armor payload only; enemy weapons have no
		// such payload and never land here.
		s_Defaults  = items2.Where(i => { bool val = true; return i.m_ArmorWeaponsDatabase != null && i.m_ArmorWeaponsDatabase.m_isDefault == val;}).ToList();
		
		s_EnemyWeapons = items2.Where(i => i.type == ItemType.EnemyWeapon).ToList();
		
		// Set last, so an exception while parsing leaves the guard open for another try.
		isLoad = true;
		
		
	}
	
	/// <summary>
	/// Fixed energy cost of an attack per weapon type; HG and any unlisted value fall through to 0.
	/// </summary>
	static public int EnergyConsumption(WeaponType weaponType)
	{
		switch (weaponType) 
		{
			case WeaponType.Bludgeon_Large          : return 55;
			case WeaponType.Bludgeon_Short          : return 45;
			case WeaponType.Sharp_Large             : return 60;
			case WeaponType.Sharp_Short             : return 50;
			case WeaponType.Fist                    : return 25;
			case WeaponType.Kick                    : return 35;
		}
		
		return 0;
	}
	
	/// <summary>
	/// Energy cost used by this second table for the same weapon types; Fist is listed as 0, and HG
	/// and unlisted values also give 0.
	/// </summary>
	static public int EnergyConsumptionCounter(WeaponType weaponType)
	{
		switch (weaponType) 
		{
			case WeaponType.Bludgeon_Large          : return 45;
			case WeaponType.Bludgeon_Short          : return 35;
			case WeaponType.Sharp_Large             : return 50;
			case WeaponType.Sharp_Short             : return 40;
			case WeaponType.Fist                    : return 0;
		case WeaponType.Kick                  : return 15;
		}
		
		return 0;
	}
	
	/// <summary>
	/// Energy cost per defence choice from ChooseDefencePanel; a value outside the four listed
	/// gives 0.
	/// </summary>
	static public int EnergyConsumptionDefend(ChooseDefencePanel.DefenceType type)
	{
		switch(type)
		{
			case ChooseDefencePanel.DefenceType.Basic               : return 15;
			case ChooseDefencePanel.DefenceType.Counter             : return 50;
			case ChooseDefencePanel.DefenceType.Evade               : return 30;
			case ChooseDefencePanel.DefenceType.Protect             : return 20;
		}
		
		return 0;
	}
	
	/// <summary>
	/// Returns the payload of the first weapon whose name contains the given text, loading the
	/// catalog first if needed. Matching is a substring test in file order, so a search for "Axe"
	/// returns whichever of "Axe_02" or "BigAxe" comes first. If nothing matches, Find returns null
	/// and reading its payload throws NullReferenceException.
	/// </summary>
	static public ArmorWeaponsDatabase GetInfoItem(string name)
	{
		if (S_Weapons == null)
		{
			LoadAllItems();
		}
		
		return S_Weapons.Find(item => item.name.Contains(name)).m_ArmorWeaponsDatabase;

	}
	
	/// <summary>
	/// Same substring search as GetInfoItem, over enemy weapons, returning their WeaponsEnemy
	/// payload; a name with no match throws the same way.
	/// </summary>
	static public WeaponsEnemy GetInfoItemEnemy(string name)
	{
		if (S_EnemyWeapons == null)
		{
			LoadAllItems();
		}

		var weapon = S_EnemyWeapons.Find(item => item.name.Contains(name)).m_weaponsEnemy;
		return weapon;
	}
	
	/// <summary>
	/// Searches body parts, then head items, then weapons, and returns the first substring match,
	/// or null if none match. Enemy weapons are not searched, and the lists must already be loaded.
	/// </summary>
	static public CustomItem GetItemFromId(string id)
	{
		CustomItem item = S_BodyPart.Find(it => it.name.Contains(id));
		if (item != null) return item;
		
		item = S_Head.Find(it => it.name.Contains(id));
		if (item != null) return item;
		
		item = S_Weapons.Find(it => it.name.Contains(id));
		return item;
	}

	public static CustomItem GetHelmetFromId(string id)
	{
		// This and the lookups below return the first head item whose name contains the id and
		// whose head type is the one named by the method, or null when none matches.
		return S_Head.Find(item => item.name.Contains(id) && item.m_ArmorWeaponsDatabase.m_HeadType == HeadType.Helmet);
	}

	public static CustomItem GetHairFromId(string id)
	{
		return S_Head.Find(item => item.name.Contains(id) && item.m_ArmorWeaponsDatabase.m_HeadType == HeadType.Hair);
	}

	/// <summary>
	/// Skin is looked up among head items first; if none matches, it falls back to a body part
	/// whose type is All with a name containing the id.
	/// </summary>
	public static CustomItem GetSkinFromId(string id)
	{
		CustomItem item = S_Head.Find(it => it.name.Contains(id) && it.m_ArmorWeaponsDatabase.m_HeadType == HeadType.Skin);
		if (item == null)
		{
			item = S_BodyPart.Find(it => it.name.Contains(id) && it.m_ArmorWeaponsDatabase.m_BodyPartType == BodyPartType.All);
		}
		
		return item;
	}
	
	public static CustomItem GetEarringsFromId(string id)
	{
		return S_Head.Find(item => item.name.Contains(id) && item.m_ArmorWeaponsDatabase.m_HeadType == HeadType.Earrings);
	}

	public static CustomItem GetGlassesFromId(string id)
	{
		return S_Head.Find(item => item.name.Contains(id) && item.m_ArmorWeaponsDatabase.m_HeadType == HeadType.Glasses);
	}

	public static CustomItem GetMouthFromId(string id)
	{
		return S_Head.Find(item => item.name.Contains(id) && item.m_ArmorWeaponsDatabase.m_HeadType == HeadType.Mouth);
	}

	public static CustomItem GetBeardFromId(string id)
	{
		return S_Head.Find(item => item.name.Contains(id) && item.m_ArmorWeaponsDatabase.m_HeadType == HeadType.Beard);
	}

	/// <summary>
	/// Matches either a helmet or hair, whichever comes first in file order.
	/// </summary>
	public static CustomItem GetHeadFromId(string id)
	{
		return S_Head.Find(item => item.name.Contains(id) && (item.m_ArmorWeaponsDatabase.m_HeadType == HeadType.Helmet
		                                             	 || item.m_ArmorWeaponsDatabase.m_HeadType == HeadType.Hair));
	}
	
	/// <summary>
	/// Body part lookups filter on BodyPartType the same way the head lookups filter on HeadType.
	/// </summary>
	public static CustomItem GetPantsFromId(string id)
	{
		return S_BodyPart.Find(item => item.name.Contains(id) && item.m_ArmorWeaponsDatabase.m_BodyPartType == BodyPartType.Pants);
	}
	
	public static CustomItem GetArmsFromId(string id)
	{
		return S_BodyPart.Find(item => item.name.Contains(id) && item.m_ArmorWeaponsDatabase.m_BodyPartType == BodyPartType.Arms);
	}
	
	public static CustomItem GetTorsoFromId(string id)
	{
		return S_BodyPart.Find(item => item.name.Contains(id) && item.m_ArmorWeaponsDatabase.m_BodyPartType == BodyPartType.Torso);
	}
	
	public static CustomItem GetWeaponFromId(string id)
	{
		return S_Weapons.Find(item => item.name.Contains(id));
	}
	
	/// <summary>
	/// Builds a nine-slot array of default items: 0 helmet or hair, 1 torso, 2 pants, 3 arms, 4
	/// beard, 5 skin, 6 glasses, 7 earrings, 8 mouth. Slots with no default stay null, default
	/// weapons and body parts of type All are skipped, and when two defaults share a slot the later
	/// one in the list wins.
	/// </summary>
	public static CustomItem[] FillDefaults()
	{
		var customItems = new CustomItem[9];
		
		for (int i = 0; i < S_Defaults.Count; ++i)
		{
			
			switch(S_Defaults[i].type)
			{
				case ItemType.BodyPart:
					switch (S_Defaults[i].m_ArmorWeaponsDatabase.m_BodyPartType)
				{
					case BodyPartType.Torso:
						customItems[1] = S_Defaults[i];
						break;
					case BodyPartType.Pants:
						customItems[2] = S_Defaults[i];
						break;
					case BodyPartType.Arms:
						customItems[3] = S_Defaults[i];
						break;
				}
					break;
				case ItemType.Head:
					switch(S_Defaults[i].m_ArmorWeaponsDatabase.m_HeadType)
				{
					// Helmet and hair share slot 0, so whichever default comes later replaces the
					// other.
					case HeadType.Helmet:
						customItems[0] = S_Defaults[i];
						break;
					case HeadType.Hair:
						customItems[0] = S_Defaults[i];
						break;
					case HeadType.Skin:
						customItems[5] = S_Defaults[i];
						break;
					case HeadType.Beard:
						customItems[4] = S_Defaults[i];  
						// Also caches the default beard texture on Player, loaded from Resources
						// by file name. The as-cast leaves it null if nothing is found at that
						// path or the asset is not a Texture.
						Player.defaultBeard = Resources.Load("NV_Characters/Head/Beard/" + S_Defaults[i].m_ArmorWeaponsDatabase.m_nameFile) as Texture;
						break;
					case HeadType.Glasses:
						customItems[6] = S_Defaults[i];
						break;
					case HeadType.Earrings:
						customItems[7] = S_Defaults[i];
						break;
					case HeadType.Mouth:
						customItems[8] = S_Defaults[i];
						break;
				}
					break;
			}
		}
		
		return customItems;
	}
}
