/*
 * Finishes a username and password login. Once the logged flag is set, Update relabels NEW_GAME,
 * closes the forms and hides the overlay and spinner. It then marks the user as logged in
 * GameSettingsManager, stores settings and analytics info, and clicks the NEW_GAME button. A click
 * sets the same flag directly, and OnSuccess and OnFailure set logged or failed for Update to
 * consume.
 */
using UnityEngine;
using com.CYNORIX.User;

/// <summary>
/// Logs in with fields user info user.
/// </summary>
public class LoginButton : MonoBehaviour
{

    #region public attributes
    public GameObject buttonLoginToggler;

    public UIInput userInput;
    public UIInput passwordInput;

    public UILabel NewGameLabel;

    public UserControl.OnSuccess successFunction;
    public UserControl.OnFailure failureFunction;
    #endregion

    #region private attributes
    private bool logged = false;
    private bool failed = false;

    private ChangeUIPanel overlay;
    private TweenScale webLoading;
    private UISpriteAnimation webSprite;
    #endregion

    #region constructors

    #endregion

    #region helper methods

    void Start()
    {
        successFunction += OnSuccess;
        failureFunction += OnFailure;
        // References assigned in the Inspector are kept; the scene lookups only fill the ones left
        // empty.
        if(buttonLoginToggler == null)
            buttonLoginToggler = GameObject.Find("FormsDisabler");
        if(NewGameLabel == null)
            NewGameLabel = GameObject.Find("NEW_GAME").transform.FindChild("Label").GetComponent<UILabel>();
        if (overlay == null)
            overlay = GameObject.Find("Overlay").GetComponent<ChangeUIPanel>();
        if (webLoading == null)
        {
            webLoading = GameObject.Find("WebLoadingSprite").GetComponent<TweenScale>();
        }
        if (webSprite == null)
        {
            webSprite = GameObject.Find("WebLoadingSprite/Loading").GetComponent<UISpriteAnimation>();
            webSprite.enabled = false;
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (logged)
        {
            logged = false;
            NewGameLabel.text = "CONTINUE";
            buttonLoginToggler.SendMessage("OnClick");
            overlay.HideBackground();
            webSprite.enabled = false;
            webLoading.PlayReverse();
            GameSettingsManager.isParseUserLogged = true;
            GameSettingsManager.SetPrefbsInfo();
            GameSettingsManager.SaveAnalitycsInfo(false);
            // When the label came from the lookup in Start, its parent is the NEW_GAME object. The
            // click is sent only after the settings above are stored.
            NewGameLabel.transform.parent.SendMessage("OnClick");
        }
        if (failed)
        {
            failed = false;
            webSprite.enabled = false;
            webLoading.PlayReverse();
        }
    }


    //-----------------------------------------
    void OnClick()
    {
        logged = true;
    }
    void OnSuccess()
    {
        logged = true;
    }
    void OnFailure()
    {
        failed = true;
    }

    #endregion
}
