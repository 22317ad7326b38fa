// The lair: hub and tutorial, skills and the paid respec, records, health and stamina, level-up.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// A fresh player, and a saved game taken to the lair (shared with StoreTests).
public abstract class LairHostTest : HostTest
{
    /// <summary>
    /// The base constructor runs first and restores the statics, and only then are the items
    /// emptied, so this order keeps FreshGame's empty lists from being overwritten.
    /// </summary>
    protected LairHostTest() { FreshGame(); }

    // Beyond a new process's statics (HostTest): a player who wears and carries nothing yet.
    internal static void FreshGame()
    {
        Player.SetCurrentItems(new List<CustomItem>());
        // Four weapon slots, all of them null, stand for a hero with no weapon.
        Player.SetCurrentWeapons(new CustomItem[4]);
    }

    // A guest whose saved game has mission 1 won (its confrontations' finish counts, as battles record
    // them) and the given PlayerPrefs: guest play in the main menu goes on to the lair.
    internal void ToLair(params object[] prefs)
    {
        // The save folder is reset before anything is written, so the keys below are the only
        // prefs apart from the mission 1 results.
        Engine.Reset(SaveDir);
        // Mission 1 is the first entry of the loaded list. Writing FinishCount marks each of its
        // confrontations as finished once, as a battle would.
        foreach (Confrontation c in Mission.LoadMissions()[0].m_lstConfrontations)
            new GameSettingsManager.ConfrontationStatus(1, c.m_nID).FinishCount = 1;
        // The arguments come in key and value pairs. A key without a value throws
        // IndexOutOfRangeException, and a value that is not an int or a float must be a string, or
        // the cast throws. Floats therefore need the f suffix, as in the health tests; a double
        // would reach the string cast.
        for (int i = 0; i < prefs.Length; i += 2)
        {
            if (prefs[i + 1] is int) PlayerPrefs.SetInt((string)prefs[i], (int)prefs[i + 1]);
            else if (prefs[i + 1] is float) PlayerPrefs.SetFloat((string)prefs[i], (float)prefs[i + 1]);
            else PlayerPrefs.SetString((string)prefs[i], (string)prefs[i + 1]);
        }
        // The prefs are saved before Boot so that the booted game reads them from the save folder.
        PlayerPrefs.Save();
        Boot();
        Cmd("click SignUp_Button");
        // SignUp_Button is guest play here, and two seconds are enough to load the lair.
        Engine.Run(2f);
        Assert.Equal("scn_Lair", Application.loadedLevelName);
    }

    /// <summary>
    /// A path counts as shown only while its object is active, since GameObject.Find skips inactive
    /// objects.
    /// </summary>
    protected static bool Shown(string path) { return GameObject.Find(path) != null; }
}

public class LairTests : LairHostTest
{

    [Fact]
    public void NewGameAfterMissionOneOpensTheLairWhereThePhoneUnlocksTheCity()
    {
        ToLair();
        // The wait gives the phone time to show its first message before the label is read.
        Engine.Run(1.5f);
        Assert.Equal(1, GameSettingsManager.TutorialSection);
        Assert.Equal("Tell me.", LabelAt("UI Root/Cellphone/Msg1/Label").text);
        Assert.True(Shown("UI Root/CityviewButton"));
        foreach (string shut in new[] { "MyGearButton", "VigilanteButton", "MainMenuButton", "ComicsButton" })
            Assert.False(Shown("UI Root/" + shut), shut);
        Cmd("click CityviewButton");
        Engine.Run(2f);
        Assert.Equal("scn_Cityview", Application.loadedLevelName);
        NoExceptions();
    }

