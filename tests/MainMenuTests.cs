// The start and the main menu's jobs through the host's scn_MainMenu: boot and save,
// new game / continue, guest play, sign-up, Facebook login, password recovery, log out, reset all,
// options and the language of the labels.
using System.IO;
using Parse;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the main menu scene through the host's command strings (type, click, send, wait) and
/// checks the results in player prefs, on-screen labels, save files and the Parse store. Most tests
/// start with Boot and call Restart to begin a second run over the same save folder, so what one
/// run stores is what the next one reads. Accounts are made either through the menu's sign-up form,
/// via SignUp, or directly with the Parse API. Each account's NVUserInfo row is read back with
/// CloudRow to see what the game uploaded.
/// </summary>
public class MainMenuTests : HostTest
{
    /// <summary>
    /// Looks up the NVUserInfo row whose userId matches and reads the task's Result straight away,
    /// so the query is expected to be finished on return. A faulted query, as when no row matches,
    /// gives null instead of throwing.
    /// </summary>
    static ParseObject CloudRow(string userId)
    {
        var find = ParseObject.GetQuery("NVUserInfo").WhereEqualTo("userId", userId).FirstAsync();
        return find.IsFaulted ? null : find.Result;
    }

    /// <summary>
    /// Fills the three sign-up fields in order, clicks the button and then advances one frame, so
    /// the sign-up has been handled before the caller asserts.
    /// </summary>
    void SignUp(string user, string password, string mail)
    {
        Cmd("type UserInput " + user);
        Cmd("type PasswordInput " + password);
        Cmd("type EmailInput " + mail);
        Cmd("click Signup_Button");
        Engine.Frame();
    }

    [Fact]
    public void BootLoadsTheGameDataAndQuitSavesItForTheNextRun()
    {
        Boot();
        Assert.Equal("English", LanguageManager.CurrentLanguage);
        // Mission data, the item catalogue and the comic info must all have been loaded by the
        // boot for these lookups to succeed.
        Assert.Equal(1, Mission.LoadMissions()[0].m_nMissionNumber);
        Assert.NotNull(CustomItem.GetItemFromId("TX_NV_Hero_Grunge_Torso"));
        Assert.True(GameSettingsManager.comicInfo.Count > 0);
        Assert.Equal("NEW GAME", LabelAt("NEW_GAME/Label").text);
        Assert.Equal("Options", LabelAt("OptionsPanel/Label").text);

        // Quitting has to write all four save files; the loop passes each file's name as the
        // failure message, so a missing one is named.
        Engine.Quit();
        foreach (string file in new[] { "PlayerPrefs.txt", "PlayerItems.txt", "PlayerWeapons.txt", "PlayerOwnedStuff.txt" })
            Assert.True(File.Exists(Path.Combine(SaveDir, file)), file);
        // The log is cleared first, so the equipped-items message asserted below can only come
        // from the second run's load.
        Log.Clear();
        Restart();
        Assert.Equal(1, PlayerPrefs.GetInt(Player.FIRST_TIME_PLAY));
        Assert.Contains("TRYING TO LOAD EQUIPPED ITEMS", Log);
        NoExceptions();
    }

    [Fact]
    public void NewGameWithoutASavePlaysAsGuestAndLoadsTheFirstConfrontation()
    {
        Boot();
        Cmd("click NEW_GAME");
        // The short wait lets the click's work run; the test then expects the guest flag saved
        // under the LocalGame key, confrontation 0 chosen and a LoadScene present.
        Cmd("wait 0.1");
        Assert.Equal("LocalGame", PlayerPrefs.GetString("LocalGame"));
        Assert.Equal(0, GameSettingsManager.CurrentConfrontation.m_nID);
        Assert.NotNull(Object.FindObjectOfType<LoadScene>());
    }

    [Fact]
    public void ContinueWithMissionOneFinishedGoesToTheLair()
    {
        Boot();
        // Prefs are set up before the statuses are written. Each ConfrontationStatus object is
        // discarded at once, so only the side effect of setting FinishCount matters.
        GameSettingsManager.SetPrefbsInfo();
        foreach (Confrontation c in Mission.LoadMissions()[0].m_lstConfrontations)
            new GameSettingsManager.ConfrontationStatus(1, c.m_nID).FinishCount = 1;
        // The restart makes the menu read the finished mission from the save, which turns the
        // button's label to CONTINUE.
        Restart();
        Assert.Equal("CONTINUE", LabelAt("NEW_GAME/Label").text);
        Cmd("click NEW_GAME");
        Cmd("wait 0.2");
        Assert.Equal("scn_Lair", Application.loadedLevelName);
    }

