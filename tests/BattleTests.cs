// The confrontation: a guest game's first fight from the main menu, through the host's
// scn_LoadScene, the street and scn_Managers: choosing the enemy, the attack puzzle and its hit, the
// enemy's attack and the swipe defence, items and grenades, waves, victory, defeat and the way out,
// the tutorial blocks, the debug instant win and the debug confrontation picker.
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests : HostTest
{
    static string State { get { return GameManager.s_current == null ? null : GameManager.s_current.m_currState; } }

    static float EnemyHealth { get { return GameManager.s_current.m_BattleActions.m_enemy.m_health; } }

    // Runs frames until the condition holds, for at most the given game time.
    static bool Until(System.Func<bool> done, float seconds)
    {
        for (float t = 0f; t < seconds && !done(); t += Engine.FrameTime) Engine.Frame();
        return done();
    }

    // An option, block or arrow that takes touches now.
    static bool Ready(string alias)
    {
        GameObject go = GameObject.Find(alias);
        return go != null && go.transform.parent.GetComponent<Collider>().enabled;
    }

    void Press(string alias)
    {
        Assert.True(Until(() => Ready(alias), 10f), alias + " in " + State);
        Cmd("click " + alias);
    }

    // The main menu, with swipes over the whole screen (InitData's dragAllScreen, as the defence
    // tutorial needs) and fixed random numbers.
    void BootForBattle()
    {
        Boot();
        Random.seed = 9;
        InitData.DragAllScreen = true;
    }

    // A guest game from the main menu into mission 1's first fight (its opening comic skipped), with
    // the tutorial blocks the main menu's InitData holds.
    void StartBattle(System.Action before = null)
    {
        BootForBattle();
        var init = GameObject.Find("InitData").GetComponent<InitData>();
        if (init.NumberOfTutorialBlock.Count < 5) Scenes.AddTutorialBlocks(init.TypeOfTutorialBlock, init.NumberOfTutorialBlock);
        if (before != null) before();
        Cmd("click SignUp_Button");
        Cmd("wait 5");
        Cmd("click SkipComic");
        Assert.True(Until(() => State == "Action_Arrive" && Ready("Option_Go"), 15f));
    }

    // The debug picker of the main menu straight into a confrontation of mission 1.
    void PickBattle(string confrontation, System.Action before = null)
    {
        BootForBattle();
        if (before != null) before();
        GameObject.Find("ConfrontationList").GetComponent<UIPopupList>().value = confrontation;
        Cmd("click LoadConfrontationPopup/Go");
        Assert.True(Until(() => State == "Action_Arrive" && Ready("Option_Go"), 15f));
    }

    // From the arrival to the enemy chooser and, with the enemy chosen, the attack puzzle.
    void OpenPuzzle()
    {
        Press("Option_Go");
        Press("Option_Attack");
        Assert.True(Until(() => GameObject.Find("EnemyFrame1/Choose") != null, 5f));
        Cmd("wait 1");
        Cmd("click EnemyFrame1/Choose");
        Assert.True(Until(() => GameObject.Find("ChooseAttack/Go") != null, 5f));
        Cmd("wait 3");
    }

    // The tutorial's first step: past its two explanations, the hinted fist dragged into the combo.
    void PlaceTheHintedFist()
    {
        Cmd("click TutoNext");
        Cmd("wait 1");
        Cmd("click TutoNext");
        Cmd("send Block6 OnDrag -200,0");
        Cmd("wait 3");
    }

    // A swipe along the current arrow (or against it), on the whole-screen area when InitData has it.
    void Swipe(bool well)
    {
        Cmd("wait 0.1");
        Vector3 up = GameObject.Find("Arrow").transform.parent.up * (well ? 100f : -100f);
        Cmd("send " + (InitData.DragAllScreen ? "SwipeScreen" : "Arrow") + " OnDrag " + up.x + "," + up.y);
    }

    // Plays as a player would until done: follows the tutorial's texts and hints, attacks the first
    // enemy with the blocks it can use, defends by swiping every arrow (its way, or against it) and
    // takes the counter attack.
    bool Fight(System.Func<bool> done, bool swipeWell = true)
    {
        for (float t = 0f; t < 400f && !done(); t += 0.5f)
        {
            if (GameObject.Find("TutoNext") != null) Cmd("click TutoNext");
            else if (GameObject.Find("SwipeDefense/TutoExp") != null) Cmd("click SwipeDefense/TutoExp");
            else if (GameObject.Find("Arrow") != null) { Swipe(swipeWell); continue; }
            else if (GameObject.Find("EnemyFrame1/Choose") != null) Cmd("click EnemyFrame1/Choose");
            else if (GameObject.Find("ChooseAttack/Go") != null)
            {
                var blocks = Object.FindObjectsOfType<WeaponInfoPuzzle>();
                var hinted = blocks.FirstOrDefault(b => b.m_SpriteDragTuto.activeSelf);
                var usable = blocks.FirstOrDefault(b => b.m_PointsUse != 0 && b.m_uiDrag.enabled && !b.m_puzzle.isTuto);
                if (hinted != null) Cmd("send Block" + hinted.PosInRow + " OnDrag " + (hinted.m_SpriteDragTuto.transform.localScale.x > 0f ? "-200,0" : "100,0"));
                else if (usable != null) Cmd("send Block" + usable.PosInRow + " OnDrag -200,0");
                else Cmd("click ChooseAttack/Go");
            }
            else foreach (string o in new[] { "Option_Attack", "Option_Go" }) if (Ready(o)) { Cmd("click " + o); break; }
            Cmd("wait 0.5");
        }
        return done();
    }

    // The characters' states run through StateMachineBehaviourEx's dispatch and NVAgentBehaviour walks
    // them with their NavMeshAgent: Arriving brings the player to its mark, the attack runs it to its enemy.
    [Fact]
    public void TheStatesWalkThePlayerToItsMarkAndItsAttackRunsItUpToItsEnemy()
    {
        StartBattle();
        NVCharacterBehaviour player = GameManager.s_current.m_BattleActions.m_player;
        Assert.True(player.GetComponent<Arriving>().enabled && player.Agent.velocity.magnitude > 0f);
        Assert.True(Until(() => !player.GetComponent<Arriving>().enabled, 10f));
        Assert.True(Vector3.Distance(player.transform.position, GameObject.Find("_ARRIVE").transform.position) <= 1f);
        OpenPuzzle();
        PlaceTheHintedFist();
        float before = Vector3.Distance(player.transform.position, player.EnemyTransform.position), closest = before;
        bool ran = false;
        Cmd("click ChooseAttack/Go");
        for (float t = 0f; t < 6f; t += Engine.FrameTime)
        {
            Engine.Frame();
            ran |= "RunToAttackPosition".Equals("" + player.GetComponent<Attack>().currentState) && player.Agent.velocity.magnitude > 0f;
            closest = Mathf.Min(closest, Vector3.Distance(player.transform.position, player.EnemyTransform.position));
        }
        Assert.True(ran);
        Assert.True(closest < before - 1f, before + " -> " + closest);
    }

    [Fact]
    public void ChoosingTheEnemyOpensThePuzzleAndTheAttackLowersItsHealth()
    {
        StartBattle();
        OpenPuzzle();
        Assert.Equal("Enemy1", GameManager.s_current.m_BattleActions.m_player.EnemyTransform.name);
        Cmd("click TutoNext");
        Cmd("wait 1");
        Cmd("click TutoNext");
        Assert.Equal("Fist 1 <- drag left", LabelAt("Block6").text);
        Cmd("send Block6 OnDrag -200,0");
        Cmd("wait 3");
        Assert.Equal("1", LabelAt("Combo1/Frame1/Number").text);
        Cmd("click ChooseAttack/Go");
        Assert.True(Until(() => State == "Anim_Normal_Attack", 5f));
        Assert.True(Fight(() => EnemyHealth < 30f));
        Assert.StartsWith("+ ", LabelAt("HitDamage(Clone)/Text").text);
        NoExceptions();
    }

    // A double punch (Punch2 or Punch4) hits twice, each hit half the damage: the enemy loses all of it.
    // The damage is the attack (10) plus the attack times its ratio to the enemy's resistance (11) over 10.
    [Fact]
    public void ADoublePunchDealsItsWholeDamage()
    {
        StartBattle();
        OpenPuzzle();
        PlaceTheHintedFist();
        NVCharacterBehaviour player = GameManager.s_current.m_BattleActions.m_player;
        Random.seed = 1;
        Cmd("click ChooseAttack/Go");
        Assert.True(Until(() => State == "Action_Defend", 10f), State);
        Assert.Equal(2, player.NumberOfHits);
        Assert.Equal(10f + 10f * (10f / 11f / 10f), player.DamageToApply, 3);
        Assert.Equal(30f - player.DamageToApply, EnemyHealth, 3);
        NoExceptions();
    }

    // A fight picked on the main menu, with no attack built (Go at once): the enemy attacks and the
    // first arrow to swipe shows.
    void DefendAgainst(string confrontation)
    {
        PickBattle(confrontation);
        OpenPuzzle();
        Cmd("click ChooseAttack/Go");
        Assert.True(Until(() => State == "Action_Defend", 10f));
        Press("Option_Go");
        Assert.True(Until(() => GameObject.Find("Arrow") != null, 10f));
    }

    [Fact]
    public void TheEnemysBlowWaitsForTheSwipesAndAMissedSwipeCostsHealth()
    {
        DefendAgainst("confrontation03");
        Assert.True(GameManager.s_current.m_BattleActions.m_enemy.Animator.speed < 1f);
        Cmd("wait 2");
        Assert.Equal(100f, Player.CurrentHealth);
        Swipe(false);
        Assert.True(Until(() => Player.CurrentHealth < 100f, 5f));
        Assert.Equal("BAD", Object.FindObjectsOfType<UILabel>().Single(l => l.name == "Bad").text);
        NoExceptions();
    }

    // Confrontation03's enemy sends seven arrows: six of seven swiped well is still an evade.
    [Fact]
    public void SwipingAllButTheLastArrowStillAvoidsTheBlow()
    {
        DefendAgainst("confrontation03");
        var battle = GameManager.s_current.m_BattleActions;
        int arrows = CombatResolutions.ArrowSpawnQuantity(battle.m_player, battle.m_enemy);
        for (int i = 0; i < arrows; i++)
        {
            Assert.True(Until(() => GameObject.Find("Arrow") != null, 2f), "arrow " + i);
            Swipe(i < arrows - 1);
        }
        Assert.True(Until(() => State == "Action_Second_Defend", 10f), State);
        Assert.Equal(100f, Player.CurrentHealth);
        NoExceptions();
    }

    // The enemy's attack waits 5 seconds for the defence's Go, then the defence starts on its own.
    [Fact]
    public void AnUnansweredDefendOptionRunsOutAndTheArrowsShow()
    {
        PickBattle("confrontation03");
        OpenPuzzle();
        Cmd("click ChooseAttack/Go");
        Assert.True(Until(() => State == "Action_Defend" && Ready("Option_Go"), 10f));
        Assert.True(Until(() => GameObject.Find("Arrow") != null, 10f), State);
        NoExceptions();
    }

    [Fact]
    public void EveryArrowSwipedAvoidsTheBlowAndOpensTheCounterAttack()
    {
        DefendAgainst("confrontation03");
        SwipeDefensePanel defence = Object.FindObjectOfType<SwipeDefensePanel>();
        while (Until(() => GameObject.Find("Arrow") != null || !defence.isActive, 2f) && defence.isActive) Swipe(true);
        Assert.True(Until(() => State == "Action_Counter_Attack", 10f));
        Assert.Equal(100f, Player.CurrentHealth);
        Press("Option_Go");
        Assert.True(Until(() => State == "Anim_Firts_Counter_Attack", 5f));
        NoExceptions();
    }

    // Takes cover from the arrival: the panel of items and grenades opens.
    void TakeCover()
    {
        Press("Option_Go");
        Assert.True(Until(() => Ready("Option_Attack"), 10f));
        Press("Option_TakeCover");
        Assert.True(Until(() => State == "Action_Take_Cover" && GameObject.Find("ItemList/Items") != null, 10f));
        Until(() => false, 1f);
    }

    [Fact]
    public void UnderCoverAHealthPackHealsAndAdrenalineGivesEnergy()
    {
        PickBattle("confrontation03", () =>
        {
            DataCombatItems.current.m_HealthPacks = 1;
            DataCombatItems.current.m_AdrenalinePacks = 1;
            Player.CurrentHealth = 50f;
        });
        TakeCover();
        Cmd("click ItemList/Items/Item0/Use");
        Assert.True(Player.CurrentHealth > 50f);
        Assert.Equal(0, DataCombatItems.current.m_HealthPacks);
        Assert.Equal("x 0", LabelAt("ItemList/Items/Item0/Quantity").text);

        GameManager.s_current.m_panelsManager.m_CurrentEnergy = 40;
        Cmd("click ItemList/Items/Item1/Use");
        Assert.True(GameManager.s_current.m_panelsManager.m_CurrentEnergy > 40);
        Assert.Equal(0, DataCombatItems.current.m_AdrenalinePacks);
        NoExceptions();
    }

    [Fact]
    public void AHealthPackIsKeptAtFullHealth()
    {
        PickBattle("confrontation03", () => DataCombatItems.current.m_HealthPacks = 1);
        TakeCover();
        Cmd("click ItemList/Items/Item0/Use");
        Assert.Equal(1, DataCombatItems.current.m_HealthPacks);
    }

    [Fact]
    public void AnExplosiveGrenadeThrownAtAnEnemyKillsItAndWinsTheFight()
    {
        PickBattle("confrontation03", () => DataCombatItems.current.SetGranade(DataCombatItems.CombatItemsType.Individual_Explosive, 1));
        TakeCover();
        Cmd("click ItemList/Grenades/Granade2/Use");
        Assert.True(Until(() => GameObject.Find("ChooseEnemy/EnemyFrame1/Choose") != null, 5f));
        Until(() => false, 1f);
        Cmd("click ChooseEnemy/EnemyFrame1/Choose");
        Assert.Equal(0, DataCombatItems.current.GetGranade(DataCombatItems.CombatItemsType.Individual_Explosive));
        Assert.True(Until(() => State == "Anim_Victory", 20f), State);
        NoExceptions();
    }

    [Fact]
    public void AGroupDistractionGrenadeMakesEveryEnemyCoughAndGoesBackToThePool()
    {
        PickBattle("confrontation02", () => DataCombatItems.current.SetGranade(DataCombatItems.CombatItemsType.Group_Distraction, 1));
        TakeCover();
        Cmd("click ItemList/Group");
        Cmd("click ItemList/Grenades/Granade0/Use");
        var enemies = GameManager.s_current.m_BattleActions.m_enemiesManager.m_activeEnemies;
        Assert.Equal(2, enemies.Count);
        Assert.True(Until(() => enemies.All(e => e.CurrentState == NVAgentBehaviour.AgentState.Cough), 10f));
        Assert.Equal(0, DataCombatItems.current.GetGranade(DataCombatItems.CombatItemsType.Group_Distraction));
        // Its smoke's looping sound lasts until the grenade stops it and goes back to the pool.
        Assert.True(Until(() => GrenadeManager.grenades.Count == 3, 15f));
        NoExceptions();
    }

    [Fact]
    public void WhenTheFirstWaveFallsTheNextArrives()
    {
        PickBattle("confrontation02", () => DataCombatItems.current.SetGranade(DataCombatItems.CombatItemsType.Group_Explosive, 1));
        EnemyBattleManager enemies = GameManager.s_current.m_BattleActions.m_enemiesManager;
        TakeCover();
        Cmd("click ItemList/Group");
        Cmd("click ItemList/Grenades/Granade2/Use");
        Assert.True(Until(() => enemies.CurrentHorde == 2, 20f));
        Assert.True(Until(() => enemies.m_activeEnemies.Count == 1 && State == "Action_Take_Cover", 10f), State);
        Assert.Equal("E_BS_Pipe", enemies.m_activeEnemies[0].GameEnemy.enemyDefinition.m_nWeaponID);
        Assert.Equal(2, FightManager.Instance.EnemiesDefeated);
        NoExceptions();
    }

    [Fact]
    public void WinningTheFirstFightPaysItsRewardsAndMissionOneGoesOnToTheNext()
    {
        StartBattle();
        int bills = PlayerPrefs.GetInt("softcurrency");
        Assert.True(Fight(() => State == "Anim_Victory"));
        Assert.True(Until(() => Ready("Option_Exit"), 10f));
        Assert.True(PlayerPrefs.GetInt("exp") >= 60);
        Assert.Equal(bills + 50, PlayerPrefs.GetInt("softcurrency"));
        Assert.Equal(1, PlayerPrefs.GetInt("mission_1_0"));
        Assert.Equal(100, PlayerPrefs.GetInt("mission_1_Porcentage_1"));
        Assert.Equal("+ 50 bills", LabelAt("FinalInfoBox/Bills").text);
        Assert.Equal("Victory!", LabelAt("FinalBigMessage/Message").text);

        Cmd("click Option_Exit");
        Assert.True(Until(() => LoadScene.m_Confrotation.m_strName == "confrontation02" && State == "Action_Arrive", 20f));
        NoExceptions();
    }

    [Fact]
    public void LosingAFightOfMissionOneReplaysIt()
    {
        PickBattle("confrontation03", () => Player.CurrentHealth = 10f);
        int exp = PlayerPrefs.GetInt("exp");
        Assert.True(Fight(() => State == "Anim_Defeat", false));
        Assert.True(Until(() => Ready("Option_Exit"), 10f));
        Assert.Equal("Defeated", LabelAt("FinalBigMessage/Message").text);
        Assert.Equal(exp, PlayerPrefs.GetInt("exp"));
        Assert.Equal(0, PlayerPrefs.GetInt("mission_1_2"));
        Assert.Equal(Player.GetMaxHealth, Player.CurrentHealth);

        Cmd("click Option_Exit");
        Assert.True(Until(() => State == "Action_Arrive", 20f));
        Assert.Equal("confrontation03", LoadScene.m_Confrotation.m_strName);
        NoExceptions();
    }

    [Fact]
    public void ThePickerAndTheDebugWinEndMissionOnesLastFightUnlockMissionTwoAndTheWayOutIsTheLair()
    {
        PickBattle("confrontation03");
        Assert.Equal("confrontation03", LoadScene.m_Confrotation.m_strName);
        Assert.Equal("E_BS_Pipe", GameManager.s_current.m_BattleActions.m_enemy.GameEnemy.enemyDefinition.m_nWeaponID);
        Cmd("click KillTheFuckinVatosButton(Clone)");
        Assert.True(Until(() => State == "Anim_Victory" && Ready("Option_Exit"), 10f));
        Assert.Equal(1, PlayerPrefs.GetInt("mission_1_2"));
        // Its first win unlocks mission 2, where the radio turns.
        Assert.Equal(100, PlayerPrefs.GetInt("mission_2"));
        Assert.Equal(100, PlayerPrefs.GetInt("mission_2_Porcentage_0"));
        Assert.Equal(2, PlayerPrefs.GetInt("radio_mission"));
        Cmd("click Option_Exit");
        Assert.True(Until(() => Application.loadedLevelName == "scn_Lair", 10f));
        // The way out saves the win among the battles fought.
        Assert.Equal(1, PlayerPrefs.GetInt("battlesFought"));
        Assert.Equal(1, PlayerPrefs.GetInt("battlesWon"));
        NoExceptions();
    }

    // The blocks slide into the puzzle one after another and take a drag only once they are in place:
    // the hinted block dragged before its slide stays where it is, and is used when dragged after it.
    [Fact]
    public void APuzzleBlockTakesNoDragWhileItSlidesIn()
    {
        StartBattle();
        Press("Option_Go");
        Press("Option_Attack");
        Assert.True(Until(() => GameObject.Find("EnemyFrame1/Choose") != null, 5f));
        Cmd("wait 1");
        Cmd("click EnemyFrame1/Choose");
        Cmd("click TutoNext");
        Cmd("wait 0.5");
        Cmd("click TutoNext");
        Cmd("send Block6 OnDrag -200,0");
        Cmd("wait 2.5");
        Assert.Equal("Fist 1 <- drag left", LabelAt("Block6").text);
        Cmd("send Block6 OnDrag -200,0");
        Cmd("wait 0.3");
        Assert.Equal("Kick 3", LabelAt("Block0").text);
        NoExceptions();
    }

    // Mission 2's one fight finishes the last mission and rings the radio call at once; the way out of a
    // later mission is the city.
    [Fact]
    public void WinningMissionTwoFinishesTheLastMissionAndRingsTheRadioCall()
    {
        PickBattle("confrontation05", () => GameObject.Find("MissionList").GetComponent<UIPopupList>().value = "mission02");
        Cmd("click KillTheFuckinVatosButton(Clone)");
        Assert.True(Until(() => State == "Anim_Victory" && Ready("Option_Exit"), 10f));
        Assert.Equal(1, PlayerPrefs.GetInt("mission_2_FINISHED "));
        Assert.Equal(3, PlayerPrefs.GetInt("cellphone_lastNoRead_"));
        Cmd("click Option_Exit");
        Assert.True(Until(() => Application.loadedLevelName == "scn_Cityview", 10f));
        NoExceptions();
    }

    [Fact]
    public void TheFirstFightDealsTheTutorialBlocksAndTakesOnlyTheHintedOne()
    {
        StartBattle();
        OpenPuzzle();
        Assert.Equal(new[] { "Fist 1", "Weapon 3", "Kick 1", "Weapon 3", "Weapon 1", "Kick 2", "Fist 1" },
            Enumerable.Range(0, 7).Select(i => LabelAt("Block" + i).text));
        Cmd("click TutoNext");
        Cmd("wait 1");
        Cmd("click TutoNext");
        Cmd("send Block0 OnDrag -200,0");
        Assert.True(Object.FindObjectsOfType<WeaponInfoPuzzle>().All(b => !b.m_used));
        Cmd("send Block6 OnDrag -200,0");
        Cmd("wait 3");
        Assert.Equal("Kick 3", LabelAt("Block0").text);
        Assert.Equal("Press go to use the combo you prepared", LabelAt("ChooseAttack/TutoExp/Text").text);
        Assert.True(GameSettingsManager.TutorialActive);
        NoExceptions();
    }
}
