using UnityEngine;
using System.Collections;
using System.Diagnostics;
using UnityEngine.UI;

//Represent the game itself, manages the battle and the events of each state of the battle
public class GameManager : MonoBehaviour
{
	public static GameManager s_current;
    public StateNodeManager m_stateNodeManager;
    public PanelsManager m_panelsManager;
	public HitMessages m_HitMessagesManager;
	public Stamina m_HealthPlayerHUD;
	[HideInInspector]
	public BattleActions m_BattleActions;
    public bool m_battleStarted;
    private bool m_isVictory;
    public string m_currState;
    public float lastVolume;
    public GameObject enemiesTalkAudioSrcEffect;
	public GameObject ambientAudioBattle { get; set; }

    private string m_nextEventName = string.Empty;

    /// <summary>
    /// When the event is called all the processEvent of this class calls. the processevent 
    /// is to know if the gameobject can using or not that event
    /// </summary>
	public delegate void GameProcessEventDelegate(string nameEvent);
    public static event GameProcessEventDelegate OnProcessEvent;

    public string GetCurrentState
    {
        get { return m_stateNodeManager.Current.Name; }
    }

    public string NextEventName
    {
        get { return m_nextEventName; }
        set { m_nextEventName = value; }
    }
   

    private void Awake()
    {
		
        s_current = this;
		FightManager.NewFight();
		m_BattleActions = gameObject.GetComponent<BattleActions>();
		m_BattleActions.Init();
   
        enemiesTalkAudioSrcEffect = AudioManager.GetInstance().PlayAudioFX("enemy_speak");

        m_stateNodeManager = StateNodeManager.CreateTree();
        m_stateNodeManager.AddListener(gameObject);

        m_panelsManager = GetComponent<PanelsManager>();

		m_HealthPlayerHUD = GameObject.Find("Stamina").GetComponent<Stamina>();
        OnProcessEvent += ProcessEvent;
		PlayerLevelManager.LoadData();
    }

    private void OnDestroy()
    {
        OnProcessEvent -= ProcessEvent;
    }
    
    IEnumerator Start()
    {
        // Yielding a plain number waits one frame; the value 5 does not make the wait longer.
        yield return 5;

        int mission = LoadScene.m_Confrotation.Mission.m_nMissionNumber;
        int confrontation = LoadScene.m_Confrotation.m_nID;
        string scene = LoadScene.m_Confrotation.m_strEnvironment;

        // Arrive() runs only when the battle starts in some other state, since starting in
        // Action_Arrive covers it.
        if (LoadScene.m_Confrotation.m_strInitialState != "Action_Arrive")
        {
            m_BattleActions.Arrive();
        }
        
        // Entering the first node triggers OnEnterState, so m_BattleActions must already be set up
        // by Awake.
        m_stateNodeManager.SetInitialNode(LoadScene.m_Confrotation.m_strInitialState);
    }

	/// <summary>
	/// In the moment that the event is activated. When it is activated all the gameobjects that can listen the events and 
	/// they have methods with the same name. The game object excecutes that method
	/// </summary>
    /// <param name="nameEvent"></param>
    public static void ProcessMessageEvent(string nameEvent)
    {
        if (OnProcessEvent != null)
        {
            //we called delegate only if exist something in it
            OnProcessEvent.Invoke(nameEvent);
        }
    }

    /// <summary>
    /// Toma el evento enviado por un GameObject y lo pasa a el ArbolDeEstados a traves del idEvento
    /// </summary>
    /// <param name="nameEvent">Nombre del evento</param>
    public void ProcessEvent(string nameEvent)
    {

        if (m_stateNodeManager.ProcessEvent(nameEvent))
        {
			
        }

    }

    public void AddLinkAndGo(string sEvent, string destination)
    {
        // The link is added to the current node and stays there, so later visits to that state can
        // also follow this event.
        m_stateNodeManager[GetCurrentState].Link(sEvent, m_stateNodeManager[destination]);
        m_stateNodeManager.ProcessEvent(sEvent);
    }

