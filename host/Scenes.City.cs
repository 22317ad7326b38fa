// scn_Cityview (mission selection, radio, cellphone, level-up, challenge legend, notifications), the story
// comic pages `<comic>.1`, `<comic>.2`, the comic gallery scn_ComicViewer and the credits scn_Credits.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

public static partial class Scenes
{
    static partial void RegisterCity() { Engine.RegisterScene("scn_Cityview", Cityview); }

    static partial void RegisterComics()
    {
        foreach (string comic in ComicNames())
        {
            string name = comic;
            Engine.RegisterScene(name + ".1", () => ComicPage(name, 1));
            Engine.RegisterScene(name + ".2", () => ComicPage(name, 2));
        }
        Engine.RegisterScene("scn_ComicViewer", ComicViewer);
        Engine.RegisterScene("scn_Credits", Credits);
    }

    // A button as NGUI would hit it: a collider and a ColliderButton sending OnButtonPress(id) to target.
    static ColliderButton CityButton(string name, GameObject parent, GameObject target, string id, string message = "OnButtonPress")
    {
        GameObject go = Obj(name, parent, typeof(BoxCollider), typeof(UISprite));
        ColliderButton button = Add<ColliderButton>(go);
        button.target = target;
        button.id = id;
        button.messageName = message;
        return button;
    }

    static void Cityview()
    {
        GameObject camera = Obj("CityCamera");
        camera.tag = "MainCamera";
        Add<Camera>(camera);
        camera.transform.position = new Vector3(0f, 0f, -5f);
        CityviewCamera cityCamera = Add<CityviewCamera>(camera);

        GameObject root = Obj("UI Root");
        Add<Camera>(Obj("UICamera", root));

        // The globe: the confrontation icons are placed around the pivot. ConfroIcons wakes before
        // CityviewLoadMissions, which fills it in its Awake.
        GameObject city = Obj("City");
        GameObject pivot = Obj("CityPivot", city);
        ConfroIcons icons = Add<ConfroIcons>(Obj("ConfroIcons", city));
        icons.m_CityPivot = pivot.transform;
        icons.m_CityIconAlert = CityIcon("IconAlert");
        icons.m_CityIconComplete = CityIcon("IconComplete");
        icons.m_CityIconObjective = CityIcon("IconObjective");
        icons.m_CityIconRadio = CityIcon("IconRadio");
        icons.m_CityIconExtra = CityIcon("IconExtra");

        GameObject managerObj = Obj("CityviewManager");
        CityviewManager manager = Add<CityviewManager>(managerObj);
        manager.m_AudioGroup = "city";
        manager.m_soundBackground = "city";
        manager.m_CityviewCamera = cityCamera;

        // A tap on the city background closes the radio and the cellphone.
        ColliderButton background = CityButton("Background", city, managerObj, "nextState");
        manager.m_BackGroundObj = background.transform;
        manager.m_BackGrounColBtn = background;

        // The mission list of the phone, filled by CityviewLoadMissions. The phone's panels start active
        // (their cells are set up through GetComponentInChildren); CellPanelManager shows one at a time.
        GameObject cellphone = Obj("Cellphone", root);
        QuestList quests = CityQuestList(cellphone);
        CityviewLoadMissions loader = Add<CityviewLoadMissions>(Obj("CityviewLoadMissions"));
        loader.m_QuestList = quests;
        loader.m_ConfroIcons = icons;
        manager.m_LoadMissionManager = loader;

        // The information of the chosen confrontation, with Go and its three refusal notices.
        GameObject infoObj = Obj("InfoConfro", root);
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
        info.m_ColliderButton = CityButton("GoButton", infoObj, infoObj, "go");
        info.m_GoSprite = info.m_ColliderButton.GetComponent<UISprite>();
        info.m_GoLabel = Label("Label", info.m_ColliderButton.gameObject);
        CityButton("CloseInfo", infoObj, infoObj, "close");
        info.m_StaminaNotificationObj = CityNotice("StaminaNotification", infoObj, false);
        info.m_HealthNotificationObj = CityNotice("HealthNotification", infoObj, true);
        info.m_ItemNotificationObj = CityItemNotice(infoObj);

        // The radio and its button (whose parent the lair lock hides).
        GameObject radioObj = Obj("Radio", root);
        Radio radio = Add<Radio>(radioObj);
        manager.m_RadioObj = radioObj;
        radio.m_RadioObject = radioObj;
        radio.m_ChapterID = "radio_chapter";
        radio.m_MissionID = "radio_mission";
        radio.m_SignalID = "radio_signal";
        radio.m_FreqNameID = "radio_frequency";
        radio.m_ChannelsID = "radio_frequency";
        radio.m_AudioID = "radio";
        radio.m_ChapterLabel = Label("Chapter", radioObj);
        radio.m_ChapterNameLabel = Label("ChapterName", radioObj);
        radio.m_MissionLabel = Label("Mission", radioObj);
        radio.m_MissionNameLabel = Label("MissionName", radioObj);
        radio.m_SignalLabel = Label("Signal", radioObj);
        radio.m_FreqNameLabel = Label("Frequency", radioObj);
        foreach (bool chapter in new[] { true, false })
        {
            MoveDial dial = Add<MoveDial>(Obj(chapter ? "ChapterDial" : "MissionDial", radioObj, typeof(BoxCollider)));
            dial.m_ObjectRotate = dial.transform;
            dial.m_isChapter = chapter;
            dial.m_Radio = radio;
        }
        GameObject radioGroup = Obj("RadioButtonGroup", root);
        ColliderButton radioButton = CityButton("RadioButton", radioGroup, radioObj, "open");
        manager.m_BtnRadioSprite = radioButton.GetComponent<UISprite>();
        manager.m_BtnRadioCollider = radioButton.GetComponent<BoxCollider>();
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
        ColliderButton lairButton = Add<ColliderButton>(lairObj);
        lairButton.target = lairObj;
        lairButton.id = "exit";
        manager.m_BthLair = lairObj;

        CityCellphone(manager, cellphone, quests, lairObj);

        // Level-up screen.
        GameObject levelObj = Obj("LevelUp", root, typeof(TweenScale));
        LevelUp levelUp = Add<LevelUp>(levelObj);
        manager.m_LevelUPObj = levelObj;
        levelUp.m_NewLevelID = "levelup_new_level";
        levelUp.m_SkillPointsID = "levelup_skill_points";
        levelUp.m_AudioId = "levelup";
        levelUp.m_LevelUpLabel = Label("Level", levelObj);
        levelUp.m_NewLevelLabel = Label("NewLevel", levelObj);
        levelUp.m_SkillPointsLabel = Label("SkillPoints", levelObj);
        levelUp.m_LevelObj = Obj("LevelNumber", levelObj, typeof(TweenScale));
        CityButton("CloseLevelUp", levelObj, levelObj, "close");

        // The balloon legend (ChallengeInfo), opened by its button and by the tutorial challenge.
        GameObject challengeObj = Obj("ChallengeInfo", root);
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
        CityButton("LegendButton", root, challengeObj, "open");

        // The eye button hides or shows the completed confrontations.
        GameObject eyeObj = Obj("ViewAllConfro", root);
        ViewAllConfro viewAll = Add<ViewAllConfro>(eyeObj);
        viewAll.m_confroIcons = icons;
        viewAll.m_EyeSprite = CityButton("EyeButton", eyeObj, eyeObj, "changeView").GetComponent<UISprite>();
    }

