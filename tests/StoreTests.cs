// The stores: packs and grenades, outfit and weapons, currency purchase and exchange, the reward
// video, the cheats and the legacy XML weapon store.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Walks the lair's stores through clicks and checks prices, balances kept in prefs, labels and
/// save files. Store reaches the lair past the tutorial and opens the named store, so each test's
/// own prefs decide its starting balances. The expected amounts trace straight from those balances
/// and the prices shown. The legacy weapon store is reached through Boot and a direct scene load
/// instead. Its catalogue is saved as Equipment.xml under the data path's Resources folder, which
/// the next run reads back.
/// </summary>
public class StoreTests : LairHostTest
{
    static int Pref(string key) { return PlayerPrefs.GetInt(key); }

    /// <summary>
    /// Prepends tutorialpart 10 to the caller's key and value pairs. Buttons under MyGearGroup sit
    /// behind the MyGear button, so that one is clicked first. One second is run so the store scene
    /// has loaded.
    /// </summary>
    void Store(string lairButton, params object[] prefs)
    {
        ToLair(new object[] { "tutorialpart", 10 }.Concat(prefs).ToArray());
        if (lairButton.StartsWith("MyGearGroup")) Cmd("click MyGearButton");
        Cmd("click " + lairButton);
        Engine.Run(1f);
    }

    [Fact]
    public void PacksAreChargedInBillsAndRefusedWhenTheyAreShort()
    {
        // Traced: 100 bills and 5 packs. The 55-bill pack in slot 1 brings the stock to 8, so it
        // holds 3, and leaves 45 bills.
        Store("MyGearGroup/ItemsTab", "unibill_balance_Bills", 100, "healthpacks", 5);
        Assert.Equal("scn_MyGearStore", Application.loadedLevelName);
        Cmd("click Store/Health");
        Assert.Equal("55", LabelAt("UI Root/SaleWindow/Slot1/Price").text);
        Cmd("click SaleWindow/Slot1/Buy");
        Assert.Equal("8", LabelAt("UI Root/SaleWindow/Owned").text);
        Assert.Equal(45, Pref("unibill_balance_Bills"));
        // With 45 bills the second buy is refused: a notification shows, and both stock and
        // balance stay as they were.
        Cmd("click SaleWindow/Slot1/Buy");
        Assert.True(Shown("UI Root/Notification"));
        Assert.Equal("8", LabelAt("UI Root/Store/Health/Quantity").text);
        Assert.Equal(45, Pref("unibill_balance_Bills"));
        Cmd("click BackButton");
        Engine.Run(1f);
        Assert.Equal("scn_Lair", Application.loadedLevelName);
        // Leaving the store keeps the stock, so the lair reads 8 packs from prefs.
        Assert.Equal(8, Pref("healthpacks"));
        NoExceptions();
    }

    [Fact]
    public void TheCheatsGiveBillsAndGrenadesAndTheKindToggleShowsGroupStock()
    {
        Store("MyGearGroup/ItemsTab");
        // The money cheat's bills show with a thousands separator. The grenade cheat's toxic stock
        // is read back through the two toggles: 11 for Group and 13 for Individual.
        Cmd("click Cheats/GetMoney");
        Cmd("click Cheats/AddItems");
        Assert.Equal("1,000", LabelAt("UI Root/CurrencyBar/Bills").text);
        Cmd("click Store/Group");
        Assert.Equal("11", LabelAt("UI Root/Store/Toxic/Quantity").text);
        Cmd("click Store/Individual");
        Assert.Equal("13", LabelAt("UI Root/Store/Toxic/Quantity").text);
        Cmd("click Store/Toxic");
        // Slot 0 of the individual toxic grenade adds one, taking the stock from 13 to 14.
        Cmd("click SaleWindow/Slot0/Buy");
        Assert.Equal(14, DataCombatItems.current.GetGranade(DataCombatItems.CombatItemsType.Individual_Toxic));
        NoExceptions();
    }

