/*
 * Plays a phone chat as a column of message balloons inside a scroll view, either as a timed
 * animation or all at once. OnEnter picks the mode: a current conversation id from
 * GameSettingsManager starts the animated playback, otherwise the conversation in conversationId
 * is laid out statically. Update then reveals one balloon per message in the animated mode,
 * waiting for each message's delay or for a Send press, and scrolls the view by the new balloon's
 * height. When the messages run out it offers a comic, a hang-up button, or the tutorial lair.
 * OnButtonPress handles the send, hangUp and back buttons.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CellChatManager : MonoBehaviour
{
	public CellPanelManager			m_cellManager;

	public UIScrollView				m_chatPanel;

	public GameObject				m_sendButton;
	public GameObject				m_hangUpButton;
	public GameObject 				m_returnButton;

	public string					m_sendBtnID = "";
	public string					m_hangUpBtnID = "";

	public float					m_balloonSeparation = 10f;
	public float					m_messageAppearTime = 1f;

	private float					m_loadComicDelay = 0.1f;

	public GameObject				m_lairObject;
	private int						m_tutorialLairConvId = 1;

	/// <summary>
	/// Serialized backing field; the static layout in OnEnter uses it when no current conversation
	/// id is set.
	/// </summary>
	public int 						_conversationId = -1;
	public int 						conversationId{
		get{
			return _conversationId;
		}
		set{
			_conversationId = value;
		}
	}


	private CellphoneData			m_data;
	/// <summary>
	/// Holds one balloon per message, in message order, so Update can index it with m_msgIndex.
	/// </summary>
	private List<CellConvBalloon>	balloons = new List<CellConvBalloon>();

	/// <summary>
	/// True only during animated playback; PutConversationAnimated sets it and Update clears it
	/// after the last message.
	/// </summary>
	private bool					m_running;
	private int						m_msgIndex;

	private float					m_elapsedTime;

	private float					m_spinSpeed;
	/// <summary>
	/// Seconds left in the current scroll; while above zero, Update scrolls the view by m_spinSpeed
	/// per second.
	/// </summary>
	private float					m_moveRemainingTime;

	private bool 					m_requestSend;
	/// <summary>
	/// m_needSend means the next message waits for a Send press; m_requestSend records that press.
	/// </summary>
	private bool 					m_needSend;
	/// <summary>
	/// Set at the end of a conversation that has a comic, so the next Send press opens the comic
	/// instead of revealing a message.
	/// </summary>
	private bool 					m_sendToComic;

	public GameObject				m_npcBalloon;
	public GameObject				m_playerBalloon;
	private GameObject 				m_cellSound;

	private Vector3					m_initialPosition;
	private Vector4 				m_initialRange;

	void Awake()
	{
		UIPanel panel = m_chatPanel.GetComponent<UIPanel> ();

		m_initialPosition = m_chatPanel.transform.localPosition;
		m_initialRange = panel.clipRange;

		if (AudioManager.GetInstance () != null) {
			m_cellSound = AudioManager.GetInstance().JustLoadAudioFX("cellbutton");
		}
	}

	void Start()
	{
		//If messageAppearTime is 0, the algorithm will not work...
		if (m_messageAppearTime == 0f) 
			m_messageAppearTime = 1f;
	}

	void OnEnter()
	{
		ClearBalloons();
		m_sendButton.SetActive(false);
		m_hangUpButton.SetActive(false);
		m_returnButton.SetActive (false);

		m_sendToComic = false;

		m_chatPanel.GetComponentsInChildren<UIScrollView>().Initialize();
		m_lairObject.SetActive (false);

		int currConvId = GameSettingsManager.CellphoneCurrentConversationId;

		// Any id of zero or more starts the animated playback; otherwise the conversation is shown
		// complete, with the return button.
		if (currConvId > -1) {
			conversationId = currConvId;

			m_data = CellphoneData.ListCellphoneData.Find((CellphoneData cd) => { return cd.id == currConvId; });
			if(m_data != null)
			{
				PutConversationAnimated(m_data.conversation, m_data.character.ToLower());
				CityviewManager.s_current.SetActiveBGCollider(false);
			}
		} else {
			m_data = CellphoneData.ListCellphoneData.Find((CellphoneData cd) => { return cd.id == conversationId; });
			if(m_data != null)
			{
				PutConversation(m_data.conversation, m_data.character.ToLower());
			}
		}
	}

	void OnExit()
	{
		ClearBalloons();
		m_data = null;
		CityviewManager.s_current.SetActiveBGCollider(true);
	}

	// Update is called once per frame
	void Update()
	{
		if(m_running)
		{
			m_elapsedTime += Time.deltaTime;

			// Each pass shows at most one message, so one Send press or one elapsed delay reveals
			// a single balloon.
			if(m_msgIndex < m_data.conversation.messages.Count)
			{
				//Check if the Send button has to be shown
				if(m_sendButton.activeSelf == false && m_needSend)
				{
					m_sendButton.SetActive(true);
				} 
				else if(m_sendButton.activeSelf == true && m_needSend == false)
				{
					m_sendButton.SetActive(false);
				}

				//Check if the next message available
				bool bShowMessage = false;
				if(m_needSend)
				{
					if(m_requestSend)
					{
						m_elapsedTime = 0f;
						bShowMessage = true;
						m_needSend = false;
					}
				}
				else if(m_elapsedTime > m_data.conversation.messages[m_msgIndex].delay)
				{
					// Subtracting the delay rather than zeroing keeps the overshoot: with 1.3 s
					// elapsed and a 1 s delay, 0.3 s already counts toward the next message.
					m_elapsedTime -= m_data.conversation.messages[m_msgIndex].delay;
					bShowMessage = true;

					//If message was a NOLAN message, display it and wait until the send button is pressed again
					if (balloons[m_msgIndex].isNolan) {
						m_elapsedTime = 0f;
						bShowMessage = true;
						m_needSend = true;
					}
				}

				//Show the current message and move the ScrollView
				if(bShowMessage)
				{
					// The scroll view stays disabled while it is moved by code, and is enabled
					// again when the move ends.
					m_chatPanel.enabled = false;
					m_chatPanel.ResetPosition();

					balloons[m_msgIndex].gameObject.SetActive(true);

					if(m_cellSound != null && m_cellSound.audio.isPlaying == false)
					{
						m_cellSound.audio.Play();
					}

					// Example: a 80-unit balloon with separation 10 gives 96 units; with
					// m_messageAppearTime 1 the view scrolls 96 units per second for one second.
					float newHeight = balloons[m_msgIndex].TotalHeight + m_balloonSeparation+6f;
					m_spinSpeed = newHeight / m_messageAppearTime;
					m_moveRemainingTime = m_messageAppearTime;

					// Also discards a Send press made while nothing was waiting for it, so a spare
					// press does not skip a later wait.
					m_requestSend = false;

					m_msgIndex++;
				}
			}

			//End of conversation. Does the conversation ends on a cinematic?
			if(m_msgIndex >= m_data.conversation.messages.Count)
			{
				m_running = false;

				// The value "---" marks a conversation with no comic.
				if(m_data.conversation.storyComic != "---")
				{
					//Ask for SEND message to play the cinematic
					m_sendButton.SetActive(true);
					m_sendToComic = true;
				} 
				else
				{
					m_sendButton.SetActive(false);

					// Only conversation 1, and only while the lair is still locked, takes the
					// tutorial branch; any other case just offers hang-up.
					if(conversationId != m_tutorialLairConvId || GameSettingsManager.IsUnlockLair)
					{
						m_hangUpButton.SetActive(true);
					}
					else
					{
						//Tutorial conversation where Hunchback offers his lair. Pretend part 3 of tutorial was completed
						Debug.Log ("TUTORIAL LAIR");
						GameSettingsManager.IsUnlockLair = true;
						GameSettingsManager.TutorialSection = 4;

						CityviewManager.s_current.SetActiveBGCollider(false);

						m_lairObject.SetActive (true);
						m_cellManager.m_conversationManager.ApplyConversation(m_data);
					}
				}
			}
		}

		//Only move the ScrollView, don't show next message
		if(m_moveRemainingTime > 0f)
		{
			m_moveRemainingTime -= Time.deltaTime;
			// The step uses smoothDeltaTime while the countdown uses deltaTime, so the total
			// distance is roughly, not exactly, newHeight.
			m_chatPanel.MoveRelative(new Vector3(0, m_spinSpeed * Time.smoothDeltaTime, 0));

			if(m_moveRemainingTime <= 0f)
			{
				m_spinSpeed = 0f;
				m_chatPanel.enabled = true;
				m_chatPanel.ResetPosition();
			}
		}
	}

	private void PutConversation(CellphoneData.Conversation conversation, string nameNPC)
	{
		// An empty conversation logs a warning and leaves the earlier state and buttons as they
		// are.
		if(conversation.messages.Count == 0)
		{
			Debug.LogWarning("No Messages in conversation " + m_data.id);
			return;
		}

		m_running = false;

		m_msgIndex = 0;
		m_elapsedTime = 0f;

		m_requestSend = false;
		m_needSend = false;

		ClearBalloons();
		CreateBallons(conversation, nameNPC);

		// In this static mode every balloon stays visible and m_running is false, so Update does
		// not animate anything.
		m_chatPanel.ResetPosition();

		m_returnButton.SetActive (true);
	}

	private void PutConversationAnimated(CellphoneData.Conversation conversation, string nameNPC)
	{
		if(conversation.messages.Count == 0)
		{
			Debug.LogWarning("No Messages in conversation " + m_data.id);
			return;
		}

		m_running = true;
		
		m_msgIndex = 0;
		m_elapsedTime = 0f;
		
		m_requestSend = false;
		m_needSend = false;
		
		ClearBalloons();
		CreateBallons(conversation, nameNPC);

		//The balloons appear one at a time, so all of them start hidden
		balloons.ForEach((CellConvBalloon b) => { b.gameObject.SetActive(false); });
	}

	private void CreateBallons(CellphoneData.Conversation conversation, string nameNPC)
	{
		int index = 0;
		float currentPosition = 0f;

		foreach(CellphoneData.Conversation.Message message in conversation.messages)
		{
			GameObject go = null;
			// A message whose character is neither NPC nor Hero gets no prefab.
			if(message.character == CellphoneData.Charater.NPC)
			{
				go = (GameObject)Instantiate(m_npcBalloon, m_chatPanel.transform.position, Quaternion.identity);
				// The NPC balloon's avatar sprite is the lowercase character name passed in from
				// OnEnter.
				go.transform.FindChild("ImgBox").gameObject.GetComponent<UISprite>().spriteName = nameNPC;
			} 
			else if(message.character == CellphoneData.Charater.Hero)
			{
				go = (GameObject)Instantiate(m_playerBalloon, m_chatPanel.transform.position, Quaternion.identity);
			}

			go.transform.parent = m_chatPanel.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;

			CellConvBalloon balloon = go.GetComponent<CellConvBalloon>();
			float height = balloon.SetMessage(message, index);
			balloon.isNolan = message.character == CellphoneData.Charater.Hero;

			// Each balloon goes below the previous one: heights 40 and 60 with separation 10 give
			// y = -50 and y = -120.
			currentPosition -= (height + m_balloonSeparation);
			go.transform.localPosition = new Vector3(0, currentPosition, 0);

			balloons.Add(balloon);
			index++;
		}
	}

	private void ClearBalloons()
	{
		foreach(CellConvBalloon balloon in balloons)
		{
			// Unity destroys the objects at the end of the frame, but the list is emptied at once,
			// so new balloons can be built right away.
			GameObject.Destroy(balloon.gameObject);
		}
		
		balloons.Clear();
	}

	public void OnButtonPress(string id)
	{
		if(id == "send")
		{
			//If in conversation's end there was a cinematic
			if(m_sendToComic)
			{
				//Streaming Cinematic!
				m_cellManager.m_conversationManager.ApplyConversation(m_data);
				//When we exit comic, set the correct audiogroup
				CityviewManager.s_current.m_AudioGroup = "comic";
				// Sets the destination scene to the comic name plus ".1" before the exit event is
				// raised.
				CityviewManager.s_current.m_DestinationScene = m_data.conversation.storyComic + ".1";
				CityviewManager.ProcessMessageEvent("EVENT_Exit");
			}
			else
			{
				// Only takes effect when Update is waiting for Send (m_needSend).
				m_requestSend = true;
			}
		}
		else if(id == "hangUp")
		{
			Debug.Log("hangUp");
			// Hanging up applies the conversation's results before the city is touched again.
			m_cellManager.m_conversationManager.ApplyConversation(m_data);
			CityviewManager.ProcessMessageEvent("EVENT_TouchCity");
		}
		else if(id == "back")
		{
			m_cellManager.SetState(CellPanelManager.CellphoneState.Contacts);
		}
	}
}
