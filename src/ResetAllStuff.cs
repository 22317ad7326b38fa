/*
 * On click, erases all PlayerPrefs data, signs out of Facebook and Parse, clears the login flags
 * in GameSettingsManager, reruns InitData's startup methods and calls the ResetConfrontations
 * resets to return to a new-game state.
 */
using UnityEngine;

using Parse;

public class ResetAllStuff : MonoBehaviour
{
    public UILabel newGameLabel;
    public GameObject FacebookLabel;

	private void OnClick()
	{
		PlayerPrefs.DeleteAll();
        if(ParseUser.CurrentUser != null)
        {
            if(ParseFacebookUtils.IsLinked(ParseUser.CurrentUser))
                FB.Logout();
            
            ParseUser.LogOut();
        }
        
        GameSettingsManager.isFacebookLinked = false;
        GameSettingsManager.isFacebookLogged = false;
        GameSettingsManager.isParseUserLogged = false;
        GameSettingsManager.parseInfoToOverride = null;

        // Needs a scene object named exactly InitData; its Awake and Start are called by hand
        // here, after the wipe.
        InitData initData = GameObject.Find("InitData").GetComponent<InitData>();
        initData.Awake();
        initData.Start();

        if(newGameLabel != null)
            newGameLabel.text = "NEW GAME";

        FacebookLabel.SetActive(true);

        GameSettingsManager.ResetConfrontations.ResetStats();
        GameSettingsManager.ResetConfrontations.ResetConfrontacion();
        GameSettingsManager.ResetConfrontations.ResetStore();
	}
}
