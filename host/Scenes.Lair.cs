// scn_Lair: the hub and its tutorial (TutorialManager, the ringing phone, the gear tabs), the scene
// buttons, skills, records, health and stamina with their timers and pack pop-up, the bank, and the
// social corner (Scenes.Social.cs).
using UnityEngine;

public static partial class Scenes
{
    static partial void RegisterLair() { Engine.RegisterScene("scn_Lair", LairScene); }

    static void LairScene()
    {
        Add<GameSettingsManager>(Obj("GameSettingsManager"));
        Add<BackgroundSongAutoPlay>(Obj("LairSong")).songId = "lair";
        GameObject root = Obj("UI Root");
        Add<Camera>(Obj("Camera", root));
        GameObject overlay = Obj("Overlay", root, typeof(UISprite));
        overlay.SetActive(false);
        GameObject bank = StoreBank(root);
        StoreCurrencyBar(root, bank);

        TutorialManager tutorial = Add<TutorialManager>(Obj("TutorialManager", root));
        tutorial.MyScene = TutorialManager.SCENE.LAIR;
        tutorial.LairCityviewButton = StoreSceneButton("CityviewButton", root, "scn_Cityview", "city", "lair_btn_city", "CITY");
        tutorial.LairVigilanteButton = StoreSceneButton("VigilanteButton", root, "scn_Equipment", "menu", "lair_btn_vigilante", "VIGILANTE");
        tutorial.LairMainMenuBtn = StoreSceneButton("MainMenuButton", root, "scn_MainMenu", "menu", "lair_btn_menu", "MENU");
        tutorial.LairComicBtn = StoreSceneButton("ComicsButton", root, "scn_ComicViewer", "comic", "lair_btn_comics", "COMICS");

        // The handheld phone shows the two tutorial messages; the phone on the table rings before it.
        GameObject cellphone = Obj("Cellphone", root);
        tutorial.LairCellphoneObj = cellphone;
        Obj("CellOverlay", cellphone, typeof(UISprite));
        for (int i = 0; i < 2; i++)
        {
            GameObject msg = Obj("Msg" + i, cellphone);
            Add<LabelLanguageSetter>(Label("Label", msg).gameObject).LabelID = "cell_msg_0_" + (i + 1);
            msg.SetActive(false);
        }
        tutorial.LairPlaneObj = Obj("Plane_Lair", root);
        Obj("Plane_Lair_LUZAZUL", tutorial.LairPlaneObj, typeof(MeshRenderer));
        CellphoneRingLair ring = Add<CellphoneRingLair>(Obj("CellphoneRingLair", root));
        ring.m_Cellphone = cellphone;
        ring.m_soundActive = "cellring";
        ring.m_tutorialManager = tutorial;
        tutorial.LairCellOnTableObj = Obj("CellOnTable", root, typeof(BoxCollider), typeof(UISprite));
        ColliderButton open = Add<ColliderButton>(tutorial.LairCellOnTableObj);
        open.target = ring.gameObject;
        open.id = "open";
        tutorial.LairCellOnTableRingObj = Obj("CellOnTableRing", root, typeof(UISprite));
        tutorial.LairTutorialInfoPanel = Obj("TutorialInfoPanel", root);
        Add<LabelLanguageSetter>(Label("Label", tutorial.LairTutorialInfoPanel, "Your gear is ready: visit the stores.").gameObject).LabelID = "lair_tutorial_stores";

        FBRequest social = AddSocial(root);

        // My gear: the store tabs that the store tutorial raises one by one (equipment, weapons, items, social).
        GameObject gear = Obj("MyGearGroup", root);
        tutorial.MyGearGroup = gear;
        tutorial.LairMyGearButton = StoreButton("MyGearButton", root, "lair_btn_gear", "MY GEAR");
        StoreSwitch(tutorial.LairMyGearButton, gear, true);
        StoreSwitch(StoreButton("Close", gear, "menu_back", "BACK"), gear, false);
        string[] tabs = { "EquipmentTab", "WeaponsTab", "ItemsTab", "SocialTab" };
        string[] scenes = { "scn_Equipment", "scn_EquipmentWeapons", "scn_MyGearStore", null };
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
                ColliderButton show = Add<ColliderButton>(tab);
                show.target = social.gameObject;
                show.messageName = "DisplayLogInPopUp";
            }
            tutorial.TutoColliders[i] = tab.GetComponent<Collider>();
            tutorial.TutoMessage[i] = Obj("Message", tab);
            tutorial.TutoLabelMessage[i] = Add<LabelLanguageSetter>(Label("Label", tutorial.TutoMessage[i]).gameObject);
            tutorial.TutoLabelStr[i] = "lair_tutorial_" + tabs[i].Replace("Tab", "").ToLowerInvariant();
            if (i == 3) continue;
            tutorial.TutorialButtons[i] = Add<UISprite>(tab);
            tutorial.TutorialTexture[i] = Add<UITexture>(Obj("Icon", tab));
            tutorial.TutorialLabels[i] = Label("Label", tab, tabs[i].Replace("Tab", "").ToUpperInvariant());
        }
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
        GameObject skills = Obj("Skills", root, typeof(CharacterStatWindow));
        GameObject open = StoreButton("SkillsButton", root, "lair_btn_skills", "SKILLS");
        Add<SkillButtonController>(open).ControlType = SkillButtonController.E_SKILLBTNCONTROL.RESET;
        StoreSwitch(open, skills, true);

        GameObject stats = Obj("StatLabels", skills);
        var rows = new[] { CharacterStatLabel.E_STAT.Att, CharacterStatLabel.E_STAT.Acc, CharacterStatLabel.E_STAT.Res, CharacterStatLabel.E_STAT.Def };
        foreach (string weapon in new[] { "Fist", "Kick", "SSW", "SLW", "BSW", "BLW" })
        {
            GameObject group = Obj(weapon, stats);
            foreach (CharacterStatLabel.E_STAT stat in rows)
                Add<CharacterStatLabel>(Label(stat.ToString(), group).gameObject).MyStat = stat;
        }
        Add<CharacterStatLabel>(Label("Res", Obj("Gun", stats)).gameObject).MyStat = CharacterStatLabel.E_STAT.Res;
        GameObject other = Obj("Other", stats);
        foreach (CharacterStatLabel.E_STAT stat in new[] { CharacterStatLabel.E_STAT.HP, CharacterStatLabel.E_STAT.Stam, CharacterStatLabel.E_STAT.Dis, CharacterStatLabel.E_STAT.Stealth, CharacterStatLabel.E_STAT.Intimid })
            Add<CharacterStatLabel>(Label(stat.ToString(), other).gameObject).MyStat = stat;

        GameObject buttons = Obj("Buttons", skills);
        string[] names = { "Vitality", "Endurance", "Strength", "Resistance", "Dexterity", "Intelligence" };
        for (int i = 0; i < names.Length; i++)
        {
            GameObject add = Obj(names[i], buttons, typeof(BoxCollider));
            Add<SkillAddButton>(add).SkillType = (Player.E_SKILLS)i;
            Obj("Frame", add, typeof(UISprite));
            Label("Label", add);
        }
        Add<SkillPointsLabel>(Label("Points", skills).gameObject);
        Add<SkillButtonController>(StoreButton("Reset", skills, "", "RESET")).ControlType = SkillButtonController.E_SKILLBTNCONTROL.RESET;
        Add<SkillButtonController>(StoreButton("Save", skills, "", "SAVE")).ControlType = SkillButtonController.E_SKILLBTNCONTROL.SAVE;
        StoreSwitch(StoreButton("Close", skills, "menu_back", "BACK"), skills, false);

        // The respec (10 Diamonds) closes the skills window when it is done; the bank opens when short.
        ResetSkillsBtn respec = Add<ResetSkillsBtn>(Obj("ResetSkillsBtn", Obj("Respec", skills), typeof(BoxCollider)));
        Obj("Frame", respec.gameObject, typeof(UISprite));
        Label("Label", respec.gameObject, "RESET SKILLS (10)");
        respec.MyOverlay = overlay;
        respec.CurrencyManagerObj = bank;
        skills.SetActive(false);
    }

    static void LairRecords(GameObject root)
    {
        GameObject records = Obj("Records", root);
        StoreSwitch(StoreButton("RecordsButton", root, "lair_btn_records", "RECORDS"), records, true);
        StoreSwitch(StoreButton("Close", records, "menu_back", "BACK"), records, false);
        foreach (RecordsLabel.RECORD record in System.Enum.GetValues(typeof(RecordsLabel.RECORD)))
            if (record != RecordsLabel.RECORD.NONE)
                Add<RecordsLabel>(Label(record.ToString(), records).gameObject).MyRecord = record;
        records.SetActive(false);
    }

    // Health, stamina, level and experience; the timers count a point back each minute and their click
    // offers a pack (or the gear store when there is none) in the shared pop-up.
    static void LairStatus(GameObject root, FBRequest social)
    {
        GameObject status = Obj("Status", root);
        GameObject popup = Obj("PacksPopup", root);
        TimerMore health = LairTimer("HealthTimer", status, popup, false);
        TimerMore stamina = LairTimer("StaminaTimer", status, popup, true);
        LairBar("Health", status, CharacterBarStat.E_StatType.Health, health);
        LairBar("Stamina", status, CharacterBarStat.E_StatType.Stamina, stamina);
        LairBar("Level", status, CharacterBarStat.E_StatType.Level, null);
        LairBar("Exp", status, CharacterBarStat.E_StatType.Exp, null);
        LairBar("HealthBar", status, CharacterBarStat.E_StatType.HealthBar, health);
        LairBar("ExpBar", status, CharacterBarStat.E_StatType.ExpBar, null);
        CheckCurrentHealthStamina check = Add<CheckCurrentHealthStamina>(status);
        check.myTimerHealth = health;
        check.myTimerStamina = stamina;

        LabelLanguageSetter text = Add<LabelLanguageSetter>(Label("Text", popup).gameObject);
        UILabel packs = Label("PacksQuantity", popup);
        GameObject healthIcon = Obj("HealthIcon", popup, typeof(UISprite));
        GameObject staminaIcon = Obj("StaminaIcon", popup, typeof(UISprite));
        GameObject accept = Obj("Accept", popup, typeof(BoxCollider), typeof(UISprite));
        UIButtonMessage acceptMessage = Add<UIButtonMessage>(accept);
        UILabel acceptLabel = Label("Label", accept);
        GameObject askObj = StoreButton("AskFriends", popup, "Facebook_AskHealth", "ASK FRIENDS");
        AskFriendsButtonController ask = Add<AskFriendsButtonController>(askObj);
        ask.social = social.gameObject;
        ask.timerMore = health.gameObject;
        UIButtonMessage askMessage = Add<UIButtonMessage>(askObj);
        askMessage.functionName = "Clicked";
        UIButtonMessage close = Add<UIButtonMessage>(StoreButton("Close", popup, "menu_back", "BACK"));
        close.target = health.gameObject;
        close.functionName = "PopUpClose";
        foreach (TimerMore timer in new[] { health, stamina })
        {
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
        }
        popup.SetActive(false);
    }

    static TimerMore LairTimer(string name, GameObject parent, GameObject popup, bool isStamina)
    {
        GameObject go = Obj(name, parent, typeof(BoxCollider));
        TimerMore timer = Add<TimerMore>(go);
        timer.TimerLabel = Add<UILabel>(go);
        timer.isStamina = isStamina;
        return timer;
    }

    static void LairBar(string name, GameObject parent, CharacterBarStat.E_StatType type, TimerMore timer)
    {
        GameObject go = Obj(name, parent);
        if (type != CharacterBarStat.E_StatType.HealthBar && type != CharacterBarStat.E_StatType.ExpBar) Add<UILabel>(go);
        else Add<UISprite>(go);
        CharacterBarStat bar = Add<CharacterBarStat>(go);
        bar.StatType = type;
        bar.TimerToActive = timer;
    }
}