    [Fact]
    public void SignUpCreatesTheAccountAndItsCloudRowThenLogsIn()
    {
        Boot();
        SignUp("alice", "secret", "alice@example.com");
        Assert.Equal("alice", ParseUser.CurrentUser.Username);
        Assert.NotNull(CloudRow("alice"));
        Assert.True(GameSettingsManager.isParseUserLogged);
        Assert.Equal("CONTINUE", LabelAt("NEW_GAME/Label").text);
        // A successful sign-up also leaves the user name field empty.
        Assert.Equal("", GameObject.Find("UserInput").GetComponent<UIInput>().value);
        NoExceptions();
    }

    [Fact]
    public void SignUpRefusesEmptyFieldsATakenNameAndAMalformedAddressAndGreysABadAddress()
    {
        Boot();
        // Clicking with all three fields empty must not create a user.
        Cmd("click Signup_Button");
        Assert.Null(ParseUser.CurrentUser);

        Cmd("type UserInput bob");
        Cmd("type PasswordInput pw");
        Cmd("type EmailInput bob@nowhere");
        Cmd("wait 0.1");
        // The address typed here is expected to grey the button's frame to RGB 83,83,83 after the
        // short wait.
        Assert.Equal((Color)new Color32(83, 83, 83, 255), GameObject.Find("Signup_Button/Frame").GetComponent<UISprite>().color);

        // A user with the same name is made directly through the Parse API and then logged out.
        // The form's attempt below therefore meets a taken name with no one signed in.
        new ParseUser { Username = "bob", Password = "other", Email = "bob@example.com" }.SignUpAsync();
        ParseUser.LogOut();
        SignUp("bob", "pw", "bob2@example.com");
        Assert.Null(ParseUser.CurrentUser);
        // A free name with an address that has no at sign is also refused. The failed attempt
        // leaves the user field empty and the menu still offering a new game.
        SignUp("nadia_k", "pw", "nadia-at-nowhere");
        Assert.Null(ParseUser.CurrentUser);
        Assert.Equal("", GameObject.Find("UserInput").GetComponent<UIInput>().value);
        Assert.Equal("NEW GAME", LabelAt("NEW_GAME/Label").text);
    }

    [Fact]
    public void FacebookLoginMakesACloudRowForANewPlayerAndRestoresAReturningOne()
    {
        Boot();
        Cmd("click FacebookLogin_Button");
        Assert.NotNull(CloudRow(FB.LocalUserId));
        Assert.Equal(FB.LocalUserId, ParseUser.CurrentUser.Username);

        // The same player on a new device (a fresh save folder, the same server), the row as that login left it but at level 3.
        SaveDir = Path.Combine(Root, "device2");
        Restart();
        // Raising the row's level to 3 on the server makes the restore visible: on the fresh
        // device, only the cloud row can put 3 into the playerlevel pref.
        ParseObject row = CloudRow(FB.LocalUserId);
        row["currentLevel"] = 3;
        row.SaveAsync();
        Cmd("click FacebookLogin_Button");
        Cmd("wait 0.1");
        Assert.Equal(3, PlayerPrefs.GetInt("playerlevel"));
        Assert.NotNull(Object.FindObjectOfType<LoadScene>());
    }

    [Fact]
    public void RecoveryRequestsAResetForAKnownAddressOnly()
    {
        Boot();
        new ParseUser { Username = "carol", Password = "pw", Email = "carol@example.com" }.SignUpAsync();
        ParseUser.LogOut();
        UIInput mail = GameObject.Find("RecoverMail").GetComponent<UIInput>();

        // Three cases in turn. An incomplete address stays in the field. An address no account
        // uses is cleared, but no reset is recorded. The known address is cleared and is the only
        // one recorded.
        Cmd("type RecoverMail carol@");
        Cmd("click Recover_Button");
        Assert.Equal("carol@", mail.value);

        Cmd("type RecoverMail dave@example.com");
        Cmd("click Recover_Button");
        Assert.Equal("", mail.value);

        Cmd("type RecoverMail carol@example.com");
        Cmd("click Recover_Button");
        Assert.Equal("", mail.value);
        Assert.Equal(new[] { "carol@example.com" }, ParseStore.PasswordResetRequests);
    }

