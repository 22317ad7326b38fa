/*
 * Builds and switches the cellphone's active and completed mission lists. AddQuest instantiates
 * one m_QuestCell per mission under the matching panel, stacked downward from m_QuestStartingY,
 * and points each cell's ColliderButton at this object with the mission number as its id.
 * OnButtonPress either brings one list to the front by panel depth and highlights its tab, or
 * parses a mission number, stores it in the static m_MissionSelected and opens that mission's info
 * state.
 */
using UnityEngine;
using System.Collections.Generic;

public  class QuestList : MonoBehaviour 
{

    public UILabel m_ActiveBtnLabel;
    public UILabel m_CompletedBtnLabel;
    public UILabel m_MissionNameLabel;

    public string m_ActiveBtnIDLanguage;
    public string m_CompletedBtnIDLanguage;
    public string m_MissionIDLanguage;
    public static int m_MissionSelected;

    public UISprite           m_ActiveBtnSprite;
    public UISprite           m_CompletedBtnSprite;
    public UIPanel            m_ListMissionActivePanel;
    public UIPanel            m_ListMissionCompletedPanel;

    public float m_QuestStartingY;
    public float m_QuestHeight;

    public GameObject         m_QuestCell;
    public CellPanelManager   m_cellPanelManager;

    List<GameObject>                          m_QuestsList = new List< GameObject >();

    void Awake()
    {
        m_ActiveBtnLabel.text = LanguageManager.GetText(m_ActiveBtnIDLanguage);
        m_CompletedBtnLabel.text = LanguageManager.GetText(m_CompletedBtnIDLanguage);
        m_MissionNameLabel.text = LanguageManager.GetText(m_MissionIDLanguage);

        // Both lists start behind at depth -1 until OnEnter or a tab press raises one of them to
        // 1.
        m_ListMissionActivePanel.depth = -1 ;
		m_ListMissionCompletedPanel.depth = -1 ;
    }

     public void OnEnter()
	{
		OnButtonPress ("active");
	}
		

    public void Clear()
    { 
        // Destroys every cell recorded by ConfigQuest, then empties the record.
        for (int i = m_QuestsList.Count - 1 ; i >= 0; i-- )
        {
            Destroy( m_QuestsList[i]);
        }
        m_QuestsList.Clear();
    }

    public void AddQuest( List< Mission > _activeList, List< Mission > _completedList )
    {
        // Earlier cells are dropped from the record without being destroyed, so Clear must run
        // first if the old cells should go.
        m_QuestsList.Clear();

        int nCount = 0;
        for( int i=0; i < _activeList.Count; i++)
        {
            // Each list restarts at row 0; with a starting Y of 100 and a height of 40, the third
            // mission sits at y = 100 - 2 * 40 = 20.
            Vector3 position = new Vector3(0,m_QuestStartingY - nCount * m_QuestHeight,0);
            ConfigQuest( _activeList[i], m_ListMissionActivePanel.gameObject.transform, position );
            nCount++;
        }
        nCount=0;
        for( int i=0; i < _completedList.Count; i++)
        {
            Vector3 position = new Vector3(0,m_QuestStartingY - nCount * m_QuestHeight,0);
            ConfigQuest( _completedList[i], m_ListMissionCompletedPanel.gameObject.transform , position );
            nCount++;
        }
    }

    private void ConfigQuest(Mission _mission, Transform _parent, Vector3 _position)
    {
        // Instance Quest
        GameObject mission = Instantiate(m_QuestCell) as GameObject;

        mission.transform.parent = _parent;
        mission.transform.localPosition = _position;
        mission.transform.localScale = new Vector3(1.0f,1.0f,1.0f);

        // Set name and ID
        ColliderButton collider = mission.GetComponent<ColliderButton>();
        // The cell id is the mission number as text; OnButtonPress parses numeric ids like this
        // one.
        collider.id = _mission.m_nMissionNumber.ToString();
        collider.target = gameObject;

        UILabel label = mission.GetComponentInChildren<UILabel>();
        label.text = LanguageManager.GetText(_mission.m_strName);

        m_QuestsList.Add( mission );

    }



    public void OnButtonPress (string id)
    {
		if (id == "active")
        {
            m_ActiveBtnSprite.color = Color.red;
            m_CompletedBtnSprite.color = Color.white;

           
			m_ListMissionActivePanel.depth =  1 ;
			m_ListMissionCompletedPanel.depth =  -1 ;
		}
		else if (id == "completed")
		{
            m_ActiveBtnSprite.color = Color.white;
            m_CompletedBtnSprite.color = Color.red;

			m_ListMissionActivePanel.depth =  -1 ;
			m_ListMissionCompletedPanel.depth =  1 ;
		}
		else
		{
			
			// Any id other than the two tab names must be an integer string, since int.Parse
			// throws otherwise.
			int number= int.Parse( id );
			m_MissionSelected=number;
			m_cellPanelManager.SetState( CellPanelManager.CellphoneState.QuestInfo, number );
		}
        
    }
}
