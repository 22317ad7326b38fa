/*
 * Holds stat templates read from the MissionProperties/Abilities JSON file and turns them into
 * per-level stat values. An Ability pairs an identifier and a health value with two Stats objects:
 * one for base values and one for a per-level increment. GetAbility fills a static list on its
 * first call by creating an Ability for each array entry and running Load on it. Every later
 * lookup by identifier is answered from that list. Save and Load write and read the same keys, so
 * the two must change together, and CalculateStats adds increment times level into the base values
 * in place.
 */
using System.Collections.Generic;
using Boomlagoon.JSON;

public class Ability{
    /// <summary>
    /// Lazy cache of every loaded ability; null means not yet loaded. Once PreloadAbility has run
    /// it is never null again, even when the file gave no entries, so a failed load is not retried.
    /// </summary>
    static List<Ability> s_preloadedAbility = null;

    public string m_identifier = string.Empty;
    public int m_health;
    /// <summary>
    /// Values that CalculateStats raises in place; after that call they hold the levelled result
    /// rather than the loaded base.
    /// </summary>
    public Stats m_baseStats;

    /// <summary>
    /// Amount added to each matching base stat per level, multiplied by the level passed to
    /// CalculateStats.
    /// </summary>
    public Stats m_levelUpIncrement;

    public Ability()
    {
        m_baseStats = new Stats();
        m_levelUpIncrement = new Stats();
    }

    /// <summary>
    /// Copy constructor: the identifier and health are copied, and both Stats get new instances
    /// through the Stats copy constructor, so CalculateStats on the copy leaves the source, such as
    /// a cached ability, untouched.
    /// </summary>
    public Ability(Ability other)
    {
        m_identifier    = other.m_identifier;
        m_health        = other.m_health;
        m_baseStats     = new Stats(other.m_baseStats);
        m_levelUpIncrement = new Stats(other.m_levelUpIncrement);
    }

    /// <summary>
    /// Appends one object with keys Id, Health, BaseStats and LevelUp to the given array; Load
    /// reads exactly these keys, so a key renamed here needs the same rename there.
    /// </summary>
    public void Save(JSONArray array)
    {
        JSONObjectNV obj = new JSONObjectNV();
        obj.Add("Id", m_identifier);
        obj.Add("Health", m_health);
        SaveStats("BaseStats", obj, m_baseStats);
        SaveStats("LevelUp", obj, m_levelUpIncrement);

        array.Add(obj);
    }

    /// <summary>
    /// Writes every Stats field under its own key into a nested object stored at saveName. The key
    /// list must match LoadStats one for one, including the singular physicalDefenseBat and the
    /// absence of a gun entry among the defense values. A field added to Stats needs a line here,
    /// in LoadStats, in the Stats copy constructor and in CalculateStats.
    /// </summary>
    void SaveStats(string saveName, JSONObjectNV json, Stats stats)
    {
        JSONObjectNV obj = new JSONObjectNV();

        obj.Add("LevelCompute", stats.m_LevelCompute);
        obj.Add("physicalAttackFist", stats.m_physicalAttackFist);
        obj.Add("physicalAttackKick",stats.m_physicalAttackKick);
        obj.Add("physicalAttackHammers",stats.m_physicalAttackHammers);
        obj.Add("physicalAttackKnives",stats.m_physicalAttackKnives);
        obj.Add("physicalAttackBats",stats.m_physicalAttackBats);
        obj.Add("physicalAttackBlades",stats.m_physicalAttackBlades);
        obj.Add("physicalAttackGun",stats.m_physicalAttackGun);
        obj.Add("accuracyFist",stats.m_accuracyFist);
        obj.Add("accuracyKick",stats.m_accuracyKick);
        obj.Add("accuracyHammers",stats.m_accuracyHammers);
        obj.Add("accuracyKnives",stats.m_accuracyKnives);
        obj.Add("accuracyBats",stats.m_accuracyBats);
        obj.Add("accuracyBlades",stats.m_accuracyBlades);
        obj.Add("accuracyGun",stats.m_accuracyGun);
        obj.Add("physicalResistanceFist",stats.m_physicalResistanceFist);
        obj.Add("physicalResistanceKick",stats.m_physicalResistanceKick);
        obj.Add("physicalResistanceHammers",stats.m_physicalResistanceHammers);
        obj.Add("physicalResistanceKnives",stats.m_physicalResistanceKnives);        
        obj.Add("physicalResistanceBats",stats.m_physicalResistanceBats);        
        obj.Add("physicalResistanceBlades",stats.m_physicalResistanceBlades);        
        obj.Add("physicalResistanceGun",stats.m_physicalResistanceGun);        
        obj.Add("physicalDefenseFist",stats.m_physicalDefenseFist);        
        obj.Add("physicalDefenseKick",stats.m_physicalDefenseKick);
        obj.Add("physicalDefenseHammers",stats.m_physicalDefenseHammers);
        obj.Add("physicalDefenseKnives",stats.m_physicalDefenseKnives);
        obj.Add("physicalDefenseBat",stats.m_physicalDefenseBat);
        obj.Add("physicalDefenseBlades",stats.m_physicalDefenseBlades);
        obj.Add("stealth",stats.m_stealth);
        obj.Add("intimidation",stats.m_intimidation);
        obj.Add("awareness",stats.m_awareness);

        json.Add(saveName, obj);
    }

