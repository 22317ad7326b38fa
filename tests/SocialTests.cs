// The Facebook like reward (job 25), friend requests (job 26), analytics and ads (job 31) and the
// challenges (job 27), through the lair and the game's own classes.
using System.Collections.Generic;
using System.Linq;
using Parse;
using UnityEngine;
using Xunit;

/// <summary>
/// Checks the social features from the lair or the main menu against the FB test lists: the page
/// like reward, in-game friend requests, the like checker, the analytics updater and the challenge
/// list. Incoming requests are staged by adding dictionaries to FB.TestRequests, and likes by
/// adding the page id to FB.TestLikedPages. What the game sends is read back from FB.SentRequests.
/// Most tests reach the lair with ToLair and a tutorialpart of 10.
/// </summary>
public class SocialTests : LairHostTest
{
    /// <summary>
    /// Builds one incoming app request in dictionary form: ids for the request, the sender and this
    /// player, a sender name made from its id, an application id, and the message text looked up
    /// from the given key.
    /// </summary>
    static Dictionary<string, object> Request(string id, string fromId, string textKey)
    {
        return new Dictionary<string, object>
        {
            { "id", id }, { "message", LanguageManager.GetText(textKey) },
            { "from", new Dictionary<string, object> { { "id", fromId }, { "name", "Friend " + fromId } } },
            { "to", new Dictionary<string, object> { { "id", FB.LocalUserId } } },
            { "application", new Dictionary<string, object> { { "id", "1" } } }
        };
    }

    [Fact]
    public void LikeOpensThePageUntilItIsLikedThenGivesTwelveBillsOnce()
    {
        ToLair("tutorialpart", 10);
        // Before the page is liked, the click only opens the page's URL and gives no bills.
        Cmd("click FacebookLike_Button");
        Assert.Equal(new[] { GameSettingsManager.NVFacebookPageURL }, Engine.OpenedUrls);
        Assert.Equal("0", LabelAt("CurrencyBar/Bills").text);

        FB.TestLikedPages.Add(GameSettingsManager.NVFacebookPageId);
        // With the page liked, two clicks still give the 12 bills only once, store the flag in
        // prefs and switch off the button's collider.
        Cmd("click FacebookLike_Button");
        Cmd("click FacebookLike_Button");
        Engine.Run(0.5f);
        Assert.Equal("12", LabelAt("CurrencyBar/Bills").text);
        Assert.Equal(1, PlayerPrefs.GetInt("likedNVPage"));
        Assert.False(GameObject.Find("FacebookLike_Button").GetComponent<BoxCollider>().enabled);

        // The main menu reads the flag again from the save, so back in the lair there is no second reward.
        Cmd("click MainMenuButton");
        Engine.Run(1f);
        Cmd("click NEW_GAME");
        Engine.Run(1f);
        Cmd("click FacebookLike_Button");
        Assert.Equal("12", LabelAt("CurrencyBar/Bills").text);
        NoExceptions();
    }

    [Fact]
    public void FriendRequestsConnectThenAcceptAllGivesAPackEachAndDeletesThem()
    {
        ToLair("tutorialpart", 10);
        // Two requests send items and the third asks for one; after the login, all three must show
        // as entries in the ongoing view's grid.
        FB.TestRequests.Add(Request("r1", "201", "Facebook_SendHealth"));
        FB.TestRequests.Add(Request("r2", "202", "Facebook_SendPill"));
        FB.TestRequests.Add(Request("r3", "203", "Facebook_AskPill"));
        Cmd("click MyGearButton");
        Cmd("click SocialTab");
        Cmd("click Connect_Button");
        Assert.True(FB.IsLoggedIn);
        Assert.NotNull(GameObject.Find("LogInLoadingDonePopUp"));
        Cmd("click Done_Button");
        Cmd("click Ongoing_Tab");
        Assert.Equal(3, GameObject.Find("OngoingView/ScrollView/Grid").transform.childCount);
        int health = DataCombatItems.current.m_HealthPacks, stamina = DataCombatItems.current.m_StaminaPacks;
        // Accepting all adds one health and one stamina pack for the two sends and deletes every
        // request. It also answers the ask with a single stamina pill to sender 203.
        Cmd("click AcceptAll_Button");
        Engine.Run(0.5f);
        Assert.Equal(health + 1, DataCombatItems.current.m_HealthPacks);
        Assert.Equal(stamina + 1, DataCombatItems.current.m_StaminaPacks);
        Assert.Empty(FB.TestRequests);
        // The friend who asked gets a stamina pill, with the game's text.
        FB.AppRequestRecord sent = FB.SentRequests.Single();
        Assert.Equal(new[] { "203" }, sent.To);
        Assert.Equal("Here is a stamina pill for you.", sent.Message);

        Cmd("click Request_Tab");
        Cmd("click AskHealth_Button");
        Assert.Equal("Can you send me a health pack?", FB.SentRequests.Last().Message);
        NoExceptions();
    }

