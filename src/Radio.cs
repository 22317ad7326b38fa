/*
 * Shows and stores the city view radio's chapter and mission. The Chapter and Mission setters
 * write through to GameSettingsManager and refresh their two-digit labels only when the value
 * changes. Awake restores the saved values, and MoveDial updates them while dragging. OnEnter and
 * OnExit animate m_RadioObject forward or in reverse by message, and the open button raises
 * EVENT_ViewRadio.
 */
using UnityEngine;

public class Radio : MonoBehaviour 
{
	#region Variables
	public UILabel m_ChapterLabel;
	public UILabel m_ChapterNameLabel;
	public UILabel m_MissionLabel;
	public UILabel m_MissionNameLabel;
	public UILabel m_SignalLabel;
	public UILabel m_FreqNameLabel;
	public UILabel m_ChapterBtnLabel;
	public UILabel m_FreqNameBtnLabel;
	public UILabel m_MissionBtnLabel;
	public UILabel m_ChannelsBtnLabel;

	
	public string m_ChapterID;
	public string m_MissionID;
	public string m_SignalID;
	public string m_FreqNameID;
	public string m_ChannelsID;
	public string m_AudioID;

	
	private int m_currentChapter;
	private int m_currentMission;

	public GameObject m_RadioObject;
	#endregion

	// Change chapter
	public int Chapter
	{
		get {
			return m_currentChapter;
		}
		set
		{
			// An equal value skips both the write and the label update; a new value of 7 is shown
			// as "07".
			if(value != m_currentChapter)
			{
                GameSettingsManager.CityviewRadioChapter = m_currentChapter = value;
				m_ChapterLabel.text = value.ToString("00");
				m_ChapterBtnLabel.text = value.ToString("00");
			}
		}
	}

	// Change mission
	public int Mission
	{
		get {
			return m_currentMission;
		}
		set
		{
			if(value != m_currentMission)
			{
                GameSettingsManager.CityviewRadioMission = m_currentMission = value;
				m_MissionLabel.text = value.ToString("00");
				m_MissionBtnLabel.text = value.ToString("00");
			}
		}
	}

	void Awake()
	{
		// Translate labels
		m_ChapterNameLabel.text = LanguageManager.GetText( m_ChapterID );
		m_MissionNameLabel.text = LanguageManager.GetText( m_MissionID );
		m_SignalLabel.text = LanguageManager.GetText ( m_SignalID ) ;
		m_FreqNameLabel.text = LanguageManager.GetText(m_FreqNameID);
		m_FreqNameBtnLabel.text = m_FreqNameLabel.text;
		m_ChannelsBtnLabel.text = LanguageManager.GetText( m_ChannelsID );
        // A saved value of 0 equals the field's default, so the setter skips it and the labels
        // keep their scene text.
        Mission = GameSettingsManager.CityviewRadioMission;
        Chapter = GameSettingsManager.CityviewRadioChapter;

	}
	
	public void OnEnter()
	{
		// Messages are sent without requiring a receiver, so nothing fails if no component handles
		// them.
		m_RadioObject.SendMessage( "ResetToBeginning", SendMessageOptions.DontRequireReceiver);
		m_RadioObject.SendMessage( "Play", true , SendMessageOptions.DontRequireReceiver);

	}
	
	public void OnExit()
	{
		m_RadioObject.SendMessage( "PlayReverse", SendMessageOptions.DontRequireReceiver);

	}
	
	public void OnButtonPress(string id)
	{
		if(id == "open")
		{
			CityviewManager.ProcessMessageEvent( "EVENT_ViewRadio");
			
		}
	}
}