    /// <summary>
    /// Reads an entry shaped as Save writes it and overwrites this ability's fields; numbers come
    /// back from the library as numeric values and are cast, health to int.
    /// </summary>
    public void Load(JSONObjectNV json)
    {
        m_identifier = json.GetString("Id");
        m_health = (int)json.GetNumber("Health");
        LoadStats("BaseStats", json, m_baseStats);
        LoadStats("LevelUp", json, m_levelUpIncrement);
    }

    /// <summary>
    /// Fills the passed Stats object in place from the nested object under saveName, so the
    /// caller's m_baseStats or m_levelUpIncrement instance is kept and only its fields change.
    /// LevelCompute is cast to int, every other value to float.
    /// </summary>
    void LoadStats(string saveName, JSONObjectNV json, Stats stats)
    {
        JSONObjectNV obj = json.GetObject(saveName);
        stats.m_LevelCompute  = (int)obj.GetNumber("LevelCompute");
        stats.m_physicalAttackFist = (float)obj.GetNumber("physicalAttackFist");
        stats.m_physicalAttackKick = (float)obj.GetNumber("physicalAttackKick");
        stats.m_physicalAttackHammers = (float)obj.GetNumber("physicalAttackHammers");
        stats.m_physicalAttackKnives = (float)obj.GetNumber("physicalAttackKnives");
        stats.m_physicalAttackBats = (float)obj.GetNumber("physicalAttackBats");
        stats.m_physicalAttackBlades = (float)obj.GetNumber("physicalAttackBlades");
        stats.m_physicalAttackGun = (float)obj.GetNumber("physicalAttackGun");
        stats.m_accuracyFist = (float)obj.GetNumber("accuracyFist");
        stats.m_accuracyKick = (float)obj.GetNumber("accuracyKick");
        stats.m_accuracyHammers = (float)obj.GetNumber("accuracyHammers");
        stats.m_accuracyKnives = (float)obj.GetNumber("accuracyKnives");
        stats.m_accuracyBats = (float)obj.GetNumber("accuracyBats");
        stats.m_accuracyBlades = (float)obj.GetNumber("accuracyBlades");
        stats.m_accuracyGun = (float)obj.GetNumber("accuracyGun");
        stats.m_physicalResistanceFist = (float)obj.GetNumber("physicalResistanceFist");
        stats.m_physicalResistanceKick = (float)obj.GetNumber("physicalResistanceKick");
        stats.m_physicalResistanceHammers = (float)obj.GetNumber("physicalResistanceHammers");
        stats.m_physicalResistanceKnives = (float)obj.GetNumber("physicalResistanceKnives");
        stats.m_physicalResistanceBats = (float)obj.GetNumber("physicalResistanceBats");
        stats.m_physicalResistanceBlades = (float)obj.GetNumber("physicalResistanceBlades");
        stats.m_physicalResistanceGun = (float)obj.GetNumber("physicalResistanceGun");
        stats.m_physicalDefenseFist = (float)obj.GetNumber("physicalDefenseFist");
        stats.m_physicalDefenseKick = (float)obj.GetNumber("physicalDefenseKick");
        stats.m_physicalDefenseHammers = (float)obj.GetNumber("physicalDefenseHammers");
        stats.m_physicalDefenseKnives = (float)obj.GetNumber("physicalDefenseKnives");
        stats.m_physicalDefenseBat = (float)obj.GetNumber("physicalDefenseBat");
        stats.m_physicalDefenseBlades = (float)obj.GetNumber("physicalDefenseBlades");
        stats.m_stealth = (float)obj.GetNumber("stealth");
        stats.m_intimidation = (float)obj.GetNumber("intimidation");
        stats.m_awareness = (float)obj.GetNumber("awareness");

        json.Add(saveName, obj);
    }

