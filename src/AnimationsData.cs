/*
 * Loads a JSON file of animation clips and their event times into a nested dictionary, then
 * answers lookups of how long a clip runs until a named event. The file must be an array of
 * objects whose keys are clip names, each mapping event names to values that parse as floats.
 * Access goes through Instance, which reuses an instance found in the scene or creates a
 * persistent one and loads it. Lookups load lazily if nothing has been loaded yet.
 */
using UnityEngine;
using System;

using System.Collections.Generic;
using Boomlagoon.JSON;

public class AnimationsData : MonoBehaviour
{
	public const string filename = "AnimationEventsInfo";
	JSONArray clipInfo;

	/// <summary>
	/// Maps clip name to (event name to time). It stays null until LoadAnimationsInfo runs, and
	/// lookups check for that null to trigger loading.
	/// </summary>
	private Dictionary<string, Dictionary<string, float>> _clipInfoCached  ;


	#region Singleton

	private static AnimationsData _instance;
	private static object _lock = new System.Object();
	
	public static AnimationsData Instance
	{
		get
		{
			lock (_lock)
			{
				if (_instance == null)
				{
					_instance = (AnimationsData)FindObjectOfType(typeof(AnimationsData));
					
					// With more than one instance in the scene, the first one found is returned at
					// once, without creating or loading anything.
					if (FindObjectsOfType(typeof(AnimationsData)).Length > 1)
					{
						return _instance;
					}
					
					if (_instance == null)
					{
						GameObject singleton = new GameObject();
						_instance = singleton.AddComponent<AnimationsData>();
						singleton.name = "(singleton) " + typeof(AnimationsData).ToString();
						
						DontDestroyOnLoad(singleton);
						// Only a freshly created instance is loaded here; one found in the scene
						// is loaded on its first lookup instead.
						_instance.SendMessage("LoadAnimationsInfo");
					}
				}
				
				return _instance;
			}
		}
	}
	#endregion




	/// <summary>
	/// Returns 0 when the clip or event is unknown, so callers can't tell a missing entry from an
	/// event at time zero.
	/// </summary>
	public float GetAnimationTimeUntilEvent(string animName, string eventName)
	{
		if (_clipInfoCached == null)
			LoadAnimationsInfo();
	
		if( _clipInfoCached.ContainsKey(animName) && _clipInfoCached[animName].ContainsKey(eventName))
			return _clipInfoCached[animName][eventName];
		
		return 0f;
	}

	public void LoadAnimationsInfo()
	{
		clipInfo = new JSONArray();
		// Rebuilt from scratch on each call, so reloading drops earlier entries.
		_clipInfoCached = new Dictionary<string, Dictionary<string, float>> ();
		JsonUtilsLoad.LoadJsonFromFile (out clipInfo, filename);
		
		foreach (JSONValue rawEvent in clipInfo) {
			JSONObjectNV rawObj = rawEvent.Obj;
			Dictionary<string, float > animEvents  = new Dictionary<string, float> ();
			
			foreach (var item in rawObj) {
				animEvents = new Dictionary<string, float> ();
				foreach (var evtInfo in item.Value.Obj) {
					// Each value goes through its string form, so a number such as 0.35 becomes
					// 0.35f, and text that doesn't parse is skipped.
					string strVal = evtInfo.Value.ToString();
					float floatVal = 0f;
				
					if( float.TryParse(strVal, out floatVal)){
						animEvents[evtInfo.Key] = floatVal ;
					}
					
					// Stored inside the event loop, so a clip with an empty event object gets no
					// entry; a clip name repeated later in the file replaces the earlier one.
					_clipInfoCached[item.Key] = animEvents;
				}

			}
		}
	}
}
