/*
 * Starts a Facebook sign-in and reacts to its outcome. A click shows the loading spinner and asks
 * UserControl to create a user with Facebook, and that step's success leads GetInfoSuccess to
 * fetch the user info. The static success callbacks update the NEW_GAME label and
 * GameSettingsManager. Failure only sets a static flag, which Update consumes on the next frame to
 * hide the spinner. Start must run before a click, since it fills the static delegates and the
 * scene references.
 */
using UnityEngine;
using com.CYNORIX.User;


/// <summary>
/// Facebook login button
/// </summary>
public class FacebookLoginButton : MonoBehaviour
{

    #region private attributes

    private GameObject buttonHide;
    
    //When the Facebook login is success the label in New game button will change
    public static UILabel NewGameLabel;

    /// <summary>
    /// Static so the static callbacks and other classes can reach them; Start binds them to this
    /// class's handlers.
    /// </summary>
    public static UserControl.OnSuccess successFunction;
    public static UserControl.OnFailure failureFunction;

    private TweenScale webLoading;
    private UISpriteAnimation webSprite;

    public static UserControl.OnSuccess getInfoSucces;
    public static UserControl.OnSuccess successFunctionNoParseData;

    /// <summary>
    /// Polled by Update: when true, the spinner is hidden and SignUp_Button receives OnClick. The
    /// flag is reset after one use.
    /// </summary>
    public static bool logged = false;
    public static bool failed = false;

    //Simulation on click the new button (message)
    public GameObject NewGameSimple;


    #endregion

    #region helper methods

    void Start()
    {
        buttonHide = GameObject.Find("ButtonIntroFaceToggler");
        successFunction = OnSuccess;
        failureFunction = OnFailure;
        getInfoSucces=GetInfoSuccess;
        successFunctionNoParseData = OnSuccessNoParseData;
        NewGameSimple = GameObject.Find("SignUp_Button");
        // Kept static so the static OnSuccess handlers can write the label text.
        NewGameLabel = GameObject.Find("NEW_GAME").transform.FindChild("Label").GetComponent <UILabel>();
        webLoading = GameObject.Find("WebLoadingSprite").GetComponent<TweenScale>();
        webSprite = GameObject.Find("WebLoadingSprite/Loading").GetComponent<UISpriteAnimation>();
        webSprite.enabled = false;
    }

    void OnClick()
    {
        webLoading.PlayForward();
        webSprite.enabled = true;
        UserControl.CreateNewUserWithFacebook(getInfoSucces, failureFunction);
    }

	void GetInfoSuccess()
	{
		UnityEngine.Debug.LogWarning("GetInfoSuccess");
		// The fourth argument gives UserControl a separate success path, OnSuccessNoParseData. It
		// differs from OnSuccess only in the second flag passed to OverrideInfoFromParse.
		UserControl.GetUserInfo(successFunction,failureFunction,true,successFunctionNoParseData);
	}

    static void OnSuccess()
    {
		UnityEngine.Debug.LogWarning("Facebook Login succeed");
        NewGameLabel.text = "CONTINUE";
        GameSettingsManager.OverrideInfoFromParse(true, false);
    }
    static void OnSuccessNoParseData()
    {
        UnityEngine.Debug.LogWarning("Facebook Login succeed no data on parse");
        NewGameLabel.text = "CONTINUE";
        GameSettingsManager.OverrideInfoFromParse(true,true);
    }

    static void OnFailure()
    {
		UnityEngine.Debug.LogWarning("Facebook Login failed");
        failed = true;
    }

    void Update()
    {
        if (logged)
        {
            UnityEngine.Debug.LogWarning("Logged");
            logged = false;
            webSprite.enabled = false;
            webLoading.PlayReverse();
            NewGameSimple.SendMessage("OnClick");
        }
        if (failed)
        {
            UnityEngine.Debug.LogWarning("Fail log");
            failed = false;
            webSprite.enabled = false;
            webLoading.PlayReverse();
        }
    }

    #endregion


}
