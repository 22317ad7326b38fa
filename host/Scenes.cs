// The scenes that the missing .unity files would hold: for each, only the objects, components and
// inspector values that the game's scripts look up or need to run.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Program.Start passes this name to Engine.LoadFirstScene, so it is the first scene built.
    /// Splash's SceneTimer names scn_MainMenu as the next one, so that name and the one
    /// RegisterMainMenu registers have to stay the same.
    /// </summary>
    public const string First = "scn_Splash";

    // Build order: the index is what OnLevelWasLoaded receives (scn_MainMenu is 1, OptionsMenu.cs).
    public static void Register()
    {
        // The calls below register scenes one after another, so moving one of them changes the
        // index of every scene registered after it. With this order, scn_Splash comes first,
        // scn_MainMenu second and scn_empty third.
        Engine.RegisterScene(First, Splash);
        RegisterMainMenu();
        Engine.RegisterScene("scn_empty", Empty);
        RegisterLair();
        RegisterCity();
        // RegisterComics registers two scenes for each comic name it finds in the data files. The
        // number of scenes it adds therefore depends on those files, and so do the indices of the
        // battle and store scenes registered after it.
        RegisterComics();
        RegisterBattle();
        RegisterStores();
    }

    // A new object under parent (or at the root), with the given components added.
    public static GameObject Obj(string name, GameObject parent = null, params Type[] components)
    {
        // Each call makes a new object, so building a scene twice never reuses anything from an
        // earlier build.
        var go = new GameObject(name);
        // The parent is set before any component is added, so every component is attached to an
        // object that already sits in its place in the hierarchy. With a null parent, the object
        // stays at the scene root.
        if (parent != null) go.transform.parent = parent.transform;
        // Components are added in the order given. Callers that list a collider or sprite before a
        // behaviour rely on that order when they later fetch those parts with GetComponent.
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    /// <summary>
    /// Returns the added component so its fields can be set in the same expression, as in
    /// Add&lt;HidePlace&gt;(...).HideSide = 1. It adds a new component even when one of that type
    /// is already on the object.
    /// </summary>
    public static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

    // A label child named name with the given text.
    public static UILabel Label(string name, GameObject parent, string text = "")
    {
        // The label lives on its own child object, not on the parent. Lookups of the form
        // parent/name (for example SaleWindow/Slot0/Price) reach it by that path.
        UILabel label = Obj(name, parent).AddComponent<UILabel>();
        // Callers that give no text leave the label empty, and Program.Show skips empty labels.
        // Such a label stays invisible there until the game writes to it.
        label.text = text;
        return label;
    }

    static void Splash()
    {
        // LorlabexPlugins sits on a root object of the splash scene. The store bank later reaches
        // it through LorlabexPlugins.GetInstance() for the free-Diamonds video.
        GameObject plugins = Obj("LorlabexPlugins");
        LorlabexPlugins lorlabex = Add<LorlabexPlugins>(plugins);
        lorlabex.CurrencyToGiveAfterVideo = 10;
        // The popup is made a child of the plug-ins object so it goes wherever that object goes.
        // Its Box child and Label are built under it below.
        lorlabex.AFTER_VIDEO_VUNGLE_POPUP = Obj("AfterVideoPopup", plugins);
        // The text label sits two levels down, under AfterVideoPopup/Box, and LabelLanguageSetter
        // gives it its text.
        Add<LabelLanguageSetter>(Label("Label", Obj("Box", lorlabex.AFTER_VIDEO_VUNGLE_POPUP)).gameObject);
        // The popup is switched off only after its Box and Label have been created under it, so
        // the whole subtree starts hidden until the game activates it.
        lorlabex.AFTER_VIDEO_VUNGLE_POPUP.SetActive(false);
        // The analytics user id is sent once a user name is known; the kept plug-ins object carries it.
        Add<GAUpdater>(plugins);
        GameObject splash = Obj("Splash");
        // PlayVideo gets the splash texture, the NVSplash object and the logo as fields. It drives
        // them itself, and the scene sets nothing else on them.
        PlayVideo video = Add<PlayVideo>(splash);
        video.SplashTexture = Add<UITexture>(Obj("SplashTexture", splash));
        video.NVSplash = Obj("NVSplash", splash);
        // NVSplash starts hidden, while LarvaLogo is left active, so the logo is what is on the
        // screen when the splash scene opens.
        video.NVSplash.SetActive(false);
        video.LarvaLogo = Obj("LarvaLogo", splash);
        // SceneTimer is a separate root object, not a child of Splash. Switching the Splash
        // subtree off does not touch the timer that moves on to scn_MainMenu.
        ChangeSceneOnTimer timer = Add<ChangeSceneOnTimer>(Obj("SceneTimer"));
        timer.DestinationScene = "scn_MainMenu";
    }

    static void Empty()
    {
        GameObject root = Obj("EmptySceneObj");
        // EmptyScene is given LoadingScreen as its only wired field. The loading screen holds the
        // texture and a camera to show it.
        EmptyScene empty = Add<EmptyScene>(root);
        empty.LoadingScreen = Obj("LoadingScreen", root);
        Add<UITexture>(empty.LoadingScreen);
        // The camera is a child of LoadingScreen, so switching the loading screen off also takes
        // its camera with it.
        Add<Camera>(Obj("Camera", empty.LoadingScreen));
    }
}

// The confrontation: scn_LoadScene (the mission flow's persistent LoadScene), the environment scene the
// confrontations name (the markers the battle finds by name) and scn_Managers, loaded on top of it
// (the GameManager with its state tree, the panels the states show, the HUD and the battle cameras).
// The touch screen's part for objects the game clones under one name (option boxes, attack blocks,
// defence arrows) is a child alias named for what the player sees, which passes touches on.
public static partial class Scenes
{
    /// <summary>
    /// The environment scene is registered under this public name, which other code can use to load
    /// the street without repeating the string.
    /// </summary>
    public const string StreetScene = "scn_Env_Street";

    static void RegisterBattle()
    {
        // The three battle scenes are registered here in this order. scn_LoadScene is the
        // persistent loader, and the other two are built when the game loads them by name.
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
        // The loop walks the table from its last row (index 19, since GetLength(0) is 20) down to
        // row 0, inserting each row at index 0. Row 0 therefore ends up first and the table keeps
        // its order. For example, if the lists already held one entry X, they read row0, row1, …,
        // row19, X afterwards.
        for (int i = TutorialBlocks.GetLength(0) - 1; i >= 0; i--)
        {
            // Both lists get an insert at index 0 in the same pass, so element k of numbers and
            // element k of types always come from the same table row. The two lists stay parallel
            // only if nothing else inserts into just one of them.
            numbers.Insert(0, (NumberOfBlock)TutorialBlocks[i, 0]);
            // The int in the table is cast straight to the enum, so the table's 0, 1 and 2 only
            // give the kinds named in the comment above if TypeOfBlock declares those values in
            // that numeric order.
            types.Insert(0, (TypeOfBlock)TutorialBlocks[i, 1]);
        }
    }

    static void BattleLoad()
    {
        // LoadScene gets the player prefab and one camera-rig prefab. Both paths are the constants
        // Prefabs.RegisterBattle registers assets under, so Prefabs.Register must have run before
        // this scene is built, as Program.Start does.
        LoadScene load = Add<LoadScene>(Obj("LoadScene"));
        // The cast turns a null from Resources.Load into a null field. If the load returns an
        // object of another type, the cast throws InvalidCastException.
        load.basePrefabPlayer = (GameObject)Resources.Load(Prefabs.PlayerPath);
        // The camera array has exactly one entry, the Cameras rig with its named pivots.
        load.m_CamerasPlayer = new[] { (GameObject)Resources.Load(Prefabs.CamerasPath) };
    }

    // A street: the player's start and arrival, the enemies' places, the centre of the battle zone, the
    // cover, the escape spot, the ground and the scenery camera pivots.
    static void BattleEnvironment()
    {
        // The player starts 8 units behind the origin on the z axis and faces +z (yaw 0), toward
        // the enemies.
        Marker("_PLAYER", new Vector3(0f, 0f, -8f), 0f);
        // The arrival point is 5.5 units in front of the start (z goes from -8 to -2.5), still
        // facing +z.
        Marker("_ARRIVE", new Vector3(0f, 0f, -2.5f), 0f);
        // Each enemy place has yaw 180, which turns its forward from +z to -z so it faces the
        // player's side. The four places are spread at x = 0, 2.5 and -2.5, from z = 2 to z = 6.
        Marker("_ARRIVE_ENEMYS_POS_1", new Vector3(0f, 0f, 2f), 180f);
        Marker("_ARRIVE_ENEMYS_POS_2", new Vector3(2.5f, 0f, 3f), 180f);
        Marker("_ARRIVE_ENEMYS_POS_3", new Vector3(-2.5f, 0f, 3f), 180f);
        Marker("_ARRIVE_ENEMYS_POS_4", new Vector3(0f, 0f, 6f), 180f);
        // The centre of the battle zone is the only marker with a collider: a default
        // CapsuleCollider at the origin.
        Add<CapsuleCollider>(Marker("_CENTER", Vector3.zero, 0f));
        // This root ScenaryPivot shares its name with a child of _SCENARY_CAMERA_PIVOTS made
        // below. A lookup by path (/ScenaryPivot or _SCENARY_CAMERA_PIVOTS/ScenaryPivot) tells the
        // two apart.
        Marker("ScenaryPivot", new Vector3(6f, 3f, -6f), -45f);
        // The run position is 14 units behind the origin, turned to face -z, away from the fight.
        Marker("_RUN_POS", new Vector3(0f, 0f, -14f), 180f);
        // HidePlace stands at (-4, 0, -4), turned 45 degrees, with HideSide 1 set through Add's
        // return value.
        Add<HidePlace>(Marker("HidePlace", new Vector3(-4f, 0f, -4f), 45f)).HideSide = 1;
        // The object is named Ground because GrenadeFlight finds it with GameObject.Find("Ground")
        // and passes its collider to OnTriggerEnter when a grenade lands. Renaming it stops
        // grenades from being armed.
        GameObject ground = Marker("Ground", Vector3.zero, 0f);
        // The ground box is 40 by 40 units and 0.1 thick, centred on the origin. It covers x and z
        // from -20 to 20, which holds every marker above.
        Add<BoxCollider>(ground).size = new Vector3(40f, 0.1f, 40f);
        GameObject pivots = Obj("_SCENARY_CAMERA_PIVOTS");
        // Every scenery pivot is placed at the same world position, (0, 2, -10), 2 units up and 10
        // behind the origin. Position here is world space, not local to the parent.
        foreach (string pivot in new[] { "ScenaryPivot", "EnemiesPivot", "ArrivePivot", "StealthPivot", "TakeCoverPivot", "TakingCoverPivot", "RunPosPivot" })
            Obj(pivot, pivots).transform.position = new Vector3(0f, 2f, -10f);
    }

    static GameObject Marker(string name, Vector3 position, float yaw)
    {
        // Markers are root objects, so their position and rotation are world values and the battle
        // can find them by their bare names.
        GameObject go = Obj(name);
        go.transform.position = position;
        // Only the yaw is set. Pitch and roll stay zero, so the marker's forward always lies flat,
        // along the ground.
        go.transform.rotation = Quaternion.Euler(0f, yaw, 0f);
        return go;
    }

    static void BattleManagers()
    {
        GameObject hud = Obj("HUDNGUI");
        // The HUD camera is a child of HUDNGUI. It carries the MainCamera tag, so Camera.main
        // resolves to it in this scene.
        GameObject uiCamera = Obj("Camera", hud);
        uiCamera.tag = "MainCamera";
        Camera ui = Add<Camera>(uiCamera);
        ui.orthographic = true;
        // The orthographic size 1 makes the view 2 units high. The camera stands 10 units back on
        // z, in front of the panel at the origin.
        ui.orthographicSize = 1f;
        uiCamera.transform.position = new Vector3(0f, 0f, -10f);
        // Every HUD box below is parented to this UIPanel. HitMessages and the energy messages are
        // also given its transform to place their floating texts under.
        GameObject panel = Obj("UIPanel - 2D UI", hud, typeof(UIPanel));

        GameObject managerObj = Obj("GameManager");
        // GameManager, BattleActions and PanelsManager share one object. PanelsManager's
        // eventReceiver wiring below depends on that, because the page tween's callback is sent to
        // this same object.
        GameManager manager = Add<GameManager>(managerObj);
        Add<BattleActions>(managerObj);
        PanelsManager panels = Add<PanelsManager>(managerObj);
        panels.m_UIPanelTransform = panel.transform;
        // The defence pivot list starts empty, not null, so code that adds to it or loops over it
        // can do so before anything fills it.
        panels.m_posPivotDefense = new List<Vector3>();

        // The page that turns between states: the page camera holds the page cube.
        GameObject pageCamera = Obj("PageCamera", hud);
        // The page camera is a child of HUDNGUI beside the UI camera. Its depth of -1 puts it
        // below the default depth 0 in Unity's camera order.
        panels.m_pageCamera = Add<Camera>(pageCamera);
        panels.m_pageCamera.depth = -1;
        // The page cube carries both a MeshRenderer and the TweenPosition whose end event is wired
        // on the next lines.
        panels.m_CubePage = Obj("CubePage", pageCamera, typeof(MeshRenderer), typeof(TweenPosition));
        // When the page has turned, the page camera goes back behind (disableCamera has no caller in code).
        panels.m_CubePage.GetComponent<TweenPosition>().eventReceiver = managerObj;
        panels.m_CubePage.GetComponent<TweenPosition>().callWhenFinished = "disableCamera";
        // CompletePage is an empty child of the HUD that PanelsManager is given as the finished
        // page.
        panels.m_completePage = Obj("CompletePage", hud);

        // The frames the states' camera views are drawn in.
        panels.m_blobArray = new RageCameraFrame[3];
        // Three frames, Frame0 to Frame2, fill m_blobArray by index. The outline frame is kept
        // apart from the array.
        for (int i = 0; i < 3; i++) panels.m_blobArray[i] = Frame("Frame" + i, hud);
        panels.m_blobOutLine = Frame("FrameOutline", hud);
        // CamerasController is a root object, not part of the HUD. PanelsManager reaches it
        // through m_cameraController.
        CamerasController cameras = Add<CamerasController>(Obj("CamerasController"));
        panels.m_cameraController = cameras;

        // The HUD boxes the panels place.
        Stamina stamina = StaminaBox(panel);
        // One Stamina box is used twice: as the information box here, and as the Energy box's
        // m_Stamina through EnergyBox below.
        panels.m_InformationBox = stamina.gameObject;
        panels.m_healthPlayer = PlayerHealthBox(panel);
        // The player's health box is also the player UI. Both fields point to the same object, so
        // showing or hiding one affects the other.
        panels.m_PlayerUI = panels.m_healthPlayer;
        panels.m_healthEnemy = EnemyHealthBox(panel);
        // Likewise, the enemy's health box and the enemy UI are one object.
        panels.m_EnemyUI = panels.m_healthEnemy;
        panels.m_Energy = EnergyBox(panel, stamina);
        panels.m_FinalBigMessage = BigMessage(panel);
        panels.m_FinalInfoBox = EndInfoBox(panel);
        panels.m_DefenseMessage = Obj("DefenseMessage", panel, typeof(TweenScale));
        panels.m_AttackMessage = Obj("AttackMessage", panel, typeof(TweenScale));
        // The two message boxes and the option box are built through Engine.BuildAsset, unlike the
        // boxes above, which are built directly under the panel.
        panels.m_MessageBoxContext = MessageBox("MessageBoxContext");
        panels.m_MessageBoxTutorial = MessageBox("MessageBoxTutorial");
        panels.m_OptionBox = OptionBoxPrefab();

        // HitMessages holds five floating-message prefabs. None of them is built with fades, so
        // none of them gets a MessageFade.
        HitMessages hits = Add<HitMessages>(Obj("HitMessages", panel));
        hits.m_UIPanelTrans = panel.transform;
        hits.m_Defense = HitPrefab("HitDefense");
        hits.m_miss = HitPrefab("HitMiss");
        hits.m_critical = HitPrefab("HitCritical");
        hits.m_Counter = HitPrefab("HitCounter");
        hits.m_damage = HitPrefab("HitDamage");
        // The same HitMessages component goes to GameManager as its hit-message manager.
        manager.m_HitMessagesManager = hits;

        panels.m_EnemyWindow = ChooseEnemyWindow(panel);
        panels.m_AttackWindow = AttackPuzzle(panel);
        ItemListPanel items = ItemWindow(panel);
        // The take-cover window is the item list's own object, so showing take cover shows the
        // items and grenades.
        panels.m_TakeCoverWindow = items.gameObject;
        items.m_ChooseEnemyPanel = panels.m_EnemyWindow.GetComponent<ChooseEnemyPanel>();
        // SwipeDefense reads the number of arrow places from AttackAndDefense.m_AttackDefense, so
        // that data must be set up before this scene is built.
        panels.m_swipeDefensePanel = SwipeDefense(panel);
    }

    static RageCameraFrame Frame(string name, GameObject parent)
    {
        // The frame's MeshRenderer and RageSpline are added before RageCameraFrame, so both are
        // already on the object when the frame component is attached.
        GameObject go = Obj(name, parent, typeof(MeshRenderer), typeof(RageSpline));
        return Add<RageCameraFrame>(go);
    }

    static UISprite Sprite(string name, GameObject parent) { return Add<UISprite>(Obj(name, parent)); }

    static ColliderButton BattleButton(string name, GameObject parent, GameObject target, string id, string text = null)
    {
        // Every battle button has a BoxCollider, which is what Program's click checks for being
        // enabled, and a UISprite for its look.
        GameObject go = Obj(name, parent, typeof(BoxCollider), typeof(UISprite));
        ColliderButton button = Add<ColliderButton>(go);
        button.target = target;
        button.id = id;
        // A Label child is added only when text is given. Callers that need the label later, like
        // the Go and Choose buttons, add it themselves with Label("Label", …).
        if (text != null) Label("Label", go, text);
        return button;
    }

    // A tutorial text: a label whose LabelLanguageSetter the game gives the text to show.
    static LabelLanguageSetter TutoText(string name, GameObject parent)
    {
        UILabel label = Label(name, parent);
        // The setter sits on the label's own object. The game hands it the text key at run time,
        // which is how the tutorial texts change between steps.
        LabelLanguageSetter setter = Add<LabelLanguageSetter>(label.gameObject);
        setter.LabelID = "";
        return setter;
    }

    // A button that moves a tutorial on to its next text.
    static ColliderButton TutoNext(string name, GameObject parent, GameObject target, string message = "NextTuto")
    {
        // The button's id is its own name. Only a button named exactly TutoNext gets the NEXT
        // label, so the defence panel's TutoExp button has no caption of its own and its text
        // comes from the TutoText child made for it.
        ColliderButton button = BattleButton(name, parent, target, name, name == "TutoNext" ? "NEXT" : null);
        // The message defaults to NextTuto. SwipeDefense passes TutoNextText instead, so its two
        // buttons call a different handler on the panel.
        button.messageName = message;
        return button;
    }

