/*
 * Runs one fighting character, either the player or an enemy, as a state graph loaded from
 * "Player" or "Enemy" data. Init must run first: it builds the table from state names to
 * AgentState values, creates the graph, and registers the initial state's component. LoadStates
 * then registers every other state component whose type name matches an AgentState name, and
 * OnEnterState/OnExitState switch those components on and off and record CurrentState. Damage goes
 * through the Health setter and then ApplyTotalDamage, which handles death. A repeating check
 * watches attack states and sends the battle back to enemy selection if an attack phase stays
 * unchanged for four seconds.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using EM;

[System.Serializable]
public class NVCharacterBehaviour : NVAgentBehaviour
{
    #region PROPERTIES

    /// <summary>
    /// Start value of the fade in FadeOut; it drops by Time.deltaTime each frame, so "_Fade" goes
    /// from 1 to 0 over about one second.
    /// </summary>
    public const float   fadeTimer = 1f;
    /// <summary>
    /// Set by GetHitType: 2 for two of the punch variants, otherwise 1.
    /// </summary>
    public new int NumberOfHits { get; set; }
    public float RageFactor { get; set; }
    public bool IsFirstAttack { get; set; }
    public bool WasHidden { get; set; }
    public GameEnemy GameEnemy { get; set; }
    public GamePlayer GamePlayer { get; set; }
    public ChooseDefencePanel.DefenceType HitAbsorbAnimation { get; set; }
    #endregion

    #region METHODS

    #region PUBLIC
    /// <summary>
    /// True while weapon keys are still queued; SetNextAttack takes them from the front.
    /// </summary>
    public bool HasMoreAttacks { get { return m_attackActions.Count > 0; } }
    /// <summary>
    /// Keys into m_weapons; Init replaces this with an empty list.
    /// </summary>
    public List<string>                        m_attackActions;
	/// <summary>
	/// Queue read front-first by GetNextDefense.
	/// </summary>
	public List<ChooseDefencePanel.DefenceType> m_defenseActions;
    public GrenadeManager						m_grenadeManager;
    public Grenade                              m_grenade;
    /// <summary>
    /// SetAttackPosition and SetStealthAttackPosition both set this to minStopDist before using it
    /// as the agent's stopping distance.
    /// </summary>
    public float m_stopDistance;

    [HideInInspector]
    public AnimationEffects                     m_animationEffects;

    public CharacterGameCamera m_gameCamera;

	/// <summary>
	/// Keys are state names that also match AgentState names. Init adds the initial state and
	/// LoadStates adds the rest. OnEnterState and OnExitState index it directly, so a state with no
	/// registered component throws KeyNotFoundException there.
	/// </summary>
	public Dictionary<string, INVState>         StateLookup;
    public List<string> m_selectedWeapons;
    /// <summary>
    /// ChangeWeapon indexes this directly with keys from m_attackActions, so an unknown key throws.
    /// </summary>
    public Dictionary<string, Weapon> m_weapons;
    public Transform m_runPosition;

    public int hideSide;
    public Transform            hidePlace;
    public byte                 m_missCounter;
    /// <summary>
    /// Amount that UpdateHealth takes from Health and adds to m_AccumulatedDamage.
    /// </summary>
    public float                m_DamageToTake;
    public float                m_AccumulatedDamage;

    /// <summary>
    /// Gets or sets the health.
    /// </summary>
    /// <value>
    /// The health.
    /// </value>
    public float m_health;
    /// <summary>
    /// SetHitType changes this only for critical or counter hits; otherwise it keeps its earlier
    /// value.
    /// </summary>
    public HitMessages.HitType hitType;

    private StateNodeManager stateNodeManager;
    /// <summary>
    /// Cough adds to this while the character is already coughing and resets it otherwise.
    /// </summary>
    public float coughTimer;
    /// <summary>
    /// Maps state names coming back from the graph to AgentState values for OnEnterState.
    /// </summary>
    private Dictionary<string, AgentState> statesEnums;
    /// <summary>
    /// This flag and isPlayerAttacking record which attack phase UpdateBugOfEvil is timing. When
    /// both are false, no check is pending from this tracking.
    /// </summary>
    private bool isPlayerRunningToAttack;
    private bool isPlayerAttacking;

    /// <summary>
    /// Gets or sets the current health.
    /// </summary>
    /// <value>
    /// The current health.
    /// </value>
    public float Health
    {
        get
        {
            return m_health;
        }
        set
        {
            // Any value at or below zero is stored as -0.1, so the death check below and the
            // m_health < 0 test in ApplyTotalDamage agree. For example, setting 0 stores -0.1 and
            // plays "Death".
            m_health = value <=0 ? -0.1f:value; // safe way

            if (m_health <= -0.1f)
            {
                Animator.Play("Death");
            }
            // The cap is applied after the death check, and the result is written back to
            // Player.CurrentHealth. With a max of 100, setting 120 stores 100.
            if (IsPlayer)
            {
                // max capped is the max amount of energy the player has
                if (m_health > Player.GetMaxHealth)
                    m_health = Player.GetMaxHealth;

                Player.CurrentHealth = m_health;
            }

            // Runs on every assignment, including the one that kills the character.
            UpdateHealthBar();
        }
    }

    /// <summary>
    /// Applies the total damage.
    /// Returns false while the character is still alive
    /// </summary>
    /// <returns>True if the character is dead</returns>
    public bool ApplyTotalDamage()
    {
        // Because of the Health setter, this is true for any health set at or below zero. The tag,
        // the disabled agent and the "Died" event come first. Enemies then leave the active list
        // at once and fade; the player waits for the game-over event.
        if (m_health < 0f)
        {
            tag = "Dead";
            Agent.enabled = false;
            ProcessState("Died");

            if (!IsPlayer)
            {
                GameManager.s_current.m_BattleActions.m_enemiesManager.m_activeEnemies.Remove(this);
                this.SendMessage("FadeOut");
            }
            else
            {
                this.SendMessage("WaitForPlayerToDie");
            }
            
            return true;
        }
        return false;
    }
   
    private new void OnDisable()
    {}

    /// <summary>
    /// Gets or sets the initial health.
    /// </summary>
    /// <value>
    /// The initial health.
    /// </value>
    public float InitialHealth { get; set; }

    /// <summary>
    /// calculates the health percentage.
    /// </summary>
    /// <returns>health * 100 / initial health</returns>
    public float HealthPercentage()
    {
        // Example: 30 of 120 gives 25. After death this is slightly negative, and an InitialHealth
        // of zero gives Infinity or NaN because this is float division.
        return m_health * 100f / InitialHealth;
    }

    /// <summary>
    /// Must run before ProcessState, OnEnterState or OnExitState, since they use stateNodeManager
    /// and StateLookup, which are created here. The player branch is chosen by the object's name,
    /// not by IsPlayer.
    /// </summary>
    public new void Init()
    {
		base.Init();

        //default
        statesEnums = new Dictionary<string, AgentState>
                          {
                              {"Attention", AgentState.Attention},
                              {"Arriving", AgentState.Arriving},
                              {"Attack", AgentState.Attack},
                              {"AttackResponse", AgentState.AttackResponse},
                              {"Cough", AgentState.Cough},
                              {"Counter", AgentState.Counter},
                              {"Dead", AgentState.Dead},
                              {"Defeat", AgentState.Defeat},
                              {"Distraction", AgentState.Distraction},
                              {"Defense", AgentState.Defense},
                              {"Formation", AgentState.Formation},
                              {"Hidden", AgentState.Hidden},
                              {"Joining", AgentState.Joining},
                              {"Pose", AgentState.Pose},
                              {"Run", AgentState.Run},
                              {"Revealing", AgentState.Revealing},
                              {"Stealth", AgentState.Stealth},
                              {"ThrowingGrenade", AgentState.ThrowingGrenade},
                              {"Victory", AgentState.Victory},
                              {"Watch", AgentState.Watch},
                              {"ExplosionDamage", AgentState.ExplosionDamage},
                              {"ExplosionToxic", AgentState.ExplosionToxic}
                          };

		// The graph data file is chosen by IsPlayer, so the two sides can have different states
		// and transitions.
		stateNodeManager = CreateStatesTree();
        stateNodeManager.AddListener(gameObject);

        // Only the initial state is registered and configured here. The string GetComponent needs
        // a component whose type name matches the node name; if none exists, the cast gives null
        // and ConfigureState throws.
        StateLookup = new Dictionary<string, INVState>
                          {
                              {stateNodeManager.InitialNode, GetComponent(stateNodeManager.InitialNode) as INVState}
                          };
        StateLookup[stateNodeManager.InitialNode].ConfigureState(this);

        m_attackActions = new List<string>();
        m_defenseActions = new List<ChooseDefencePanel.DefenceType>();

        // Adds a new camera component on every Init call.
        m_gameCamera = gameObject.AddComponent<CharacterGameCamera>();
        if (name.Equals("Player"))
        {
            // The player starts the battle with the stored current health, so HealthPercentage
            // measures against health at battle start, not at maximum.
            InitialHealth = m_health = Player.CurrentHealth;

            m_grenadeManager = GetComponent<GrenadeManager>() ?? gameObject.AddComponent<GrenadeManager>();
			m_grenadeManager.Init(this);

            // These scene objects must exist by these names; GameObject.Find returns null
            // otherwise, and .transform then throws.
            m_runPosition = GameObject.Find("_RUN_POS").transform;
            hidePlace = GameObject.Find("HidePlace").transform;
            hideSide = hidePlace.GetComponent<HidePlace>().HideSide;

			GamePlayer = GetComponent<GamePlayer>();

            stateNodeManager.SetInitialNode(stateNodeManager.InitialNode);
        }
        else
        {
			GameEnemy = GetComponent<GameEnemy>();
            // Enemies take their start health from GameEnemy, start with a rage factor of 1, and
            // start in Pose.
            InitialHealth = m_health = GameEnemy.Health;
            RageFactor = 1f;
			CurrentState = AgentState.Pose;

            stateNodeManager.SetInitialNode(stateNodeManager.InitialNode);
        }

        // LoadStates has no yield before its loop ends, so every state is registered before
        // StartCoroutine returns, all within Init.
        StartCoroutine(LoadStates());
        HitAbsorbAnimation = ChooseDefencePanel.DefenceType.Defense_Fail;
    }

    /// <summary>
    /// Sends a named event to the graph, for example "Died" or "Cough".
    /// </summary>
    public void ProcessState(string nameEvent)
    {
        stateNodeManager.ProcessEvent(nameEvent);
    }

    /// <summary>
    /// Turns off the component of the state being left.
    /// </summary>
    public new void OnExitState(string stateName)
    {
        ((Behaviour)StateLookup[stateName]).enabled = false;
    }

    /// <summary>
    /// The component is enabled before SetState starts it, and CurrentState is updated last.
    /// </summary>
    public new void OnEnterState(string stateName)
    {
        ((Behaviour)StateLookup[stateName]).enabled = true;

        SetState(INVState.AgentState.Start, StateLookup[stateName]);

        CurrentState = statesEnums[stateName];
    }

    IEnumerator LoadStates()
    {
        // Checks each AgentState name except the initial node. If a name is not yet registered, it
        // looks for a component of that type name, configures it with this character and adds it.
        // Names with no component are skipped and stay out of StateLookup.
        string[] names = System.Enum.GetNames(typeof (AgentState));
        for (int i = 0; i < names.Length; i++)
        {
			if (names[i].Equals(stateNodeManager.InitialNode))
				continue;

            INVState nState;
            if (!StateLookup.TryGetValue(names[i], out nState))
            {
                nState = gameObject.GetComponent(names[i]) as INVState;
                // The cast to UnityEngine.Object makes the check use Unity's null comparison
                // rather than a plain reference test.
                if ((nState as Object) != null)
                {
                    nState.ConfigureState(this);

                    StateLookup[names[i]] = nState;
                }
            }
        }

        yield return null;
    }

    void ConfigureTransitions()
    {
    }

	StateNodeManager CreateStatesTree()
    {
       ConfigureTransitions();

       // Creates a runtime ScriptableObject that LoadFromFile fills in.
       StateNodeManager nodeManager = ScriptableObject.CreateInstance<StateNodeManager>();

       StateNodeManager.LoadFromFile(IsPlayer ? "Player" : "Enemy",nodeManager);

       return nodeManager;
    }

    /// <summary>
    /// Copies only name, formation, id and state fields. Health, weapons and the state tables are
    /// not copied.
    /// </summary>
    public void CopyValues(NVCharacterBehaviour other)
    {
        name = other.name;
        Leading = other.Leading;
        Leader = other.Leader;
        Offset = other.Offset;
        DistMin = other.DistMin;
        OffsetMin = other.OffsetMin;
        OffsetPos = other.OffsetPos;
        Id = other.Id;
        CurrentState = other.CurrentState;
    }

    /// <summary>
    /// Marks an enemy death, plays "Death" and waits three seconds. It then lowers "_Fade" each
    /// frame on the body materials and on the hair, plane and weapon materials. Finally it removes
    /// this enemy from the manager, picks the next attacker and destroys the object.
    /// </summary>
    public IEnumerator FadeOut()
    {
        GameManager.s_current.m_BattleActions.m_enemiesManager.m_bEnemyDied = true;
        Animator.Play("Death");
        yield return new WaitForSeconds(3f);
        Material[] mats = GetComponentInChildren<SkinnedMeshRenderer>().materials;
        // On null the coroutine ends here, before the removal and Destroy below.
        if (mats == null)
        {
            yield break;
        }
        // At 60 frames per second the loop runs about 60 times before t reaches zero.
        float t = fadeTimer;
        while (t > 0f)
        {
            foreach (Material material in mats)
            {
                material.SetFloat("_Fade", t);
                if (GameEnemy.HairMaterial!=null)
                {
                    GameEnemy.HairMaterial.SetFloat("_Fade", t);
                }
                GameEnemy.PlaneMaterial.SetFloat("_Fade", t);
                if (GameEnemy.HasWeapon)
                {
                    GameEnemy.InitialWeapon.Material.SetFloat("_Fade", t);
                }
            }
            t -= Time.deltaTime;
            yield return null;
        }
        GameManager.s_current.m_BattleActions.m_enemiesManager.Remove(this);
        GameManager.s_current.m_BattleActions.m_enemiesManager.SelectNextEnemyAttacker();
        Destroy(gameObject);
    }
    public IEnumerator WaitForPlayerToDie()
    {
        // Lets the death animation run before the game-over event is sent.
        yield return new WaitForSeconds(3.5f);
        GameManager.s_current.ProcessEvent("YouAreDead_YES");
    }
    public IEnumerator WaitForAnimationWeigth(string eventName, float weight)
    {
        yield return StartCoroutine(AnimatorManager.WaitForAnimationWeigth(eventName, weight));
    }

    /// <summary>
    /// Example: with 2 seconds left while coughing, Cough(3) makes 5 and sends no new event. In any
    /// other state, the timer is set to 3 and "Cough" is raised.
    /// </summary>
    public void Cough(float time)
    {
        if (CurrentState == AgentState.Cough)
        {
            coughTimer += time;
        }else{
            coughTimer = time; 
            ProcessState("Cough");
        }
    }

    public void GrenadeDamage()
    {
       // Plays the evade-fail clip inside the current weapon's animation set, named
       // "<AnimationType>.<EVADE_FAIL>".
       AnimatorManager.Play(CurrentWeapon.AnimationType + "." + EventNames.EVADE_FAIL);
    }

    /// <summary>
    /// Chooses a point near the opponent for each animation type; unknown types use the nW offset.
    /// </summary>
    public Vector3 CalculatePosition(CustomItem.AnimationType attack)
    {
        switch (attack)
        {
            case CustomItem.AnimationType.nW:
                return FindPoint(-0.1284f, 1.2992f);
            case CustomItem.AnimationType.BS:
                return FindPoint(0.1285f, 1.0647f);
            case CustomItem.AnimationType.SS:
                return FindPoint(-0.1283f, 1.0697f);
            case CustomItem.AnimationType.BL:
                return FindPoint(-0.1284f, 1.0692f);
            case CustomItem.AnimationType.SL:
                return FindPoint(-0.1926f, 1.2697f);
            default:
                return FindPoint(-0.1284f, 1.2992f);
        }
    }

    /// <summary>
    /// Treats (x, 0, z) as local to EnemyTransform, so the point moves and turns with that
    /// transform.
    /// </summary>
    private Vector3 FindPoint(float x, float z)
    {
        return EnemyTransform.TransformPoint(new Vector3(x, 0f, z));
    }

    public float DamageToApply { get; set; }

    /// <summary>
    /// Only the player activates or deactivates weapons, and only the non-physical ones. BS waits
    /// 0.3 s before the animator switches to the state machine named after the animation type.
    /// </summary>
    public IEnumerator ChangeWeapon(string attackWeapon)
    {
        LastWeapon = CurrentWeapon;
        CurrentWeapon = m_weapons[attackWeapon];

        if (IsPlayer)
        {
            if(!LastWeapon.IsPhysicalWeapon())
                LastWeapon.Deactivate();
            if (!CurrentWeapon.IsPhysicalWeapon())
                CurrentWeapon.Activate();
        }
        if (CurrentWeapon.AnimationType == CustomItem.AnimationType.BS)
        {
            yield return new WaitForSeconds(.3f);
        }

        AnimatorManager.SwitchToStateMachine(CurrentWeapon.AnimationType.ToString());
    }

    /// <summary>
    /// Goes through the Health setter, so clamping, the death animation and the bar update all
    /// happen. Death handling itself still needs ApplyTotalDamage.
    /// </summary>
    public void UpdateHealth()
    {	
		Health -= m_DamageToTake;
        m_AccumulatedDamage += m_DamageToTake;
	}

    /// <summary>
    /// The enemy bar is left unchanged while EnemyBehaviour is Hidden or ThrowingGrenade.
    /// </summary>
    void UpdateHealthBar()
    {
        if (IsPlayer)
        {
            GameManager.s_current.m_panelsManager.ChangeHealthPlayer(Health, Animator.speed);
        }
        else
        {
            if (EnemyBehaviour.CurrentState == AgentState.Hidden || EnemyBehaviour.CurrentState == AgentState.ThrowingGrenade)
            {
                return;
            }
            GameManager.s_current.m_panelsManager.ChangeHealthEnemy(Health, Animator.speed);
        }
    }
    /// <summary>
    /// For nW, Random.Range(2, 6) gives 2 to 5. 5 uses the base PUNCH or KICK name, and 2 to 4 add
    /// the number, so punches 2 and 4 count two hits. Other weapon types under nW return null. Any
    /// other animation type counts one hit and returns "&lt;AnimationType&gt;.Attack". Usage
    /// counters only go up for the player.
    /// </summary>
    public string GetHitType()
    {
        if (CurrentWeapon.AnimationType == CustomItem.AnimationType.nW)
        {
            switch (CurrentWeapon.Type)
            {
                case CustomItem.WeaponType.Fist:
                    {
                        int index = UnityEngine.Random.Range(2, 6);
                        string eventName = (index > 4) ? EventNames.PUNCH : (EventNames.PUNCH + index);
                        NumberOfHits = ((index == 4 || index == 2) ? 2 : 1);
                        if (IsPlayer)
                        {
                            FightManager.Instance.UsedPunches++;
                        }
                        return eventName;
                    }
                case CustomItem.WeaponType.Kick:
                    {
                        int index = UnityEngine.Random.Range(2, 6);
                        string eventName = (index > 4) ? EventNames.KICK : (EventNames.KICK + index);
                        NumberOfHits = 1;
                        if (IsPlayer)
                        {
                            FightManager.Instance.UsedKicks++;
                        }
                        return eventName;
                    }
            }
        }
        else
        {
            NumberOfHits = 1;
            if (IsPlayer)
            {
                FightManager.Instance.UsedWeapons[CurrentWeapon.Index]++;
            }
            return CurrentWeapon.AnimationType + ".Attack";
        }
        return null;
    }
    /// <summary>
    /// Critical takes priority over counter; if neither is set, hitType keeps its previous value.
    /// </summary>
    public void SetHitType(ChooseDefencePanel.DefenceType defendActionResult, bool critical, float damage, bool isCounter)
    {
        if (critical)
        {
            hitType = HitMessages.HitType.Critical;
        }
        else if (isCounter)
        {
            hitType = HitMessages.HitType.Counter;
        }
    }
    /// <summary>
    /// Whichever character is closer to the centre gets the walk-back: if this one is farther, the
    /// opponent's WalkBack is returned. It returns null when that character holds an HG weapon.
    /// </summary>
    public System.Func<float, IEnumerator> WalkBackCallback()
    {
        if (this.DistanceFormBZCenter() > EnemyBehaviour.DistanceFormBZCenter())
        {
            //enemy almost in center / shotgun is not affected by this rule
            return EnemyBehaviour.CurrentWeapon.Type != CustomItem.WeaponType.HG ? new System.Func<float,System.Collections.IEnumerator>(EnemyBehaviour.WalkBack) : null;
        }
        else
        {
            //player almost in center / shotgun is not affected by this rule
            return CurrentWeapon.Type != CustomItem.WeaponType.HG ? new System.Func<float,System.Collections.IEnumerator>(WalkBack) : null;
        }
    }

    /// <summary>
    /// The destination is pushed past the attack point by the stop distance along the line from
    /// here, and the agent then stops that far short of it. Example: attack point 4 units away with
    /// a stop distance of 0.5 gives a destination 4.5 units away and a stop at about 4.
    /// </summary>
    public void SetAttackPosition()
    {
        m_stopDistance = minStopDist;
        Vector3 attackPos = CalculatePosition(CurrentWeapon.AnimationType);
        Vector3 dirAttack = attackPos - transform.position;
        Vector3 destinationPos = transform.position + dirAttack.normalized * (dirAttack.magnitude + m_stopDistance);
        Agent.SetDestination(destinationPos);
        Agent.stoppingDistance = m_stopDistance;
    }

    public void SetStealthAttackPosition()
    {
        // Normalising and then multiplying by the magnitude rebuilds the same vector, so the
        // destination is the opponent's position, reached to within minStopDist.
        Vector3 pos = EnemyTransform.position - transform.position;
        Agent.destination = transform.position + pos.normalized * pos.magnitude;
        m_stopDistance = minStopDist;
        Agent.stoppingDistance = m_stopDistance;
    }

    /// <summary>
    /// Takes from the front and returns None when the queue is empty.
    /// </summary>
    public ChooseDefencePanel.DefenceType GetNextDefense()
    {
        if (m_defenseActions.Count > 0)
        {
            ChooseDefencePanel.DefenceType nextDefense = m_defenseActions[0];
            m_defenseActions.Remove(m_defenseActions[0]);
           return nextDefense;
        }
       return ChooseDefencePanel.DefenceType.None;
	}

	/// <summary>
	/// Yielding the nested IEnumerator runs ChangeWeapon to the end, including the 0.3 s BS wait,
	/// before the entry is removed, so HasMoreAttacks stays true during the switch.
	/// </summary>
	public IEnumerator SetNextAttack()
	{
        if (m_attackActions.Count > 0)
        {
            yield return ChangeWeapon(m_attackActions[0]);
            m_attackActions.Remove(m_attackActions[0]);
        }
	}
    void Start()
    {
        // Runs the attack-phase check every 0.1 s, starting 0.1 s after Start.
        InvokeRepeating("UpdateBugOfEvil", 0.1f, 0.1f);
    }

    /// <summary>
    /// Resets the enemy hit count, sends the battle back to enemy selection, and resets and closes
    /// the swipe defense panel.
    /// </summary>
    IEnumerator ChangeToSelectEnemy()
    {
        GameManager.s_current.m_BattleActions.m_enemiesManager.CurrentEnemyAttackHitNumber = 0;
        GameManager.s_current.ProcessEvent("EnemiesAreDead_No"); //Coloca el estado a Wating for Seletect Enemy
        GameManager.s_current.m_panelsManager.m_swipeDefensePanel.ResetCharactersSpeed();
        GameManager.s_current.m_panelsManager.m_swipeDefensePanel.Deactive();
        yield return null;
    }

    /// <summary>
    /// Runs four seconds after an attack phase began unless it was cancelled first. For an enemy,
    /// the reset happens only if the swipe panel was not active in that time; either way WasActive
    /// is cleared for the next window. For the player, it always resets.
    /// </summary>
    public void CheckIfBugofEvil()
    {
        if (!IsPlayer)
        {
            if (!GameManager.s_current.m_panelsManager.m_swipeDefensePanel.WasActive)
            {
                Debug.LogError(name + "-----ESTAS MALDITO!!!!!!!  ->>" + currentState.ToString() + " time " + Time.time);
                GameManager.s_current.m_panelsManager.m_swipeDefensePanel.WasActive = false;
                StartCoroutine(ChangeToSelectEnemy());
            }
            else
            {
                GameManager.s_current.m_panelsManager.m_swipeDefensePanel.WasActive = false;
            }
        }
        else 
        {
            Debug.LogError(name + "-----ESTAS MALDITO!!!!!!!  ->>" + currentState.ToString() + " time " + Time.time);
            StartCoroutine(ChangeToSelectEnemy());
        }
    }
    bool isFirstTime = true;
    /// <summary>
    /// Each change between RunToAttackPosition and DoAttack restarts the four-second timer, but
    /// staying in one phase does not. Example: entering RunToAttackPosition at 10 s runs the check
    /// at 14 s unless DoAttack or another state comes first. Other states with "Attack" in the name
    /// cancel it for the player, and for an enemy only while the swipe panel is active. Any state
    /// without "Attack" cancels it.
    /// </summary>
    void UpdateBugOfEvil()
    {
        if(currentState!=null && currentState.ToString() != "Start")
        {
            if (currentState.ToString().Contains("Attack"))
            {
                if (isPlayerRunningToAttack)
                {
                    if (currentState.ToString() == "DoAttack")
                    {
                        CancelInvoke("CheckIfBugofEvil");
                        isPlayerRunningToAttack = false;
                        isPlayerAttacking = true;
                        Invoke("CheckIfBugofEvil", 4.0f);
                    }
                }
                else if (isPlayerAttacking)
                {
                    if (currentState.ToString() == "RunToAttackPosition")
                    {
                        CancelInvoke("CheckIfBugofEvil");
                        isPlayerRunningToAttack = true;
                        isPlayerAttacking = false;
                        Invoke("CheckIfBugofEvil", 4.0f);
                    }
                }
                else
                {
                    if (currentState.ToString() == "RunToAttackPosition")
                    {
                        CancelInvoke("CheckIfBugofEvil");
                        isPlayerRunningToAttack = true;
                        isPlayerAttacking = false;
                        Invoke("CheckIfBugofEvil", 4.0f);
                    }
                    else if (currentState.ToString() == "DoAttack")
                    {
                        CancelInvoke("CheckIfBugofEvil");
                        isPlayerRunningToAttack = false;
                        isPlayerAttacking = true;
                        Invoke("CheckIfBugofEvil", 4.0f);
                    }
                }

                if (currentState.ToString() != "RunToAttackPosition" && currentState.ToString() != "DoAttack")
                {
                    if (IsPlayer)
                    {
                        if (isPlayerRunningToAttack || isPlayerAttacking)
                        {
                            CancelInvoke("CheckIfBugofEvil");
                            isPlayerRunningToAttack = isPlayerAttacking = false;
                        }
                    }
                    else
                    {
                        if (GameManager.s_current.m_panelsManager.m_swipeDefensePanel.isActive)
                        {
                            CancelInvoke("CheckIfBugofEvil");
                            isPlayerRunningToAttack = isPlayerAttacking = false;
                        }
                    }
                }
            }
            else
            {
                if (isPlayerRunningToAttack || isPlayerAttacking)
                {
                    CancelInvoke("CheckIfBugofEvil");
                    isPlayerRunningToAttack = isPlayerAttacking = false;
                }
            }
        }
    }

    /// <summary>
    /// Puts the animator back to normal speed.
    /// </summary>
    public void RestoreSpeed()
    {
        Animator.speed = 1;
    }

    /// <summary>
    /// Stores the chosen defense for the animation effects and gives it to the opponent as its
    /// hit-absorb animation.
    /// </summary>
    public void SetPlayerDefense(ChooseDefencePanel.DefenceType defenseAnimation)
    {
        m_animationEffects.m_enemyDefenseType = defenseAnimation;
        EnemyBehaviour.HitAbsorbAnimation = defenseAnimation; //NV
    }
    #endregion
    #endregion
}