    [Fact]
    public void AnOutfitIsBoughtWornTakenOffAndTheNextRunWearsWhatWasSaved()
    {
        // 1000 bills; buying the Jacket costs 150, leaving 850.
        Store("VigilanteButton", "unibill_balance_Bills", 1000);
        Cmd("click Classes/TORSO");
        Cmd("click CatalogPanel/Items/CatalogItem(Clone)/ItemIcon");
        Assert.Equal("Jacket", LabelAt("UI Root/SelectedPanel/NameLabel").text);
        Assert.Equal("Buy", LabelAt("UI Root/SelectedPanel/UI_EquipButton/Label").text);
        // One button cycles through buy, take off and put on again. Its label goes from Buy to
        // Unequip to Equip, and the third click wears the jacket once more.
        Cmd("click SelectedPanel/UI_EquipButton");
        Assert.Equal("Unequip", LabelAt("UI Root/SelectedPanel/UI_EquipButton/Label").text);
        Assert.Equal(850, Pref("unibill_balance_Bills"));
        Cmd("click SelectedPanel/UI_EquipButton");
        Assert.Equal("Equip", LabelAt("UI Root/SelectedPanel/UI_EquipButton/Label").text);
        Cmd("click SelectedPanel/UI_EquipButton");
        // Going back saves the worn items. The next run starts from the same save folder and is
        // given six seconds to load before ownership is read.
        Cmd("click BackButton");
        Engine.Run(1f);
        Assert.Contains("TX_NV_Hero_Grunge_Torso", File.ReadAllText(Path.Combine(SaveDir, "PlayerItems.txt")));
        Engine.Quit();
        FreshGame();
        Program.Start(SaveDir);
        Engine.Run(6f);
        Assert.Equal(Player.E_ITEM_OWNED.ITEM_EQUIPPED, Player.Owns(CustomItem.GetItemFromId("TX_NV_Hero_Grunge_Torso")));
        NoExceptions();
    }

    [Fact]
    public void ANewPlayersFirstOutfitVisitBuysTheTutorialsCapAndJacketWithMissionOnesBills()
    {
        // Tutorial part 4 with 225 bills: the cap costs 25, leaving 200, then the jacket costs
        // 150, leaving 50. Neither purchase may bring up the money notification.
        ToLair("tutorialpart", 4, "unibill_balance_Bills", 225);
        Cmd("click VigilanteButton");
        Engine.Run(1f);
        foreach (string step in new[] { "TextBox/Go", "CatalogPanel/Items/CatalogItem(Clone)/ItemIcon", "SelectedPanel/UI_EquipButton" })
            Cmd("click " + step);
        Assert.False(Shown("UI Root/MoneyNotification"));
        Assert.Equal(Player.E_ITEM_OWNED.ITEM_EQUIPPED, Player.Owns(CustomItem.GetItemFromId("HE_Cap")));
        Assert.Equal(200, Pref("unibill_balance_Bills"));
        // The two Go clicks step the tutorial on before the torso class is chosen.
        foreach (string step in new[] { "TextBox/Go", "TextBox/Go", "Classes/TORSO", "CatalogPanel/Items/CatalogItem(Clone)/ItemIcon", "SelectedPanel/UI_EquipButton" })
            Cmd("click " + step);
        Assert.Equal(Player.E_ITEM_OWNED.ITEM_EQUIPPED, Player.Owns(CustomItem.GetItemFromId("TX_NV_Hero_Grunge_Torso")));
        Assert.Equal(50, Pref("unibill_balance_Bills"));
        NoExceptions();
    }

    // The Club, priced in Diamonds: refused with too few, bought with enough into the chosen slot.
    void BuyTheClub(int diamonds)
    {
        Store("VigilanteButton", "unibill_balance_Diamonds", diamonds);
        Cmd("click WeaponsTab");
        Engine.Run(1f);
        Cmd("click Classes/ShortBlunt");
        Cmd("click CatalogPanel/Items/CatalogWeapon(Clone)/ItemIcon");
        Assert.Equal("Club", LabelAt("UI Root/SelectedPanel/NameLabel").text);
        Cmd("click SelectedPanel/UI_EquipButton");
    }

    [Fact]
    public void TooFewDiamondsRefuseTheClub()
    {
        // 5 diamonds is below the Club's price, so the notification shows and nothing is spent or
        // owned.
        BuyTheClub(5);
        Assert.True(Shown("UI Root/MoneyNotification"));
        Assert.Equal(5, Pref("unibill_balance_Diamonds"));
        Assert.Equal(Player.E_ITEM_OWNED.ITEM_NOT_OWNED, Player.Owns(CustomItem.GetItemFromId("W_BS_Club")));
        NoExceptions();
    }

