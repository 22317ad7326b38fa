/*
 * Localizes the challenge panel's labels at Start and plays its animation forward on entry and
 * backward on exit. The close and open buttons are forwarded to CityviewManager as events.
 */
using UnityEngine;

public class ChallengeInfo : MonoBehaviour
{

	public UILabel m_BallonsLabel;

	public UILabel m_AlertLabel;

	public UILabel m_CompleteLabel;

	public UILabel m_ObjectiveLabel;

	public UILabel m_RadioLabel;

	public UILabel m_EyeLabel;

	public string m_BallonsID;

	public string m_AlertID;

	public string m_CompleteID;

	public string m_ObjectiveID;

	public string m_RadioID;

	public string m_EyeID;

	/// <summary>
	/// Event raised by the close button; it holds whichever value the last OnEnter chose.
	/// </summary>
	string m_event;

	public GameObject m_ChallengeObj;

	void Start ()
	{
		m_BallonsLabel.text = LanguageManager.GetText (m_BallonsID);
		m_AlertLabel.text = LanguageManager.GetText (m_AlertID);
		m_CompleteLabel.text = LanguageManager.GetText (m_CompleteID);
		m_ObjectiveLabel.text = LanguageManager.GetText (m_ObjectiveID);
		m_RadioLabel.text = LanguageManager.GetText (m_RadioID);
		m_EyeLabel.text = LanguageManager.GetText (m_EyeID);
	}

	public void OnEnter (bool isLevelUp)
	{
		// A level-up entry closes with EVENT_LevelUp, any other entry with EVENT_TouchCity.
		if (!isLevelUp) {
			m_event = "EVENT_TouchCity";
		} else {
			m_event = "EVENT_LevelUp";
		}
		Debug.Log ("OnChallengeEnter");
		// Resetting before Play restarts the animation from its start; objects without these
		// methods are skipped because no receiver is required.
		m_ChallengeObj.SendMessage ("ResetToBeginning",SendMessageOptions.DontRequireReceiver);
		m_ChallengeObj.SendMessage ("Play",true,SendMessageOptions.DontRequireReceiver);
	}

	public void OnExit ()
	{
		m_ChallengeObj.SendMessage ("PlayReverse",SendMessageOptions.DontRequireReceiver);
	}
			
	public void OnButtonPress (string id)
	{
		if (id == "close") {
			Debug.Log ("close challenge " + m_event);
			CityviewManager.ProcessMessageEvent (m_event);
		} else if (id == "open") {
			CityviewManager.ProcessMessageEvent ("EVENT_Challenge");
		}
	}

}