    // A confrontation balloon prefab (an asset: ConfroIcons instantiates it).
    static GameObject CityIcon(string name)
    {
        return Engine.BuildAsset(() =>
        {
            GameObject icon = Obj(name, null, typeof(BoxCollider), typeof(UISprite));
            Add<ColliderButton>(icon);
            return icon;
        });
    }

    // The stamina or health notice (StaminaNotification) under InfoConfro, shown only on a refusal.
    static GameObject CityNotice(string name, GameObject info, bool health)
    {
        GameObject go = Obj(name, info);
        go.SetActive(false);
        StaminaNotification notice = Add<StaminaNotification>(go);
        notice.isHealth = health;
        notice.m_NotificationId = "city_notification_title";
        notice.m_TextGoId = "city_btn_use";
        notice.m_NotificationLabel = Label("Title", go);
        notice.m_NotificationInfo = Label("Info", go);
        string prefix = health ? "Health" : "Stamina";
        ColliderButton go1 = CityButton(prefix + "Go", go, go, "go");
        notice.m_GoLabel = Label("Label", go1.gameObject);
        CityButton(prefix + "Close", go, go, "close");
        return go;
    }

    static GameObject CityItemNotice(GameObject info)
    {
        GameObject go = Obj("ItemNotification", info);
        go.SetActive(false);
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
        ColliderButton active = CityButton("ActiveTab", go, go, "active");
        quests.m_ActiveBtnSprite = active.GetComponent<UISprite>();
        quests.m_ActiveBtnLabel = Label("Label", active.gameObject);
        ColliderButton completed = CityButton("CompletedTab", go, go, "completed");
        quests.m_CompletedBtnSprite = completed.GetComponent<UISprite>();
        quests.m_CompletedBtnLabel = Label("Label", completed.gameObject);
        quests.m_ListMissionActivePanel = Add<UIPanel>(Obj("ActiveList", go));
        quests.m_ListMissionCompletedPanel = Add<UIPanel>(Obj("CompletedList", go));
        quests.m_QuestStartingY = 100f;
        quests.m_QuestHeight = 60f;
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
        CellPanelManager panels = Add<CellPanelManager>(cellphone);
        ConversationManager conversations = Add<ConversationManager>(cellphone);
        manager.m_CellphoneObj = cellphone;
        panels.m_conversationManager = conversations;
        panels.m_questList = quests;
        quests.m_cellPanelManager = panels;
        CityButton("ContactsTab", cellphone, cellphone, "contacts");
        CityButton("QuestsTab", cellphone, cellphone, "quests");

        // The ring: its button opens the phone.
        GameObject ringObj = Obj("CellphoneRing", null, typeof(BoxCollider), typeof(UISprite));
        CellphoneRing ring = Add<CellphoneRing>(ringObj);
        ring.m_soundActive = "cellring";
        ColliderButton ringButton = Add<ColliderButton>(ringObj);
        ringButton.target = ringObj;
        ringButton.id = "open";
        ringObj.transform.parent = cellphone.transform.parent;

        GameObject contactsObj = Obj("Contacts", cellphone);
        ContactList contacts = Add<ContactList>(contactsObj);
        conversations.m_myContactList = contacts;
        panels.m_contactList = contacts;
        contacts.m_cellPanelManager = panels;
        contacts.m_MessageID = "cell_contacts_message";
        contacts.m_MessageLabel = Label("Title", contactsObj);
        contacts.m_contactPanel = Obj("ContactPanel", contactsObj).transform;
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
        CityButton("GoToLair", chat.m_lairObject, lairButton, "exit");
        foreach (GameObject hidden in new[] { chat.m_sendButton, chat.m_hangUpButton, chat.m_returnButton, chat.m_lairObject }) hidden.SetActive(false);
        chat.m_npcBalloon = Engine.BuildAsset(() =>
        {
            GameObject balloon = Obj("NpcBalloon", null, typeof(CellConvBalloon));
            Label("Text", balloon);
            Add<UISprite>(Obj("ImgBox", balloon));
            return balloon;
        });
        chat.m_playerBalloon = Engine.BuildAsset(() =>
        {
            GameObject balloon = Obj("PlayerBalloon", null, typeof(CellConvBalloon));
            Label("Text", balloon);
            return balloon;
        });

        GameObject questObj = Obj("QuestInfo", cellphone);
        CellQuestManager quest = Add<CellQuestManager>(questObj);
        panels.m_questManager = quest;
        quest.m_CellPanelManager = panels;
        quest.m_MissionTittleID = "cell_quests_title";
        quest.m_MissionTittleLabel = Label("Title", questObj);
        quest.m_MissionName = Label("MissionName", questObj);
        GameObject description = Obj("Description", questObj);
        quest.m_descriptionMission = new CellQuestManager.MessageTextures
        {
            MidBox = Obj("MidBox", description, typeof(UISprite)).transform,
            col = Add<BoxCollider>(description),
            TempLabel = Label("TempLabel", description),
        };
        quest.m_Objectives = Obj("Objectives", questObj).transform;
        quest.m_ConfroDescObj = Obj("ConfrontationList", questObj).transform;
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
        quest.m_RadioFreqTrans = quest.m_RadioFreq.transform;
        quest.m_TuneInButton = Obj("TuneIn", questObj).transform;
        CityButton("QuestBack", questObj, questObj, "back");
    }