    static Stamina StaminaBox(GameObject panel)
    {
        GameObject go = Obj("Stamina", panel);
        // Each field below points at a child made here. The labels start empty and the game fills
        // them from the player's data.
        Stamina stamina = Add<Stamina>(go);
        stamina.m_staminaTextLabel = Label("StaminaPoints", go);
        stamina.m_healthTextLabel = Label("HealthPoints", go);
        stamina.m_levelLabel = Label("Level", go);
        stamina.m_experienceLabel = Label("Experience", go);
        stamina.m_expDescLabel = Label("ExperienceText", go);
        // The key battle_end_exp_desc is shared with InfoEndPanel's m_expDescId in EndInfoBox, so
        // both experience texts use the same language entry.
        stamina.m_expDescId = "battle_end_exp_desc";
        // The experience bar is passed as a Transform, not as a sprite, so the component works on
        // the bar's transform.
        stamina.m_spriteStamina = Sprite("ExperienceBar", go).transform;
        stamina.m_health = Obj("HealthIcon", go, typeof(TweenScale));
        stamina.m_stamina = Obj("StaminaIcon", go, typeof(TweenScale));
        return stamina;
    }

    static GameObject PlayerHealthBox(GameObject panel)
    {
        GameObject go = Obj("HealthPlayer", panel);
        // HealthPlayerBox gets only the bar's transform. The box has no labels.
        Add<HealthPlayerBox>(go).m_spriteBar = Sprite("Bar", go).transform;
        return go;
    }

    static GameObject EnemyHealthBox(GameObject panel)
    {
        GameObject go = Obj("HealthEnemy", panel);
        // The enemy box adds a name and a level label to its bar. The level text uses the
        // battle_level key, which the enemy chooser also uses.
        HealthEnemyBox box = Add<HealthEnemyBox>(go);
        box.m_nameEnemyTextMesh = Label("Name", go);
        box.m_levelEnemyTextMesh = Label("Level", go);
        box.m_LevelLanguageId = "battle_level";
        box.m_spriteBar = Sprite("Bar", go).transform;
        return go;
    }

    static GameObject EnergyBox(GameObject panel, Stamina stamina)
    {
        // The Energy box has its own TweenScale. The puzzle's Energy object in AttackPuzzle is a
        // separate one with another TweenScale.
        GameObject go = Obj("Energy", panel, typeof(TweenScale));
        Energy energy = Add<Energy>(go);
        // The yellow bar sprite sits under Energy/BarEnergy and is not put in any field of Energy.
        Sprite("sprite_box_yellow", Obj("BarEnergy", go));
        // EnergyPivot is made under the panel, not under the Energy box. It is the box's sibling,
        // so the box's TweenScale does not act on it.
        energy.m_pivotEnergy = Obj("EnergyPivot", panel).transform;
        // This is the Stamina box built first in BattleManagers, which is why StaminaBox has to be
        // called before EnergyBox.
        energy.m_Stamina = stamina;
        energy.m_LabelEnergyID = "battle_energy";
        return go;
    }

    static GameObject BigMessage(GameObject panel)
    {
        GameObject go = Obj("FinalBigMessage", panel);
        // FinalBigMessage gets its one label, Message, through Add's return value.
        Add<FinalBigMessage>(go).finalBigMessage = Label("Message", go);
        return go;
    }

    static GameObject EndInfoBox(GameObject panel)
    {
        // The end-of-battle box has its own TweenScale, so it can be scaled in and out apart from
        // the other boxes.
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
        // The experience bar is again passed by transform, as in the Stamina box, under the same
        // child name, ExperienceBar.
        info.m_spriteStamina = Sprite("ExperienceBar", go).transform;
        return go;
    }

    // The speech box of a state (context or tutorial): its beige box, its text and the tail of each side.
    static GameObject MessageBox(string name)
    {
        // The box is built through Engine.BuildAsset and handed to PanelsManager as a prefab, not
        // placed in the HUD. The same builder serves the context and the tutorial box, which
        // differ only in name.
        return Engine.BuildAsset(() =>
        {
            var go = new GameObject(name);
            Label("Text", go);
            Sprite("sprite_R_BOXbeige", go);
            GameObject box = Obj("box", go);
            // Enum.GetNames gives one name per EntryType value, so adding a value to the enum adds
            // one more sprite_<name> tail under box without any change here.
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
            // The OptionTouch alias sits on the Label child. Its parent is the button, so touches
            // on Option_<event> are passed to the button's own collider and handlers.
            Add<OptionTouch>(Label("Label", go).gameObject);
            // The collider is added before OptionBox, so the alias's collider check finds it at
            // once.
            Add<BoxCollider>(go);
            OptionBox option = Add<OptionBox>(go);
            // The button's UISprite is added here and stored as m_buttonRender in the same
            // statement.
            option.m_buttonRender = Add<UISprite>(go);
            option.m_greenBar = Sprite("GreenBar", go).transform;
            option.m_grayBar = Sprite("GrayBar", go).transform;
            option.m_whiteBar = Sprite("WhiteBar", go).transform;
            option.m_grayScaleColor = Color.gray;
            option.TutoBlackSprite = Obj("TutoBlack", go);
            option.TutoLeftExpToShow = Obj("TutoLeft", go);
            // Each tutorial side, left and right, gets a Text child with a LabelLanguageSetter
            // that the option box fills.
            option.TutoLeftLabelExp = TutoText("Text", option.TutoLeftExpToShow);
            option.TutoRightExpToShow = Obj("TutoRight", go);
            option.TutoRightLabelExp = TutoText("Text", option.TutoRightExpToShow);
            // The ColliderButton is given a message name but no target here.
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
            // AnimationHit's white text is the Text label made here. Every floating message shares
            // this layout.
            Add<AnimationHit>(go).m_messageTextWhite = Label("Text", go);
            // Only the combo and energy messages of AttackPuzzle pass fades = true. The five hit
            // messages of BattleManagers use the default false.
            if (fades) Add<MessageFade>(go);
            return go;
        });
    }

    // The enemy chooser: a frame for each enemy in play (its picture, stats and Choose button, at
    // EnemyFrameN/Choose), the Back button and the portrait camera.
    static GameObject ChooseEnemyWindow(GameObject panel)
    {
        GameObject go = Obj("ChooseEnemy", panel);
        // The chooser's text keys and labels are set first, then its three frames are built into
        // m_EnemyFrames in order 1, 2, 3.
        ChooseEnemyPanel chooser = Add<ChooseEnemyPanel>(go);
        chooser.m_LevelLanguageId = "battle_level";
        chooser.m_AttackLanguageId = "battle_attack";
        chooser.m_DefenceLanguageId = "battle_defence";
        chooser.m_ChooseEnemyLanguageId = "battle_choose_enemy";
        chooser.m_ChooseEnemylabel = Label("Title", go);
        chooser.m_EnemyFrames = new List<EnemyInfoPanel>();
        // The window is built with three frames, so it can show at most three enemies.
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
            // The portrait is a MeshRenderer on a Picture child, so it is drawn as a mesh rather
            // than as a UI sprite.
            info.m_frameRenderer = Add<MeshRenderer>(Obj("Picture", frame));
            info.m_LineHealth = Sprite("HealthBar", frame).transform;
            // The Choose button's id is the zero-based index, and its target is the chooser
            // window. EnemyFrame1/Choose sends id "0" and EnemyFrame3/Choose sends "2".
            info.m_colliderbutton = BattleButton("Choose", frame, go, (i - 1).ToString());
            // The Choose label is made after the button, as its Label child, because BattleButton
            // was given no text.
            info.m_ChooseEnemyButton = Label("Label", info.m_colliderbutton.gameObject);
            chooser.m_EnemyFrames.Add(info);
        }
        GameObject camera = Obj("PortraitCamera", go);
        chooser.m_enemyCamera = Add<Camera>(camera);
        // Back also targets the chooser, with the id Back, and has a BACK caption. The chooser
        // keeps its object to show or hide it.
        chooser.m_buttonReturn = BattleButton("Back", go, go, "Back", "BACK").gameObject;
        chooser.TutoBlack = Obj("TutoBlack", go);
        chooser.TutoExpToShow = Obj("TutoExp", go);
        chooser.TutoLabelExp = TutoText("Text", chooser.TutoExpToShow);
        chooser.TutorialArrow = Obj("TutoArrow", go);
        // The arrow's text is a child of TutoArrow, so it moves with the arrow.
        chooser.TutoLabelArrow = TutoText("Text", chooser.TutorialArrow);
        return go;
    }

    // The attack puzzle: seven blocks (clones of WeaponInfo, each with the alias BlockN) in ScrollAttack,
    // the two combo rows, the energy bar, Go and Back, and the tutorial's highlights and texts.
    static GameObject AttackPuzzle(GameObject panel)
    {
        GameObject go = Obj("ChooseAttack", panel);
        // The puzzle component goes on ChooseAttack. ScrollAttack, made next, is not stored in any
        // field and stays reachable only by its name.
        ChooseAttackPuzzle puzzle = Add<ChooseAttackPuzzle>(go);
        Obj("ScrollAttack", go);
        // This Energy object is the puzzle's own bar and separate from the HUD's Energy box. Its
        // yellow sprite is the one handed over as TutoStaminaSprites below.
        GameObject energy = Obj("Energy", go, typeof(TweenScale));
        UISprite bar = Sprite("sprite_box_yellow", Obj("BarEnergy", energy));
        // The block prefab is built through Engine.BuildAsset, and the puzzle clones its blocks
        // from it.
        puzzle.m_WeaponInfo = AttackBlock();
        puzzle.m_InitialPosition = 0f;
        // The puzzle is given 0 as its initial position and 80 as the separation between blocks.
        puzzle.m_Separation = 80f;
        // The combo message is a fading HitPrefab, so each copy gets a MessageFade that sends
        // Deactivate after 1.5 seconds.
        puzzle.m_MessageCombo = HitPrefab("ComboMessage", true);
        puzzle.m_Secuence1 = ComboRow("Combo1", go);
        puzzle.m_Secuence2 = ComboRow("Combo2", go);
        // EnergyMessages gets the HUD panel's transform, not the puzzle's, so its floating texts
        // are placed under the shared panel.
        AttackEnergyMessages energyMessages = Add<AttackEnergyMessages>(Obj("EnergyMessages", go));
        energyMessages.m_energyMessage = HitPrefab("EnergyMore", true);
        energyMessages.m_energyMessageLess = HitPrefab("EnergyLess", true);
        energyMessages.m_UIPanelTrans = panel.transform;
        puzzle.m_EnergyMessages = energyMessages;
        puzzle.m_ChooseAttackText = Label("Title", go);
        puzzle.m_LabelChooseAttackID = "battle_choose_attack";
        // The Go button's id is Go and its target is the puzzle. Its label is added on the next
        // line so m_GoText can hold it.
        ColliderButton goButton = BattleButton("Go", go, go, "Go");
        puzzle.m_GoText = Label("Label", goButton.gameObject);
        puzzle.m_ButtonGoID = "battle_btn_go";
        puzzle.m_ComboID = "battle_combo";
        // The TweenScale is added to the Go button itself, so scaling it scales the button and its
        // label together.
        puzzle.m_GoButtonScale = Add<TweenScale>(goButton.gameObject);
        puzzle.m_ColorButtonGray = Color.gray;
        puzzle.TutoGoCollider = goButton.gameObject;
        puzzle.TutoGoSprite = goButton.GetComponent<UISprite>();
        puzzle.TutoGoLabel = puzzle.m_GoText;
        // This Back button doubles as the tutorial's back collider. The field holds its object,
        // not its Collider component.
        puzzle.TutoBackCollider = BattleButton("Back", go, go, "Back", "BACK").gameObject;
        puzzle.TutoBlackSprite = Obj("TutoBlack", go);
        puzzle.TutoGoArrow = Obj("TutoGoArrow", go);
        // The tutorial's next button is a TutoNext named TutoNext, so it has the NEXT caption and
        // sends NextTuto to the puzzle.
        puzzle.TutoGoExp = TutoNext("TutoNext", go, go).gameObject;
        puzzle.TutoExpToShow = Obj("TutoExp", go);
        puzzle.TutoLabelExp = TutoText("Text", puzzle.TutoExpToShow);
        puzzle.TutoExpToShowArrow = Obj("TutoExpArrow", go);
        puzzle.TutoLabelExpArrow = TutoText("Text", puzzle.TutoExpToShowArrow);
        puzzle.TutoStaminaSprites = new[] { bar };
        // The combo highlight arrays are empty, not null, so any loop over them does nothing.
        puzzle.TutoComboSprites = new UISprite[0];
        puzzle.TutoComboLabelSprites = new UILabel[0];
        return go;
    }

    static ActiveSecuenceAttack ComboRow(string name, GameObject parent)
    {
        GameObject go = Obj(name, parent);
        // Each row has a background and five frames, Frame1 to Frame5, listed in that order in
        // m_FramesList.
        ActiveSecuenceAttack row = Add<ActiveSecuenceAttack>(go);
        row.m_BG = Obj("BG", go, typeof(UISprite));
        row.m_FramesList = new List<ActiveSecuenceAttack.Frame>();
        for (int i = 1; i <= 5; i++)
        {
            GameObject frame = Obj("Frame" + i, go);
            // The frame's own UISprite is the frame image. The Kind sprite under it is the
            // placeholder, and Number is the label for the block's value.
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
            // The prefab is named WeaponInfo. The collider is added first, so the ColliderButton
            // and UIDragObject below sit on an object that can already be hit.
            var go = new GameObject("WeaponInfo");
            go.AddComponent<BoxCollider>();
            WeaponInfoPuzzle block = Add<WeaponInfoPuzzle>(go);
            block.m_uiDrag = Add<UIDragObject>(go);
            block.m_ColliderButton = Add<ColliderButton>(go);
            // A block has three layouts, Box1 to Box3. Box1 and Box3 have a background, a kind
            // sprite and a weight label, and Box2 has a weapon icon and a background.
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
            // The drag hint carries a TweenPosition. BlockTouch reads its active state and the
            // sign of its x scale to tell which way to drag.
            block.m_SpriteDragTuto = Obj("DragHint", go, typeof(TweenPosition));
            // The alias Touch child is what Program addresses as BlockN once BlockTouch has
            // renamed it in a LateUpdate.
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
        // Item0 and Item1 go under Items, and the three grenade rows under Grenades, which has its
        // own UIPanel and UIScrollView.
        GameObject itemsObj = Obj("Items", go);
        list.m_myItemsText = Label("Title", go);
        list.m_ColorButtonGray = Color.gray;
        list.m_LetterGray = Color.gray;
        list.m_ItemsList = new List<ItemInfoPanel>();
        // The two item rows pass grenade = false, so they get no icon or description.
        for (int i = 0; i < 2; i++) list.m_ItemsList.Add(ItemRow("Item" + i, itemsObj, false));
        GameObject grenades = Obj("Grenades", go, typeof(UIPanel));
        list.m_UIScrollView = Add<UIScrollView>(grenades);
        list.m_GranadeInfosList = new List<ItemInfoPanel>();
        // The grenade rows are Granade0 to Granade2, spelled as the fields and lists spell them.
        for (int i = 0; i < 3; i++) list.m_GranadeInfosList.Add(ItemRow("Granade" + i, grenades, true));
        // Individual and Group both target the list itself, with their names as ids. Their sprites
        // and labels are kept so the list can mark the selected one.
        ColliderButton individual = BattleButton("Individual", go, go, "Individual");
        list.m_IndividualSprite = individual.GetComponent<UISprite>();
        list.m_IndividualLabel = Label("Label", individual.gameObject, "INDIVIDUAL");
        ColliderButton group = BattleButton("Group", go, go, "Group");
        list.m_GroupSprite = group.GetComponent<UISprite>();
        list.m_GroupLabel = Label("Label", group.gameObject, "GROUP");
        list.TutoExpToShow = Obj("TutoExp", go);
        list.TutoLabelExp = TutoText("Text", list.TutoExpToShow);
        // This TutoNext is made under TutoExp, so showing or hiding the text shows or hides its
        // NEXT button too. Its target is the list.
        TutoNext("TutoNext", list.TutoExpToShow, go);
        return list;
    }

    static ItemInfoPanel ItemRow(string name, GameObject parent, bool grenade)
    {
        // The row has its own BoxCollider apart from the Use button's.
        GameObject go = Obj(name, parent, typeof(BoxCollider));
        ItemInfoPanel row = Add<ItemInfoPanel>(go);
        row.m_ItemNameText = Label("Name", go);
        row.m_SpriteName = Sprite("NameBox", go);
        row.m_QuantityText = Label("Quantity", go);
        row.m_ItemBackgroundSprite = Sprite("Background", go);
        // The Use button's target is null and its id is the row's own name, such as Item0 or
        // Granade2.
        row.m_colliderbutton = BattleButton("Use", go, null, name);
        row.m_UseSprite = row.m_colliderbutton.GetComponent<UISprite>();
        row.m_UseText = Label("Label", row.m_colliderbutton.gameObject);
        // Only grenade rows get an icon and a description label. For item rows those two fields
        // are left unset.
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
        // The number of arrow places is read from the defence data, not fixed here.
        swipe._pivots = new GameObject[AttackAndDefense.m_AttackDefense.m_Defense.m_MaxArrows];
        for (int i = 0; i < swipe._pivots.Length; i++)
        {
            swipe._pivots[i] = Obj("Pivot" + i, go);
            // The places form a grid four wide: the column is i % 4 and the row is i / 4, both
            // shifted to centre on the panel and spaced 0.4 apart. With twelve places, Pivot0 is
            // at (-0.6, -0.4), Pivot5 at (-0.2, 0) and Pivot11 at (0.6, 0.4).
            swipe._pivots[i].transform.localPosition = new Vector3((i % 4 - 1.5f) * 0.4f, (i / 4 - 1f) * 0.4f, 0f);
        }
        // The arrow is built through Engine.BuildAsset as the prefab SwipeButton, and the panel
        // clones its arrows from it.
        swipe.Button = Engine.BuildAsset(() =>
        {
            var arrow = new GameObject("SwipeButton");
            // The arrow's collider starts disabled. Until the game enables it, TouchAlias and
            // Program's click both treat the arrow as untouchable.
            arrow.AddComponent<BoxCollider>().enabled = false;
            arrow.AddComponent<TweenScale>();
            SwipeButton button = Add<SwipeButton>(arrow);
            GameObject message = Obj("Message", arrow);
            SwipeButtonMessage rating = Add<SwipeButtonMessage>(message);
            // The rating has its own TweenScale on Message, separate from the arrow's.
            rating.ScaleTween = Add<TweenScale>(message);
            rating.BadSwipe = Label("Bad", message, "BAD").gameObject;
            rating.GoodSwipe = Label("Good", message, "GOOD").gameObject;
            rating.GreatSwipe = Label("Great", message, "GREAT").gameObject;
            rating.ExcellentSwipe = Label("Excellent", message, "EXCELLENT").gameObject;
            // All four rating labels, Bad, Good, Great and Excellent, start inactive. The game
            // shows one of them after a swipe.
            foreach (Transform t in message.transform) t.gameObject.SetActive(false);
            button.SwipeButtonMessage = rating;
            // The Touch alias is a child of the arrow, so ArrowTouch's Target is the arrow and
            // GetComponentInParent reaches the panel through it.
            Add<ArrowTouch>(Obj("Touch", arrow));
            return arrow;
        });
        GameObject screen = Obj("SwipeScreen", go, typeof(BoxCollider));
        // SwipeScreen and ScreenSwipe share the whole-screen collider, which is also stored as
        // swipeCollider. Disabling it makes ScreenSwipe ignore typed drags.
        Add<SwipeScreen>(screen);
        Add<ScreenSwipe>(screen);
        swipe.swipeCollider = screen.GetComponent<Collider>();
        swipe.TutoTextDefPhaExp = "This is the defense phase";
        swipe.TutoTextNumberArrow = "The number of arrows depends on your defence against the enemy";
        swipe.TutoTextFirstArrow = "You need to swipe over the arrow";
        swipe.TutoTextSecondArrow = "You need to swipe in the direction of the arrow";
        swipe.TutoTextThirdArrow = "You can swipe anywhere on the screen in the direction of the arrow";
        // TutoExp is itself a button sending TutoNextText. Its name is not TutoNext, so it gets no
        // NEXT label, and the next line adds its Text child.
        swipe.TutoExpToShow = TutoNext("TutoExp", go, go, "TutoNextText").gameObject;
        swipe.TutoLabelExp = TutoText("Text", swipe.TutoExpToShow);
        swipe.TutoBlackSprite = Obj("TutoBlack", go);
        // This second button is named TutoNext, so it does carry the NEXT caption. It sends the
        // same TutoNextText message.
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
    /// <summary>
    /// The alias has to be a child. At the scene root transform.parent is null and every touch
    /// handler would throw.
    /// </summary>
    protected GameObject Target { get { return transform.parent.gameObject; } }

    bool Touchable
    {
        get
        {
            // Only the target's own collider is checked, not the alias's.
            Collider c = Target.GetComponent<Collider>();
            if (c != null && !c.enabled) Debug.Log(name + " takes no touch");
            // A target with no collider counts as touchable. One with a disabled collider blocks
            // the touch and logs "<alias> takes no touch".
            return c == null || c.enabled;
        }
    }

    /// <summary>
    /// The pressed state is forwarded unchanged. DontRequireReceiver keeps a target with no OnPress
    /// handler from raising an error.
    /// </summary>
    void OnPress(bool down) { if (Touchable) Target.SendMessage("OnPress", down, SendMessageOptions.DontRequireReceiver); }
    void OnClick() { if (Touchable) Target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver); }
    /// <summary>
    /// The drag delta is passed to the target unchanged, so a send of x,y to an alias drags the
    /// object it stands for by that vector.
    /// </summary>
    void OnDrag(Vector2 delta) { if (Touchable) Target.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver); }
}

