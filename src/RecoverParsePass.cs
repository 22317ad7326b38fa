/*
 * Sends a password-reset request for a typed email address and shows a loading tween while it
 * runs. OnClick checks the address and calls UserControl.ResetPassword with the two callbacks.
 * Those callbacks only set a flag, and the next Update clears the input, stops the sprite
 * animation and plays the tween back.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using Parse;

public class RecoverParsePass : MonoBehaviour {

	public UIInput mailInput;

	TweenScale webLoading;
	UISpriteAnimation webSprite;

	bool failed = false;
	bool succeeded = false;
	
	System.Text.RegularExpressions.Regex regex;

	public UserControl.OnSuccess successFunction;
	public UserControl.OnFailure failureFunction;

	void Start () {
		regex = new Regex(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,3})+)$");

		successFunction += ResetSuccess;
		failureFunction += ResetFailure;
		
		webLoading = GameObject.Find("WebLoadingSprite").GetComponent<TweenScale>();
		webSprite = GameObject.Find("WebLoadingSprite/Loading").GetComponent<UISpriteAnimation>();
		webSprite.enabled = false;
	}
	void Update()
	{
		if(succeeded)
		{
			mailInput.value = string.Empty;
			succeeded = false;
			webSprite.enabled = false;
			webLoading.PlayReverse();
		}
		if(failed)
		{
			mailInput.value = string.Empty;
			failed = false;
			webSprite.enabled = false;
			webLoading.PlayReverse();
		}
	}
	
	void OnClick () {
		if(mailInput.value.CompareTo(System.String.Empty) != 0 && IsValidMail(mailInput.value))
		{
			webLoading.PlayForward();
			webSprite.enabled = true;
			UserControl.ResetPassword(mailInput.value, successFunction, failureFunction);
		}

	}
	

    void ResetFailure() {
        failed = true;
    }

    void ResetSuccess() {
        succeeded = true;
    }

	public bool IsValidMail(string mail)
	{
		Match match = regex.Match(mail);
	    if (match.Success)
	        return true;
	    return false;
	}
}