    /// <summary>
    /// Method that is called when a zone is exited
    /// </summary>
    IEnumerator OnExitState(string stateName)
    {
        // Health is shown rounded up, so 7.2 is shown as 8.
        m_HealthPlayerHUD.SetHealthPoints((int)System.Math.Ceiling(Player.CurrentHealth));
        switch (stateName)
        {
            case "Action_Arrive":

                // The attention sound plays only before the battle has started and when the next
                // state is not a stealth one.
                if (!m_battleStarted && !m_stateNodeManager.NextState.Contains("Stealth"))
                {
                    if (enemiesTalkAudioSrcEffect != null)
                    {
                        enemiesTalkAudioSrcEffect.audio.Stop();
                    }

                    AudioManager.GetInstance().PlayAudioFX("nolan_attention");
                }
                break;
            case "Action_Atention":
                break;
            case "Action_Attack":
                break;
            case "Action_Counter_Attack":
                break;
            case "Action_Defend":
                break;
            case "Action_Distraction":
                break;
            case "Action_Distraction_Attack":
                break;
            case "Action_Stealth_Attack":
                m_BattleActions.isStealth = true;
                break;
            case "Action_Take_Cover":
                break;
            case "Anim_Defend":
                m_BattleActions.m_player.ProcessState("Return");
                break;
            case "Anim_Second_Defend":
				// The turn count goes up only when leaving the second defence animation, not the
				// first.
				FightManager.Instance.Turns++;
                m_BattleActions.m_player.ProcessState("Return");
                break;
            case "Anim_Firts_Counter_Attack":
                break;
            case "Anim_Distraction":
                break;
            case "Anim_Distraction_Attack":
                break;
            case "Anim_Distraction_Group_Attack":
                break;
            case "Anim_Group_Attack":
                break;
            case "Anim_Normal_Attack":
                break;
            case "Anim_Run":
                break;
            case "Anim_Stealth_Attack":
                break;
            case "Anim_Victory":
                break;
            case "Anim_Defeat":
                break;
        }
        yield return null;
    }

