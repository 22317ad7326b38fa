/*
 * Holds combat tuning for defense and attack in one lazily created shared instance, loads it once
 * from a JSON resource and writes it back in the same layout. Defense is a plain set of numeric
 * settings with defaults. Attack adds weighted random choices, a table of four weight rows and
 * four per-choice counters that steer later choices. LoadJSON replaces both parts with fresh
 * defaults, then reads a file whose element 0 wraps the defense object and element 1 the attack
 * object. Save writes that same two-array layout, so the order of its two Adds must match the two
 * reads.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Boomlagoon.JSON;

public class AttackAndDefense
{
    /// <summary>
    /// Set only after a file loads fully; while it is false, each LoadJSON call retries and
    /// rebuilds the defaults first.
    /// </summary>
    private bool                                            m_isInit;
    /// <summary>
    /// Backing field for m_AttackDefense; it is created on first access and then reused.
    /// </summary>
    private static AttackAndDefense                         m_attackDefense;
    public  Defense                                         m_Defense = new Defense();
    public Attack                                           m_Attack = new Attack();

    public static AttackAndDefense m_AttackDefense
    {
        get
        {
            // The first read creates the instance with default Defense and Attack values; nothing
            // is loaded from file until LoadJSON is called.
            if (m_attackDefense == null)
                m_attackDefense = new AttackAndDefense();
            return m_attackDefense;
        }
    }


    public class Defense
    {
        public int      m_NumberOfHits;
        public float    m_TimeBetweenEachOther;
        public int      m_MinArrows;
        public int      m_MaxArrows;

        public int      m_WorstValue;
        public int      m_BestValue;
        public int      m_TotalExpand;
        public int      m_Threshold;
        public int      m_ReducedBySwipe;
        public int      m_Nothing;

        public float    m_Protect;

        /// <summary>
        /// Copies every field of other, all of which are value types, so later changes to the copy
        /// leave the original untouched; other must not be null.
        /// </summary>
        public Defense(Defense other)
        {
            m_NumberOfHits = other.m_NumberOfHits;
            m_TimeBetweenEachOther = other.m_TimeBetweenEachOther;
            m_MinArrows = other.m_MinArrows;
            m_MaxArrows = other.m_MaxArrows;

            m_WorstValue = other.m_WorstValue;
            m_BestValue = other.m_BestValue;
            m_TotalExpand = other.m_TotalExpand;
            m_Threshold = other.m_Threshold;
            m_ReducedBySwipe = other.m_ReducedBySwipe;
            m_Nothing = other.m_Nothing;

            m_Protect = other.m_Protect;
        }

        /// <summary>
        /// Defaults that stay in effect when no file is loaded, or until LoadJSON overwrites them.
        /// </summary>
        public Defense()
        {
            m_NumberOfHits = 3;
            m_TimeBetweenEachOther = 0.2f;
            m_MinArrows = 4;
            m_MaxArrows = 12;

            m_WorstValue = -20;
            m_BestValue = 20;
            m_TotalExpand = 5;
            m_Threshold = 4;
            m_ReducedBySwipe = 10;
            m_Nothing = 1;

            m_Protect = 0.6f;
        }
        /// <summary>
        /// Appends this object, serialized by JsonUtilsLoad, as one element of array; the outer
        /// Save relies on it being element 0 of a fresh array.
        /// </summary>
        public void Save(ref JSONArray array)
        {
            JSONObjectNV jsonObj = JsonUtilsLoad.Serialize(this);
            array.Add(jsonObj);
        }

        public void LoadJSON(JSONObjectNV jsonObj)
        {
            JsonUtilsLoad.Deserialize(this, jsonObj);
        }
    }

    public class Attack
    {
        public int      m_InitialFist;
        public int      m_InitialKick;
        public int      m_InitialWeapon;
        public int      m_ReducedDiscard;
        public int      m_ReducedDiscardFour;

        public int      m_AddUseOne;
        public int      m_ReducedUseTwo;
        public int      m_ReducedUseTree;
        public int      m_ReducedUseFour;
        public int      m_FillUseComboFour;

        public int      m_StaminaUse;

        /// <summary>
        /// Four rows of weights, indices 0 to 3, one per result of GetRandomNumber; each row is
        /// indexed by a counter value clamped to 0..7, so every row needs at least eight entries.
        /// </summary>
        public List<List<int>>          m_MatrixBlocks = new List<List<int>>();
        /// <summary>
        /// Four counters, one per result of GetRandomNumber, where result n uses index n-1;
        /// GetRandomNumber raises them and DeleteCantBlocksForNum lowers them.
        /// </summary>
        public List<int>                m_CantBlocksForNum = new List<int>();

        /// <summary>
        /// Starts with all weights zero, so until LoadJSON fills the table GetRandomNumber returns
        /// 1 every time: a sum of 0 gives rand 0, which passes the first test.
        /// </summary>
        public Attack()
        {
            List<int> Fist = new List<int>();
            for (int i = 0; i < 8; ++i)
            {
                Fist.Add(0);
            }

            List<int> Kick = new List<int>();
            for (int i = 0; i < 8; ++i)
            {
                Kick.Add(0);
            }

            List<int> Weapon = new List<int>();
            for (int i = 0; i < 8; ++i)
            {
                Weapon.Add(0);
            }

            List<int> impact = new List<int>();
            for (int i = 0; i < 8; ++i)
            {
                impact.Add(0);
            }

            m_MatrixBlocks.Add(Fist);
            m_MatrixBlocks.Add(Kick);
            m_MatrixBlocks.Add(Weapon);
            m_MatrixBlocks.Add(impact);

            m_CantBlocksForNum = new List<int>();
            m_CantBlocksForNum.Add(0);
            m_CantBlocksForNum.Add(0);
            m_CantBlocksForNum.Add(0);
            m_CantBlocksForNum.Add(0);
        }

        /// <summary>
        /// Clearing the old list first also empties it for anyone else holding that reference; the
        /// new list holds four zero counters.
        /// </summary>
        public void ResetCantBlocksForNum()
        {
            if (m_CantBlocksForNum != null)
            {
                m_CantBlocksForNum.Clear();
            }
            m_CantBlocksForNum = new List<int>();
            m_CantBlocksForNum.Add(0);
            m_CantBlocksForNum.Add(0);
            m_CantBlocksForNum.Add(0);
            m_CantBlocksForNum.Add(0);
        }
        /// <summary>
        /// num is 1-based like the result of GetRandomNumber, so num 1 lowers index 0, and a value
        /// outside 1..4 throws. A counter may go below zero, which makes GetRandomNumber pick a
        /// random column for that counter.
        /// </summary>
        public void DeleteCantBlocksForNum(int num)
        {
            if (m_CantBlocksForNum != null)
            {
                m_CantBlocksForNum[num-1]--;
            }
        }
        /// <summary>
        /// Picks 0, 1 or 2 with a chance roughly proportional to m_InitialFist, m_InitialKick and
        /// m_InitialWeapon. The float factor lies in 0.01..1 and the product is truncated; the
        /// first cumulative bound that rand does not exceed wins. For example, weights 5, 3, 2 and
        /// factor 0.45 give rand 4, which is at most 5, so the result is 0. With all weights zero
        /// the result is 0.
        /// </summary>
        public int GetRandomNumberAttack()
        {
            int rand = (int)((m_InitialFist + m_InitialKick + m_InitialWeapon) * UnityEngine.Random.Range(0.01f, 1));
            if (rand <= m_InitialFist)
            {
                return 0;
            }
            else if (rand <= (m_InitialFist + m_InitialKick))
            {
                return 1;
            }
            else
            {
                return 2;
            }
        }
        /// <summary>
        /// Chooses a result from 1 to 4 using the four weight rows, then counts it. For each row,
        /// the column is counter 0 clamped to 7, or a random 0..8 that is also clamped, rolled
        /// separately per row, when that counter is negative. The four weights then feed the same
        /// truncated cumulative pick as GetRandomNumberAttack. Example: counter 0 is 2 and column 2
        /// holds 4, 3, 2, 1, so the sum is 10; factor 0.5 gives 5, which exceeds 4 but not 7, so
        /// the result is 2 and counter 1 is raised.
        /// </summary>
        public int GetRandomNumber()
        {
            int rand = m_CantBlocksForNum[0];
            if (rand < 0)
            {
                // Integer Range excludes its maximum, so this yields 0..8; the Min below turns 8
                // into 7.
                rand = UnityEngine.Random.Range(0, 9);
            }
            int blockJab    = m_MatrixBlocks[0][UnityEngine.Mathf.Min(7, rand)];
            rand = m_CantBlocksForNum[0];
            if (rand < 0)
            {
                rand = UnityEngine.Random.Range(0, 9);
            }
            int blockHook   = m_MatrixBlocks[1][UnityEngine.Mathf.Min(7, rand)];
            rand = m_CantBlocksForNum[0];
            if (rand < 0)
            {
                rand = UnityEngine.Random.Range(0, 9);
            }
            int blockKick   = m_MatrixBlocks[2][UnityEngine.Mathf.Min(7, rand)];
            rand = m_CantBlocksForNum[0];
            if (rand < 0)
            {
                rand = UnityEngine.Random.Range(0, 9);
            }
            int blockWeapon = m_MatrixBlocks[3][UnityEngine.Mathf.Min(7, rand)];

            rand = (int)((blockJab + blockHook + blockKick + blockWeapon) * UnityEngine.Random.Range(0.01f, 1));
            if( rand <= blockJab )
            {
                m_CantBlocksForNum[0]++;
                return 1;
            }
            else if( rand <= (blockJab + blockHook) )
            {
                m_CantBlocksForNum[1]++;
                return 2;
            }
            else if( rand <= (blockJab + blockHook + blockKick) )
            {
                m_CantBlocksForNum[2]++;
                return 3;
            }
            else
            {
                m_CantBlocksForNum[3]++;
                return 4;
            }
        }

        /// <summary>
        /// Writes the eleven scalar settings and the four weight rows under the keys LoadJSON reads
        /// back; the counters are not saved.
        /// </summary>
        public void SaveJSON(ref JSONArray array)
        {
            JSONObjectNV jsonObj    = new JSONObjectNV();
            jsonObj.Add("InitialFist",          (JSONValue)m_InitialFist);
            jsonObj.Add("InitialKick",          (JSONValue)m_InitialKick);
            jsonObj.Add("InitialWeapon",        (JSONValue)m_InitialWeapon);
            jsonObj.Add("ReducedDiscard",       (JSONValue)m_ReducedDiscard);
            jsonObj.Add("ReducedDiscardFour",   (JSONValue)m_ReducedDiscardFour);
            jsonObj.Add("AddUseOne",            (JSONValue)m_AddUseOne);
            jsonObj.Add("ReducedUseTwo",        (JSONValue)m_ReducedUseTwo);
            jsonObj.Add("ReducedUseTree",       (JSONValue)m_ReducedUseTree);
            jsonObj.Add("ReducedUseFour",       (JSONValue)m_ReducedUseFour);
            jsonObj.Add("FillUseComboFour",     (JSONValue)m_FillUseComboFour);
            jsonObj.Add("StaminaUse",           (JSONValue)m_StaminaUse);

            JSONArray  blocks1 = new JSONArray();
            m_MatrixBlocks[0].ForEach((int f) =>
            {
                blocks1.Add((JSONValue)f);
            });
            JSONArray blocks2 = new JSONArray();
            m_MatrixBlocks[1].ForEach((int f) =>
            {
                blocks2.Add((JSONValue)f);
            });
            JSONArray blocks3 = new JSONArray();
            m_MatrixBlocks[2].ForEach((int f) =>
            {
                blocks3.Add((JSONValue)f);
            });
            JSONArray blocks4 = new JSONArray();
            m_MatrixBlocks[3].ForEach((int f) =>
            {
                blocks4.Add((JSONValue)f);
            });
            jsonObj.Add("Blocks1", (JSONValue)blocks1);
            jsonObj.Add("Blocks2", (JSONValue)blocks2);
            jsonObj.Add("Blocks3", (JSONValue)blocks3);
            jsonObj.Add("Blocks4", (JSONValue)blocks4);

            array.Add(jsonObj);
        }

        /// <summary>
        /// Reads the same keys SaveJSON writes, then rebuilds the table with rows as long as the
        /// stored arrays.
        /// </summary>
        public void LoadJSON(JSONObjectNV jsonObj)
        {
            m_InitialFist           = (int)jsonObj.GetNumber("InitialFist");
            m_InitialKick           = (int)jsonObj.GetNumber("InitialKick");
            m_InitialWeapon         = (int)jsonObj.GetNumber("InitialWeapon");
            m_ReducedDiscard        = (int)jsonObj.GetNumber("ReducedDiscard");
            m_ReducedDiscardFour    = (int)jsonObj.GetNumber("ReducedDiscardFour");
            m_AddUseOne             = (int)jsonObj.GetNumber("AddUseOne");
            m_ReducedUseTwo         = (int)jsonObj.GetNumber("ReducedUseTwo");
            m_ReducedUseTree        = (int)jsonObj.GetNumber("ReducedUseTree");
            m_ReducedUseFour        = (int)jsonObj.GetNumber("ReducedUseFour");
            m_FillUseComboFour      = (int)jsonObj.GetNumber("FillUseComboFour");
            m_StaminaUse = (int)jsonObj.GetNumber("StaminaUse");

            if (m_MatrixBlocks != null)
            {
                m_MatrixBlocks.Clear();
            }

            // Counters are zeroed on every load, so choices made before the load no longer affect
            // column selection.
            ResetCantBlocksForNum();

            m_MatrixBlocks = new List<List<int>>();
            List<int> Fist = new List<int>();
            List<int> Kick = new List<int>();
            List<int> Weapon = new List<int>();
            List<int> impact = new List<int>();

            JSONArray blocks1 = jsonObj.GetArray("Blocks1");
            JSONArray blocks2 = jsonObj.GetArray("Blocks2");
            JSONArray blocks3 = jsonObj.GetArray("Blocks3");
            JSONArray blocks4 = jsonObj.GetArray("Blocks4");

            foreach(JSONValue f in blocks1)
            {
                Fist.Add((int)f.Number);
            }
            foreach (JSONValue f in blocks2)
            {
                Kick.Add((int)f.Number);
            }
            foreach (JSONValue f in blocks3)
            {
                Weapon.Add((int)f.Number);
            }
            foreach (JSONValue f in blocks4)
            {
                impact.Add((int)f.Number);
            }

            // Row order must stay fist, kick, weapon, impact to match the indices 0..3 used by
            // GetRandomNumber and SaveJSON.
            m_MatrixBlocks.Add(Fist);
            m_MatrixBlocks.Add(Kick);
            m_MatrixBlocks.Add(Weapon);
            m_MatrixBlocks.Add(impact);
        }
    }
    /// <summary>
    /// Wraps each part in its own array, so the output has defense at index 0 and attack at index
    /// 1, the layout LoadJSON reads.
    /// </summary>
    public void Save(ref JSONArray array)
    {
        JSONArray   defense     = new JSONArray();
        m_Defense.Save(ref defense);

        JSONArray   attack      = new JSONArray();
        m_Attack.SaveJSON(ref attack);


        array.Add(defense);
        array.Add(attack);
    }
    public void LoadJSON()
    {
        // Once a load has succeeded, later calls return at once and keep the current values.
        if (m_isInit) return;

        JSONArray   file = new JSONArray();
        // Defaults are rebuilt before reading, so a null file leaves default values in place with
        // m_isInit still false.
        m_Defense = new Defense();
        m_Attack = new Attack();
        JsonUtilsLoad.LoadJsonFromFile(out file, "MissionProperties/DefenseAttack");

        if (file == null)
            return;

        // Only the first object inside each inner array is read.
        JSONArray   defenseArray            = file[0].Array;
        JSONArray   attackArray             = file[1].Array;
        m_Defense.LoadJSON(defenseArray[0].Obj);
        m_Attack.LoadJSON(attackArray[0].Obj);
        m_isInit = true;
    }
}
