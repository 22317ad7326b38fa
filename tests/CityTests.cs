// The city view: mission selection and Go with its refusals, the level-up screen, the radio
// and a whole cellphone conversation, through the host's scn_Cityview.
using System.Linq;
using UnityEngine;
using Xunit;

public class CityTests : HostTest
{
    // A guest game with mission 1 played through (its last, repeatable confrontation is done and the
    // conversation its second fight unlocked waits on the phone) goes on from the main menu's
    // Continue to the lair, and from there to the city view.
    void ReachCity(System.Action save = null)
    {
        Boot();
        PlayerPrefs.SetString("LocalGame", "LocalGame");
        for (int c = 0; c < 3; c++) PlayerPrefs.SetInt("mission_1_" + c, 1);
        PlayerPrefs.SetInt("mission_1", 100);
        PlayerPrefs.SetInt("mission_1_Porcentage_2", 100);
        PlayerPrefs.SetInt("cellphone_0", 100);
        PlayerPrefs.SetInt("cellphone_lastNoRead_", 0);
        PlayerPrefs.SetInt("UNLOCKLAIR", 1);
        PlayerPrefs.SetInt("UNLOCKRADIO", 1);
        if (save != null) save();
        Restart();
        Cmd("click NEW_GAME");
        Cmd("wait 2");
        Assert.Equal("scn_Lair", Application.loadedLevelName);
        Cmd("click CityviewButton");
        Cmd("wait 1.5");
        Assert.Equal("scn_Cityview", Application.loadedLevelName);
    }

    // Runs frames until the scene is loaded, for at most the given game time. scn_LoadScene hands on at
    // once (to the battle's loading), so its kept LoadScene object tells that it was reached.
    static bool Reaches(string scene, float seconds)
    {
        System.Func<bool> reached = () => scene == "scn_LoadScene" ? Object.FindObjectOfType<LoadScene>() != null : Application.loadedLevelName == scene;
        for (float t = 0f; t < seconds && !reached(); t += Engine.FrameTime) Engine.Frame();
        return reached();
    }

    static string[] Texts(string path) { return GameObject.Find(path).GetComponentsInChildren<UILabel>().Select(l => l.text).ToArray(); }

