// The confrontation: scn_LoadScene (the mission flow's persistent LoadScene), the environment scene the
// confrontations name (the markers the battle finds by name) and scn_Managers, loaded on top of it
// (the GameManager with its state tree, the panels the states show, the HUD and the battle cameras).
// The touch screen's part for objects the game clones under one name (option boxes, attack blocks,
// defence arrows) is a child alias named for what the player sees, which passes touches on.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    public const string StreetScene = "scn_Env_Street";

    static partial void RegisterBattle()
    {
        Engine.RegisterScene("scn_LoadScene", BattleLoad);
        Engine.RegisterScene(StreetScene, BattleEnvironment);
        Engine.RegisterScene("scn_Managers", BattleManagers);
    }

    // The attack blocks of the battle tutorial (mission 1's first confrontation), InitData's inspector
    // lists in the main menu: for each block its number (a weight, 4 for an energy block) and its kind
    // (0 fist, 1 kick, 2 weapon). The first seven fill the puzzle (the seventh is the first block shown),
    // the rest refill it in order as the tutorial's steps use and discard blocks; InitData's Awake adds
    // the two stamina blocks that end the list.
    static readonly int[,] TutorialBlocks =
    {
        { 1, 0 }, { 2, 1 }, { 1, 2 }, { 3, 2 }, { 1, 1 }, { 3, 2 }, { 1, 0 }, { 3, 1 }, { 3, 0 }, { 4, 0 },
        { 1, 1 }, { 2, 0 }, { 2, 2 }, { 1, 0 }, { 2, 1 }, { 3, 2 }, { 2, 0 }, { 1, 1 }, { 2, 2 }, { 3, 0 }
    };

    // Puts the tutorial blocks at the front of InitData's lists.
    public static void AddTutorialBlocks(List<TypeOfBlock> types, List<NumberOfBlock> numbers)
    {
        for (int i = TutorialBlocks.GetLength(0) - 1; i >= 0; i--)
        {
            numbers.Insert(0, (NumberOfBlock)TutorialBlocks[i, 0]);
            types.Insert(0, (TypeOfBlock)TutorialBlocks[i, 1]);
        }
    }

    static void BattleLoad()
    {
        LoadScene load = Add<LoadScene>(Obj("LoadScene"));
        load.basePrefabPlayer = (GameObject)Resources.Load(Prefabs.PlayerPath);
        load.m_CamerasPlayer = new[] { (GameObject)Resources.Load(Prefabs.CamerasPath) };
    }

    // A street: the player's start and arrival, the enemies' places, the centre of the battle zone, the
    // cover, the escape spot, the ground and the scenery camera pivots.
    static void BattleEnvironment()
    {
        Marker("_PLAYER", new Vector3(0f, 0f, -8f), 0f);
        Marker("_ARRIVE", new Vector3(0f, 0f, -2.5f), 0f);
        Marker("_ARRIVE_ENEMYS_POS_1", new Vector3(0f, 0f, 2f), 180f);
        Marker("_ARRIVE_ENEMYS_POS_2", new Vector3(2.5f, 0f, 3f), 180f);
        Marker("_ARRIVE_ENEMYS_POS_3", new Vector3(-2.5f, 0f, 3f), 180f);
        Marker("_ARRIVE_ENEMYS_POS_4", new Vector3(0f, 0f, 6f), 180f);
        Add<CapsuleCollider>(Marker("_CENTER", Vector3.zero, 0f));
        Marker("ScenaryPivot", new Vector3(6f, 3f, -6f), -45f);
        Marker("_RUN_POS", new Vector3(0f, 0f, -14f), 180f);
        Add<HidePlace>(Marker("HidePlace", new Vector3(-4f, 0f, -4f), 45f)).HideSide = 1;
        GameObject ground = Marker("Ground", Vector3.zero, 0f);
        Add<BoxCollider>(ground).size = new Vector3(40f, 0.1f, 40f);
        GameObject pivots = Obj("_SCENARY_CAMERA_PIVOTS");
        foreach (string pivot in new[] { "ScenaryPivot", "EnemiesPivot", "ArrivePivot", "StealthPivot", "TakeCoverPivot", "TakingCoverPivot", "RunPosPivot" })
            Obj(pivot, pivots).transform.position = new Vector3(0f, 2f, -10f);
    }

    static GameObject Marker(string name, Vector3 position, float yaw)
    {
        GameObject go = Obj(name);
        go.transform.position = position;
        go.transform.rotation = Quaternion.Euler(0f, yaw, 0f);
        return go;
    }

    static void BattleManagers()
    {
        GameObject hud = Obj("HUDNGUI");
        GameObject uiCamera = Obj("Camera", hud);
        uiCamera.tag = "MainCamera";
        Camera ui = Add<Camera>(uiCamera);
        ui.orthographic = true;
        ui.orthographicSize = 1f;
        uiCamera.transform.position = new Vector3(0f, 0f, -10f);
        GameObject panel = Obj("UIPanel - 2D UI", hud, typeof(UIPanel));

        GameObject managerObj = Obj("GameManager");
        GameManager manager = Add<GameManager>(managerObj);
        Add<BattleActions>(managerObj);
        PanelsManager panels = Add<PanelsManager>(managerObj);
        panels.m_UIPanelTransform = panel.transform;
        panels.m_posPivotDefense = new List<Vector3>();

        // The page that turns between states: the page camera holds the page cube.
        GameObject pageCamera = Obj("PageCamera", hud);
        panels.m_pageCamera = Add<Camera>(pageCamera);
        panels.m_pageCamera.depth = -1;
        panels.m_CubePage = Obj("CubePage", pageCamera, typeof(MeshRenderer), typeof(TweenPosition));
        panels.m_completePage = Obj("CompletePage", hud);

        // The frames the states' camera views are drawn in.
        panels.m_blobArray = new RageCameraFrame[3];
        for (int i = 0; i < 3; i++) panels.m_blobArray[i] = Frame("Frame" + i, hud);
        panels.m_blobOutLine = Frame("FrameOutline", hud);
        CamerasController cameras = Add<CamerasController>(Obj("CamerasController"));
        panels.m_cameraController = cameras;

        // The HUD boxes the panels place.
        Stamina stamina = StaminaBox(panel);
        panels.m_InformationBox = stamina.gameObject;
        panels.m_healthPlayer = PlayerHealthBox(panel);
        panels.m_PlayerUI = panels.m_healthPlayer;
        panels.m_healthEnemy = EnemyHealthBox(panel);
        panels.m_EnemyUI = panels.m_healthEnemy;
        panels.m_Energy = EnergyBox(panel, stamina);
        panels.m_FinalBigMessage = BigMessage(panel);
        panels.m_FinalInfoBox = EndInfoBox(panel);
        panels.m_DefenseMessage = Obj("DefenseMessage", panel, typeof(TweenScale));
        panels.m_AttackMessage = Obj("AttackMessage", panel, typeof(TweenScale));
        panels.m_MessageBoxContext = MessageBox("MessageBoxContext");
        panels.m_MessageBoxTutorial = MessageBox("MessageBoxTutorial");
        panels.m_OptionBox = OptionBoxPrefab();

        HitMessages hits = Add<HitMessages>(Obj("HitMessages", panel));
        hits.m_UIPanelTrans = panel.transform;
        hits.m_Defense = HitPrefab("HitDefense");
        hits.m_miss = HitPrefab("HitMiss");
        hits.m_critical = HitPrefab("HitCritical");
        hits.m_Counter = HitPrefab("HitCounter");
        hits.m_damage = HitPrefab("HitDamage");
        manager.m_HitMessagesManager = hits;

        panels.m_EnemyWindow = ChooseEnemyWindow(panel);
        panels.m_AttackWindow = AttackPuzzle(panel);
        ItemListPanel items = ItemWindow(panel);
        panels.m_TakeCoverWindow = items.gameObject;
        items.m_ChooseEnemyPanel = panels.m_EnemyWindow.GetComponent<ChooseEnemyPanel>();
        panels.m_swipeDefensePanel = SwipeDefense(panel);
    }

    static RageCameraFrame Frame(string name, GameObject parent)
    {
        GameObject go = Obj(name, parent, typeof(MeshRenderer), typeof(RageSpline));
        return Add<RageCameraFrame>(go);
    }

    static UISprite Sprite(string name, GameObject parent) { return Add<UISprite>(Obj(name, parent)); }

    static ColliderButton BattleButton(string name, GameObject parent, GameObject target, string id, string text = null)
    {
        GameObject go = Obj(name, parent, typeof(BoxCollider), typeof(UISprite));
        ColliderButton button = Add<ColliderButton>(go);
        button.target = target;
        button.id = id;
        if (text != null) Label("Label", go, text);
        return button;
    }

    // A tutorial text: a label whose LabelLanguageSetter the game gives the text to show.
    static LabelLanguageSetter TutoText(string name, GameObject parent)
    {
        UILabel label = Label(name, parent);
        LabelLanguageSetter setter = Add<LabelLanguageSetter>(label.gameObject);
        setter.LabelID = "";
        return setter;
    }

    // A button that moves a tutorial on to its next text.
    static ColliderButton TutoNext(string name, GameObject parent, GameObject target, string message = "NextTuto")
    {
        ColliderButton button = BattleButton(name, parent, target, name, name == "TutoNext" ? "NEXT" : null);
        button.messageName = message;
        return button;
    }

    static Stamina StaminaBox(GameObject panel)
    {
        GameObject go = Obj("Stamina", panel);
        Stamina stamina = Add<Stamina>(go);
        stamina.m_staminaTextLabel = Label("StaminaPoints", go);
        stamina.m_healthTextLabel = Label("HealthPoints", go);
        stamina.m_levelLabel = Label("Level", go);
        stamina.m_experienceLabel = Label("Experience", go);
        stamina.m_expDescLabel = Label("ExperienceText", go);
        stamina.m_expDescId = "battle_end_exp_desc";
        stamina.m_spriteStamina = Sprite("ExperienceBar", go).transform;
        stamina.m_health = Obj("HealthIcon", go, typeof(TweenScale));
        stamina.m_stamina = Obj("StaminaIcon", go, typeof(TweenScale));
        return stamina;
    }

    static GameObject PlayerHealthBox(GameObject panel)
    {
        GameObject go = Obj("HealthPlayer", panel);
        Add<HealthPlayerBox>(go).m_spriteBar = Sprite("Bar", go).transform;
        return go;
    }

    static GameObject EnemyHealthBox(GameObject panel)
    {
        GameObject go = Obj("HealthEnemy", panel);
        HealthEnemyBox box = Add<HealthEnemyBox>(go);
        box.m_nameEnemyTextMesh = Label("Name", go);
        box.m_levelEnemyTextMesh = Label("Level", go);
        box.m_LevelLanguageId = "battle_level";
        box.m_spriteBar = Sprite("Bar", go).transform;
        return go;
    }

    static GameObject EnergyBox(GameObject panel, Stamina stamina)
    {
        GameObject go = Obj("Energy", panel, typeof(TweenScale));
        Energy energy = Add<Energy>(go);
        Sprite("sprite_box_yellow", Obj("BarEnergy", go));
        energy.m_pivotEnergy = Obj("EnergyPivot", panel).transform;
        energy.m_Stamina = stamina;
        energy.m_LabelEnergyID = "battle_energy";
        return go;
    }

    static GameObject BigMessage(GameObject panel)
    {
        GameObject go = Obj("FinalBigMessage", panel);
        Add<FinalBigMessage>(go).finalBigMessage = Label("Message", go);
        return go;
    }

    static GameObject EndInfoBox(GameObject panel)
    {
        GameObject go = Obj("FinalInfoBox", panel, typeof(TweenScale));
        InfoEndPanel info = Add<InfoEndPanel>(go);
        info.currentLevel = Label("Level", go);
        info.expToNextLevel = Label("ExpToNextLevel", go);
        info.expEarned = Label("ExpEarned", go);
        info.m_expDescText = Label("ExpText", go);
        info.m_expDescId = "battle_end_exp_desc";
        info.m_billsLabel = Label("Bills", go);
        info.m_billsId = "battle_end_bills";
        info.m_experienceId = "battle_end_experience";
        info.m_spriteStamina = Sprite("ExperienceBar", go).transform;
        return go;
    }

    // The speech box of a state (context or tutorial): its beige box, its text and the tail of each side.
    static GameObject MessageBox(string name)
    {
        return Engine.BuildAsset(() =>
        {
            var go = new GameObject(name);
            Label("Text", go);
            Sprite("sprite_R_BOXbeige", go);
            GameObject box = Obj("box", go);
            foreach (string entry in Enum.GetNames(typeof(EntryType)))
                Obj("sprite_" + entry, box, typeof(UISprite)).SetActive(false);
            Add<TextOfGame>(go);
            return go;
        });
    }

    // An option of a state (Fight, Run, ...): a button sending OnPressOption to itself, its bars and
    // its tutorial texts; the alias Option_<event> takes the player's touch.
    static GameObject OptionBoxPrefab()
    {
        return Engine.BuildAsset(() =>
        {
            var go = new GameObject("Button");
            Add<OptionTouch>(Label("Label", go).gameObject);
            Add<BoxCollider>(go);
            OptionBox option = Add<OptionBox>(go);
            option.m_buttonRender = Add<UISprite>(go);
            option.m_greenBar = Sprite("GreenBar", go).transform;
            option.m_grayBar = Sprite("GrayBar", go).transform;
            option.m_whiteBar = Sprite("WhiteBar", go).transform;
            option.m_grayScaleColor = Color.gray;
            option.TutoBlackSprite = Obj("TutoBlack", go);
            option.TutoLeftExpToShow = Obj("TutoLeft", go);
            option.TutoLeftLabelExp = TutoText("Text", option.TutoLeftExpToShow);
            option.TutoRightExpToShow = Obj("TutoRight", go);
            option.TutoRightLabelExp = TutoText("Text", option.TutoRightExpToShow);
            Add<ColliderButton>(go).messageName = "OnPressOption";
            return go;
        });
    }

    // A floating message (a hit, a combo, energy won or spent); the ones the game leaves standing fade
    // out with their animation.
    static GameObject HitPrefab(string name, bool fades = false)
    {
        return Engine.BuildAsset(() =>
        {
            var go = new GameObject(name);
            Add<AnimationHit>(go).m_messageTextWhite = Label("Text", go);
            if (fades) Add<MessageFade>(go);
            return go;
        });
    }

    // The enemy chooser: a frame for each enemy in play (its picture, stats and Choose button, at
    // EnemyFrameN/Choose), the Back button and the portrait camera.
    static GameObject ChooseEnemyWindow(GameObject panel)
    {
        GameObject go = Obj("ChooseEnemy", panel);
        ChooseEnemyPanel chooser = Add<ChooseEnemyPanel>(go);
        chooser.m_LevelLanguageId = "battle_level";
        chooser.m_AttackLanguageId = "battle_attack";
        chooser.m_DefenceLanguageId = "battle_defence";
        chooser.m_ChooseEnemyLanguageId = "battle_choose_enemy";
        chooser.m_ChooseEnemylabel = Label("Title", go);
        chooser.m_EnemyFrames = new List<EnemyInfoPanel>();
        for (int i = 1; i <= 3; i++)
        {
            GameObject frame = Obj("EnemyFrame" + i, go);
            EnemyInfoPanel info = Add<EnemyInfoPanel>(frame);
            info.m_EnemyName = Label("Name", frame);
            info.m_LevelText = Label("LevelText", frame);
            info.m_LevelNumText = Label("Level", frame);
            info.m_AttackText = Label("AttackText", frame);
            info.m_AttackNumText = Label("Attack", frame);
            info.m_DefenceText = Label("DefenceText", frame);
            info.m_DefenceNumText = Label("Defence", frame);
            info.m_HealthEnemy = Label("Health", frame);
            info.m_frameRenderer = Add<MeshRenderer>(Obj("Picture", frame));
            info.m_LineHealth = Sprite("HealthBar", frame).transform;
            info.m_colliderbutton = BattleButton("Choose", frame, go, (i - 1).ToString());
            info.m_ChooseEnemyButton = Label("Label", info.m_colliderbutton.gameObject);
            chooser.m_EnemyFrames.Add(info);
        }
        GameObject camera = Obj("PortraitCamera", go);
        chooser.m_enemyCamera = Add<Camera>(camera);
        chooser.m_buttonReturn = BattleButton("Back", go, go, "Back", "BACK").gameObject;
        chooser.TutoBlack = Obj("TutoBlack", go);
        chooser.TutoExpToShow = Obj("TutoExp", go);
        chooser.TutoLabelExp = TutoText("Text", chooser.TutoExpToShow);
        chooser.TutorialArrow = Obj("TutoArrow", go);
        chooser.TutoLabelArrow = TutoText("Text", chooser.TutorialArrow);
        return go;
    }

    // The attack puzzle: seven blocks (clones of WeaponInfo, each with the alias BlockN) in ScrollAttack,
    // the two combo rows, the energy bar, Go and Back, and the tutorial's highlights and texts.
    static GameObject AttackPuzzle(GameObject panel)
    {
        GameObject go = Obj("ChooseAttack", panel);
        ChooseAttackPuzzle puzzle = Add<ChooseAttackPuzzle>(go);
        Obj("ScrollAttack", go);
        GameObject energy = Obj("Energy", go, typeof(TweenScale));
        UISprite bar = Sprite("sprite_box_yellow", Obj("BarEnergy", energy));
        puzzle.m_WeaponInfo = AttackBlock();
        puzzle.m_InitialPosition = 0f;
        puzzle.m_Separation = 80f;
        puzzle.m_MessageCombo = HitPrefab("ComboMessage", true);
        puzzle.m_Secuence1 = ComboRow("Combo1", go);
        puzzle.m_Secuence2 = ComboRow("Combo2", go);
        AttackEnergyMessages energyMessages = Add<AttackEnergyMessages>(Obj("EnergyMessages", go));
        energyMessages.m_energyMessage = HitPrefab("EnergyMore", true);
        energyMessages.m_energyMessageLess = HitPrefab("EnergyLess", true);
        energyMessages.m_UIPanelTrans = panel.transform;
        puzzle.m_EnergyMessages = energyMessages;
        puzzle.m_ChooseAttackText = Label("Title", go);
        puzzle.m_LabelChooseAttackID = "battle_choose_attack";
        ColliderButton goButton = BattleButton("Go", go, go, "Go");
        puzzle.m_GoText = Label("Label", goButton.gameObject);
        puzzle.m_ButtonGoID = "battle_btn_go";
        puzzle.m_ComboID = "battle_combo";
        puzzle.m_GoButtonScale = Add<TweenScale>(goButton.gameObject);
        puzzle.m_ColorButtonGray = Color.gray;
        puzzle.TutoGoCollider = goButton.gameObject;
        puzzle.TutoGoSprite = goButton.GetComponent<UISprite>();
        puzzle.TutoGoLabel = puzzle.m_GoText;
        puzzle.TutoBackCollider = BattleButton("Back", go, go, "Back", "BACK").gameObject;
        puzzle.TutoBlackSprite = Obj("TutoBlack", go);
        puzzle.TutoGoArrow = Obj("TutoGoArrow", go);
        puzzle.TutoGoExp = TutoNext("TutoNext", go, go).gameObject;
        puzzle.TutoExpToShow = Obj("TutoExp", go);
        puzzle.TutoLabelExp = TutoText("Text", puzzle.TutoExpToShow);
        puzzle.TutoExpToShowArrow = Obj("TutoExpArrow", go);
        puzzle.TutoLabelExpArrow = TutoText("Text", puzzle.TutoExpToShowArrow);
        puzzle.TutoStaminaSprites = new[] { bar };
        puzzle.TutoComboSprites = new UISprite[0];
        puzzle.TutoComboLabelSprites = new UILabel[0];
        return go;
    }

    static ActiveSecuenceAttack ComboRow(string name, GameObject parent)
    {
        GameObject go = Obj(name, parent);
        ActiveSecuenceAttack row = Add<ActiveSecuenceAttack>(go);
        row.m_BG = Obj("BG", go, typeof(UISprite));
        row.m_FramesList = new List<ActiveSecuenceAttack.Frame>();
        for (int i = 1; i <= 5; i++)
        {
            GameObject frame = Obj("Frame" + i, go);
            row.m_FramesList.Add(new ActiveSecuenceAttack.Frame
            {
                m_Frame = frame,
                m_NumberLabel = Label("Number", frame),
                m_FrameSprite = Add<UISprite>(frame),
                m_PlaceHolder = Sprite("Kind", frame)
            });
        }
        return row;
    }

    // One attack block: dragged left past 180 it is used, right past 75 discarded.
    static GameObject AttackBlock()
    {
        return Engine.BuildAsset(() =>
        {
            var go = new GameObject("WeaponInfo");
            go.AddComponent<BoxCollider>();
            WeaponInfoPuzzle block = Add<WeaponInfoPuzzle>(go);
            block.m_uiDrag = Add<UIDragObject>(go);
            block.m_ColliderButton = Add<ColliderButton>(go);
            block.m_Box1 = Obj("Box1", go);
            block.m_Box2 = Obj("Box2", go);
            block.m_Box3 = Obj("Box3", go);
            block.m_BGSprite = Sprite("BG", block.m_Box1);
            block.m_SpriteAttack = Sprite("Kind", block.m_Box1);
            block.m_WeaponWeight = Label("Weight", block.m_Box1);
            block.m_WeaponImageSprite = Sprite("WeaponIcon", block.m_Box2);
            block.m_BGSprite2 = Sprite("BG", block.m_Box2);
            block.m_BGSprite3 = Sprite("BG", block.m_Box3);
            block.m_SpriteAttack3 = Sprite("Kind", block.m_Box3);
            block.m_WeaponWeight3 = Label("Weight", block.m_Box3);
            block.m_SpriteDragTuto = Obj("DragHint", go, typeof(TweenPosition));
            Add<BlockTouch>(Obj("Touch", go));
            return go;
        });
    }

    // The items and grenades of the take-cover panel: health and adrenaline (Item0, Item1), a row per
    // grenade kind (GranadeN), and the Individual/Group switch.
    static ItemListPanel ItemWindow(GameObject panel)
    {
        GameObject go = Obj("ItemList", panel);
        ItemListPanel list = Add<ItemListPanel>(go);
        GameObject itemsObj = Obj("Items", go);
        list.m_myItemsText = Label("Title", go);
        list.m_ColorButtonGray = Color.gray;
        list.m_LetterGray = Color.gray;
        list.m_ItemsList = new List<ItemInfoPanel>();
        for (int i = 0; i < 2; i++) list.m_ItemsList.Add(ItemRow("Item" + i, itemsObj, false));
        GameObject grenades = Obj("Grenades", go, typeof(UIPanel));
        list.m_UIScrollView = Add<UIScrollView>(grenades);
        list.m_GranadeInfosList = new List<ItemInfoPanel>();
        for (int i = 0; i < 3; i++) list.m_GranadeInfosList.Add(ItemRow("Granade" + i, grenades, true));
        ColliderButton individual = BattleButton("Individual", go, go, "Individual");
        list.m_IndividualSprite = individual.GetComponent<UISprite>();
        list.m_IndividualLabel = Label("Label", individual.gameObject, "INDIVIDUAL");
        ColliderButton group = BattleButton("Group", go, go, "Group");
        list.m_GroupSprite = group.GetComponent<UISprite>();
        list.m_GroupLabel = Label("Label", group.gameObject, "GROUP");
        list.TutoExpToShow = Obj("TutoExp", go);
        list.TutoLabelExp = TutoText("Text", list.TutoExpToShow);
        TutoNext("TutoNext", list.TutoExpToShow, go);
        return list;
    }

    static ItemInfoPanel ItemRow(string name, GameObject parent, bool grenade)
    {
        GameObject go = Obj(name, parent, typeof(BoxCollider));
        ItemInfoPanel row = Add<ItemInfoPanel>(go);
        row.m_ItemNameText = Label("Name", go);
        row.m_SpriteName = Sprite("NameBox", go);
        row.m_QuantityText = Label("Quantity", go);
        row.m_ItemBackgroundSprite = Sprite("Background", go);
        row.m_colliderbutton = BattleButton("Use", go, null, name);
        row.m_UseSprite = row.m_colliderbutton.GetComponent<UISprite>();
        row.m_UseText = Label("Label", row.m_colliderbutton.gameObject);
        if (grenade)
        {
            row.m_ItemIconSprite = Sprite("Icon", go);
            row.m_DescriptionText = Label("Description", go);
        }
        return row;
    }

    // The defence: twelve places for the arrows, the arrow the game clones (its alias Arrow says which
    // way to swipe; it takes the swipe itself unless the whole-screen area does), the whole-screen swipe
    // area and the tutorial's texts.
    static SwipeDefensePanel SwipeDefense(GameObject panel)
    {
        GameObject go = Obj("SwipeDefense", panel);
        SwipeDefensePanel swipe = Add<SwipeDefensePanel>(go);
        swipe._pivots = new GameObject[AttackAndDefense.m_AttackDefense.m_Defense.m_MaxArrows];
        for (int i = 0; i < swipe._pivots.Length; i++)
        {
            swipe._pivots[i] = Obj("Pivot" + i, go);
            swipe._pivots[i].transform.localPosition = new Vector3((i % 4 - 1.5f) * 0.4f, (i / 4 - 1f) * 0.4f, 0f);
        }
        swipe.Button = Engine.BuildAsset(() =>
        {
            var arrow = new GameObject("SwipeButton");
            arrow.AddComponent<BoxCollider>().enabled = false;
            arrow.AddComponent<TweenScale>();
            SwipeButton button = Add<SwipeButton>(arrow);
            GameObject message = Obj("Message", arrow);
            SwipeButtonMessage rating = Add<SwipeButtonMessage>(message);
            rating.ScaleTween = Add<TweenScale>(message);
            rating.BadSwipe = Label("Bad", message, "BAD").gameObject;
            rating.GoodSwipe = Label("Good", message, "GOOD").gameObject;
            rating.GreatSwipe = Label("Great", message, "GREAT").gameObject;
            rating.ExcellentSwipe = Label("Excellent", message, "EXCELLENT").gameObject;
            foreach (Transform t in message.transform) t.gameObject.SetActive(false);
            button.SwipeButtonMessage = rating;
            Add<ArrowTouch>(Obj("Touch", arrow));
            return arrow;
        });
        GameObject screen = Obj("SwipeScreen", go, typeof(BoxCollider));
        Add<SwipeScreen>(screen);
        Add<ScreenSwipe>(screen);
        swipe.swipeCollider = screen.GetComponent<Collider>();
        swipe.TutoTextDefPhaExp = "This is the defense phase";
        swipe.TutoTextNumberArrow = "The number of arrows depends on your defence against the enemy";
        swipe.TutoTextFirstArrow = "You need to swipe over the arrow";
        swipe.TutoTextSecondArrow = "You need to swipe in the direction of the arrow";
        swipe.TutoTextThirdArrow = "You can swipe anywhere on the screen in the direction of the arrow";
        swipe.TutoExpToShow = TutoNext("TutoExp", go, go, "TutoNextText").gameObject;
        swipe.TutoLabelExp = TutoText("Text", swipe.TutoExpToShow);
        swipe.TutoBlackSprite = Obj("TutoBlack", go);
        swipe.TutoGoBox = TutoNext("TutoNext", go, go, "TutoNextText").gameObject;
        swipe.TutoArrowExpToShow = Obj("TutoArrowExp", go);
        swipe.TutoArrowLabelExp = TutoText("Text", swipe.TutoArrowExpToShow);
        return swipe;
    }
}