    // ---- Comics ----

    // The comics the game can load: those of Comics/ComicInfo (ch1_comic<key>, as the gallery names them)
    // and those the confrontations and the cellphone conversations name.
    static IEnumerable<string> ComicNames()
    {
        var names = new List<string>();
        TextAsset info = Resources.Load("Comics/ComicInfo", typeof(TextAsset)) as TextAsset;
        if (info != null)
        {
            var reader = new System.IO.BinaryReader(new System.IO.MemoryStream(info.bytes));
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                names.Add("ch1_comic" + reader.ReadString());
                reader.ReadString();
            }
        }
        names.AddRange(JsonStrings("MissionProperties/Confrontation", "cComicStart", "cComicEnd"));
        names.AddRange(JsonStrings("MissionProperties/Cellphone", "StoryComic"));
        return names.Where(n => !string.IsNullOrEmpty(n) && n != "---").Distinct();
    }

    static IEnumerable<string> JsonStrings(string path, params string[] keys)
    {
        TextAsset text = Resources.Load(path, typeof(TextAsset)) as TextAsset;
        if (text == null) yield break;
        var stack = new Stack<JsonElement>();
        using (JsonDocument doc = JsonDocument.Parse(text.text))
        {
            stack.Push(doc.RootElement.Clone());
        }
        while (stack.Count > 0)
        {
            JsonElement e = stack.Pop();
            if (e.ValueKind == JsonValueKind.Array) foreach (JsonElement c in e.EnumerateArray()) stack.Push(c);
            if (e.ValueKind != JsonValueKind.Object) continue;
            foreach (JsonProperty p in e.EnumerateObject())
            {
                if (keys.Contains(p.Name) && p.Value.ValueKind == JsonValueKind.String) yield return p.Value.GetString();
                else stack.Push(p.Value);
            }
        }
    }

    // One page of a two-page comic: ComicMaster on the main camera, two panels (the first with a dialog) and
    // ComicInput's buttons. The first page holds the page object kept for the turn (ComicPageTurn).
    static void ComicPage(string comic, int page)
    {
        string digits = new string(comic.Reverse().TakeWhile(char.IsDigit).Reverse().ToArray());
        int id = digits.Length > 0 ? int.Parse(digits) : 0;

        GameObject camera = Obj("Main Camera");
        camera.tag = "MainCamera";
        Add<Camera>(camera);
        ComicMaster master = Add<ComicMaster>(camera);
        master.id = id;
        master.bIsFirstOfChapter = page == 1;
        master.bIsLastOfChapter = page == 2;
        master.nextLevelName = comic + "." + (page + 1);
        master.backgroundMusicId = "laircomic";
        // The page's picture, taken before the next page loads, for the turn.
        master.frontPageTexture = new Texture2D(Screen.width, Screen.height);
        master.retinaTexture = new Texture2D(2048, 1536);
        if (page == 1)
        {
            master.completePage = Obj("ComicPageTurn", null, typeof(Animator));
            Obj("Back", master.completePage, typeof(MeshRenderer));
        }

        GameObject root = Obj("UI Root");
        // The first panel carries the page's dialog, named by its language key.
        ComicObject first = ComicPanel("Panel1", root, 1.5f);
        ComicObject dialog = ComicPanel("comic" + id + "_text" + page, first.gameObject, 0f);
        dialog.bIsDialog = true;
        dialog.label = Label("Label", dialog.gameObject);
        first.childs = new[] { dialog };
        master.panels = new[] { first, ComicPanel("Panel2", root, 1.5f) };

        GameObject inputObj = Obj("ComicInput", root);
        ComicInput input = Add<ComicInput>(inputObj);
        input.daMaster = master;
        input.m_IDSkip = "comic_skip";
        input.m_IDBack = "comic_back";
        input.skip = CityButton("SkipComic", inputObj, inputObj, "skip", "SkipComic").GetComponent<BoxCollider>();
        Label("Label", input.skip.gameObject);
        input.back = CityButton("BackPanel", inputObj, inputObj, "back", "ReturnOnePanel").GetComponent<BoxCollider>();
        Label("Label", input.back.gameObject);
        CityButton("NextPanel", inputObj, inputObj, "next", "SkipToNextPanel");
    }

    // A comic panel whose animation (a position tween) lasts the given time; 0 gives none.
    static ComicObject ComicPanel(string name, GameObject parent, float seconds)
    {
        ComicObject panel = Add<ComicObject>(Obj(name, parent, typeof(UISprite)));
        panel.childs = new ComicObject[0];
        panel.soundEffects = new ComicObject.SoundInfo[0];
        panel.particleEffects = new ComicObject.ParticleInfo[0];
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
        box.MoveSpeed = 40f;
        box.BottomPos = -400f;
        box.TopPos = 400f;
        GameObject labels = Obj("Labels", root);
        labels.transform.localPosition = new Vector3(0f, -400f, 0f);
        Add<LabelLanguageSetter>(Label("Title", labels, "Credits").gameObject).LabelID = "credits_title";
        Label("Line1", labels, "A game made by its team");
        SceneChangeButton back = Add<SceneChangeButton>(Obj("BackButton", root, typeof(BoxCollider)));
        back.DestinationScene = "scn_Lair";
        back.AudioGroup = "menu";
    }
}