    [Fact]
    public void ThePhoneOnTheTableRingsUntilItIsOpened()
    {
        // With the tutorial part at -1, the lair opens with the phone ringing on the table and the
        // cellphone panel closed; opening the phone moves the tutorial to section 1.
        ToLair("tutorialpart", -1);
        Assert.True(Shown("UI Root/CellOnTableRing"));
        Assert.False(Shown("UI Root/Cellphone"));
        Cmd("click CellOnTable");
        Engine.Run(1.5f);
        Assert.False(Shown("UI Root/CellOnTableRing"));
        Assert.Equal(1, GameSettingsManager.TutorialSection);
        NoExceptions();
    }

    [Fact]
    public void TheStoreStepOpensTheStoresAndPointsAtTheEquipmentTab()
    {
        ToLair("tutorialpart", 3);
        // At tutorial part 3 the store buttons and the tutorial panel are open, but the main menu
        // button stays shut.
        Assert.True(Shown("UI Root/VigilanteButton") && Shown("UI Root/TutorialInfoPanel"));
        Assert.False(Shown("UI Root/MainMenuButton"));
        Assert.True(GameSettingsManager.TutorialStoreActive && GameSettingsManager.TutorialStoreEquipment);
        Cmd("click MyGearButton");
        // The tutorial hint appears only on the equipment tab, not the weapons tab.
        Assert.True(Shown("UI Root/MyGearGroup/EquipmentTab/Message"));
        Assert.False(Shown("UI Root/MyGearGroup/WeaponsTab/Message"));
        NoExceptions();
    }

    [Fact]
    public void SkillPointsRaiseTheLinkedStatSaveKeepsThemAndResetGivesThemBack()
    {
        ToLair("tutorialpart", 10, "playerlevel", 3, "playerlevelLast", 3, "avskillpoints", 6);
        Cmd("click SkillsButton");
        Engine.Run(0.2f);
        Assert.Equal("6", LabelAt("UI Root/Skills/Points").text);
        Cmd("click Skills/Buttons/Vitality");
        // Each press spends one point, so two presses take 6 points to 4, raise Vitality from 1 to
        // 3, and make HP read 102.
        Cmd("click Skills/Buttons/Vitality");
        Assert.Equal("4", LabelAt("UI Root/Skills/Points").text);
        Assert.Equal("3", LabelAt("UI Root/Skills/Buttons/Vitality/Label").text);
        Assert.Equal("102", LabelAt("UI Root/Skills/StatLabels/Other/HP").text);
        // Reset before Save gives back every unsaved point and puts the stat back at 1.
        Cmd("click Skills/Reset");
        Engine.Run(0.2f);
        Assert.Equal("6", LabelAt("UI Root/Skills/Points").text);
        Assert.Equal("1", LabelAt("UI Root/Skills/Buttons/Vitality/Label").text);
        Cmd("click Skills/Buttons/Strength");
        Cmd("click Skills/Save");
        // Only Save writes the prefs: one Strength press gives strength 2 and leaves 5 points.
        Assert.Equal(2, PlayerPrefs.GetInt("strength"));
        Assert.Equal(5, PlayerPrefs.GetInt("avskillpoints"));
        NoExceptions();
    }

    [Theory]
    [InlineData(25, true)]
    [InlineData(5, false)]
    public void TheRespecCostsTenDiamondsAndIsRefusedWithoutThem(int diamonds, bool done)
    {
        // Vitality 7 with no free points: a respec brings it back to 1 and returns the 6 points
        // spent.
        ToLair("tutorialpart", 10, "playerlevel", 3, "avskillpoints", 0, "vitality", 7, "unibill_balance_Diamonds", diamonds);
        Cmd("click SkillsButton");
        Cmd("click Skills/Respec/ResetSkillsBtn");
        Assert.Equal(done ? diamonds - 10 : diamonds, PlayerPrefs.GetInt("unibill_balance_Diamonds"));
        Assert.Equal(done ? 6 : 0, PlayerPrefs.GetInt("avskillpoints"));
        Assert.Equal(done ? 1 : 7, PlayerPrefs.GetInt("vitality"));
        // When the diamonds run short, the bank opens over the skills panel and nothing changes;
        // with 25 diamonds the respec leaves 15.
        Assert.Equal(!done, Shown("UI Root/Bank"));
        Assert.Equal(!done, Shown("UI Root/Skills"));
        NoExceptions();
    }