// A touch on an alias reaches the object it stands for (its parent), as long as that object's collider
// takes touches.
public class TouchAlias : MonoBehaviour
{
    protected GameObject Target { get { return transform.parent.gameObject; } }

    bool Touchable
    {
        get
        {
            Collider c = Target.GetComponent<Collider>();
            if (c != null && !c.enabled) Debug.Log(name + " takes no touch");
            return c == null || c.enabled;
        }
    }

    void OnPress(bool down) { if (Touchable) Target.SendMessage("OnPress", down, SendMessageOptions.DontRequireReceiver); }
    void OnClick() { if (Touchable) Target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver); }
    void OnDrag(Vector2 delta) { if (Touchable) Target.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver); }
}

// A swipe over the whole-screen area (InitData's dragAllScreen): a typed drag is one whole gesture,
// pressed, dragged and let go off the area (OnDragOut).
public class ScreenSwipe : MonoBehaviour
{
    void OnDrag(Vector2 delta)
    {
        if (!GetComponent<Collider>().enabled) { Debug.Log(name + " takes no touch"); return; }
        UICamera.currentTouch.totalDelta = delta;
        SendMessage("OnDragOut", SendMessageOptions.DontRequireReceiver);
    }
}

// An option box is touched at its label, named Option_<its event>, e.g. Option_Go.
public class OptionTouch : TouchAlias
{
    void LateUpdate() { name = "Option_" + Target.GetComponent<OptionBox>().m_eventName; }
}