    [Fact]
    public void AskFriendsWithoutLoginConnectsFirstAndAFriendBoxAnswersItsRequest()
    {
        ToLair("tutorialpart", 10, "lastt_health", 10f, "oldDate", System.DateTime.Now.ToString());
        // With no login, asking friends opens the login popup instead of the packs popup.
        Cmd("click HealthTimer");
        Cmd("click AskFriends");
        Assert.Null(GameObject.Find("PacksPopup"));
        Assert.NotNull(GameObject.Find("Social/LogInPopUp"));

        FB.TestRequests.Add(Request("r4", "204", "Facebook_AskPill"));
        Cmd("click Connect_Button");
        Cmd("click Done_Button");
        // Opened from the ask button, the panel goes straight to the request for health.
        Assert.Equal("Can you send me a health pack?", FB.SentRequests.Single().Message);

        // The friend's own request waits in its box; answering it sends a stamina pill and deletes it.
        FBRequest social = Object.FindObjectOfType<FBRequest>();
        // The only box holds the waiting ask, so its button reads Send. Answering it runs on the
        // engine loop and is given a tenth of a second to finish.
        FriendBox box = social.AllFriendBoxes.Single();
        Assert.Equal("Send", box.SendOrAcceptLabel.text);
        Engine.RunOnLoop(box.OnDeleteFriendBox);
        Engine.Run(0.1f);
        Assert.Equal(new[] { "204" }, FB.SentRequests.Last().To);
        Assert.Equal("Here is a stamina pill for you.", FB.SentRequests.Last().Message);
        Assert.Empty(FB.TestRequests);
        Assert.Empty(social.AllFriendBoxes);
        NoExceptions();
    }

    [Fact]
    public void LikeCheckerMarksALikedPageSilentlyAndRemovesItself()
    {
        Boot();
        Cmd("click FacebookLogin_Button");
        FB.TestLikedPages.Add(GameSettingsManager.NVFacebookPageId);
        // The checker is added after a login with the page already liked. Within a tenth of a
        // second it sets the flag and destroys its own object.
        Engine.RunOnLoop(() => new GameObject("LikeChecker").AddComponent<FacebookLikeChecker>());
        Engine.Run(0.1f);
        Assert.True(GameSettingsManager.hasLikedNVPage);
        Assert.Null(GameObject.Find("LikeChecker"));
        NoExceptions();
    }

    [Fact]
    public void TheAnalyticsUpdaterSendsTheUserIdOnceALoginNamesTheUser()
    {
        Boot();
        // The analytics user id is sent once a user name is known, after a login.
        GAUpdater ga = null;
        // The updater is kept across scene loads and stays enabled until the login names the user;
        // two seconds after the login it has turned itself off.
        Engine.RunOnLoop(() => { ga = new GameObject("GA").AddComponent<GAUpdater>(); Object.DontDestroyOnLoad(ga.gameObject); });
        Engine.Run(0.1f);
        Assert.True(ga.enabled);
        Cmd("click FacebookLogin_Button");
        Engine.Run(2f);
        Assert.False(ga.enabled);
        NoExceptions();
    }

    [Fact]
    public void ChallengesLoadFromTheirFilesAndAreBuiltByClassName()
    {
        Boot();
        List<Challenge> all = ChallengeManager.Instance.AllChallenges;
        // The list must hold exactly these two classes in this order. Giving the first one's
        // reward adds 50 soft currency, and an unknown class name builds nothing.
        Assert.Equal(new[] { typeof(TemplateChallenge), typeof(Medic) }, all.Select(c => c.GetType()));

        Challenge template = all[0];
        template.GiveReward();
        Assert.Equal(50, Player.GetSoftCurrency());
        Assert.Null(ChallengeManager.Instance.CreateChallengeInstance("NoSuchChallenge"));
    }
}