    /// <summary>
    /// Method that is called when a zone is entered
    /// </summary>
    /// <returns></returns>
    IEnumerator OnEnterState(string stateName)
    {
        m_currState = stateName;

        // Defence states skip the panel change here because it happens below, only after the
        // energy check passes. Exit and the counter-attack action states never change panels on
        // entry.
        if(PageWillTurn(stateName))
        {
            yield return StartCoroutine(m_panelsManager.ChangeState(stateName));
        }

        switch (stateName)
        {
            case "Action_Arrive":
                break;

            case "Action_Atention":
			
	            // This runs once per battle, so Confrontations counts battles and not attention
	            // states.
	            if(!m_battleStarted)
	            { 
                    m_BattleActions.m_enemiesManager.EnemyIndicator.SetSelectedIndicator(m_BattleActions.m_enemy.transform);
		            RecordsManager.Confrontations++;
		            m_battleStarted = true;
	            }
				
	
                // A hidden player gets the attention state once, then again after 1.5 seconds; a
                // visible player gets it only once.
                if (m_BattleActions.m_player.CurrentState == NVAgentBehaviour.AgentState.Hidden)
                {
                    m_BattleActions.m_player.ProcessState("Action_Atention");
                    yield return new WaitForSeconds(1.5f);
                }

                m_BattleActions.m_player.ProcessState("Action_Atention");
                m_BattleActions.m_enemiesManager.EnemiesProcessEvent("Action_Atention");
                if (enemiesTalkAudioSrcEffect != null)
                {
                    enemiesTalkAudioSrcEffect.audio.Stop();
                }
                break;

		    case "Action_Attack":
                
			    m_BattleActions.m_player.ProcessState("Action_Attack");		// dono (dar el aviso de que va a atacar)
			    m_BattleActions.m_enemiesManager.EnemiesProcessEvent("Action_Attack");		// enemigo (dar el aviso de que se va a quedar)
			    break;
		
		    case "Action_Counter_Attack":
            case "Action_Second_Counter_Attack":
			    break;
		    
            case "Action_Defend":

                // Only the basic defence cost is checked, whatever defence is chosen later. If
                // energy falls short, no panel changes, the defence type is cleared and "Go" is
                // raised so the battle moves on without defending.
                if (CustomItem.EnergyConsumptionDefend(ChooseDefencePanel.DefenceType.Basic) <= m_panelsManager.m_CurrentEnergy)
                {
                    yield return StartCoroutine(m_panelsManager.ChangeState(stateName));
				    m_BattleActions.m_enemy.ProcessState("Action_Defend");
				    
                }
                else
                {
                    PanelsManager.s_defenceType = ChooseDefencePanel.DefenceType.None;
                    // This runs every subscriber, including this class's ProcessEvent added in
                    // Awake, so the tree can leave this state before this coroutine finishes.
                    OnProcessEvent("Go");
                }
				break;
		    
            case "Action_Second_Defend":
			    
                if (CustomItem.EnergyConsumptionDefend(ChooseDefencePanel.DefenceType.Basic) <= m_panelsManager.m_CurrentEnergy)
                {
                    yield return StartCoroutine(m_panelsManager.ChangeState(stateName));
				    m_BattleActions.m_player.ProcessState("Action_Atention");
				    m_BattleActions.m_enemy.ProcessState("Action_Defend");
				}
                else
                { 
				   PanelsManager.s_defenceType = ChooseDefencePanel.DefenceType.None;
				    OnProcessEvent("Go");
				    
				}
			    break;
		
		    case "Action_Distraction":
			    break;
		    case "Action_Distraction_Attack":
			    break;
		    case "Action_Stealth_Attack":
			    break;
		    case "Action_Take_Cover":
			    break;

            case "Anim_Distraction":
                m_BattleActions.m_player.ProcessState("Anim_Distraction");
                break;

            case "Anim_Distraction_Attack":
                m_BattleActions.m_player.ProcessState("Anim_Distraction");
                break;

            case "Anim_Group_Attack":
                break;

            case "Anim_Distraction_Group_Attack":
                break;

            case "Anim_Normal_Attack":
                 m_BattleActions.m_player.ProcessState("Anim_Normal_Attack");
                break;

            case "Anim_Firts_Counter_Attack":
				// Only the first counter clears goingToCounter; the second counter leaves it as it
				// is.
				m_BattleActions.isCounter = true;
				m_BattleActions.goingToCounter = false;
				m_BattleActions.m_player.ProcessState("CounterAttack");
                break;

            case "Anim_Second_Counter_Attack":
				m_BattleActions.isCounter = true;
				m_BattleActions.m_player.ProcessState("CounterAttack");
                break;

            case "Anim_Defend":
                m_BattleActions.m_enemy.ProcessState("Attack"); 	// El enemigo pasa a ataque
                break;

            case "Anim_Second_Defend":
				// A new attacker is chosen only when the current enemy has no hits left and no
				// enemy has died; otherwise the same enemy attacks again.
				if(m_BattleActions.m_enemiesManager.CurrentEnemyAttackHitNumber <= 0 && !m_BattleActions.m_enemiesManager.m_bEnemyDied)
					m_BattleActions.m_enemiesManager.SelectNextEnemyAttacker();
				m_BattleActions.m_enemy.ProcessState("Attack");
                break;

            case "Anim_Run":

                if (ambientAudioBattle != null)
                {
                    ambientAudioBattle.audio.Stop();
                }

                if (enemiesTalkAudioSrcEffect != null)
                {
                    enemiesTalkAudioSrcEffect.audio.Stop();
                }
                m_BattleActions.m_player.ProcessState("Run");
                // m_isVictory is read at Exit to choose the next scene, so running away counts the
                // same as a defeat.
                m_isVictory = false;
                break;

            case "Anim_Stealth_Attack":
                m_BattleActions.isStealth = true;
                m_BattleActions.m_player.ProcessState("StealthAttack");
                m_BattleActions.m_enemiesManager.EnemiesProcessEvent(StateEvent.REVEALING);
                break;

	        case "Anim_Defeat":

                if (ambientAudioBattle != null)
                {
                    ambientAudioBattle.audio.Stop();
                }

                m_BattleActions.m_player.ProcessState("DefeatExit");
			    // The second argument is false on defeat and true on victory.
			    CombatResolutions.LoseStamina(FightManager.Instance.StaminaLoss, false);
			    CombatResolutions.DefeatBonus(FightManager.Instance.EnemiesDefeated);
                m_isVictory = false;
                InfoEndPanel _infoEndPanelD = m_panelsManager.m_FinalInfoBox.GetComponent<InfoEndPanel>();
                // A defeat always shows a reward of 0, while a victory shows the confrontation's
                // m_iReward.
                _infoEndPanelD.Init(0);
                AudioManager.GetInstance().StopBackgroundSong(true);
                AudioManager.GetInstance().PlayAudioFX("defeat");
                
                break;

            case "Anim_Victory":

                if (ambientAudioBattle != null)
                {
                    ambientAudioBattle.audio.Stop();
                }
               
				CombatResolutions.LoseStamina(FightManager.Instance.StaminaLoss, true);
				// The bonus uses health at the start and at the end of the battle, attack turns
				// cut to a whole number, and enemies defeated.
				CombatResolutions.VictoryBonus(m_BattleActions.initialHealth, m_BattleActions.m_player.Health, (int)FightManager.Instance.AttackTurns, FightManager.Instance.EnemiesDefeated);

			    InfoEndPanel _infoEndPanelV = m_panelsManager.m_FinalInfoBox.GetComponent<InfoEndPanel>();
				_infoEndPanelV.Init(LoadScene.m_Confrotation.m_iReward);
				
				m_isVictory = true;
                
                AudioManager.GetInstance().StopBackgroundSong(true);
				AudioManager.GetInstance().PlayAudioFX("victory");
				
                break;

            case "Exit":
				UnityEngine.Debug.LogWarning("EXIT");
                m_BattleActions.DestroyObjects();
                GameObject.Find("LoadScene").GetComponent<LoadScene>().ChangeNextScene(m_isVictory);
                break;
        }

        // Runs after every state entered, including Exit, so the state text and button enabling
        // also happen after the scene change is requested.
        CombatResolutions.SetStateTextType(m_BattleActions.m_enemy, m_BattleActions.m_enemiesManager.m_activeEnemies.Count);

        m_panelsManager.EnableButtons();
        yield return null;
    }

