/*
 * Loads named archetypes from the MissionProperties/Archetypes JSON file into a static list on
 * first use; each one has a language identifier and a list of variation strings. GetArchetype and
 * listArchetypes both trigger that load, then look up one archetype by identifier or list all
 * identifiers. Save and Load share the keys cID, lenguageID and cVariations.
 */
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;

public class Archetype {

    //! \brief Instanced in the constructor
    public string m_identifier = string.Empty;
    //! \brief Initialized as an empty string
    public string m_languageId = string.Empty;
    //! \brief Initialized in the constructor
    public List<string> m_variations;

    public Archetype(string id)
    {
        m_identifier = id;
        m_variations = new List<string>();
    }

    /// <summary>
    /// Lazy cache; once created it is kept even when the file gave no array, so a failed load is
    /// not retried and lookups return null or an empty list.
    /// </summary>
    static List<Archetype> s_preloadArchetypes = null;

    public void AddVariation(string id)
    {
        m_variations.Add(id);
    }

    public void Save(JSONArray jsonArray)
    {
        JSONObjectNV jsonObj = new JSONObjectNV();
        jsonObj.Add("cID", m_identifier);
        jsonObj.Add("lenguageID", m_languageId);

        JSONArray jsonVariations = new JSONArray();
        foreach (string variation in m_variations)
        {
            jsonVariations.Add(variation);
        }

        jsonObj.Add("cVariations", jsonVariations);

        jsonArray.Add(jsonObj);
    }

    /// <summary>
    /// Replaces the variation list rather than appending to it, so loading into a used instance
    /// drops its earlier variations.
    /// </summary>
    public void Load(JSONObjectNV json)
    {
        m_variations = new List<string>();
        m_identifier = json.GetString("cID");
        m_languageId = json.GetString("lenguageID");
        JSONArray variations = json.GetArray("cVariations");

        var temp = variations.Select( item => item.Str );
        foreach(string s in temp)
        {
            m_variations.Add(s);
        }
    }   

    static void PreloadArchetypes()
    {

        s_preloadArchetypes = new List<Archetype>();
        JSONArray array = new JSONArray();

        JsonUtilsLoad.LoadJsonFromFile(out array, "MissionProperties/Archetypes");
        if (array == null)
            return;

        for( int i = 0; i < array.Length; ++i)
        {
            JSONObjectNV jsonObj = array[i].Obj;
            Archetype arch = new Archetype(string.Empty);
            arch.Load(jsonObj);
            s_preloadArchetypes.Add(arch);
        }
    }

    public static Archetype GetArchetype(string id)
    {
        if (s_preloadArchetypes == null)
            PreloadArchetypes();

        return s_preloadArchetypes.Find( a => a.m_identifier == id );
    }

    /// <summary>
    /// Builds a new list of identifiers on each read, in file order; changing it does not touch the
    /// cache.
    /// </summary>
    public static List<string> listArchetypes {
        get {
            if (s_preloadArchetypes == null)
                PreloadArchetypes();

            return s_preloadArchetypes.Select( a => a.m_identifier ).ToList();
        }
    }
}
