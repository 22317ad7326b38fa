using UnityEngine;

/// <summary>
/// The cellphone: shows one of its four panels at a time (the contacts, a chat, the quest list or
/// one quest) and sends each panel OnEnter when it is shown and OnExit when it is left.
/// </summary>
public class CellPanelManager : MonoBehaviour
{
	public enum CellphoneState
	{
		Contacts,
		Chat,
		QuestInfo,
		QuestsList
	}

	public ConversationManager	m_conversationManager;

	public ContactList			m_contactList;
	public CellChatManager		m_chatManager;
	public QuestList			m_questList;
	public CellQuestManager		m_questManager;

	private GameObject			m_currentPanel;

	/// <summary>
	/// Sent when the city view opens the phone: a pending conversation opens in the chat,
	/// otherwise the contacts are shown.
	/// </summary>
	void OnEnter()
	{
		int pendingId = GameSettingsManager.CellphoneCurrentConversationId;
		if (pendingId > -1)
			SetState(CellphoneState.Chat, pendingId);
		else
			SetState(CellphoneState.Contacts);
	}

	void OnExit()
	{
		ExitCurrentPanel();
	}

	/// <summary>
	/// The phone's tab buttons.
	/// </summary>
	public void OnButtonPress(string id)
	{
		if (id == "contacts")
			SetState(CellphoneState.Contacts);
		else if (id == "quests")
			SetState(CellphoneState.QuestsList);
	}

	public void SetState(CellphoneState state)
	{
		SetState(state, -1);
	}

	/// <summary>
	/// id is the conversation id for Chat; QuestInfo shows QuestList.m_MissionSelected, which the
	/// caller sets.
	/// </summary>
	public void SetState(CellphoneState state, int id)
	{
		ExitCurrentPanel();

		MonoBehaviour panel = null;
		switch (state)
		{
			case CellphoneState.Contacts:
				panel = m_contactList;
				break;
			case CellphoneState.Chat:
				m_chatManager.conversationId = id;
				panel = m_chatManager;
				break;
			case CellphoneState.QuestInfo:
				panel = m_questManager;
				break;
			case CellphoneState.QuestsList:
				panel = m_questList;
				break;
		}

		// Only the chosen panel stays visible. The others are shrunk, not deactivated: ContactList and
		// QuestList add rows to them while another panel shows, and find the rows' labels only when active.
		foreach (MonoBehaviour other in new MonoBehaviour[] { m_contactList, m_chatManager, m_questList, m_questManager })
		{
			if (other != null && other != panel)
				other.transform.localScale = Vector3.zero;
		}

		m_currentPanel = panel.gameObject;
		m_currentPanel.transform.localScale = Vector3.one;
		m_currentPanel.SendMessage("OnEnter", SendMessageOptions.DontRequireReceiver);
	}

	private void ExitCurrentPanel()
	{
		if (m_currentPanel == null)
			return;

		m_currentPanel.SendMessage("OnExit", SendMessageOptions.DontRequireReceiver);
		m_currentPanel.transform.localScale = Vector3.zero;
		m_currentPanel = null;
	}
}
