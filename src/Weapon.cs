/*
 * Describes one weapon. The constructor copies type, material, size and animation from the player
 * item table, or from the enemy weapon table when an enemy is passed. A private dictionary holds
 * combat stats: accuracy and attack are single floats, while physical defense and resistance are
 * tables keyed by the attacker's weapon type. Subclasses fill that dictionary through
 * LoadEnemyStats or a LoadStatsPlayer overload before either GetStat overload reads it. Until then
 * _stats is null and GetStat throws. The remaining virtual members are hooks with empty or false
 * defaults.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Weapon
{
    /// <summary>
    /// Slot index used when stats are loaded by weapon type alone.
    /// </summary>
    protected const int NO_INDEX = 0;

    /// <summary>
    /// Item names of the unarmed punch and kick weapons.
    /// </summary>
    public const string PunchWeapon = "W_Fist_Punch";

    public const string KickWeapon = "W_Kick_Kick";

    /// <summary>
    /// Each value is either a boxed float or a Dictionary&lt;WeaponType, float&gt;. GetStat casts
    /// according to the key, and unboxing with (float) only succeeds when a float was boxed. Any
    /// new entry must keep the shape its key expects.
    /// </summary>
    private Dictionary<Player.E_BASE_STATS, System.Object> _stats;

    public CustomItem.AnimationType                  AnimationType;

    public CustomItem.MaterialType                   MaterialType;

    public CustomItem.WeaponType                     Type;

    public CustomItem.WeaponSize                     Size;

    public Transform                              Transform;

    public Material                               Material;

    public Transform                              Hand;

    public String                                 Name;

    public int                                    Index;

    public Trail                                  Trail;

    /// <summary>
    /// enemyStats is only tested for null to pick the lookup table, and none of its stats are read
    /// here.
    /// </summary>
    public Weapon(String name, GameEnemy enemyStats = null)
    {
        if (enemyStats == null)
        {
            CustomItem.ArmorWeaponsDatabase info;
            
            info         = CustomItem.GetInfoItem(name);
            Name         = name;
            Type         = info.m_weaponType;
            MaterialType = info.m_materialType;
            Size         = info.m_weaponsSize;
            AnimationType = info.m_animationType;
        }
        else
        {
            CustomItem.WeaponsEnemy info;

            info = CustomItem.GetInfoItemEnemy(name);
            Name = name;
            Type = info.m_weaponType;
            MaterialType = info.m_materialType;
            Size = info.m_weaponsSize;
            AnimationType = info.m_animationType;
        }
    }

    /// <summary>
    /// Builds enemy stats. Accuracy and attack are taken for this weapon's own Type. Defense and
    /// resistance are taken for each of the seven weapon types an attacker may use. No STAT_DISARM
    /// or STAT_INTIMIDATION entry is added, so GetStat for those throws KeyNotFoundException after
    /// this load.
    /// </summary>
    protected void LoadEnemyStats(GameEnemy gameEnemy)
    {
        _stats = new Dictionary<Player.E_BASE_STATS, System.Object>
        { 
            { Player.E_BASE_STATS.STAT_ACCURACY, gameEnemy.Accuracy(Type) },
            { Player.E_BASE_STATS.STAT_PHYSATK,  gameEnemy.PhysicalAttack(Type) },
            
            { Player.E_BASE_STATS.STAT_PHYSDEF, new Dictionary<CustomItem.WeaponType, float>()
            {
                {CustomItem.WeaponType.Bludgeon_Large, gameEnemy.PhysicalDefense(CustomItem.WeaponType.Bludgeon_Large)},
                {CustomItem.WeaponType.Bludgeon_Short, gameEnemy.PhysicalDefense(CustomItem.WeaponType.Bludgeon_Short)},
                {CustomItem.WeaponType.Fist, gameEnemy.PhysicalDefense(CustomItem.WeaponType.Fist)},
                {CustomItem.WeaponType.HG, gameEnemy.PhysicalDefense(CustomItem.WeaponType.HG)},
                {CustomItem.WeaponType.Kick, gameEnemy.PhysicalDefense(CustomItem.WeaponType.Kick)},
                {CustomItem.WeaponType.Sharp_Large, gameEnemy.PhysicalDefense(CustomItem.WeaponType.Sharp_Large)},
                {CustomItem.WeaponType.Sharp_Short, gameEnemy.PhysicalDefense(CustomItem.WeaponType.Sharp_Short)}
            }},
            { Player.E_BASE_STATS.STAT_PHYSRES, new Dictionary<CustomItem.WeaponType, float>()
            {
                {CustomItem.WeaponType.Bludgeon_Large, gameEnemy.PhysicalResistance(CustomItem.WeaponType.Bludgeon_Large)},
                {CustomItem.WeaponType.Bludgeon_Short, gameEnemy.PhysicalResistance(CustomItem.WeaponType.Bludgeon_Short)},
                {CustomItem.WeaponType.Fist, gameEnemy.PhysicalResistance(CustomItem.WeaponType.Fist)},
                {CustomItem.WeaponType.HG, gameEnemy.PhysicalResistance(CustomItem.WeaponType.HG)},
                {CustomItem.WeaponType.Kick, gameEnemy.PhysicalResistance(CustomItem.WeaponType.Kick)},
                {CustomItem.WeaponType.Sharp_Large, gameEnemy.PhysicalResistance(CustomItem.WeaponType.Sharp_Large)},
                {CustomItem.WeaponType.Sharp_Short, gameEnemy.PhysicalResistance(CustomItem.WeaponType.Sharp_Short)}
            }}
        };
    }

    /// <summary>
    /// Reads the weapon type from the player's current weapon at this index and passes the same
    /// index on as the slot.
    /// </summary>
    protected void LoadStatsPlayer(int index)
    {
        LoadStats(index, Player.GetCurrentWeapons()[index].m_ArmorWeaponsDatabase.m_weaponType);
    }

    /// <summary>
    /// Used for a weapon known only by type, with slot NO_INDEX (0).
    /// </summary>
    protected void LoadStatsPlayer(CustomItem.WeaponType type)
    {
        LoadStats(NO_INDEX, type);
    }
    
    /// <summary>
    /// Replaces _stats completely, so values from an earlier load do not survive.
    /// </summary>
    private void LoadStats(int index, CustomItem.WeaponType type)
    {
        _stats = new Dictionary<Player.E_BASE_STATS, System.Object>();

        // Runs before every GetStatBattle read below, with the given slot and type. The last two
        // arguments are false and Fist.
        Player.RecalculateStatsBattle(index, type, false, CustomItem.WeaponType.Fist);

        _stats[Player.E_BASE_STATS.STAT_ACCURACY]      = Player.GetStatBattle(Player.E_BASE_STATS.STAT_ACCURACY, Type);
        _stats[Player.E_BASE_STATS.STAT_DISARM]        = Player.GetStatBattle(Player.E_BASE_STATS.STAT_DISARM, Type);
        _stats[Player.E_BASE_STATS.STAT_INTIMIDATION]  = Player.GetStatBattle(Player.E_BASE_STATS.STAT_INTIMIDATION, Type);
        _stats[Player.E_BASE_STATS.STAT_PHYSATK]       = Player.GetStatBattle(Player.E_BASE_STATS.STAT_PHYSATK, Type);
        _stats[Player.E_BASE_STATS.STAT_PHYSRES]       = Player.GetStatBattle(Player.E_BASE_STATS.STAT_PHYSRES, Type);
        
        // The table kept after this method holds four keys. Resistance and defense each hold one
        // entry per attacker weapon type, so GetStat(STAT_PHYSRES, Kick) returns the value read
        // here for Kick.
        _stats = new Dictionary<Player.E_BASE_STATS, System.Object>
        { 
            { Player.E_BASE_STATS.STAT_ACCURACY, Player.GetStatBattle(Player.E_BASE_STATS.STAT_ACCURACY, CustomItem.WeaponType.Fist) },
            { Player.E_BASE_STATS.STAT_PHYSATK,  Player.GetStatBattle(Player.E_BASE_STATS.STAT_PHYSATK, CustomItem.WeaponType.Fist) },
            { Player.E_BASE_STATS.STAT_PHYSRES, new Dictionary<CustomItem.WeaponType, float>()
            {
                {CustomItem.WeaponType.Bludgeon_Large, Player.GetStatBattle(Player.E_BASE_STATS.STAT_PHYSRES, CustomItem.WeaponType.Bludgeon_Large)},
                {CustomItem.WeaponType.Bludgeon_Short, Player.GetStatBattle(Player.E_BASE_STATS.STAT_PHYSRES, CustomItem.WeaponType.Bludgeon_Short)},
                {CustomItem.WeaponType.Fist, Player.GetStatBattle(Player.E_BASE_STATS.STAT_PHYSRES, CustomItem.WeaponType.Fist)},
                {CustomItem.WeaponType.HG, Player.GetStatBattle(Player.E_BASE_STATS.STAT_PHYSRES, CustomItem.WeaponType.HG)},
                {CustomItem.WeaponType.Kick, Player.GetStatBattle(Player.E_BASE_STATS.STAT_PHYSRES, CustomItem.WeaponType.Kick)},
                {CustomItem.WeaponType.Sharp_Large, Player.GetStatBattle(Player.E_BASE_STATS.STAT_PHYSRES, CustomItem.WeaponType.Sharp_Large)},
                {CustomItem.WeaponType.Sharp_Short, Player.GetStatBattle(Player.E_BASE_STATS.STAT_PHYSRES, CustomItem.WeaponType.Sharp_Short)}
            }},
            { Player.E_BASE_STATS.STAT_PHYSDEF, new Dictionary<CustomItem.WeaponType, float>()
            {
                {CustomItem.WeaponType.Bludgeon_Large, Player.GetStatBattle(Player.E_BASE_STATS.STAT_PHYSDEF, CustomItem.WeaponType.Bludgeon_Large)},
                {CustomItem.WeaponType.Bludgeon_Short, Player.GetStatBattle(Player.E_BASE_STATS.STAT_PHYSDEF, CustomItem.WeaponType.Bludgeon_Short)},
                {CustomItem.WeaponType.Fist, Player.GetStatBattle(Player.E_BASE_STATS.STAT_PHYSDEF, CustomItem.WeaponType.Fist)},
                {CustomItem.WeaponType.HG, Player.GetStatBattle(Player.E_BASE_STATS.STAT_PHYSDEF, CustomItem.WeaponType.HG)},
                {CustomItem.WeaponType.Kick, Player.GetStatBattle(Player.E_BASE_STATS.STAT_PHYSDEF, CustomItem.WeaponType.Kick)},
                {CustomItem.WeaponType.Sharp_Large, Player.GetStatBattle(Player.E_BASE_STATS.STAT_PHYSDEF, CustomItem.WeaponType.Sharp_Large)},
                {CustomItem.WeaponType.Sharp_Short, Player.GetStatBattle(Player.E_BASE_STATS.STAT_PHYSDEF, CustomItem.WeaponType.Sharp_Short)}
            }}
        };
    }

    /// <summary>
    /// Only STAT_PHYSRES is tested, and every other stat value reads the STAT_PHYSDEF table. A
    /// weapon type missing from that table throws KeyNotFoundException.
    /// </summary>
    public float GetStat(Player.E_BASE_STATS stat, CustomItem.WeaponType agressorWeapon)
    {
        if(stat == Player.E_BASE_STATS.STAT_PHYSRES)
            return ((Dictionary<CustomItem.WeaponType, float>)_stats[Player.E_BASE_STATS.STAT_PHYSRES])[agressorWeapon];
        
        return ((Dictionary<CustomItem.WeaponType, float>)_stats[Player.E_BASE_STATS.STAT_PHYSDEF])[agressorWeapon];
    }

    /// <summary>
    /// Scalar stats only. The per-type stats are dictionaries and would fail the float unbox, so
    /// they are rejected with an explicit exception. An absent key throws KeyNotFoundException.
    /// </summary>
    public float GetStat(Player.E_BASE_STATS stat)
    {
        if(stat == Player.E_BASE_STATS.STAT_PHYSRES || stat == Player.E_BASE_STATS.STAT_PHYSDEF)
            throw new Exception(" Physical defense/resistance needs to evaluate against agressor weapon! use this function with two parameters");

        return (float)_stats[stat];
    }

    public virtual void OverrideShaderValues()
    {
    }

    public virtual void Activate()
    {
    }

    public virtual void Deactivate()
    {
    }

    /// <summary>
    /// The base answer is false, and overrides may report otherwise.
    /// </summary>
    public virtual bool IsPhysicalWeapon()
    {
        return false;
    }

    public virtual void SwitchTrail(bool rightTransformTrail)
    {
        
    }

    /// <summary>
    /// Compares names only, with ordinal string equality. A null otherWeapon or a null Name throws
    /// NullReferenceException. This overload does not override object.Equals, so collections using
    /// the default comparer do not call it.
    /// </summary>
    public bool Equals(Weapon otherWeapon)
    {
        return Name.Equals(otherWeapon.Name);
    }
}
