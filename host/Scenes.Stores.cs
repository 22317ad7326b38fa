// The stores: scn_MyGearStore (packs and grenades), scn_Equipment (the outfit store) and
// scn_EquipmentWeapons (its weapon side, with the four weapon slots), the bank and currency bar they
// share with the lair, and scn_WeaponStore, the legacy XML weapon store that no code loads.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
    static partial void RegisterStores()
    {
        Engine.RegisterScene("scn_MyGearStore", MyGearStore);
        Engine.RegisterScene("scn_Equipment", () => EquipmentStore(false));
        Engine.RegisterScene("scn_EquipmentWeapons", () => EquipmentStore(true));
        Engine.RegisterScene("scn_WeaponStore", LegacyWeaponStore);
    }

    // A button: a collider, a frame sprite and a Label child (LabelLanguageSetter when labelId is given).
    static GameObject StoreButton(string name, GameObject parent, string labelId, string text)
    {
        GameObject go = Obj(name, parent, typeof(BoxCollider), typeof(UISprite));
        UILabel label = Label("Label", go, text);
        if (labelId != "") Add<LabelLanguageSetter>(label.gameObject).LabelID = labelId;
        return go;
    }

    static GameObject StoreSceneButton(string name, GameObject parent, string scene, string audioGroup, string labelId, string text)
    {
        GameObject go = StoreButton(name, parent, labelId, text);
        SceneChangeButton change = Add<SceneChangeButton>(go);
        change.DestinationScene = scene;
        change.AudioGroup = audioGroup;
        return go;
    }

    // Adds "set target active (or not)" to the button's QuickButtonEnablerDisabler; with currency, to its
    // list for the Diamonds case.
    static QuickButtonEnablerDisabler StoreSwitch(GameObject button, GameObject target, bool enable, bool currency = false)
    {
        QuickButtonEnablerDisabler quick = button.GetComponent<QuickButtonEnablerDisabler>() ?? Add<QuickButtonEnablerDisabler>(button);
        var entry = new QuickButtonEnablerDisabler.EnablerDisablerObj { MyObject = target, Enable = enable };
        var list = new List<QuickButtonEnablerDisabler.EnablerDisablerObj>((currency ? quick.currencyObjs : quick.ObjList) ?? new QuickButtonEnablerDisabler.EnablerDisablerObj[0]) { entry };
        if (currency) quick.currencyObjs = list.ToArray(); else quick.ObjList = list.ToArray();
        if (quick.ObjList == null) quick.ObjList = new QuickButtonEnablerDisabler.EnablerDisablerObj[0];
        if (quick.currencyObjs == null) quick.currencyObjs = new QuickButtonEnablerDisabler.EnablerDisablerObj[0];
        return quick;
    }

    // A UIButtonMessage on the button that sends functionName to target.
    static void StoreMessage(GameObject button, GameObject target, string functionName)
    {
        UIButtonMessage message = Add<UIButtonMessage>(button);
        message.target = target;
        message.functionName = functionName;
    }

    // Back to the lair; the click also saves the player files (PlayerInfoSaver).
    static GameObject StoreBack(GameObject root)
    {
        GameObject back = StoreSceneButton("BackButton", root, "scn_Lair", "menu", "menu_back", "BACK");
        Add<PlayerInfoSaver>(back);
        return back;
    }

    // The bank pop-up: real-money packs of Diamonds and of Bills (unpaid here), the Diamonds-for-Bills
    // exchange and the free-Diamonds video; two tabs switch between the currencies.
    static GameObject StoreBank(GameObject root)
    {
        GameObject loading = Obj("WebLoadingSprite", root, typeof(TweenScale));
        Obj("Loading", loading, typeof(UISprite), typeof(UISpriteAnimation));
        GameObject bank = Obj("Bank", root);
        CurrencyBarBtnsManager manager = Add<CurrencyBarBtnsManager>(bank);
        GameObject diamonds = Obj("DiamondPacks", bank);
        GameObject bills = Obj("BillPacks", bank);
        foreach (NVStoreAssets.VirtualItemIds id in Enum.GetValues(typeof(NVStoreAssets.VirtualItemIds)))
        {
            string caption = id.ToString().Replace("NVK_", "").Replace("_REAL", "").Replace("_OF_", " ").Replace('_', ' ');
            GameObject pack = StoreButton(id.ToString(), id.ToString().Contains("DIAMONDS") ? diamonds : bills, "", caption);
            BuyCurrencyButton buy = Add<BuyCurrencyButton>(pack);
            buy.ToBuy = id;
            buy.PriceLabelObj = Label("Price", pack).gameObject;
        }
        int[,] rates = { { 10, 100 }, { 25, 300 }, { 50, 700 } };
        for (int i = 0; i < 3; i++)
        {
            GameObject exchange = Obj("Exchange" + rates[i, 0], bills, typeof(BoxCollider));
            CurrencyExchangeButton button = Add<CurrencyExchangeButton>(exchange);
            button.Gems = rates[i, 0];
            button.Bills = rates[i, 1];
            Obj("BtnFrame", exchange, typeof(UISprite));
            Label("Label", exchange, rates[i, 0] + " DIAMONDS > " + rates[i, 1] + " BILLS");
        }
        // The free-Diamonds video: the button calls playVungleAd(true) on the plug-in object.
        UIButton video = Add<UIButton>(StoreButton("FreeDiamonds", diamonds, "", "FREE DIAMONDS"));
        video.onClick.Add(new EventDelegate(() => LorlabexPlugins.GetInstance().playVungleAd(true)));
        foreach (GameObject tab in new[] { StoreButton("BillsTab", bank, "menu_bills", "BILLS"), StoreButton("DiamondsTab", bank, "menu_diamonds", "DIAMONDS") })
        {
            CurrencyBarButton button = Add<CurrencyBarButton>(tab);
            button.MyMngr = manager;
            button.MyBtnSprite = tab.GetComponent<UISprite>();
            manager.OrangeButtons.Add(button.MyBtnSprite);
            StoreSwitch(tab, bills, tab.name == "BillsTab");
            StoreSwitch(tab, diamonds, tab.name == "DiamondsTab");
        }
        StoreSwitch(StoreButton("Close", bank, "menu_back", "BACK"), bank, false);
        bank.SetActive(false);
        return bank;
    }

    // The balances at the top, each with a button that opens the bank on its currency.
    static void StoreCurrencyBar(GameObject root, GameObject bank)
    {
        GameObject bar = Obj("CurrencyBar", root);
        CurrencyBarButton billsTab = bank.transform.Find("BillsTab").GetComponent<CurrencyBarButton>();
        CurrencyBarButton gemsTab = bank.transform.Find("DiamondsTab").GetComponent<CurrencyBarButton>();
        foreach (CharBarCurrencyLabel.TYPE type in new[] { CharBarCurrencyLabel.TYPE.Bills, CharBarCurrencyLabel.TYPE.Gems })
        {
            Add<CharBarCurrencyLabel>(Label(type.ToString(), bar).gameObject).Type = type;
            GameObject open = Obj(type + "Button", bar, typeof(BoxCollider), typeof(UISprite));
            QuickButtonEnablerDisabler quick = StoreSwitch(open, bank, true);
            bool gems = type == CharBarCurrencyLabel.TYPE.Gems;
            quick.isDiamonds = gems;
            StoreSwitch(open, bank.transform.Find("BillPacks").gameObject, true);
            StoreSwitch(open, bank.transform.Find("DiamondPacks").gameObject, false);
            StoreSwitch(open, bank.transform.Find("BillPacks").gameObject, false, true);
            StoreSwitch(open, bank.transform.Find("DiamondPacks").gameObject, true, true);
            CurrencyActivatorBtn activator = Add<CurrencyActivatorBtn>(open);
            activator.MyBtn = billsTab;
            activator.MyGemsBtn = gemsTab;
        }
    }

    // The parts a store tutorial (TutorialEquipment, TutorialWeapon, TutorialItem) is given in the
    // inspector: its dark overlay, the text box with its Go button (NextTuto) and anchors, and the back
    // button it raises at the end; any other widget it raises or hides is a plain one of its own.
    static T StoreTutorial<T>(GameObject root, GameObject back) where T : MonoBehaviour
    {
        GameObject go = Obj(typeof(T).Name, root);
        T tutorial = Add<T>(go);
        var given = new Dictionary<string, object>
        {
            { "TutoTextFirstParent", go.transform },
            { "TutoBackCol", back.GetComponent<Collider>() },
            { "TutoBackSprite", back.GetComponent<UISprite>() },
            { "TutoBackLabel", back.transform.Find("Label").GetComponent<UILabel>() },
        };
        var positions = new Transform[4];
        for (int i = 0; i < positions.Length; i++) positions[i] = Obj("TextPos" + i, go).transform;
        given["TutoTextBoxPos"] = positions;
        foreach (string box in new[] { "", "Slot" })
        {
            if (typeof(T).GetField("Tuto" + box + "ExpToShow") == null) continue;
            GameObject text = Obj(box + "TextBox", go);
            GameObject goBox = Obj("Go", text, typeof(BoxCollider));
            StoreMessage(goBox, go, "NextTuto");
            given["Tuto" + box + "ExpToShow"] = text;
            given["Tuto" + box + "LabelExp"] = Add<LabelLanguageSetter>(Label("Label", text).gameObject);
            given["Tuto" + box + "GoBox"] = goBox;
            given["Tuto" + box + "CollForGo"] = goBox.GetComponent<Collider>();
        }
        foreach (FieldInfo field in typeof(T).GetFields())
        {
            object value;
            if (given.TryGetValue(field.Name, out value)) field.SetValue(tutorial, value);
            else if (field.FieldType.IsArray) field.SetValue(tutorial, Array.CreateInstance(field.FieldType.GetElementType(), 0));
            else if (field.FieldType == typeof(GameObject)) field.SetValue(tutorial, Obj(field.Name, go));
            else if (field.FieldType == typeof(Collider)) field.SetValue(tutorial, Obj(field.Name, go, typeof(BoxCollider)).GetComponent<Collider>());
            else if (typeof(UIWidget).IsAssignableFrom(field.FieldType)) field.SetValue(tutorial, Obj(field.Name, go).AddComponent(field.FieldType));
        }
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

        GameObject notice = Obj("Notification", root);
        Label("Label", notice, "You need more money");
        GameObject goBank = StoreButton("Go", notice, "city_btn_store", "BANK");
        QuickButtonEnablerDisabler toBank = StoreSwitch(goBank, notice, false);
        StoreSwitch(StoreButton("Close", notice, "menu_back", "BACK"), notice, false);

        GameObject window = Obj("SaleWindow", root);
        ConsumableSaleWindow sale = Add<ConsumableSaleWindow>(window);
        sale.ItemSprite = Add<UISprite>(Obj("ItemSprite", window));
        sale.CurrentItemName = Label("ItemName", window);
        sale.CurrentQuantitySprite = Label("Owned", window);
        sale.GroupSkeletons = Obj("GroupSkeletons", window, typeof(UISprite));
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
        StoreSwitch(goBank, window, false);
        StoreSwitch(goBank, bank, true);
        StoreSwitch(goBank, bank.transform.Find("BillPacks").gameObject, true);
        StoreSwitch(goBank, bank.transform.Find("DiamondPacks").gameObject, false);
        StoreSwitch(goBank, bank.transform.Find("BillPacks").gameObject, false, true);
        StoreSwitch(goBank, bank.transform.Find("DiamondPacks").gameObject, true, true);
        notice.SetActive(false);
        window.SetActive(false);

        ConsumableStore store = Add<ConsumableStore>(Obj("Store", root));
        store.MySaleWindow = sale;
        sale.MyStore = store;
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
            more.IsGrenade = item.Item2 == ConsumableBuyButton.ItemType.Grenade;
            more.MyQuantityLabel = Label("Quantity", go);
            more.SaleWindowObj = window;
            if (!more.IsGrenade) continue;
            more.MyGroupGrenadeSprite = Obj("Group", go, typeof(UISprite));
            more.MyGroupGrenadeSprite.SetActive(false);
        }
        GrenadeTypeButton single = Add<GrenadeTypeButton>(StoreButton("Individual", store.gameObject, "", "SINGLE"));
        GrenadeTypeButton group = Add<GrenadeTypeButton>(StoreButton("Group", store.gameObject, "", "GROUP"));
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

        StoreTutorial<TutorialItem>(root, back);
    }

    // The hero the outfit store dresses: the mesh and the bones that head items and weapons hang from.
    static GameObject StoreHero()
    {
        GameObject hero = Obj("Hero", null, typeof(Animator), typeof(AnimatorManager));
        Obj("FBX_NV_Hero_Mesh", hero, typeof(SkinnedMeshRenderer));
        GameObject spine = hero;
        foreach (string bone in "Root/Hips/Spine/Spine1/Spine2/Spine3".Split('/')) spine = Obj(bone, spine);
        Obj("Head", Obj("Neck", spine));
        GameObject arm = spine;
        foreach (string bone in "RightShoulder/RightArm/RightForeArm/RightHand".Split('/')) arm = Obj(bone, arm);
        return hero;
    }

    // scn_Equipment (outfit) and scn_EquipmentWeapons: the catalogue (Customization fills it from
    // CustomItems with the Prefabs/Store prefabs), its class and filter buttons, the selected item with
    // its buy/equip/unequip button, the hero preview, and for weapons the four slots.
    static void EquipmentStore(bool weapons)
    {
        Add<GameSettingsManager>(Obj("GameSettingsManager"));
        GameObject hero = StoreHero();
        GameObject root = Obj("UI Root");
        Camera camera = Add<Camera>(Obj("Camera", root));
        GameObject bank = StoreBank(root);
        StoreCurrencyBar(root, bank);
        GameObject back = StoreBack(root);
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
        TouchGestures touch = Add<TouchGestures>(Obj("Touch", vigilanteObj, typeof(BoxCollider)));
        touch.charCollider = touch.GetComponent<Collider>();
        touch.charCamera = camera;
        Add<StorePanelDragContainer>(Obj("DragContainer", root, typeof(BoxCollider))).MyVigilante = vigilante;

        GameObject panel = Obj("CatalogPanel", root, typeof(UIPanel));
        UIScrollView scroll = Add<UIScrollView>(panel);
        GameObject items = Obj("Items", panel);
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
        GameObject defaultClass = null;
        foreach (string type in weapons ? Enum.GetNames(typeof(WeaponClassButton.CLASSTYPE)) : Enum.GetNames(typeof(ItemClassButton.CLASSTYPE)))
        {
            GameObject classButton = StoreButton(type, classes, "", type.ToUpperInvariant());
            Obj("Frame", classButton, typeof(UISprite));
            if (weapons) Add<WeaponClassButton>(classButton).Type = (WeaponClassButton.CLASSTYPE)Enum.Parse(typeof(WeaponClassButton.CLASSTYPE), type);
            else Add<ItemClassButton>(classButton).Type = (ItemClassButton.CLASSTYPE)Enum.Parse(typeof(ItemClassButton.CLASSTYPE), type);
            if (type == "ShortSharp") defaultClass = classButton;
        }
        GameObject filters = Obj("Filters", root);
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
        selectedItem.m_DatasAbility = new TypeDataAbility[0];
        Obj("Sprite", selected, typeof(UISprite));
        Label("NameLabel", selected);
        Label("PriceLabel", selected);
        selectedItem.CurrencyIcon = Add<UISprite>(Obj("CurrencyIcon", selected));
        selectedItem.CurrencyLabel = Add<UISprite>(Obj("CurrencyLabel", selected));
        GameObject priceBack = Obj("PriceBackground", selected, typeof(UISprite));
        selectedItem.PriceThingies.Add(priceBack);
        GameObject equip = Obj("UI_EquipButton", selected, typeof(BoxCollider));
        Obj("Frame", equip, typeof(UISprite));
        StoreItemButton button = Add<StoreItemButton>(equip);
        button.ButtonLabel = Label("Label", equip);
        button.CustomizationObj = catalogObj;
        button.StoreCharacterObj = vigilanteObj;
        button.ButtonsContainerObj = selected;
        button.PriceStuff.Add(priceBack);
        GameObject money = Obj("MoneyNotification", root);
        Label("Label", money, "You need more money");
        StoreSwitch(StoreButton("Bank", money, "city_btn_store", "BANK"), money, false);
        StoreSwitch(money.transform.Find("Bank").gameObject, bank, true);
        StoreSwitch(StoreButton("Close", money, "menu_back", "BACK"), money, false);
        money.SetActive(false);
        button.MoneyNotificationObj = money;
        button.m_ChangeUIPanel = Add<ChangeUIPanel>(Obj("Background", root, typeof(UISprite)));

        // The slot picker that a weapon buy or equip opens, the equipped weapons' icons W1-W4 with an
        // unequip button each, and the weapons tab that refreshes them.
        GameObject slots = Obj("SelectSlot", root);
        button.m_messageObjSelectSlot = Add<TweenScale>(slots);
        if (weapons)
        {
            GameObject moving = Obj("MovableSprite", root, typeof(UISprite));
            for (int i = 0; i < 4; i++)
            {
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
        }
        else
        {
            TutorialEquipment tutorial = StoreTutorial<TutorialEquipment>(root, back);
            tutorial.CatalogToGet = catalog;
            tutorial.TutoEquipCol = equip.GetComponent<Collider>();
            tutorial.TutoClassTorsoCol = classes.transform.Find("TORSO").GetComponent<Collider>();
            selectedItem.TutoManager = tutorial;
        }
    }

    // A list entry prefab of the legacy store: a collider, an Icon sprite and the named labels, with T.
    static GameObject LegacyNode<T>(params string[] labels) where T : MonoBehaviour
    {
        return Engine.BuildAsset(() =>
        {
            GameObject node = Obj(typeof(T).Name, null, typeof(BoxCollider));
            T component = Add<T>(node);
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
        equip.trs_EquipmentSlotReference = new Transform[5];
        string[] parts = { "HeadSlot", "ChestSlot", "GlovesSlot", "LegsSlot", "BootsSlot" };
        for (int i = 0; i < parts.Length; i++) equip.trs_EquipmentSlotReference[i] = Obj(parts[i], hero).transform;
        equip.trs_WeaponSlotReference = Obj("WeaponSlot", hero).transform;

        WeaponStore store = Add<WeaponStore>(Obj("WeaponStore", root));
        store.HEquipment = equipment;
        store.EquipItems = equip;
        store.loadAssets = equip.LoadAsset;
        Add<PanelEventListener>(StoreButton("WeaponsPanel", root, "", "WEAPONS")).E_type = e_EquipmentType.Weapons;
        Add<WeaponPanelEventListener>(StoreButton("LeftSlot", root, "", "LEFT WEAPON")).WeaponIndex = 0;
        Add<WeaponPanelEventListener>(StoreButton("RightSlot", root, "", "RIGHT WEAPON")).WeaponIndex = 1;

        store.Categories = Add<CategoriesPanel>(Obj("Categories", root));
        store.Categories.Grid = Add<UIGrid>(Obj("Grid", store.Categories.gameObject));
        store.Categories.CategoryNode = LegacyNode<CategoryNode>("NameLabel");
        store.Catalog = Add<CatalogPanel>(Obj("Catalog", root));
        store.Catalog.Grid = Add<UIGrid>(Obj("Grid", store.Catalog.gameObject));
        store.Catalog.CatalogNode = LegacyNode<CatalogNode>("NameLabel", "LevelLabel");
        foreach (FilterCatalogObjects.filters type in Enum.GetValues(typeof(FilterCatalogObjects.filters)))
            Add<FilterCatalogObjects>(StoreButton(type.ToString(), store.Catalog.gameObject, "", type.ToString().ToUpperInvariant())).filterType = type;

        store.Sale = Add<SalePanel>(Obj("Sale", root, typeof(BoxCollider)));
        store.Sale.saleItem = Obj("SaleItem", store.Sale.gameObject);
        store.Sale.Icon = Add<UISprite>(Obj("Icon", store.Sale.saleItem));
        store.Sale.NameLabel = Label("Name", store.Sale.saleItem);
        store.Sale.DiscountLabel = Label("Discount", store.Sale.saleItem);
        store.Sale.noSale = Obj("NoSale", store.Sale.gameObject);
        Label("Label", store.Sale.noSale, "No sale today");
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
        store.Upgrade.beforeCollider = Add<BoxCollider>(store.Upgrade.SpecsBefore.gameObject);
        store.Upgrade.afterCollider = Add<BoxCollider>(store.Upgrade.SpecsAfter.gameObject);
        store.Upgrade.upgradeButton = StoreButton("UpgradeButton", upgradeObj, "", "UPGRADE");
        Add<UpgradeEquipmentButton>(store.Upgrade.upgradeButton).upgrade = store.Upgrade;
        upgradeObj.SetActive(false);
        GameObject upgradeTab = StoreButton("UpgradeTab", root, "", "UPGRADE");
        StoreSwitch(upgradeTab, upgradeObj, false);
        StoreSwitch(upgradeTab, upgradeObj, true);

        // The inventory: three consumables (four pack sizes each, their owned count) and the tools.
        ItemInventory inventory = Add<ItemInventory>(Obj("Inventory", root));
        inventory.Panels = new Itempanel[3];
        inventory.InvNodes = new InventoryNode[3];
        GameObject itemNode = LegacyNode<ItemNode>("Price", "Quantity");
        for (int i = 0; i < 3; i++)
        {
            inventory.Panels[i] = Add<Itempanel>(Obj("Items" + i, inventory.gameObject));
            inventory.Panels[i].Grid = Add<UIGrid>(Obj("Grid", inventory.Panels[i].gameObject));
            inventory.Panels[i].Node = itemNode;
            inventory.InvNodes[i] = Add<InventoryNode>(Obj("Owned" + i, inventory.gameObject));
            inventory.InvNodes[i].Icon = Add<UISprite>(Obj("Icon", inventory.InvNodes[i].gameObject));
            inventory.InvNodes[i].Quantity = Label("Quantity", inventory.InvNodes[i].gameObject);
        }
        inventory.Toolpanel = Add<ToolPanel>(Obj("Tools", inventory.gameObject));
        inventory.Toolpanel.Grid = Add<UIGrid>(Obj("Grid", inventory.Toolpanel.gameObject));
        inventory.Toolpanel.Node = LegacyNode<ToolNode>("Price");
    }
}