    /// <summary>
    /// Cambiar a true y dejarlo asi hasta que se active algun evento que cancele la pose
    /// </summary>
    /// <param name="stateName"></param>
    public bool IsPose(string stateName)
    {
        // These states hold their pose until some other event ends it.
        return stateName.Equals("Anim_Victory") || stateName.Equals("Anim_Defeat") || stateName.Equals("Anim_Run");
    }

    /// <summary>
    /// Se usa para cuando se entra a un estado y debemos de esperar a que el personaje que realiza la accion termine de realizarla
    /// </summary>
    /// <param name="stateName"></param>
    public bool ShouldWaitForPose(string stateName)
    {
        // This is the same as IsPose plus Action_Take_Cover, which also waits for the action to
        // finish.
        return stateName.Equals("Anim_Victory") || stateName.Equals("Anim_Run") || stateName.Equals("Anim_Defeat") || stateName.Equals("Action_Take_Cover");
    }

    /// <summary>
    /// Remainaing from previous versions.
    /// </summary>
    public bool EnemyIsFar() //Check if the Enemy is so far to plays atention, and gives guns to player
    {
        if (m_BattleActions.m_player.EnemyTransform == null) return false;
        // Squared distances are compared so no square root is needed; 3.2399998 is about 1.8
        // squared, so this is true past roughly 1.8 units.
        return ((m_BattleActions.m_player.transform.position - m_BattleActions.m_player.EnemyTransform.position).sqrMagnitude > 3.2399998f);
    }
    
    /// <summary>
    /// Tells whether the state is one of the attack or defence animations.
    /// </summary>
    /// <param name="stateName"></param>
    public bool IsAttack(string stateName)
    {
        return stateName.Equals("Anim_Normal_Attack") || stateName.Equals("Anim_Defend") ||
            stateName.Equals("Anim_Firts_Counter_Attack") || stateName.Equals("Anim_Second_Defend")
            || stateName.Equals("Anim_Second_Counter_Attack") || stateName.Equals("Anim_Stealth_Attack") || stateName.Equals("Action_Stealth_Attack");
    }

    private bool PageWillTurn(string stateName)
    {
        return stateName != "Exit" && stateName != "Action_Defend" && stateName != "Action_Second_Defend" && stateName != "Action_Counter_Attack" && stateName != "Action_Second_Counter_Attack";
    }

    IEnumerator EnemySawMe()
    {
        //Waits for some time related to the information that both characther now about the stealth.
        //uses a simple rule, sigilo_player - sigilo_enemy. These measures are static, but it can be changed to a different value.
        int sigilo_player = 5;
        int sigilo_enemy = 4;
        // With the fixed values, 5 - 4 gives a 1 second wait; a negative result becomes 0.
        int time = sigilo_player - sigilo_enemy;
        time = time < 0 ? 0 : time;
        yield return new WaitForSeconds(time);
    }

}