// A swipe over the whole-screen area (InitData's dragAllScreen): a typed drag is one whole gesture,
// pressed, dragged and let go off the area (OnDragOut).
public class ScreenSwipe : MonoBehaviour
{
    void OnDrag(Vector2 delta)
    {
        // Unlike TouchAlias, this checks its own collider, the one SwipeDefense stores as
        // swipeCollider.
        if (!GetComponent<Collider>().enabled) { Debug.Log(name + " takes no touch"); return; }
        // The typed vector becomes the whole gesture's total delta. It relies on
        // UICamera.currentTouch being set while OnDrag is delivered.
        UICamera.currentTouch.totalDelta = delta;
        // OnDragOut is sent on the same object right after, so the drag and its release happen
        // within one delivery.
        SendMessage("OnDragOut", SendMessageOptions.DontRequireReceiver);
    }
}

// An option box is touched at its label, named Option_<its event>, e.g. Option_Go.
public class OptionTouch : TouchAlias
{
    /// <summary>
    /// The name is rewritten every LateUpdate from the option's event, so it changes when the box
    /// is reused for another event. An event Go gives Option_Go. Until the first LateUpdate has
    /// run, the alias is still named Label.
    /// </summary>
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
        // The name follows the block's position in its row every frame, so a block at position 3
        // is Block3 and another block takes that name once it moves there.
        name = "Block" + block.PosInRow;
        // The label is added on the first LateUpdate and reused after that.
        if (label == null) label = gameObject.AddComponent<UILabel>();
        // An inactive hint adds nothing. An active hint with a positive x scale adds " <- drag
        // left". An x scale of zero or less adds " -> drag right".
        string hint = !block.m_SpriteDragTuto.activeSelf ? "" : block.m_SpriteDragTuto.transform.localScale.x > 0f ? " <- drag left" : " -> drag right";
        // The text joins the kind sprite's name, the weight and the combo flag. A block with
        // sprite S, weight 2 and a combo, whose hint is active with a positive scale, reads "S 2
        // combo <- drag left".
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
        // The arrow counts as current only while the panel is active and its CurrentButton is this
        // arrow. A missing panel makes it not current.
        bool current = panel != null && panel.isActive && panel.CurrentButton == Target;
        // Only the current arrow is named Arrow. The others are ArrowLater, so a lookup of
        // SwipeDefense/…/Arrow reaches the one to swipe.
        name = current ? "Arrow" : "ArrowLater";
        if (label == null) label = gameObject.AddComponent<UILabel>();
        Vector3 up = Target.transform.up;
        // The arrow's up direction is scaled by 100 and rounded, which is the x,y pair Program's
        // send parses as a Vector2. An arrow pointing straight up reads "swipe 0,100", and one
        // turned 45 degrees reads "swipe 71,71" or "swipe -71,71". Non-current arrows show no
        // text.
        label.text = current ? "swipe " + Mathf.RoundToInt(up.x * 100f) + "," + Mathf.RoundToInt(up.y * 100f) : "";
    }
}

// The fade-out animation of a floating message: at its end (1.5 s) the message is deactivated.
public class MessageFade : MonoBehaviour
{
    /// <summary>
    /// The timer starts in Start, so the 1.5 seconds run from the message's first frame.
    /// </summary>
    void Start() { Invoke("End", 1.5f); }
    /// <summary>
    /// Deactivate goes to every component on the message. DontRequireReceiver keeps an object
    /// without that handler from raising an error.
    /// </summary>
    void End() { SendMessage("Deactivate", SendMessageOptions.DontRequireReceiver); }
}

// scn_Cityview (mission selection, radio, cellphone, level-up, challenge legend, notifications), the story
// comic pages `<comic>.1`, `<comic>.2`, the comic gallery scn_ComicViewer and the credits scn_Credits.
public static partial class Scenes
{
    /// <summary>
    /// scn_Cityview has one builder, and all its UI is made in Cityview.
    /// </summary>
    static void RegisterCity() { Engine.RegisterScene("scn_Cityview", Cityview); }

    static void RegisterComics()
    {
        foreach (string comic in ComicNames())
        {
            // Each lambda captures its own copy of the comic name, so every registered page builds
            // the comic it was registered for.
            string name = comic;
            // Each comic becomes two scenes, <comic>.1 and <comic>.2. The page number is passed to
            // ComicPage, which makes the first page the chapter's start and the second its end.
            Engine.RegisterScene(name + ".1", () => ComicPage(name, 1));
            Engine.RegisterScene(name + ".2", () => ComicPage(name, 2));
        }
        // The gallery and the credits are registered after the comic pages.
        Engine.RegisterScene("scn_ComicViewer", ComicViewer);
        Engine.RegisterScene("scn_Credits", Credits);
    }

    // A button as NGUI would hit it: a collider and a ColliderButton sending OnButtonPress(id) to target.
    static ColliderButton CityButton(string name, GameObject parent, GameObject target, string id, string message = "OnButtonPress")
    {
        GameObject go = Obj(name, parent, typeof(BoxCollider), typeof(UISprite));
        ColliderButton button = Add<ColliderButton>(go);
        // The target and id come from the caller. Unlike BattleButton, the message name is always
        // set here, with OnButtonPress as the default.
        button.target = target;
        button.id = id;
        button.messageName = message;
        return button;
    }

    // A panel that the game opens and closes by playing its TweenScale forward and back: shrunk until opened.
    static GameObject CityPanel(string name, GameObject parent)
    {
        GameObject go = Obj(name, parent);
        TweenScale tween = Add<TweenScale>(go);
        // The tween grows the panel from zero scale. The tween starts disabled, so nothing moves
        // until the game plays it.
        tween.from = Vector3.zero;
        tween.enabled = false;
        // The panel starts at zero scale. Program.OnScreen treats a zero x or y scale as off the
        // screen, so show lists none of its labels until it is opened.
        go.transform.localScale = Vector3.zero;
        return go;
    }

    static void Cityview()
    {
        GameObject camera = Obj("CityCamera");
        camera.tag = "MainCamera";
        Add<Camera>(camera);
        camera.transform.position = new Vector3(0f, 0f, -5f);
        CityviewCamera cityCamera = Add<CityviewCamera>(camera);

        GameObject root = Obj("UI Root");
        // The UI camera is a child of UI Root. It has no MainCamera tag, so it does not compete
        // with the city camera.
        Add<Camera>(Obj("UICamera", root));

        // The globe: the confrontation icons are placed around the pivot. ConfroIcons wakes before
        // CityviewLoadMissions, which fills it in its Awake.
        GameObject city = Obj("City");
        GameObject pivot = Obj("CityPivot", city);
        ConfroIcons icons = Add<ConfroIcons>(Obj("ConfroIcons", city));
        // The icons are laid out around CityPivot, a child of City. The five balloon prefabs come
        // from CityIcon.
        icons.m_CityPivot = pivot.transform;
        icons.m_CityIconAlert = CityIcon("IconAlert");
        icons.m_CityIconComplete = CityIcon("IconComplete");
        icons.m_CityIconObjective = CityIcon("IconObjective");
        icons.m_CityIconRadio = CityIcon("IconRadio");
        icons.m_CityIconExtra = CityIcon("IconExtra");

        GameObject managerObj = Obj("CityviewManager");
        CityviewManager manager = Add<CityviewManager>(managerObj);
        // The audio group and the background sound both use the key city.
        manager.m_AudioGroup = "city";
        manager.m_soundBackground = "city";
        manager.m_CityviewCamera = cityCamera;

        // A tap on the city background closes the radio and the cellphone.
        ColliderButton background = CityButton("Background", city, managerObj, "nextState");
        // The background button sits under City with the id nextState and targets the manager. The
        // manager keeps both its transform and its ColliderButton.
        manager.m_BackGroundObj = background.transform;
        manager.m_BackGrounColBtn = background;

        // The mission list of the phone, filled by CityviewLoadMissions. The phone's panels start active
        // (their cells are set up through GetComponentInChildren) and shrunk, as CellPanelManager leaves
        // them while the phone is closed; it shows one at a time.
        GameObject cellphone = Obj("Cellphone", root);
        // The quest list is built under Cellphone before CityCellphone adds CellPanelManager to
        // the same object. The loader, made at the root, gets the list and the icons.
        QuestList quests = CityQuestList(cellphone);
        CityviewLoadMissions loader = Add<CityviewLoadMissions>(Obj("CityviewLoadMissions"));
        loader.m_QuestList = quests;
        loader.m_ConfroIcons = icons;
        manager.m_LoadMissionManager = loader;

        // The information of the chosen confrontation, with Go and its three refusal notices.
        GameObject infoObj = CityPanel("InfoConfro", root);
        // InfoConfro is a CityPanel, shrunk until opened. ConfroIcons and the manager both point
        // to it.
        InfoConfro info = Add<InfoConfro>(infoObj);
        icons.m_InfoConfro = info;
        manager.m_InfoConfroSelectedObj = infoObj;
        info.m_TextGoId = "city_btn_go";
        info.m_TextLevelId = "city_level";
        info.m_MissionNameLabel = Label("MissionName", infoObj);
        info.m_ConfNameLabel = Label("ConfrontationName", infoObj);
        info.m_ArchetypeLabel = Label("Archetype", infoObj);
        info.m_LevelLabel = Label("Level", infoObj);
        info.m_EnemySprite = Add<UISprite>(Obj("Enemy", infoObj));
        // The Go button targets the info panel itself with the id go. Its sprite and label are
        // stored so the panel can grey it out.
        info.m_ColliderButton = CityButton("GoButton", infoObj, infoObj, "go");
        info.m_GoSprite = info.m_ColliderButton.GetComponent<UISprite>();
        info.m_GoLabel = Label("Label", info.m_ColliderButton.gameObject);
        // CloseInfo also targets the info panel, with the id close.
        CityButton("CloseInfo", infoObj, infoObj, "close");
        info.m_StaminaNotificationObj = CityNotice("StaminaNotification", infoObj, false);
        // The two notices share one builder and differ by the isHealth flag: false for stamina,
        // true for health.
        info.m_HealthNotificationObj = CityNotice("HealthNotification", infoObj, true);
        info.m_ItemNotificationObj = CityItemNotice(infoObj);

        // The radio and its button (whose parent the lair lock hides).
        GameObject radioObj = CityPanel("Radio", root);
        Radio radio = Add<Radio>(radioObj);
        manager.m_RadioObj = radioObj;
        radio.m_RadioObject = radioObj;
        radio.m_ChapterID = "radio_chapter";
        radio.m_MissionID = "radio_mission";
        radio.m_SignalID = "radio_signal";
        radio.m_FreqNameID = "radio_frequency";
        // The frequency name and the channels use the same key, radio_frequency.
        radio.m_ChannelsID = "radio_frequency";
        radio.m_AudioID = "radio";
        radio.m_ChapterLabel = Label("Chapter", radioObj);
        radio.m_ChapterNameLabel = Label("ChapterName", radioObj);
        radio.m_MissionLabel = Label("Mission", radioObj);
        radio.m_MissionNameLabel = Label("MissionName", radioObj);
        radio.m_SignalLabel = Label("Signal", radioObj);
        radio.m_FreqNameLabel = Label("Frequency", radioObj);
        // Two dials are made: ChapterDial with m_isChapter true and MissionDial with false. Each
        // rotates its own transform and reports to the same Radio.
        foreach (bool chapter in new[] { true, false })
        {
            MoveDial dial = Add<MoveDial>(Obj(chapter ? "ChapterDial" : "MissionDial", radioObj, typeof(BoxCollider)));
            dial.m_ObjectRotate = dial.transform;
            dial.m_isChapter = chapter;
            dial.m_Radio = radio;
        }
        // The radio button is made under RadioButtonGroup, so hiding that group hides the button.
        GameObject radioGroup = Obj("RadioButtonGroup", root);
        // The button opens the radio panel with the id open. The manager keeps its sprite and
        // collider, which is how the lock greys it and turns its touch off.
        ColliderButton radioButton = CityButton("RadioButton", radioGroup, radioObj, "open");
        manager.m_BtnRadioSprite = radioButton.GetComponent<UISprite>();
        manager.m_BtnRadioCollider = radioButton.GetComponent<BoxCollider>();
        // The four button labels sit under RadioButton, not under the radio panel, so the current
        // values show on the button while the panel is shrunk.
        radio.m_ChapterBtnLabel = Label("ChapterValue", radioButton.gameObject);
        radio.m_MissionBtnLabel = Label("MissionValue", radioButton.gameObject);
        radio.m_FreqNameBtnLabel = Label("Frequency", radioButton.gameObject);
        radio.m_ChannelsBtnLabel = Label("Channels", radioButton.gameObject);

        // The lair button; the lock greys it and turns its collider off.
        GameObject lairObj = Obj("LairButton", root, typeof(BoxCollider), typeof(UISprite));
        Lair lair = Add<Lair>(lairObj);
        lair.m_btnLairLabel = Label("Label", lairObj);
        lair.m_btnLairIDLanguage = "city_btn_lair";
        lair.m_DestinationScene = "scn_Lair";
        lair.m_AudioGroup = "menu";
        // The lair button's ColliderButton targets the button itself with the id exit. The
        // GoToLair button in the phone's chat sends the same exit to this object.
        ColliderButton lairButton = Add<ColliderButton>(lairObj);
        lairButton.target = lairObj;
        lairButton.id = "exit";
        // The manager keeps the lair button, so the lock can grey it out.
        manager.m_BthLair = lairObj;

        // The cellphone is built after the lair button, so the chat's GoToLair can target it.
        CityCellphone(manager, cellphone, quests, lairObj);

        // Level-up screen.
        GameObject levelObj = CityPanel("LevelUp", root);
        LevelUp levelUp = Add<LevelUp>(levelObj);
        manager.m_LevelUPObj = levelObj;
        levelUp.m_NewLevelID = "levelup_new_level";
        levelUp.m_SkillPointsID = "levelup_skill_points";
        levelUp.m_AudioId = "levelup";
        levelUp.m_LevelUpLabel = Label("Level", levelObj);
        levelUp.m_NewLevelLabel = Label("NewLevel", levelObj);
        levelUp.m_SkillPointsLabel = Label("SkillPoints", levelObj);
        // LevelNumber has its own TweenScale, separate from the LevelUp panel's.
        levelUp.m_LevelObj = Obj("LevelNumber", levelObj, typeof(TweenScale));
        CityButton("CloseLevelUp", levelObj, levelObj, "close");

        // The balloon legend (ChallengeInfo), opened by its button and by the tutorial challenge.
        GameObject challengeObj = CityPanel("ChallengeInfo", root);
        ChallengeInfo challenge = Add<ChallengeInfo>(challengeObj);
        manager.m_ChallengeObj = challengeObj;
        challenge.m_ChallengeObj = challengeObj;
        challenge.m_BallonsID = "city_legend_title";
        challenge.m_AlertID = "city_legend_alert";
        challenge.m_CompleteID = "city_legend_complete";
        challenge.m_ObjectiveID = "city_legend_objective";
        challenge.m_RadioID = "city_legend_radio";
        challenge.m_EyeID = "city_legend_eye";
        challenge.m_BallonsLabel = Label("Title", challengeObj);
        challenge.m_AlertLabel = Label("Alert", challengeObj);
        challenge.m_CompleteLabel = Label("Complete", challengeObj);
        challenge.m_ObjectiveLabel = Label("Objective", challengeObj);
        challenge.m_RadioLabel = Label("Radio", challengeObj);
        challenge.m_EyeLabel = Label("Eye", challengeObj);
        CityButton("CloseLegend", challengeObj, challengeObj, "close");
        // The legend opens from LegendButton at the root with the id open. CloseLegend inside the
        // panel sends close.
        CityButton("LegendButton", root, challengeObj, "open");

        // The eye button hides or shows the completed confrontations.
        GameObject eyeObj = Obj("ViewAllConfro", root);
        ViewAllConfro viewAll = Add<ViewAllConfro>(eyeObj);
        viewAll.m_confroIcons = icons;
        // The eye button targets its own ViewAllConfro object with the id changeView. Its sprite
        // is kept so the eye's image can change.
        viewAll.m_EyeSprite = CityButton("EyeButton", eyeObj, eyeObj, "changeView").GetComponent<UISprite>();
    }

