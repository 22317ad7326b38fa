// Saving and loading across runs of the host, and the cloud copy kept through the Parse stand-in (job 30).
using System.Diagnostics;
using System.IO;
using Parse;
using UnityEngine;
using Xunit;

/// <summary>
/// Checks that player progress survives a quit, a pause, a save-button click and a Facebook logout,
/// reset and login, by reading the files in the save folder, PlayerPrefs and the cloud row kept for
/// the Facebook user. Most tests drive the game in this process with Boot, Cmd and Engine.Run, and
/// changes that must happen inside the game run through Engine.RunOnLoop. One test starts a second
/// host as its own process on the same save folder to check that a later run loads what the first
/// one saved.
/// </summary>
public class SaveTests : LairHostTest
{
    string SavedFile(string name) { return File.ReadAllText(Path.Combine(SaveDir, name)); }

    // Another run of the host, as its own process on this save folder, fed the given commands.
    string RunHost(params string[] commands)
    {
        // Runs Host.dll from beside the test assembly, with the save folder passed through
        // GAME_DATA_PATH so the child uses this test's folder.
        var start = new ProcessStartInfo("dotnet", Path.Combine(System.AppContext.BaseDirectory, "Host.dll"))
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false
        };
        start.Environment["GAME_DATA_PATH"] = SaveDir;
        using (Process host = Process.Start(start))
        {
            // Every command is sent at once, one per line, and closing stdin ends the input after
            // the last one. Reading all output before WaitForExit keeps a full output pipe from
            // blocking the child.
            host.StandardInput.Write(string.Join("\n", commands) + "\n");
            host.StandardInput.Close();
            string output = host.StandardOutput.ReadToEnd();
            host.WaitForExit();
            return output;
        }
    }

    /// <summary>
    /// Queries afresh on each call and blocks on the result, so reads after later uploads see the
    /// current row for FB.LocalUserId.
    /// </summary>
    static ParseObject CloudRow()
    {
        return ParseObject.GetQuery("NVUserInfo").WhereEqualTo("userId", FB.LocalUserId).FirstAsync().Result;
    }

    [Fact]
    public void QuitInTheMainMenuSavesAndTheNextRunLoadsItBack()
    {
        Boot();
        CustomItem jacket = CustomItem.GetItemFromId("TX_NV_Hero_Grunge_Torso");
        Engine.RunOnLoop(() =>
        {
            Player.AddItem(jacket);
            Player.SetCurrentWeaponStoreIndex(-1);
            Player.EquipItem(jacket);
            Player.GiveSoftCurrency(250);
            Player.BuyConsumable(ConsumableBuyButton.ItemType.Health, DataCombatItems.CombatItemsType.Individual_Distraction, 0, 3);
        });
        // Read after the purchase so it includes the bought packs; the second run must keep
        // exactly this count.
        int packs = DataCombatItems.current.m_HealthPacks;
        Engine.Quit();
        Assert.Equal("TX_NV_Hero_Grunge_Torso", SavedFile("PlayerItems.txt"));

        // The second run loads the files and the counters, and its own quit saves them again unchanged.
        string run = RunHost("wait 6", "show", "quit");
        Assert.Contains("[scn_MainMenu]", run);
        Assert.DoesNotContain("Exception", run);
        Assert.Equal("TX_NV_Hero_Grunge_Torso", SavedFile("PlayerItems.txt"));
        Assert.Equal("TX_NV_Hero_Grunge_Torso", SavedFile("PlayerOwnedStuff.txt"));
        // The save folder is reset before reading prefs so the checks read stored values rather
        // than this process's in-memory ones.
        Engine.Reset(SaveDir);
        Assert.Equal(packs, PlayerPrefs.GetInt("healthpacks"));
        Assert.Equal(250, PlayerPrefs.GetInt("unibill_balance_Bills"));
        Assert.Equal(1, PlayerPrefs.GetInt("FirstTimePlay"));
    }

    [Fact]
    public void PauseAndTheSaveButtonWriteThePlayerFiles()
    {
        Boot();
        // Boot alone writes no player file; the pause that follows must create it.
        Assert.False(File.Exists(Path.Combine(SaveDir, "PlayerItems.txt")));
        Engine.Pause(true);
        Assert.True(File.Exists(Path.Combine(SaveDir, "PlayerItems.txt")));
        Assert.Equal(1, PlayerPrefs.GetInt("FirstTimePlay"));
        Engine.Pause(false);

        // PlayerInfoSaver, which no scene holds, saves on its click.
        File.Delete(Path.Combine(SaveDir, "PlayerOwnedStuff.txt"));
        Engine.RunOnLoop(() => new GameObject("SaveButton").AddComponent<PlayerInfoSaver>());
        Cmd("click SaveButton");
        Assert.True(File.Exists(Path.Combine(SaveDir, "PlayerOwnedStuff.txt")));
        NoExceptions();
    }

    [Fact]
    public void AFinishedFirstSeasonStaysFinishedThroughASave()
    {
        Engine.Reset(SaveDir);
        // Set and saved before Boot so the game starts with the flag; the pause's save must not
        // clear it.
        PlayerPrefs.SetInt("finishedFirstSeason", 1);
        PlayerPrefs.Save();
        Boot();
        Engine.Pause(true);
        Assert.Equal(1, PlayerPrefs.GetInt("finishedFirstSeason"));
        NoExceptions();
    }

    [Fact]
    public void CloudProgressComesBackAfterLogoutAndResetAll()
    {
        // A player who has won mission 1 and is past the lair tutorial logs in with Facebook.
        Engine.Reset(SaveDir);
        // Marks every confrontation of the first mission finished, which together with tutorial
        // section 5 sends the login to the lair.
        foreach (Confrontation c in Mission.LoadMissions()[0].m_lstConfrontations)
            new GameSettingsManager.ConfrontationStatus(1, c.m_nID).FinishCount = 1;
        GameSettingsManager.TutorialSection = 5;
        PlayerPrefs.Save();
        Boot();
        Cmd("click FacebookLogin_Button");
        Engine.Run(1f);
        Assert.Equal("scn_Lair", Application.loadedLevelName);
        // With the page id listed as liked, the like button records the like that is checked after
        // the restore.
        FB.TestLikedPages.Add(GameSettingsManager.NVFacebookPageId);
        Cmd("click FacebookLike_Button");
        Engine.RunOnLoop(() => Player.BuyConsumable(ConsumableBuyButton.ItemType.Health, DataCombatItems.CombatItemsType.Individual_Distraction, 0, 2));
        int packs = DataCombatItems.current.m_HealthPacks;
        // Each assignment sets the static and the pref to the same value.
        PlayerPrefs.SetInt("battlesFought", GameSettingsManager.battlesFought = 3);
        PlayerPrefs.SetInt("battlesLost", GameSettingsManager.battlesLost = 1);
        Cmd("click MainMenuButton");
        Engine.Run(1f);
        Cmd("click Logout_Button");
        // Logging out uploads the row, so its counters are checked right after.
        Engine.Run(0.5f);
        Assert.Null(ParseUser.CurrentUser);
        Assert.Equal(packs, CloudRow().Get<int>("healthpacks"));
        Assert.Equal(3, CloudRow().Get<int>("battlesFought"));
        Assert.Equal(1, CloudRow().Get<int>("battlesLost"));

        // Reset all clears local progress only; the cloud row keeps it for the next login.
        Cmd("click ResetAll_Button");
        Assert.Equal(0, Player.GetSoftCurrency());
        Assert.Equal(0, new GameSettingsManager.ConfrontationStatus(1, 0).FinishCount);

        // Logging in again restores the cloud copy: mission 1 won, so CONTINUE leads to the lair again.
        Cmd("click FacebookLogin_Button");
        Engine.Run(1f);
        Assert.Equal("scn_Lair", Application.loadedLevelName);
        Assert.Equal("12", LabelAt("CurrencyBar/Bills").text);
        Assert.Equal(1, PlayerPrefs.GetInt("likedNVPage"));
        Assert.Equal(1, new GameSettingsManager.ConfrontationStatus(1, 0).FinishCount);
        Assert.Equal(5, GameSettingsManager.TutorialSection);
        Assert.Equal(3, GameSettingsManager.battlesFought);
        Assert.Equal(1, GameSettingsManager.battlesLost);
        NoExceptions();
    }

    [Fact]
    public void AFacebookLoginRestoresANewCloudRowThatHasNoComicsYet()
    {
        // The row as CreateInitialInfo starts it for this Facebook player, before any upload.
        Boot();
        Engine.RunOnLoop(() =>
        {
            GameSettingsManager.currentUserName = FB.LocalUserId;
            GameSettingsManager.CreateInitialInfo();
        });
        // A new row starts with an empty comic list; after the login it must be filled and a scene
        // load begun.
        Assert.Equal("", CloudRow().Get<string>("unlockedComics"));
        Cmd("click FacebookLogin_Button");
        Engine.Run(1f);
        Assert.NotNull(Object.FindObjectOfType<LoadScene>());
        Assert.NotEqual("", CloudRow().Get<string>("unlockedComics"));
        NoExceptions();
    }

    [Fact]
    public void CloudInfoSetterAppliesTheCloudCopyOnlyOnceFlagged()
    {
        Boot();
        Cmd("click FacebookLogin_Button");
        Engine.Run(1f);
        Engine.RunOnLoop(() =>
        {
            Player.BuyConsumable(ConsumableBuyButton.ItemType.Stamina, DataCombatItems.CombatItemsType.Individual_Distraction, 0, 4);
            // Kept across scene loads so it keeps running during the later Engine.Run calls.
            Object.DontDestroyOnLoad(new GameObject("CloudInfoSetter").AddComponent<CloudInfoSetter>().gameObject);
        });
        int packs = DataCombatItems.current.m_StaminaPacks;
        // With the flag still false, the setter leaves the local count alone.
        Engine.Run(0.1f);
        Assert.Equal(packs, DataCombatItems.current.m_StaminaPacks);

        GameSettingsManager.bNeedsToOverrideInfo = true;
        Engine.Run(0.1f);
        Assert.False(GameSettingsManager.bNeedsToOverrideInfo);
        Assert.Equal(CloudRow().Get<int>("staminapacks"), DataCombatItems.current.m_StaminaPacks);
        // The bought packs were never uploaded, so the applied cloud value must differ from the
        // local count.
        Assert.NotEqual(packs, DataCombatItems.current.m_StaminaPacks);
        NoExceptions();
    }

    [Fact]
    public void ARestoredConversationListGoesBackUpWithTheNextUpload()
    {
        // Without it a second log out, reset all and log in loses the cellphone's conversations.
        Boot();
        Cmd("click FacebookLogin_Button");
        // Placing the value straight into the override data and applying it checks that the
        // restored list reaches both the local pref and the cloud row.
        GameSettingsManager.parseInfoToOverride["cellPhoneConversations"] = "0,1,";
        Engine.RunOnLoop(() => GameSettingsManager.OverrideInfoFromParse());
        Assert.Equal("0,1,", PlayerPrefs.GetString("cellphone_Conversations_"));
        Assert.Equal("0,1,", CloudRow().Get<string>("cellPhoneConversations"));
        NoExceptions();
    }
}
