/*
 * Holds a state type and an ordered list of dialog strings, and stores them as one JSON object:
 * the enum as a number under stateTextType and the strings as an array under Dialogs.
 */
using System.Collections.Generic;
using Boomlagoon.JSON;
using UnityEngine;

public class DialogsText
{
    public StateTextType m_StateTextType;

    public List<string> m_DialogsList = new List<string>();

    public DialogsText()
    { 
        m_StateTextType = new StateTextType();
    }

    public DialogsText(StateTextType stateText)
    {
        m_StateTextType = stateText;
    }

    public void Save(JSONArray array)
	{
		JSONObjectNV obj = new JSONObjectNV();
		
        obj.Add("stateTextType"              ,(double)m_StateTextType);
        
        JSONArray arrayDialogs = new JSONArray();
        foreach(string dialog in m_DialogsList)
        {
            arrayDialogs.Add(dialog);
        }

        obj.Add("Dialogs",arrayDialogs);

		array.Add(obj);
	}
	
	public void Load(JSONObjectNV json)
	{
        // The stored double is truncated and cast to the enum; a number that matches no member
        // still converts without error.
        m_StateTextType = (StateTextType)json.GetNumber("stateTextType");

        JSONArray arrayDialogs = json.GetArray("Dialogs");
        // Strings are appended to whatever the list already holds, because Load never clears it
        // first.
        foreach(JSONValue dialog in arrayDialogs)
        {
            m_DialogsList.Add(dialog.Str);
        }

	}
}
