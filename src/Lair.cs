/*
 * Shows a localised label on the lair button. When "exit" is pressed, it copies the destination
 * scene and audio group from its inspector fields onto the city-view manager and raises the exit
 * event.
 */
using UnityEngine;

public class Lair : MonoBehaviour 
{
	public UILabel m_btnLairLabel;
	public string m_btnLairIDLanguage;
	
	public string m_DestinationScene;
	
	public string m_AudioGroup;
	
	//---------------------------------------------------
	
	public void Start()
	{
		m_btnLairLabel.text = LanguageManager.GetText(m_btnLairIDLanguage);
	}
	
	//-------------------Button Listener-----------------------------
	
	public void OnButtonPress(string id)
	{
		if(id == "exit")
		{
			CityviewManager.s_current.m_DestinationScene = m_DestinationScene;
			
			CityviewManager.s_current.m_AudioGroup = m_AudioGroup;

			CityviewManager.ProcessMessageEvent(CityEvents.EVENT_EXIT);
		}
	}
}
