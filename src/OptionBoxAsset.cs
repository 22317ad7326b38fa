/*
 * Carries an option box's text ID, event names, time-limit flags and duration as plain fields. It
 * copies them to and from one flat JSON object whose keys must match between Save and Load.
 */
using Boomlagoon.JSON;
using UnityEngine;

public class OptionBoxAsset
{
	public bool  	 m_limitedByTime 		= false;
	public float 	 m_time 				= 0;
	public string 	 m_eventState		 	= string.Empty;
	public string	 m_textID				= string.Empty;
	public bool 	 m_onlyFirstTime 		= false;
	public bool 	 m_isCallEventFinishTime = false;
	public string 	 m_eventStateFinishTime = string.Empty;

	public void Save(JSONArray array)
	{
		JSONObjectNV obj = new JSONObjectNV();
		
		obj.Add("eventState"        		,m_eventState);
		obj.Add("textID"			 		,m_textID);
		obj.Add("limitedByTime"      		,m_limitedByTime);
		obj.Add("time"          			,m_time);
		obj.Add("onlyFirstTime"				,m_onlyFirstTime);
		// These two keys are spelled differently from their field names, and Load reads them back
		// under the same spellings.
		obj.Add("EventFinishTime"			,m_isCallEventFinishTime);
		obj.Add("EventstateFinish"			,m_eventStateFinishTime);
		
		array.Add(obj);
	}
	
	public void Load(JSONObjectNV json)
	{
		m_eventState 		= json.GetString("eventState");
		m_textID			= json.GetString("textID");
		m_limitedByTime		= json.GetBoolean("limitedByTime");
		// The time is read back as a JSON number and narrowed to float, so a value such as 2.5
		// comes back exactly.
		m_time				= (float)json.GetNumber("time"); 
		m_onlyFirstTime		= json.GetBoolean("onlyFirstTime");
		m_isCallEventFinishTime = json.GetBoolean("EventFinishTime");
		m_eventStateFinishTime = json.GetString("EventstateFinish");
	}
}