// An attack block is touched as Block<its row>, and says what it is (its kind and weight) and, in the
// tutorial, which way its hint tells to drag it.
public class BlockTouch : TouchAlias
{
    UILabel label;

    void LateUpdate()
    {
        WeaponInfoPuzzle block = Target.GetComponent<WeaponInfoPuzzle>();
        name = "Block" + block.PosInRow;
        if (label == null) label = gameObject.AddComponent<UILabel>();
        string hint = !block.m_SpriteDragTuto.activeSelf ? "" : block.m_SpriteDragTuto.transform.localScale.x > 0f ? " <- drag left" : " -> drag right";
        label.text = block.m_SpriteAttack.spriteName + " " + block.m_Weight + (block.m_isCombo ? " combo" : "") + hint;
    }
}

// The arrow to swipe now is touched as Arrow, and says which way it points (a drag x,y to send it).
public class ArrowTouch : TouchAlias
{
    UILabel label;

    void LateUpdate()
    {
        SwipeDefensePanel panel = Target.GetComponentInParent<SwipeDefensePanel>();
        bool current = panel != null && panel.isActive && panel.CurrentButton == Target;
        name = current ? "Arrow" : "ArrowLater";
        if (label == null) label = gameObject.AddComponent<UILabel>();
        Vector3 up = Target.transform.up;
        label.text = current ? "swipe " + Mathf.RoundToInt(up.x * 100f) + "," + Mathf.RoundToInt(up.y * 100f) : "";
    }
}

// The fade-out animation of a floating message: at its end (1.5 s) the message is deactivated.
public class MessageFade : MonoBehaviour
{
    void Start() { Invoke("End", 1.5f); }
    void End() { SendMessage("Deactivate", SendMessageOptions.DontRequireReceiver); }
}
