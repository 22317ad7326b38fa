/*
 * Drives play through a mission's confrontations as a small state machine that outlives scene
 * loads. Awake reads the current confrontation and its mission's confrontation names, then
 * ChangeNextScene moves currentState one step per call (start comic, battle, end comic, exit) and
 * LoadingScene loads the scene for the new state. Battles are built by the
 * PrepareConfrontationScene coroutine, which loads the environment, dresses and spawns the player,
 * and runs LoadHorda to spawn enemies before loading the managers scene additively. LoadingScene
 * re-reads GameSettingsManager.CurrentConfrontation into the static m_Confrotation before
 * comic-start and battle loads; during an end comic the two differ.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class LoadScene : MonoBehaviour
{
    #region enum_Type states
    /// <summary>
    /// States of the flow; currentState holds the one whose scene is loaded, and ChangeNextScene
    /// picks the next from it.
    /// </summary>
    enum SceneType
    {
        None = 0,
        ComicStart = 1,
        ComicEnd = 2,
        SceneTransition = 3, //battle, story
        Exit = 4
    };
    #endregion

    #region Const string
    /// <summary>
    /// Confrontation name for which the battle setup forces the player's default outfit.
    /// </summary>
    const string CONFRONTATION_EXCEPTION_NAME = "confrontation04";
    #endregion

    #region Private variables

    private string m_scnManagers = "scn_Managers";
    private string m_scnCityView = "scn_Cityview";
	 private string m_scnLair = "scn_Lair";

	/// <summary>
	/// Names of the mission's confrontations, filled once in Awake; a confrontation's m_nID indexes
	/// it, so m_nID + 1 == Count marks the last one.
	/// </summary>
	private List<string> confro_Names = new List<string>(); 

    //confrontation
    public static Confrontation m_Confrotation;

	//player prefabs
	public GameObject basePrefabPlayer;
	/// <summary>
	/// Camera rig prefabs; one is chosen at random for the player and for each enemy, so the array
	/// must not be empty.
	/// </summary>
	public GameObject[] m_CamerasPlayer;

	private bool isNextSceneCityView = false;
    private bool isFirstMission = false;

    private SceneType currentState;
    private SceneType nextState;
    #endregion

    /// <summary>
    /// Spawn point used by LoadHorda; for later hordes it is moved per enemy and restored from
    /// arriveOriginal.
    /// </summary>
    private Transform arriveEnemy;
    private Vector3 arriveOriginal;


	void Awake()
	{
        // Keeps this object alive across the scene loads it triggers; it destroys itself only when
        // the Exit state loads.
        DontDestroyOnLoad(this.gameObject);
		m_Confrotation = GameSettingsManager.CurrentConfrontation;
        m_Confrotation.Mission.getConfrontationNames(ref confro_Names);
	    // Starting from None makes the first ChangeNextScene call validate the comic and load the
	    // first scene.
	    currentState = SceneType.None;
		ChangeNextScene(true);
	}


    /// <summary>
    /// Chooses the state that opens a confrontation: a missing confrontation exits, a comic name of
    /// "---" means no comic and goes straight to the battle, any other name shows the start comic.
    /// </summary>
    private void ValidateComicStart()
    {
        if (m_Confrotation != null)
        {
            if (m_Confrotation.m_strComicStart.CompareTo("---") != 0)
            {
                currentState = SceneType.ComicStart;
            }
            else
            {
                currentState = SceneType.SceneTransition;
            }
        }
        else
        {
            currentState = SceneType.Exit;
        }
    }

    //After of scene Cityview we change for Storyline
    public void ChangeNextScene(bool isVictory)
    {
		GameSettingsManager.SaveAnalitycsInfo (false);
        // Each case sets the following state and then calls LoadingScene, so one call loads
        // exactly one scene.
        switch (currentState)
        {
            case SceneType.None:
                ValidateComicStart();
                LoadingScene();
                break;
            case SceneType.ComicStart:
                currentState = SceneType.SceneTransition;
                LoadingScene();
                break;
            // The confrontation just won still sits in m_Confrotation, while the victory branch
            // below has already stored the next one in CurrentConfrontation when one remained.
            case SceneType.ComicEnd:
                //first result comic -> go cityview
                if (m_Confrotation.m_nID + 1 == confro_Names.Count || m_Confrotation.Mission.m_nMissionNumber > 1)
                {
                    if (m_Confrotation.m_ConfroComplement != "---" && m_Confrotation.m_ConfroComplement != string.Empty)
                    {
                        // The complement must name a confrontation in the mission, since [0] on an
                        // empty list throws.
                        var confrontation = m_Confrotation.Mission.m_lstConfrontations.Where(i => m_Confrotation.m_ConfroComplement == i.m_strName).Select(i => i.m_nID).ToList();
                        Confrontation newConfrontation = new Confrontation(m_Confrotation.Mission, m_Confrotation.m_ConfroComplement, confrontation[0]);
                        GameSettingsManager.CurrentConfrontation = newConfrontation;
                        m_Confrotation = GameSettingsManager.CurrentConfrontation;
                        ValidateComicStart();
                    }
                    else
                    {
                        currentState = SceneType.Exit;
                    }
                }
                else
                {
                    // Not the last confrontation: pick up the next confrontation stored during the
                    // victory step.
                    m_Confrotation = GameSettingsManager.CurrentConfrontation;
                    ValidateComicStart();
                }
                LoadingScene();
                break;
            case SceneType.SceneTransition:
                if (isVictory)
                {
                    // Last-confrontation test, e.g. with 3 names an ID of 2 gives 3 == 3; in
                    // missions above 1 every confrontation counts as last, so they never advance
                    // through confro_Names.
                    if (m_Confrotation.m_nID + 1 == confro_Names.Count || m_Confrotation.Mission.m_nMissionNumber > 1)
                    {
                        if (m_Confrotation.m_strComicEnd.CompareTo("---") != 0)
                        {
                            currentState = SceneType.ComicEnd;
                        }
                        else
                        {
                            if (m_Confrotation.m_ConfroComplement != "---" && m_Confrotation.m_ConfroComplement != string.Empty)
                            {
                                var confrontation = m_Confrotation.Mission.m_lstConfrontations.Where(i => m_Confrotation.m_ConfroComplement == i.m_strName).Select(i => i.m_nID).ToList();
                                Confrontation newConfrontation = new Confrontation(m_Confrotation.Mission, m_Confrotation.m_ConfroComplement, confrontation[0]);
                                GameSettingsManager.CurrentConfrontation = newConfrontation;
                                m_Confrotation = GameSettingsManager.CurrentConfrontation;
                                ValidateComicStart();
                            }
                            else
                            {
                                currentState = SceneType.Exit;
                            }
                        }
                    }
                    else
                    {
                        // Example: with 3 names and ID 1, this builds confro_Names[2] with ID 2.
                        Confrontation newConfrontation = new Confrontation(m_Confrotation.Mission, confro_Names[m_Confrotation.m_nID + 1], m_Confrotation.m_nID + 1);
                        GameSettingsManager.CurrentConfrontation = newConfrontation;

                        // Checks the end comic of the confrontation just won, which is why
                        // m_Confrotation is only replaced in the else branch.
                        if (m_Confrotation.m_strComicEnd.CompareTo("---") != 0)
                        {
                            //comic result scene
                            currentState = SceneType.ComicEnd;
                        }
                        else
                        {
                            //go cityview
                            m_Confrotation = GameSettingsManager.CurrentConfrontation;
                            ValidateComicStart();
                        }
                    }
                }
                else
                {
                    // On defeat, missions above 1 return to the city; otherwise the same battle
                    // state is loaded again.
                    if (m_Confrotation.Mission.m_nMissionNumber > 1)
                    {
                        currentState = SceneType.Exit;
                    }
                    else
                    {
                        currentState = SceneType.SceneTransition;
                    }
                }
                LoadingScene();
                break;
            case SceneType.Exit:
                LoadingScene();
                break;
        }
    }

    private void LoadingScene()
    {
        switch (currentState)
        {
            case SceneType.ComicStart:
                // ComicStart and SceneTransition re-read the shared confrontation; ComicEnd does
                // not, so it shows the finished confrontation's comic.
                m_Confrotation = GameSettingsManager.CurrentConfrontation;
                StartCoroutine(PrepareComicScene(m_Confrotation.m_strComicStart + ".1"));
                break;
            case SceneType.ComicEnd:
                StartCoroutine(PrepareComicScene(m_Confrotation.m_strComicEnd + ".1"));
                break;
            case SceneType.SceneTransition:
                m_Confrotation = GameSettingsManager.CurrentConfrontation;
                AudioManager.GetInstance().currentGroup = "battle";
                StartCoroutine(PrepareConfrontationScene());
                break;
            case SceneType.Exit:
                AudioManager.GetInstance().currentGroup = "city";
                // Mission 1 leaves to the lair scene with the "menu" group; every other mission
                // leaves to the city view.
                if (m_Confrotation.Mission.m_nMissionNumber != 1)
                {
                    GameSettingsManager.LoadingScene(m_scnCityView, "city");
                }
                else
                {
                    GameSettingsManager.LoadingScene(m_scnLair, "menu");
                }
                // The short delay lets the scene-load call run before this persistent controller
                // goes away.
                Destroy(this.gameObject, 0.1f);
                break;
        }
    }

    /// <summary>
    /// Loads the comic scene whose name is built by the caller with a ".1" suffix.
    /// </summary>
    public IEnumerator PrepareComicScene(string comicSceneName)
    {
		nextState = SceneType.SceneTransition;
        GameSettingsManager.LoadingScene(comicSceneName, "comic");
        yield return 0;
    }

    public IEnumerator PrepareConfrontationScene()
    {
        // The two end-of-frame waits around each load give the loading screen and the new
        // environment a frame to settle before objects are spawned into it.
        GameSettingsManager.LoadingSceneAsinc();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        //load environment scene
        AsyncOperation loadEnvironment = Application.LoadLevelAsync(m_Confrotation.m_strEnvironment);
        yield return loadEnvironment;
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        // Flash confrontations replace the player's outfit and weapons with those listed in the
        // confrontation; other confrontations keep the current ones unless they are the exception
        // below.
        if (m_Confrotation.m_balloonType == Confrontation.BalloonType.Flash)
        {
            //set outfit the player
            List<CustomItem> outfitItems = new List<CustomItem>();
            outfitItems.Add(CustomItem.GetSkinFromId(m_Confrotation.headGear));
            // When the skin item covers the whole body (BodyPartType.All), legs, arms and torso are not added.
            if(outfitItems[0].m_ArmorWeaponsDatabase.m_BodyPartType != CustomItem.BodyPartType.All)
            {
                outfitItems.Add(CustomItem.GetPantsFromId(m_Confrotation.legs));
                outfitItems.Add(CustomItem.GetArmsFromId(m_Confrotation.arms));
                outfitItems.Add(CustomItem.GetTorsoFromId(m_Confrotation.torso));
            }
            outfitItems.Add(CustomItem.GetHeadFromId(m_Confrotation.helmetId));
            outfitItems.Add(Player.GetDefaultItem(Player.E_DEFAULTITEM_ID.BEARD_ID));
            Player.SetCurrentItems(outfitItems);
            //the weapon
            if(m_Confrotation.weaponId.CompareTo("---") != 0)
            {
                // Four weapon slots; only slot 0 is filled, and a weapon id of "---" leaves all
                // four empty.
                CustomItem[] flashbackWeapons = new CustomItem[4];
                flashbackWeapons[0] = CustomItem.GetWeaponFromId(m_Confrotation.weaponId);
                Player.SetCurrentWeapons(flashbackWeapons);
            }
            else
            { 
                CustomItem[] flashbackWeapons = new CustomItem[4];
                Player.SetCurrentWeapons(flashbackWeapons);
            }
        } 
        else if (m_Confrotation.m_strName.CompareTo(CONFRONTATION_EXCEPTION_NAME) == 0)
        {
            Player.SetCurrentItems(new List<CustomItem>()
            {
                Player.GetDefaultItem(Player.E_DEFAULTITEM_ID.HELMET_ID),
                Player.GetDefaultItem(Player.E_DEFAULTITEM_ID.TORSO_ID),
                Player.GetDefaultItem(Player.E_DEFAULTITEM_ID.LEGS_ID),
                Player.GetDefaultItem(Player.E_DEFAULTITEM_ID.ARMS_ID),
                Player.GetDefaultItem(Player.E_DEFAULTITEM_ID.BEARD_ID),
                Player.GetDefaultItem(Player.E_DEFAULTITEM_ID.SKIN_ID)
            });
        }

        //Create Player
        var cameras = (GameObject)Instantiate(m_CamerasPlayer[Random.Range(0, m_CamerasPlayer.Length)]);
        cameras.name = "Cameras";

        // The player spawns at the pose of the scene object named "_PLAYER", which the environment
        // scene must contain.
        Transform arrive = GameObject.Find("_PLAYER").transform;
        GameObject player = (GameObject)Instantiate(basePrefabPlayer, arrive.position, arrive.rotation);
        player.name = "Player";

        // Parenting with zeroed local pose makes the camera rig sit on and follow the player.
        cameras.transform.parent = player.transform;
        cameras.transform.localPosition = Vector3.zero;
        cameras.transform.localRotation = Quaternion.identity;
        // NVCharacterBehaviour must exist before LoadHorda, which reads its m_weapons to set each
        // enemy's strongest defense.
        player.AddComponent<NVCharacterBehaviour>();
        GamePlayer gamePlayer = player.AddComponent<GamePlayer>();
        gamePlayer.LoadPlayer();

        yield return new WaitForEndOfFrame();
        List<GameEnemy> gameEnemyList = new List<GameEnemy>();

        // StartCoroutine runs LoadHorda up to its first yield at once, so every enemy is spawned
        // and in gameEnemyList before the next line.
        StartCoroutine(LoadHorda(0, gameEnemyList, player));

        Application.LoadLevelAdditive(m_scnManagers);
        // Waits a frame after the additive load of the managers scene before rage data is loaded.
        yield return 1;

        //load the animations on the enemies
        foreach (GameEnemy enemy in gameEnemyList)
        {
            enemy.LoadRage();
        }
        gamePlayer.LoadRage();

        // Random.Range with ints excludes the upper bound, so the song is battle01, battle02 or
        // battle03.
        string battleSong = "battle0" + Random.Range(1, 4);
        AudioManager.GetInstance().ChangeBackgroundSong(battleSong);

        if (InitData.KillTheVatosButton)
        {
            // When the InitData flag is set, a button prefab from Resources is parented under this
            // HUD panel and placed 700 units above its origin.
            Transform parent = GameObject.Find("HUDNGUI/UIPanel - 2D UI").transform;
            var killButton = (GameObject)Instantiate(Resources.Load("KillTheFuckinVatosButton"));
            killButton.transform.parent = parent;
            killButton.transform.localPosition = Vector3.up * 700f;
        }

        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        // Removes the placeholder child if present, then after one more frame unloads assets no
        // longer referenced.
        if (this.transform.Find("EmptySceneObj") != null)
        {
            DestroyImmediate(this.transform.Find("EmptySceneObj").gameObject);
        }
        yield return new WaitForEndOfFrame();

        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Spawns one horde from m_lstEnemies[numHorda]. Horde 0 uses one spawn point per enemy, e.g.
    /// three enemies land on _ARRIVE_ENEMYS_POS_1, _2 and _3; later hordes all use spawn point 4.
    /// </summary>
    public IEnumerator LoadHorda(int numHorda, List<GameEnemy> gameEnemyList, GameObject player)
    {
        int countEnemy = 1;

        if (numHorda > 0)
        {
            arriveEnemy = GameObject.Find("_ARRIVE_ENEMYS_POS_" + 4).transform;
            arriveOriginal = arriveEnemy.position;
        }
        foreach (Enemy enemy in m_Confrotation.m_lstEnemies[numHorda])
        {
            if (numHorda <= 0)
            {
                arriveEnemy = GameObject.Find("_ARRIVE_ENEMYS_POS_" + countEnemy).transform;
            }
            else
            {
                // Later hordes scatter each enemy within a 1.4 radius around spawn point 4 on the
                // ground plane.
                Vector2 newPosition = Random.insideUnitCircle * 1.4f;
                arriveEnemy.position += new Vector3(newPosition.x, 0f, newPosition.y);
            }

            EnemyMaterialDef enemyDef = EnemyMaterialDef.GetVariation(enemy.m_strVariation);
            if (enemyDef == null)
            {
                // An unknown variation name falls back to the first listed variation.
                enemyDef = EnemyMaterialDef.GetVariation(EnemyMaterialDef.VariationNamesList[0]);
            }
            //load the enemy and his cameras, animations and map the character
            var enemyPath = "NV_Characters/Enemies/Prefabs/" + enemyDef.enemyPrefab;
            GameObject enemyVariation = (GameObject)Instantiate(Resources.Load(enemyPath, typeof(GameObject)) as GameObject, arriveEnemy.position, arriveEnemy.rotation);
            enemyVariation.name = "Enemy" + countEnemy;
            var cameras = (GameObject)Instantiate(m_CamerasPlayer[Random.Range(0, m_CamerasPlayer.Length)]);
            cameras.name = "Cameras";
            cameras.transform.parent = enemyVariation.transform;
            cameras.transform.localPosition = Vector3.zero;
            cameras.transform.localRotation = Quaternion.identity;

            enemyVariation.AddComponent<NVCharacterBehaviour>();
            enemyVariation.AddComponent<AnimatorManager>();
            enemyVariation.AddComponent<NavMeshAgent>();
            GameEnemy gameEnemy = enemyVariation.AddComponent<GameEnemy>();
            gameEnemyList.Add(gameEnemy);
            // Definition, ability, archetype and variation are set before CalculateStats and
            // LoadEnemy, which come after them.
            gameEnemy.enemyDefinition = enemy;
            gameEnemy.enemyAbility = new Ability(Ability.GetAbility(enemy.m_strAbility));
            gameEnemy.enemyArchetype = Archetype.GetArchetype(enemy.m_strArchetype);
            gameEnemy.enemyVariation = enemyDef;
            gameEnemy.CalculateStats();
            gameEnemy.LoadEnemy(enemyDef);
            enemyVariation.tag = "Enemies";

            gameEnemy.CalculateStrongestDefense(player.GetComponent<NVCharacterBehaviour>().m_weapons);
            gameEnemy.CalculateStrongestAttack();

            countEnemy++;

            // Restores spawn point 4 so each random offset starts from its original position
            // instead of adding up.
            if (numHorda > 0)
                arriveEnemy.position = arriveOriginal;
        }
        yield return 1;
    }


    /// <summary>
    /// Calls LoadRage on each enemy; the list is passed by ref but only read.
    /// </summary>
    public void LoadEnemiesRageSpline(ref List<GameEnemy> gameEnemyList)
    {
        foreach (var enemy in gameEnemyList)
        {
            enemy.LoadRage();
        }
    }
}