    /// <summary>
    /// Creates the cache before loading, so a null array from the file leaves an empty list and
    /// GetAbility then returns null for every id.
    /// </summary>
    static void PreloadAbility()
    {
        s_preloadedAbility = new List<Ability>();
        JSONArray array = new JSONArray();
        JsonUtilsLoad.LoadJsonFromFile(out array, "MissionProperties/Abilities");
        if (array == null)
            return;

        for( int i = 0; i < array.Length; ++i)
        {
            // Each array element is read as an object, and each becomes a fresh Ability filled by
            // Load.
            JSONObjectNV jsonObj = array[i].Obj;
            Ability abt = new Ability();
            abt.Load(jsonObj);
            s_preloadedAbility.Add(abt);
        }
    }

    /// <summary>
    /// Returns the first cached ability whose identifier equals id, or null when none matches. The
    /// result is the cached instance itself, so changes made to it, for example by CalculateStats,
    /// are seen by every later caller. new Ability(GetAbility(id)) gives an independent copy.
    /// </summary>
    public static Ability GetAbility(string id)
    {
        if (s_preloadedAbility == null)
            PreloadAbility();

        return s_preloadedAbility.Find( a => a.m_identifier == id );
    }

    /// <summary>
    /// Flat set of one int and many float values, grouped into attack, accuracy, resistance and
    /// defense per weapon kind, plus three general values. The same layout serves both for base
    /// values and for per-level increments.
    /// </summary>
    public class Stats {
        public int m_LevelCompute;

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

        public float m_physicalResistanceFist;
        public float m_physicalResistanceKick;
        public float m_physicalResistanceHammers;
        public float m_physicalResistanceKnives;
        public float m_physicalResistanceBats;
        public float m_physicalResistanceBlades;
        public float m_physicalResistanceGun;

        public float m_physicalDefenseFist;
        public float m_physicalDefenseKick;
        public float m_physicalDefenseHammers;
        public float m_physicalDefenseKnives;
        public float m_physicalDefenseBat;
        public float m_physicalDefenseBlades;

        public float m_stealth;
        public float m_intimidation;
        public float m_awareness;

        public Stats()
        {}

        /// <summary>
        /// Copies every field one by one; a field added to Stats stays at zero in copies unless a
        /// line is added here.
        /// </summary>
        public Stats(Stats other)
        {
            m_LevelCompute = other.m_LevelCompute;
            m_physicalAttackFist = other.m_physicalAttackFist;
            m_physicalAttackKick = other.m_physicalAttackKick;
            m_physicalAttackHammers = other.m_physicalAttackHammers;
            m_physicalAttackKnives = other.m_physicalAttackKnives;
            m_physicalAttackBats = other.m_physicalAttackBats;
            m_physicalAttackBlades = other.m_physicalAttackBlades;
            m_physicalAttackGun = other.m_physicalAttackGun;
            m_accuracyFist = other.m_accuracyFist;
            m_accuracyKick = other.m_accuracyKick;
            m_accuracyHammers = other.m_accuracyHammers;
            m_accuracyKnives = other.m_accuracyKnives;
            m_accuracyBats = other.m_accuracyBats;
            m_accuracyBlades = other.m_accuracyBlades;
            m_accuracyGun = other.m_accuracyGun;
            m_physicalResistanceFist = other.m_physicalResistanceFist;
            m_physicalResistanceKick = other.m_physicalResistanceKick;
            m_physicalResistanceHammers = other.m_physicalResistanceHammers;
            m_physicalResistanceKnives = other.m_physicalResistanceKnives;
            m_physicalResistanceBats = other.m_physicalResistanceBats;
            m_physicalResistanceBlades = other.m_physicalResistanceBlades;
            m_physicalResistanceGun = other.m_physicalResistanceGun;
            m_physicalDefenseFist = other.m_physicalDefenseFist;
            m_physicalDefenseKick = other.m_physicalDefenseKick;
            m_physicalDefenseHammers = other.m_physicalDefenseHammers;
            m_physicalDefenseKnives = other.m_physicalDefenseKnives;
            m_physicalDefenseBat = other.m_physicalDefenseBat;
            m_physicalDefenseBlades = other.m_physicalDefenseBlades;
            m_stealth = other.m_stealth;
            m_intimidation = other.m_intimidation;
            m_awareness = other.m_awareness;
        }
    }

