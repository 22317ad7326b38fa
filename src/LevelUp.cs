/*
 * Plays the level-up popup. OnEnter fills the labels with localised text and the current level,
 * and records that level as the last one seen. It then stops the background music for a sound
 * effect, starts the tweens on this object and on m_LevelObj, and asks for an ad. Pressing close
 * restores the city music and returns to touch-city through the event.
 */
using UnityEngine;
using System.Collections;

public class LevelUp : MonoBehaviour
{
	public UILabel m_LevelUpLabel;
	
	public UILabel m_NewLevelLabel;
	public UILabel m_SkillPointsLabel;
	
	public string m_NewLevelID;
	public string m_SkillPointsID;
	
	public string m_AudioId;
	
	public GameObject m_LevelObj;
	
	private GameObject m_AudioObj;
	
	//----------------------------------------------------
	public void OnEnter()
	{	
		m_NewLevelLabel.text = LanguageManager.GetText(m_NewLevelID);
		m_SkillPointsLabel.text = LanguageManager.GetText(m_SkillPointsID);
		m_LevelUpLabel.text = Player.GetPlayerLevel().ToString();
		
		// Copies the current level into Player.GetLastPlayerLevel as soon as the popup opens.
		Player.GetLastPlayerLevel = Player.GetPlayerLevel();
		
		AudioManager.GetInstance().StopBackgroundSong(true);
		m_AudioObj = AudioManager.GetInstance().PlayAudioFX(m_AudioId);
		
		this.SendMessage("ResetToBeginning", SendMessageOptions.DontRequireReceiver);
		// PlayForward is sent without DontRequireReceiver, so Unity logs an error if no component
		// on the object handles it.
		this.SendMessage("PlayForward");
		
		m_LevelObj.SendMessage("ResetToBeginning", SendMessageOptions.DontRequireReceiver);
		m_LevelObj.SendMessage("PlayForward");

		// The string must match the coroutine's method name exactly.
		StartCoroutine("WaitStopSound");	
		
		//CHARTBOOST
		LorlabexPlugins.GetInstance().ShowChartboostAd();
	}
	
	/// <summary>
	/// Yields one frame at a time until the effect object is gone or its audio stops playing, then
	/// yields one more frame.
	/// </summary>
	IEnumerator WaitStopSound()
	{	
		while(m_AudioObj != null && m_AudioObj.audio.isPlaying)
		{
			yield return 0;
		}
		
		yield return 0;
	}
	
	public void OnExit()
	{
		this.SendMessage("PlayReverse", SendMessageOptions.DontRequireReceiver);
	}
	
	//-------------------Button Listener-----------------------------
	
	public void OnButtonPress(string id)
	{
		if(id == "close")
		{	
			CityviewManager.s_current.PlayBackgroundSoundCitiview();
			
			CityviewManager.ProcessMessageEvent(CityEvents.EVENT_TOUCHCITY);
		}
	}
}
