/*
 * A battle menu that spends health packs, adrenaline packs and grenades held in
 * DataCombatItems.current. Start builds the rows once through CreateItemInfos and hides the panel;
 * ActiveTakeCover refreshes counts whenever the menu is reopened; OnButtonPress routes the button
 * ids written onto each row's m_colliderbutton. Each grenade row carries an individual entry and a
 * group entry that read consecutive slots of m_granade (row i uses slots 2i and 2i+1), and
 * m_isIndividual picks which entry is shown and spent. While TutoStart is set, NextTuto walks
 * TutoPartOf from 0 to 2 and most buttons are ignored.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemListPanel : MonoBehaviour
{
	public string m_MyItemsID = "battle_myItems";
	public string m_HealthID = "store_health";
	public string m_StaminaID = "store_stamina";
	public string m_AdrenalineID = "store_adrenaline";
	public string m_UseID = "battle_btn_use";
	public string m_GranadeID = "store_grenade";
	
	string m_UseString = string.Empty;
	
	public ChooseEnemyPanel m_ChooseEnemyPanel;
	
	private int m_MaxCharactersPerLine = 28;
	
	public UILabel m_myItemsText;
	public Color m_ColorButtonGray;
	
	public Color m_LetterGray;
	
	public float m_InitialPosition;
	
	public Stamina m_stamina;
	
	public List<ItemInfoPanel> m_ItemsList;  //My items list, only potions
	
	public List<ItemInfoPanel> m_GranadeInfosList; // My granades list
	bool m_isIndividual = true; // is Individual or group granade
	
	public UIScrollView m_UIScrollView;
	
	public UISprite m_IndividualSprite;
	public UISprite m_GroupSprite;
	public UILabel m_IndividualLabel;
	public UILabel m_GroupLabel;
	
	/// <summary>
	/// Index into m_GranadeInfosList used by CurrentGranade; it is reset to 0 after each rebuild or
	/// refresh, so the list must hold at least one row or the property's indexer throws.
	/// </summary>
	int m_CurrentGranade; // Current item on granade list, for animation
	GameObject CurrentGranade
	{
		get{ return m_GranadeInfosList [m_CurrentGranade].gameObject; }
	}
	
	public HealthPlayerBox myHealtBar;
	
	
	private Vector3 m_initialPosition;
	
	public int TutoPartOf;
		public bool TutoStart;
	public GameObject TutoExpToShow;
	public LabelLanguageSetter TutoLabelExp;
	
	public string TutoTextHealthExplanation = "Health Explanation";
	public string TutoTextAdrenalineExplanation = "Adrenaline Explanation";
	
	public string TutoTextGIExplanation = "Group and Individual Explanation";
	public string TutoTextGranadexplanation = "Granade explanation";
	
	/// <summary>
	/// Shows or hides the tutorial explanation object and hands the label the text id to display.
	/// </summary>
	public void TutoTextActive(bool doit,string textToShow = "")
	{
		TutoExpToShow.SetActive (doit);
		TutoLabelExp.LabelID = textToShow;
		TutoLabelExp.SetNewText(string.Empty);
	}
	
	/// <summary>
	/// Track whether the Individual/Group controls are already raised, so repeated raise or lower
	/// calls never stack the depth change.
	/// </summary>
	bool IndIsAugmented;
	bool GrupIsAugmented;
	
	/// <summary>
	/// Raising adds 30 to the sprite and label depth and lowering subtracts it, each only once:
	/// calling with true twice moves depth from 5 to 35, not 65, and a later false brings it back
	/// to 5.
	/// </summary>
	void AugmentIndividual(bool doit)
	{
		if(doit)
		{
			if(IndIsAugmented)
				return;
			
			m_IndividualSprite.depth+=30;
			m_IndividualLabel.depth+=30;
			IndIsAugmented = true;
			
		}else{
			if(!IndIsAugmented)
				return ;
			
			m_IndividualSprite.depth-=30;
			m_IndividualLabel.depth-=30;
			IndIsAugmented = false;
		}
	}
	
	void AugmentGroup(bool doit)
	{
		if(doit)
		{
			if(GrupIsAugmented)
				return ;
			
			m_GroupSprite.depth+=30;
			m_GroupLabel.depth+=30;
			GrupIsAugmented = true;
			
		}else{
			if(!GrupIsAugmented)
				return ;
			
			m_GroupSprite.depth-=30;
			m_GroupLabel.depth-=30;
			GrupIsAugmented = false;
		}
	}
	
	/// <summary>
	/// Advances the grenade tutorial one step per call; step 2 does not increment, so TutoPartOf
	/// stays 2 and the next ActiveTakeCover ends the tutorial.
	/// </summary>
	public void NextTuto()
	{
		if(TutoPartOf == 0)
		{
			TutoPartOf++;
			m_ItemsList[0].Augment(false);
			m_ItemsList[1].Augment(true);
			
			TutoTextActive(true,TutoTextAdrenalineExplanation);
		}else if(TutoPartOf == 1)
		{
			TutoPartOf++;
			m_ItemsList[0].Augment(false);
			m_ItemsList[1].Augment(false);
			
			
			// Step 1 leaves both item rows lowered and raises the Individual/Group controls for
			// their explanation.
			AugmentGroup(true);
			AugmentIndividual(true);
			TutoTextActive(true,TutoTextGIExplanation);
			
			
		}else if(TutoPartOf == 2)
		{
			m_ItemsList[0].Augment(false);
			m_ItemsList[1].Augment(false);
			
			AugmentGroup(false);
			AugmentIndividual(false);
			
			m_UIScrollView.panel.depth = 1;
			
			m_ChooseEnemyPanel.TutoCurrentPart = 3;
			
			GameSettingsManager.TutorialTCBackButton = false;
			
			
			// Grenade rows had their colliders disabled in step 0, so they become clickable only
			// now.
			foreach(ItemInfoPanel go in m_GranadeInfosList)
			{
				go.collider.enabled = true;
			}
			TutoTextActive(true,TutoTextGranadexplanation);
		}
	}
	
	
	void Start()
	{
		// The tutorial runs only in confrontation 1 of mission02 while the global tutorial flag is
		// still set; TutoStart must be decided before CreateItemInfos, which reads it.
		if(GameSettingsManager.currentMission == "mission02" && GameSettingsManager.currentConfrontation == 1)
		{
			if(GameSettingsManager.TutorialGranade)
			{
				TutoStart = true;
			}
		}
		
		// Set ID in all items
		m_myItemsText.text = LanguageManager.GetText (m_MyItemsID);
		
		// Init items
		CreateItemInfos();
		
		// Recorded before hiding so Deactive can return the panel to this spot.
		m_initialPosition = transform.position;
		
		gameObject.SetActive(false);
		
		// The health box may be absent; the health-pack handler checks for null before using it.
		myHealtBar = FindObjectOfType<HealthPlayerBox>();
		
		
		// Hide tuto text
		TutoTextActive(false,string.Empty);
	}


	public void Deactive() 
	{
		transform.position = m_initialPosition;
		gameObject.SetActive(false);
	}
	
	// Create the initial info of the items menu
	public void CreateItemInfos()
	{
		
		Transform items = transform.FindChild("Items");
		
		m_UseString = LanguageManager.GetText(m_UseID);
		
		// First 2 items are health and adrenaline
		for(int i = 0; i < m_ItemsList.Count; i++)
		{
			
			// Only rows 0 and 1 receive a name, quantity and button id; any further rows in the
			// list get just the use text.
			ItemInfoPanel infoPanel = m_ItemsList[i];
			
			
			// The 2 first are Health and Adrenaline
			if(i == 0)
			{
				infoPanel.m_ItemNameText.text = LanguageManager.GetText(m_HealthID);
				infoPanel.m_QuantityText.text = "x " + DataCombatItems.current.m_HealthPacks;
				
				infoPanel.m_colliderbutton.target = this.gameObject;
				// The button id, for example "Item0", is what OnButtonPress receives when the row
				// is pressed.
				infoPanel.m_colliderbutton.id = "Item" +i.ToString();	
				
				//Disable health if not packs
				if(DataCombatItems.current.m_HealthPacks == 0)
					infoPanel.DisabledItem(m_LetterGray,m_ColorButtonGray);
				
			}else if(i == 1)
			{
				infoPanel.m_ItemNameText.text = LanguageManager.GetText(m_AdrenalineID);
				infoPanel.m_QuantityText.text = "x " + DataCombatItems.current.m_AdrenalinePacks;
				
				
				infoPanel.m_colliderbutton.target = this.gameObject;
				infoPanel.m_colliderbutton.id = "Item" + i.ToString();	
				
				// disable Adrenaline if not packs
				if(DataCombatItems.current.m_AdrenalinePacks == 0)
					infoPanel.DisabledItem(m_LetterGray,m_ColorButtonGray);
			}
			

			infoPanel.m_UseText.text = m_UseString;
			
			
		}


		
		// Create the granades //////////////////////////////////////////////////

		
		m_isIndividual = true;
		m_IndividualSprite.color = Color.red;
		m_GroupSprite.color = Color.white;
		
		//Load and create the granades
		int aux = 0;
		for(int i = 0; i < m_GranadeInfosList.Count; i++)
		{
			GameObject granade = m_GranadeInfosList[i].gameObject;
			

			ItemInfoPanel infoPanel = m_GranadeInfosList[i];
			
			// INDIVIDUAL GRANADE INFO
			infoPanel.m_GranadeInfoInd = new ItemInfoPanel.Granade();
			
			// Text keys are 1-based: for row 1, the individual entry reads slot 2 with key
			// m_GranadeID + "3", and the group entry reads slot 3 with key m_GranadeID + "4".
			int iAux = aux + 1;
			infoPanel.m_GranadeInfoInd.m_nameItem = LanguageManager.GetText(m_GranadeID + iAux.ToString());
			infoPanel.m_GranadeInfoInd.m_quantity = DataCombatItems.current.m_granade[aux].m_Granades;
			infoPanel.m_GranadeInfoInd.m_descGranade = LanguageManager.GetText(m_GranadeID + iAux.ToString() + "_description");
			// The combat item type is cast from the slot index, so later code turns it back into
			// an int to index m_granade.
			infoPanel.m_GranadeInfoInd.m_CombatItemsType = (DataCombatItems.CombatItemsType)aux;
			// The attack type comes from the row index, so both entries of a row share the same
			// attack.
			infoPanel.m_GranadeInfoInd.m_GranadeType = ((Grenade.GrenadeAttack)i).ToString();
			
			
			// During the tutorial at least one Individual_Explosive grenade is written into the
			// shared data, so the tutorial throw can always be made.
			if(TutoStart && infoPanel.m_GranadeInfoInd.m_CombatItemsType == DataCombatItems.CombatItemsType.Individual_Explosive)
			{
				if(DataCombatItems.current.m_granade[aux].m_Granades == 0)
				{
					DataCombatItems.current.m_granade[aux].m_Granades = 1;
				}
			}
			
			if(DataCombatItems.current.m_granade[aux].m_Granades == 0)
				infoPanel.m_GranadeInfoInd.m_isActive = false;
			else 
				infoPanel.m_GranadeInfoInd.m_isActive = true;
			
			// Only the individual entry is rendered here, since the panel starts in individual
			// mode.
			infoPanel.ChangeInformationIndividual(m_LetterGray,m_ColorButtonGray,m_UseID);
			
			aux++;
			
			// GROUP GRANADE INFO
			infoPanel.m_GranadeInfoGroup = new ItemInfoPanel.Granade();
			iAux = aux + 1;
			infoPanel.m_GranadeInfoGroup.m_nameItem = LanguageManager.GetText(m_GranadeID + iAux.ToString());
			infoPanel.m_GranadeInfoGroup.m_quantity = DataCombatItems.current.m_granade[aux].m_Granades;
			infoPanel.m_GranadeInfoGroup.m_descGranade = LanguageManager.GetText(m_GranadeID + iAux.ToString() + "_description");
			infoPanel.m_GranadeInfoGroup.m_CombatItemsType = (DataCombatItems.CombatItemsType)aux;
			infoPanel.m_GranadeInfoGroup.m_GranadeType = ((Grenade.GrenadeAttack)i).ToString();
			
			if(DataCombatItems.current.m_granade[aux].m_Granades == 0)
				infoPanel.m_GranadeInfoGroup.m_isActive = false;
			else 
				infoPanel.m_GranadeInfoGroup.m_isActive = true;
			
			aux++;
			
			infoPanel.m_colliderbutton.target = this.gameObject;
			// "Granade" is seven characters, so OnButtonPress reads the row index back with
			// Substring(7): "Granade12" gives 12.
			infoPanel.m_colliderbutton.id = "Granade" + i.ToString();	
			infoPanel.m_colliderbutton.soundId = "bouncinggrenade";
			
			infoPanel.m_UseText.text = m_UseString;
		}
		m_CurrentGranade = 0;
		CurrentGranade.SetActive(true);
	}
	
	/// <summary>
	/// Refreshes the menu each time it opens, because the counts in DataCombatItems.current may
	/// have changed since the last visit.
	/// </summary>
	public void ActiveTakeCover()
	{
		// Items packs
		for(int i = 0; i < 2; i++)
		{

			ItemInfoPanel infoPanel = m_ItemsList[i];
			
			
			// The 2 first are Health and Adrenaline
			if(i == 0)
			{
				infoPanel.m_QuantityText.text = "x " + DataCombatItems.current.m_HealthPacks;
				
				//Disable health if not packs
				if(DataCombatItems.current.m_HealthPacks == 0)
					infoPanel.DisabledItem(m_LetterGray,m_ColorButtonGray);
				
			}else if(i == 1)
			{
				infoPanel.m_QuantityText.text = "x " + DataCombatItems.current.m_AdrenalinePacks;
				
				// disable Adrenaline if not packs
				if(DataCombatItems.current.m_AdrenalinePacks == 0)
					infoPanel.DisabledItem(m_LetterGray,m_ColorButtonGray);
			}
			

			infoPanel.m_UseText.text = LanguageManager.GetText(m_UseID);
			
		}
		
		// Reset Information
		int aux = 0;
		
		for(int i = 0; i < m_GranadeInfosList.Count; i++)
		{
			ItemInfoPanel infoPanel = m_GranadeInfosList[i];
			
			infoPanel.m_GranadeInfoInd.m_quantity = DataCombatItems.current.m_granade[aux].m_Granades;
			
			aux++;
			
			infoPanel.m_GranadeInfoGroup.m_quantity = DataCombatItems.current.m_granade[aux].m_Granades;
			
		aux++;
			
		}
		
		//Set Information
		for(int i = 0; i < m_GranadeInfosList.Count; i++)
		{
			ItemInfoPanel infoPanel = m_GranadeInfosList[i];
			
			// Re-renders every row in whichever mode was last selected, so reopening keeps the
			// player's Individual/Group choice.
			if(m_isIndividual)
			{	
				infoPanel.ChangeInformationIndividual(m_LetterGray,m_ColorButtonGray,m_UseString);
			}else
			{
				infoPanel.ChangeInformationGroup(m_LetterGray,m_ColorButtonGray,m_UseString);
			}
			
		}
		
		m_CurrentGranade = 0;
		CurrentGranade.SetActive(true);
		
		if(TutoStart)
		{
			// First part of tuto, the player view health explanation
			if(TutoPartOf == 0)
			{
				// Step 0 locks the grenade rows and highlights the health row; NextTuto unlocks
				// them again at step 2.
				foreach(ItemInfoPanel go in m_GranadeInfosList)
				{
					go.collider.enabled = false;
				}
				m_ItemsList[0].Augment(true);
				TutoTextActive(true,TutoTextHealthExplanation);
			}else if(TutoPartOf == 2)
			{
				m_ItemsList[0].Augment(false);
				m_ItemsList[1].Augment(false);



				// DESACTIVE INFOTUTO
				TutoTextActive(false,string.Empty);
				AugmentGroup(false);
				AugmentIndividual(false);

				// Clearing the global flag stops Start from turning the tutorial on again later.
				GameSettingsManager.TutorialGranade = false;
				
				TutoStart = false;
			}
		}
	}

	
	/// <summary>
	/// Receives the ids written onto the row buttons and the Individual/Group controls; ids that
	/// match no branch do nothing.
	/// </summary>
	void OnButtonPress(string id)
	{
		if(id == "Individual")
		{
			if(TutoStart)
				return;
			
			// Switching mode scrolls the list back to its start and redraws every row from the
			// entry for the new mode.
			m_UIScrollView.ResetPosition();
			m_isIndividual = true;
			m_IndividualSprite.color = Color.red;
			m_GroupSprite.color = Color.white;
			//Set Information
			for(int i = 0; i < m_GranadeInfosList.Count; i++)
			{
				ItemInfoPanel infoPanel = m_GranadeInfosList[i];
				
				infoPanel.ChangeInformationIndividual(m_LetterGray,m_ColorButtonGray,m_UseString);
				
				
			}
		}else if(id == "Group")
		{
			if(TutoStart)
				return;
			
			m_UIScrollView.ResetPosition();
			m_isIndividual = false;
			m_GroupSprite.color = Color.red;
			m_IndividualSprite.color = Color.white;
			
			//CHange info
			for(int i = 0; i < m_GranadeInfosList.Count; i++)
			{
				ItemInfoPanel infoPanel = m_GranadeInfosList[i];

				infoPanel.ChangeInformationGroup(m_LetterGray,m_ColorButtonGray,m_UseString);
				
				
			}
		}else if(id == "Item0")
		{
		
			if(TutoStart)
				return;
			
			if(DataCombatItems.current.m_HealthPacks > 0)
			{
				// When the battle actor is the player and already at full health, the press
				// returns before a pack is consumed.
				if((GameManager.s_current.m_BattleActions.m_player.IsPlayer)){
					if(Player.CurrentHealth >= Player.GetMaxHealth){
						return;
					}
				}
				// UseHealthPacks(1) returns the amount to heal, which is added straight onto the
				// actor's Health.
				GameManager.s_current.m_BattleActions.m_player.Health += DataCombatItems.current.UseHealthPacks(1);
				m_stamina.SetHealthAnimationPoints();

				m_ItemsList[0].m_QuantityText.text = "x " + DataCombatItems.current.m_HealthPacks;
				
				m_stamina.ResetPoints();
				
				//Disable health if not packs
				if(DataCombatItems.current.m_HealthPacks == 0)
					m_ItemsList[0].DisabledItem(m_LetterGray,m_ColorButtonGray);
				
				// The health box was looked up in Start and may be missing.
				if(myHealtBar != null)
				myHealtBar.SetStartingHealth(Player.CurrentHealth);
			}else
			{
			}
		
		
			
		}else if(id == "Item1")
		{
		
			if(TutoStart)
				return;
			
			if(DataCombatItems.current.m_AdrenalinePacks > 0)
			{
				// The adrenaline amount goes through AddPointsStamina, which clamps energy at the
				// captured maximum.
				m_stamina.AddPointsStamina( DataCombatItems.current.UseAdrenalinePacks( 1 ) );

				m_ItemsList[1].m_QuantityText.text = "x " + DataCombatItems.current.m_AdrenalinePacks;
				
				m_stamina.ResetPoints();
				
				// disable Adrenaline if not packs
				if(DataCombatItems.current.m_AdrenalinePacks == 0)
					m_ItemsList[1].DisabledItem(m_LetterGray,m_ColorButtonGray);
			}else
			{
			}
						
		}else if(id.StartsWith("Granade"))
		{
			int index = int.Parse(id.Substring(7));	
			
			int typeAux = 0;
			
			
			ItemInfoPanel infoPanel = m_GranadeInfosList[index];
			
			
			// During the tutorial only a row whose individual entry is Individual_Explosive
			// responds; the mode controls are locked then, so the panel stays in individual mode.
			if(TutoStart)
			{
				if(infoPanel.m_GranadeInfoInd.m_CombatItemsType != DataCombatItems.CombatItemsType.Individual_Explosive)
					return;
				
			}
				
			if(m_isIndividual)
			{	
				// typeAux becomes the m_granade slot index of the entry for the current mode, for
				// example 3 for row 1 in group mode.
				typeAux = (int)infoPanel.m_GranadeInfoInd.m_CombatItemsType;
			}else
			{
				typeAux = (int)infoPanel.m_GranadeInfoGroup.m_CombatItemsType;
			}
			
			
			if(DataCombatItems.current.m_granade[typeAux].m_Granades > 0)
			{

				PanelsManager.s_grenadeType = m_isIndividual ? m_GranadeInfosList[index].m_GranadeInfoInd.m_GranadeType : m_GranadeInfosList[index].m_GranadeInfoGroup.m_GranadeType;
				DataCombatItems.current.SaveSettings();

				// An individual grenade opens the enemy chooser with the slot index; a group
				// grenade fires the "Distraction" event and updates the row at once with the value
				// RemoveGrenade returns.
				if(m_isIndividual)
				{
					PanelsManager.s_grenadeRange = Grenade.GrenadeRange.Individual.ToString();
	                m_ChooseEnemyPanel.gameObject.SetActive(true);
	                m_ChooseEnemyPanel.m_indexGranade = typeAux;
	                m_ChooseEnemyPanel.CreateAndShowEnemiesInfo();
				}
				else
	            {
					PanelsManager.s_grenadeRange = Grenade.GrenadeRange.Environment.ToString();
	                GameManager.s_current.ProcessEvent("Distraction");
					m_GranadeInfosList[index].SetInfomation(m_isIndividual,DataCombatItems.current.RemoveGrenade(DataCombatItems.current.m_granade[typeAux].type,1),m_LetterGray,m_ColorButtonGray);
	            }
				// The panel hides after any throw that had stock, in either mode.
				gameObject.SetActive(false);
			}else
			{
			}
		}
	}
}