    /// <summary>
    /// Adds increment times level to each float base stat, leaving m_LevelCompute and m_health as
    /// they are. It works in place and accumulates: with base fist attack 10 and increment 2, level
    /// 3 gives 10 + 2 * 3 = 16, and a second call with level 3 gives 22. Calling it once on a fresh
    /// copy keeps the result equal to base plus increment times level. Level 0 changes nothing, and
    /// a negative level lowers the values.
    /// </summary>
    public void CalculateStats(int level)
    {
        m_baseStats.m_physicalAttackFist        += m_levelUpIncrement.m_physicalAttackFist * level;
        m_baseStats.m_physicalAttackKick        += m_levelUpIncrement.m_physicalAttackKick * level;
        m_baseStats.m_physicalAttackHammers     += m_levelUpIncrement.m_physicalAttackHammers * level;
        m_baseStats.m_physicalAttackKnives      += m_levelUpIncrement.m_physicalAttackKnives * level;
        m_baseStats.m_physicalAttackBats        += m_levelUpIncrement.m_physicalAttackBats * level;
        m_baseStats.m_physicalAttackBlades      += m_levelUpIncrement.m_physicalAttackBlades * level;
        m_baseStats.m_physicalAttackGun         += m_levelUpIncrement.m_physicalAttackGun * level;
        m_baseStats.m_accuracyFist              += m_levelUpIncrement.m_accuracyFist * level;
        m_baseStats.m_accuracyKick              += m_levelUpIncrement.m_accuracyKick * level;
        m_baseStats.m_accuracyHammers           += m_levelUpIncrement.m_accuracyHammers * level;
        m_baseStats.m_accuracyKnives            += m_levelUpIncrement.m_accuracyKnives * level;
        m_baseStats.m_accuracyBats              += m_levelUpIncrement.m_accuracyBats * level;
        m_baseStats.m_accuracyBlades            += m_levelUpIncrement.m_accuracyBlades * level;
        m_baseStats.m_accuracyGun               += m_levelUpIncrement.m_accuracyGun * level;
        m_baseStats.m_physicalResistanceFist    += m_levelUpIncrement.m_physicalResistanceFist * level;
        m_baseStats.m_physicalResistanceKick    += m_levelUpIncrement.m_physicalResistanceKick * level;
        m_baseStats.m_physicalResistanceHammers += m_levelUpIncrement.m_physicalResistanceHammers * level;
        m_baseStats.m_physicalResistanceKnives  += m_levelUpIncrement.m_physicalResistanceKnives * level;
        m_baseStats.m_physicalResistanceBats    += m_levelUpIncrement.m_physicalResistanceBats * level;
        m_baseStats.m_physicalResistanceBlades  += m_levelUpIncrement.m_physicalResistanceBlades * level;
        m_baseStats.m_physicalResistanceGun     += m_levelUpIncrement.m_physicalResistanceGun * level;
        m_baseStats.m_physicalDefenseFist       += m_levelUpIncrement.m_physicalDefenseFist * level;
        m_baseStats.m_physicalDefenseKick       += m_levelUpIncrement.m_physicalDefenseKick * level;
        m_baseStats.m_physicalDefenseHammers    += m_levelUpIncrement.m_physicalDefenseHammers * level;
        m_baseStats.m_physicalDefenseKnives     += m_levelUpIncrement.m_physicalDefenseKnives * level;
        m_baseStats.m_physicalDefenseBat        += m_levelUpIncrement.m_physicalDefenseBat * level;
        m_baseStats.m_physicalDefenseBlades     += m_levelUpIncrement.m_physicalDefenseBlades * level;
        m_baseStats.m_stealth                   += m_levelUpIncrement.m_stealth * level;
        m_baseStats.m_intimidation              += m_levelUpIncrement.m_intimidation * level;
        m_baseStats.m_awareness                 += m_levelUpIncrement.m_awareness * level;
    }
}
