/*
 * Keeps the player's progression, equipment, inventory and currency as static state, and computes
 * stat totals from it. Start copies base stats from Stats.current into StartingStats, reads both
 * currency balances from Unibiller and fills the default gear, so it must run before any stat
 * calculation. StoreStatCalculation previews the store, RecalculateStats builds out-of-battle
 * totals, and RecalculateStatsBattle fills a cached battle object that GetStatBattle later reads.
 * CurrentWeaponStoreIndex switches EquipItem, Unequip and Owns between the four weapon slots and
 * the gear list. Equipment and owned items are saved to three text files as item names separated
 * by '|' and loaded back by name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using System.Linq;
using GA;

/// <summary>
/// Every member is static, so one set of equipment, inventory and currency values is shared by all
/// callers for the lifetime of the process.
/// </summary>
public static class Player
{
//==============================================================================================//

	
	
	private const int MaxPlayerLevel = 99;
	private const int MaxStatLevel = 50;

	/// <summary>
	/// LevelUp adds this many skill points each time it runs while PlayerLevel is above 1.
	/// </summary>
	public const int SkillPointsPerLevel = 3;

	/// <summary>
	/// Used as a PlayerPrefs key; SavePlayerInfo sets it to 1 on every save.
	/// </summary>
	public static string FIRST_TIME_PLAY = "FirstTimePlay";
	
	public static bool ShowGearInLair = false;
	public static bool ShowStaminaInStore = false;

	private static int Experience;
	
	/// <summary>
	/// Set by RecalculateStats and RecalculateStatsBattle. GetStatBattle reads it to choose which
	/// category's accuracy, attack and resistance fields to return.
	/// </summary>
	private static CustomItem.WeaponType LatestWeaponType;

	/// <summary>
	/// Filled by Start from Stats.current. Every stat total in this class starts from these values,
	/// so totals computed before Start runs do not include the player's own stats.
	/// </summary>
	private static CustomItem.Stats StartingStats = new CustomItem.Stats();

	/// <summary>
	/// Replaced on each RecalculateStats call with a new object built from StartingStats plus
	/// upgrade stats.
	/// </summary>
	private static CustomItem.Stats AfterWeaponStats = new CustomItem.Stats();
	/// <summary>
	/// Backing field for the lazily built battle stats. It stays null until AfterWeaponStatsBattle
	/// is first read.
	/// </summary>
	private static CustomItem.Stats _afterWeaponsStatsBattle;

	private static CustomItem.Stats AfterWeaponStatsBattle
	{
		get
		{
			// Built from StartingStats on first access only. Later calls reuse the same object, so
			// any field that RecalculateStatsBattle does not overwrite keeps the value it had when
			// this object was first built.
			return _afterWeaponsStatsBattle ?? (_afterWeaponsStatsBattle = new CustomItem.Stats(StartingStats));
		}
	}

	/// <summary>
	/// Equipped gear, excluding weapons. When the list is empty, GetCurrentItems refills it from
	/// DefaultItems.
	/// </summary>
	private static List<CustomItem> CurrentItems = new List<CustomItem>();
	/// <summary>
	/// Indexed by E_DEFAULTITEM_ID (HELMET_ID = 0 through MOUTH_ID = 8). Start replaces this array
	/// with the result of CustomItem.FillDefaults.
	/// </summary>
	private static CustomItem[] DefaultItems = new CustomItem[9];

	/// <summary>
	/// Four weapon slots, with null meaning empty. Save, Unequip and Owns each loop over exactly
	/// indices 0 to 3, so any array stored here needs at least four entries.
	/// </summary>
	private static CustomItem[] CurrentWeapons = new CustomItem[4];

	/// <summary>
	/// Owned items keyed by item name, with the CustomItem as the value. Hashtable.Add throws on a
	/// duplicate key, so adding a name that is already owned fails.
	/// </summary>
	private static Hashtable OwnedItems = new Hashtable();

	/// <summary>
	/// A value of -1 means gear mode. A value of 0 or more means weapon-store mode and names the
	/// weapon slot that EquipItem writes into.
	/// </summary>
	private static int CurrentWeaponStoreIndex = -1;

	/// <summary>
	/// Local copies of the Unibiller "Bills" and "Diamonds" balances. Purchase checks compare
	/// prices against these copies, not the live balance, so they must be kept in step through
	/// Start or the Update methods.
	/// </summary>
	private static int SoftCurrency = 0;
	private static int HardCurrency = 0;

	public static Texture defaultBeard;

//==============================================================================================//

	public enum E_DEFAULTITEM_ID
	{
		/// <summary>
		/// Each value after NONE_ID is an index into DefaultItems. GetDefaultItem(NONE_ID) would
		/// index -1 and throw.
		/// </summary>
		NONE_ID = -1,
		HELMET_ID,
		TORSO_ID,
		LEGS_ID,
		ARMS_ID,
		BEARD_ID,
		SKIN_ID,
		GLASSES_ID,
		EARRINGS_ID,
		MOUTH_ID
	}
	
//==============================================================================================//

	public static void LevelUp()
	{
		// Skill points are granted only when the level is already above 1 at the time of the call.
		// Health and stamina are then refilled through their setters, which clamp the values and
		// save them to GameSettingsManager.
		if (GameSettingsManager.PlayerLevel > 1) {
			GameSettingsManager.AvailableSkillPoints += SkillPointsPerLevel;
		}
		
		CurrentStamina = GetMaxStamina;
		CurrentHealth = GetMaxHealth;
	}
	
//==============================================================================================//	
	public static void GetCurrentWeaponsFileNames(out string[] _array)
	{
		// Always returns four entries, one per slot, with an empty string for an empty slot. The
		// length check also covers a weapons array shorter than four that was stored by
		// SetCurrentWeapons.
		_array = new string[4];
		for(int i = 0; i < _array.Length; i++){
			if(CurrentWeapons.Length > i && CurrentWeapons[i] != null){
				_array[i] = CurrentWeapons[i].m_ArmorWeaponsDatabase.m_nameFile;
			}else{
				_array[i] =  string.Empty;
			}
		}
	}
//==============================================================================================//	
	public static bool HasWeapons()
	{
		// Returns true as soon as any of the four slots holds a weapon. It returns false only when
		// every slot is null.
		for(int i = 0; i < CurrentWeapons.Length; i++){
			if(CurrentWeapons.Length > i && CurrentWeapons[i] != null){
				return true;
			}
		}
		return false;
	}
	
//==============================================================================================//	
	
	public static CustomItem.Stats StoreStatCalculation(CustomItem _NewItem = null){
		
		// Builds a fresh Stats object from 28 starting fields. The gun accuracy and gun attack
		// fields are not copied, so they keep whatever a new Stats holds. Only m_BaseStats of each
		// item is summed here, not upgrade stats.
		CustomItem.Stats _tmp = new CustomItem.Stats();
		
		_tmp.m_intimidation = StartingStats.m_intimidation;
		_tmp.m_stealth = StartingStats.m_stealth;
		_tmp.m_disarm = StartingStats.m_disarm;
		
		_tmp.m_physicalResistanceGun = StartingStats.m_physicalResistanceGun;
		
		_tmp.m_accuracyBats = StartingStats.m_accuracyBats;
		_tmp.m_physicalAttackBats = StartingStats.m_physicalAttackBats;
		_tmp.m_physicalDefenseBat = StartingStats.m_physicalDefenseBat;
		_tmp.m_physicalResistanceBats = StartingStats.m_physicalResistanceBats;
		
		_tmp.m_accuracyBlades = StartingStats.m_accuracyBlades;
		_tmp.m_physicalAttackBlades = StartingStats.m_physicalAttackBlades;
		_tmp.m_physicalDefenseBlades = StartingStats.m_physicalDefenseBlades;
		_tmp.m_physicalResistanceBlades = StartingStats.m_physicalResistanceBlades;
		
		_tmp.m_accuracyFist = StartingStats.m_accuracyFist;
		_tmp.m_physicalAttackFist = StartingStats.m_physicalAttackFist;
		_tmp.m_physicalDefenseFist = StartingStats.m_physicalDefenseFist;
		_tmp.m_physicalResistanceFist = StartingStats.m_physicalResistanceFist;
		
		_tmp.m_accuracyHammers = StartingStats.m_accuracyHammers;
		_tmp.m_physicalAttackHammers = StartingStats.m_physicalAttackHammers;
		_tmp.m_physicalDefenseHammers = StartingStats.m_physicalDefenseHammers;
		_tmp.m_physicalResistanceHammers = StartingStats.m_physicalResistanceHammers;
		
		_tmp.m_accuracyKick = StartingStats.m_accuracyKick;
		_tmp.m_physicalAttackKick = StartingStats.m_physicalAttackKick;
		_tmp.m_physicalDefenseKick = StartingStats.m_physicalDefenseKick;
		_tmp.m_physicalResistanceKick = StartingStats.m_physicalResistanceKick;
		
		_tmp.m_accuracyKnives = StartingStats.m_accuracyKnives;
		_tmp.m_physicalAttackKnives = StartingStats.m_physicalAttackKnives;
		_tmp.m_physicalDefenseKnives = StartingStats.m_physicalDefenseKnives;
		_tmp.m_physicalResistanceKnives = StartingStats.m_physicalResistanceKnives;

		// Store mode is decided by the shared slot index, so the caller must set it before
		// previewing.
		bool _is_for_weapon_store = GetCurrentWeaponStoreIndex() >= 0;

		for (int i = 0; i < CurrentItems.Count; i++)
		{
			// When previewing gear outside the weapon store, an equipped item of the same class
			// type is skipped so the new item replaces it rather than stacks. For example, with
			// starting stealth 1, an equipped helmet giving stealth 2 and a previewed helmet of
			// the same class type giving 5, the result is 1 + 5 = 6, not 8.
			if(_NewItem != null && !_is_for_weapon_store && 
			   CatalogItem.GetClassTypeFromItem(_NewItem) == CatalogItem.GetClassTypeFromItem(CurrentItems[i])){
				continue;
			}
			
			_tmp.m_intimidation += CurrentItems[i].m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_intimidation;
			_tmp.m_stealth += CurrentItems[i].m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_stealth;
			_tmp.m_disarm += CurrentItems[i].m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_disarm;
			
			_tmp.m_physicalResistanceGun += CurrentItems[i].m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalResistanceGun;
			
			_tmp.m_accuracyBats += CurrentItems[i].m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_accuracyBats;
			_tmp.m_physicalAttackBats += CurrentItems[i].m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalAttackBats;
			_tmp.m_physicalDefenseBat += CurrentItems[i].m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalDefenseBat;
			_tmp.m_physicalResistanceBats += CurrentItems[i].m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalResistanceBats;
			
			_tmp.m_accuracyBlades += CurrentItems[i].m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_accuracyBlades;
			_tmp.m_physicalAttackBlades += CurrentItems[i].m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalAttackBlades;
			_tmp.m_physicalDefenseBlades += CurrentItems[i].m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalDefenseBlades;
			_tmp.m_physicalResistanceBlades += CurrentItems[i].m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalResistanceBlades;
			
			_tmp.m_accuracyFist += CurrentItems[i].m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_accuracyFist;
			_tmp.m_physicalAttackFist += CurrentItems[i].m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalAttackFist;
			_tmp.m_physicalDefenseFist += CurrentItems[i].m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalDefenseFist;
			_tmp.m_physicalResistanceFist += CurrentItems[i].m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalResistanceFist;
			
			_tmp.m_accuracyHammers += CurrentItems[i].m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_accuracyHammers;
			_tmp.m_physicalAttackHammers += CurrentItems[i].m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalAttackHammers;
			_tmp.m_physicalDefenseHammers += CurrentItems[i].m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalDefenseHammers;
			_tmp.m_physicalResistanceHammers += CurrentItems[i].m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalResistanceHammers;
			
			_tmp.m_accuracyKick += CurrentItems[i].m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_accuracyKick;
			_tmp.m_physicalAttackKick += CurrentItems[i].m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalAttackKick;
			_tmp.m_physicalDefenseKick += CurrentItems[i].m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalDefenseKick;
			_tmp.m_physicalResistanceKick += CurrentItems[i].m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalResistanceKick;
			
			_tmp.m_accuracyKnives += CurrentItems[i].m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_accuracyKnives;
			_tmp.m_physicalAttackKnives += CurrentItems[i].m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalAttackKnives;
			_tmp.m_physicalDefenseKnives += CurrentItems[i].m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalDefenseKnives;
			_tmp.m_physicalResistanceKnives += CurrentItems[i].m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalResistanceKnives;
		}

		// The previewed item is added once after the loop. In the weapon store nothing was
		// skipped, so the result is all equipped gear plus the weapon's base stats. With no item
		// passed in, the result is starting stats plus the base stats of all equipped items.
		if (_NewItem != null)
		{
			_tmp.m_intimidation += _NewItem.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_intimidation;
			_tmp.m_stealth += _NewItem.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_stealth;
			_tmp.m_disarm += _NewItem.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_disarm;
			
			_tmp.m_physicalResistanceGun += _NewItem.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalResistanceGun;
			
			_tmp.m_accuracyBats += _NewItem.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_accuracyBats;
			_tmp.m_physicalAttackBats += _NewItem.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalAttackBats;
			_tmp.m_physicalDefenseBat += _NewItem.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalDefenseBat;
			_tmp.m_physicalResistanceBats += _NewItem.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalResistanceBats;
			
			_tmp.m_accuracyBlades += _NewItem.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_accuracyBlades;
			_tmp.m_physicalAttackBlades += _NewItem.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalAttackBlades;
			_tmp.m_physicalDefenseBlades += _NewItem.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalDefenseBlades;
			_tmp.m_physicalResistanceBlades += _NewItem.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalResistanceBlades;
			
			_tmp.m_accuracyFist += _NewItem.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_accuracyFist;
			_tmp.m_physicalAttackFist += _NewItem.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalAttackFist;
			_tmp.m_physicalDefenseFist += _NewItem.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalDefenseFist;
			_tmp.m_physicalResistanceFist += _NewItem.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalResistanceFist;
			
			_tmp.m_accuracyHammers += _NewItem.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_accuracyHammers;
			_tmp.m_physicalAttackHammers += _NewItem.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalAttackHammers;
			_tmp.m_physicalDefenseHammers += _NewItem.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalDefenseHammers;
			_tmp.m_physicalResistanceHammers += _NewItem.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalResistanceHammers;
			
			_tmp.m_accuracyKick += _NewItem.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_accuracyKick;
			_tmp.m_physicalAttackKick += _NewItem.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalAttackKick;
			_tmp.m_physicalDefenseKick += _NewItem.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalDefenseKick;
			_tmp.m_physicalResistanceKick += _NewItem.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalResistanceKick;
			
			_tmp.m_accuracyKnives += _NewItem.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_accuracyKnives;
			_tmp.m_physicalAttackKnives += _NewItem.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalAttackKnives;
			_tmp.m_physicalDefenseKnives += _NewItem.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalDefenseKnives;
			_tmp.m_physicalResistanceKnives += _NewItem.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalResistanceKnives;
		}

		return _tmp;
	}

//==============================================================================================//
	public static void RecalculateStats(int _weapon_index, bool no_weapon = false)
	{
		// Restarts from StartingStats, so repeated calls do not accumulate. Unlike the battle and
		// store paths, this method adds only the m_Upgrade entry at each item's m_level, never
		// m_BaseStats. m_level must therefore be a valid index into m_Upgrade.
		AfterWeaponStats = new CustomItem.Stats(StartingStats);
		
		// When a weapon is used, _weapon_index must be 0 to 3 and that slot must hold a weapon, or
		// the lookup fails.
		if(!no_weapon){
			// Only the four general stats of the weapon are added here. Its category stats are
			// added by the switch below, once the weapon type is known.
			AfterWeaponStats.m_intimidation += CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_Upgrade[CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_level].m_Stats.m_intimidation;
			AfterWeaponStats.m_stealth += CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_Upgrade[CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_level].m_Stats.m_stealth;
			AfterWeaponStats.m_disarm += CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_Upgrade[CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_level].m_Stats.m_disarm;
			AfterWeaponStats.m_physicalResistanceGun += CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_Upgrade[CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalResistanceGun;
			LatestWeaponType = CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_weaponType;
		}
		else{
			// With no weapon, the type is recorded as Fist. The switch below then takes the empty
			// Fist case, so CurrentWeapons is never read.
			LatestWeaponType = CustomItem.WeaponType.Fist;
		}

		// Every equipped item adds its upgrade-level stats in all 28 fields, whatever the weapon
		// type.
		for(int i = 0; i < CurrentItems.Count; i++){
			AfterWeaponStats.m_intimidation += CurrentItems[i].m_ArmorWeaponsDatabase.m_Upgrade[CurrentItems[i].m_ArmorWeaponsDatabase.m_level].m_Stats.m_intimidation;
			AfterWeaponStats.m_stealth += CurrentItems[i].m_ArmorWeaponsDatabase.m_Upgrade[CurrentItems[i].m_ArmorWeaponsDatabase.m_level].m_Stats.m_stealth;
			AfterWeaponStats.m_disarm += CurrentItems[i].m_ArmorWeaponsDatabase.m_Upgrade[CurrentItems[i].m_ArmorWeaponsDatabase.m_level].m_Stats.m_disarm;
			AfterWeaponStats.m_physicalResistanceGun += CurrentItems[i].m_ArmorWeaponsDatabase.m_Upgrade[CurrentItems[i].m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalResistanceGun;
			
			AfterWeaponStats.m_accuracyBats += CurrentItems[i].m_ArmorWeaponsDatabase.m_Upgrade[CurrentItems[i].m_ArmorWeaponsDatabase.m_level].m_Stats.m_accuracyBats;
			AfterWeaponStats.m_physicalAttackBats += CurrentItems[i].m_ArmorWeaponsDatabase.m_Upgrade[CurrentItems[i].m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalAttackBats;
			AfterWeaponStats.m_physicalDefenseBat += CurrentItems[i].m_ArmorWeaponsDatabase.m_Upgrade[CurrentItems[i].m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalDefenseBat;
			AfterWeaponStats.m_physicalResistanceBats += CurrentItems[i].m_ArmorWeaponsDatabase.m_Upgrade[CurrentItems[i].m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalResistanceBats;
			
			AfterWeaponStats.m_accuracyBlades += CurrentItems[i].m_ArmorWeaponsDatabase.m_Upgrade[CurrentItems[i].m_ArmorWeaponsDatabase.m_level].m_Stats.m_accuracyBlades;
			AfterWeaponStats.m_physicalAttackBlades += CurrentItems[i].m_ArmorWeaponsDatabase.m_Upgrade[CurrentItems[i].m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalAttackBlades;
			AfterWeaponStats.m_physicalDefenseBlades += CurrentItems[i].m_ArmorWeaponsDatabase.m_Upgrade[CurrentItems[i].m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalDefenseBlades;
			AfterWeaponStats.m_physicalResistanceBlades += CurrentItems[i].m_ArmorWeaponsDatabase.m_Upgrade[CurrentItems[i].m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalResistanceBlades;
			
			AfterWeaponStats.m_accuracyFist += CurrentItems[i].m_ArmorWeaponsDatabase.m_Upgrade[CurrentItems[i].m_ArmorWeaponsDatabase.m_level].m_Stats.m_accuracyFist;
			AfterWeaponStats.m_physicalAttackFist += CurrentItems[i].m_ArmorWeaponsDatabase.m_Upgrade[CurrentItems[i].m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalAttackFist;
			AfterWeaponStats.m_physicalDefenseFist += CurrentItems[i].m_ArmorWeaponsDatabase.m_Upgrade[CurrentItems[i].m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalDefenseFist;
			AfterWeaponStats.m_physicalResistanceFist += CurrentItems[i].m_ArmorWeaponsDatabase.m_Upgrade[CurrentItems[i].m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalResistanceFist;
			
			AfterWeaponStats.m_accuracyHammers += CurrentItems[i].m_ArmorWeaponsDatabase.m_Upgrade[CurrentItems[i].m_ArmorWeaponsDatabase.m_level].m_Stats.m_accuracyHammers;
			AfterWeaponStats.m_physicalAttackHammers += CurrentItems[i].m_ArmorWeaponsDatabase.m_Upgrade[CurrentItems[i].m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalAttackHammers;
			AfterWeaponStats.m_physicalDefenseHammers += CurrentItems[i].m_ArmorWeaponsDatabase.m_Upgrade[CurrentItems[i].m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalDefenseHammers;
			AfterWeaponStats.m_physicalResistanceHammers += CurrentItems[i].m_ArmorWeaponsDatabase.m_Upgrade[CurrentItems[i].m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalResistanceHammers;
			
			AfterWeaponStats.m_accuracyKick += CurrentItems[i].m_ArmorWeaponsDatabase.m_Upgrade[CurrentItems[i].m_ArmorWeaponsDatabase.m_level].m_Stats.m_accuracyKick;
			AfterWeaponStats.m_physicalAttackKick += CurrentItems[i].m_ArmorWeaponsDatabase.m_Upgrade[CurrentItems[i].m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalAttackKick;
			AfterWeaponStats.m_physicalDefenseKick += CurrentItems[i].m_ArmorWeaponsDatabase.m_Upgrade[CurrentItems[i].m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalDefenseKick;
			AfterWeaponStats.m_physicalResistanceKick += CurrentItems[i].m_ArmorWeaponsDatabase.m_Upgrade[CurrentItems[i].m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalResistanceKick;
			
			AfterWeaponStats.m_accuracyKnives += CurrentItems[i].m_ArmorWeaponsDatabase.m_Upgrade[CurrentItems[i].m_ArmorWeaponsDatabase.m_level].m_Stats.m_accuracyKnives;
			AfterWeaponStats.m_physicalAttackKnives += CurrentItems[i].m_ArmorWeaponsDatabase.m_Upgrade[CurrentItems[i].m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalAttackKnives;
			AfterWeaponStats.m_physicalDefenseKnives += CurrentItems[i].m_ArmorWeaponsDatabase.m_Upgrade[CurrentItems[i].m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalDefenseKnives;
			AfterWeaponStats.m_physicalResistanceKnives += CurrentItems[i].m_ArmorWeaponsDatabase.m_Upgrade[CurrentItems[i].m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalResistanceKnives;

		}

		// Only the four fields of the weapon's own category get the weapon's upgrade values. For a
		// Bludgeon_Large weapon with upgrade accuracyBats 3, accuracyBats ends up as starting +
		// gear upgrades + 3, and the weapon's hammer or knife values are ignored.
		switch(LatestWeaponType){
		case CustomItem.WeaponType.Bludgeon_Large:
			AfterWeaponStats.m_accuracyBats += (
			                                    CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_Upgrade[CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_level].m_Stats.m_accuracyBats);
			
			AfterWeaponStats.m_physicalAttackBats += (
			                                         	CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_Upgrade[CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalAttackBats);
			
			AfterWeaponStats.m_physicalResistanceBats += (
			                                        	 CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_Upgrade[CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalResistanceBats);
			
			AfterWeaponStats.m_physicalDefenseBat += (
			                                         	CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_Upgrade[CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalDefenseBat);
			break;
		case CustomItem.WeaponType.Bludgeon_Short:
			AfterWeaponStats.m_accuracyHammers += (
			                                       CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_Upgrade[CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_level].m_Stats.m_accuracyHammers);
			
			AfterWeaponStats.m_physicalAttackHammers += (
			                                            CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_Upgrade[CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalAttackHammers);
			
			AfterWeaponStats.m_physicalResistanceHammers += (
			                                            	 CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_Upgrade[CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalResistanceHammers);
			
			AfterWeaponStats.m_physicalDefenseHammers += (
			                                            CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_Upgrade[CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalDefenseHammers);
			break;
		case CustomItem.WeaponType.Sharp_Short:
			AfterWeaponStats.m_accuracyKnives += (
			                                      CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_Upgrade[CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_level].m_Stats.m_accuracyKnives);
			
			AfterWeaponStats.m_physicalAttackKnives += (
			                                           CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_Upgrade[CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalAttackKnives);
			
			AfterWeaponStats.m_physicalResistanceKnives += (
			                                           	   CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_Upgrade[CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalResistanceKnives);
			
			AfterWeaponStats.m_physicalDefenseKnives += (
			                                           CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_Upgrade[CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalDefenseKnives);
			break;
		case CustomItem.WeaponType.Sharp_Large:
			AfterWeaponStats.m_accuracyBlades += (
			                                      CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_Upgrade[CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_level].m_Stats.m_accuracyBlades );
			
			AfterWeaponStats.m_physicalAttackBlades += (
			                                           CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_Upgrade[CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalAttackBlades );
			
			AfterWeaponStats.m_physicalResistanceBlades += (
			                                           	   CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_Upgrade[CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalResistanceBlades);
			
			AfterWeaponStats.m_physicalDefenseBlades += (
			                                           CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_Upgrade[CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalDefenseBlades);
			break;
		// A weapon whose type is Fist or Kick adds only the four general stats from the block
		// above.
		case CustomItem.WeaponType.Fist:
			break;
		case CustomItem.WeaponType.Kick:
			break;
		}
	}

//==============================================================================================//	

	public static CustomItem.Stats RecalculateStatsBattle(int _weapon_index, CustomItem.WeaponType weaponType, bool isPhysicalWeapon, CustomItem.WeaponType _weapon_for_defense = CustomItem.WeaponType.Fist)
	{
		// The weapon type comes from the argument, not from the weapon in the slot. GetStatBattle
		// later uses it for accuracy, attack and resistance. Only the four fields of this category
		// are rewritten, and other categories keep values from earlier calls.
		LatestWeaponType = weaponType;
		
		switch(LatestWeaponType){
		case CustomItem.WeaponType.Bludgeon_Large:
			// Each category stat is the starting value plus the weapon's base plus its current
			// upgrade, plus all equipped gear's matching base and upgrade stats. For example,
			// starting 10, weapon base 4, upgrade 2 and two gear pieces giving 1 + 1 each yields
			// 10 + 4 + 2 + 4 = 20.
			AfterWeaponStatsBattle.m_accuracyBats = StartingStats.m_accuracyBats + 
													CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_accuracyBats + 
				CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_Upgrade[CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_level].m_Stats.m_accuracyBats;
			AfterWeaponStatsBattle.m_accuracyBats += EquipmentStats(CustomItem.WeaponType.Bludgeon_Large, E_BASE_STATS.STAT_ACCURACY);
			
			AfterWeaponStatsBattle.m_physicalAttackBats = StartingStats.m_physicalAttackBats + 
													CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalAttackBats + 
				CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_Upgrade[CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalAttackBats;
			AfterWeaponStatsBattle.m_physicalAttackBats += EquipmentStats(CustomItem.WeaponType.Bludgeon_Large, E_BASE_STATS.STAT_PHYSATK);
			
			AfterWeaponStatsBattle.m_physicalResistanceBats = StartingStats.m_physicalResistanceBats + 
														CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalResistanceBats +
				CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_Upgrade[CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalResistanceBats;
			AfterWeaponStatsBattle.m_physicalResistanceBats += EquipmentStats(CustomItem.WeaponType.Bludgeon_Large, E_BASE_STATS.STAT_PHYSRES);
			
			AfterWeaponStatsBattle.m_physicalDefenseBat = StartingStats.m_physicalDefenseBat + 
													CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalDefenseBat + 
				CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_Upgrade[CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalDefenseBat;
			AfterWeaponStatsBattle.m_physicalDefenseBat += EquipmentStats(CustomItem.WeaponType.Bludgeon_Large, E_BASE_STATS.STAT_PHYSDEF);
			break;
		case CustomItem.WeaponType.Bludgeon_Short:
			AfterWeaponStatsBattle.m_accuracyHammers = StartingStats.m_accuracyHammers + 
													CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_accuracyHammers + 
				CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_Upgrade[CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_level].m_Stats.m_accuracyHammers;
			AfterWeaponStatsBattle.m_accuracyHammers += EquipmentStats(CustomItem.WeaponType.Bludgeon_Short, E_BASE_STATS.STAT_ACCURACY);
			
			AfterWeaponStatsBattle.m_physicalAttackHammers = StartingStats.m_physicalAttackHammers + 
													CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalAttackHammers + 
				CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_Upgrade[CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalAttackHammers;
			AfterWeaponStatsBattle.m_physicalAttackHammers += EquipmentStats(CustomItem.WeaponType.Bludgeon_Short, E_BASE_STATS.STAT_PHYSATK);
			
			AfterWeaponStatsBattle.m_physicalResistanceHammers = StartingStats.m_physicalResistanceHammers + 
														CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalResistanceHammers + 
				CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_Upgrade[CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalResistanceHammers;
			AfterWeaponStatsBattle.m_physicalResistanceHammers += EquipmentStats(CustomItem.WeaponType.Bludgeon_Short, E_BASE_STATS.STAT_PHYSRES);
			
			AfterWeaponStatsBattle.m_physicalDefenseHammers = StartingStats.m_physicalDefenseHammers + 
													CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalDefenseHammers + 
				CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_Upgrade[CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalDefenseHammers;
			AfterWeaponStatsBattle.m_physicalDefenseHammers += EquipmentStats(CustomItem.WeaponType.Bludgeon_Short, E_BASE_STATS.STAT_PHYSDEF);
			break;
		case CustomItem.WeaponType.Sharp_Short:
			AfterWeaponStatsBattle.m_accuracyKnives = StartingStats.m_accuracyKnives + 
													CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_accuracyKnives + 
				CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_Upgrade[CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_level].m_Stats.m_accuracyKnives;
			AfterWeaponStatsBattle.m_accuracyKnives += EquipmentStats(CustomItem.WeaponType.Sharp_Short, E_BASE_STATS.STAT_ACCURACY);
			
			AfterWeaponStatsBattle.m_physicalAttackKnives = StartingStats.m_physicalAttackKnives + 
													CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalAttackKnives + 
				CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_Upgrade[CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalAttackKnives;
			AfterWeaponStatsBattle.m_physicalAttackKnives += EquipmentStats(CustomItem.WeaponType.Sharp_Short, E_BASE_STATS.STAT_PHYSATK);
			
			AfterWeaponStatsBattle.m_physicalResistanceKnives = StartingStats.m_physicalResistanceKnives + 
														CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalResistanceKnives + 
				CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_Upgrade[CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalResistanceKnives;
			AfterWeaponStatsBattle.m_physicalResistanceKnives += EquipmentStats(CustomItem.WeaponType.Sharp_Short, E_BASE_STATS.STAT_PHYSRES);
			
			AfterWeaponStatsBattle.m_physicalDefenseKnives = StartingStats.m_physicalDefenseKnives + 
													CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalDefenseKnives + 
				CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_Upgrade[CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalDefenseKnives;
			AfterWeaponStatsBattle.m_physicalDefenseKnives += EquipmentStats(CustomItem.WeaponType.Sharp_Short, E_BASE_STATS.STAT_PHYSDEF);
			break;
		case CustomItem.WeaponType.Sharp_Large:
			AfterWeaponStatsBattle.m_accuracyBlades = StartingStats.m_accuracyBlades + 
													CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_accuracyBlades + 
				CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_Upgrade[CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_level].m_Stats.m_accuracyBlades;
			AfterWeaponStatsBattle.m_accuracyBlades += EquipmentStats(CustomItem.WeaponType.Sharp_Large, E_BASE_STATS.STAT_ACCURACY);
			
			AfterWeaponStatsBattle.m_physicalAttackBlades = StartingStats.m_physicalAttackBlades + 
													CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalAttackBlades + 
				CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_Upgrade[CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalAttackBlades;
			AfterWeaponStatsBattle.m_physicalAttackBlades += EquipmentStats(CustomItem.WeaponType.Sharp_Large, E_BASE_STATS.STAT_PHYSATK);
			
			AfterWeaponStatsBattle.m_physicalResistanceBlades = StartingStats.m_physicalResistanceBlades + 
														CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalResistanceBlades +
				CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_Upgrade[CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalResistanceBlades;
			AfterWeaponStatsBattle.m_physicalResistanceBlades += EquipmentStats(CustomItem.WeaponType.Sharp_Large, E_BASE_STATS.STAT_PHYSRES);
			
			AfterWeaponStatsBattle.m_physicalDefenseBlades = StartingStats.m_physicalDefenseBlades + 
													CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalDefenseBlades + 
				CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_Upgrade[CurrentWeapons[_weapon_index].m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalDefenseBlades;
			AfterWeaponStatsBattle.m_physicalDefenseBlades += EquipmentStats(CustomItem.WeaponType.Sharp_Large, E_BASE_STATS.STAT_PHYSDEF);
			break;
		// Unarmed types read no weapon slot, so _weapon_index is not used on this path. The value
		// is starting stats plus gear only.
		case CustomItem.WeaponType.Fist:
			AfterWeaponStatsBattle.m_accuracyFist = StartingStats.m_accuracyFist + EquipmentStats(CustomItem.WeaponType.Fist, E_BASE_STATS.STAT_ACCURACY);
			AfterWeaponStatsBattle.m_physicalAttackFist = StartingStats.m_physicalAttackFist + EquipmentStats(CustomItem.WeaponType.Fist, E_BASE_STATS.STAT_PHYSATK);
			AfterWeaponStatsBattle.m_physicalResistanceFist  = StartingStats.m_physicalResistanceFist + EquipmentStats(CustomItem.WeaponType.Fist, E_BASE_STATS.STAT_PHYSRES);
			AfterWeaponStatsBattle.m_physicalDefenseFist = StartingStats.m_physicalDefenseFist + EquipmentStats(CustomItem.WeaponType.Fist, E_BASE_STATS.STAT_PHYSDEF);
			break;
		case CustomItem.WeaponType.Kick:
			AfterWeaponStatsBattle.m_accuracyKick = StartingStats.m_accuracyKick + EquipmentStats(CustomItem.WeaponType.Kick, E_BASE_STATS.STAT_ACCURACY);
			AfterWeaponStatsBattle.m_physicalAttackKick = StartingStats.m_physicalAttackKick + EquipmentStats(CustomItem.WeaponType.Kick, E_BASE_STATS.STAT_PHYSATK);
			AfterWeaponStatsBattle.m_physicalResistanceKick  = StartingStats.m_physicalResistanceKick + EquipmentStats(CustomItem.WeaponType.Kick, E_BASE_STATS.STAT_PHYSRES);
			AfterWeaponStatsBattle.m_physicalDefenseKick = StartingStats.m_physicalDefenseKick + EquipmentStats(CustomItem.WeaponType.Kick, E_BASE_STATS.STAT_PHYSDEF);
			break;
		}

		// Returns the shared cached object rather than a copy. A later call rewrites fields that
		// an earlier caller may still hold.
		return AfterWeaponStatsBattle;
	}

//==============================================================================================//
	private static float EquipmentStats(CustomItem.WeaponType weaponType, E_BASE_STATS stat)
	{
		// Sums one category stat over all equipped gear and gives 0 when nothing is equipped. Each
		// item contributes its base value plus the upgrade at its m_level, as chosen by
		// SumAllStatsOfType.
		float b = 0;
		for(int i = 0; i < CurrentItems.Count; i +=1){
			b += SumAllStatsOfType(CurrentItems[i],weaponType,stat);
		}
		return b;
	}

//==============================================================================================//
	private static float SumAllStatsOfType(CustomItem customItem, CustomItem.WeaponType weaponType, E_BASE_STATS statType)
	{
		// For accuracy, attack, defense and resistance, the weapon type picks the field:
		// Bludgeon_Large maps to Bats, Bludgeon_Short to Hammers, Sharp_Large to Blades,
		// Sharp_Short to Knives, plus Fist and Kick. Disarm, stealth and intimidation ignore the
		// weapon type.
		switch(statType)
		{
		case E_BASE_STATS.STAT_ACCURACY:
			switch(weaponType){
			case CustomItem.WeaponType.Bludgeon_Large:
				return customItem.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_accuracyBats + 
					customItem.m_ArmorWeaponsDatabase.m_Upgrade[customItem.m_ArmorWeaponsDatabase.m_level].m_Stats.m_accuracyBats;
			case CustomItem.WeaponType.Bludgeon_Short:
				return customItem.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_accuracyHammers + 
					customItem.m_ArmorWeaponsDatabase.m_Upgrade[customItem.m_ArmorWeaponsDatabase.m_level].m_Stats.m_accuracyHammers;
			case CustomItem.WeaponType.Fist:
				return customItem.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_accuracyFist + 
					customItem.m_ArmorWeaponsDatabase.m_Upgrade[customItem.m_ArmorWeaponsDatabase.m_level].m_Stats.m_accuracyFist;
			case CustomItem.WeaponType.Kick:
				return customItem.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_accuracyKick + 
					customItem.m_ArmorWeaponsDatabase.m_Upgrade[customItem.m_ArmorWeaponsDatabase.m_level].m_Stats.m_accuracyKick;
			case CustomItem.WeaponType.Sharp_Large:
				return customItem.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_accuracyBlades + 
					customItem.m_ArmorWeaponsDatabase.m_Upgrade[customItem.m_ArmorWeaponsDatabase.m_level].m_Stats.m_accuracyBlades;
			case CustomItem.WeaponType.Sharp_Short:
				return customItem.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_accuracyKnives + 
					customItem.m_ArmorWeaponsDatabase.m_Upgrade[customItem.m_ArmorWeaponsDatabase.m_level].m_Stats.m_accuracyKnives;
			}
			// An unlisted weapon type falls out of the inner switch to the -1 at the end, and
			// EquipmentStats would add that -1 for each item.
			break;
		case E_BASE_STATS.STAT_PHYSATK:
			switch(weaponType){
			case CustomItem.WeaponType.Bludgeon_Large:
				return customItem.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalAttackBats + 
					customItem.m_ArmorWeaponsDatabase.m_Upgrade[customItem.m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalAttackBats;
			case CustomItem.WeaponType.Bludgeon_Short:
				return customItem.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalAttackHammers + 
					customItem.m_ArmorWeaponsDatabase.m_Upgrade[customItem.m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalAttackHammers;
			case CustomItem.WeaponType.Fist:
				return customItem.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalAttackFist + 
					customItem.m_ArmorWeaponsDatabase.m_Upgrade[customItem.m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalAttackFist;
			case CustomItem.WeaponType.Kick:
				return customItem.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalAttackKick + 
					customItem.m_ArmorWeaponsDatabase.m_Upgrade[customItem.m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalAttackKick;
			case CustomItem.WeaponType.Sharp_Large:
				return customItem.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalAttackBlades + 
					customItem.m_ArmorWeaponsDatabase.m_Upgrade[customItem.m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalAttackBlades;
			case CustomItem.WeaponType.Sharp_Short:
				return customItem.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalAttackKnives + 
					customItem.m_ArmorWeaponsDatabase.m_Upgrade[customItem.m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalAttackKnives;
			}
			break;
		case E_BASE_STATS.STAT_PHYSDEF:
			switch(weaponType){
			case CustomItem.WeaponType.Bludgeon_Large:
				return customItem.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalDefenseBat + 
					customItem.m_ArmorWeaponsDatabase.m_Upgrade[customItem.m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalDefenseBat;
			case CustomItem.WeaponType.Bludgeon_Short:
				return customItem.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalDefenseHammers + 
					customItem.m_ArmorWeaponsDatabase.m_Upgrade[customItem.m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalDefenseHammers;
			case CustomItem.WeaponType.Fist:
				return customItem.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalDefenseFist + 
					customItem.m_ArmorWeaponsDatabase.m_Upgrade[customItem.m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalDefenseFist;
			case CustomItem.WeaponType.Kick:
				return customItem.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalDefenseKick + 
					customItem.m_ArmorWeaponsDatabase.m_Upgrade[customItem.m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalDefenseKick;
			case CustomItem.WeaponType.Sharp_Large:
				return customItem.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalDefenseBlades + 
					customItem.m_ArmorWeaponsDatabase.m_Upgrade[customItem.m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalDefenseBlades;
			case CustomItem.WeaponType.Sharp_Short:
				return customItem.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalDefenseKnives + 
					customItem.m_ArmorWeaponsDatabase.m_Upgrade[customItem.m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalDefenseKnives;
			}
			break;
		case E_BASE_STATS.STAT_PHYSRES:
			switch(weaponType){
			case CustomItem.WeaponType.Bludgeon_Large:
				return customItem.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalResistanceBats + 
					customItem.m_ArmorWeaponsDatabase.m_Upgrade[customItem.m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalResistanceBats;
			case CustomItem.WeaponType.Bludgeon_Short:
				return customItem.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalResistanceHammers + 
					customItem.m_ArmorWeaponsDatabase.m_Upgrade[customItem.m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalResistanceHammers;
			case CustomItem.WeaponType.Fist:
				return customItem.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalResistanceFist + 
					customItem.m_ArmorWeaponsDatabase.m_Upgrade[customItem.m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalResistanceFist;
			case CustomItem.WeaponType.Kick:
				return customItem.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalResistanceKick + 
					customItem.m_ArmorWeaponsDatabase.m_Upgrade[customItem.m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalResistanceKick;
			case CustomItem.WeaponType.Sharp_Large:
				return customItem.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalResistanceBlades + 
					customItem.m_ArmorWeaponsDatabase.m_Upgrade[customItem.m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalResistanceBlades;
			case CustomItem.WeaponType.Sharp_Short:
				return customItem.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_physicalResistanceKnives + 
					customItem.m_ArmorWeaponsDatabase.m_Upgrade[customItem.m_ArmorWeaponsDatabase.m_level].m_Stats.m_physicalResistanceKnives;
			}
			break;
		// The three general stats do not depend on weapon type, so each returns base plus upgrade
		// directly.
		case E_BASE_STATS.STAT_DISARM:
			return customItem.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_disarm + 
				customItem.m_ArmorWeaponsDatabase.m_Upgrade[customItem.m_ArmorWeaponsDatabase.m_level].m_Stats.m_disarm;
		case E_BASE_STATS.STAT_STEALTH:
			return customItem.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_stealth + 
				customItem.m_ArmorWeaponsDatabase.m_Upgrade[customItem.m_ArmorWeaponsDatabase.m_level].m_Stats.m_stealth;
		case E_BASE_STATS.STAT_INTIMIDATION:
			return customItem.m_ArmorWeaponsDatabase.m_BaseStats.m_Stats.m_intimidation + 
				customItem.m_ArmorWeaponsDatabase.m_Upgrade[customItem.m_ArmorWeaponsDatabase.m_level].m_Stats.m_intimidation;
		}

		// Returned for STAT_HEALTH, STAT_STAMINA, STAT_NONE, STAT_MAX, or a weapon type with no
		// case.
		return -1;
	}

//==============================================================================================//
	public static float GetStatBattle(E_BASE_STATS _stat, CustomItem.WeaponType _weapon_for_defense = CustomItem.WeaponType.Fist)
	{
		// Reads only the cache, so RecalculateStatsBattle must run first for the wanted weapon
		// type, or the fields still hold the values from when the cache was built.
		switch(_stat)
		{
		case E_BASE_STATS.STAT_ACCURACY:
			switch(LatestWeaponType){
			case CustomItem.WeaponType.Bludgeon_Large:
				return AfterWeaponStatsBattle.m_accuracyBats;
			case CustomItem.WeaponType.Bludgeon_Short:
				return AfterWeaponStatsBattle.m_accuracyHammers;
			case CustomItem.WeaponType.Fist:
				return AfterWeaponStatsBattle.m_accuracyFist;
			case CustomItem.WeaponType.Kick:
				return AfterWeaponStatsBattle.m_accuracyKick;
			case CustomItem.WeaponType.Sharp_Large:
				return AfterWeaponStatsBattle.m_accuracyBlades;
			case CustomItem.WeaponType.Sharp_Short:
				return AfterWeaponStatsBattle.m_accuracyKnives;
			}
			break;
		case E_BASE_STATS.STAT_PHYSATK:
			switch(LatestWeaponType){
			case CustomItem.WeaponType.Bludgeon_Large:
				return AfterWeaponStatsBattle.m_physicalAttackBats;
			case CustomItem.WeaponType.Bludgeon_Short:
				return AfterWeaponStatsBattle.m_physicalAttackHammers;
			case CustomItem.WeaponType.Fist:
				return AfterWeaponStatsBattle.m_physicalAttackFist;
			case CustomItem.WeaponType.Kick:
				return AfterWeaponStatsBattle.m_physicalAttackKick;
			case CustomItem.WeaponType.Sharp_Large:
				return AfterWeaponStatsBattle.m_physicalAttackBlades;
			case CustomItem.WeaponType.Sharp_Short:
				return AfterWeaponStatsBattle.m_physicalAttackKnives;
			}
			break;
		case E_BASE_STATS.STAT_PHYSDEF:
			// Defense is chosen by the parameter, not by LatestWeaponType. Its category field is
			// filled only when RecalculateStatsBattle last ran for that same type.
			switch(_weapon_for_defense){
			case CustomItem.WeaponType.Bludgeon_Large:
				return AfterWeaponStatsBattle.m_physicalDefenseBat;
			case CustomItem.WeaponType.Bludgeon_Short:
				return AfterWeaponStatsBattle.m_physicalDefenseHammers;
			case CustomItem.WeaponType.Fist:
				return AfterWeaponStatsBattle.m_physicalDefenseFist;
			case CustomItem.WeaponType.Kick:
				return AfterWeaponStatsBattle.m_physicalDefenseKick;
			case CustomItem.WeaponType.Sharp_Large:
				return AfterWeaponStatsBattle.m_physicalDefenseBlades;
			case CustomItem.WeaponType.Sharp_Short:
				return AfterWeaponStatsBattle.m_physicalDefenseKnives;
			}
			break;
		case E_BASE_STATS.STAT_PHYSRES:
			switch(LatestWeaponType){
			case CustomItem.WeaponType.Bludgeon_Large:
				return AfterWeaponStatsBattle.m_physicalResistanceBats;
			case CustomItem.WeaponType.Bludgeon_Short:
				return AfterWeaponStatsBattle.m_physicalResistanceHammers;
			case CustomItem.WeaponType.Fist:
				return AfterWeaponStatsBattle.m_physicalResistanceFist;
			case CustomItem.WeaponType.Kick:
				return AfterWeaponStatsBattle.m_physicalResistanceKick;
			case CustomItem.WeaponType.Sharp_Large:
				return AfterWeaponStatsBattle.m_physicalResistanceBlades;
			case CustomItem.WeaponType.Sharp_Short:
				return AfterWeaponStatsBattle.m_physicalResistanceKnives;
			}
			break;
		// RecalculateStatsBattle never sets these three, so they hold the starting values copied
		// when the cache was first built.
		case E_BASE_STATS.STAT_DISARM:
			return AfterWeaponStatsBattle.m_disarm;
		case E_BASE_STATS.STAT_STEALTH:
			return AfterWeaponStatsBattle.m_stealth;
		case E_BASE_STATS.STAT_INTIMIDATION:
			return AfterWeaponStatsBattle.m_intimidation;
		}
		
		// Returned for health, stamina, the bounds values, or an unlisted weapon type.
		return -1;
	}
	
//==============================================================================================//
	public static void Start()
	{
		// Copies each weapon category's subskill values from Stats.current. Gun is copied for
		// accuracy, attack and resistance but not for defense.
		StartingStats.m_accuracyFist = (Stats.current.SubskillsAccuracy.Fist);
		StartingStats.m_accuracyKick = (Stats.current.SubskillsAccuracy.Kick);
		StartingStats.m_accuracyHammers = (Stats.current.SubskillsAccuracy.Bludgeon_Short);
		StartingStats.m_accuracyKnives = (Stats.current.SubskillsAccuracy.Sharp_Short);
		StartingStats.m_accuracyBats = (Stats.current.SubskillsAccuracy.Bludgeon_Large);
		StartingStats.m_accuracyBlades = (Stats.current.SubskillsAccuracy.Sharp_Large);
		StartingStats.m_accuracyGun = (Stats.current.SubskillsAccuracy.Gun);
		
		StartingStats.m_physicalAttackFist = (Stats.current.SubskillsPhysicalAttack.Fist);
		StartingStats.m_physicalAttackKick = (Stats.current.SubskillsPhysicalAttack.Kick);
		StartingStats.m_physicalAttackHammers = (Stats.current.SubskillsPhysicalAttack.Bludgeon_Short);
		StartingStats.m_physicalAttackKnives = (Stats.current.SubskillsPhysicalAttack.Sharp_Short);
		StartingStats.m_physicalAttackBats = (Stats.current.SubskillsPhysicalAttack.Bludgeon_Large);
		StartingStats.m_physicalAttackBlades = (Stats.current.SubskillsPhysicalAttack.Sharp_Large);
		StartingStats.m_physicalAttackGun = (Stats.current.SubskillsPhysicalAttack.Gun);
		
		StartingStats.m_physicalDefenseFist = (Stats.current.SubskillsPhysicalDefence.Fist);
		StartingStats.m_physicalDefenseKick = (Stats.current.SubskillsPhysicalDefence.Kick);
		StartingStats.m_physicalDefenseHammers = (Stats.current.SubskillsPhysicalDefence.Bludgeon_Short);
		StartingStats.m_physicalDefenseKnives = (Stats.current.SubskillsPhysicalDefence.Sharp_Short);
		StartingStats.m_physicalDefenseBat = (Stats.current.SubskillsPhysicalDefence.Bludgeon_Large);
		StartingStats.m_physicalDefenseBlades = (Stats.current.SubskillsPhysicalDefence.Sharp_Large);
		
		StartingStats.m_physicalResistanceFist = (Stats.current.SubskillsPhysicalResistance.Fist);
		StartingStats.m_physicalResistanceKick = (Stats.current.SubskillsPhysicalResistance.Kick);
		StartingStats.m_physicalResistanceHammers = (Stats.current.SubskillsPhysicalResistance.Bludgeon_Short);
		StartingStats.m_physicalResistanceKnives = (Stats.current.SubskillsPhysicalResistance.Sharp_Short);
		StartingStats.m_physicalResistanceBats = (Stats.current.SubskillsPhysicalResistance.Bludgeon_Large);
		StartingStats.m_physicalResistanceBlades = (Stats.current.SubskillsPhysicalResistance.Sharp_Large);
		StartingStats.m_physicalResistanceGun = (Stats.current.SubskillsPhysicalResistance.Gun);
		
		// The int casts truncate, so a stat of 7.9 becomes 7.
		StartingStats.m_intimidation = (int)Stats.current.Intimidation;
		StartingStats.m_stealth = (int)Stats.current.Stealth;
		StartingStats.m_disarm = (int)Stats.current.Disarm;

		// The balances are cast to int and become the local copies that later purchase checks
		// compare against.
		HardCurrency = (int)Unibiller.GetCurrencyBalance("Diamonds");
		SoftCurrency = (int)Unibiller.GetCurrencyBalance("Bills");
		
		// Replaces the default gear array. GetCurrentItems uses it when nothing is equipped.
		DefaultItems = CustomItem.FillDefaults ();
	}

//==============================================================================================//	
	public static void LoadPlayerInfo(){
		// Loads equipment before ownership. Both calls open their files with FileMode.Open, which
		// throws if a file does not exist, so the files must have been saved before.
		LoadEquipment();
		LoadOwnedStuff();
	}
//==============================================================================================//	
	public static void SavePlayerInfo(){
		// The first-play flag is written before the files, so it is set even if a file write later
		// throws.
		PlayerPrefs.SetInt(FIRST_TIME_PLAY, 1);
		SaveEquipment();
		SaveOwnedStuff();
	}

//==============================================================================================//
	public static void SaveEquipment(){
		
		// Writes two files, truncating any earlier content through FileMode.Create, and mirrors
		// each text into GameSettingsManager. The text is item names joined by '|', so a name
		// containing '|' would split into two names when loaded.
		Debug.Log("TRYING TO SAVE EQUIPPED ITEMS AND WEAPONS!!!");
		
		// Because GetCurrentItems refills defaults when the list is empty, saving with nothing
		// equipped saves the default gear and leaves it equipped in memory.
		List<CustomItem> _currentItems = GetCurrentItems ();
		string _jsonText = string.Empty;
		string _weaponsText = string.Empty;
		
		string path =  Application.persistentDataPath +"/PlayerItems.txt";
		FileStream output = new FileStream(path, FileMode.Create, FileAccess.Write);
		TextWriter writer = new StreamWriter(output);
		
		foreach(CustomItem _item in _currentItems)
		{
			_jsonText += _item.name + "|";
		}
		
		if (_jsonText.Length > 0)
		{
			// Drops the trailing '|' added after the last name. With no items, the text stays
			// empty.
			_jsonText = _jsonText.Remove(_jsonText.Length-1);
		}
		
		writer.Write(_jsonText);
		Debug.Log("EQUIPPED ITEMS " + _jsonText);
		GameSettingsManager.equippedStuffJSON = _jsonText;
		writer.Close();
		output.Close();
		
		path =  Application.persistentDataPath +"/PlayerWeapons.txt";
		output = new FileStream(path, FileMode.Create, FileAccess.Write);
		writer = new StreamWriter(output);
		
		// Only filled slots are written, so slot positions are not kept. Slots [null, A, null, B]
		// save as "A|B" and load back into slots 0 and 1.
		for(int i = 0; i < 4; i ++)
		{
			if (CurrentWeapons[i] != null)
			{
				_weaponsText += CurrentWeapons[i].name + "|";
			}
		}
		
		if (_weaponsText.Length > 0)
		{
			_weaponsText = _weaponsText.Remove(_weaponsText.Length-1);
		}
		
		writer.Write(_weaponsText);
		Debug.Log("EQUIPPED WEAPONS " + _weaponsText);
		GameSettingsManager.equippedWeaponsJSON = _weaponsText;
		writer.Close();
		output.Close();
	}
	
//==============================================================================================//
	
	public static void SaveOwnedStuff(){
		// Writes every owned item's name into one file and mirrors the text into
		// GameSettingsManager. Hashtable enumeration order is not defined, but loading adds by
		// name, so the order does not matter.
		Debug.Log("TRYING TO SAVE OWNED ITEMS!!!");
		
		string _ownedText = string.Empty;
		
		string path =  Application.persistentDataPath +"/PlayerOwnedStuff.txt";
		FileStream output = new FileStream(path, FileMode.Create, FileAccess.Write);
		TextWriter writer = new StreamWriter(output);
		
		foreach(DictionaryEntry _entryKv in OwnedItems)
		{
			CustomItem _item = (CustomItem)_entryKv.Value;
			_ownedText += _item.name + "|";
		}
		
		if (_ownedText.Length > 0)
		{
			_ownedText = _ownedText.Remove(_ownedText.Length-1);
		}
		
		writer.Write(_ownedText);
		Debug.Log("OWNED ITEMS " + _ownedText);
		GameSettingsManager.ownedStuffJSON = _ownedText;
		writer.Close();
		output.Close();
	}
	
//==============================================================================================//

	
	public static void LoadOwnedStuff(){
		
		// Throws if the file is missing. An empty file leaves OwnedItems as it is.
		Debug.Log("TRYING TO LOAD OWNED ITEMS");
		
		string path =  Application.persistentDataPath +"/PlayerOwnedStuff.txt";
		FileStream file = new FileStream(path, FileMode.Open, FileAccess.Read);
		
		if(file != null){
			TextReader writer = new StreamReader (file);
			string fileContents = writer.ReadToEnd ();	
			
			if(fileContents != null && fileContents.Length > 0){
				OverrideOwnedStuff (fileContents);
			} else {
				Debug.Log ("NO TEXT!!!!!!");
			}
			
			writer.Close ();
			
		} else {
			Debug.Log("FILE NOT FOUND OR SOMETHING!");
		}
		
		file.Close ();
	}
//==============================================================================================//

	public static void OverrideOwnedStuff(string stringText){
		
		// Merges into OwnedItems and never clears it. An id that GetItemFromId cannot resolve is
		// skipped, and so is a name already owned. For "A|A|X" with X unknown, only A is added,
		// once.
		Debug.Log("JSON TEXT OWNED " + stringText);
		if (stringText != null && stringText.CompareTo(string.Empty) != 0)
		{
			string[] _itemIds = stringText.Split('|');
			
			for(int i = 0; i < _itemIds.Length; i++)
			{
				CustomItem _item = CustomItem.GetItemFromId(_itemIds[i]);
				// The item is looked up by the saved id but stored under its name.
				if(_item != null && !OwnedItems.ContainsKey(_item.name)){
					OwnedItems.Add(_item.name, _item);
					Debug.Log("ADDING " + _item.name);
				}
			}
		}
	}
	
//==============================================================================================//
	
	public static void LoadEquipment(){
		
		// Reads the gear file, then the weapons file. If the gear file is missing, the exception
		// stops the method before weapons load.
		Debug.Log("TRYING TO LOAD EQUIPPED ITEMS");
		
		string path =  Application.persistentDataPath +"/PlayerItems.txt";
		FileStream file = new FileStream(path, FileMode.Open, FileAccess.Read);
		
		if(file != null){
			TextReader writer = new StreamReader (file);
			string fileContents = writer.ReadToEnd ();	
			
			if(fileContents != null && fileContents.Length > 0){
				OverrideEquippedStuff (fileContents);
			} else{
				Debug.Log("NO TEXT!!!");
			}
			
			writer.Close ();
			
		} else {
			Debug.Log("FILE NOT FOUND OR SOMETHING!");
		}
		
		file.Close ();
		
		path =  Application.persistentDataPath +"/PlayerWeapons.txt";
		file = new FileStream(path, FileMode.Open, FileAccess.Read);
		
		if(file != null){
			StreamReader writer = new StreamReader(file);
			string fileContents = writer.ReadToEnd ();	
			
			if(fileContents != null && fileContents.Length > 0){
				OverrideEquippedWeapons (fileContents);
			} else{
				Debug.Log("NO TEXT!!!!!!");
			}
			
			writer.Close ();
			
		} else {
			Debug.Log("FILE NOT FOUND OR SOMETHING!");
		}
		
		file.Close ();
	}

//==============================================================================================//
	
	public static void OverrideEquippedStuff(string stringText){
		
		// Replaces the whole equipped list and drops unresolved ids. If no id resolves, the list
		// is empty, and GetCurrentItems will then fill it with defaults.
		Debug.Log("JSON TEXT EQUIPPED " + stringText);
		
		if (stringText != null && stringText.CompareTo(string.Empty) != 0)
		{
			string[] _itemIds = stringText.Split('|');
			
			List<CustomItem> _newCurrents = new List<CustomItem>();
			
			for(int i = 0; i < _itemIds.Length; i++)
			{
				CustomItem _item = CustomItem.GetItemFromId(_itemIds[i]);
				if(_item != null){
					_newCurrents.Add(_item);
					Debug.Log("ADDING " + _item.name);
				}
			}
			
			// The old list is cleared before being replaced, so any caller still holding it sees
			// it emptied.
			SetCurrentItems(_newCurrents);
		}
	}
	
//==============================================================================================//

	public static void OverrideEquippedWeapons(string weaponsText){
		
		// Fills new slots in file order, replacing all four. An unresolved id leaves null in its
		// slot. More than four names would index past the four-slot array and throw.
		Debug.Log("JSON TEXT WEAPONS " + weaponsText);
		
		if (weaponsText != null && weaponsText.CompareTo(string.Empty) != 0){
			string[] _itemIds = weaponsText.Split('|');
			
			CustomItem[] _newWeapons = new CustomItem[4];
			
			for(int i = 0; i < _itemIds.Length; i++)
			{
				_newWeapons[i] = CustomItem.GetWeaponFromId(_itemIds[i]);
				if(_newWeapons[i] != null) Debug.Log("ADDING " + _newWeapons[i].name);
			}
			
			SetCurrentWeapons(_newWeapons);
		}
	}
	

//==============================================================================================//

	public static int BuyConsumable(ConsumableBuyButton.ItemType _item, DataCombatItems.CombatItemsType _grenade, int _price, int _quantity, bool isDiamonds = false)
	{
		// The price is checked against the local balance copy, then debited from Unibiller. On
		// success it returns the new count of the item, and on failure it returns -1 without
		// changing anything.
		if (!isDiamonds) {
			
			
			if (GetSoftCurrency() >= _price) {

				// Debits the local copy and Unibiller, then mirrors the balance into
				// GameSettingsManager. Unlike Buy, this path does not add to billsSpent.
				SoftCurrency -= _price;
				Unibiller.DebitBalance("Bills",_price);
				GameSettingsManager.SoftCurrency = SoftCurrency;

				// With 100 Bills, price 30, quantity 2 and one health pack, the balance becomes 70
				// and 3 is returned. The grenade argument is read only for the Grenade case.
				switch (_item) {
				case ConsumableBuyButton.ItemType.Health:
					DataCombatItems.current.m_HealthPacks += _quantity;
					return DataCombatItems.current.m_HealthPacks;
				case ConsumableBuyButton.ItemType.Adrenaline:
					DataCombatItems.current.m_AdrenalinePacks += _quantity;
					return DataCombatItems.current.m_AdrenalinePacks;
				case ConsumableBuyButton.ItemType.Stamina:
					DataCombatItems.current.m_StaminaPacks += _quantity;
					return DataCombatItems.current.m_StaminaPacks;
				case ConsumableBuyButton.ItemType.Grenade:
					DataCombatItems.current.AddGrenade(_grenade, _quantity);
					return DataCombatItems.current.GetGranade(_grenade);
				}

			}
			
		} else {

			// Payment is taken before the switch. An item type not listed below is charged on this
			// path and still returns -1.
			if (GetHardCurrency() >= _price) {

				Unibiller.DebitBalance("Diamonds",_price);
				HardCurrency -= _price;
				GameSettingsManager.gemsSpent += _price;
				
				switch(_item){
				case ConsumableBuyButton.ItemType.Health:
					DataCombatItems.current.m_HealthPacks += _quantity;
					return DataCombatItems.current.m_HealthPacks;
				case ConsumableBuyButton.ItemType.Stamina:
					DataCombatItems.current.m_StaminaPacks += _quantity;
					return DataCombatItems.current.m_StaminaPacks;
				}
				
			}
			
		}
		
		return -1;
	}
//==============================================================================================//

	public static void RemoveHardCurrency(int _amount){
		// Does not compare against the balance, so callers must check GetHardCurrency first. The
		// local copy can otherwise drop below zero.
		Unibiller.DebitBalance("Diamonds",_amount);
		HardCurrency -= _amount;
		GameSettingsManager.gemsSpent += _amount;
		API.Business.NewEvent("UsedHardCurrenty", "GEMS", _amount);	
	}
	
	
	
	// AddItem
	// ==============================================================================================//	
	public static void AddItem(CustomItem _item){
		
		// Throws if an item with this name is already owned. Owns can be used to check first.
		OwnedItems.Add(_item.name, _item);

	}
	
//==============================================================================================//
	public static bool Buy(CustomItem _item, bool _pay_with_hard_currency, int _quantity, int _price)
	{
		// A failed hard-currency request returns false and does not fall back to soft currency. On
		// success the item is added to OwnedItems, so buying a name already owned throws after the
		// debit.
		if (_pay_with_hard_currency)
		{
			
			
			if (GetHardCurrency() >= _price)
			{
				Unibiller.DebitBalance("Diamonds",_price);
				HardCurrency -= _price;
				OwnedItems.Add(_item.name, _item);
				GameSettingsManager.gemsSpent += _price;
				API.Business.NewEvent("UsedHardCurrenty", "GEMS", _price);	
				return true;
			}
			
		}
		else if(GetSoftCurrency() >= _price)
		{
			// The soft path records billsSpent and sends the analytics event under the same event
			// name as gems, with "BILLS" as its category.
			Unibiller.DebitBalance("Bills",_price);
			SoftCurrency -= _price;
			OwnedItems.Add(_item.name, _item);
			GameSettingsManager.billsSpent += _price;
			API.Business.NewEvent("UsedHardCurrenty", "BILLS", _price);	
			GameSettingsManager.SoftCurrency = SoftCurrency;
			return true;
		}
		
		return false;
	}
	
//==============================================================================================//	
	public static void EquipItem(CustomItem _item)
	{
		// In weapon-store mode the item overwrites the selected slot, and a sound plays for each
		// of the four armed weapon types. Fist and Kick play nothing.
		if (CurrentWeaponStoreIndex >= 0)
		{
			CurrentWeapons[CurrentWeaponStoreIndex] = _item;
			switch(_item.m_ArmorWeaponsDatabase.m_weaponType){
			case CustomItem.WeaponType.Bludgeon_Large:
				AudioManager.GetInstance().PlayAudioFX("equipBLW");
				break;
			case CustomItem.WeaponType.Bludgeon_Short:
				AudioManager.GetInstance().PlayAudioFX("equipBSW");
				break;
			case CustomItem.WeaponType.Sharp_Large:
				AudioManager.GetInstance().PlayAudioFX("equipSLW");
				break;
			case CustomItem.WeaponType.Sharp_Short:
				AudioManager.GetInstance().PlayAudioFX("equipSSW");
				break;
			}
		}
		else
		{
			// Stays true until an equipped item is replaced, and tells the method whether to
			// append afterwards.
			bool _b = true;
			for(int i = 0; i < CurrentItems.Count; i++)
			{
				// Replacement needs the same item type and the same body-part or head type. An
				// item of any other item type is never replaced and is always appended.
				if (CurrentItems[i].type == _item.type)
				{
					switch (_item.type)
					{
					case CustomItem.ItemType.BodyPart:
						
						if ( CurrentItems[i].m_ArmorWeaponsDatabase.m_BodyPartType == _item.m_ArmorWeaponsDatabase.m_BodyPartType )
						{
							// The item is replaced in place, so the list keeps its length and
							// order. Equipping a second Head of the same HeadType swaps out the
							// first.
							CurrentItems[i] = _item;
							_b = false;
						}
						break;
					case CustomItem.ItemType.Head:
						
						if(CurrentItems[i].m_ArmorWeaponsDatabase.m_HeadType == _item.m_ArmorWeaponsDatabase.m_HeadType)
						{
							CurrentItems[i] = _item;
							_b = false;
						}
						break;
					}
				}
				
				if (!_b)
					break;
			}
			
			if (!_b)
				return;
			
			CurrentItems.Add(_item);
		}

	}
	
//==============================================================================================//	
	public static void Unequip(CustomItem _item)
	{
		// In weapon mode, clears the first slot whose weapon has the same name. In gear mode,
		// removes by slot type, not by name, so whatever item occupies the matching body-part or
		// head slot is removed.
		if (CurrentWeaponStoreIndex >= 0)
		{
			for(int i = 0; i < 4; i ++)
			{
				if(CurrentWeapons[i] != null && CurrentWeapons[i].name == _item.name)
				{
					CurrentWeapons[i] = null;
					break;
				}
			}
		}
		else
		{
			bool _b = true;
			for(int i = 0; i < CurrentItems.Count; i++)
			{
				if (CurrentItems[i].type == _item.type)
				{
					switch (_item.type)
					{
					case CustomItem.ItemType.BodyPart:
						if (CurrentItems[i].m_ArmorWeaponsDatabase.m_BodyPartType == _item.m_ArmorWeaponsDatabase.m_BodyPartType)
						{
							// Removing shifts later items down. The break just below stops the
							// loop so it does not read past the removed index.
							CurrentItems.RemoveAt(i);
							_b = false;
						}
						break;
					case CustomItem.ItemType.Head:
						if(CurrentItems[i].m_ArmorWeaponsDatabase.m_HeadType == _item.m_ArmorWeaponsDatabase.m_HeadType)
						{
							CurrentItems.RemoveAt(i);
							_b = false;
						}
						break;
					}
					if (!_b)
						break;
				}
			}
		}
	}
	
//==============================================================================================//	
	public static void GiveSoftCurrency(int _bills)
	{
		// Credits Unibiller and the local copy, and mirrors the copy into GameSettingsManager.
		Unibiller.CreditBalance("Bills",_bills);
		SoftCurrency += _bills;
		GameSettingsManager.SoftCurrency = SoftCurrency;
		Debug.Log("SoftCurrency Gived: " + _bills);
	}

//==============================================================================================//
	public static void GiveHardCurrency(int _gems)
	{
		// Credits Unibiller and the local copy. Unlike the soft path, nothing is mirrored into
		// GameSettingsManager.
		Unibiller.CreditBalance("Diamonds",_gems);
		HardCurrency += _gems;
		Debug.Log ("HardCurrency Gived: " + _gems);
	}
	
//==============================================================================================//
	public static void UpdateHardCurrency()
	{
		// Resyncs the local copy from Unibiller, truncating to int.
		HardCurrency = (int)Unibiller.GetCurrencyBalance("Diamonds");
	}

//==============================================================================================//
	public static void UpdateSoftCurrency()
	{
		// Resyncs both the local copy and the GameSettingsManager mirror in one statement.
		GameSettingsManager.SoftCurrency = SoftCurrency = (int)Unibiller.GetCurrencyBalance("Bills");
	}

//==============================================================================================//
	public static int GetHardCurrency()
	{
		return HardCurrency;
	}

//==============================================================================================//
	public static int GetSoftCurrency()
	{
		return SoftCurrency;
	}
//==============================================================================================//
	public static int GetLastPlayerLevel{
		// Passes straight through to GameSettingsManager, with no clamping.
		set { GameSettingsManager.PlayerLastLevel = value; }
		get { return GameSettingsManager.PlayerLastLevel; }
	}

//==============================================================================================//
	public static int GetPlayerLevel()
	{
		return GameSettingsManager.PlayerLevel;
	}
//==============================================================================================//
	private static int GetLevel()
	{
		// Zero-based index into levelsData, so level 1 reads entry 0.
		return GameSettingsManager.PlayerLevel - 1;
	}
	
	
	
//==============================================================================================//
	public static int GetXpToNextTotalLevels(){
		// Indexes levelsData with the one-based level, so level 3 reads entry 3 while GetLevel
		// gives 2. levelsData needs an entry at the current level number.
		return PlayerLevelManager.levelsData [GetPlayerLevel()].totalExp;
	}

//==============================================================================================//
	public static int GetXpToNextLocalLevel(){
		// Reads the per-level amount from the zero-based entry for the current level.
		return  PlayerLevelManager.levelsData [GetLevel()].expToNextLevel;
	}
	
//==============================================================================================//
	public static int GetCurrentXpToNextLevel
	{
		get
		{
			// With a totalExp of 500 and 380 experience, 120 is left.
			return GetXpToNextTotalLevels() - CurrentExperience;
		}
	}
	
//==============================================================================================//
	public static float GetCurrentXpPercentage()
	{
		
		// The float multiply keeps the fraction, so 380 of 500 gives 76. A total of 0 gives
		// infinity or NaN instead of throwing.
		return (CurrentExperience * 100f / GetXpToNextTotalLevels());
	}

//==============================================================================================//
	public static float GetCurrentHealthNormalized(){
		// Float division, so a maximum of 0 gives infinity or NaN rather than an exception.
		float _normalized = CurrentHealth/GetMaxHealth;
		return _normalized;
	}
//==============================================================================================//
	
	public static float GetCurrentXpNormalized()
	{
		// The remaining experience is divided by the current level's span and subtracted from 1.
		// At level 3, with levelsData[3].totalExp 500, 380 experience and
		// levelsData[2].expToNextLevel 200, this gives 1 - 120 / 200 = 0.4.
		return 1 - ((float)CurrentExperienceLocalLevel / (float)PlayerLevelManager.levelsData[GetLevel()].expToNextLevel);
		
	}
	
//==============================================================================================//
	public static int LastExperience{
		get { return GameSettingsManager.LastExperience; }
	}

//==============================================================================================//
	public static int CurrentExperience{
		get { return GameSettingsManager.Experience; }
	}

//==============================================================================================//
	public static int CurrentExperienceLocalLevel { 
		// Gives the same amount as GetCurrentXpToNextLevel: the experience still missing to reach
		// the next entry's totalExp.
		get { return PlayerLevelManager.levelsData[GetPlayerLevel()].totalExp - CurrentExperience; } 
	}
//==============================================================================================//
	public static float CurrentHealth { 
		get { return Stats.current.currentHealth; } 
		// Each assignment is clamped and then saved to GameSettingsManager, so this setter is the
		// only way health should change if the saved value is to stay in step.
		set { 
			Stats.current.currentHealth = value; 

			// Dropping to zero or below restores 10 percent of the maximum, so with a maximum of
			// 200, setting -15 leaves 20.
			if (Stats.current.currentHealth <= 0)
			{
				Stats.current.currentHealth = GetMaxHealth * 0.1f;

				//if We are inside the tutorial, player has infinite health
				if(GameSettingsManager.currentMission == "mission01"){
					Stats.current.currentHealth = GetMaxHealth;
				} else if (GameSettingsManager.currentMission == "mission02" && GameSettingsManager.currentConfrontation == 0 && GameSettingsManager.TutorialGranade){
					Stats.current.currentHealth = GetMaxHealth;
				}
			}

			// The upper clamp runs after the recovery step. The final zero clamp can only take
			// effect when the maximum itself is zero or below.
			if (Stats.current.currentHealth > GetMaxHealth)
				Stats.current.currentHealth = GetMaxHealth;
			
			if (Stats.current.currentHealth <= 0)
				Stats.current.currentHealth = 0;
			
			SaveCurrentHealth();
		}  
	}
	
//==============================================================================================//
	public static float CurrentStamina { 
		
		get { return Stats.current.currentStamina; } 
		set { 
			// Clamped to the range from 0 to the current maximum, then saved. With a maximum of
			// 120, setting 150 stores 120.
			Stats.current.currentStamina = value; 
			if (Stats.current.currentStamina > GetMaxStamina)
				Stats.current.currentStamina = GetMaxStamina;
			
			if (Stats.current.currentStamina <= 0)
				Stats.current.currentStamina = 0;
			
			SaveCurrentStamina();
		}  
	}
	
//==============================================================================================//
	public static void SaveCurrentStamina(){
		// Copies the value into GameSettingsManager, which is where it is kept between sessions.
		GameSettingsManager.CurrentStamina = Stats.current.currentStamina;
	}

//==============================================================================================//
	public static void SaveCurrentHealth(){
		GameSettingsManager.CurrentHealth = Stats.current.currentHealth;
	}
	
//==============================================================================================//
	public static float GetMaxHealth
	{
		
		// Read live from Stats.current on every call, so it follows any change to that value.
		get { return Stats.current.Health; }
	}

//==============================================================================================//
	public static float GetLimitAddStamina
	{
		// Extra maximum stamina kept in GameSettingsManager, on top of the base stamina from
		// Stats.current.
		get { return GameSettingsManager.AddMaxStamina; }
		set { GameSettingsManager.AddMaxStamina = value; }
	}

//==============================================================================================//	
	public static float GetMaxStamina
	{
		// A base of 100 with 20 extra gives 120. The stamina setter and LevelUp clamp and refill
		// against this sum.
		get { return Stats.current.Stamina + GetLimitAddStamina; }
	}
	
//==============================================================================================//	

	private static void OnExitState( string stateName )
	{
	}
	
//==============================================================================================//
	private static void OnEnterState( string stateName )
	{
	}


//==========================================================================================================================================//
//BEGINS ATTRIBUTES CODE
//==========================================================================================================================================//
	
	
//==============================================================================================//
	public static int Vitality { 
		get
		{
			// The getter reads Stats.current directly.
			return Stats.current.vitality;
		}
		set
		{
			// Assigning does not store the value in this class. It passes the value to
			// Stats.current.ADDParam under the key, so the value read back depends on that method.
			Stats.current.ADDParam("vitality", value);
		}
	}

//==============================================================================================//
	public static int Endurance { 
		get
		{
			return Stats.current.endurance;
		}
		set
		{
			Stats.current.ADDParam("endurance", value);
		}
	}

//==============================================================================================//
	public static int Strength { 
		get
		{
			return Stats.current.strength;
		}
		set
		{
			Stats.current.ADDParam("strength", value);
		}
	}

//==============================================================================================//
	public static int Resistance { 
		get
		{
			return Stats.current.resistance;
		}
		set
		{
			Stats.current.ADDParam("resistance", value);
		}
	}

//==============================================================================================//
	public static int Dexterity { 
		get
		{
			return Stats.current.dexterity;
		}
		set
		{
			Stats.current.ADDParam("dexterity", value);
		}
	}

//==============================================================================================//
	public static int Intelligence { 
		get
		{
			return Stats.current.intelligence;
		}
		set
		{
			Stats.current.ADDParam("intelligence", value);
		}
	}

	/// <summary>
	/// Result of Owns. ITEM_EQUIPPED is returned only for items that are also owned.
	/// </summary>
	public enum E_ITEM_OWNED
	{
		ITEM_NOT_OWNED,
		ITEM_OWNED,
		ITEM_EQUIPPED
	}

//==============================================================================================//
	public static E_ITEM_OWNED Owns(CustomItem _item)
	{
		// Ownership is checked by name first. The equipped check then depends on the mode: gear
		// mode searches CurrentItems by name, and weapon mode searches all four slots, not only
		// the selected one. A weapon equipped in a slot therefore reports ITEM_OWNED while gear
		// mode is active.
		if (OwnedItems.Contains(_item.name))
		{
			
			
			if (CurrentWeaponStoreIndex < 0)
			{
				for(int i = 0; i < CurrentItems.Count; i++)
				{
					if (CurrentItems[i].name == _item.name)
					{
						return E_ITEM_OWNED.ITEM_EQUIPPED;
					}
				}
			}
			else
			{

				for(int i = 0; i < 4; i++)
				{
					if(CurrentWeapons[i] != null && CurrentWeapons[i].name == _item.name)
					{
						return E_ITEM_OWNED.ITEM_EQUIPPED;
					}
				}
			}
			
			return E_ITEM_OWNED.ITEM_OWNED;
		}
		
		return E_ITEM_OWNED.ITEM_NOT_OWNED;
	}
	
//==============================================================================================//
	public static List<CustomItem> GetCurrentItems()
	{
		// Returns the live list, not a copy. When it is empty, every non-null default item is
		// added to it first, so reading can change the equipped set.
		if (CurrentItems == null || CurrentItems.Count == 0)
		{
			for( int i = 0; i < DefaultItems.Length; i ++)
			{
				if (DefaultItems[i] != null)
				{
					CurrentItems.Add(DefaultItems[i]);
				}
			}
		}
		
		return CurrentItems;
	}
	
//==============================================================================================//
	public static void SetCurrentItems(List<CustomItem> newCurrents)
	{
		// Clears the old list before swapping. Passing in the very list returned by
		// GetCurrentItems therefore empties it.
		if (CurrentItems != null && CurrentItems.Count > 0)
		{
			CurrentItems.Clear();
		}
		CurrentItems = newCurrents;
	}

//==============================================================================================//
	public static void SetCurrentWeapons(CustomItem[] newWeapons)
	{
		// Stores the caller's array itself. Other methods assume it has four slots.
		CurrentWeapons = newWeapons;
	}

//==============================================================================================//
	public static CustomItem GetDefaultItem(E_DEFAULTITEM_ID itemId)
	{
		// No range check: the enum value is used directly as the array index.
		return DefaultItems[(int)itemId];
	}
	
//==============================================================================================//
	public static void SetCurrentWeaponStoreIndex(int _index)
	{
		// Pass -1 to return to gear mode. Any value of 0 or more selects weapon-store mode and the
		// slot EquipItem fills.
		CurrentWeaponStoreIndex = _index;
	}
	
//==============================================================================================//
	public static int GetCurrentWeaponStoreIndex()
	{
		return CurrentWeaponStoreIndex;
	}
	
//==============================================================================================//
	public static CustomItem[] GetCurrentWeapons()
	{
		// Returns the live array, so writes by the caller change the equipped weapons.
		return CurrentWeapons;
	}

//==============================================================================================//
	public static CustomItem GetCurrentWeapon(int id)
	{
		// No range check: valid ids are 0 to 3, as for the four slots.
		return CurrentWeapons[id];
	}

//==============================================================================================//
	public enum E_BASE_STATS {
		/// <summary>
		/// STAT_HEALTH shares value 0 with STAT_START. The battle lookups in this class handle only
		/// values 2 to 8 and return -1 for the rest.
		/// </summary>
		STAT_NONE = -1,
		STAT_START = 0,
		STAT_HEALTH	= STAT_START,
		STAT_STAMINA = 1,

		STAT_ACCURACY = 2,
		STAT_PHYSATK = 3,
		STAT_PHYSDEF = 4,
		STAT_PHYSRES = 5,

		STAT_DISARM = 6,
		STAT_STEALTH = 7,
		STAT_INTIMIDATION = 8,
		STAT_MAX = 9
	}
	
//==============================================================================================//
	public enum E_SKILLS
	{
		/// <summary>
		/// SKILL_VITALITY shares value 0 with SKILL_START, and SKILL_MAX equals the six skills that
		/// follow it.
		/// </summary>
		SKILL_NONE = -1,
		SKILL_START = 0,
			SKILL_VITALITY = SKILL_START,
		    SKILL_ENDURANCE = 1,
		    SKILL_STRENGTH = 2,
			SKILL_RESISTANCE = 3,
			SKILL_DEXTERITY = 4,
			SKILL_INTELLIGENCE = 5,
			SKILL_MAX = 6
	};

//==============================================================================================//
	public enum E_WEAPON_STATS {
		/// <summary>
		/// Groups of six in the order fist, kick, hammer, knife, bat and blade for accuracy,
		/// attack, defense and resistance, followed by gun resistance and the three general stats.
		/// STAT_MAX = 28 matches that count.
		/// </summary>
		STAT_BEGIN = 0,
		STAT_ACC_FIST = STAT_BEGIN,
		STAT_ACC_KICK = 1,
		STAT_ACC_HAMMER = 2,
		STAT_ACC_KNIFE = 3,
		STAT_ACC_BAT = 4,
		STAT_ACC_BLADE = 5,
		STAT_PHYSATK_FIST = 6,
		STAT_PHYSATK_KICK = 7,
		STAT_PHYSATK_HAMMER = 8,
		STAT_PHYSATK_KNIFE = 9,
		STAT_PHYSATK_BAT = 10,
		STAT_PHYSATK_BLADE = 11,
		STAT_PHYSDEF_FIST = 12,
		STAT_PHYSDEF_KICK = 13,
		STAT_PHYSDEF_HAMMER = 14,
		STAT_PHYSDEF_KNIFE = 15,
		STAT_PHYSDEF_BAT = 16,
		STAT_PHYSDEF_BLADE = 17,
		STAT_PHYSRES_FIST = 18,
		STAT_PHYSRES_KICK = 19,
		STAT_PHYSRES_HAMMER = 20,
		STAT_PHYSRES_KNIFE = 21,
		STAT_PHYSRES_BAT = 22,
		STAT_PHYSRES_BLADE = 23,
		STAT_PHYSRES_GUN = 24,
		STAT_DISARM = 25,
		STAT_STEALTH = 26,
		STAT_INTIMIDATION = 27,
		STAT_MAX = 28
	};

//==============================================================================================//
}
