using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Loads the missions of one chapter, splits them into active and completed lists, and passes them
/// to the quest list and the confrontation icons.
/// </summary>
public class CityviewLoadMissions : MonoBehaviour
{

	public Mission m_CurrentMission;

	public List<Mission> m_AllMissionsList = new List<Mission> ();
	
	public List<Mission> m_ActiveMissionsList = new List<Mission> ();
	
	public List<Mission> m_CompletedMissionsList = new List<Mission> ();

	public  QuestList m_QuestList;

	public ConfroIcons m_ConfroIcons;

	private int m_CurrentChapterID;

	private int m_CurrentMissionID;

	private int m_MaxChapters;


	//Starting action, including the initial chapter load

	void Awake ()
	{	
		m_CurrentChapterID = -1;
		m_CurrentMissionID = -1;

		m_MaxChapters = Mission.MaxChapterNumber;
		LoadAllMissionForChapter (GameSettingsManager.CityviewRadioChapter, GameSettingsManager.CityviewRadioMission);
	}

	public void RefillMissions ()
	{
		m_CurrentChapterID = GameSettingsManager.CityviewRadioChapter;
		m_CurrentMissionID = GameSettingsManager.CityviewRadioMission;
		LoadAllMissionForChapter ();
	}

	
	public void LoadAllMissionForChapter (int _chapter, int _mission)
	{
		// Asking again for the current chapter and mission does nothing; RefillMissions forces a
		// reload.
		if (_chapter == m_CurrentChapterID && m_CurrentMissionID == _mission) {
			// the same chapter is the current
			return;
		}
		
		// Chapters outside 0 to MaxChapterNumber are ignored and the current state is kept.
		if (_chapter < 0 || _chapter > m_MaxChapters)
			return;

		m_CurrentChapterID = _chapter;
		m_CurrentMissionID = _mission;
		LoadAllMissionForChapter ();
	}
	
	private void LoadAllMissionForChapter ()
	{
	
		m_AllMissionsList.Clear ();
		// The list is replaced by the returned one, so the earlier Clear only empties the old
		// instance.
		m_AllMissionsList = Mission.GetMissionForChapter (m_CurrentChapterID);
	
		m_CurrentMission = Mission.GetMission (m_CurrentMissionID); 

		LoadActiveMissionList (); 
		LoadCompletedMissionList ();
		//Send message to Quest List for giving it the actual missions
		m_QuestList.AddQuest (m_ActiveMissionsList, m_CompletedMissionsList);
		m_ConfroIcons.FillConfrontacionsIcons (m_CurrentMission);
	}

	//Stores the data from game settings to a mission list. This way the cellQuestManager can easily access to all the missions
	public void LoadActiveMissionList ()
	{
		m_ActiveMissionsList.Clear ();
		m_ActiveMissionsList = new List<Mission> ();
		for (int i=0; i<m_AllMissionsList.Count; i++) {
						// Missions unlocked and unfinished are active; finished ones go to the
						// completed list; locked ones appear in neither.
						GameSettingsManager.MissionStatus missionStatus = new GameSettingsManager.MissionStatus (m_AllMissionsList [i].m_nMissionNumber);
						//If the mission unlocked and unfinished, add it as an actual mission
						if (missionStatus.IsUnlocked && !missionStatus.IsFinished) {
								m_ActiveMissionsList.Add (m_AllMissionsList [i]);
						}
				}
	}

	public void LoadCompletedMissionList ()
	{
		m_CompletedMissionsList.Clear ();
		m_CompletedMissionsList = new List<Mission> ();
		for (int i=0; i<m_AllMissionsList.Count; i++) {
						GameSettingsManager.MissionStatus missionStatus = new GameSettingsManager.MissionStatus (m_AllMissionsList [i].m_nMissionNumber);
						//If the mission is finished, add it as a completed mission
						if (missionStatus.IsFinished) {
								m_CompletedMissionsList.Add (m_AllMissionsList [i]);
						}
				}
	}
}
