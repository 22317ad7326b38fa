/*
 * Describes missions by name, number, chapter, a frequency string and two channel numbers; each
 * mission owns a list of confrontations whose IDs are unique within it. LoadMissions reads the
 * MissionProperties/Mission and MissionProperties/Confrontation files and builds the missions
 * first. It then attaches each confrontation to the mission whose name it gives and fills the
 * GameSettingsManager savegame arrays by file position. The static accessors keep that result in a
 * cache loaded on first use and search it by number, name or chapter. Save writes only the
 * mission's own fields, while confrontations are read from their own file.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;

public class Mission 
{
    public string m_strName;
    public string m_fFrequency = string.Empty;
    /// <summary>
    /// Two channel values, index 0 and 1, written and read as mChannel1 and mChannel2.
    /// </summary>
    public int[] m_nChannel = new int[2];
    public int m_nMissionNumber;
    public List<Confrontation> m_lstConfrontations;
    public int m_nChapter;
    
    /// <summary>
    /// Creates one confrontation per given name in list order. Each gets getCleanID against the
    /// confrontations added so far, so a new mission with three names gets IDs 0, 1 and 2.
    /// </summary>
    public Mission(string Name, int MissionNumber, string Frequency, int Channel1, int Channel2, int chapter, List<string> ConfrontationName = null)
    {
        m_strName = Name;
        m_nMissionNumber = MissionNumber;
        m_fFrequency = Frequency;
        m_nChannel[0] = Channel1;
        m_nChannel[1] = Channel2;

        m_lstConfrontations = new List<Confrontation>();

        if (ConfrontationName != null)
        {
            for (int i = 0; i < ConfrontationName.Count; ++i)
            {
                Confrontation confrontation = new Confrontation(this, ConfrontationName[i], getCleanID());
                m_lstConfrontations.Add(confrontation);
            }
        }

        m_nChapter = chapter;
    }

    public Mission(){
       m_strName = string.Empty;
       m_nMissionNumber = 0;
       m_fFrequency = string.Empty;
       m_nChannel[0] = 0;
       m_nChannel[1] = 0;
       m_lstConfrontations = new List<Confrontation>();
       m_nChapter = 0;
    }

    /// <summary>
    /// The confrontation list is a new list over the source's elements, while m_nChannel is the
    /// same array object, so writing a channel on the copy also changes the source.
    /// </summary>
    public Mission(Mission other)
    {
        m_fFrequency = other.m_fFrequency;
        m_lstConfrontations = new List<Confrontation>(other.m_lstConfrontations);
        m_nChannel = other.m_nChannel;
        m_nMissionNumber = other.m_nMissionNumber;
        m_strName = other.m_strName;
        m_nChapter = other.m_nChapter;
    }

    public void getConfrontationNames(ref List<string> listNames)
    {
           listNames.Clear();
           for ( int i = 0; i < m_lstConfrontations.Count; ++i)
           listNames.Add(m_lstConfrontations[i].m_strName);
    }

    /// <summary>
    /// With addNothing the array is one longer and slot 0 holds Nothing, so confrontations A and B
    /// give Nothing, A, B; without it they give A, B.
    /// </summary>
    public string[] getConfrontationNames(bool addNothing)
    {
        string[] aResult = new string[addNothing ? m_lstConfrontations.Count + 1 : m_lstConfrontations.Count];
    
        if (addNothing)
        {
            for (int i = 0; i < aResult.Length; ++i)
            {
                if (i == 0)
                    aResult[i] = "Nothing";

                else
                    aResult[i] = m_lstConfrontations[i - 1].m_strName;
            }
        }
        else
        {
            for (int i = 0; i < aResult.Length; ++i)
            {
                aResult[i] = m_lstConfrontations[i].m_strName;
            }
        }

        return aResult;
    }

    /// <summary>
    /// Renames by position: name i goes to confrontation i. Fewer names leave the remaining
    /// confrontations unchanged, while more names than confrontations make the indexer throw
    /// ArgumentOutOfRangeException.
    /// </summary>
    public void setConfrontationNames(List<string> listNames)
    {
        for (int i = 0; i < listNames.Count; ++i)
            m_lstConfrontations[i].m_strName = listNames[i];
    }

    /// <summary>
    /// Removing a confrontation frees its ID, which getCleanID hands out again to the next one
    /// added.
    /// </summary>
    public void deleteConfrontation(int index)
    {
        m_lstConfrontations.RemoveAt(index);
    }

    public Confrontation addConfrontation(string name)
    {
        Confrontation confrontation = new Confrontation(this, name, getCleanID());
        m_lstConfrontations.Add(confrontation);

        return confrontation;
    }

    /// <summary>
    /// Writes only the mission fields, not its confrontations, as one object appended to JSarray;
    /// Load reads the same keys.
    /// </summary>
    public void Save (ref JSONArray JSarray, bool ConfrontationEditor = false) 
    {
      JSONObjectNV val = new JSONObjectNV();

      val.Add("mName", m_strName);
      val.Add("mNumber", m_nMissionNumber);   
      val.Add("mFreq", m_fFrequency);   
      val.Add("mChannel1", m_nChannel[0]);    
      val.Add("mChannel2", m_nChannel[1]);
      val.Add("mChapter", m_nChapter);
   
      JSarray.Add(val);
   }

    public void Load(JSONObjectNV jsonObj)
    {
        m_strName = jsonObj.GetString("mName");
        m_nMissionNumber = (int)         jsonObj.GetNumber("mNumber"); 
        m_fFrequency = jsonObj.GetString("mFreq");
        m_nChannel[0] = (int)            jsonObj.GetNumber("mChannel1");
        m_nChannel[1] = (int)            jsonObj.GetNumber("mChannel2");
        m_nChapter = (int)               jsonObj.GetNumber("mChapter");
    }

    /// <summary>
    /// Returns the smallest ID not used by any confrontation, whatever the list order. IDs 0,1,3
    /// give 2. IDs 0,1,2 give 3. An empty list gives 0.
    /// </summary>
    private int getCleanID()
    {
      if (m_lstConfrontations.Count == 0)
        return 0;

    
      for (int i = 0; i <= m_lstConfrontations.Count; ++i)
      {
        if (!m_lstConfrontations.Exists(c => c.m_nID == i))
          return i;
      }

      return m_lstConfrontations.Count;
    }

    /// <summary>
    /// Confrontations are processed after missions because each one is attached by looking up its
    /// mission by name in the list built first.
    /// </summary>
    public static List<Mission> LoadMissions()
    {
        JSONArray JSmissionArray = new JSONArray();
        JSONArray JSconfrontationArray = new JSONArray();
        JsonUtilsLoad.LoadJsonFromFile(out JSmissionArray, "MissionProperties/Mission");
        JsonUtilsLoad.LoadJsonFromFile(out JSconfrontationArray, "MissionProperties/Confrontation");

        List<Mission> listMission = new List<Mission>();
        
        // Create arrays for the new savgame mecanic, once: a later load keeps the status that
        // InitAnalytics read into them, as CellphoneData does with its arrays.
        if (GameSettingsManager.missionIdArray == null)
        {
            GameSettingsManager.missionIdArray = new int[JSmissionArray.Length];
            GameSettingsManager.missionStatusUnlockArray = new int[JSmissionArray.Length];
            GameSettingsManager.missionStatusFinishedArray = new bool[JSmissionArray.Length];
            GameSettingsManager.confrontationIdArray = new int[JSconfrontationArray.Length];
            GameSettingsManager.confrontationUnlockArray = new int[JSconfrontationArray.Length];
            GameSettingsManager.confrontationFinishCountArray = new int[JSconfrontationArray.Length];
            GameSettingsManager.confrontationMissionNumberArray = new int[JSconfrontationArray.Length];
        }

        for (int i = 0; i < JSmissionArray.Length; ++i)
        {
            // An entry with an empty name is skipped, and its slot i in missionIdArray is not
            // written, because the savegame arrays follow file positions, not positions in
            // listMission.
            if (JSmissionArray[i].Obj.GetString("mName") == string.Empty)
                continue;

            Mission newMission = new Mission();
            newMission.Load(JSmissionArray[i].Obj);          
            listMission.Add(newMission);

            // Rellenamos las listas para el savegamemanager
            GameSettingsManager.missionIdArray[i] = newMission.m_nMissionNumber;
        }

        for (int i = 0; i < JSconfrontationArray.Length; ++i)
        {
            string missionName = JSconfrontationArray[i].Obj.GetString("cMissionName");
            string confName = JSconfrontationArray[i].Obj.GetString("cName");

            // A confrontation naming a mission that was not loaded leaves confMission null, and
            // the addConfrontation call then throws NullReferenceException.
            Mission confMission = listMission.Find(m => m.m_strName == missionName);
            // addConfrontation gives the confrontation a fresh ID within its mission before Load
            // receives the file entry.
            Confrontation confrontation = confMission.addConfrontation(confName);

            confrontation.Load(JSconfrontationArray[i].Obj);

            // Add the IDs to the array for savegame
            GameSettingsManager.confrontationIdArray[i] = confrontation.m_nID;
            // Slot i of these arrays describes confrontation entry i of the file: its ID and the
            // number of the mission it was attached to.
            GameSettingsManager.confrontationMissionNumberArray[i] = confrontation.Mission.m_nMissionNumber;
        }

        return listMission;
    }

    /// <summary>
    /// Cache filled by PreloadMissions; every static getter except GetPreloadedMissionsMissions
    /// loads it on first access.
    /// </summary>
    static List<Mission> s_preLoadedMissions = null;
    
    //! \brief Property for the missioncount. It preloads the mission if no mission are loaded
    public static int MissionCount {
        get {
            if (s_preLoadedMissions == null)
            {
                Debug.LogWarning("Mission not preloaded - loading");
                PreloadMissions();
            }
            return s_preLoadedMissions.Count;
        }
    }

    //! \brief complex, but quick LINQ Expression to get the highest chapter number
    public static int MaxChapterNumber {
        get {
            if (s_preLoadedMissions == null)
            {
                Debug.LogWarning("Mission not preloaded - loading");
                PreloadMissions();
            }
            // Max throws InvalidOperationException when no mission was loaded, since the sequence
            // is then empty.
            return s_preLoadedMissions.Select( m => m.m_nChapter ).Distinct().Max();
        }
    }

    /// <summary>
    /// Reloading replaces the cache; the GameSettingsManager savegame arrays are allocated on the first load only.
    /// </summary>
    public static void PreloadMissions()   {  s_preLoadedMissions = LoadMissions(); }

    public static List<Mission>    GetMissionForChapter( int chapter ) {
        if (s_preLoadedMissions == null)
        {
            Debug.LogWarning("Mission not preloaded - loading");
            PreloadMissions();
        }

        // Returns every mission of that chapter in load order; an unknown chapter gives an empty
        // list.
        List<Mission> toReturn = s_preLoadedMissions.FindAll( m => m.m_nChapter == chapter );
        if (toReturn == null)
        {
            Debug.LogWarning("Mission not found");
        }
        return toReturn;
    }

    public static Mission          GetMission(int number)
    {
        if (s_preLoadedMissions == null)
        {
            Debug.LogWarning("Mission not preloaded - loading");
            PreloadMissions();
        }
        // Returns the first mission with that number, or null after logging a warning.
        Mission toReturn = s_preLoadedMissions.Find( m => m.m_nMissionNumber == number );
        if (toReturn == null)
        {
            Debug.LogWarning("Mission not found");
        }
        return toReturn;
    }

    public static Mission          GetMission(string name)
    {
        if (s_preLoadedMissions == null)
        {
            Debug.LogWarning("Mission not preloaded - loading");
            PreloadMissions();
        }
        Mission toReturn = s_preLoadedMissions.Find( m => m.m_strName == name );
        if (toReturn == null)
        {
            Debug.LogWarning("Mission not found");
        }
        return toReturn;

    }

    public static Confrontation    GetConfrontation(string missionName, int id)
    {
        if (s_preLoadedMissions == null)
        {
            Debug.LogWarning("Mission not preloaded - loading");
            PreloadMissions();
        }
        // GetMission returns null for an unknown name, and the next line then throws
        // NullReferenceException on it; a known mission without that ID gives null with a warning.
        Mission mission = GetMission(missionName);
        Confrontation confrontation = mission.m_lstConfrontations.Find( c => c.m_nID == id );
        if (confrontation == null)
            Debug.LogWarning("Confrontation not found");

        return confrontation;
    }

    public static Confrontation    GetConfrontation(string missionName, string name)
    {
        if (s_preLoadedMissions == null)
        {
            Debug.LogWarning("Mission not preloaded - loaded");
            PreloadMissions();
        }
        Mission mission = GetMission(missionName);
        Confrontation confrontation = mission.m_lstConfrontations.Find( c => c.m_strName == name );
        if (confrontation == null)
            Debug.LogWarning("Confrontation not found");

        return confrontation;
    }

    /// <summary>
    /// Returns the cache as it is, without loading it, so it is null until another static member or
    /// PreloadMissions has run.
    /// </summary>
    public static List<Mission>    GetPreloadedMissionsMissions() {return s_preLoadedMissions; }
}
