/*
 * Holds one enemy's ID, level, weapon, archetype, variation and ability, and converts them to and
 * from a JSON object. Save appends one object to the caller's array, and Load reads the same keys
 * back, so the key strings in the two methods must stay identical.
 */
using Boomlagoon.JSON;
using UnityEngine;

public class Enemy
{
    public int             		m_nID;
    public int                  m_nAbility = 0;
    public string               m_strArchetype = "None";
    public string               m_strVariation = string.Empty;
    public string               m_strAbility = string.Empty;
    public int                  m_nLevel = 0;
    /// <summary>
    /// Despite its prefix this holds a string, and it is saved and loaded as a string under
    /// "Weapon".
    /// </summary>
    public string               m_nWeaponID = string.Empty;
    
    public GameObject           enemyObject;
    
    public Enemy(int ID)
    {
        m_nID = ID;
    }
        
    public void Save(ref JSONArray jsonObjs)
    {
        JSONObjectNV l_characterSave = new JSONObjectNV();
        
        l_characterSave.Add("ID", m_nID);
        l_characterSave.Add("Level", m_nLevel);
        l_characterSave.Add("Weapon", m_nWeaponID);
        
        l_characterSave.Add("Archetype", m_strArchetype);
        l_characterSave.Add("Variation", m_strVariation);
        // Ability goes out as a number and NameAbility as a string, and Load reads them back the
        // same way.
        l_characterSave.Add("Ability", m_nAbility);
        l_characterSave.Add("NameAbility", m_strAbility);

        jsonObjs.Add(l_characterSave);
    }

    public void Load(JSONObjectNV jsonObj)
    {
        // Each number is cast to int, which drops any fractional part.
        m_nID = (int)jsonObj.GetNumber("ID");

        m_nLevel = (int)jsonObj.GetNumber("Level");

        m_nWeaponID = jsonObj.GetString("Weapon"); 

        m_strArchetype = jsonObj.GetString("Archetype");

        m_strVariation = jsonObj.GetString("Variation");

        m_nAbility = (int)jsonObj.GetNumber("Ability");

        m_strAbility = jsonObj.GetString("NameAbility");

    }
}
