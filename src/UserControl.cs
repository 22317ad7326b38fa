/*
 * Wraps Parse account calls and Facebook SDK calls in static methods that report back through
 * parameterless success and failure callbacks. Sign-up and login end in GetUserInfo, which finds
 * the player's NVUserInfo row, whose userId equals the current user name, and stores it in
 * GameSettingsManager. When Facebook is not yet logged in, the callbacks are parked in static
 * fields and FB.Login is called. FacebookUserLoggedIn then resumes either creation or linking,
 * chosen by waitingToCreate. Most entry points do nothing, calling neither callback, when
 * CheckNetworkConnection reports no connection.
 */
using UnityEngine;
using System.Collections.Generic;
using Parse;
using Facebook;
using Facebook.MiniJSON;
using System;

public class UserControl
{
    /// <summary>
    /// Both callbacks take no arguments, so results such as the user's info row are left in
    /// GameSettingsManager fields instead of being passed.
    /// </summary>
    public delegate void OnSuccess();
    public delegate void OnFailure();
    /// <summary>
    /// These hold the callers' callbacks while FB.Login runs. Because += combines them, two waits
    /// started before a login completes would both fire; FacebookUserLoggedIn clears them
    /// afterwards.
    /// </summary>
    public static OnSuccess waitingSuccessCallback;
    public static OnFailure waitingFailureCallback;

    /// <summary>
    /// Set before FB.Login is called: true resumes CreateNewUserWithFacebook and false resumes
    /// LinkCurrentUserToFacebook once the login returns.
    /// </summary>
    private static bool waitingToCreate;

    public static void CreateNewUser(string username, string pass, string mail, OnSuccess successFunc, OnFailure failureFunc)
    {
        if(GameSettingsManager.CheckNetworkConnection()){
            var user = new ParseUser()
            {
                Username = username,
                Password = pass,
                Email = mail
            };

            Debug.LogWarning("TRYING TO CREATE PARSE USER " + username + " " + mail);

            // The lambda runs once the sign-up task settles. A faulted sign-up, which the log here
            // reads as a taken name or email, goes to failureFunc.
            user.SignUpAsync().ContinueWith(t =>
            {
                if (!t.IsFaulted && t.IsCompleted)
                {
                    Debug.LogWarning("PARSE USER CREATED!");
                    GameSettingsManager.currentUserName = ParseUser.CurrentUser.Username;
                    Debug.LogWarning("BEFORE CREATE INITIAL!");
                    var info = GameSettingsManager.CreateInitialInfo();
                    Debug.LogWarning("Before user info");
                    // The info record has to be saved before GetUserInfo, or the query would not
                    // find the new row. If this save fails, failureFunc is called.
                    info.SaveAsync().ContinueWith(task =>
                    {
                        if(!task.IsFaulted && task.IsCompleted)
                        {
                            GetUserInfo(successFunc,failureFunc);
                        }
                        else
                        {
                            failureFunc();
                        }
                    });
                }
                else
                {
                    Debug.LogWarning("USERNAME OR MAIL ALREADY USED!");
                    failureFunc();
                }
            });
        }
    }

    public static void LoginUser(string username, string pass, OnSuccess successFunc, OnFailure failureFunc)
    {
        if(GameSettingsManager.CheckNetworkConnection()){
            Debug.LogWarning("TRYING TO LOG IN AS " + username);
            // On success the stored user name becomes the query key for GetUserInfo; a failed
            // login clears isParseUserLogged.
            ParseUser.LogInAsync(username, pass).ContinueWith(t =>
            {
                if (!t.IsFaulted && t.IsCompleted)
                {
                    //Retrieve info from this account (userId)
                    GameSettingsManager.currentUserName = ParseUser.CurrentUser.Username;
                    // The override runs once GetUserInfo's query has set parseInfoToOverride.
                    GetUserInfo(() =>
                    {
                        GameSettingsManager.OverrideInfoFromParse(false,false); //This might be a bad idea
                        successFunc();
                    },failureFunc);
                      
                }
                else
                {
                    GameSettingsManager.isParseUserLogged = false;
                    Debug.LogWarning("NO USER");
                    failureFunc();
                }

            });    
        }
    }