    [Fact]
    public void AWeaponIsBoughtIntoTheChosenSlotAndUnequippedFromIt()
    {
        // From 15 diamonds the Club leaves 5, so it costs 10. The button is named Slot2, but the
        // weapon is read at index 1.
        BuyTheClub(15);
        Cmd("click SelectSlot/Slot2");
        Assert.Equal("W_BS_Club", Player.GetCurrentWeapon(1).name);
        Assert.Equal(5, Pref("unibill_balance_Diamonds"));
        // Unequipping empties the slot, so PlayerWeapons.txt is saved empty while the club stays
        // listed among the owned things.
        Cmd("click WeaponIcons/Unequip2");
        Assert.Null(Player.GetCurrentWeapon(1));
        Cmd("click BackButton");
        Engine.Run(1f);
        Assert.Equal("", File.ReadAllText(Path.Combine(SaveDir, "PlayerWeapons.txt")));
        Assert.Contains("W_BS_Club", File.ReadAllText(Path.Combine(SaveDir, "PlayerOwnedStuff.txt")));
        NoExceptions();
    }

    [Fact]
    public void TheWeaponTutorialPutsThePocketKnifeInTheFirstSlotAndHandsOnToTheItems()
    {
        // Both tutorial flags are set before the lair loads, so the weapons store opens in its
        // tutorial.
        GameSettingsManager.TutorialStoreEquipment = GameSettingsManager.TutorialStoreWeapon = true;
        ToLair("tutorialpart", 4, "unibill_balance_Bills", 75);
        Cmd("click MyGearButton");
        Cmd("click MyGearGroup/WeaponsTab");
        Engine.Run(1f);
        for (int i = 0; i < 3; i++) Cmd("click TextBox/Go");
        // The #2 suffix picks one of the catalog entries that share this clone name.
        Cmd("click CatalogPanel/Items/CatalogWeapon(Clone)/ItemIcon#2");
        Cmd("click TextBox/Go");
        Cmd("click TextBox/Go");
        Cmd("click SelectedPanel/UI_EquipButton");
        Cmd("click SelectSlot/Slot1");
        // Slot1 maps to index 0; the knife costs 50 bills, leaving 25 of the 75.
        Assert.Equal("W_SS_PocketKnife", Player.GetCurrentWeapon(0).name);
        Assert.Equal(25, Pref("unibill_balance_Bills"));
        Cmd("click SlotTextBox/Go");
        Cmd("click SelectSlot/Back");
        Assert.Equal("Go Back to lair", LabelAt("UI Root/TutorialWeapon/TextBox/Label").text);
        // Leaving the slot screen ends the weapon tutorial and turns on the items tutorial flag.
        Assert.True(GameSettingsManager.TutorialStoreItem);
        NoExceptions();
    }

    [Fact]
    public void RealMoneyPacksStayUnpaidAndDiamondsExchangeForBillsWhileTheyLast()
    {
        Store("CurrencyBar/GemsButton", "unibill_balance_Diamonds", 30);
        // The real-money pack shows its price, but clicking it takes no payment and adds nothing,
        // so the diamonds stay at 30.
        Assert.Equal("0.99", LabelAt("UI Root/Bank/DiamondPacks/NVK_FEW_DIAMONDS_REAL/Price").text);
        Cmd("click Bank/DiamondPacks/NVK_FEW_DIAMONDS_REAL");
        Assert.Equal(30, Pref("unibill_balance_Diamonds"));
        Cmd("click Bank/BillsTab");
        // The first exchange takes 25 diamonds and leaves 5. That is too few for the second click,
        // which changes nothing; the bills end at 300.
        Cmd("click Bank/BillPacks/Exchange25");
        Cmd("click Bank/BillPacks/Exchange25");
        Assert.Equal(5, Pref("unibill_balance_Diamonds"));
        Assert.Equal(300, Pref("unibill_balance_Bills"));
        NoExceptions();
    }

    [Fact]
    public void TheRewardVideoIsNotOfferedWithoutAnAdvert()
    {
        Store("CurrencyBar/GemsButton", "unibill_balance_Diamonds", 30);
        // With no advert available, the after-video popup opens with a no-ads text key on its
        // first grandchild, and the diamonds stay at 30.
        Cmd("click Bank/DiamondPacks/FreeDiamonds");
        GameObject popup = LorlabexPlugins.GetInstance().AFTER_VIDEO_VUNGLE_POPUP;
        Assert.True(popup.activeSelf);
        Assert.Equal("NoVungleAds", popup.transform.GetChild(0).GetChild(0).GetComponent<LabelLanguageSetter>().LabelID);
        Assert.Equal(30, Pref("unibill_balance_Diamonds"));
        NoExceptions();
    }

