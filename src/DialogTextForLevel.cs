/*
 * Holds one level number and one text ID, and writes or reads the pair as a JSON object keyed
 * level and textID, with level stored as a double.
 */
using Boomlagoon.JSON;
using UnityEngine;

public class DialogTextForLevel
{
	public int m_Level = 0;
	public string m_textID = string.Empty;
	
	public void Save(JSONArray array)
	{
		JSONObjectNV obj = new JSONObjectNV();
		
		obj.Add("level"     ,(double)m_Level);
		obj.Add("textID"   ,m_textID);
		
		array.Add(obj);
	}
	
	public void Load(JSONObjectNV json)
	{
		m_Level = (int)json.GetNumber("level");
		m_textID = json.GetString("textID");
	}
}