    [Fact]
    public void PressingAConfrontationShowsItAndGoStartsIt()
    {
        ReachCity();
        Cmd("click IconComplete(Clone)");
        Assert.Equal("First Night", LabelAt("InfoConfro/MissionName").text);
        Assert.Equal("Old Warehouse", LabelAt("InfoConfro/ConfrontationName").text);
        Assert.Equal("Thug", LabelAt("InfoConfro/Archetype").text);
        Assert.Equal("Level 2", LabelAt("InfoConfro/Level").text);
        NoExceptions();

        Cmd("click GoButton");
        Assert.True(Reaches("scn_LoadScene", 1f));
        Assert.Equal("mission01", PlayerPrefs.GetString("mission_current"));
        Assert.Equal(2, PlayerPrefs.GetInt("confrontation_current"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void GoIsRefusedForLowStaminaOrHealthUntilAPackIsUsed(bool health)
    {
        ReachCity();
        Player.CurrentHealth = health ? 10 : 100;
        Player.CurrentStamina = health ? 100 : 10;
        DataCombatItems.current.m_StaminaPacks = 1;
        DataCombatItems.current.m_HealthPacks = 1;
        string notice = health ? "HealthNotification" : "StaminaNotification";
        Cmd("click IconComplete(Clone)");
        Assert.True(GameObject.Find("InfoConfro/" + notice) != null);
        Assert.False(GameObject.Find("GoButton").GetComponent<ColliderButton>().m_IsEnableButton);

        Cmd("click GoButton");
        Assert.False(Reaches("scn_LoadScene", 1f));

        // With a pack in stock the notice offers it; using it closes the notice and frees Go.
        Cmd("click " + (health ? "HealthGo" : "StaminaGo"));
        Assert.True(GameObject.Find("InfoConfro/" + notice) == null);
        Assert.True(health ? Player.CurrentHealth >= 30 : Player.CurrentStamina >= 25);
        NoExceptions();
        Cmd("click GoButton");
        Assert.True(Reaches("scn_LoadScene", 1f));
    }

    [Fact]
    public void TheHealthNoticeCountsHealthPacksAndSellsOneAtItsPrice()
    {
        ReachCity();
        Player.CurrentHealth = 10;
        DataCombatItems.current.m_HealthPacks = 0;
        DataCombatItems.current.m_StaminaPacks = 1;
        Player.GiveSoftCurrency(100);
        int bills = Player.GetSoftCurrency();
        Cmd("click IconComplete(Clone)");
        Assert.Equal("Buy a health pack for 20 bills?", LabelAt("HealthNotification/Info").text);
        Cmd("click HealthGo");
        Assert.Equal(bills - 20, Player.GetSoftCurrency());
        Assert.True(Player.CurrentHealth >= 30);
        Assert.Equal(1, DataCombatItems.current.m_StaminaPacks);
        NoExceptions();
    }

    [Fact]
    public void WithNoPackAndNoBillsTheStaminaNoticeSendsToTheStore()
    {
        ReachCity();
        Player.CurrentStamina = 10;
        DataCombatItems.current.m_StaminaPacks = 0;
        Cmd("click IconComplete(Clone)");
        Cmd("click StaminaGo");
        Assert.True(Reaches("scn_MyGearStore", 1f));
        Assert.True(Player.ShowStaminaInStore);
    }

    [Fact]
    public void ALevelGainedSinceTheLastVisitShowsTheLevelUpScreenOnce()
    {
        ReachCity(() => PlayerPrefs.SetInt("playerlevel", 2));
        Assert.Equal("2", LabelAt("LevelUp/Level").text);
        Assert.Equal("New level!", LabelAt("LevelUp/NewLevel").text);
        Assert.Equal(2, PlayerPrefs.GetInt("playerlevelLast"));

        Cmd("click CloseLevelUp");
        Cmd("click LairButton");
        Assert.True(Reaches("scn_Lair", 1f));
        Cmd("click CityviewButton");
        Assert.True(Reaches("scn_Cityview", 1f));
        Cmd("wait 0.5");
        Assert.Equal("", LabelAt("LevelUp/Level").text);
        NoExceptions();
    }

    // Mission 1's last fight unlocked mission 2 and its one confrontation.
    static void UnlockMissionTwo()
    {
        PlayerPrefs.SetInt("mission_2", 100);
        PlayerPrefs.SetInt("mission_2_Porcentage_0", 100);
    }

    [Fact]
    public void GoIsRefusedForAnItemTheHeroLacksAndItsNoticeLeadsToTheStore()
    {
        ReachCity(() => { UnlockMissionTwo(); PlayerPrefs.SetInt("radio_mission", 2); });
        Cmd("click IconObjective(Clone)");
        Assert.Equal("Night Market", LabelAt("InfoConfro/ConfrontationName").text);
        Assert.Equal("Jacket", LabelAt("InfoConfro/ItemNotification/ItemName").text);
        Assert.Equal("You need this item:", LabelAt("InfoConfro/ItemNotification/Description").text);
        Assert.False(GameObject.Find("GoButton").GetComponent<ColliderButton>().m_IsEnableButton);
        Cmd("click GoButton");
        Assert.False(Reaches("scn_LoadScene", 1f));

        Cmd("click ItemBuyInStore");
        Assert.True(Reaches("scn_Equipment", 2f));
        NoExceptions();
    }

    [Fact]
    public void TheMissionDialTunesTheSecondMissionAndLeavingTheRadioShowsItsConfrontation()
    {
        ReachCity(UnlockMissionTwo);
        Assert.True(GameObject.Find("IconObjective(Clone)") == null);
        Cmd("click RadioButton");
        Cmd("send MissionDial OnPress true");
        Cmd("send MissionDial OnDrag -100,0");
        Cmd("send MissionDial OnPress false");
        Assert.Equal(2, PlayerPrefs.GetInt("radio_mission"));
        Assert.Equal("02", LabelAt("Radio/Mission").text);

        Cmd("click Background");
        Assert.True(GameObject.Find("IconObjective(Clone)") != null);
        Assert.True(GameObject.Find("IconComplete(Clone)") == null);
        NoExceptions();
    }

    [Fact]
    public void TheRadioDialTunesTheChapterAndLeavingItReloadsTheMissions()
    {
        // A save restored from the cloud starts at chapter 0, which lists no mission.
        ReachCity(() => PlayerPrefs.SetInt("radio_chapter", 0));
        Assert.DoesNotContain("First Night", Texts("Quests/ActiveList"));

        Cmd("click RadioButton");
        Cmd("send ChapterDial OnPress true");
        Cmd("send ChapterDial OnDrag 100,0");
        Cmd("send ChapterDial OnPress false");
        Assert.Equal(1, PlayerPrefs.GetInt("radio_chapter"));
        Assert.Equal(1, PlayerPrefs.GetInt("radio_mission"));
        Assert.Equal("01", LabelAt("Radio/Chapter").text);
        Assert.Equal("01", LabelAt("RadioButton/ChapterValue").text);

        Cmd("click Background");
        Assert.Contains("First Night", Texts("Quests/ActiveList"));
        NoExceptions();
    }

    [Fact]
    public void APendingConversationPlaysOnGameTimeAndHangingUpAppliesIt()
    {
        ReachCity();
        Cmd("click CellphoneRing");
        Cmd("wait 0.5");
        Assert.Empty(Texts("Chat/ChatPanel"));
        Cmd("wait 2");
        Assert.Equal(new[] { "I know where the thugs hide.", "Tell me." }, Texts("Chat/ChatPanel"));
        Assert.True(GameObject.Find("SendButton") != null);

        // The hero's line waits for Send; the phone cannot be left meanwhile.
        Cmd("click Background");
        Cmd("wait 3");
        Assert.Equal(2, Texts("Chat/ChatPanel").Length);
        Cmd("click SendButton");
        Cmd("wait 0.5");
        Assert.Equal("The old warehouse. Go tonight.", Texts("Chat/ChatPanel").Last());

        Cmd("click HangUpButton");
        Assert.Equal(-1, PlayerPrefs.GetInt("cellphone_lastNoRead_"));
        Assert.Equal(1, PlayerPrefs.GetInt("cellphone_Readed_0"));
        Assert.Equal("0,", PlayerPrefs.GetString("cellphone_Conversations_"));
        Assert.Equal(200, PlayerPrefs.GetInt("mission_1_Porcentage_2"));
        Assert.Equal(100, PlayerPrefs.GetInt("cellphone_1"));
        Assert.Equal(0, PlayerPrefs.GetInt("cellphone_Readed_1"));

        // Opened again, the phone lists the contact, whose conversation shows at once.
        Cmd("click CellphoneRing");
        Assert.Equal("Informant", LabelAt("Contact(Clone)/Name").text);
        Cmd("click Contact(Clone)");
        Assert.Equal(3, Texts("Chat/ChatPanel").Length);
        Cmd("click QuestsTab");
        Cmd("click Quest(Clone)");
        Assert.Equal("01 : 01", LabelAt("QuestInfo/RadioFrequency").text);

        // The call over, a tap on the background closes the phone again.
        Cmd("click Background");
        Assert.Equal("Action_TouchCity", CityviewManager.s_current.GetCurrentState);
        NoExceptions();
    }

    [Fact]
    public void AConversationEndingInItsComicPlaysItAndAfterTheLastMissionTheStoryEndsInTheCredits()
    {
        // Conversation 0 was read, and mission 2, the last, was won and unlocked conversation 2, which
        // the phone now offers.
        ReachCity(() =>
        {
            PlayerPrefs.SetInt("mission_2_FINISHED ", 1);
            PlayerPrefs.SetInt("cellphone_lastNoRead_", -1);
            PlayerPrefs.SetInt("cellphone_Readed_0", 1);
            PlayerPrefs.SetString("cellphone_Conversations_", "0,");
            PlayerPrefs.SetInt("cellphone_2", 100);
        });
        Cmd("click CellphoneRing");
        Cmd("wait 1.5");
        Assert.Equal(new[] { "Remember how it all began? Look." }, Texts("Chat/ChatPanel"));
        Cmd("click SendButton");
        Assert.True(Reaches("ch1_comic1.1", 2f));
        Assert.Equal(1, PlayerPrefs.GetInt("cellphone_Readed_2"));

        SkipThrough("ch1_comic1.2", "scn_Credits");
        NoExceptions();
    }

    // The lair's FacebookLikeChecker clears the gallery's mark (cameFromViewer): after a comic seen in the
    // gallery, the phone's comic still ends in the credits.
    [Fact]
    public void AfterAVisitToTheGalleryThePhonesComicStillEndsInTheCredits()
    {
        ReachCity(() =>
        {
            PlayerPrefs.SetInt("tutorialpart", 10);
            PlayerPrefs.SetInt("unlockedComics1", 1);
            PlayerPrefs.SetInt("mission_2_FINISHED ", 1);
            PlayerPrefs.SetInt("cellphone_lastNoRead_", -1);
            PlayerPrefs.SetInt("cellphone_Readed_0", 1);
            PlayerPrefs.SetString("cellphone_Conversations_", "0,");
            PlayerPrefs.SetInt("cellphone_2", 100);
        });
        Cmd("click LairButton");
        Assert.True(Reaches("scn_Lair", 1f));
        Cmd("click ComicsButton");
        Assert.True(Reaches("scn_ComicViewer", 1f));
        Cmd("wait 0.5");
        Cmd("click comic1/Button");
        Assert.True(Reaches("ch1_comic1.1", 1f));
        SkipThrough("ch1_comic1.2", "scn_ComicViewer");
        Cmd("click BackButton");
        Assert.True(Reaches("scn_Lair", 1f));
        Cmd("click CityviewButton");
        Assert.True(Reaches("scn_Cityview", 1f));

        Cmd("wait 1.5");
        Cmd("click CellphoneRing");
        Cmd("wait 1.5");
        Cmd("click SendButton");
        Assert.True(Reaches("ch1_comic1.1", 2f));
        SkipThrough("ch1_comic1.2", "scn_Credits");
        NoExceptions();
    }

    // Skips the comic page by page, each skip reaching the next scene named.
    void SkipThrough(params string[] pages)
    {
        foreach (string page in pages)
        {
            Cmd("wait 0.1");
            Cmd("click SkipComic");
            Assert.True(Reaches(page, 1f));
        }
    }

    // Leaves the city for the lair and comes back.
    void ThroughTheLair()
    {
        Cmd("click LairButton");
        Assert.True(Reaches("scn_Lair", 1f));
        Cmd("click CityviewButton");
        Assert.True(Reaches("scn_Cityview", 1f));
        Cmd("wait 1.5");
    }

    // A fight won with the debug button, and its way out.
    void WinWithTheDebugButton()
    {
        Cmd("wait 15");
        Cmd("click KillTheFuckinVatosButton(Clone)");
        Cmd("wait 8");
        Cmd("click Option_Exit");
        Cmd("wait 15");
    }

    // The story as a player who answers every call on its first ring meets it, from mission 1's last
    // two fights (picked in the main menu) to the credits.
    [Fact]
    public void AnsweringEachCallAtOnceCarriesTheStoryFromTheInformantToTheCredits()
    {
        Boot();
        Cmd("type ConfrontationList confrontation02");
        Cmd("click LoadConfrontationPopup/Go");
        WinWithTheDebugButton();
        WinWithTheDebugButton();
        Cmd("click CityviewButton");
        Cmd("wait 8");

        // The city wakes on mission 2, which the last fight unlocked; the informant's call turns the map
        // to the Old Warehouse at its hang-up.
        Cmd("click CloseLevelUp");
        Cmd("wait 1");
        Cmd("click CellphoneRing");
        Cmd("wait 2.5");
        Cmd("click SendButton");
        Cmd("wait 1.5");
        Cmd("click HangUpButton");
        Cmd("wait 5");
        Cmd("click IconComplete(Clone)");
        Assert.Equal("Old Warehouse", LabelAt("InfoConfro/ConfrontationName").text);
        Cmd("click GoButton");
        WinWithTheDebugButton();
        Assert.Equal("scn_Lair", Application.loadedLevelName);

        // The lair offer unlocks the lair and mission 2, whose fight asks for the jacket.
        Cmd("click CityviewButton");
        Cmd("wait 4");
        Cmd("click CellphoneRing");
        Cmd("wait 3");
        Cmd("click GoToLair");
        Assert.True(Reaches("scn_Lair", 1f));
        Cmd("click CityviewButton");
        Cmd("wait 8");
        Cmd("click IconObjective(Clone)");
        Assert.Equal("Jacket", LabelAt("InfoConfro/ItemNotification/ItemName").text);
        Cmd("click ItemBuyInStore");
        Assert.True(Reaches("scn_Equipment", 5f));
        foreach (string step in new[] { "TextBox/Go", "CatalogPanel/Items/CatalogItem(Clone)/ItemIcon", "SelectedPanel/UI_EquipButton",
            "TextBox/Go", "TextBox/Go", "Classes/TORSO", "CatalogPanel/Items/CatalogItem(Clone)/ItemIcon",
            "SelectedPanel/UI_EquipButton", "BackButton" })
        {
            Cmd("wait 1");
            Cmd("click " + step);
        }
        Assert.True(Reaches("scn_Lair", 3f));
        Cmd("click CityviewButton");
        Cmd("wait 8");
        Cmd("click IconObjective(Clone)");
        Cmd("click GoButton");
        WinWithTheDebugButton();

        // Mission 2's win rings the radio call; the visit after it unlocks and opens the radio.
        Assert.Equal(3, PlayerPrefs.GetInt("cellphone_lastNoRead_"));
        Assert.Equal(1, PlayerPrefs.GetInt("ACTIVE_RADIO"));
        Cmd("click CloseLegend");
        Cmd("wait 1");
        Cmd("click CloseLevelUp");
        Cmd("wait 1");
        Cmd("click CellphoneRing");
        Cmd("wait 3");
        Cmd("click HangUpButton");
        ThroughTheLair();
        Assert.Equal("Action_ViewRadio", CityviewManager.s_current.GetCurrentState);
        Cmd("send MissionDial OnPress true");
        Cmd("send MissionDial OnDrag 100,0");
        Cmd("send MissionDial OnPress false");
        Cmd("click Background");
        Cmd("wait 2");
        Assert.True(GameObject.Find("IconComplete(Clone)") != null);

        // The comic call closes the story.
        Cmd("click CellphoneRing");
        Cmd("wait 2");
        Cmd("click SendButton");
        Assert.True(Reaches("ch1_comic1.1", 2f));
        SkipThrough("ch1_comic1.2", "scn_Credits");
        NoExceptions();
    }
}
