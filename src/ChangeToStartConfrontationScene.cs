/*
 * A start-menu button that shows CONTINUE when the player is logged in or has saved prefs. For
 * such a player, a click loads the first unfinished confrontation of the first loaded mission, or
 * the lair when none is left. For anyone else, the click goes on to the sign-up button.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChangeToStartConfrontationScene : MonoBehaviour {
	private List<Mission>	MissionList;
	public UILabel 			NewGameLabel;
	public GameObject 		NewGameSimple;
	
	void Start()
	{
		MissionList = Mission.LoadMissions();
		AudioManager.GetInstance().SelectGroupAndLoad();
		
		// Found by hierarchy name. The result of Find is used directly, so a missing NEW_GAME or
		// Label makes Start throw.
		NewGameLabel    = GameObject.Find("NEW_GAME").transform.FindChild("Label").GetComponent<UILabel>();
		NewGameSimple   = GameObject.Find("SignUp_Button");
		
		if(GameSettingsManager.isParseUserLogged || GameSettingsManager.PlayerPrefbsInfo())
		{
			if( NewGameLabel != null)
				NewGameLabel.text = "CONTINUE";
		}
	}


	void OnClick(){
		if(!GameSettingsManager.isParseUserLogged && !GameSettingsManager.PlayerPrefbsInfo()){
			NewGameSimple.SendMessage("OnClick");
		}else{
			NewGameLabel.text = "CONTINUE";
			bool bGetNextMission = false;
			// Only MissionList[0] is scanned, in list order, and the first unfinished
			// confrontation wins.
			for(int i=0; i<MissionList[0].m_lstConfrontations.Count; i++)
			{
				GameSettingsManager.ConfrontationStatus status = new GameSettingsManager.ConfrontationStatus(MissionList[0].m_nMissionNumber,MissionList[0].m_lstConfrontations[i].m_nID);
				if(status.IsFinished == false)
				{
					Debug.LogWarning("Checking mission: "+MissionList[0].m_lstConfrontations[i].m_nID);
					
					bGetNextMission = true;
					GameSettingsManager.CurrentConfrontation = MissionList[0].m_lstConfrontations[i];
					GameSettingsManager.LoadingScene("scn_LoadScene", string.Empty);
					break;
				}
			}
			
			// Reached when every confrontation is finished or the list is empty.
			if(bGetNextMission == false)
				GameSettingsManager.LoadingScene("scn_Lair", string.Empty);
		}
	}
}
