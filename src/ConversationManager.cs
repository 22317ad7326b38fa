/*
 * Tracks which cellphone conversations the player has opened, mirrors them into a contact list,
 * and applies each conversation's unlock rewards. On Start it loads the conversation data,
 * optionally resets progress, picks a pending unread conversation and rebuilds the saved list.
 * ApplyConversation marks one conversation read, adds unlock percentage to other conversations and
 * to confrontations, then saves the saved list's ids and reloads. GameSettingsManager holds the
 * shared state, including the current conversation id, where -1 means none is pending.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConversationManager : MonoBehaviour {
	
    public ContactList		m_myContactList;

    public bool				m_reset;
    private List<CellphoneData> m_savedConversations = new List<CellphoneData>();
    public List<CellphoneData> m_SavedConversations { get { return m_savedConversations; } }
    /// <summary>
    /// LoadCellphoneData must run first because every later step reads
    /// CellphoneData.ListCellphoneData.
    /// </summary>
    private void Start()
    {
		CellphoneData.LoadCellphoneData();
        // With m_reset set, each conversation gets 0 percent and unread, except index 0, which
        // gets 100.
        if(m_reset)
        {
            for (int i = 0; i < CellphoneData.ListCellphoneData.Count; i++) {
                GameSettingsManager.CellphoneStatus cps = new GameSettingsManager.CellphoneStatus(CellphoneData.ListCellphoneData[i].id);
                cps.UnlockPorcentage = 0;
                cps.IsReaded = false;
                if (i == 0)
                {
                    cps.UnlockPorcentage = 100;
                }
            }
        }
        
        CheckForUnreadedConversations();

        int currentId = GameSettingsManager.CellphoneCurrentConversationId;

        LoadActiveConversations();
    }

    /// <summary>
    /// Returns true if a conversation is already pending, without scanning. Otherwise it makes the
    /// first unlocked and unread conversation in data order the current one and returns true. If
    /// there is none it returns false and leaves the current id unchanged.
    /// </summary>
    public bool CheckForUnreadedConversations()
    {
       int ccc = GameSettingsManager.CellphoneCurrentConversationId;

        if (ccc != -1)
        {
            return true;
        }

        if (CellphoneData.ListCellphoneData != null)
        {
            for (int i = 0; i < CellphoneData.ListCellphoneData.Count; i++)
            {
                CellphoneData d = CellphoneData.ListCellphoneData[i];
                GameSettingsManager.CellphoneStatus cs = new GameSettingsManager.CellphoneStatus(d.id);
                if (cs.IsUnlocked && !cs.IsReaded)
                {
                    GameSettingsManager.CellphoneCurrentConversationId = d.id;
                    UnityEngine.Debug.Log("New Conversation " + d.id);
                    return true;
                }
            }
        }

        

        return false;
    }

    /// <summary>
    /// Rebuilds m_savedConversations and the contact list from the stored ids, keeping their stored
    /// order. Ids with no match in the data are skipped. On duplicate data ids, only the first
    /// match is used because of the break.
    /// </summary>
    private void LoadActiveConversations()
    {
        m_savedConversations.Clear();
        m_myContactList.Clear();

        GameSettingsManager.ActiveConversation ac = new GameSettingsManager.ActiveConversation();
       
        for(int i = 0;i<ac.conversationsList.Count;i++)
        {
            for(int j = 0;j<CellphoneData.ListCellphoneData.Count;j++)
            {

                if(CellphoneData.ListCellphoneData[j].id == ac.conversationsList[i])
                {

                    CellphoneData cd = CellphoneData.ListCellphoneData[j];
                    m_savedConversations.Add(cd);
         
                    
					// Add contact
                    m_myContactList.AddContact(cd);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Stores the ids of m_savedConversations in list order, replacing the stored list through
    /// SetListConversation.
    /// </summary>
    private void SaveActiveConversations()
    {
        List<int> lts = new List<int>();
        m_savedConversations.ForEach(delegate(CellphoneData sc) { lts.Add(sc.id); });
        GameSettingsManager.ActiveConversation ac = new GameSettingsManager.ActiveConversation();
        ac.conversationsList = lts;
        ac.SetListConversation();
    }
    
	/// <summary>
	/// A null argument does nothing. Otherwise the shown conversation becomes read and 100 percent
	/// unlocked, and the pending id is cleared to -1.
	/// </summary>
	public void ApplyConversation(CellphoneData cellData)
	{
        if (cellData != null)
        {
            GameSettingsManager.CellphoneStatus sv = new GameSettingsManager.CellphoneStatus(cellData.id);
            GameSettingsManager.CellphoneCurrentConversationId = -1;
            sv.IsReaded = true;
            sv.UnlockPorcentage = 100;

            // The id, unlock and read arrays are parallel, so index j in the id array names the
            // slot to update in the other two.
            if (GameSettingsManager.cellPhoneIdArray != null)
            {
                for (int j = 0; j < GameSettingsManager.cellPhoneIdArray.Length; j++)
                {

                    if (GameSettingsManager.cellPhoneIdArray[j] == cellData.id)
                    {
                        GameSettingsManager.cellPhoneUnlockArray[j] = sv.UnlockPorcentage;
                        GameSettingsManager.cellPhoneReadArray[j] = sv.IsReaded;
                        break;
                    }

                }
            }
            
            cellData.conversation.cellphoneUnlocks.ForEach(delegate(CellphoneData.Conversation.CellphoneUnlock cu)
            {
                GameSettingsManager.CellphoneStatus cps = new GameSettingsManager.CellphoneStatus(cu.cellphoneID);
                // Conversations that are already unlocked get nothing more. For the rest the
                // percentage adds up, so 40 plus 60 gives 100. If the sum makes IsUnlocked true,
                // the conversation is marked unread, and CheckForUnreadedConversations can then
                // pick it.
                if (!cps.IsUnlocked)
                {
                    cps.UnlockPorcentage += cu.porcentage;
                    if (cps.IsUnlocked)
                    {
                        cps.IsReaded = false;
                    }

                    if (GameSettingsManager.cellPhoneIdArray != null)
                    {
                        for (int j = 0; j < GameSettingsManager.cellPhoneIdArray.Length; j++)
                        {

                            if (GameSettingsManager.cellPhoneIdArray[j] == cu.cellphoneID)
                            {
                                GameSettingsManager.cellPhoneUnlockArray[j] = cps.UnlockPorcentage;
                                GameSettingsManager.cellPhoneReadArray[j] = cps.IsReaded;
                                break;
                            }

                        }
                    }

                }
            });
            
            

            // The conversation is appended, the ids are saved, and the list and contacts are then
            // rebuilt from the stored ids. That way both match what is persisted.
            m_savedConversations.Add(cellData);
            SaveActiveConversations();
            LoadActiveConversations();

            //ApplyConfrontation
            for (int i = 0; i < cellData.conversation.confrontationsUnlocks.Count; i++)
            {
                // Each confrontation unlock is keyed by its mission number plus confrontation id.
                // The mission is looked up by name to get that number.
                Mission missionSel = Mission.GetMission(cellData.conversation.confrontationsUnlocks[i].missionName);

                GameSettingsManager.ConfrontationStatus csv = new GameSettingsManager.ConfrontationStatus(missionSel.m_nMissionNumber, cellData.conversation.confrontationsUnlocks[i].confrontationId);
                csv.UnlockPorcentage += cellData.conversation.confrontationsUnlocks[i].porcentage;

                // This runs whenever the confrontation counts as unlocked after the addition. It
                // points the city view radio at that mission, refills the missions, and turns the
                // camera toward the nearest confrontation.
                if (csv.IsUnlocked)
                {
                    GameSettingsManager.CityviewRadioChapter = missionSel.m_nChapter;
                    GameSettingsManager.CityviewRadioMission = missionSel.m_nMissionNumber;
                    CityviewManager.s_current.m_LoadMissionManager.RefillMissions();
                    CityviewManager.s_current.m_CityviewCamera.SetActive(false);
                    CityviewManager.s_current.m_CityviewCamera.LookAtNearestConfrontation();
                }

                if (GameSettingsManager.confrontationIdArray != null)
                {
                    for (int k = 0; k < GameSettingsManager.confrontationIdArray.Length; k++)
                    {

                        // Both the id and the mission number must match, because confrontation ids
                        // alone do not pick a single slot in the parallel arrays.
                        if (GameSettingsManager.confrontationIdArray[k] == cellData.conversation.confrontationsUnlocks[i].confrontationId
                            && GameSettingsManager.confrontationMissionNumberArray[k] == missionSel.m_nMissionNumber)
                        {
                            GameSettingsManager.confrontationFinishCountArray[k] = csv.FinishCount;
                            GameSettingsManager.confrontationUnlockArray[k] = csv.UnlockPorcentage;
                            break;
                        }

                    }
                }
            }
        }
	}
}
