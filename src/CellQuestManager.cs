/*
 * Fills the cellphone mission-detail panel for the mission selected in QuestList and stacks its
 * parts vertically. OnEnter looks the mission up and calls SetMission. SetMission writes the
 * localized name and description and moves the objectives and confrontation blocks down by the
 * description's extra lines. It then rebuilds one row per confrontation through SetConfrontation
 * and places the radio-frequency label and tune-in button from the height that method returns.
 * Awake must run first, because SetMission resets both blocks to the positions Awake recorded. The
 * confrontation rows live in m_confroList and are destroyed on each rebuild.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class CellQuestManager : MonoBehaviour
{
	/// <summary>
	/// Groups the background sprite's transform, the collider and the label that are sized together
	/// for one message box.
	/// </summary>
	[Serializable]
	public class MessageTextures
	{
		public Transform MidBox;
		public BoxCollider col;
		public UILabel TempLabel;
	}

	public UILabel m_MissionTittleLabel;

	public string m_MissionTittleID;

	public CellPanelManager m_CellPanelManager;

	public UILabel m_MissionName;

	public MessageTextures m_descriptionMission;

	public Transform m_Objectives;

	public Transform m_ConfroDescObj;

	public MessageTextures m_confroMessage;

	public GameObject m_confroObj;

	public UILabel m_RadioFreq;

	public Transform m_RadioFreqTrans;

	public Transform m_TuneInButton;

	public Mission m_CurrentMission;

	private List<GameObject> m_confroList = new List<GameObject>();

	/// <summary>
	/// Local position of the first confrontation row under m_ConfroDescObj; each later row sits
	/// lower by the height accumulated before it.
	/// </summary>
	private Vector3 m_initialPosConfroMsg = new Vector3 (0f, 14f, 0f);

	public int m_VerticalSeparation = 5;

	public float m_LineHeight = 14f;

	public float m_LineHeightConfro = 10f;

	public float m_ElementBaseHeight = 40f;

	/// <summary>
	/// Number of lines the boxes are laid out for; only lines beyond it push the blocks down, and
	/// SetConfrontation subtracts this many confrontation lines from its result.
	/// </summary>
	public int m_defaultLineNumber = 2;

	//Private variables
	//Initial positions of the UIElements and the confrontation messages
	private Vector3 m_initialObjectivePosition;
	private Vector3 m_initialConfroListPosition;

	private void Awake ()
	{
		// Recorded before any SetMission call moves these objects, so every SetMission can start
		// from them and offsets do not add up over repeated calls.
		m_initialObjectivePosition = m_Objectives.localPosition;
		m_initialConfroListPosition = m_ConfroDescObj.localPosition;

		m_MissionTittleLabel.text = LanguageManager.GetText (m_MissionTittleID);
	}

	void OnEnter ()
	{
		// The selected mission is read again on every entry, so the panel follows the latest
		// choice in the quest list.
		m_CurrentMission = Mission.GetMission (QuestList.m_MissionSelected);
		SetMission ();
	}

	public void SetMission ()
	{
		// With no mission the panel keeps whatever it showed before.
		if (m_CurrentMission == null) {
			return;
		}

		m_MissionName.text = LanguageManager.GetText (m_CurrentMission.m_strName);
		// The description key is the mission's name key with "_description" appended.
		string description = LanguageManager.GetText (m_CurrentMission.m_strName + "_description");
		SetMessage (description);

		// Example: with 2 default lines, m_LineHeight 14 and separation 5, a 4-line description
		// gives 2*14+5 = 33, so both blocks move 33 down; a description of 1 or 2 lines still
		// moves them 5.
		float lengthDifference = DescriptionTextHeight + m_VerticalSeparation;

		//Reset position of objectives
		m_Objectives.localPosition = m_initialObjectivePosition;
		m_ConfroDescObj.localPosition = m_initialConfroListPosition;

		m_Objectives.localPosition = new Vector3 (m_Objectives.localPosition.x, m_Objectives.localPosition.y - lengthDifference, m_Objectives.localPosition.z);
		m_ConfroDescObj.localPosition = new Vector3 (m_ConfroDescObj.localPosition.x, m_ConfroDescObj.localPosition.y - lengthDifference, m_ConfroDescObj.localPosition.z);

		// Negative once the rows are taller than the default confrontation lines; see the end of
		// SetConfrontation.
		float confroHeight = SetConfrontation (m_CurrentMission);

		// Example: block at y -33, confroHeight -42 and separation 5 put the label and button at
		// -33-42-15 = -90.
		m_RadioFreqTrans.localPosition = new Vector3 (m_RadioFreqTrans.localPosition.x, m_ConfroDescObj.localPosition.y + confroHeight - m_VerticalSeparation * 3, m_RadioFreqTrans.localPosition.z);
		m_TuneInButton.localPosition = new Vector3 (m_TuneInButton.localPosition.x, m_ConfroDescObj.localPosition.y + confroHeight - m_VerticalSeparation * 3, m_TuneInButton.localPosition.z);

		// Chapter and mission number are zero-padded to two digits, so chapter 3, mission 7 shows
		// "03 : 07".
		m_RadioFreq.text = m_CurrentMission.m_nChapter.ToString ("00") + " : " + m_CurrentMission.m_nMissionNumber.ToString ("00");
	}

	public float SetConfrontation (Mission _mission)
	{
		// Rows from the previous call are destroyed first, so they never pile up.
		if (m_confroList.Count > 0) {
			foreach (GameObject go in m_confroList) {
				Destroy (go);
			}
			m_confroList.Clear ();
		}

		float height = 0f;

		List<string> confroNames = new List<string> ();

		_mission.getConfrontationNames (ref confroNames);
	
		for (int i=0; i<confroNames.Count; i++) {

			Confrontation confro = Mission.GetConfrontation (_mission.m_strName, confroNames [i]);
			// Used only to tell whether this confrontation is finished, keyed by mission number
			// and confrontation ID.
			GameSettingsManager.ConfrontationStatus congroStatus = new GameSettingsManager.ConfrontationStatus (confro.Mission.m_nMissionNumber, confro.m_nID);

			GameObject msg = (GameObject)Instantiate (m_confroObj);

			// Parenting under the confrontation block makes the rows move with it when SetMission
			// shifts it.
			msg.transform.parent = m_ConfroDescObj;
			msg.transform.localScale = new Vector3 (1, 1, 1);
			msg.transform.localPosition = new Vector3 (m_initialPosConfroMsg.x, m_initialPosConfroMsg.y - height, m_initialPosConfroMsg.z);

			// The row prefab must have children named "TempLabel" and "ImgBox".
			UILabel tempLabel = msg.transform.Find ("TempLabel").gameObject.GetComponent<UILabel> ();

			tempLabel.text = LanguageManager.GetText (confro.m_strName);
			// Example: labels 14 and 28 high with separation 5 give running heights of 24, then
			// 62.
			height += tempLabel.height + (m_VerticalSeparation * 2);

			if (!congroStatus.IsFinished) {
				UISprite imgBox = msg.transform.Find ("ImgBox").gameObject.GetComponent<UISprite> ();	
				imgBox.spriteName = "uncompleted";
			}

			m_confroList.Add (msg);

		}

		// With no rows the box and collider keep their previous size.
		if (m_confroList.Count > 0) {
			UISprite box = m_confroMessage.MidBox.GetComponent<UISprite> ();
			
			box.height = (int)height + (m_VerticalSeparation * 2);
			// The collider is centred a quarter of the rows' height lower and is made as tall as
			// the box plus one separation.
			m_confroMessage.col.center = new Vector3 (m_confroMessage.col.center.x, height * -0.25f, m_confroMessage.col.center.z);
			m_confroMessage.col.size = new Vector3 (m_confroMessage.col.size.x, box.height + m_VerticalSeparation, 	m_confroMessage.col.size.z);
		}

		// Example: height 62, m_LineHeightConfro 10 and 2 default lines give (62-20)*-1 = -42;
		// with no rows the result is +20.
		height = (height - (m_LineHeightConfro * m_defaultLineNumber)) * -1;

		return height;
	}

	/// <summary>
	/// Zero while the description fits in the default number of lines.
	/// </summary>
	public float DescriptionTextHeight
	{
		get
		{
			return GetExcedentLines (m_descriptionMission.TempLabel) * m_LineHeight;
		}
	}

	public void OnButtonPress (string id)
	{
		if (id == "back")
			m_CellPanelManager.SetState (CellPanelManager.CellphoneState.QuestsList);
	}

	//Method for setting the proper object length depending on the messages' length
	public float SetMessage (string _msg)
	{
		m_descriptionMission.TempLabel.text = _msg;
		UISprite mid = m_descriptionMission.MidBox.GetComponent<UISprite>();

		// The fixed 14 adds padding around the label inside the box.
		mid.height = m_descriptionMission.TempLabel.height + 14;

		return ((mid.height + m_VerticalSeparation));
	}

	//Returns the amount of lines of a label
	public int GetNumberOfLines(UILabel label)
	{
		// Lines are counted by splitting on '\n', so empty text still counts as one line.
		string[] sep = label.processedText.Split (new char[]{'\n'});
		return sep.Length;
	}

	//Returns the excedent lines in a determined label
	public int GetExcedentLines(UILabel label)
	{
		return Mathf.Max (0, GetNumberOfLines (label) - m_defaultLineNumber);
	}
}