    public static void LinkCurrentUserToFacebook(OnSuccess successFunc, OnFailure failureFunc)
    {

        if(GameSettingsManager.CheckNetworkConnection()){
            Debug.LogWarning("Trying to link our parse user to facebook!!!!!");
            // Linking proceeds only if Facebook is available, a Parse user is signed in and that
            // user is not yet linked; otherwise nothing runs and no callback fires.
            if (GameSettingsManager.isFacebookAvailable && ParseUser.CurrentUser != null && !ParseFacebookUtils.IsLinked(ParseUser.CurrentUser))
            {
                Debug.LogWarning("NO USER TO LINK!");
                if (GameSettingsManager.isFacebookLogged)
                {
                    // On success isFacebookLinked is set and GetFriends starts before successFunc
                    // runs, so the friends data may not have arrived yet when successFunc is
                    // called.
                    ParseFacebookUtils.LinkAsync(ParseUser.CurrentUser, FB.UserId, FB.AccessToken, System.DateTime.Now).ContinueWith(t =>
                    {
                        if (!t.IsFaulted && t.IsCompleted){
                            Debug.LogWarning("YEAH THAT WENT GOOD!");
                            GameSettingsManager.isFacebookLinked = true;
                            GetFriends();
                            successFunc();
                        }
                        else
                        {
                            Debug.LogWarning("NOO THE USER CANCELLED!!!");
                            failureFunc();
                        }
                    });
                }
                else
                {
                    Debug.LogWarning("We dont have facebook auth yet!!!");
                    // The callbacks are parked for FacebookUserLoggedIn, and setting
                    // waitingToCreate to false makes it come back here to link after the login.
                    waitingSuccessCallback += successFunc;
                    waitingFailureCallback += failureFunc;
                    waitingToCreate = false;

                    FB.Login(GameSettingsManager.facebookPermissionString, FacebookUserLoggedIn);
                }
            }
        }
    }

    /// <summary>
    /// Builds a default info object locally without saving it, copies its ObjectId as it stands
    /// into userParseId and calls successFunc; failureFunc is never called.
    /// </summary>
    public static void CreateUserFromZero(OnSuccess successFunc, OnFailure failureFunc)
    {
        //Create a default NVUserInfo account and override it
        var info = GameSettingsManager.CreateInitialInfo();
        GameSettingsManager.userParseId = info.ObjectId;
        GameSettingsManager.parseInfoToOverride = info;
        successFunc();
        Debug.LogWarning("CreateUserFromZero: " + GameSettingsManager.parseInfoToOverride.ObjectId + "_ObjectId_" + info.ObjectId + "_userParseId_" + GameSettingsManager.userParseId);
    }

    public static void CreateNewUserWithFacebook(OnSuccess successFunc, OnFailure failureFunc)
    {
        if(GameSettingsManager.CheckNetworkConnection()){
            Debug.LogWarning("Trying to create a user with their facebook account!");
            if (GameSettingsManager.isFacebookAvailable)
            {
                Debug.LogWarning("isFacebookAvailable: " + GameSettingsManager.isFacebookAvailable);
                if (GameSettingsManager.isFacebookLogged)
                {
                    Debug.LogWarning("isFacebookLogged: " + GameSettingsManager.isFacebookLogged);
                    Debug.LogWarning("FB.UserId: " + FB.UserId + " System.DateTime.Now: " + System.DateTime.Now);
                    // Signs in with the Facebook credentials. On success only the user name is
                    // stored, and no info row is fetched here, unlike CreateNewUser.
                    ParseFacebookUtils.LogInAsync(FB.UserId, FB.AccessToken, System.DateTime.Now).ContinueWith(t =>
                    {
                        if (!t.IsFaulted && t.IsCompleted){
                            GameSettingsManager.currentUserName = ParseUser.CurrentUser.Username;
                            successFunc();
                        }
                        else
                        {
                            Debug.LogWarning("USER CANCELLED OR SOMETHING WENT WRONG u.u");
                            failureFunc();
                        }
                    });
                }
                else
                {
                    Debug.LogWarning("NOT LOGGED INTO FACEBOOK YET!!!!!");

                    waitingSuccessCallback += successFunc;
                    waitingFailureCallback += failureFunc;
                    // Setting this to true routes the resumed login to CreateNewUserWithFacebook,
                    // which then finds isFacebookLogged set and takes the direct path.
                    waitingToCreate = true;

                    FB.Login(GameSettingsManager.facebookPermissionString, FacebookUserLoggedIn);
                } 
            }
        }
    }

