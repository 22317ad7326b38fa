/*
 * Logs the player out of Parse from a button once local progress has been uploaded. OnClick works
 * only with a current Parse user and a network connection: it registers this component's callbacks
 * with GameSettingsManager, saves locally, starts the upload and shows a loading sprite. The
 * callbacks only set flags, which Update acts on in a later frame.
 */
using UnityEngine;
using Parse;

public class ParseLogout : MonoBehaviour  {
	public UILabel newGameLabel;
	private bool succeeded;
	private bool failed;
	private TweenScale webLoading;
	private UISpriteAnimation webSprite;
	/// <summary>
	/// Built in Start, then added to GameSettingsManager's waiting callbacks on each click.
	/// </summary>
	public UserControl.OnSuccess successFunction;
	public UserControl.OnFailure failureFunction;


	public GameObject FacebookLabel;


	void Start(){
		webLoading = GameObject.Find("WebLoadingSprite").GetComponent<TweenScale>();
		webSprite = GameObject.Find("WebLoadingSprite/Loading").GetComponent<UISpriteAnimation>();
		webSprite.enabled = false;
		FacebookLabel = GameObject.Find("FacebookLogin_Button");
		successFunction+=new UserControl.OnSuccess(UploadSucceeded);
		failureFunction+=new UserControl.OnFailure(UploadFailed);

	}


	void OnClick(){
		if(ParseUser.CurrentUser!=null){
			Debug.Log (" Parse user is not null");
			if(GameSettingsManager.CheckNetworkConnection()){
				GameSettingsManager.waitingSuccessCallback += successFunction;
				GameSettingsManager.waitingFailureCallback+=failureFunction;
				// The upload sends items and packs as the last local save left them, so they are saved first.
				Player.SavePlayerInfo();
				DataCombatItems.current.SaveSettings();
				GameSettingsManager.UploadInfoToParse();
				Debug.Log (" Finished uploading info to parse ");
				webLoading.PlayForward();
				webSprite.enabled = true;
			}
			else{
		}
		
		}
		else{
			Debug.Log (" Parse user is NULL");
		
		}
	}

	void Update(){
		// On success, Facebook is logged out when linked, the Parse user is logged out and its
		// stored data cleared, and the label, login button and loading sprite are restored.
		if(succeeded){
			if(ParseFacebookUtils.IsLinked(ParseUser.CurrentUser))
			{FB.Logout();
				GameSettingsManager.isFacebookLinked = false;
				GameSettingsManager.isFacebookLogged = false;
				}
			ParseUser.LogOut();
			GameSettingsManager.isParseUserLogged = false;
			GameSettingsManager.parseInfoToOverride = null;
			GameSettingsManager.userParseId = string.Empty;
			if(newGameLabel!=null){
			newGameLabel.text = "NEW GAME";
			}
			FacebookLabel.SetActive(true);
			webSprite.enabled = false;
			webLoading.PlayReverse();
			succeeded = false;
		}
		// A failed upload only hides the loading indicator, and the user stays logged in.
		if(failed){
			webSprite.enabled = false;
			webLoading.PlayReverse();
			failed = false;
		}
	}

	void UploadFailed()
	{
		failed = true;
	}
	void UploadSucceeded()
	{
		succeeded = true;
	}
}
