/*
 * Drives two popup lists that pick a mission and one of its confrontations, then starts scene
 * loading. Start fills the mission list and selects its first entry, and through OnMissionChange
 * that refills the confrontation list. The Go button stores the chosen confrontation in
 * GameSettingsManager and loads scn_LoadScene.
 */
using UnityEngine;
using System.Collections.Generic;
public class LoadConforntationPopup : MonoBehaviour
{
	private Confrontation currentConfrontation;
	private string selectedMission;
	private string confrontation;

	public UIPopupList missionList;
	public UIPopupList confrontationList;
	public UIButton GoButton;

	public LoadConforntationPopup ()
	{

	}

	private void Start()
	{
		AudioManager audioManager = AudioManager.GetInstance();
		audioManager.SelectGroupAndLoad();
		List<Mission> missions = Mission.LoadMissions();
		List<string> missionNames = new List<string>();

		for(int i = 0; i < missions.Count; i++){	
			missionNames.Add(missions[i].m_strName);
		}
		missionList.items = missionNames;
		missionList.onChange.Add(new EventDelegate(this.OnMissionChange));
		confrontationList.onChange.Add(new  EventDelegate(this.OnConfrontationChange));

		// Set after the handlers are added so OnMissionChange fires and fills the confrontation
		// list at once; there must be at least one mission.
		missionList.value = missionList.items[0];

		GoButton.onClick.Add(new EventDelegate(this.OnButtonClick));
	}

	private void OnMissionChange()
	{
		selectedMission = missionList.value;
		SetConfrontations();
	}

	private void OnConfrontationChange()
	{
		confrontation = confrontationList.value;
	}

	private void SetConfrontations()
	{
		List<string> confrontationNames = new List<string> ();
		Mission  m = Mission.GetMission (selectedMission);
		// For an unknown mission the confrontation list keeps its old items.
		if (m == null)
						return;
		m.getConfrontationNames (ref confrontationNames);
		confrontationList.items = confrontationNames;
		// Selecting the first entry fires OnConfrontationChange, so confrontation gets a value as
		// soon as the mission has confrontations.
		confrontationList.value = confrontationList.items[0];
	}

	private void OnButtonClick()
	{
		currentConfrontation = Mission.GetConfrontation(selectedMission,confrontation);
		GameSettingsManager.CurrentConfrontation = currentConfrontation;
		GameSettingsManager.LoadingScene ("scn_LoadScene", string.Empty);
	}
}
