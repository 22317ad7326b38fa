/*
 * Holds a single text ID and writes or reads it as a one-key JSON object that is appended to the
 * caller's array.
 */
using Boomlagoon.JSON;
using UnityEngine;

public class FinalExpresionAsset
{
	public string	m_textID				= string.Empty;
	 
	public void Save(JSONArray array)
	{
		JSONObjectNV obj = new JSONObjectNV();

		obj.Add("textID"			,m_textID);
		
		array.Add(obj);

	}
	
	public void Load(JSONObjectNV json)
	{
        m_textID            = json.GetString("textID");

	}
}
