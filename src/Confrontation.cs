/*
 * Holds the data for one confrontation of a mission and moves it to and from JSON with the
 * Boomlagoon library. Save appends one object to an array the caller owns. With the editor flag
 * set, it writes every editable field, the enemy hordes under numbered keys, and the unlock,
 * effect and lair lists as nested arrays; without it, it writes only the identity fields. Load
 * reads the editor keys back and appends into the lists, so it needs an instance from the
 * name-and-ID constructor, which creates those lists empty. The copy constructor gives the new
 * instance its own outer lists, but their elements stay shared with the source.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Boomlagoon.JSON;

public class Confrontation
{
    /// <summary>
    /// Save stores the balloon type as its integer position and Load casts the number back, so
    /// inserting or reordering members changes what already saved data means.
    /// </summary>
    public enum BalloonType
    {
        Alert,
        Objective,
        Complete,
        Radio,
        Flash,
        Complement,
        Extra,
    }

    /// <summary>
    /// One entry of the unlock list, stored as an object with mission name, confrontation ID and
    /// percentage keys.
    /// </summary>
    public class Unlock
    {
        public int confrontationId;
        public string missionName = string.Empty;
        /// <summary>
        /// The default of 100 only lasts until Load, which overwrites it with the stored
        /// cPorcentage value.
        /// </summary>
        public int porcentage = 100;
    }

    /// <summary>
    /// One entry of the phone unlock list, saved with the same percentage key as Unlock.
    /// </summary>
    public class CellphoneUnlock
    {
        public int cellphoneId;
        public int porcentage = 100;
    }

    /// <summary>
    /// Each field is written and read under its own key in the cCVEffects array; zone and pivot are
    /// kept as integers, unlike the confrontation's own zone string and pivot vector.
    /// </summary>
    public class CityViewEffect
    {
        public bool activated = false;
        public int effectID = 0;
        public int zone = 0;
        public int pivot = 0;
    }

    public class LairEvent
    {
        public string imagePath = string.Empty;
        public string prefabPath = string.Empty;
    }

    public class LairCityView
    {
        public bool alert = false;
        public string imagePath = string.Empty;
    }

    /// <summary>
    /// Set only by the constructors and exposed read-only through the Mission property.
    /// </summary>
    private Mission m_MissionParent;

    public int m_nID;								// No repetir
    public string m_strName;

    public bool m_bActivated = true;

    public int m_nConfrontationNumber = 0;
    public string m_strZone;							// Zona del mapa, que es un número en hexadecimal. Ejemplo: #FF
    public Vector3 m_v3GlobePivot = new Vector3(0, 0, 0);	// Posición con respecto a la zona en la que estará el globito. Ejemplo (0, 20, 0)
    public bool m_bRepeatable = false; // Define si la confrontación es repetible o no
    public bool m_bOtherConf = false;	// Define si la confrontación es una segunda confrontación opcional para la misión	
    public BalloonType m_balloonType;				// Decide el tipo de globo que tendrá

    public string m_iRequiredItem = "---";
    public string m_strEnvironment = string.Empty;
    public string m_strStory = string.Empty;
    public string m_iRewardItem = "---";
    public int m_iCurrency = 0;
    public int m_iReward;
    public int m_iReward2;
    public float m_fXPReward;
    public float m_fXPReward2;

    // NOTE: This is not being saved.
    public int m_nEnemyAmount;		// Numero de enemigos que habrá en la confrontación
    /// <summary>
    /// Outer list is the hordes and each inner list is the enemies of one horde; the horde count
    /// and the numbered horde keys in the JSON both come from this list.
    /// </summary>
    public List<List<Enemy>> m_lstEnemies;

    /// <summary>
    /// Filled by Load from cCountHordas and used there as the number of horde keys to read; Save
    /// derives that key from the list count rather than from this field.
    /// </summary>
    public int m_CountHordas;

    /// <summary>
    /// Written and read as cUnlMisAmount as a plain number, separately from the unlock list itself.
    /// </summary>
    public int m_nConfrontationUnlocks = 0;
    public List<Unlock> m_lstUnlocks;

    public string m_strComicStart;	// Nombre del comic se muestre en esta confrontación
    public string m_strComicEnd;		// Nombre del comic está al lado del outcome
    public string m_strComicFail;		// Nombre del comic que se mostrará cuando el player pierda
    		
    public KeyValuePair<string, int> m_extraConfrontation;
    public string m_ConfroComplement = "---";	// Define el tipo de confrontación complementaria

    public List<CellphoneUnlock> m_lstCellphoneUnlocks;
    public List<CityViewEffect> m_lstCVEffects;
    public List<LairEvent> m_lstLairEvents;
    public List<LairCityView> m_lstLairCityViews;

    public string m_strInitialState = "Action_Arrive";	// Principal para definir el estado inicial del player en la confrontación

    /// <summary>
    /// NameImageEnemies indexes this array by horde count, so it needs at least five entries for
    /// counts one to five.
    /// </summary>
    public string[] m_thugs = {
        "thug1", "thug2", "thug3", "thug4", "thug5"
    };				// Todos los thugs posibles en el juego

    public int m_panelConfiguration;

    // Blink's Configuration
    public bool m_IsUnlockTutorial = false;

    // Equipment
    public string helmetId = string.Empty;
    public string headGear = string.Empty;
    public string torso = string.Empty;
    public string arms = string.Empty;
    public string legs = string.Empty;
    public string weaponId = string.Empty;

    /// <summary>
    /// JSArray receives exactly one new object per call. The object's first four keys are written
    /// whatever the flag, so a caller listing confrontations without the editor gets only ID,
    /// mission name, name and number.
    /// </summary>
    public void Save(ref JSONArray JSArray, bool bConfrontationEditor)
    {
        JSONObjectNV jsonObj = new JSONObjectNV();

        jsonObj.Add("cID", m_nID);
        jsonObj.Add("cMissionName", Mission.m_strName);
        jsonObj.Add("cName", m_strName);
        jsonObj.Add("cNumber", m_nConfrontationNumber);

        if (bConfrontationEditor)
        {
            jsonObj.Add("cActivated", m_bActivated);
            jsonObj.Add("cZone", m_strZone);
            // Writes the pivot in the form "(x,y,z)", which confVector parses back. Both sides use
            // the invariant culture's number format.
            jsonObj.Add("cPositionPivot", string.Format(CultureInfo.InvariantCulture, "({0},{1},{2})", m_v3GlobePivot.x, m_v3GlobePivot.y, m_v3GlobePivot.z));
            jsonObj.Add("cBalloonType", (int)m_balloonType);

            jsonObj.Add("cEnvironment", m_strEnvironment);
            jsonObj.Add("cStory", m_strStory);
            jsonObj.Add("cCurrency", m_iCurrency);
            jsonObj.Add("cRewardItem", m_iRewardItem);
            jsonObj.Add("cReward", m_iReward);
            jsonObj.Add("cReward2", m_iReward2);
            jsonObj.Add("cXP", m_fXPReward);
            jsonObj.Add("cXP2", m_fXPReward2);
            jsonObj.Add("cRepeatable", m_bRepeatable);
            jsonObj.Add("cOtherConf", m_bOtherConf);
            jsonObj.Add("cRequiredItem", m_iRequiredItem);
            jsonObj.Add("cComicStart", m_strComicStart);
            jsonObj.Add("cComicEnd", m_strComicEnd);
            jsonObj.Add("cComicFail", m_strComicFail);
            jsonObj.Add("cInitialState", m_strInitialState);
            // Written from the horde count, so a confrontation with three hordes stores 3 here and
            // under cCountHordas.
            jsonObj.Add("cEneAmount", m_lstEnemies.Count);
            jsonObj.Add("cConfroComplement", m_ConfroComplement);

            jsonObj.Add("cUnlockTutorial", m_IsUnlockTutorial);

            // Load uses this count to know how many numbered horde keys to read, so it must match
            // the keys written below.
            jsonObj.Add("cCountHordas", m_lstEnemies.Count);
            for (int i = 0; i < m_lstEnemies.Count; i++)
            {
                JSONArray JSEnemies = new JSONArray();
                for (int j = 0; j < m_lstEnemies[i].Count; j++)
                {
                    m_lstEnemies[i][j].Save(ref JSEnemies);
                }

                // Each horde gets its own key, so two hordes produce cEnemies_0 and cEnemies_1
                // rather than one nested array.
                jsonObj.Add("cEnemies_" + i, JSEnemies);
            }

            jsonObj.Add("cUnlMisAmount", m_nConfrontationUnlocks);
            JSONArray jsArray = new JSONArray();
            for (int i = 0; i < m_lstUnlocks.Count; i++)
			{
                JSONObjectNV JSONObj = new JSONObjectNV();
                JSONObj.Add("cMission", m_lstUnlocks[i].missionName);
                JSONObj.Add("cConfroID", m_lstUnlocks[i].confrontationId);
                JSONObj.Add("cPorcentage", m_lstUnlocks[i].porcentage);
                jsArray.Add(JSONObj);
            }
            jsonObj.Add("cUnlocks", jsArray);

            jsArray = new JSONArray();
            for (int i = 0; i < m_lstCellphoneUnlocks.Count; i++)
            {
                JSONObjectNV JSONObj = new JSONObjectNV();
                JSONObj.Add("cPhoneID", m_lstCellphoneUnlocks[i].cellphoneId);
                JSONObj.Add("cPorcentage", m_lstCellphoneUnlocks[i].porcentage);
                jsArray.Add(JSONObj);
            }
            jsonObj.Add("cPhoneUnlocks", jsArray);

            JSONArray JSArrayCVEffect = new JSONArray();
            for(int i = 0; i < m_lstCVEffects.Count; i++)
            {
                JSONObjectNV JSONObj = new JSONObjectNV();

                JSONObj.Add("cActivated", m_lstCVEffects[i].activated);
                JSONObj.Add("cEffectID", m_lstCVEffects[i].effectID);
                JSONObj.Add("cZone", m_lstCVEffects[i].zone);
                JSONObj.Add("cPivot", m_lstCVEffects[i].pivot);

                JSArrayCVEffect.Add(JSONObj);
            }
            jsonObj.Add("cCVEffects", JSArrayCVEffect);

            JSArrayCVEffect = new JSONArray();
            for (int i = 0; i < m_lstLairEvents.Count; i++)
            {
                JSONObjectNV JSONObj = new JSONObjectNV();

                JSONObj.Add("cImage", m_lstLairEvents[i].imagePath);
                JSONObj.Add("cPrefab", m_lstLairEvents[i].prefabPath);

                JSArrayCVEffect.Add(JSONObj);
            }
            jsonObj.Add("cLairEvents", JSArrayCVEffect);

            JSArrayCVEffect = new JSONArray();
            for (int i = 0; i < m_lstLairCityViews.Count; i++)
            {
                JSONObjectNV JSONObj = new JSONObjectNV();

                JSONObj.Add("cImage", m_lstLairCityViews[i].imagePath);
                JSONObj.Add("cAlert", m_lstLairCityViews[i].alert);

                JSArrayCVEffect.Add(JSONObj);
            }
            jsonObj.Add("cLairCVs", JSArrayCVEffect);

            // Unlike the other keys this one has no c prefix, and Load reads it under the same
            // name.
            jsonObj.Add("PanelConfiguration", m_panelConfiguration);

            // Equipment
            jsonObj.Add("cHelmetId", helmetId);
            jsonObj.Add("cHeadGear", headGear);
            jsonObj.Add("cTorso", torso);
            jsonObj.Add("cArms", arms);
            jsonObj.Add("cLegs", legs);
            jsonObj.Add("cWeaponId", weaponId);
        }

        JSArray.Add(jsonObj);
    }

    /// <summary>
    /// Expects the form written by Save, such as "(1.5,20,0)", which becomes (1.5, 20, 0). Trim
    /// removes brackets only from the ends, Split yields the three parts, and each is parsed with
    /// the invariant culture. A null string gives Vector3.zero; a string with fewer than three
    /// parts makes the indexing throw.
    /// </summary>
    public Vector3 confVector(string pivot)
    {
        Vector3 vector = Vector3.zero;

        if (pivot != null)
        {
            pivot = pivot.Trim(new char[] { '(', ')' });
            string[] arrCoordinate = pivot.Split(new char[] { ',' });
            vector = new Vector3(float.Parse(arrCoordinate[0], CultureInfo.InvariantCulture), float.Parse(arrCoordinate[1], CultureInfo.InvariantCulture), float.Parse(arrCoordinate[2], CultureInfo.InvariantCulture));
        }

        return vector;
    }

    /// <summary>
    /// Reads only the keys from Save's editor branch; ID, name and number are left as the
    /// constructor set them. Every list is appended to, never cleared, so loading the same instance
    /// twice doubles each list.
    /// </summary>
    public void Load(JSONObjectNV jsonObj)
    {
        m_bActivated = jsonObj.GetBoolean("cActivated");
        m_strZone = jsonObj.GetString("cZone");
        m_v3GlobePivot = confVector(jsonObj.GetString("cPositionPivot"));
        m_balloonType = (BalloonType)jsonObj.GetNumber("cBalloonType");
        m_strEnvironment = jsonObj.GetString("cEnvironment");
        m_strStory = jsonObj.GetString("cStory");
        m_iCurrency = (int)jsonObj.GetNumber("cCurrency");
        m_iRewardItem = jsonObj.GetString("cRewardItem");
        m_iReward = (int)jsonObj.GetNumber("cReward");
        m_iReward2 = (int)jsonObj.GetNumber("cReward2");
        m_fXPReward = (float)jsonObj.GetNumber("cXP");
        m_fXPReward2 = (float)jsonObj.GetNumber("cXP2");
        // Holds the stored horde count, since Save writes cEneAmount from the number of hordes.
        m_nEnemyAmount = (int)jsonObj.GetNumber("cEneAmount");
        m_nConfrontationUnlocks = (int)jsonObj.GetNumber("cUnlMisAmount");
        m_bRepeatable = jsonObj.GetBoolean("cRepeatable");
        m_bOtherConf = jsonObj.GetBoolean("cOtherConf");
        m_iRequiredItem = jsonObj.GetString("cRequiredItem");
        m_strComicStart = jsonObj.GetString("cComicStart");
        m_strComicEnd = jsonObj.GetString("cComicEnd");
        m_strComicFail = jsonObj.GetString("cComicFail");
        m_strInitialState = jsonObj.GetString("cInitialState");
        m_ConfroComplement = jsonObj.GetString("cConfroComplement");
        m_IsUnlockTutorial = jsonObj.GetBoolean("cUnlockTutorial");

        m_CountHordas = (int)jsonObj.GetNumber("cCountHordas");
        List<Enemy> lstHorda = new List<Enemy>();
        // Each pass reads key cEnemies_i, builds each Enemy from its stored ID and then lets it
        // load its own fields, and appends the horde as a new inner list.
        for (int i = 0; i < m_CountHordas; i++)
        {
            JSONArray JSEnemies = jsonObj.GetArray("cEnemies_" + i);
            List<Enemy> lstTemp = new List<Enemy>();
            for (int j = 0; j < JSEnemies.Length; j++)
            {
                JSONObjectNV JsonEne = JSEnemies[j].Obj;

                Enemy enemy = new Enemy((int)JsonEne.GetNumber("ID"));
                enemy.Load(JsonEne);
                lstTemp.Add(enemy);
            }
            m_lstEnemies.Add(lstTemp);
        }

        // The local refers to the same list as the field, so adding to it fills m_lstUnlocks.
        List<Unlock> unlocks = m_lstUnlocks;
        JSONArray JSArray = jsonObj.GetArray("cUnlocks");
        
        for (int i = 0; i < JSArray.Length; i++)
        {
            JSONObjectNV jsonObjTemp = JSArray[i].Obj;
            Unlock unlock = new Unlock();
            unlock.missionName = jsonObjTemp.GetString("cMission");
            unlock.confrontationId = (int)jsonObjTemp.GetNumber("cConfroID");
            unlock.porcentage = (int)jsonObjTemp.GetNumber("cPorcentage");
            unlocks.Add(unlock);
        }

        JSArray = jsonObj.GetArray("cPhoneUnlocks");

        for (int i = 0; i < JSArray.Length; i++)
        {
            JSONObjectNV jsonObjTemp = JSArray[i].Obj;
            CellphoneUnlock cellUnlock = new CellphoneUnlock();
            cellUnlock.cellphoneId = (int)jsonObjTemp.GetNumber("cPhoneID");
            cellUnlock.porcentage = (int)jsonObjTemp.GetNumber("cPorcentage");
            m_lstCellphoneUnlocks.Add(cellUnlock);
        }

        JSArray = jsonObj.GetArray("cCVEffects");
        for (int i = 0; i < JSArray.Length; i++)
        {
            JSONObjectNV jsonObjTemp = JSArray[i].Obj;
            CityViewEffect effect = new CityViewEffect();
            effect.activated = jsonObjTemp.GetBoolean("cActivated");
            effect.effectID = (int)jsonObjTemp.GetNumber("cEffectID");
            effect.zone = (int)jsonObjTemp.GetNumber("cZone");
            effect.pivot = (int)jsonObjTemp.GetNumber("cPivot");
            m_lstCVEffects.Add(effect);
        }

        JSArray = jsonObj.GetArray("cLairEvents");
        for (int i = 0; i < JSArray.Length; i++)
        {
            JSONObjectNV jsonObjTemp = JSArray[i].Obj;

            LairEvent effect = new LairEvent();
            effect.imagePath = jsonObjTemp.GetString("cImage");
            effect.prefabPath = jsonObjTemp.GetString("cPrefab");
            m_lstLairEvents.Add(effect);
        }

        JSArray = jsonObj.GetArray("cLairCVs");
        for (int i = 0; i < JSArray.Length; i++)
        {
            JSONObjectNV jsonObjTemp = JSArray[i].Obj;

            LairCityView effect = new LairCityView();
            effect.imagePath = jsonObjTemp.GetString("cImage");
            effect.alert = jsonObjTemp.GetBoolean("cAlert");
            m_lstLairCityViews.Add(effect);
        }

        // Read as a double and truncated to int, matching how Save wrote the integer.
        m_panelConfiguration = (int)(jsonObj.GetNumber("PanelConfiguration"));

        helmetId = jsonObj.GetString("cHelmetId");
        headGear = jsonObj.GetString("cHeadGear");
        torso = jsonObj.GetString("cTorso");
        arms = jsonObj.GetString("cArms");
        legs = jsonObj.GetString("cLegs");
        weaponId = jsonObj.GetString("cWeaponId");
    }

    /// <summary>
    /// Linear scan using exact double equality; logs a message and returns true on the first match,
    /// false for an empty list or no match.
    /// </summary>
    private bool isDoubleID(double value, List<double> lst)
    {
        for (int i = 0; i < lst.Count; i++)
        {
            if (lst[i] == value)
            {
                Debug.Log("Trying to build same enemy");
                return true;
            }				
        }
        
        return false;
    }

    /// <summary>
    /// Picks an image name from the number of hordes: one to five hordes map to thug1 through thug5
    /// by index count minus one, so three hordes give "thug3". More than five falls back to the
    /// first entry, and no hordes logs a message and returns an empty string.
    /// </summary>
    public string NameImageEnemies()
    {
        if(m_lstEnemies.Count == 0)
        {
            Debug.Log("No hay enemigos asignados a la confrontacion");
            return string.Empty;
        }

        if(m_lstEnemies.Count <= 5)
            return m_thugs[m_lstEnemies.Count - 1];

        return m_thugs[0];
    }

    /// <summary>
    /// Creates every list empty, which Save needs so its loops can read Count and Load needs so it
    /// has lists to append into.
    /// </summary>
    public Confrontation(Mission Parent, string Name, int ID)
	{
		m_MissionParent = Parent;
        m_nID = ID;
        m_strName = Name;
        m_bActivated = true;

        m_lstEnemies = new List<List<Enemy>>();
        m_lstUnlocks = new List<Unlock>();
        m_ConfroComplement = "---";
        m_lstCellphoneUnlocks = new List<CellphoneUnlock>();
        m_lstCVEffects = new List<CityViewEffect>();
        m_lstLairEvents = new List<LairEvent>();
        m_lstLairCityViews = new List<LairCityView>();

        m_iRewardItem = "---";
        m_iRequiredItem = "---";
        m_strInitialState = "Action_Arrive";

        m_v3GlobePivot = new Vector3(000f, 000f, 000f);
	}

    /// <summary>
    /// Copies value fields directly and builds new outer lists from the source's lists. The Unlock,
    /// CellphoneUnlock, CityViewEffect, LairEvent and LairCityView objects are classes, so both
    /// instances share them, and each horde's inner list is also shared; editing one in place shows
    /// in both, while adding or removing entries in an outer list does not.
    /// </summary>
    public Confrontation(Confrontation other)
    {
        m_MissionParent = other.m_MissionParent;
        m_nID = other.m_nID;
        m_strName = other.m_strName;
        m_bActivated = other.m_bActivated;

        m_lstEnemies = new List<List<Enemy>>(other.m_lstEnemies);
        m_CountHordas = other.m_CountHordas;
        m_lstUnlocks = new List<Unlock>(other.m_lstUnlocks);
        m_ConfroComplement = other.m_ConfroComplement;

        m_nConfrontationNumber = other.m_nConfrontationNumber;
        m_strZone = other.m_strZone;
        m_v3GlobePivot = other.m_v3GlobePivot;
        m_balloonType = other.m_balloonType;

        m_strEnvironment = other.m_strEnvironment;
        m_strStory = other.m_strStory;
        m_iCurrency = other.m_iCurrency;
        m_iRewardItem = other.m_iRewardItem;
        m_iReward = other.m_iReward;
        m_iReward2 = other.m_iReward2;
        m_fXPReward = other.m_fXPReward;
        m_fXPReward2 = other.m_fXPReward2;

        m_nConfrontationUnlocks = other.m_nConfrontationUnlocks;

        m_bRepeatable = other.m_bRepeatable;
        m_bOtherConf = other.m_bOtherConf;
        m_iRequiredItem = other.m_iRequiredItem;

        m_strComicStart = other.m_strComicStart;
        m_strComicEnd = other.m_strComicEnd;
        m_strComicFail = other.m_strComicFail;

        m_strInitialState = other.m_strInitialState;

        m_IsUnlockTutorial = other.m_IsUnlockTutorial;

        m_lstCellphoneUnlocks = new List<CellphoneUnlock>(other.m_lstCellphoneUnlocks);
        m_lstCVEffects = new List<CityViewEffect>(other.m_lstCVEffects);
        m_lstLairEvents = new List<LairEvent>(other.m_lstLairEvents);
        m_lstLairCityViews = new List<LairCityView>(other.m_lstLairCityViews);
        m_panelConfiguration = other.m_panelConfiguration;
        helmetId = other.helmetId;
        headGear = other.headGear;
        torso = other.torso;
        arms = other.arms;
        legs = other.legs;
        weaponId = other.weaponId;
    }

    /// <summary>
    /// Returns the mission given to the constructor, or the one copied from the source by the copy
    /// constructor.
    /// </summary>
    public Mission Mission{ get { return m_MissionParent; } }
}
