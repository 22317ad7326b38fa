/*
 * Groups an event state name with two kinds of dialog data: general DialogsText entries and
 * level-specific DialogTextForLevel entries. Save nests each list as a JSON array inside one
 * object, and Load rebuilds both lists from that same shape, so the keys eventState, DialogsList
 * and DialogsLevelList must match in both methods. ContainsLevel and isValid let callers check
 * whether there is text tied to a given level.
 */
using System.Collections.Generic;
using Boomlagoon.JSON;
using UnityEngine;

public class MessageBoxCONTEXTAsset
{
	
	public List<DialogsText> m_DialogTextList = new List<DialogsText>();
	
	public List<DialogTextForLevel> m_DialogTextForLevelList = new List<DialogTextForLevel>();

	
	public string m_eventState = string.Empty;

    /// <summary>
    /// Does a linear search and returns the first entry whose level matches, or null when none
    /// matches or the list is null.
    /// </summary>
    public DialogTextForLevel ContainsLevel(int level)
    {
        if(m_DialogTextForLevelList == null)
        {
            return null;
        }

        for(int i = 0; i < m_DialogTextForLevelList.Count; i++)
        {
            if(m_DialogTextForLevelList[i].m_Level == level)
            {
                return m_DialogTextForLevelList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Returns true for a matching level entry, but also for any level at all when at least one
    /// general dialog exists. For example, level 7 with no level entry but one DialogsText still
    /// passes.
    /// </summary>
    public bool isValid(int level)
    {
        if(m_DialogTextForLevelList == null && m_DialogTextList == null)
        {
            return false;
        }

        if(m_DialogTextForLevelList != null)
        {
            for(int i = 0; i < m_DialogTextForLevelList.Count; i++)
            {
                if(m_DialogTextForLevelList[i].m_Level == level)
                {
                    return true;
                }
            }
        }

        if(m_DialogTextList != null && m_DialogTextList.Count > 0)
        {
            return true;
        }

        return false;
    }

	public JSONObjectNV Save(JSONArray array)
	{
		JSONObjectNV obj = new JSONObjectNV();
		
		obj.Add("eventState",m_eventState);

        JSONArray dialogsText = new JSONArray();

        foreach(DialogsText dialog in m_DialogTextList)
        {
            dialog.Save(dialogsText);
        }
				
		obj.Add("DialogsList",dialogsText);

		JSONArray dialogsForLevel = new JSONArray();

		foreach(DialogTextForLevel data in m_DialogTextForLevelList)
        {
			data.Save(dialogsForLevel);
        }
        obj.Add("DialogsLevelList",dialogsForLevel);
		
		// A null array skips the append, so a caller can use only the returned object.
		if(array != null)array.Add(obj);
		return obj;
	}
	
	/// <summary>
	/// Both lists are appended to and never cleared, so the results add to whatever the instance
	/// already holds.
	/// </summary>
	public void Load(JSONObjectNV json)
	{
		m_eventState = json.GetString("eventState");
        
		JSONArray arrayDialogs = json.GetArray("DialogsList");
		foreach (JSONValue dialog in arrayDialogs)
		{
            DialogsText temp = new DialogsText();
            temp.Load(dialog.Obj);
            m_DialogTextList.Add(temp);
		}

		JSONArray levelArray = json.GetArray("DialogsLevelList");
		foreach (JSONValue data in levelArray)
		{
			DialogTextForLevel value = new DialogTextForLevel();
            value.Load(data.Obj);
            m_DialogTextForLevelList.Add(value);
		}
	}
	
}