    [Fact]
    public void TheLegacyStoreListsBuysEquipsUpgradesAndSavesItsXml()
    {
        Boot();
        // The legacy scene is loaded by name; LeftSlot opens the bat already held in that slot.
        Cmd("load scn_WeaponStore");
        Engine.Run(0.5f);
        Cmd("click LeftSlot");
        Engine.Run(0.5f);
        Assert.Equal("Bat", LabelAt("UI Root/Sale/SaleItem/Name").text);
        Cmd("click Catalog/Available");
        Engine.Run(0.5f);
        Cmd("click Catalog/Grid/CatalogNode(Clone)");
        Assert.Equal("Switchblade", LabelAt("UI Root/Equip/Name").text);
        Assert.Equal("80", LabelAt("UI Root/Equip/Price").text);
        // The first Equip click buys the Switchblade for 80 and the second equips it, which stores
        // weapon 3 in the first slot.
        Cmd("click Equip");
        Cmd("click Equip");
        Assert.Equal(3, Object.FindObjectOfType<HeroEquipment>().i_Weapons[0]);
        Cmd("click UpgradeTab");
        Assert.Equal("Lvl. 2", LabelAt("UI Root/Upgrade/LevelAfter").text);
        // Upgrading writes the catalogue to Equipment.xml at once, with the Switchblade unlocked
        // at item level 2.
        Cmd("click Upgrade/UpgradeButton");
        string saved = File.ReadAllText(Path.Combine(Application.dataPath, "Resources", "Equipment.xml"));
        Assert.Contains("Name=\"Switchblade\" Desc=\"A quick spring knife.\" Asset=\"switchblade.unity3d\" Icon=\"switchblade\" Unlocked=\"true\" Version=\"1\" ItemLevel=\"2\"", saved);

        // The bat costs more than the store's purse, even at 20% off: the purchase is refused.
        Cmd("click Catalog/All");
        Engine.Run(0.5f);
        CatalogNode bat = Object.FindObjectsOfType<CatalogNode>().First(n => n.NameLabel.text == "Bat");
        // The bat is found by its label among the catalogue clones and clicked through
        // UICamera.Notify on the engine loop.
        Engine.RunOnLoop(() => UICamera.Notify(bat.gameObject, "OnClick", null));
        Assert.Equal("160", LabelAt("UI Root/Equip/Price").text);
        Cmd("click Equip");
        // The refused purchase leaves the button on Buy and the bat still locked in the saved XML.
        Assert.Equal("Buy", LabelAt("UI Root/Equip/Button").text);
        Assert.Contains("Name=\"Bat\" Desc=\"A wooden bat.\" Asset=\"bat.unity3d\" Icon=\"bat\" Unlocked=\"false\"", File.ReadAllText(Path.Combine(Application.dataPath, "Resources", "Equipment.xml")));

        // The next run loads the saved catalogue: the Switchblade is owned, at Lvl. 2.
        Restart();
        Cmd("load scn_WeaponStore");
        Engine.Run(0.5f);
        Cmd("click LeftSlot");
        Engine.Run(0.5f);
        Cmd("click Catalog/Owned");
        Engine.Run(0.5f);
        Cmd("click Catalog/Grid/CatalogNode(Clone)#1");
        Assert.Equal("Switchblade", LabelAt("UI Root/Equip/Name").text);
        // In the owned list, the Switchblade's button already reads Equip, and its level before
        // upgrading is 2, both taken from the XML saved by the earlier run.
        Assert.Equal("Equip", LabelAt("UI Root/Equip/Button").text);
        Cmd("click UpgradeTab");
        Assert.Equal("Lvl. 2", LabelAt("UI Root/Upgrade/LevelBefore").text);
        NoExceptions();
    }

    [Fact]
    public void TheLegacyInventoryStartsFromItsDatabaseAndKeepsWhatIsBought()
    {
        Boot();
        Cmd("load scn_WeaponStore");
        Engine.Run(0.5f);
        // The first owned slot starts at x 0. Choosing an item and then a tool buys one. After the
        // restart the count is still 1, and the tool's price label reads Owned.
        Assert.Equal("x 0", LabelAt("UI Root/Inventory/Owned0/Quantity").text);
        Cmd("click Inventory/Items0/Grid/ItemNode(Clone)");
        Cmd("click Inventory/Tools/Grid/ToolNode(Clone)");
        Assert.Equal("x 1", LabelAt("UI Root/Inventory/Owned0/Quantity").text);
        Restart();
        Cmd("load scn_WeaponStore");
        Engine.Run(0.5f);
        Assert.Equal("x 1", LabelAt("UI Root/Inventory/Owned0/Quantity").text);
        Assert.Equal("Owned", LabelAt("UI Root/Inventory/Tools/Grid/ToolNode(Clone)/Price").text);
        NoExceptions();
    }
}