    // A confrontation balloon prefab (an asset: ConfroIcons instantiates it).
    static GameObject CityIcon(string name)
    {
        return Engine.BuildAsset(() =>
        {
            // Each balloon is a root-level prefab with a collider, a sprite and, on the next line,
            // a ColliderButton with no target or id.
            GameObject icon = Obj(name, null, typeof(BoxCollider), typeof(UISprite));
            Add<ColliderButton>(icon);
            return icon;
        });
    }

    // The stamina or health notice (StaminaNotification) under InfoConfro, shown only on a refusal.
    static GameObject CityNotice(string name, GameObject info, bool health)
    {
        GameObject go = Obj(name, info);
        // The notice is switched off before its components and children are added, so it stays
        // hidden until the game shows it.
        go.SetActive(false);
        StaminaNotification notice = Add<StaminaNotification>(go);
        notice.isHealth = health;
        notice.m_NotificationId = "city_notification_title";
        notice.m_TextGoId = "city_btn_use";
        notice.m_NotificationLabel = Label("Title", go);
        notice.m_NotificationInfo = Label("Info", go);
        // The button names use the kind as a prefix: HealthGo and HealthClose, or StaminaGo and
        // StaminaClose. Both notices can sit under InfoConfro without the same path.
        string prefix = health ? "Health" : "Stamina";
        // Go and Close target the notice itself, with the ids go and close.
        ColliderButton go1 = CityButton(prefix + "Go", go, go, "go");
        notice.m_GoLabel = Label("Label", go1.gameObject);
        CityButton(prefix + "Close", go, go, "close");
        return go;
    }

    static GameObject CityItemNotice(GameObject info)
    {
        GameObject go = Obj("ItemNotification", info);
        ItemNotification notice = Add<ItemNotification>(go);
        notice.m_NotificationId = "city_notification_title";
        notice.m_TextUseId = "city_btn_use";
        notice.m_TextBuyStoreId = "city_btn_store";
        notice.m_NotificationLabel = Label("Title", go);
        notice.m_NotificationInfo = Label("Info", go);
        notice.m_DescriptionLabel = Label("Description", go);
        notice.m_NameItemLabel = Label("ItemName", go);
        notice.m_SpriteObj = Add<UISprite>(Obj("ItemIcon", go));
        // Each label sits right under its own button: ShowItemBuy toggles the buttons through it.
        notice.m_UseLabel = Label("Label", CityButton("ItemUse", go, go, "use").gameObject);
        notice.m_BuyStoreLabel = Label("Label", CityButton("ItemBuyInStore", go, go, "buy_in_store").gameObject);
        // ItemClose closes the notice. The item notice, unlike the other two, is left active here.
        CityButton("ItemClose", go, go, "close");
        return go;
    }

    static QuestList CityQuestList(GameObject cellphone)
    {
        GameObject go = Obj("Quests", cellphone);
        QuestList quests = Add<QuestList>(go);
        quests.m_ActiveBtnIDLanguage = "quest_btn_active";
        quests.m_CompletedBtnIDLanguage = "quest_btn_completed";
        quests.m_MissionIDLanguage = "quest_missions";
        quests.m_MissionNameLabel = Label("Title", go);
        // The two tabs target the quest list with the ids active and completed. Their sprites and
        // labels are kept to show which tab is chosen.
        ColliderButton active = CityButton("ActiveTab", go, go, "active");
        quests.m_ActiveBtnSprite = active.GetComponent<UISprite>();
        quests.m_ActiveBtnLabel = Label("Label", active.gameObject);
        ColliderButton completed = CityButton("CompletedTab", go, go, "completed");
        quests.m_CompletedBtnSprite = completed.GetComponent<UISprite>();
        quests.m_CompletedBtnLabel = Label("Label", completed.gameObject);
        // Each list is a separate UIPanel under Quests.
        quests.m_ListMissionActivePanel = Add<UIPanel>(Obj("ActiveList", go));
        quests.m_ListMissionCompletedPanel = Add<UIPanel>(Obj("CompletedList", go));
        // The list is given 100 as its starting Y and 60 as the height of one quest cell.
        quests.m_QuestStartingY = 100f;
        quests.m_QuestHeight = 60f;
        // The cell prefab, Quest, has a collider, a sprite, a ColliderButton and a Label child.
        quests.m_QuestCell = Engine.BuildAsset(() =>
        {
            GameObject cell = Obj("Quest", null, typeof(BoxCollider), typeof(UISprite), typeof(ColliderButton));
            Label("Label", cell);
            return cell;
        });
        return quests;
    }

    // The phone: CellPanelManager switches its contacts, chat, quest list and quest panels.
    static void CityCellphone(CityviewManager manager, GameObject cellphone, QuestList quests, GameObject lairButton)
    {
        // CellPanelManager and ConversationManager share the Cellphone object with the quest
        // list's parent. Each gets its references through fields set on the lines below.
        CellPanelManager panels = Add<CellPanelManager>(cellphone);
        ConversationManager conversations = Add<ConversationManager>(cellphone);
        manager.m_CellphoneObj = cellphone;
        panels.m_conversationManager = conversations;
        panels.m_questList = quests;
        // The panels and the quest list point at each other, and the same two-way wiring is
        // repeated for contacts, chat and quest info below.
        quests.m_cellPanelManager = panels;
        CityButton("ContactsTab", cellphone, cellphone, "contacts");
        CityButton("QuestsTab", cellphone, cellphone, "quests");

        // The ring: its button opens the phone.
        GameObject ringObj = Obj("CellphoneRing", null, typeof(BoxCollider), typeof(UISprite));
        CellphoneRing ring = Add<CellphoneRing>(ringObj);
        ring.m_soundActive = "cellring";
        ColliderButton ringButton = Add<ColliderButton>(ringObj);
        // The ring button targets the ring itself with the id open.
        ringButton.target = ringObj;
        ringButton.id = "open";
        ringObj.transform.parent = cellphone.transform.parent;

        GameObject contactsObj = Obj("Contacts", cellphone);
        ContactList contacts = Add<ContactList>(contactsObj);
        // ConversationManager, CellPanelManager and the contact list all share one ContactList.
        conversations.m_myContactList = contacts;
        panels.m_contactList = contacts;
        contacts.m_cellPanelManager = panels;
        contacts.m_MessageID = "cell_contacts_message";
        contacts.m_MessageLabel = Label("Title", contactsObj);
        contacts.m_contactPanel = Obj("ContactPanel", contactsObj).transform;
        // The contact prefab has a collider, a ColliderButton, a Name label and an Icon sprite.
        contacts.m_contact = Engine.BuildAsset(() =>
        {
            GameObject contact = Obj("Contact", null, typeof(BoxCollider), typeof(ColliderButton));
            Label("Name", contact);
            Add<UISprite>(Obj("Icon", contact));
            return contact;
        });

        GameObject chatObj = Obj("Chat", cellphone);
        CellChatManager chat = Add<CellChatManager>(chatObj);
        panels.m_chatManager = chat;
        chat.m_cellManager = panels;
        // The chat panel is a UIScrollView on an object that also has its own UIPanel.
        chat.m_chatPanel = Add<UIScrollView>(Obj("ChatPanel", chatObj, typeof(UIPanel)));
        chat.m_sendButton = CityButton("SendButton", chatObj, chatObj, "send").gameObject;
        Add<LabelLanguageSetter>(Label("Label", chat.m_sendButton, "Send").gameObject).LabelID = "cell_btn_send";
        chat.m_hangUpButton = CityButton("HangUpButton", chatObj, chatObj, "hangUp").gameObject;
        Add<LabelLanguageSetter>(Label("Label", chat.m_hangUpButton, "Hang up").gameObject).LabelID = "cell_btn_hangup";
        chat.m_returnButton = CityButton("ReturnButton", chatObj, chatObj, "back").gameObject;
        chat.m_sendBtnID = "cell_btn_send";
        chat.m_hangUpBtnID = "cell_btn_hangup";
        // Shown when the lair tutorial conversation ends: its button goes to the lair.
        chat.m_lairObject = Obj("LairUnlocked", chatObj);
        // GoToLair targets the lair button with the id exit, so it does what a click on LairButton
        // does.
        CityButton("GoToLair", chat.m_lairObject, lairButton, "exit");
        // The three chat buttons and the lair notice start inactive, and the chat manager shows
        // them as the conversation needs.
        foreach (GameObject hidden in new[] { chat.m_sendButton, chat.m_hangUpButton, chat.m_returnButton, chat.m_lairObject }) hidden.SetActive(false);
        // The NPC and player balloons are two prefabs with the same layout, a Text label and an
        // ImgBox sprite, that differ only in name.
        chat.m_npcBalloon = Engine.BuildAsset(() =>
        {
            CellConvBalloon balloon = Add<CellConvBalloon>(Obj("NpcBalloon"));
            balloon.m_label = Label("Text", balloon.gameObject);
            balloon.m_box = Add<UISprite>(Obj("ImgBox", balloon.gameObject));
            return balloon.gameObject;
        });
        chat.m_playerBalloon = Engine.BuildAsset(() =>
        {
            CellConvBalloon balloon = Add<CellConvBalloon>(Obj("PlayerBalloon"));
            balloon.m_label = Label("Text", balloon.gameObject);
            balloon.m_box = Add<UISprite>(Obj("ImgBox", balloon.gameObject));
            return balloon.gameObject;
        });

        GameObject questObj = Obj("QuestInfo", cellphone);
        CellQuestManager quest = Add<CellQuestManager>(questObj);
        panels.m_questManager = quest;
        quest.m_CellPanelManager = panels;
        quest.m_MissionTittleID = "cell_quests_title";
        quest.m_MissionTittleLabel = Label("Title", questObj);
        quest.m_MissionName = Label("MissionName", questObj);
        GameObject description = Obj("Description", questObj);
        // The mission description gets a MidBox sprite, a collider on Description and a TempLabel.
        quest.m_descriptionMission = new CellQuestManager.MessageTextures
        {
            MidBox = Obj("MidBox", description, typeof(UISprite)).transform,
            col = Add<BoxCollider>(description),
            TempLabel = Label("TempLabel", description),
        };
        quest.m_Objectives = Obj("Objectives", questObj).transform;
        quest.m_ConfroDescObj = Obj("ConfrontationList", questObj).transform;
        // The confrontation message has no TempLabel of its own. Each confrontation row built from
        // the prefab below has its own.
        quest.m_confroMessage = new CellQuestManager.MessageTextures
        {
            MidBox = Obj("MidBox", quest.m_ConfroDescObj.gameObject, typeof(UISprite)).transform,
            col = Add<BoxCollider>(quest.m_ConfroDescObj.gameObject),
        };
        quest.m_confroObj = Engine.BuildAsset(() =>
        {
            GameObject row = Obj("Confrontation");
            Label("TempLabel", row);
            Add<UISprite>(Obj("ImgBox", row));
            return row;
        });
        quest.m_RadioFreq = Label("RadioFrequency", questObj);
        // The frequency label is stored twice: as the label and as its transform.
        quest.m_RadioFreqTrans = quest.m_RadioFreq.transform;
        quest.m_TuneInButton = Obj("TuneIn", questObj).transform;
        CityButton("QuestBack", questObj, questObj, "back");
        // The four phone panels are set to zero scale, so Program.OnScreen reports none of them on
        // the screen until CellPanelManager scales one up.
        foreach (GameObject panel in new[] { contactsObj, chatObj, quests.gameObject, questObj }) panel.transform.localScale = Vector3.zero;
    }

    // ---- Comics ----

    // The comics the game can load: those of Comics/ComicInfo (ch1_comic<key>, as the gallery names them)
    // and those the confrontations and the cellphone conversations name.
    static IEnumerable<string> ComicNames()
    {
        var names = new List<string>();
        // The comic list is read with "as", so a missing or wrong-typed asset gives null and the
        // gallery names are just left out.
        TextAsset info = Resources.Load("Comics/ComicInfo", typeof(TextAsset)) as TextAsset;
        if (info != null)
        {
            // The file is read as a 32-bit count and then, for each entry, two strings in
            // BinaryReader's length-prefixed format.
            var reader = new System.IO.BinaryReader(new System.IO.MemoryStream(info.bytes));
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                // The first string of each pair is the comic's key, and the prefix turns a key 3
                // into ch1_comic3.
                names.Add("ch1_comic" + reader.ReadString());
                // The second string of each pair is read only to move past it.
                reader.ReadString();
            }
        }
        // Comic names are also taken from every cComicStart and cComicEnd value in the
        // confrontation data and every StoryComic in the cellphone data, at any depth.
        names.AddRange(JsonStrings("MissionProperties/Confrontation", "cComicStart", "cComicEnd"));
        names.AddRange(JsonStrings("MissionProperties/Cellphone", "StoryComic"));
        // Empty names and "---" entries are dropped. Distinct removes duplicates, so a comic named
        // in several places still registers its two scenes once.
        return names.Where(n => !string.IsNullOrEmpty(n) && n != "---").Distinct();
    }

    static IEnumerable<string> JsonStrings(string path, params string[] keys)
    {
        // When the file cannot be loaded the sequence is empty.
        TextAsset text = Resources.Load(path, typeof(TextAsset)) as TextAsset;
        if (text == null) yield break;
        var stack = new Stack<JsonElement>();
        using (JsonDocument doc = JsonDocument.Parse(text.text))
        {
            // Clone copies the root out of the document, so the elements stay readable after the
            // using block disposes the JsonDocument.
            stack.Push(doc.RootElement.Clone());
        }
        // The walk uses its own stack instead of recursion, so nesting depth only grows the stack,
        // and values come out in stack order, not file order.
        while (stack.Count > 0)
        {
            JsonElement e = stack.Pop();
            // Array items are pushed, and the array itself yields nothing.
            if (e.ValueKind == JsonValueKind.Array) foreach (JsonElement c in e.EnumerateArray()) stack.Push(c);
            if (e.ValueKind != JsonValueKind.Object) continue;
            foreach (JsonProperty p in e.EnumerateObject())
            {
                // A key in the list with a string value is yielded and not walked into. Any other
                // value, including a listed key holding an object or array, is pushed and
                // searched.
                if (keys.Contains(p.Name) && p.Value.ValueKind == JsonValueKind.String) yield return p.Value.GetString();
                else stack.Push(p.Value);
            }
        }
    }

    // One page of a two-page comic: ComicMaster on the main camera, two panels (the first with a dialog) and
    // ComicInput's buttons. The first page holds the page object kept for the turn (ComicPageTurn).
    static void ComicPage(string comic, int page)
    {
        // The comic's id is the run of digits at the end of its name: ch1_comic12 gives 12.
        string digits = new string(comic.Reverse().TakeWhile(char.IsDigit).Reverse().ToArray());
        // A name with no trailing digits gets id 0.
        int id = digits.Length > 0 ? int.Parse(digits) : 0;

        GameObject camera = Obj("Main Camera");
        camera.tag = "MainCamera";
        Add<Camera>(camera);
        ComicMaster master = Add<ComicMaster>(camera);
        master.id = id;
        // Page 1 is the first of the chapter and page 2 the last.
        master.bIsFirstOfChapter = page == 1;
        master.bIsLastOfChapter = page == 2;
        // For page 1 this is <comic>.2, the second page registered in RegisterComics.
        master.nextLevelName = comic + "." + (page + 1);
        master.backgroundMusicId = "laircomic";
        // The page's picture, taken before the next page loads, for the turn.
        master.frontPageTexture = new Texture2D(Screen.width, Screen.height);
        master.retinaTexture = new Texture2D(2048, 1536);
        if (page == 1)
        {
            // Only page 1 gets the ComicPageTurn object. It is made at the root with an Animator
            // and a Back child drawn as a mesh.
            master.completePage = Obj("ComicPageTurn", null, typeof(Animator));
            Obj("Back", master.completePage, typeof(MeshRenderer));
        }

        GameObject root = Obj("UI Root");
        // The first panel carries the page's dialog, named by its language key.
        ComicObject first = ComicPanel("Panel1", root, 1.5f);
        // The dialog is named by the comic id and page: comic 12's second page gives
        // comic12_text2. A duration of 0 gives it no position tween.
        ComicObject dialog = ComicPanel("comic" + id + "_text" + page, first.gameObject, 0f);
        dialog.bIsDialog = true;
        dialog.label = Label("Label", dialog.gameObject);
        // The dialog is the first panel's only child.
        first.childs = new[] { dialog };
        // The page has exactly two panels, in the order Panel1 then Panel2. Both move for 1.5
        // seconds.
        master.panels = new[] { first, ComicPanel("Panel2", root, 1.5f) };

        GameObject inputObj = Obj("ComicInput", root);
        ComicInput input = Add<ComicInput>(inputObj);
        input.daMaster = master;
        input.m_IDSkip = "comic_skip";
        input.m_IDBack = "comic_back";
        // Each button sends its own message name to ComicInput: SkipComic, ReturnOnePanel or
        // SkipToNextPanel. The id is set as well.
        input.skip = CityButton("SkipComic", inputObj, inputObj, "skip", "SkipComic").GetComponent<BoxCollider>();
        Label("Label", input.skip.gameObject);
        // The back button's collider is stored, so ComicInput can turn it on or off.
        input.back = CityButton("BackPanel", inputObj, inputObj, "back", "ReturnOnePanel").GetComponent<BoxCollider>();
        Label("Label", input.back.gameObject);
        // Next is not stored in any field and is only reachable by its name.
        CityButton("NextPanel", inputObj, inputObj, "next", "SkipToNextPanel");
    }

    // A comic panel whose animation (a position tween) lasts the given time; 0 gives none.
    static ComicObject ComicPanel(string name, GameObject parent, float seconds)
    {
        ComicObject panel = Add<ComicObject>(Obj(name, parent, typeof(UISprite)));
        // Every effect list is set to an empty array, not left null, so ComicObject's loops over
        // them find nothing.
        panel.childs = new ComicObject[0];
        panel.soundEffects = new ComicObject.SoundInfo[0];
        panel.particleEffects = new ComicObject.ParticleInfo[0];
        // Any positive duration gives one tween to the zero position, and zero or less gives none.
        panel.positionTweens = seconds > 0f
            ? new[] { new ComicObject.PositionTweenInfo { tweenDuration = seconds, position = Vector3.zero } }
            : new ComicObject.PositionTweenInfo[0];
        panel.scaleTweens = new ComicObject.ScaleTweenInfo[0];
        panel.rotationTweens = new ComicObject.RotationTweenInfo[0];
        panel.colorTweens = new ComicObject.ColorTweenInfo[0];
        return panel;
    }

    // The gallery: GenComics lays out one tile per comic of Comics/ComicInfo.
    static void ComicViewer()
    {
        GameObject root = Obj("UI Root");
        Add<Camera>(Obj("Camera", root));
        GenComics gallery = Add<GenComics>(Obj("GenComics", root));
        gallery.scroll = Obj("Scroll", root);
        // The tile prefab has a ViewComic on the tile, a Button child whose ColliderButton targets
        // the tile, a Background and a Lock sprite.
        gallery.initial = Engine.BuildAsset(() =>
        {
            GameObject tile = Obj("ComicTile", null, typeof(ViewComic));
            GameObject button = Obj("Button", tile, typeof(BoxCollider), typeof(ColliderButton));
            button.GetComponent<ColliderButton>().target = tile;
            Label("Label", button);
            Obj("Background", tile, typeof(UISprite));
            Obj("Lock", tile, typeof(UISprite));
            return tile;
        });
        // Back returns to scn_Lair with the menu audio group.
        SceneChangeButton back = Add<SceneChangeButton>(Obj("BackButton", root, typeof(BoxCollider)));
        back.DestinationScene = "scn_Lair";
        back.AudioGroup = "menu";
    }

    // The credits: CreditsBox scrolls the object named Labels.
    static void Credits()
    {
        GameObject root = Obj("UI Root");
        Add<Camera>(Obj("Camera", root));
        CreditsBox box = Add<CreditsBox>(Obj("CreditsBox", root, typeof(BoxCollider)));
        // CreditsBox gets a speed of 40 and bounds of -400 and 400, 800 units apart.
        box.MoveSpeed = 40f;
        box.BottomPos = -400f;
        box.TopPos = 400f;
        GameObject labels = Obj("Labels", root);
        // The labels start at y -400, the same value as BottomPos.
        labels.transform.localPosition = new Vector3(0f, -400f, 0f);
        Add<LabelLanguageSetter>(Label("Title", labels, "Credits").gameObject).LabelID = "credits_title";
        // Line1 is literal text with no language key.
        Label("Line1", labels, "A game made by its team");
        SceneChangeButton back = Add<SceneChangeButton>(Obj("BackButton", root, typeof(BoxCollider)));
        back.DestinationScene = "scn_Lair";
        back.AudioGroup = "menu";
    }
}

