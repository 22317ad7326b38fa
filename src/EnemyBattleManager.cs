/*
 * Manages the enemy side of a battle: gathers the scene's tagged enemies into a waiting queue,
 * moves up to three at a time into the active list, and keeps the player's selected target, the
 * selection indicator and the rage indicators in step with the battle state. Enemies pass through
 * four collections: waiting, then joining, then active, and finally dead. Remove refills the field
 * from the queue when an enemy falls. When every collection is empty and confrontation entries
 * remain, Remove loads the next horde. Init must run first, because the other members read the
 * player, the BattleActions target and the indicator that it sets up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class EnemyBattleManager : MonoBehaviour
{
    public const int MaxSimultaneousEnemies = 3;

    public int CurrentHorde = 1;

    private const int MaxEnemies = 3;

    /// <summary>
    /// Enemies currently fighting. StartEnemiesBehaviours fills it with at most three enemies, and
    /// DestroyDeadEnemies adds newcomers to it.
    /// </summary>
    public List<NVCharacterBehaviour> m_activeEnemies;

    /// <summary>
    /// Created only in StartEnemiesBehaviours, so MoreEnemies and DestroyAll need that method to
    /// have run first.
    /// </summary>
    public List<NVCharacterBehaviour> m_deadEnemies;

    /// <summary>
    /// Living enemies that are not yet on the field, kept in the order FindGameObjectsWithTag
    /// returned them.
    /// </summary>
    public Queue<NVCharacterBehaviour> m_waitingEnemies;

    /// <summary>
    /// Enemies taken from the queue by GetNewEnemy that have not yet reached the active list
    /// through DestroyDeadEnemies.
    /// </summary>
    public List<NVCharacterBehaviour> m_joiningEnemies;

    public NVCharacterBehaviour m_player;

    public SelectedEnemyIndicator EnemyIndicator;

    private BattleActions battleActions;

    private List<NVCharacterBehaviour> m_weakEnemies;

    private NVCharacterBehaviour m_newEnemy;

    private NVCharacterBehaviour m_deadEnemy;

    private ChooseEnemyPanel chooseEnemyPanel;

    private UnityEngine.Object thisLock = new UnityEngine.Object();
    private LoadScene _loadScene;


    /// <summary>
    /// True while any of the four collections holds an enemy. Remove uses this to choose between
    /// refilling the field, loading a new horde, and reporting that all enemies are dead.
    /// </summary>
    public bool MoreEnemies
    {
        get
        {
            return m_activeEnemies.Count + m_deadEnemies.Count + m_joiningEnemies.Count + m_waitingEnemies.Count > 0;
        }
    }

    public int EnemiesCount
    {
        get
        {
            return GameSettingsManager.CurrentConfrontation.m_lstEnemies.Count;
        }
    }

    public bool m_bEnemyDied;

    public int EnemyAttackHitNumber;

    public int CurrentEnemyAttackHitNumber;

    /// <summary>
    /// The order matters: battleActions must be assigned before SetupNewHorde, which writes
    /// battleActions.m_enemy. The player must be found before any selection method runs.
    /// </summary>
    public void Init(BattleActions battleActions)
    {
        this.battleActions = battleActions;
        GameObject gameObject = GameObject.Find("Player");
        m_player = gameObject.GetComponent<NVCharacterBehaviour>();
        SetupNewHorde();
        EnemyIndicator = base.gameObject.AddComponent<SelectedEnemyIndicator>();
        EnemyIndicator.Init();
        chooseEnemyPanel = GameObject.Find("ChooseEnemy").GetComponentInChildren<ChooseEnemyPanel>();
        // Stored as one less than the defense hit count, so three defense hits give 2.
        EnemyAttackHitNumber = AttackAndDefense.m_AttackDefense.m_Defense.m_NumberOfHits - 1;
        _loadScene = GameObject.Find("LoadScene").GetComponent<LoadScene>();
    }

    /// <summary>
    /// Rebuilds the waiting and joining queues and the active list from every object tagged
    /// "Enemies". Objects that are already in the Dead state are skipped. The first queued enemy
    /// becomes the provisional BattleActions target.
    /// </summary>
    private void SetupNewHorde()
    {
        List<GameObject> list = new List<GameObject>(GameObject.FindGameObjectsWithTag("Enemies"));
        List<GameObject>.Enumerator enumerator = list.GetEnumerator();
        while (enumerator.MoveNext())
        {
            GameObject current = enumerator.Current;
            ExplosionToxic component = current.GetComponent<ExplosionToxic>();
            // Gives each enemy a disabled ExplosionToxic if it has none, so later code finds the
            // component on every enemy.
            if (component == null)
            {
                current.AddComponent<ExplosionToxic>().enabled = false;
            }
        }

        m_waitingEnemies = new Queue<NVCharacterBehaviour>();
        m_joiningEnemies = new List<NVCharacterBehaviour>();
        m_activeEnemies = new List<NVCharacterBehaviour>();
        GameObstacles.Instance.Clear();
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].GetComponent<NVCharacterBehaviour>().CurrentState != NVAgentBehaviour.AgentState.Dead)
            {
                m_waitingEnemies.Enqueue(list[i].GetComponent<NVCharacterBehaviour>());
                list[i].GetComponent<NVCharacterBehaviour>().Init();

                GameObstacles.Instance.AddDynamicObstacle(list[i]);
            }
        }

        GameObstacles.Instance.AddDynamicObstacles(list);
        if (m_waitingEnemies.Count > 0)
        {
            battleActions.m_enemy = m_waitingEnemies.Peek();
        }
    }


    /// <summary>
    /// Clears the died flag when the state machine enters the defend or attack action states.
    /// </summary>
    private void OnEnterState(string stateName)
    {
        switch (stateName)
        {
            case "Anim_Defend":
            case "Action_Attack":
                m_bEnemyDied = false;
                break;
        }
    }

    /// <summary>
    /// Makes newLeader follow the player with Id 1 and the name "Enemy1". Every other active enemy
    /// follows the leader and takes Id i+2 from its list position. The Ids therefore track list
    /// order, so with the leader at index 1, the enemy at index 0 gets Id 2 and the one at index 2
    /// gets Id 4.
    /// </summary>
    public void SetAsLeaderEnemy(NVCharacterBehaviour newLeader)
    {
        bool flag = false;
        bool flag2 = false;
        byte id = newLeader.Id;
        for (int i = 0; i < m_activeEnemies.Count; i++)
        {
            if (m_activeEnemies[i].gameObject.GetInstanceID() == newLeader.gameObject.GetInstanceID())
            {
                m_activeEnemies[i].Leading = true;
                m_activeEnemies[i].Leader = m_player.GetComponent<UnityEngine.NavMeshAgent>();
                m_activeEnemies[i].name = "Enemy1";
                m_activeEnemies[i].Id = 1;
            }
            else
            {
                m_activeEnemies[i].Leading = false;
                m_activeEnemies[i].Leader = newLeader.GetComponent<UnityEngine.NavMeshAgent>();
                m_activeEnemies[i].Id = (byte)(i + 2);
                m_activeEnemies[i].name = "Enemy" + (i + 2);
                // The dot test depends only on the leader and the player, so all followers take
                // the same branch. flag records the +4 side and flag2 the -4 side. When the player
                // lies on the leader's left (dot < 0), the first follower goes to +4 and the
                // second to -4; otherwise the order is reversed.
                if (Vector3.Dot(newLeader.transform.right, m_player.transform.position - newLeader.transform.position) < 0f)
                {
                    if (!flag)
                    {
                        flag = true;
                        m_activeEnemies[i].Offset.x = 4f;
                    }
                    else
                    {
                        flag2 = true;
                        m_activeEnemies[i].Offset.x = -4f;
                    }
                }
                else if (!flag2)
                {
                    flag2 = true;
                    m_activeEnemies[i].Offset.x = -4f;
                }
                else
                {
                    flag = true;
                    m_activeEnemies[i].Offset.x = 4f;
                }
            }
        }
    }

    /// <summary>
    /// Throws if the active list is empty, because GetEnemyLeader then indexes element 0.
    /// </summary>
    public void SelectEnemyLeader()
    {
        m_player.EnemyTransform = GetEnemyLeader().transform;
        battleActions.m_enemy = m_player.EnemyBehaviour;
        EnemyIndicator.SetSelectedIndicator(battleActions.m_enemy.transform);
    }

    /// <summary>
    /// Does nothing when no enemies are active.
    /// </summary>
    public void SelectNextEnemyAttacker()
    {
        if (m_activeEnemies.Count > 0)
        {
            m_player.EnemyTransform = StrongestEnemy();
            battleActions.m_enemy = m_player.EnemyBehaviour;
            EnemyIndicator.SetSelectedIndicator(battleActions.m_enemy.transform);
        }
    }

    public void ActivesDistractionPosition()
    {
        for (int i = 0; i < m_activeEnemies.Count; i++)
        {
            if (m_activeEnemies[i].Leading)
            {
                m_activeEnemies[i].ProcessState("TakeCover");
            }
        }
    }

    public void SetMainCamera(Transform cameraTrs)
    {
        if (m_activeEnemies == null)
        {
            return;
        }

        for (int i = 0; i < m_activeEnemies.Count; i++)
        {
            m_activeEnemies[i].GameEnemy.EnemyRage.m_Camera = cameraTrs;
            m_activeEnemies[i].m_animationEffects.SetCamera(cameraTrs);
            m_player.m_animationEffects.SetCamera(cameraTrs);
        }
    }

    /// <summary>
    /// id is a list index, not the Id value set by SetAsLeaderEnemy; an index outside the list
    /// throws.
    /// </summary>
    public Transform GetEnemy(int id)
    {
        return m_activeEnemies[id].transform;
    }

    /// <summary>
    /// Returns the first enemy flagged Leading, or falls back to index 0 when none is flagged.
    /// </summary>
    public NVCharacterBehaviour GetEnemyLeader()
    {
        for (int i = 0; i < m_activeEnemies.Count; i++)
        {
            if (m_activeEnemies[i].Leading)
            {
                return m_activeEnemies[i];
            }
        }

        return m_activeEnemies[0];
    }

    /// <summary>
    /// Fills the enemy's attack list with one attack. An HG weapon always uses itself. Otherwise
    /// num is the fist share and num2 the kick share out of 100, and the weapon keeps what remains.
    /// </summary>
    public void SelectEnemyRandomAttack(NVCharacterBehaviour mEnemy)
    {
        mEnemy.m_attackActions.Clear();
        if (mEnemy.GameEnemy.InitialWeapon.Type == CustomItem.WeaponType.HG)
        {
            mEnemy.m_attackActions.Add(mEnemy.GameEnemy.InitialWeapon.Name);
        }
        else
        {
            float num = 0f;
            float num2 = 0f;
            if (mEnemy.GameEnemy.InitialWeapon.IsPhysicalWeapon())
            {
                if (mEnemy.GameEnemy.PhysicalAttack(CustomItem.WeaponType.Fist) > 0f)
                {
                    if (mEnemy.GameEnemy.PhysicalAttack(CustomItem.WeaponType.Kick) > 0f)
                    {
                        num = 50f;
                        num2 = 50f;
                    }
                    else
                    {
                        num = 100f;
                    }
                }
                else
                {
                    num2 = 100f;
                }
            }
            else
            {
                // Example: a non-physical weapon with both fist and kick able gives 25/25, so the
                // weapon keeps 50. A roll of 1–50 uses the weapon, 51–75 the fist, and 76–100 the
                // kick.
                num = ((mEnemy.GameEnemy.PhysicalAttack(CustomItem.WeaponType.Fist) > 0f) ? 25f : 0f);
                num2 = ((mEnemy.GameEnemy.PhysicalAttack(CustomItem.WeaponType.Kick) > 0f) ? 25f : 0f);
            }

            // For a physical weapon the shares add up to 100, so num3 is 0 and the weapon's own
            // name is never chosen. With both fist and kick, rolls 1–50 punch and 51–100 kick.
            float num3 = 100f - num - num2;
            int num4 = UnityEngine.Random.Range(1, 101);
            if ((float)num4 <= num3)
            {
                mEnemy.m_attackActions.Add(mEnemy.GameEnemy.InitialWeapon.Name);
            }
            else if ((float)num4 > num3 && (float)num4 <= num3 + num)
            {
                mEnemy.m_attackActions.Add("W_Fist_Punch");
            }
            else
            {
                mEnemy.m_attackActions.Add("W_Kick_Kick");
            }
        }
    }

    /// <summary>
    /// Makes one independent 50/50 Evade-or-Defense choice for each attack the player has queued. The
    /// int overload returns 0 or 1.
    /// </summary>
    public void SelectEnemyRandomDefense(NVCharacterBehaviour mEnemy)
    {
        mEnemy.m_defenseActions.Clear();
        for (int i = 0; i < m_player.m_attackActions.Count; i++)
        {
            mEnemy.m_defenseActions.Add((UnityEngine.Random.Range(0, 2) == 1) ? ChooseDefencePanel.DefenceType.Evade : ChooseDefencePanel.DefenceType.Defense);
        }
    }

    /// <summary>
    /// Picks the enemy the player should target next. The score is Level + cos(Health/50)·20, and
    /// the enemy currently targeted scores 0. Example: Level 5 at Health 0 scores 25, while Level 5
    /// at Health 100 scores about -3.3.
    /// </summary>
    public Transform StrongestEnemy()
    {
        battleActions.m_enemy = m_player.EnemyBehaviour;
        if (battleActions.m_enemy == null)
        {
            SelectEnemyLeader();
        }

        float[] array = new float[m_activeEnemies.Count];
        for (int i = 0; i < m_activeEnemies.Count; i++)
        {
            // Dead enemies keep the array's default score of 0.
            if (m_activeEnemies[i].CurrentState != NVAgentBehaviour.AgentState.Dead)
            {
                if (!(battleActions.m_enemy != null) || !(m_activeEnemies[i].name == battleActions.m_enemy.name))
                {
                    array[i] = (float)(int)m_activeEnemies[i].GameEnemy.Level + Mathf.Cos(m_activeEnemies[i].Health / 50f) * 20f;
                }
                else
                {
                    array[i] = 0f;
                }
            }
        }

        int num = 0;
        for (int j = 0; j < array.Length; j++)
        {
            // The comparison is strict, so ties keep the earlier index. The search starts at index
            // 0 whatever that entry's score is.
            if (array[j] > array[num])
            {
                num = j;
            }
        }

        return m_activeEnemies[num].transform;
    }

    /// <summary>
    /// The strength is truncated to int, and the search starts from 0 with a strict comparison. If
    /// no enemy scores above 0, the enemy at index 0 is returned. An empty active list throws.
    /// </summary>
    public GameObject EnemiesStrongestAttack()
    {
        int num = 0;
        int num2 = 0;
        for (int i = 0; i < m_activeEnemies.Count; i++)
        {
            int num3 = (int)m_activeEnemies[i].GameEnemy.StrongestAttack;
            if (num3 > num)
            {
                num = num3;
                num2 = i;
            }
        }

        return m_activeEnemies[num2].gameObject;
    }

    public GameObject EnemiesStrongestDefense()
    {
        int num = 0;
        int num2 = 0;
        for (int i = 0; i < m_activeEnemies.Count; i++)
        {
            int num3 = (int)m_activeEnemies[i].GetComponent<NVCharacterBehaviour>().GameEnemy.StrongestDefense;
            if (num3 > num)
            {
                num = num3;
                num2 = i;
            }
        }

        return m_activeEnemies[num2].gameObject;
    }

    /// <summary>
    /// A coroutine that makes active enemies cough one after another, waiting a random 0.2–0.8
    /// seconds before each one. Count is read again on every pass.
    /// </summary>
    public IEnumerator ActivesCough(float time)
    {
        int i = 0;
        while (i < m_activeEnemies.Count)
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.2f, 0.8f));
            m_activeEnemies[i].Cough(time);
            i++;
        }
    }

    /// <summary>
    /// Moves up to three enemies from the queue into a fresh active list. Every active enemy other
    /// than the leader then follows the leader's agent, and the dead list is reset. The queue must
    /// not be empty, or GetEnemyLeader throws.
    /// </summary>
    public void StartEnemiesBehaviours()
    {
        m_activeEnemies = new List<NVCharacterBehaviour>();
        int num = ((m_waitingEnemies.Count <= 3) ? m_waitingEnemies.Count : 3);
        for (int i = 0; i < num; i++)
        {
            m_activeEnemies.Add(m_waitingEnemies.Dequeue());
        }

        battleActions.m_enemy = GetEnemyLeader();
        for (int j = 0; j < num; j++)
        {
            if (m_activeEnemies[j].GetInstanceID() != battleActions.m_enemy.GetInstanceID())
            {
                m_activeEnemies[j].Leader = battleActions.m_enemy.Agent;
            }
        }

        m_deadEnemies = new List<NVCharacterBehaviour>();
    }

    /// <summary>
    /// Destroys the game objects of enemies in the active, waiting and dead collections, then the
    /// player's grenades; the waiting queue ends up empty.
    /// </summary>
    public void DestroyAll()
    {
        for (int i = 0; i < m_activeEnemies.Count; i++)
        {
            Destroy(m_activeEnemies[i].gameObject);
        }

        while (m_waitingEnemies.Count > 0)
        {
            Destroy(m_waitingEnemies.Dequeue().gameObject);
        }

        for (int k = 0; k < m_deadEnemies.Count; k++)
        {
            Destroy(m_deadEnemies[k].gameObject);
        }

        m_player.m_grenadeManager.DestroyAll();
    }

    public void UnHideEnemies()
    {
        if (m_activeEnemies == null)
        {
            return;
        }

        for (int i = 0; i < m_activeEnemies.Count; i++)
        {
            if (m_activeEnemies[i].GameEnemy != null)
            {
                m_activeEnemies[i].GameEnemy.MoveToRenderLayer();
            }
        }
    }

    /// <summary>
    /// Sets up the indicators for the state that follows a screenshot. Defeat and victory remove
    /// all enemies. The listed animation states hide the selection and rage indicators. Every other
    /// state shows them and colours the selection red for defend actions and green otherwise. Every
    /// path ends by moving the enemies back to their render layer.
    /// </summary>
    public void SetupJustAfterScreenShot(string nextState)
    {
        switch (nextState)
        {
            case "Anim_Defeat":
            case "Anim_Victory":
                if (!nextState.Equals("Action_Take_Cover"))
                {
                    DestroyAll();
                }

                break;
            case "Anim_Second_Counter_Attack":
            case "Anim_Stealth_Distraction":
            case "Anim_Stealth_Attack":
            case "Anim_Second_Defend":
            case "Anim_Normal_Attack":
            case "Anim_Firts_Counter_Attack":
            case "Anim_Distraction_Attack":
            case "Anim_Distraction":
            case "Anim_Defend":
                EnemyIndicator.DisableSelectedIndicator();
                DisableEnemyRageIndicator();
                break;
            default:
                EnableEnemyRageIndicator();
                // While the player is arriving, the selection indicator is neither moved nor
                // enabled, though its colour is still set below.
                if (!m_player.CurrentState.Equals(NVAgentBehaviour.AgentState.Arriving))
                {
                    if (battleActions.m_enemy != null)
                    {
                        EnemyIndicator.SetSelectedIndicator(battleActions.m_enemy.transform);
                    }

                    EnemyIndicator.EnableSelectedIndicator();
                }

                if (nextState.Equals("Action_Defend") || nextState.Equals("Action_Second_Defend"))
                {
                    EnemyIndicator.ChangeSelectedIndColor(Color.red);
                }
                else
                {
                    EnemyIndicator.ChangeSelectedIndColor(Color.green);
                }

                break;
        }
        UnHideEnemies();
    }

    private void EnableEnemyRageIndicator()
    {
        if (m_activeEnemies == null)
        {
            return;
        }

        for (int i = 0; i < m_activeEnemies.Count; i++)
        {
            if (m_activeEnemies[i].GameEnemy != null && !m_activeEnemies[i].CurrentState.Equals(NVAgentBehaviour.AgentState.Dead))
            {
                // The rage indicator is visible only after at least one miss, and it grows with
                // the miss count.
                m_activeEnemies[i].GameEnemy.EnemyRage.Enable(m_activeEnemies[i].m_missCounter > 0);
                m_activeEnemies[i].GameEnemy.EnemyRage.Scale(m_activeEnemies[i].m_missCounter);
            }
        }
    }

    private void DisableEnemyRageIndicator()
    {
        if (m_activeEnemies == null)
        {
            return;
        }

        for (int i = 0; i < m_activeEnemies.Count; i++)
        {
            if (m_activeEnemies[i].GameEnemy != null && !m_activeEnemies[i].CurrentState.Equals(NVAgentBehaviour.AgentState.Dead))
            {
                m_activeEnemies[i].GameEnemy.EnemyRage.Enable(false);
            }
        }
    }

    /// <summary>
    /// Counts a defeat and then takes one of three paths. If enemies are still queued, the next one
    /// is sent in. If no enemy remains anywhere and confrontation entries remain, the next horde is
    /// loaded and up to three of its enemies are sent in. If the fallen enemy was the leader, the
    /// first active enemy is promoted instead.
    /// </summary>
    public void Remove(NVCharacterBehaviour deadEnemy)
    {
        FightManager.Instance.EnemiesDefeated++;
        if (m_waitingEnemies.Count > 0)
        {
            GetNewEnemy();
            DetachSelectedEnemyIndicator(deadEnemy);
            EnemiesProcessEvent("ReplacingDeadEnemy");
        }
        else if (!MoreEnemies && CurrentHorde < LoadScene.m_Confrotation.m_lstEnemies.Count)
        {
            Debug.Log ("Create new horde");
            List<GameEnemy> enemies = new List<GameEnemy>();
            // CurrentHorde is passed before being incremented, so the first reload receives 1 and
            // the counter becomes 2.
            StartCoroutine(_loadScene.LoadHorda(CurrentHorde++, enemies, m_player.gameObject));
            _loadScene.LoadEnemiesRageSpline(ref enemies);
            SetupNewHorde();
            int num = ((m_waitingEnemies.Count <= 3) ? m_waitingEnemies.Count : 3);
            for (int i = 0; i < num; i++)
            {
                GetNewEnemy();
                if (i == 0)
                {
                    // The player immediately targets the first newcomer, while it is still in the
                    // joining list.
                    SetPlayerEnemy(m_joiningEnemies[0]);
                }
            }

            DetachSelectedEnemyIndicator(deadEnemy);
        }
        else if (deadEnemy.Leading && m_activeEnemies.Count > 0)
        {
            SetAsLeaderEnemy(m_activeEnemies[0]);
            if (m_player.CurrentState.Equals(NVAgentBehaviour.AgentState.Hidden) || m_player.CurrentState.Equals(NVAgentBehaviour.AgentState.ThrowingGrenade))
            {
                m_activeEnemies[0].ProcessState("TakeCover");
            }
        }

        // The dead list is cleared before MoreEnemies is read, so only the active, joining and
        // waiting collections decide the message.
        m_deadEnemies.Clear();
		Debug.Log ("Created new horde  going to sendmessage");
        GameManager.ProcessMessageEvent(MoreEnemies ? "EnemiesAreDead_No" : "EnemiesAreDead_YES");
    }

    private void PoseToDistraction()
    {
        for (int i = 0; i < m_activeEnemies.Count; i++)
        {
            if (m_activeEnemies[i].Leading)
            {
                m_activeEnemies[i].ProcessState("TakeCover");
            }
            else
            {
                m_activeEnemies[i].ProcessState("GetAttention");
            }
        }
    }

    /// <summary>
    /// Moves the selection indicator from the dead enemy to m_newEnemy. GetNewEnemy must therefore
    /// have run just before; Remove calls it that way.
    /// </summary>
    private void DetachSelectedEnemyIndicator(NVCharacterBehaviour deadEnemy)
    {
        if (!EnemyIndicator.TryDetach(deadEnemy.transform))
        {
            EnemyIndicator.Detach();
        }

        EnemyIndicator.SetSelectedIndicator(m_newEnemy.transform);
    }

    /// <summary>
    /// Throws if the queue is empty. The new enemy first switches to the state named after its
    /// weapon's animation type, then receives the "EnemyisDead_YES" event, and then waits in the
    /// joining list.
    /// </summary>
    private void GetNewEnemy()
    {
        Debug.Log ( " Get new Enemy ");
        m_newEnemy = m_waitingEnemies.Dequeue();
        m_newEnemy.SwitchToState(m_newEnemy.CurrentWeapon.AnimationType.ToString());
        m_newEnemy.ProcessState("EnemyisDead_YES");
        m_joiningEnemies.Add(m_newEnemy);
    }

    /// <summary>
    /// Throws FormatException if id is not numeric; the parsed value is used as an index into the
    /// active list.
    /// </summary>
    public void SetPlayerEnemy(string id)
    {
        m_player.EnemyTransform = GetEnemy(int.Parse(id));
        battleActions.m_enemy = m_player.EnemyBehaviour;
        EnemyIndicator.SetSelectedIndicator(battleActions.m_enemy.transform);
    }

    public void SetPlayerEnemy(byte id)
    {
        m_player.EnemyTransform = GetEnemy(id);
        battleActions.m_enemy = m_player.EnemyBehaviour;
        EnemyIndicator.SetSelectedIndicator(battleActions.m_enemy.transform);
    }

    public void SetPlayerEnemy(NVCharacterBehaviour newEnemy)
    {
        m_player.EnemyTransform = newEnemy.transform;
        battleActions.m_enemy = m_player.EnemyBehaviour;
        EnemyIndicator.SetSelectedIndicator(battleActions.m_enemy.transform);
    }

    /// <summary>
    /// Called when a joining enemy arrives. It moves the enemy from the joining list to the active
    /// list and makes it the leader. The other active enemies then get the "Joined" event. The
    /// leader is re-selected when the player is hidden or throwing a grenade, or when no enemies
    /// remain in any collection.
    /// </summary>
    public void DestroyDeadEnemies(NVCharacterBehaviour enemy)
    {
        m_newEnemy = enemy;
        m_activeEnemies.Add(m_newEnemy);
        m_joiningEnemies.Remove(m_newEnemy);
        SetAsLeaderEnemy(m_newEnemy);
        EnemiesProcessEvent("Joined", enemy);
        for (int i = 0; i < m_activeEnemies.Count; i++)
        {
            GameObstacles.Instance.UpdateDynamicObstacles(m_activeEnemies);
        }

        if (m_player.CurrentState.Equals(NVAgentBehaviour.AgentState.Hidden) || m_player.CurrentState.Equals(NVAgentBehaviour.AgentState.ThrowingGrenade) || !MoreEnemies)
        {
            SelectEnemyLeader();
        }

        // Rebuilds the enemy info only while the choose-enemy panel is open.
        if (chooseEnemyPanel.gameObject.activeSelf)
        {
            chooseEnemyPanel.CreateAndShowEnemiesInfo();
        }
    }

    /// <summary>
    /// Sends eventName to every active enemy, skipping the one whose instance ID matches ignore.
    /// When ignore is null, every active enemy receives the event.
    /// </summary>
    public void EnemiesProcessEvent(string eventName, NVAgentBehaviour ignore = null)
    {
        for (int i = 0; i < m_activeEnemies.Count; i++)
        {
            if (!(ignore != null) || m_activeEnemies[i].GetInstanceID() != ignore.GetInstanceID())
            {
                m_activeEnemies[i].ProcessState(eventName);
            }
        }
    }
}
