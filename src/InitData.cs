using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Will be in charge of loading of game data and of requesting game data when the app is launched.
/// </summary>
public class InitData : MonoBehaviour 
{
	public string DefaultLanguage = "English";
	public bool UseDefaultLanguage = false;

	public bool resetStore 			= false;
	public bool resetStatsConfro 	= false;
	public bool resetParseAndPrefs  = false;

	public bool killTheVatosButton 	= false;
	public bool debugBattle			= false;
	public bool debugEnemyStats		= false;
	public bool dragAllScreen		= false;
	public static bool KillTheVatosButton;
	public static bool DebugBattle;
	public static bool DebugEnemyStats;
	public static bool DragAllScreen;

	// List that will contains the tutorial blocks.
	public List<TypeOfBlock> TypeOfTutorialBlock;

	public List<NumberOfBlock> NumberOfTutorialBlock;
	private NVStoreAssets nvAsset;

    /// <summary>
    /// Startup loading runs in Awake so the data is ready before any Start method reads it.
    /// </summary>
    public void Awake()
    {
        AudioManager.GetInstance();
		// The stamina tutorial block is added twice, so both lists gain two matching entries on
		// each Awake.
		TypeOfTutorialBlock.Add(TypeOfBlock.Stamina);
		NumberOfTutorialBlock.Add(NumberOfBlock.Stamina);
        TypeOfTutorialBlock.Add(TypeOfBlock.Stamina);
        NumberOfTutorialBlock.Add(NumberOfBlock.Stamina);

		// The device language is used unless the inspector forces DefaultLanguage.
		if(!UseDefaultLanguage)
        {
        	LanguageManager.LoadLanguage(Application.systemLanguage.ToString());		
        }else
        {
        	LanguageManager.LoadLanguage(DefaultLanguage);	
        }

		// Prefs are cleared before missions and items load, so the loads below read a blank store.
		if(resetParseAndPrefs)
		{
			PlayerPrefs.DeleteAll();
		}

		Mission.PreloadMissions();

		if(resetStatsConfro)
		{
			GameSettingsManager.ResetConfrontations.ResetStats();
			GameSettingsManager.ResetConfrontations.ResetConfrontacion();
		}

		// Inspector flags are copied into statics so other scripts can read them without a
		// reference to this component.
		KillTheVatosButton = killTheVatosButton;
		DebugBattle = debugBattle;
		DebugEnemyStats = debugEnemyStats;
		DragAllScreen = dragAllScreen;

		CustomItem.LoadAllItems();
		Stats.current.Init();
		PlayerLevelManager.LoadData();
		DataCombatItems.current.LoadSettings();

		// Items, stats, level and combat settings load here in Awake, before Start runs the player
		// and comic setup.
		AttackAndDefense.m_AttackDefense.LoadJSON();
			
	}
	// Initialize all the stuff.
	public void Start()
	{
        nvAsset = new NVStoreAssets();

		if(resetStore)
		{
			GameSettingsManager.ResetConfrontations.ResetStore();
		}

		KillTheVatosButton = killTheVatosButton;
		DebugBattle = debugBattle;
		DebugEnemyStats = debugEnemyStats;

		// With resetParseAndPrefs set, the Parse user is logged out as well as prefs being cleared
		// in Awake.
		if(resetParseAndPrefs)
		{
			Parse.ParseUser.LogOut();
		}

		Parse.ParseAnalytics.TrackAppOpenedAsync();

        // Facebook init is only started here; its completion is reported through the callback.
        FB.Init(GameSettingsManager.FacebookWasInitialized);
		GameSettingsManager.cameFromViewer = false;
		GameSettingsManager.ParseComicInfo();
		GameSettingsManager.ReadComicPrefs();

		GameSettingsManager.InitAnalytics();

		Player.Start();
        // Saved player info is loaded only when the first-time-play flag is stored as 1.
        if (PlayerPrefs.GetInt(Player.FIRST_TIME_PLAY, 0) == 1)
        {
            Player.LoadPlayerInfo();
        }

		// Both tutorial lists are handed over by reference, so later edits are shared.
		GameSettingsManager.TypeOfTutorialBlock = TypeOfTutorialBlock;
		GameSettingsManager.NumberOfTutorialBlock = NumberOfTutorialBlock;
	}

	void OnAppClosing(string message)
	{
		
	}
	
	/// <summary>
	/// Executes when the app is moved to the background or we put CPU to sleep.
	/// </summary>
	/// <param name="pauseStatus">If set to <c>true</c> pause status.</param>
	void OnApplicationPause(bool pauseStatus)
	{
		// Going to background saves analytics; coming back starts them again.
		if(pauseStatus)
		{
			GameSettingsManager.SaveAnalitycsInfo(false);
		}else
		{
			GameSettingsManager.InitAnalytics();		
		}

		if(pauseStatus)
		{
			Debug.Log("OnApplicationPause "+pauseStatus);

			// Saves player information.
			Player.SavePlayerInfo();
			
			DataCombatItems.current.SaveSettings();
		
			// The upload runs only with a network connection, and pending callbacks are cleared
			// first so none fire for it.
			if(GameSettingsManager.CheckNetworkConnection())
			{
				GameSettingsManager.waitingFailureCallback = null;
				GameSettingsManager.waitingSuccessCallback = null;
				GameSettingsManager.UploadInfoToParse();
			}

			// Schedule the local notification to user.
            StaminaManager.ScheduleLocalStaminaNotification();
		}
		
	}
	/// <summary>
	/// Does the same saving as a pause, so progress is kept whichever event the platform sends.
	/// </summary>
	void OnApplicationQuit()
	{
		GameSettingsManager.SaveAnalitycsInfo(false);
		Debug.Log("OnApplicationQuit");

		Player.SavePlayerInfo();

		DataCombatItems.current.SaveSettings();
		
		if(GameSettingsManager.CheckNetworkConnection())
		{
			GameSettingsManager.waitingFailureCallback = null;
			GameSettingsManager.waitingSuccessCallback = null;
			GameSettingsManager.UploadInfoToParse();
		}

		// Schedule the local notification to user.
       	StaminaManager.ScheduleLocalStaminaNotification();
	}

	/// <summary>
	/// Executed when the app gains or loses focus.
	/// </summary>
	/// <param name="focusStatus">If set to <c>true</c> focus status.</param>
	void OnApplicationFocus(bool focusStatus)
	{
		// Focus changes mirror the pause handling for analytics.
		if(focusStatus)
		{
			GameSettingsManager.InitAnalytics();
		}else
		{
			GameSettingsManager.SaveAnalitycsInfo(false);
		}
	}
}