// scn_Lair: the hub and its tutorial (TutorialManager, the ringing phone, the gear tabs), the scene
// buttons, skills, records, health and stamina with their timers and pack pop-ups, the bank, and the
// social corner (AddSocial, below).
public static partial class Scenes
{
    static void RegisterLair() { Engine.RegisterScene("scn_Lair", LairScene); }

    static void LairScene()
    {
        // GameSettingsManager is a root object of its own, made before the UI.
        Add<GameSettingsManager>(Obj("GameSettingsManager"));
        Add<BackgroundSongAutoPlay>(Obj("LairSong")).songId = "lair";
        GameObject root = Obj("UI Root");
        Add<Camera>(Obj("Camera", root));
        // The overlay starts inactive and is handed to the respec button in LairSkills.
        GameObject overlay = Obj("Overlay", root, typeof(UISprite));
        overlay.SetActive(false);
        // The bank is built before the currency bar, because StoreCurrencyBar finds BillsTab,
        // DiamondsTab and both pack groups under it by name.
        GameObject bank = StoreBank(root);
        StoreCurrencyBar(root, bank);

        TutorialManager tutorial = Add<TutorialManager>(Obj("TutorialManager", root));
        tutorial.MyScene = TutorialManager.SCENE.LAIR;
        // Each scene button stores its object in the tutorial and changes to its destination scene
        // with its audio group.
        tutorial.LairCityviewButton = StoreSceneButton("CityviewButton", root, "scn_Cityview", "city", "lair_btn_city", "CITY");
        tutorial.LairVigilanteButton = StoreSceneButton("VigilanteButton", root, "scn_Equipment", "menu", "lair_btn_vigilante", "VIGILANTE");
        tutorial.LairMainMenuBtn = StoreSceneButton("MainMenuButton", root, "scn_MainMenu", "menu", "lair_btn_menu", "MENU");
        tutorial.LairComicBtn = StoreSceneButton("ComicsButton", root, "scn_ComicViewer", "comic", "lair_btn_comics", "COMICS");

        // The handheld phone shows the two tutorial messages; the phone on the table rings before it.
        GameObject cellphone = Obj("Cellphone", root);
        tutorial.LairCellphoneObj = cellphone;
        Obj("CellOverlay", cellphone, typeof(UISprite));
        // Msg0 and Msg1 use the keys cell_msg_0_1 and cell_msg_0_2, and both start hidden.
        for (int i = 0; i < 2; i++)
        {
            GameObject msg = Obj("Msg" + i, cellphone);
            Add<LabelLanguageSetter>(Label("Label", msg).gameObject).LabelID = "cell_msg_0_" + (i + 1);
            msg.SetActive(false);
        }
        tutorial.LairPlaneObj = Obj("Plane_Lair", root);
        Obj("Plane_Lair_LUZAZUL", tutorial.LairPlaneObj, typeof(MeshRenderer));
        // CellphoneRingLair gets the handheld phone, the ring sound and the tutorial manager.
        CellphoneRingLair ring = Add<CellphoneRingLair>(Obj("CellphoneRingLair", root));
        ring.m_Cellphone = cellphone;
        ring.m_soundActive = "cellring";
        ring.m_tutorialManager = tutorial;
        tutorial.LairCellOnTableObj = Obj("CellOnTable", root, typeof(BoxCollider), typeof(UISprite));
        // The phone on the table targets the ring object with the id open.
        ColliderButton open = Add<ColliderButton>(tutorial.LairCellOnTableObj);
        open.target = ring.gameObject;
        open.id = "open";
        tutorial.LairCellOnTableRingObj = Obj("CellOnTableRing", root, typeof(UISprite));
        tutorial.LairTutorialInfoPanel = Obj("TutorialInfoPanel", root);
        Add<LabelLanguageSetter>(Label("Label", tutorial.LairTutorialInfoPanel, "Your gear is ready: visit the stores.").gameObject).LabelID = "lair_tutorial_stores";

        // The social corner is built before the gear tabs, because SocialTab's button targets its
        // object.
        FBRequest social = AddSocial(root);
        // Checks the page like on load and clears the comic gallery's mark (cameFromViewer).
        Obj("FacebookLikeChecker", null, typeof(FacebookLikeChecker));

        // My gear: the store tabs that the store tutorial raises one by one (equipment, weapons, items, social).
        GameObject gear = Obj("MyGearGroup", root);
        tutorial.MyGearGroup = gear;
        tutorial.LairMyGearButton = StoreButton("MyGearButton", root, "lair_btn_gear", "MY GEAR");
        // MY GEAR switches the gear group on, and its Close button switches it off again. Both go
        // through the button's QuickButtonEnablerDisabler.
        StoreSwitch(tutorial.LairMyGearButton, gear, true);
        StoreSwitch(StoreButton("Close", gear, "menu_back", "BACK"), gear, false);
        // tabs and scenes are parallel arrays. The null scene at index 3 marks SocialTab, which
        // opens the social corner.
        string[] tabs = { "EquipmentTab", "WeaponsTab", "ItemsTab", "SocialTab" };
        string[] scenes = { "scn_Equipment", "scn_EquipmentWeapons", "scn_MyGearStore", null };
        // The button, texture and label arrays hold 3 entries for the store tabs. The collider and
        // message arrays hold 4, one more for SocialTab.
        tutorial.TutorialButtons = new UISprite[3];
        tutorial.TutorialTexture = new UITexture[3];
        tutorial.TutorialLabels = new UILabel[3];
        tutorial.TutoColliders = new Collider[4];
        tutorial.TutoMessage = new GameObject[4];
        tutorial.TutoLabelMessage = new LabelLanguageSetter[4];
        tutorial.TutoLabelStr = new string[4];
        tutorial.TutoSocialColliders = new Collider[0];
        for (int i = 0; i < 4; i++)
        {
            GameObject tab = Obj(tabs[i], gear, typeof(BoxCollider));
            if (scenes[i] != null)
            {
                SceneChangeButton change = Add<SceneChangeButton>(tab);
                change.DestinationScene = scenes[i];
                change.AudioGroup = "menu";
            }
            else
            {
                // SocialTab sends DisplayLogInPopUp to the FBRequest object instead of changing
                // scene.
                ColliderButton show = Add<ColliderButton>(tab);
                show.target = social.gameObject;
                show.messageName = "DisplayLogInPopUp";
            }
            tutorial.TutoColliders[i] = tab.GetComponent<Collider>();
            tutorial.TutoMessage[i] = Obj("Message", tab);
            tutorial.TutoLabelMessage[i] = Add<LabelLanguageSetter>(Label("Label", tutorial.TutoMessage[i]).gameObject);
            // The key comes from the tab's name: WeaponsTab gives lair_tutorial_weapons.
            tutorial.TutoLabelStr[i] = "lair_tutorial_" + tabs[i].Replace("Tab", "").ToLowerInvariant();
            // SocialTab stops here, so it gets no sprite, icon or caption and the three-entry
            // arrays are never indexed at 3.
            if (i == 3) continue;
            tutorial.TutorialButtons[i] = Add<UISprite>(tab);
            tutorial.TutorialTexture[i] = Add<UITexture>(Obj("Icon", tab));
            // The caption is the upper-cased name without Tab, so ItemsTab reads ITEMS.
            tutorial.TutorialLabels[i] = Label("Label", tab, tabs[i].Replace("Tab", "").ToUpperInvariant());
        }
        // The group is switched off only after all four tabs exist, so MY GEAR shows them all at
        // once.
        gear.SetActive(false);

        // The debug cheat that ends the tutorial (and credits 500 Diamonds).
        Add<QuickTutorialModifierBtn>(StoreButton("QuickTutorial", Obj("Cheats", root), "", "SKIP TUTORIAL")).bFinishTutorial = true;

        LairSkills(root, overlay, bank);
        LairRecords(root);
        LairStatus(root, social);
    }

    // Skills: one SkillAddButton per attribute under Skills/Buttons, the stat rows CharacterStatWindow
    // reads under Skills/StatLabels, the points left, RESET/SAVE and the paid respec. The Skills button
    // opens the window and, as RESET, loads the points to spend.
    static void LairSkills(GameObject root, GameObject overlay, GameObject bank)
    {
        // CharacterStatWindow is added with the Skills object itself.
        GameObject skills = Obj("Skills", root, typeof(CharacterStatWindow));
        GameObject open = StoreButton("SkillsButton", root, "lair_btn_skills", "SKILLS");
        // The SKILLS button also carries a RESET controller, so opening the window loads the
        // points to spend.
        Add<SkillButtonController>(open).ControlType = SkillButtonController.E_SKILLBTNCONTROL.RESET;
        StoreSwitch(open, skills, true);

        GameObject stats = Obj("StatLabels", skills);
        // Each of the six weapon groups gets one label per stat in rows, so 24 labels, each named
        // by its stat, such as Fist/Att.
        var rows = new[] { CharacterStatLabel.E_STAT.Att, CharacterStatLabel.E_STAT.Acc, CharacterStatLabel.E_STAT.Res, CharacterStatLabel.E_STAT.Def };
        foreach (string weapon in new[] { "Fist", "Kick", "SSW", "SLW", "BSW", "BLW" })
        {
            GameObject group = Obj(weapon, stats);
            foreach (CharacterStatLabel.E_STAT stat in rows)
                Add<CharacterStatLabel>(Label(stat.ToString(), group).gameObject).MyStat = stat;
        }
        // Gun has only a Res row.
        Add<CharacterStatLabel>(Label("Res", Obj("Gun", stats)).gameObject).MyStat = CharacterStatLabel.E_STAT.Res;
        GameObject other = Obj("Other", stats);
        foreach (CharacterStatLabel.E_STAT stat in new[] { CharacterStatLabel.E_STAT.HP, CharacterStatLabel.E_STAT.Stam, CharacterStatLabel.E_STAT.Dis, CharacterStatLabel.E_STAT.Stealth, CharacterStatLabel.E_STAT.Intimid })
            Add<CharacterStatLabel>(Label(stat.ToString(), other).gameObject).MyStat = stat;

        GameObject buttons = Obj("Buttons", skills);
        string[] names = { "Vitality", "Endurance", "Strength", "Resistance", "Dexterity", "Intelligence" };
        // The cast gives button i the skill whose value is i. The names match the skills only if
        // Player.E_SKILLS lists its values in this order, starting at 0.
        for (int i = 0; i < names.Length; i++)
        {
            GameObject add = Obj(names[i], buttons, typeof(BoxCollider));
            Add<SkillAddButton>(add).SkillType = (Player.E_SKILLS)i;
            Obj("Frame", add, typeof(UISprite));
            Label("Label", add);
        }
        Add<SkillPointsLabel>(Label("Points", skills).gameObject);
        // Reset and Save are separate controller buttons with literal captions.
        Add<SkillButtonController>(StoreButton("Reset", skills, "", "RESET")).ControlType = SkillButtonController.E_SKILLBTNCONTROL.RESET;
        Add<SkillButtonController>(StoreButton("Save", skills, "", "SAVE")).ControlType = SkillButtonController.E_SKILLBTNCONTROL.SAVE;
        StoreSwitch(StoreButton("Close", skills, "menu_back", "BACK"), skills, false);

        // The respec (10 Diamonds) closes the skills window when it is done; the bank opens when short.
        ResetSkillsBtn respec = Add<ResetSkillsBtn>(Obj("ResetSkillsBtn", Obj("Respec", skills), typeof(BoxCollider)));
        Obj("Frame", respec.gameObject, typeof(UISprite));
        Label("Label", respec.gameObject, "RESET SKILLS (10)");
        respec.MyOverlay = overlay;
        respec.CurrencyManagerObj = bank;
        // The window is switched off after it is fully built, so SKILLS opens it whole.
        skills.SetActive(false);
    }

    static void LairRecords(GameObject root)
    {
        GameObject records = Obj("Records", root);
        StoreSwitch(StoreButton("RecordsButton", root, "lair_btn_records", "RECORDS"), records, true);
        StoreSwitch(StoreButton("Close", records, "menu_back", "BACK"), records, false);
        // One label per RECORD value except NONE, each named by the value, so a new record kind
        // gets a label here without any change.
        foreach (RecordsLabel.RECORD record in System.Enum.GetValues(typeof(RecordsLabel.RECORD)))
            if (record != RecordsLabel.RECORD.NONE)
                Add<RecordsLabel>(Label(record.ToString(), records).gameObject).MyRecord = record;
        records.SetActive(false);
    }

    // Health, stamina, level and experience; the timers count a point back each minute and their click
    // offers a pack (or the gear store when there is none) in the timer's own pop-up.
    static void LairStatus(GameObject root, FBRequest social)
    {
        GameObject status = Obj("Status", root);
        // Health passes isStamina false and stamina true. Each timer gets a UILabel on its own
        // object.
        TimerMore health = LairTimer("HealthTimer", status, false);
        TimerMore stamina = LairTimer("StaminaTimer", status, true);
        LairBar("Health", status, CharacterBarStat.E_StatType.Health, health);
        LairBar("Stamina", status, CharacterBarStat.E_StatType.Stamina, stamina);
        // Level, Exp and ExpBar have no timer. Health and HealthBar share the health timer.
        LairBar("Level", status, CharacterBarStat.E_StatType.Level, null);
        LairBar("Exp", status, CharacterBarStat.E_StatType.Exp, null);
        LairBar("HealthBar", status, CharacterBarStat.E_StatType.HealthBar, health);
        LairBar("ExpBar", status, CharacterBarStat.E_StatType.ExpBar, null);
        // CheckCurrentHealthStamina sits on Status with both timers.
        CheckCurrentHealthStamina check = Add<CheckCurrentHealthStamina>(status);
        check.myTimerHealth = health;
        check.myTimerStamina = stamina;

        // Each timer has its own pop-up, whose Back and AskFriends answer to it (the other timer is
        // off while its stat is full).
        foreach (TimerMore timer in new[] { health, stamina })
        {
            GameObject popup = Obj("PacksPopup", root);
            LabelLanguageSetter text = Add<LabelLanguageSetter>(Label("Text", popup).gameObject);
            UILabel packs = Label("PacksQuantity", popup);
            GameObject healthIcon = Obj("HealthIcon", popup, typeof(UISprite));
            GameObject staminaIcon = Obj("StaminaIcon", popup, typeof(UISprite));
            GameObject accept = Obj("Accept", popup, typeof(BoxCollider), typeof(UISprite));
            UIButtonMessage acceptMessage = Add<UIButtonMessage>(accept);
            UILabel acceptLabel = Label("Label", accept);
            // The AskFriends key depends on the timer: Facebook_AskPill for stamina,
            // Facebook_AskHealth for health.
            GameObject askObj = StoreButton("AskFriends", popup, timer.isStamina ? "Facebook_AskPill" : "Facebook_AskHealth", "ASK FRIENDS");
            AskFriendsButtonController ask = Add<AskFriendsButtonController>(askObj);
            ask.social = social.gameObject;
            ask.timerMore = timer.gameObject;
            UIButtonMessage askMessage = Add<UIButtonMessage>(askObj);
            // The ask button's UIButtonMessage calls Clicked, with no target set here.
            askMessage.functionName = "Clicked";
            UIButtonMessage close = Add<UIButtonMessage>(StoreButton("Close", popup, "menu_back", "BACK"));
            // Close sends PopUpClose to its own timer, so each pop-up's Back answers to the timer
            // that opened it.
            close.target = timer.gameObject;
            close.functionName = "PopUpClose";
            timer.PopUpSpendingPack = popup;
            timer.PopUpSpendingPackLabel = text;
            timer.IDLabelHealth = "city_notification_nohealth01";
            timer.IDLabelStamina = "stamina_desc";
            timer.HealthIcon = healthIcon;
            timer.StaminaIcon = staminaIcon;
            timer.PacksQuantity = packs;
            timer.popUpAcceptButon = acceptMessage;
            timer.acceptButonLabel = acceptLabel;
            timer.AskFriendsButtControl = ask;
            // Each pop-up is switched off after its timer has its references, so it stays hidden
            // until the timer shows it.
            popup.SetActive(false);
        }
    }

    static TimerMore LairTimer(string name, GameObject parent, bool isStamina)
    {
        GameObject go = Obj(name, parent, typeof(BoxCollider));
        TimerMore timer = Add<TimerMore>(go);
        // The timer's label is on the timer's own object, next to its collider.
        timer.TimerLabel = Add<UILabel>(go);
        timer.isStamina = isStamina;
        return timer;
    }