    /// <summary>
    /// Receives the FB.Login result from the two Facebook paths above. It marks Facebook as logged
    /// in and re-enters the waiting method with the parked callbacks, so that call now takes its
    /// logged-in branch; otherwise it fires the parked failure.
    /// </summary>
    public static void FacebookUserLoggedIn(FBResult result)
    {
        Debug.LogWarning("FacebookUserLoggedIn");

        if (result == null)
        {
            Debug.LogWarning("result was null");
        }
        else
        {
            Debug.LogWarning("result = " + result);
        }

        if (FB.IsLoggedIn)
        {
            Debug.LogWarning("FacebookUserLoggedIn");
            GameSettingsManager.isFacebookLogged = true;
            // Facebook account is logged, try to create a parse user with it
            if (waitingToCreate)
            {
                // An error on the login result fails the wait even though Facebook reports a
                // login.
                if (result.Error == null)
                    CreateNewUserWithFacebook(waitingSuccessCallback, waitingFailureCallback);
                else
                    waitingFailureCallback();
            }
            else
            {
                if (result.Error == null)
                    LinkCurrentUserToFacebook(waitingSuccessCallback, waitingFailureCallback);
                else
                    waitingFailureCallback();
            }
        }
        else
        {
            Debug.LogWarning("not logged ");
            if (waitingFailureCallback == null)
            {
                Debug.LogWarning("waitingFailureCallback was null");
            }
            waitingFailureCallback();
        }
        // Handed on: the next login must not run them again.
        waitingSuccessCallback = null;
        waitingFailureCallback = null;
    }

    // Failed friends requests retried since the last GetFriends.
    private static int friendsRetries;

    /// <summary>
    /// Resets the retry count and asks the Graph API for the user's id and first name plus up to
    /// 100 friends with names and ids in one call; FriendsCallback stores the result.
    /// </summary>
    public static void GetFriends()
    {
        Util.Log("GetFriends()");
        friendsRetries = 0;
        FB.API("/me?fields=id,first_name,friends.limit(100).fields(first_name,id)", HttpMethod.GET, FriendsCallback);
    }

    public static void onChallengeClicked()
    {
        Util.Log("onChallengeClicked");
        FB.AppRequest("Night vigilante send me stamina...stamina...yes....stamina!.", null, null, null, null, "Stamina...!", appRequestCallback);
    }

    static void appRequestCallback (FBResult result)
    {
        Util.Log ("appRequestCallback");
        if (result != null)
        {
            // The dialog response is parsed as a JSON object. A "cancelled" key is logged as a
            // cancel and a "request" key as a sent request; any other response is ignored.
            var responseObject = Json.Deserialize (result.Text) as Dictionary<string, object>;
            object obj = 0;
            if (responseObject.TryGetValue ("cancelled", out obj))
            {
                Util.Log ("Request cancelled");
            }
            else if (responseObject.TryGetValue ("request", out obj))
            {
                Util.Log ("Request sent");
            }
        }
    }

    private static void FriendsCallback(FBResult result)
    {
        Util.Log("APICallback");
        if (result.Error != null)
        {
            // friendsRetries is read before it is incremented, so counts 0, 1 and 2 each trigger a
            // retry. At most four requests go out before giving up, and callers are not notified.
            Util.LogError(result.Error);
            // Let's just try again, three times at most
            if (friendsRetries++ < 3)
                FB.API("/me?fields=id,first_name,friends.limit(100).fields(first_name,id)", HttpMethod.GET, FriendsCallback);
            return;
        }

        // The same response text is parsed twice, once as the profile and once for the friends
        // list; FBUsername comes from the profile's first_name.
        GameSettingsManager.FBProfile = Util.DeserializeJSONProfile(result.Text);
        GameSettingsManager.FBUsername = GameSettingsManager.FBProfile["first_name"];
        GameSettingsManager.FBFriends = Util.DeserializeJSONFriends(result.Text);

        // Each friend entry is copied into a new dictionary only for logging, and the copies are
        // not kept.
        for (int i = 0; i < GameSettingsManager.FBFriends.Count; i++)
        {
            Dictionary<string, object> dict = (Dictionary<string, object>)GameSettingsManager.FBFriends[i];
            Dictionary<string, string> friend = new Dictionary<string, string>();
            friend["id"] = (string)dict["id"];
            friend["first_name"] = (string)dict["first_name"];
            Debug.LogWarning(friend["id"] + " " + friend["first_name"]);
        }

    }

