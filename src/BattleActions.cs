/*
 * Runs one battle scene. Init finds the player, adds an EnemyBattleManager and takes the first
 * waiting enemy as the current target. The other public methods pass animation events, grenade
 * effects and state changes to the player, to the current enemy, or to every enemy through the
 * manager. Init must run before them, because they use m_player and m_enemiesManager, which Init
 * sets. m_enemy holds the player's chosen target and is updated on arrival and when a new target
 * is selected.
 */
using UnityEngine;
using System.Collections;

public class BattleActions : MonoBehaviour {

    //Battle
    public NVCharacterBehaviour m_player;
    public NVCharacterBehaviour m_enemy; // Enemigo del Player
    public Transform scenaryCameraPivot;
    public float initialHealth;
    public Transform cameraAux;

    //Counter variable
    public bool isCounter;
    
    //Gestion nimultiple enemies
    public EnemyBattleManager m_enemiesManager;

    // Volume for next Song
    public float lastVolume;
    
    public bool isStealth;

    // Boss 04 - Quiene - Going to Counter
    public bool goingToCounter;

    // BzCenter
    public Vector3 bzCenter;

    public void Init() 
    {    
        // Init Objects
        GameObject go = GameObject.Find("Player");
        m_player = go.GetComponent<NVCharacterBehaviour>();
        m_player.Init();

        // Manager enemies
        m_enemiesManager = gameObject.AddComponent<EnemyBattleManager>();
        m_enemiesManager.Init(this);
        // Peek reads the front of the waiting queue without removing it, so this enemy stays
        // queued while it becomes the first target.
        m_enemy = m_enemiesManager.m_waitingEnemies.Peek(); // El primer enemigo enemigo

        // When there is only one enemy, it switches straight to its idle state machine.
        if (m_enemiesManager.EnemiesCount == 1)
        {            
            m_enemy.AnimatorManager.SwitchToStateMachine(EventNames.ENEMY_IDLE);
        }

        // Setup

        initialHealth = m_player.Health;

        scenaryCameraPivot = GameObject.Find("ScenaryPivot").transform;

        // The _CENTER position is stored before its CapsuleCollider is destroyed. Only the
        // collider component is removed; the object stays in the scene.
        bzCenter = GameObject.Find("_CENTER").transform.position;

        Destroy(GameObject.Find("_CENTER").GetComponent<CapsuleCollider>());
    }

    public void SetMainCamera(Transform cameraTrs)
    {
        scenaryCameraPivot = cameraTrs;

        // The same camera transform is also passed to the enemy manager.
        m_enemiesManager.SetMainCamera(cameraTrs);
    }

    public void SetPlayerEnemy(string id)
    {
        // id is the enemy index as text, and int.Parse throws on text that is not a number.
        // m_enemy is then read back from the player so that both refer to the same target, and the
        // selection indicator moves onto it.
        m_player.EnemyTransform = m_enemiesManager.GetEnemy(int.Parse(id));
        m_enemy = m_player.EnemyBehaviour;
        m_enemiesManager.EnemyIndicator.SetSelectedIndicator (m_enemy.transform);
    }

    // Animation grenade action
    public IEnumerator AnimDistractionEnv(float time)
    {

        yield return StartCoroutine(m_enemiesManager.ActivesCough(time));
    }

    public void AnimDistraction(float time) 
    {

        m_enemy.Cough(time);
    }

    public void AnimExplosion()
    {
        m_enemy.ProcessState("ExplosiveGrenade");

    }

    /// <summary>
    /// The Env variants reach all enemies through the manager, while the plain variants act only on
    /// m_enemy.
    /// </summary>
    public void AnimExplosionEnv()
    {
        
        m_enemiesManager.EnemiesProcessEvent("ExplosiveGrenade", null);

    }

    public void AnimExplosionToxic()
    {
        m_enemy.ProcessState("ExplosiveToxicGrenade");

    }

    public void AnimExplosionToxicEnv()
    {

        m_enemiesManager.EnemiesProcessEvent("ExplosiveToxicGrenade", null);

    }
    // FSM Actions
    public void Arrive() 
    {
        m_enemiesManager.StartEnemiesBehaviours();
        // After every enemy behaviour has started, the current target is taken from the player.
        m_enemy = m_player.EnemyBehaviour;
    }

    void OnEnterState(string stateName)
    {

        // Only Action_Arrive does any work. Anim_Victory is matched but does nothing, and other
        // state names are ignored.
        switch (stateName)
        {
            case "Action_Arrive":
                Arrive();
            break;

            case "Anim_Victory":

            break;
        }
    }

    // Fade action Animations
    public void SetupJustAfterScreenShot(string nextState)
    {

        // Each case maps the state that follows the screenshot fade to the player event that
        // leaves the current pose. For Take_Cover, enemies get their distraction positions before
        // the player takes cover. Unlisted states do nothing.
        switch (nextState)
        {
            case "Anim_Run":
                m_player.ProcessState("Run");
                
            break;

            case "Anim_Defeat":

            m_player.ProcessState("DefeatExit");
            break;

            case "Action_Take_Cover":
            m_enemiesManager.ActivesDistractionPosition();
            m_player.ProcessState("TakeCover");
            break;
            
            case "Anim_Victory":

            m_player.ProcessState("VictoryExit");
            break;
        }
    }

    public IEnumerator EnemiesFlee()
    {
        for (int i = 0; i < m_enemiesManager.m_waitingEnemies.Count; i++)
        {
            if (m_enemiesManager.m_waitingEnemies.Peek().GameEnemy.enemyAbility.m_baseStats.m_intimidation > Player.GetStatBattle(Player.E_BASE_STATS.STAT_INTIMIDATION, CustomItem.WeaponType.Fist))
            {
            }
        }

        yield return null;
    }

    public void DestroyObjects()
    {
        // Grenades are cleared first, because they are reached through m_player. Destroy then
        // removes only the behaviour component, not the Player object.
        m_player.m_grenadeManager.DestroyAll();
        Destroy(m_player);
    }
}