    [Fact]
    public void LogOutInALaterRunUploadsTheProgressThenSignsOut()
    {
        Boot();
        SignUp("erin", "pw", "erin@example.com");
        // The restart makes the log out happen in a later run than the sign-up. The row's level is
        // set to 0, so an upload of the local level 1 shows in the row.
        Restart();
        ParseObject row = CloudRow("erin");
        row["currentLevel"] = 0;
        row.SaveAsync();
        Cmd("click Logout_Button");
        Engine.Frame();
        Assert.Null(ParseUser.CurrentUser);
        Assert.False(GameSettingsManager.isParseUserLogged);
        Assert.Equal("NEW GAME", LabelAt("NEW_GAME/Label").text);
        // Level 1 here means the log out wrote the player's current progress before signing out.
        Assert.Equal(1, CloudRow("erin").Get<int>("currentLevel"));

        // Signed out, the game played on is no longer the account's: a pause leaves its row alone.
        int bills = CloudRow("erin").Get<int>("currentBills");
        // The gift runs on the engine loop like game code; the pause and the frame that follow
        // give any pause-time upload its chance before the row is read again.
        Engine.RunOnLoop(() => Player.GiveSoftCurrency(50));
        Engine.Pause(true);
        Engine.Frame();
        Assert.Equal(bills, CloudRow("erin").Get<int>("currentBills"));
        NoExceptions();
    }

    [Fact]
    public void ResetAllEmptiesThePrefsLogsOutAndRestoresTheStartingStore()
    {
        Boot();
        SignUp("frank", "pw", "frank@example.com");
        // Prefs are filled in first, so the reset has a LocalGame key and other saved values to
        // clear.
        GameSettingsManager.SetPrefbsInfo();
        Cmd("click ResetAll_Button");
        Assert.False(PlayerPrefs.HasKey("LocalGame"));
        Assert.Null(ParseUser.CurrentUser);
        Assert.Equal("NEW GAME", LabelAt("NEW_GAME/Label").text);
        // 999999 bills and 500 Diamonds are the starting store balances that the reset must put
        // back.
        Assert.Equal(999999, PlayerPrefs.GetInt("softcurrency"));
        Assert.Equal(500, Unibiller.GetCurrencyBalance("Diamonds"));

        // The reset game is no longer the account's: a pause leaves its row alone.
        Engine.Pause(true);
        Engine.Frame();
        // The account's row still exists after the reset and the pause; resetting does not delete
        // it.
        Assert.NotNull(CloudRow("frank"));
        NoExceptions();
    }

    [Fact]
    public void SlidersWriteTheVolumes()
    {
        Boot();
        // Each slider gets press, drag and release in that order. A leftward drag of 50 on SoundFX
        // must leave fxVolume at 0.5, and one of 30 on Music must leave ambientVolume at 0.7, both
        // checked to three decimal places.
        foreach (string line in new[] { "send SoundFX OnPress true", "send SoundFX OnDrag -50,0", "send SoundFX OnPress false",
                                        "send Music OnPress true", "send Music OnDrag -30,0", "send Music OnPress false" })
            Cmd(line);
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("fxVolume"), 3);
        Assert.Equal(0.7f, PlayerPrefs.GetFloat("ambientVolume"), 3);
        NoExceptions();
    }

    [Fact]
    public void ALabelWithAnUnknownKeyKeepsItsOwnText()
    {
        Boot();
        // The label is built with KEEP as its text, and the setter is given a key the pack does
        // not have.
        UILabel label = Scenes.Label("Title", null, "KEEP");
        label.gameObject.AddComponent<LabelLanguageSetter>().LabelID = "no_such_key";
        Engine.Frame();
        Assert.Equal("KEEP", label.text);
        // Calling SetNewText directly does replace the text, with the key itself rather than the
        // pack's NO KEY text.
        label.GetComponent<LabelLanguageSetter>().SetNewText();
        Assert.Equal("no_such_key", label.text);
    }
}
