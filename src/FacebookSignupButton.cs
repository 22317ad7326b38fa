/*
 * Drives a username, password and email sign-up form. Every frame it greys or lights the button
 * frame, depending on whether all fields are filled and the email matches a regex. A click with
 * all fields filled shows the loading spinner and asks UserControl to create the user. The success
 * and failure handlers only set flags. Update then acts on them: it clears the fields and hides
 * the spinner, and on success it also relabels NEW_GAME, toggles the forms button and hides the
 * overlay.
 */
using UnityEngine;
using com.CYNORIX.User;

/// <summary>
/// Logs in user with new facebook account.
/// </summary>
public class FacebookSignupButton : MonoBehaviour {

    #region public attributes

    public UserControl.OnSuccess successFunction;
    public UserControl.OnFailure failureFunction;
    public UserControl.OnSuccess successFunctionCheck;
    public UserControl.OnFailure failureFunctionCheck;

    public GameObject buttonToggle;
    public UIInput userInput;
    public UIInput passwordInput;
    public UIInput emailInput;
    public UILabel NewGameLabel;
	public GameObject form;

    #endregion

    #region private attributes

    private UISprite frame;
    private Color32 enabledColor;
    private Color32 disabledColor;

    private System.Text.RegularExpressions.Regex regex;

    private bool logged=false;
    private bool failed=false;

    private ChangeUIPanel overlay;
    private TweenScale webLoading;
    private UISpriteAnimation webSprite;

    #endregion

    #region helper methods
    
	// Use this for initialization
	void Start () {
        regex = new System.Text.RegularExpressions.Regex(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,3})+)$");
        frame = this.GetComponentInChildren<UISprite>();
        enabledColor = Color.white;
        disabledColor = new Color32(83, 83, 83,255);
        frame.color = disabledColor;
        successFunction += SignUpSuccess;
        failureFunction += SignUpFailed;

        successFunction += SignUpSuccess;
        failureFunction += SignUpFailed;

        buttonToggle = GameObject.Find("ButtonIntroFaceToggler");
        NewGameLabel = GameObject.Find("NEW_GAME").transform.FindChild("Label").GetComponent<UILabel>();
        overlay = GameObject.Find("Overlay").GetComponent <ChangeUIPanel>();
        webLoading = GameObject.Find("WebLoadingSprite").GetComponent<TweenScale>();
        webSprite = GameObject.Find("WebLoadingSprite/Loading").GetComponent<UISpriteAnimation>();
        webSprite.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
        // Only the frame color depends on the email check; OnClick tests just that the fields are
        // non-empty.
        if (userInput.value.Length > 0 && passwordInput.value.Length > 0 && emailInput.value.Length > 0)
        {
            if (IsValidMail(emailInput.value))
            {
                frame.color = enabledColor;
            }
            else
            {
                frame.color = disabledColor;
            }
        }
        else
        {
            frame.color = disabledColor;
        }
        // The flags set by the callbacks are handled here, on a later frame, and reset so each
        // outcome is handled once.
        if (logged)
        {
            logged = false;
            userInput.value = string.Empty;
            passwordInput.value = string.Empty;
            emailInput.value = string.Empty;
            NewGameLabel.text = "CONTINUE";
            buttonToggle.SendMessage("OnClick");
            overlay.HideBackground();
            webSprite.enabled = false;
            webLoading.PlayReverse();
        }
        if (failed)
        {
            failed = false;
            userInput.value = string.Empty;
            passwordInput.value = string.Empty;
            emailInput.value = string.Empty;
            webSprite.enabled = false;
            webLoading.PlayReverse();
        }
	}

    /// <summary>
    /// With any field empty, the form's TweenPosition is played forward instead of submitting.
    /// </summary>
    void OnClick()
    {
        if (userInput.value.Length > 0 && passwordInput.value.Length > 0 && emailInput.value.Length > 0)
        {
			webLoading.PlayForward();
			webSprite.enabled = true;
			// SignUpCheckFailed is the call that sends the form data to UserControl.CreateNewUser,
			// along with this object's success and failure delegates.
			SignUpCheckFailed();
        }
        else
        {
            form.GetComponent<TweenPosition>().Play(true);
        }
    }
    void SignUpFailed()
    {
        UnityEngine.Debug.LogWarning("Sign up failed");
        failed = true;
    }

    void SignUpSuccess()
    {
        UnityEngine.Debug.LogWarning("Sign up success");
        logged = true;
    }

    void SignUpCheckFailed()
    {
        UnityEngine.Debug.LogWarning("Sign up check failed");
        UserControl.CreateNewUser(userInput.value, passwordInput.value, emailInput.value, successFunction, failureFunction);
    }

    void SignUpCheckSuccess()
    {
        UnityEngine.Debug.LogWarning("Sign up check success");
        logged = true;
    }

    public bool IsValidMail(string emailaddress)
    {
        System.Text.RegularExpressions.Match m = regex.Match(emailaddress);
        if (m.Success)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    #endregion

}