    public static void CheckNVPageLikeValue(FacebookDelegate fbDelegate)
    {
        // Does nothing unless online, with Facebook available and logged in; unlike
        // GetNVPageLikeValue it never prompts a login.
        if(GameSettingsManager.CheckNetworkConnection() && GameSettingsManager.isFacebookAvailable && GameSettingsManager.isFacebookLogged)
            FB.API("/me/likes/"+GameSettingsManager.NVFacebookPageId , HttpMethod.GET, fbDelegate);
    }

    public static void GetNVPageLikeValue(FacebookDelegate fbDelegate)
    {
        if(GameSettingsManager.CheckNetworkConnection()){
            
            Debug.LogWarning("Getting the user to like and stuff");

            if (GameSettingsManager.isFacebookAvailable && GameSettingsManager.isFacebookLogged)
                FB.API("/me/likes/"+GameSettingsManager.NVFacebookPageId , HttpMethod.GET, fbDelegate);
            else
            {
                //We need to log the user to facebook
                GameSettingsManager.waitingFacebookDelegate = fbDelegate;
                // The delegate is parked in GameSettingsManager.waitingFacebookDelegate, and login
                // completion goes to GameSettingsManager.FacebookUserLoggedInToLike, not to
                // FacebookUserLoggedIn here.
                FB.Login(GameSettingsManager.facebookPermissionString, GameSettingsManager.FacebookUserLoggedInToLike);
            }
        }
    }


    public static void ResetPassword(string email, OnSuccess successFunc, OnFailure failureFunc)
    {
        if(GameSettingsManager.CheckNetworkConnection())
        {
            // One of the two callbacks fires once the request task settles; nothing is stored
            // locally.
            ParseUser.RequestPasswordResetAsync(email).ContinueWith(t =>
                {
                    if(!t.IsFaulted && t.IsCompleted)
                        successFunc();
                    else
                        failureFunc();
                });
        }
    }

    /// <summary>
    /// Queries NVUserInfo for the first row whose userId equals currentUserName, so currentUserName
    /// must be set first. A found row sets userParseId, isParseUserLogged and parseInfoToOverride
    /// before successFunc runs. A faulted query calls failureFunc, or, when CreateSimpleUser is
    /// true, builds a default local info through CreateUserFromZero and calls
    /// successFuncNoParseData instead.
    /// </summary>
    public static void GetUserInfo(OnSuccess successFunc, OnFailure failureFunc, bool CreateSimpleUser = false, OnSuccess successFuncNoParseData = null)
    {
        Debug.LogWarning("Get the nvuserinfo id for this user!");

        Debug.LogWarning("USER_ID: userId currentUserName: " + GameSettingsManager.currentUserName);

        ParseQuery<ParseObject> query = ParseObject.GetQuery("NVUserInfo")
            .WhereEqualTo("userId", GameSettingsManager.currentUserName);

        if(query == null)
        {
            Debug.Log("NO QUERY");
            failureFunc();
        }

        query.FirstAsync().ContinueWith(r =>
            {
                Debug.LogWarning("ENTER TO R");
                if(r == null)
                    Debug.Log("NULL R");

                Debug.LogWarning("IsFaulted: " + r.IsFaulted);
                Debug.LogWarning("IsCompleted: " + r.IsCompleted);
                Debug.LogWarning("IsCanceled: " + r.IsCanceled);

                if(r.IsFaulted)
                {
                    Debug.LogWarning("RESULT FAULTED!!!!!" + CreateSimpleUser);
                    // With CreateSimpleUser true, successFuncNoParseData must be non-null because
                    // CreateUserFromZero invokes it directly, and it defaults to null.
                    if(CreateSimpleUser)
                        CreateUserFromZero(successFuncNoParseData, failureFunc);
                    else
                        failureFunc();
                }
                else if(r.IsCompleted)
                {
                    Debug.LogWarning("check result IsCompleted");
                    ParseObject theResult = r.Result;
                
                    Debug.LogWarning("RESULT AND STUFF " + theResult.ToString() + "   " + theResult.ObjectId);

                    GameSettingsManager.userParseId = theResult.ObjectId;
                    Debug.LogWarning("Got the object id so we will use it, parse user is in the house!!");
                    GameSettingsManager.isParseUserLogged = true;
                    // parseInfoToOverride holds the fetched row, and callers such as LoginUser
                    // then call GameSettingsManager.OverrideInfoFromParse.
                    GameSettingsManager.parseInfoToOverride = theResult;
                    successFunc();
                    Debug.LogWarning("PARSE LOGGED IS TRUE!");
                }
            });
    }
}