    [Fact]
    public void RecordsShowTheCountersBattlesWrite()
    {
        ToLair("tutorialpart", 10, "records_victory", 3, "records_enemies_defeated", 12, "records_money_earned", 12345);
        Cmd("click RecordsButton");
        Assert.Equal("3", LabelAt("UI Root/Records/VICTORY").text);
        Assert.Equal("12", LabelAt("UI Root/Records/ENEMIESDEFEATED").text);
        // The money counter is shown with a thousands separator, so 12345 reads 12,345.
        Assert.Equal("12,345", LabelAt("UI Root/Records/MONEYEARNED").text);
        NoExceptions();
    }

    [Fact]
    public void HealthComesBackForTheTimeTheGameWasClosedAndAPointAMinuteWhileItRuns()
    {
        // 50 when the game was closed ten minutes ago: 60 at start, and the timer's first point comes a second in.
        ToLair("tutorialpart", 10, "lastt_health", 50f, "oldDate", DateTime.Now.AddMinutes(-10).ToString());
        Assert.Equal("61/100", LabelAt("UI Root/Status/Health").text);
        // After a further minute of game time the label has gained exactly one point, while
        // stamina, never lowered here, stays full.
        Engine.Run(60f);
        Assert.Equal("62/100", LabelAt("UI Root/Status/Health").text);
        Assert.Equal("100/100", LabelAt("UI Root/Status/Stamina").text);
        NoExceptions();
    }

    [Fact]
    public void HealthComesBackForEveryMinuteOfAnAbsenceLongerThanAnHour()
    {
        // 20 when the game was closed seventy minutes ago: 90 at start, and 91 a second in.
        ToLair("tutorialpart", 10, "lastt_health", 20f, "oldDate", DateTime.Now.AddMinutes(-70).ToString());
        Assert.Equal("91/100", LabelAt("UI Root/Status/Health").text);
        NoExceptions();
    }

    [Theory]
    [InlineData(2)]
    [InlineData(0)]
    public void TheHealthTimerUsesAPackOrOpensTheGearStore(int packs)
    {
        // With oldDate set to now, no health comes back for time away, so any change comes from
        // the pack alone.
        ToLair("tutorialpart", 10, "healthpacks", packs, "lastt_health", 40f, "oldDate", DateTime.Now.ToString());
        Cmd("click Status/HealthTimer");
        Assert.Equal(packs.ToString(), LabelAt("UI Root/PacksPopup/PacksQuantity").text);
        Cmd("click PacksPopup/Accept");
        Engine.Run(1f);
        if (packs > 0)
        {
            // A pack took health from 40 to 91 and used up exactly one pack.
            Assert.Equal("91/100", LabelAt("UI Root/Status/Health").text);
            Assert.Equal(packs - 1, DataCombatItems.current.m_HealthPacks);
        }
        else
        {
            Assert.Equal("scn_MyGearStore", Application.loadedLevelName);
            // Without packs, Accept opens the gear store with health already chosen for sale.
            Assert.Equal("Health", LabelAt("UI Root/SaleWindow/ItemName").text);
        }
        NoExceptions();
    }

    [Fact]
    public void TheQuickTutorialCheatEndsTheTutorialAndCreditsDiamonds()
    {
        ToLair();
        // The cheat sets the tutorial part to 10, the value the other tests use for a finished
        // tutorial.
        Cmd("click Cheats/QuickTutorial");
        Assert.Equal(10, PlayerPrefs.GetInt("tutorialpart"));
        Assert.Equal(500, PlayerPrefs.GetInt("unibill_balance_Diamonds"));
        NoExceptions();
    }
}