    static void LairBar(string name, GameObject parent, CharacterBarStat.E_StatType type, TimerMore timer)
    {
        GameObject go = Obj(name, parent);
        // Health, Stamina, Level and Exp get a UILabel, and the two bar types get a UISprite
        // instead.
        if (type != CharacterBarStat.E_StatType.HealthBar && type != CharacterBarStat.E_StatType.ExpBar) Add<UILabel>(go);
        else Add<UISprite>(go);
        CharacterBarStat bar = Add<CharacterBarStat>(go);
        bar.StatType = type;
        // TimerToActive is null for the stats that have no timer.
        bar.TimerToActive = timer;
    }
}

// scn_MainMenu: the start-up data (InitData), new game / continue, guest play, the sign-up, Facebook
// and password-recovery forms, log out, reset all, the options sliders, the debug confrontation picker
// and the battle's debug instant win (InitData's killTheVatosButton).
public static partial class Scenes
{
    static void RegisterMainMenu() { Engine.RegisterScene("scn_MainMenu", MainMenu); }

    // A label child "Label" whose text LabelLanguageSetter fills from the language file.
    static UILabel TextLabel(GameObject parent, string labelId, string text)
    {
        // The label sits on its own child, so its parent keeps its own components.
        UILabel label = Label("Label", parent, text);
        // The setter is given the key, and the literal text stays until the setter replaces it.
        Add<LabelLanguageSetter>(label.gameObject).LabelID = labelId;
        return label;
    }

    static void MainMenu()
    {
        InitData init = Add<InitData>(Obj("InitData"));
        // Both lists start empty, so after AddTutorialBlocks they hold exactly the 20 table rows,
        // in table order.
        init.TypeOfTutorialBlock = new List<TypeOfBlock>();
        init.NumberOfTutorialBlock = new List<NumberOfBlock>();
        AddTutorialBlocks(init.TypeOfTutorialBlock, init.NumberOfTutorialBlock);
        // dragAllScreen is what ScreenSwipe's comment ties to the whole-screen swipe area, and
        // killTheVatosButton is the battle's debug win.
        init.dragAllScreen = true;
        init.killTheVatosButton = true;

        GameObject root = Obj("UI Root");
        Add<Camera>(Obj("Camera", root));

        MainMenuBackground background = Add<MainMenuBackground>(Obj("MainMenuBackground", root));
        background.oldTexture = Add<UITexture>(Obj("Background", background.gameObject));
        // MainMenuBackground gets its old texture as the Background child's UITexture and a new
        // 2×2 texture.
        background.texture = new Texture2D(2, 2);

        Add<ChangeUIPanel>(Obj("Overlay", root));
        GameObject loading = Obj("WebLoadingSprite", root, typeof(TweenScale));
        // The loading sprite sits under WebLoadingSprite, which has its own TweenScale.
        Add<UISpriteAnimation>(Obj("Loading", loading, typeof(UISprite)));

        // New game / continue: the code writes this label's text itself.
        GameObject newGame = Obj("NEW_GAME", root, typeof(ChangeToStartConfrontationScene));
        // The label is stored so the logout and reset buttons below can rewrite it.
        UILabel newGameLabel = Label("Label", newGame, "NEW GAME");

        // The buttons that show and hide the forms; Close_Button clicks ButtonLoginToggler.
        Obj("ButtonIntroFaceToggler", root, typeof(ToggleForms));
        Obj("ButtonLoginToggler", root, typeof(ToggleForms));
        Obj("FormsDisabler", root, typeof(ToggleForms));

        // The login form: its button plays as a guest.
        GameObject loginForm = Obj("LoginForm", root);
        // The login button gets its two inputs, LoginUser and LoginPassword. Both are siblings of
        // the button under LoginForm.
        LoginButton login = Add<LoginButton>(Obj("SignUp_Button", loginForm));
        login.userInput = Add<UIInput>(Obj("LoginUser", loginForm));
        login.passwordInput = Add<UIInput>(Obj("LoginPassword", loginForm));
        TextLabel(login.gameObject, "menu_login", "LOG IN");
        // Close_Button is a ToggleForms with no fields set here.
        Obj("Close_Button", loginForm, typeof(ToggleForms));

        // The sign-up form (a Parse account).
        GameObject signupForm = Obj("SignupForm", root, typeof(TweenPosition));
        // The sign-up button gets a Frame, three inputs and the form itself, which has a
        // TweenPosition.
        FacebookSignupButton signup = Add<FacebookSignupButton>(Obj("Signup_Button", signupForm));
        Add<UISprite>(Obj("Frame", signup.gameObject));
        signup.userInput = Add<UIInput>(Obj("UserInput", signupForm));
        signup.passwordInput = Add<UIInput>(Obj("PasswordInput", signupForm));
        signup.emailInput = Add<UIInput>(Obj("EmailInput", signupForm));
        signup.form = signupForm;
        TextLabel(signup.gameObject, "menu_signup", "SIGN UP");

        // TextLabel returns the label, which is not needed here, so only the button's object is
        // created and labelled.
        TextLabel(Obj("FacebookLogin_Button", root, typeof(FacebookLoginButton)), "menu_facebook", "FACEBOOK");

        GameObject recoverForm = Obj("RecoverForm", root);
        RecoverParsePass recover = Add<RecoverParsePass>(Obj("Recover_Button", recoverForm));
        recover.mailInput = Add<UIInput>(Obj("RecoverMail", recoverForm));
        TextLabel(recover.gameObject, "menu_recover", "RECOVER");

        ParseLogout logout = Add<ParseLogout>(Obj("Logout_Button", root));
        // Logout and reset share the NEW_GAME label, so both can rewrite it.
        logout.newGameLabel = newGameLabel;
        TextLabel(logout.gameObject, "menu_logout", "LOG OUT");

        ResetAllStuff reset = Add<ResetAllStuff>(Obj("ResetAll_Button", root));
        reset.newGameLabel = newGameLabel;
        reset.FacebookLabel = GameObject.Find("FacebookLogin_Button");
        TextLabel(reset.gameObject, "menu_reset", "RESET");

        // Options: each slider moves on a drag and then sends its own name to OptionsPanel.
        OptionsMenu options = Add<OptionsMenu>(Obj("OptionsPanel", root));
        TextLabel(options.gameObject, "menu_options", "OPTIONS");
        // Each slider object has both a UISlider and a SliderButton. The options menu keeps the
        // UISlider.
        options.sliderFx = Obj("SoundFX", options.gameObject, typeof(UISlider), typeof(SliderButton)).GetComponent<UISlider>();
        TextLabel(options.sliderFx.gameObject, "menu_sounds", "SOUNDS");
        options.sliderMusic = Obj("Music", options.gameObject, typeof(UISlider), typeof(SliderButton)).GetComponent<UISlider>();
        TextLabel(options.sliderMusic.gameObject, "menu_music", "MUSIC");

        // The debug jump to any confrontation.
        LoadConforntationPopup popup = Add<LoadConforntationPopup>(Obj("LoadConfrontationPopup", root));
        // The two popup lists are the fields Program's type command sets through
        // UIPopupList.value.
        popup.missionList = Add<UIPopupList>(Obj("MissionList", popup.gameObject));
        popup.confrontationList = Add<UIPopupList>(Obj("ConfrontationList", popup.gameObject));
        // Go is a UIButton, not a ColliderButton.
        popup.GoButton = Add<UIButton>(Obj("Go", popup.gameObject));
    }
}

// The lair's social corner: the Facebook like button and the friend-requests panel (FBRequest) with its
// login, loading and request pop-ups, its tutorial text, and the friend box that shows each request
// RequestManager reads. The lair's SocialTab and AskFriends buttons open it.
public static partial class Scenes
{
    // A button under parent that sends functionName to target when clicked (NGUI's UIButtonMessage), with a label.
    static GameObject MessageButton(string name, GameObject parent, GameObject target, string functionName, string text)
    {
        // The button has a collider so it can be clicked, and the UIButtonMessage sends
        // functionName to target on click.
        GameObject button = Obj(name, parent, typeof(BoxCollider));
        UIButtonMessage message = Add<UIButtonMessage>(button);
        message.target = target;
        message.functionName = functionName;
        // The label is always added, even with an empty text.
        Label("Label", button, text);
        return button;
    }

    static GameObject Popup(string name, GameObject parent, string text)
    {
        GameObject popup = Obj(name, parent);
        // The pop-up's text is a Text child, and the pop-up starts inactive.
        Label("Text", popup, text);
        popup.SetActive(false);
        return popup;
    }

    // The like button and the friend-requests panel, under root.
    public static FBRequest AddSocial(GameObject root)
    {
        // The like button has a collider, a FacebookLikeButton, a Frame sprite and a LIKE US
        // label.
        GameObject like = Obj("FacebookLike_Button", root, typeof(BoxCollider), typeof(FacebookLikeButton));
        Add<UISprite>(Obj("Frame", like));
        Label("Label", like, "LIKE US");

        GameObject social = Obj("Social", root);
        FBRequest fb = Add<FBRequest>(social);
        // isLair is set, and selected and unselected tabs are coloured white and grey.
        fb.isLair = true;
        fb.SelectedColor = Color.white;
        fb.UnselectedColor = Color.gray;

        // The overlay is a button that sends OverlayClicked back to the social object, and it
        // starts hidden.
        fb.Overlay = MessageButton("Overlay", social, social, "OverlayClicked", "");
        fb.Overlay.SetActive(false);

        fb.LogInPopUp = Popup("LogInPopUp", social, "Connect with Facebook to ask your friends for help.");
        // Connect is a child of the login pop-up, so it is only reachable while that pop-up is
        // shown.
        MessageButton("Connect_Button", fb.LogInPopUp, social, "Connect", "CONNECT");
        fb.LogInLoadingPopUp = Popup("LogInLoadingPopUp", social, "Connecting...");
        fb.LogInLoadingDonePopUp = Popup("LogInLoadingDonePopUp", social, "Connected.");
        // The Done button sends DisplayLogInPopUp, the same message SocialTab and the tutorial's
        // button send.
        MessageButton("Done_Button", fb.LogInLoadingDonePopUp, social, "DisplayLogInPopUp", "OK");

        // The requests popup: the ask tab (RequestView) and the tab of requests received (OngoingView).
        fb.RequestsPopUp = Obj("RequestsPopUp", social);
        // Each tab is a message button whose Frame sprite FBRequest keeps to colour the chosen
        // tab.
        fb.RequestButton = MessageButton("Request_Tab", fb.RequestsPopUp, social, "SetRequestsActive", "ASK FRIENDS");
        fb.RequestFrame = Add<UISprite>(Obj("Frame", fb.RequestButton));
        fb.OngoingButton = MessageButton("Ongoing_Tab", fb.RequestsPopUp, social, "SetOngoingActive", "REQUESTS");
        fb.OngoingFrame = Add<UISprite>(Obj("Frame", fb.OngoingButton));
        // The close button is kept in a local so its collider can become TutoCollCloseReq below.
        GameObject close = MessageButton("CloseRequests_Button", fb.RequestsPopUp, social, "CloseRequestPopUp", "CLOSE");
        fb.RequestView = Obj("RequestView", fb.RequestsPopUp);
        MessageButton("AskStamina_Button", fb.RequestView, social, "AskForStamina", "ASK FOR STAMINA");
        MessageButton("AskHealth_Button", fb.RequestView, social, "AskForHealth", "ASK FOR HEALTH");
        fb.OngoingView = Obj("OngoingView", fb.RequestsPopUp);
        fb.ScrollViewPanel = Add<UIPanel>(Obj("ScrollView", fb.OngoingView));
        // MyGrid is a UIGrid under the scroll view's panel. The sample boxes below are parented to
        // it.
        fb.MyGrid = Obj("Grid", fb.ScrollViewPanel.gameObject, typeof(UIGrid));
        GameObject acceptAll = MessageButton("AcceptAll_Button", fb.OngoingView, social, "AcceptAll", "ACCEPT ALL");
        fb.OngoingView.SetActive(false);
        fb.RequestView.SetActive(false);
        // The views and the pop-up are switched off children first, so all three start hidden.
        fb.RequestsPopUp.SetActive(false);

        // The friend-box prefab is built through Engine.BuildAsset and answers with
        // OnDeleteFriendBox.
        fb.Friend_box = Engine.BuildAsset(() => FriendBoxPrefab("Friend_box", "OnDeleteFriendBox"));
        fb.AllFriendBoxes = new List<FriendBox>();

        // The social tutorial's text box, its places and arrows, and two sample boxes (removed outside the tutorial).
        fb.TutorialAll = Obj("TutorialAll", social);
        fb.TutoOverLay = Obj("TutoOverLay", fb.TutorialAll);
        fb.TutorialPopUp = Popup("TutorialPopUp", fb.TutorialAll, "");
        // The key is copied from the FBRequest's own TutoTextSocialA as it stands right after
        // AddComponent.
        Add<LabelLanguageSetter>(fb.TutorialPopUp.transform.Find("Text").gameObject).LabelID = fb.TutoTextSocialA;
        MessageButton("Tuto_Button", fb.TutorialPopUp, social, "DisplayLogInPopUp", "FRIENDS");
        fb.TutoTextFirstParent = Obj("TutoTextFirstParent", fb.TutorialAll).transform;
        fb.TutoExpToShow = Obj("TutoText", fb.TutoTextFirstParent.gameObject);
        Add<UILabel>(fb.TutoExpToShow);
        fb.TutoLabelExp = Add<LabelLanguageSetter>(fb.TutoExpToShow);
        // The tutorial's Go button sends NextTuto, and its collider is also kept as TutoCollForGo.
        fb.TutoGoBox = MessageButton("TutoGo_Button", fb.TutorialAll, social, "NextTuto", "GO");
        fb.TutoCollForGo = fb.TutoGoBox.GetComponent<BoxCollider>();
        fb.TutoTextBoxPos = new Transform[3];
        // Three text positions and five arrows are made as plain children of TutorialAll.
        for (int i = 0; i < 3; i++) fb.TutoTextBoxPos[i] = Obj("TutoTextPos" + i, fb.TutorialAll).transform;
        fb.TutoTextBoxArrows = new GameObject[5];
        for (int i = 0; i < 5; i++) fb.TutoTextBoxArrows[i] = Obj("TutoArrow" + i, fb.TutorialAll);
        fb.TutoColShowRequest = new Collider[0];
        // While the tutorial runs, the ask tab and the overlay are the extra colliders it handles.
        fb.TutoExtraCoolPopUp = new Collider[] { fb.RequestButton.GetComponent<BoxCollider>(), fb.Overlay.GetComponent<BoxCollider>() };
        fb.TutoColOncoming = fb.OngoingButton.GetComponent<BoxCollider>();
        // TutoColSend is the same collider as the ask tab's, already listed in TutoExtraCoolPopUp.
        fb.TutoColSend = fb.RequestButton.GetComponent<BoxCollider>();
        fb.TutoColAccept = acceptAll.GetComponent<BoxCollider>();
        fb.TutoCollCloseReq = close.GetComponent<BoxCollider>();
        for (int i = 0; i < 2; i++)
        {
            // The samples are built directly, not through BuildAsset, so they live in the scene.
            // They answer with TutorialMessage instead of OnDeleteFriendBox.
            GameObject sample = FriendBoxPrefab("TutoFriend_box" + i, "TutorialMessage");
            sample.transform.parent = fb.MyGrid.transform;
            FriendBox box = sample.GetComponent<FriendBox>();
            box.ReferenceToRequest = fb;
            box.UserName.text = "Friend";
            // Sample 0 reads Send and sample 1 reads Accept.
            box.SendOrAcceptLabel.text = i == 0 ? "Send" : "Accept";
            // The samples are the first entries of AllFriendBoxes.
            fb.AllFriendBoxes.Add(box);
        }
        return fb;
    }

    // One request received: the friend's name, picture and message, and a button that answers it.
    static GameObject FriendBoxPrefab(string name, string answer)
    {
        GameObject go = Obj(name);
        // The box's name, message, picture and answer label are all children of the box.
        FriendBox box = Add<FriendBox>(go);
        box.UserName = Label("UserName", go);
        box.Message = Label("Message", go);
        box.UserPic = Add<UITexture>(Obj("UserPic", go));
        GameObject button = Obj("Answer_Button", go, typeof(BoxCollider));
        UIButtonMessage message = Add<UIButtonMessage>(button);
        // The answer button sends its message to the box itself.
        message.target = go;
        message.functionName = answer;
        box.SendOrAcceptLabel = Label("Label", button);
        return go;
    }
}

// The stores: scn_MyGearStore (packs and grenades), scn_Equipment (the outfit store) and
// scn_EquipmentWeapons (its weapon side, with the four weapon slots), the bank and currency bar they
// share with the lair, and scn_WeaponStore, the legacy XML weapon store that no code loads.
public static partial class Scenes
{
    static void RegisterStores()
    {
        Engine.RegisterScene("scn_MyGearStore", MyGearStore);
        // Both equipment scenes share one builder, and the flag picks the outfit or the weapon
        // side.
        Engine.RegisterScene("scn_Equipment", () => EquipmentStore(false));
        Engine.RegisterScene("scn_EquipmentWeapons", () => EquipmentStore(true));
        Engine.RegisterScene("scn_WeaponStore", LegacyWeaponStore);
    }

    // A button: a collider, a frame sprite and a Label child (LabelLanguageSetter when labelId is given).
    static GameObject StoreButton(string name, GameObject parent, string labelId, string text)
    {
        // Every store button has a collider, a sprite and a Label child.
        GameObject go = Obj(name, parent, typeof(BoxCollider), typeof(UISprite));
        UILabel label = Label("Label", go, text);
        // An empty key leaves the literal text alone, so cheat and tab buttons show their captions
        // as written.
        if (labelId != "") Add<LabelLanguageSetter>(label.gameObject).LabelID = labelId;
        return go;
    }

    static GameObject StoreSceneButton(string name, GameObject parent, string scene, string audioGroup, string labelId, string text)
    {
        GameObject go = StoreButton(name, parent, labelId, text);
        // The scene change is added to the same button as its label and sprite.
        SceneChangeButton change = Add<SceneChangeButton>(go);
        change.DestinationScene = scene;
        change.AudioGroup = audioGroup;
        return go;
    }

    // Adds "set target active (or not)" to the button's QuickButtonEnablerDisabler; with currency, to its
    // list for the Diamonds case.
    static QuickButtonEnablerDisabler StoreSwitch(GameObject button, GameObject target, bool enable, bool currency = false)
    {
        // An existing QuickButtonEnablerDisabler is reused, so repeated calls on one button build
        // up one list instead of adding components.
        QuickButtonEnablerDisabler quick = button.GetComponent<QuickButtonEnablerDisabler>() ?? Add<QuickButtonEnablerDisabler>(button);
        var entry = new QuickButtonEnablerDisabler.EnablerDisablerObj { MyObject = target, Enable = enable };
        // The entry is appended to a copy of the chosen list, or to an empty one when that list is
        // null. For a new button, StoreSwitch(b, x, true) gives ObjList [x on], and a later
        // currency call gives currencyObjs [y …].
        var list = new List<QuickButtonEnablerDisabler.EnablerDisablerObj>((currency ? quick.currencyObjs : quick.ObjList) ?? new QuickButtonEnablerDisabler.EnablerDisablerObj[0]) { entry };
        if (currency) quick.currencyObjs = list.ToArray(); else quick.ObjList = list.ToArray();
        // Both lists are set to empty arrays when still null, so the component never meets a null
        // list whichever list was filled.
        if (quick.ObjList == null) quick.ObjList = new QuickButtonEnablerDisabler.EnablerDisablerObj[0];
        if (quick.currencyObjs == null) quick.currencyObjs = new QuickButtonEnablerDisabler.EnablerDisablerObj[0];
        return quick;
    }

    // A UIButtonMessage on the button that sends functionName to target.
    static void StoreMessage(GameObject button, GameObject target, string functionName)
    {
        // Each call adds a new UIButtonMessage, so one button can send several messages.
        UIButtonMessage message = Add<UIButtonMessage>(button);
        message.target = target;
        message.functionName = functionName;
    }

    // Back to the lair; the click also saves the player files (PlayerInfoSaver).
    static GameObject StoreBack(GameObject root)
    {
        GameObject back = StoreSceneButton("BackButton", root, "scn_Lair", "menu", "menu_back", "BACK");
        // PlayerInfoSaver sits on the Back button itself.
        Add<PlayerInfoSaver>(back);
        return back;
    }

    // The bank pop-up: real-money packs of Diamonds and of Bills (unpaid here), the Diamonds-for-Bills
    // exchange and the free-Diamonds video; two tabs switch between the currencies.
    static GameObject StoreBank(GameObject root)
    {
        // The bank's loading sprite is a separate WebLoadingSprite under the same root.
        GameObject loading = Obj("WebLoadingSprite", root, typeof(TweenScale));
        Obj("Loading", loading, typeof(UISprite), typeof(UISpriteAnimation));
        GameObject bank = Obj("Bank", root);
        CurrencyBarBtnsManager manager = Add<CurrencyBarBtnsManager>(bank);
        GameObject diamonds = Obj("DiamondPacks", bank);
        GameObject bills = Obj("BillPacks", bank);
        // One pack button per VirtualItemIds value. A value with DIAMONDS in its name goes under
        // DiamondPacks and any other under BillPacks.
        foreach (NVStoreAssets.VirtualItemIds id in Enum.GetValues(typeof(NVStoreAssets.VirtualItemIds)))
        {
            // The caption drops NVK_ and _REAL, then turns _OF_ and the remaining underscores into
            // spaces, so a value named NVK_100_OF_DIAMONDS_REAL would read 100 DIAMONDS.
            string caption = id.ToString().Replace("NVK_", "").Replace("_REAL", "").Replace("_OF_", " ").Replace('_', ' ');
            GameObject pack = StoreButton(id.ToString(), id.ToString().Contains("DIAMONDS") ? diamonds : bills, "", caption);
            BuyCurrencyButton buy = Add<BuyCurrencyButton>(pack);
            buy.ToBuy = id;
            // The price label is a child of the pack, and only its object is stored.
            buy.PriceLabelObj = Label("Price", pack).gameObject;
        }
        // Each row is one exchange: Diamonds in, Bills out.
        int[,] rates = { { 10, 100 }, { 25, 300 }, { 50, 700 } };
        for (int i = 0; i < 3; i++)
        {
            // The object is named by its Diamond amount, for example Exchange10, Exchange25 or
            // Exchange50, and the label reads, for example, 10 DIAMONDS > 100 BILLS.
            GameObject exchange = Obj("Exchange" + rates[i, 0], bills, typeof(BoxCollider));
            CurrencyExchangeButton button = Add<CurrencyExchangeButton>(exchange);
            button.Gems = rates[i, 0];
            button.Bills = rates[i, 1];
            Obj("BtnFrame", exchange, typeof(UISprite));
            Label("Label", exchange, rates[i, 0] + " DIAMONDS > " + rates[i, 1] + " BILLS");
        }
        // The free-Diamonds video: the button calls playVungleAd(true) on the plug-in object.
        UIButton video = Add<UIButton>(StoreButton("FreeDiamonds", diamonds, "", "FREE DIAMONDS"));
        // The click calls playVungleAd(true) on the plug-in object that
        // LorlabexPlugins.GetInstance returns.
        video.onClick.Add(new EventDelegate(() => LorlabexPlugins.GetInstance().playVungleAd(true)));
        // BillsTab is made before DiamondsTab, so it comes first in OrangeButtons.
        foreach (GameObject tab in new[] { StoreButton("BillsTab", bank, "menu_bills", "BILLS"), StoreButton("DiamondsTab", bank, "menu_diamonds", "DIAMONDS") })
        {
            CurrencyBarButton button = Add<CurrencyBarButton>(tab);
            button.MyMngr = manager;
            button.MyBtnSprite = tab.GetComponent<UISprite>();
            manager.OrangeButtons.Add(button.MyBtnSprite);
            // The two switches show one pack group and hide the other. BillsTab leaves BillPacks
            // on and DiamondPacks off, and DiamondsTab does the reverse.
            StoreSwitch(tab, bills, tab.name == "BillsTab");
            StoreSwitch(tab, diamonds, tab.name == "DiamondsTab");
        }
        // Close switches off the whole bank.
        StoreSwitch(StoreButton("Close", bank, "menu_back", "BACK"), bank, false);
        // The bank starts hidden, so the currency buttons and the Go buttons of the stores open
        // it.
        bank.SetActive(false);
        return bank;
    }

    // The balances at the top, each with a button that opens the bank on its currency.
    static void StoreCurrencyBar(GameObject root, GameObject bank)
    {
        GameObject bar = Obj("CurrencyBar", root);
        // Both tabs are found under the bank by name, so StoreBank must have run on the same bank
        // first.
        CurrencyBarButton billsTab = bank.transform.Find("BillsTab").GetComponent<CurrencyBarButton>();
        CurrencyBarButton gemsTab = bank.transform.Find("DiamondsTab").GetComponent<CurrencyBarButton>();
        foreach (CharBarCurrencyLabel.TYPE type in new[] { CharBarCurrencyLabel.TYPE.Bills, CharBarCurrencyLabel.TYPE.Gems })
        {
            // The balance label is named by its type, Bills or Gems.
            Add<CharBarCurrencyLabel>(Label(type.ToString(), bar).gameObject).Type = type;
            // The button is named BillsButton or GemsButton.
            GameObject open = Obj(type + "Button", bar, typeof(BoxCollider), typeof(UISprite));
            QuickButtonEnablerDisabler quick = StoreSwitch(open, bank, true);
            bool gems = type == CharBarCurrencyLabel.TYPE.Gems;
            quick.isDiamonds = gems;
            // The plain list for both buttons is bank on, BillPacks on, DiamondPacks off. The
            // Diamonds list added next is BillPacks off, DiamondPacks on, and isDiamonds picks it
            // for the Gems button.
            StoreSwitch(open, bank.transform.Find("BillPacks").gameObject, true);
            StoreSwitch(open, bank.transform.Find("DiamondPacks").gameObject, false);
            StoreSwitch(open, bank.transform.Find("BillPacks").gameObject, false, true);
            StoreSwitch(open, bank.transform.Find("DiamondPacks").gameObject, true, true);
            CurrencyActivatorBtn activator = Add<CurrencyActivatorBtn>(open);
            // Both activators get both tabs, so either button can mark the tab it opens on.
            activator.MyBtn = billsTab;
            activator.MyGemsBtn = gemsTab;
        }
    }

    // The parts a store tutorial (TutorialEquipment, TutorialWeapon, TutorialItem) is given in the
    // inspector: its dark overlay, the text box with its Go button (NextTuto) and anchors, and the back
    // button it raises at the end; any other widget it raises or hides is a plain one of its own.
    static T StoreTutorial<T>(GameObject root, GameObject back) where T : MonoBehaviour
    {
        // The tutorial object is named after its type, for example TutorialItem.
        GameObject go = Obj(typeof(T).Name, root);
        T tutorial = Add<T>(go);
        // These fields are filled with the given objects. Any other field is filled by type in the
        // loop below.
        var given = new Dictionary<string, object>
        {
            { "TutoTextFirstParent", go.transform },
            { "TutoBackCol", back.GetComponent<Collider>() },
            { "TutoBackSprite", back.GetComponent<UISprite>() },
            { "TutoBackLabel", back.transform.Find("Label").GetComponent<UILabel>() },
        };
        // Four text positions, TextPos0 to TextPos3, are made under the tutorial.
        var positions = new Transform[4];
        for (int i = 0; i < positions.Length; i++) positions[i] = Obj("TextPos" + i, go).transform;
        given["TutoTextBoxPos"] = positions;
        // The text box is made once for the plain fields and once for the Slot fields, each only
        // if the type has the matching Tuto…ExpToShow field.
        foreach (string box in new[] { "", "Slot" })
        {
            // When the field is missing, no box is built for that prefix.
            if (typeof(T).GetField("Tuto" + box + "ExpToShow") == null) continue;
            GameObject text = Obj(box + "TextBox", go);
            GameObject goBox = Obj("Go", text, typeof(BoxCollider));
            // The box's Go button sends NextTuto to the tutorial object.
            StoreMessage(goBox, go, "NextTuto");
            given["Tuto" + box + "ExpToShow"] = text;
            given["Tuto" + box + "LabelExp"] = Add<LabelLanguageSetter>(Label("Label", text).gameObject);
            given["Tuto" + box + "GoBox"] = goBox;
            given["Tuto" + box + "CollForGo"] = goBox.GetComponent<Collider>();
        }
        // Public fields are visited in reflection order. A given value always wins over the
        // fallbacks.
        foreach (FieldInfo field in typeof(T).GetFields())
        {
            object value;
            // Otherwise an array gets an empty array, a GameObject a new child named after the
            // field, a Collider a new child with a BoxCollider, and a UIWidget type a new child
            // with that widget. Other field types are left as they are.
            if (given.TryGetValue(field.Name, out value)) field.SetValue(tutorial, value);
            else if (field.FieldType.IsArray) field.SetValue(tutorial, Array.CreateInstance(field.FieldType.GetElementType(), 0));
            else if (field.FieldType == typeof(GameObject)) field.SetValue(tutorial, Obj(field.Name, go));
            else if (field.FieldType == typeof(Collider)) field.SetValue(tutorial, Obj(field.Name, go, typeof(BoxCollider)).GetComponent<Collider>());
            else if (typeof(UIWidget).IsAssignableFrom(field.FieldType)) field.SetValue(tutorial, Obj(field.Name, go).AddComponent(field.FieldType));
        }
        // Callers set their own fields after this returns, which replaces whatever the loop put
        // there.
        return tutorial;
    }

    // scn_MyGearStore: a button per pack and grenade opens the sale window on that item, whose four
    // buy buttons charge Bills (or Diamonds) for 1, 3, 5 or 10; a refusal opens the notice that leads
    // to the bank. Also the grenade kind toggles (single or group) and the money and items cheats.
    static void MyGearStore()
    {
        Add<GameSettingsManager>(Obj("GameSettingsManager"));
        GameObject root = Obj("UI Root");
        Add<Camera>(Obj("Camera", root));
        GameObject bank = StoreBank(root);
        StoreCurrencyBar(root, bank);
        GameObject back = StoreBack(root);

        // The notice is built first, because the buy buttons below are given it as
        // NotificationObj.
        GameObject notice = Obj("Notification", root);
        Label("Label", notice, "You need more money");
        GameObject goBank = StoreButton("Go", notice, "city_btn_store", "BANK");
        // toBank is Go's switcher, which the buy buttons get as GoBtn. Its first entry hides the
        // notice.
        QuickButtonEnablerDisabler toBank = StoreSwitch(goBank, notice, false);
        StoreSwitch(StoreButton("Close", notice, "menu_back", "BACK"), notice, false);

        GameObject window = Obj("SaleWindow", root);
        ConsumableSaleWindow sale = Add<ConsumableSaleWindow>(window);
        sale.ItemSprite = Add<UISprite>(Obj("ItemSprite", window));
        sale.CurrentItemName = Label("ItemName", window);
        sale.CurrentQuantitySprite = Label("Owned", window);
        sale.GroupSkeletons = Obj("GroupSkeletons", window, typeof(UISprite));
        // Each of the four slots fills index i of the sale window's arrays with its labels,
        // sprites and Buy button.
        for (int i = 0; i < 4; i++)
        {
            GameObject slot = Obj("Slot" + i, window);
            sale.NameLabels[i] = Label("Name", slot);
            sale.QuantityLabels[i] = Label("Quantity", slot);
            sale.PriceLabels[i] = Label("Price", slot);
            sale.Sprites[i] = Add<UISprite>(Obj("Sprite", slot));
            sale.CurrencySprites[i] = Add<UISprite>(Obj("Currency", slot));
            GameObject buyObj = StoreButton("Buy", slot, "equip_btn_buy", "BUY");
            ConsumableBuyButton buy = Add<ConsumableBuyButton>(buyObj);
            buy.MySaleWindow = sale;
            buy.NotificationObj = notice;
            buy.GoBtn = toBank;
            sale.BuyButtons[i] = buyObj;
        }
        StoreSwitch(StoreButton("Close", window, "menu_back", "BACK"), window, false);
        // Go's plain list becomes: notice off, window off, bank on, BillPacks on, DiamondPacks
        // off. Its Diamonds list is BillPacks off, DiamondPacks on.
        StoreSwitch(goBank, window, false);
        StoreSwitch(goBank, bank, true);
        StoreSwitch(goBank, bank.transform.Find("BillPacks").gameObject, true);
        StoreSwitch(goBank, bank.transform.Find("DiamondPacks").gameObject, false);
        StoreSwitch(goBank, bank.transform.Find("BillPacks").gameObject, false, true);
        StoreSwitch(goBank, bank.transform.Find("DiamondPacks").gameObject, true, true);
        // The notice and the window start hidden. Store buttons open the window, and a refused buy
        // opens the notice.
        notice.SetActive(false);
        window.SetActive(false);

        ConsumableStore store = Add<ConsumableStore>(Obj("Store", root));
        store.MySaleWindow = sale;
        sale.MyStore = store;
        // Each entry gives the button name, the item type, a grenade kind and whether it is paid
        // in Diamonds. Only the three grenades use different kinds.
        var items = new[]
        {
            Tuple.Create("Health", ConsumableBuyButton.ItemType.Health, DataCombatItems.CombatItemsType.Individual_Distraction, false),
            Tuple.Create("Stamina", ConsumableBuyButton.ItemType.Stamina, DataCombatItems.CombatItemsType.Individual_Distraction, false),
            Tuple.Create("Adrenaline", ConsumableBuyButton.ItemType.Adrenaline, DataCombatItems.CombatItemsType.Individual_Distraction, false),
            Tuple.Create("HealthGems", ConsumableBuyButton.ItemType.Health, DataCombatItems.CombatItemsType.Individual_Distraction, true),
            Tuple.Create("StaminaGems", ConsumableBuyButton.ItemType.Stamina, DataCombatItems.CombatItemsType.Individual_Distraction, true),
            Tuple.Create("Distraction", ConsumableBuyButton.ItemType.Grenade, DataCombatItems.CombatItemsType.Individual_Distraction, false),
            Tuple.Create("Toxic", ConsumableBuyButton.ItemType.Grenade, DataCombatItems.CombatItemsType.Individual_Toxic, false),
            Tuple.Create("Explosive", ConsumableBuyButton.ItemType.Grenade, DataCombatItems.CombatItemsType.Individual_Explosive, false),
        };
        foreach (var item in items)
        {
            GameObject go = StoreButton(item.Item1, store.gameObject, "", item.Item1.ToUpperInvariant());
            ConsumableAddMoreButton more = Add<ConsumableAddMoreButton>(go);
            more.MyItemType = item.Item2;
            more.GrenadeType = item.Item3;
            more.isDiamonds = item.Item4;
            // IsGrenade comes from the item type, so the three grenade entries get the Group
            // sprite below.
            more.IsGrenade = item.Item2 == ConsumableBuyButton.ItemType.Grenade;
            more.MyQuantityLabel = Label("Quantity", go);
            more.SaleWindowObj = window;
            // Items that are not grenades stop here, with no group sprite.
            if (!more.IsGrenade) continue;
            more.MyGroupGrenadeSprite = Obj("Group", go, typeof(UISprite));
            // The group marker starts hidden.
            more.MyGroupGrenadeSprite.SetActive(false);
        }
        GrenadeTypeButton single = Add<GrenadeTypeButton>(StoreButton("Individual", store.gameObject, "", "SINGLE"));
        GrenadeTypeButton group = Add<GrenadeTypeButton>(StoreButton("Group", store.gameObject, "", "GROUP"));
        // Single starts active, and each button points at the other so selecting one can clear it.
        single.bIsActive = true;
        group.bIsGroup = true;
        single.OtherGrenadeButton = group;
        group.OtherGrenadeButton = single;
        foreach (GrenadeTypeButton kind in new[] { single, group })
        {
            kind.MyStore = store;
            Obj("Color", kind.gameObject, typeof(UISprite));
        }

        // The debug cheats: +1000 Bills, +10 of each grenade.
        GameObject cheats = Obj("Cheats", root);
        Add<GetMoney>(StoreButton("GetMoney", cheats, "", "+1000 BILLS"));
        Add<AddItemsToPlayer>(StoreButton("AddItems", cheats, "", "+10 GRENADES"));

        // The tutorial is built last, after the Back button it takes over.
        StoreTutorial<TutorialItem>(root, back);
    }

    // The hero the outfit store dresses: the mesh and the bones that head items and weapons hang from.
    static GameObject StoreHero()
    {
        // The hero is a root object outside UI Root, with an Animator and an AnimatorManager.
        GameObject hero = Obj("Hero", null, typeof(Animator), typeof(AnimatorManager));
        Obj("FBX_NV_Hero_Mesh", hero, typeof(SkinnedMeshRenderer));
        GameObject spine = hero;
        // The spine is built as Root/Hips/Spine/Spine1/Spine2/Spine3, and spine ends on Spine3.
        foreach (string bone in "Root/Hips/Spine/Spine1/Spine2/Spine3".Split('/')) spine = Obj(bone, spine);
        Obj("Head", Obj("Neck", spine));
        GameObject arm = spine;
        // Only the right arm is built, from Spine3 down to RightHand.
        foreach (string bone in "RightShoulder/RightArm/RightForeArm/RightHand".Split('/')) arm = Obj(bone, arm);
        return hero;
    }

    // scn_Equipment (outfit) and scn_EquipmentWeapons: the catalogue (Customization fills it from
    // CustomItems with the Prefabs/Store prefabs), its class and filter buttons, the selected item with
    // its buy/equip/unequip button, the hero preview, and for weapons the four slots.
    static void EquipmentStore(bool weapons)
    {
        Add<GameSettingsManager>(Obj("GameSettingsManager"));
        // The hero is built before the UI, so the customizer below can be given it.
        GameObject hero = StoreHero();
        GameObject root = Obj("UI Root");
        Camera camera = Add<Camera>(Obj("Camera", root));
        GameObject bank = StoreBank(root);
        StoreCurrencyBar(root, bank);
        GameObject back = StoreBack(root);
        // Each side gets a tab to the other. The outfit tab in the weapon store also carries an
        // ActivateStoreButton for the chest.
        if (weapons)
        {
            GameObject outfit = StoreSceneButton("OutfitTab", root, "scn_Equipment", "menu", "lair_btn_vigilante", "OUTFIT");
            Add<ActivateStoreButton>(outfit).EquipmentType = e_EquipmentType.Chest;
        }
        else StoreSceneButton("WeaponsTab", root, "scn_EquipmentWeapons", "menu", "", "WEAPONS");

        GameObject vigilanteObj = Obj("Vigilante", root);
        StoreVigilanteCustomizer vigilante = Add<StoreVigilanteCustomizer>(vigilanteObj);
        vigilante.player = hero;
        vigilante.bIsWeaponStore = weapons;
        // The touch area under Vigilante keeps its own collider and the UI camera as the
        // character's camera.
        TouchGestures touch = Add<TouchGestures>(Obj("Touch", vigilanteObj, typeof(BoxCollider)));
        touch.charCollider = touch.GetComponent<Collider>();
        touch.charCamera = camera;
        Add<StorePanelDragContainer>(Obj("DragContainer", root, typeof(BoxCollider))).MyVigilante = vigilante;

        GameObject panel = Obj("CatalogPanel", root, typeof(UIPanel));
        UIScrollView scroll = Add<UIScrollView>(panel);
        GameObject items = Obj("Items", panel);
        // The catalogue sits under CatalogPanel/Items. Customization is told the same Items object
        // as Parent and the panel's scroll view.
        GameObject catalogObj = Obj("Catalog", items, typeof(StoreCatalogPanel));
        Customization catalog = Add<Customization>(catalogObj);
        catalog.IsWeaponStore = weapons;
        catalog.Parent = items;
        catalog.Panel = scroll;
        catalog.ItemSeparation = 20f;

        GameObject classes = Obj("Classes", root);
        ItemClassManager classManager = Add<ItemClassManager>(classes);
        classManager.IsWeaponStore = weapons;
        classManager.CustomizationObj = catalogObj;
        classManager.vigilanteCustomizer = vigilante;
        // It stays null unless a class button named ShortSharp is made.
        GameObject defaultClass = null;
        // The class buttons come from the weapon or item enum names, and each is named and
        // captioned by its name.
        foreach (string type in weapons ? Enum.GetNames(typeof(WeaponClassButton.CLASSTYPE)) : Enum.GetNames(typeof(ItemClassButton.CLASSTYPE)))
        {
            GameObject classButton = StoreButton(type, classes, "", type.ToUpperInvariant());
            Obj("Frame", classButton, typeof(UISprite));
            if (weapons) Add<WeaponClassButton>(classButton).Type = (WeaponClassButton.CLASSTYPE)Enum.Parse(typeof(WeaponClassButton.CLASSTYPE), type);
            else Add<ItemClassButton>(classButton).Type = (ItemClassButton.CLASSTYPE)Enum.Parse(typeof(ItemClassButton.CLASSTYPE), type);
            // Only the weapon enum's ShortSharp becomes the default class that WeaponIconRefresher
            // is given.
            if (type == "ShortSharp") defaultClass = classButton;
        }
        GameObject filters = Obj("Filters", root);
        // One filter button per filter value, all pointing at the catalogue.
        foreach (StoreFilterButton.CATALOG_FILTER_TYPE type in Enum.GetValues(typeof(StoreFilterButton.CATALOG_FILTER_TYPE)))
        {
            StoreFilterButton filter = Add<StoreFilterButton>(StoreButton(type.ToString(), filters, "", type.ToString()));
            filter.FilterType = type;
            filter.ItemsPanelCustObj = catalogObj;
        }

        // The selected item: its name, icon, price and the button that buys, equips or unequips it.
        GameObject selected = Obj("SelectedPanel", root, typeof(TweenScale));
        StoreSelectedItem selectedItem = Add<StoreSelectedItem>(selected);
        selectedItem.MyVigilanteObj = vigilanteObj;
        // The ability list is empty, not null.
        selectedItem.m_DatasAbility = new TypeDataAbility[0];
        Obj("Sprite", selected, typeof(UISprite));
        Label("NameLabel", selected);
        Label("PriceLabel", selected);
        selectedItem.CurrencyIcon = Add<UISprite>(Obj("CurrencyIcon", selected));
        selectedItem.CurrencyLabel = Add<UISprite>(Obj("CurrencyLabel", selected));
        GameObject priceBack = Obj("PriceBackground", selected, typeof(UISprite));
        // The price background goes both to the selected item's PriceThingies and to the button's
        // PriceStuff.
        selectedItem.PriceThingies.Add(priceBack);
        GameObject equip = Obj("UI_EquipButton", selected, typeof(BoxCollider));
        Obj("Frame", equip, typeof(UISprite));
        // The equip button reaches the catalogue, the hero customizer and the selected panel
        // through the fields set below.
        StoreItemButton button = Add<StoreItemButton>(equip);
        button.ButtonLabel = Label("Label", equip);
        button.CustomizationObj = catalogObj;
        button.StoreCharacterObj = vigilanteObj;
        button.ButtonsContainerObj = selected;
        button.PriceStuff.Add(priceBack);
        // Off until an item is chosen (StoreSelectedItem turns it on); the weapon store keeps it on for
        // its slots' ActivateStoreButton, which finds it at start.
        if (!weapons) equip.SetActive(false);
        GameObject money = Obj("MoneyNotification", root);
        Label("Label", money, "You need more money");
        // The money notice's Bank button hides the notice, and the next line adds "show the bank"
        // to the same button.
        StoreSwitch(StoreButton("Bank", money, "city_btn_store", "BANK"), money, false);
        StoreSwitch(money.transform.Find("Bank").gameObject, bank, true);
        StoreSwitch(StoreButton("Close", money, "menu_back", "BACK"), money, false);
        money.SetActive(false);
        button.MoneyNotificationObj = money;
        // The background, with its ChangeUIPanel, is a root child that the equip button keeps.
        button.m_ChangeUIPanel = Add<ChangeUIPanel>(Obj("Background", root, typeof(UISprite)));

        // The slot picker that a weapon buy or equip opens, the equipped weapons' icons W1-W4 with an
        // unequip button each, and the weapons tab that refreshes them.
        GameObject slots = CityPanel("SelectSlot", root);
        button.m_messageObjSelectSlot = slots.GetComponent<TweenScale>();
        if (weapons)
        {
            GameObject moving = Obj("MovableSprite", root, typeof(UISprite));
            root.transform.Find("OutfitTab").GetComponent<ActivateStoreButton>().MovableSprite = moving;
            for (int i = 0; i < 4; i++)
            {
                // Slot1 to Slot4 set WeaponIndex 0 to 3 for weapons, share the moving sprite and
                // use the UI camera.
                ActivateStoreButton slot = Add<ActivateStoreButton>(StoreButton("Slot" + (i + 1), slots, "", "SLOT " + (i + 1)));
                slot.EquipmentType = e_EquipmentType.Weapons;
                slot.WeaponIndex = i;
                slot.MovableSprite = moving;
                slot.MyCamera = camera;
            }
            GameObject icons = Obj("WeaponIcons", root);
            Add<WeaponIconManager>(icons).WeaponIconsObj = icons;
            for (int i = 0; i < 4; i++)
            {
                // W1 to W4 are the icons. Unequip1 to Unequip4 set WeaponIndex 0 to 3.
                Obj("W" + (i + 1), icons, typeof(UISprite));
                GameObject unequip = StoreButton("Unequip" + (i + 1), icons, "equip_btn_unequip", "UNEQUIP");
                Obj("Frame", unequip, typeof(UISprite));
                Add<UnequipWeaponOverlayBtn>(unequip).WeaponIndex = i;
            }
            WeaponIconRefresher refresher = Add<WeaponIconRefresher>(StoreButton("WeaponsTab", root, "", "WEAPONS"));
            refresher.WeaponIconsObj = icons;
            refresher.StoreVigilanteObj = vigilanteObj;
            refresher.ItemClassManagerObj = classes;
            refresher.DefaultClassBtnObj = defaultClass;
            TutorialWeapon tutorial = StoreTutorial<TutorialWeapon>(root, back);
            tutorial.CatalogToGet = catalog;
            tutorial.TutoEquipCol = equip.GetComponent<Collider>();
            selectedItem.TutoManagerW = tutorial;

            // A slot and the picker's Back move the tutorial's slot steps on (ShowWeapons); the
            // tutorial opens and shuts their colliders. The Back also closes the picker, brings the
            // selected panel back and hides the background, undoing what StoreItemButton opened.
            GameObject slotBack = StoreButton("Back", slots, "menu_back", "BACK");
            // The picker's Back gets ShowWeapons plus three messages. Their order sets what runs:
            // close the picker, play the selected panel forward, hide the background.
            Add<ShowWeapons>(slotBack).MyTutorial = tutorial;
            StoreMessage(slotBack, slots, "PlayReverse");
            StoreMessage(slotBack, selected, "PlayForward");
            StoreMessage(slotBack, button.m_ChangeUIPanel.gameObject, "DelayHideBackground");
            // The four slot colliders are found again by name under SelectSlot. Slot 1's collider
            // is also kept on its own.
            tutorial.TutoSlotCol = new Collider[4];
            for (int i = 0; i < 4; i++)
            {
                GameObject slot = slots.transform.Find("Slot" + (i + 1)).gameObject;
                Add<ShowWeapons>(slot).MyTutorial = tutorial;
                tutorial.TutoSlotCol[i] = slot.GetComponent<Collider>();
            }
            tutorial.TutoSlot1Col = tutorial.TutoSlotCol[0];
            tutorial.TutoSlotBackCol = slotBack.GetComponent<Collider>();
            tutorial.TutoSlotBackSprite = slotBack.GetComponent<UISprite>();
            // The Back's label is found by the child name Label that StoreButton gives.
            tutorial.TutoSlotBackLabel = slotBack.transform.Find("Label").GetComponent<UILabel>();
        }
        else
        {
            TutorialEquipment tutorial = StoreTutorial<TutorialEquipment>(root, back);
            tutorial.CatalogToGet = catalog;
            tutorial.TutoEquipCol = equip.GetComponent<Collider>();
            // TORSO is found by name among the class buttons, so ItemClassButton.CLASSTYPE must
            // have a value named TORSO.
            tutorial.TutoClassTorsoCol = classes.transform.Find("TORSO").GetComponent<Collider>();
            selectedItem.TutoManager = tutorial;
        }
    }

    // A list entry prefab of the legacy store: a collider, an Icon sprite and the named labels, with T.
    static GameObject LegacyNode<T>(params string[] labels) where T : MonoBehaviour
    {
        return Engine.BuildAsset(() =>
        {
            // The node is named after its type and has a collider.
            GameObject node = Obj(typeof(T).Name, null, typeof(BoxCollider));
            T component = Add<T>(node);
            // T must have public fields named Icon and one for each label name. GetField gives
            // null for a missing one, and the SetValue call then throws.
            typeof(T).GetField("Icon").SetValue(component, Add<UISprite>(Obj("Icon", node)));
            foreach (string label in labels) typeof(T).GetField(label).SetValue(component, Label(label, node));
            return node;
        });
    }

    // scn_WeaponStore, the legacy XML weapon store (opened with `load scn_WeaponStore`): a weapon slot
    // button sets up the panel (categories, catalogue, sale), a catalogue entry or the sale shows the
    // weapon in the buy/equip and upgrade panels; the consumables and tools inventory sits beside it.
    static void LegacyWeaponStore()
    {
        GameObject root = Obj("UI Root");
        Add<Camera>(Obj("Camera", root));
        GameObject hero = Obj("Hero");
        HeroEquipment equipment = Add<HeroEquipment>(hero);
        EquipHeroItems equip = Add<EquipHeroItems>(hero);
        equip.LoadAsset = Add<LoadAssets>(hero);
        // Five body slots, HeadSlot to BootsSlot, plus one weapon slot, are made as children of
        // Hero.
        equip.trs_EquipmentSlotReference = new Transform[5];
        string[] parts = { "HeadSlot", "ChestSlot", "GlovesSlot", "LegsSlot", "BootsSlot" };
        for (int i = 0; i < parts.Length; i++) equip.trs_EquipmentSlotReference[i] = Obj(parts[i], hero).transform;
        equip.trs_WeaponSlotReference = Obj("WeaponSlot", hero).transform;

        WeaponStore store = Add<WeaponStore>(Obj("WeaponStore", root));
        store.HEquipment = equipment;
        store.EquipItems = equip;
        // The store and EquipHeroItems share one LoadAssets.
        store.loadAssets = equip.LoadAsset;
        Add<PanelEventListener>(StoreButton("WeaponsPanel", root, "", "WEAPONS")).E_type = e_EquipmentType.Weapons;
        // LeftSlot and RightSlot set WeaponIndex 0 and 1.
        Add<WeaponPanelEventListener>(StoreButton("LeftSlot", root, "", "LEFT WEAPON")).WeaponIndex = 0;
        Add<WeaponPanelEventListener>(StoreButton("RightSlot", root, "", "RIGHT WEAPON")).WeaponIndex = 1;

        store.Categories = Add<CategoriesPanel>(Obj("Categories", root));
        store.Categories.Grid = Add<UIGrid>(Obj("Grid", store.Categories.gameObject));
        store.Categories.CategoryNode = LegacyNode<CategoryNode>("NameLabel");
        store.Catalog = Add<CatalogPanel>(Obj("Catalog", root));
        store.Catalog.Grid = Add<UIGrid>(Obj("Grid", store.Catalog.gameObject));
        store.Catalog.CatalogNode = LegacyNode<CatalogNode>("NameLabel", "LevelLabel");
        // One filter button per filter value, under Catalog, captioned by the upper-cased name.
        foreach (FilterCatalogObjects.filters type in Enum.GetValues(typeof(FilterCatalogObjects.filters)))
            Add<FilterCatalogObjects>(StoreButton(type.ToString(), store.Catalog.gameObject, "", type.ToString().ToUpperInvariant())).filterType = type;

        store.Sale = Add<SalePanel>(Obj("Sale", root, typeof(BoxCollider)));
        store.Sale.saleItem = Obj("SaleItem", store.Sale.gameObject);
        store.Sale.Icon = Add<UISprite>(Obj("Icon", store.Sale.saleItem));
        store.Sale.NameLabel = Label("Name", store.Sale.saleItem);
        store.Sale.DiscountLabel = Label("Discount", store.Sale.saleItem);
        store.Sale.noSale = Obj("NoSale", store.Sale.gameObject);
        Label("Label", store.Sale.noSale, "No sale today");
        // The sale item starts hidden, while NoSale stays visible.
        store.Sale.saleItem.SetActive(false);

        store.Equip = Add<EquipPanel>(Obj("Equip", root, typeof(BoxCollider)));
        store.Equip.Icon = Add<UISprite>(Obj("Icon", store.Equip.gameObject));
        store.Equip.NameLabel = Label("Name", store.Equip.gameObject);
        store.Equip.ButtonLabel = Label("Button", store.Equip.gameObject);
        store.Equip.PriceLabel = Label("Price", store.Equip.gameObject);
        store.Equip.Currency = Add<UISprite>(Obj("Currency", store.Equip.gameObject));
        store.Equip.PriceBackground = Add<UISprite>(Obj("PriceBackground", store.Equip.gameObject));

        // The upgrade panel works out its figures when it opens; its tab closes and reopens it.
        GameObject upgradeObj = Obj("Upgrade", root);
        store.Upgrade = Add<UpgradePanel>(upgradeObj);
        foreach (string label in new[] { "LevelBefore", "SpecsBefore", "LevelAfter", "SpecsAfter", "PriceLabel" })
            typeof(UpgradePanel).GetField(label).SetValue(store.Upgrade, Label(label, upgradeObj));
        store.Upgrade.CurrencySprite = Add<UISprite>(Obj("Currency", upgradeObj));
        store.Upgrade.PriceBackground = Add<UISprite>(Obj("PriceBackground", upgradeObj));
        // The two spec labels also get colliders, kept as beforeCollider and afterCollider.
        store.Upgrade.beforeCollider = Add<BoxCollider>(store.Upgrade.SpecsBefore.gameObject);
        store.Upgrade.afterCollider = Add<BoxCollider>(store.Upgrade.SpecsAfter.gameObject);
        store.Upgrade.upgradeButton = StoreButton("UpgradeButton", upgradeObj, "", "UPGRADE");
        Add<UpgradeEquipmentButton>(store.Upgrade.upgradeButton).upgrade = store.Upgrade;
        upgradeObj.SetActive(false);
        GameObject upgradeTab = StoreButton("UpgradeTab", root, "", "UPGRADE");
        // The tab's list is "off" and then "on" for the same panel, and that order is what makes
        // the tab close and reopen it.
        StoreSwitch(upgradeTab, upgradeObj, false);
        StoreSwitch(upgradeTab, upgradeObj, true);

        // The inventory: three consumables (four pack sizes each, their owned count) and the tools.
        ItemInventory inventory = Add<ItemInventory>(Obj("Inventory", root));
        inventory.Panels = new Itempanel[3];
        inventory.InvNodes = new InventoryNode[3];
        // One node prefab serves all three item panels.
        GameObject itemNode = LegacyNode<ItemNode>("Price", "Quantity");
        for (int i = 0; i < 3; i++)
        {
            // The panels are Items0 to Items2, and their owned counts are Owned0 to Owned2,
            // matched by index.
            inventory.Panels[i] = Add<Itempanel>(Obj("Items" + i, inventory.gameObject));
            inventory.Panels[i].Grid = Add<UIGrid>(Obj("Grid", inventory.Panels[i].gameObject));
            inventory.Panels[i].Node = itemNode;
            inventory.InvNodes[i] = Add<InventoryNode>(Obj("Owned" + i, inventory.gameObject));
            inventory.InvNodes[i].Icon = Add<UISprite>(Obj("Icon", inventory.InvNodes[i].gameObject));
            inventory.InvNodes[i].Quantity = Label("Quantity", inventory.InvNodes[i].gameObject);
        }
        inventory.Toolpanel = Add<ToolPanel>(Obj("Tools", inventory.gameObject));
        inventory.Toolpanel.Grid = Add<UIGrid>(Obj("Grid", inventory.Toolpanel.gameObject));
        // The tool node carries only an icon and a price.
        inventory.Toolpanel.Node = LegacyNode<ToolNode>("Price");
    }
}
