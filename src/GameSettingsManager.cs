/*
 * Keeps the player's progress, stats, settings and counters in Unity PlayerPrefs and mirrors them
 * to one NVUserInfo object per player on the Parse backend. Most values sit behind static
 * properties. Each getter rereads PlayerPrefs and each setter writes it, and both also refresh a
 * private static mirror field. UpdateAndSaveInfo uploads those mirrors, with mission,
 * confrontation, cellphone and comic progress flattened into '&'- and '|'-separated strings.
 * OverrideInfoFromParse copies a downloaded object into the mirrors, and for a returning player
 * ActuallyOverrideInfo writes them into PlayerPrefs and parses the strings back into the status
 * classes and in-memory arrays. InitAnalytics and SaveAnalitycsInfo load and store the session
 * counters, and ApplyConfrontation turns a fought battle into experience, unlocks, rewards and
 * level-ups.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using Parse;

/// <summary>
/// All state is static, so the component instance exists only to receive Unity's pause and quit
/// messages, which save and reload that state.
/// </summary>
public class GameSettingsManager : MonoBehaviour {

    /// <summary>
    /// PlayerPrefs key for the scene that NextScene loads; it is written through LoadedLevel, so
    /// the target survives the switch to the loading scene.
    /// </summary>
    private const string NEXTLEVEL = "nextLevel";
    private const string LEVEL = "level";

    private const string AUDIO = "audio";
    private const string AUDIOFX = "audioFX";

    private const string TIME = "time_";

    /// <summary>
    /// Used as the IsFirstGame key and also as the suffix of every IsEffectParticle key.
    /// </summary>
    private const string FIRSTGAME= "firstGame";
    private const string TUTORIALPT = "tutorialpart";
    private const string UNLOCKED = "_unlocked_";
    private const string AUX = "_auxiliar";
    /// <summary>
    /// Stored values for the IsEffectParticle flag; any other stored number reads as false.
    /// </summary>
    private const int YES = 1;
    private const int NO = 0;

    /// <summary>
    /// Attribute keys; the matching properties return -1 when a key was never written, which is
    /// also the value ResetStats writes.
    /// </summary>
    private const string VITALITY = "vitality";
    private const string ENDURANCE = "endurance";
    private const string STRENGTH = "strength";
    private const string RESISTANCE = "resistance";
    private const string DEXTERITY = "dexterity";

    private const string AVSKILLPOINTS = "avskillpoints";
    private const string INTELLIGENCE = "intelligence";

    private const string SOFTCURRENCY = "softcurrency";
    private const string PLAYERLEVEL = "playerlevel";
    private const string EXP = "exp";
    private const string SKILLPTS = "skillpts";

    /// <summary>
    /// Prefix of every MissionStatus, ConfrontationStatus and IsEffectParticle key, followed
    /// directly by the mission number.
    /// </summary>
    private const string MISSION_PREFIX = "mission_";
    /// <summary>
    /// Prefix of CellphoneStatus unlock keys. Joined with "Conversations_", it also forms the key
    /// that ActiveConversation spells out as a literal, so the two spellings must stay equal.
    /// </summary>
    private const string CELLPHO_PREFIX = "cellphone_";
    private const string CONFRON_PREFIX = "confrontation_";

    private const string AMBIENT_VOLUME = "ambientVolume";
    private const string FX_VOLUME = "fxVolume";
	private const string ITEM_PREFIX = "item_";
    /// <summary>
    /// Radio mirrors sent to Parse; unlike most mirrors they change only through the setters and a
    /// download, not when CityviewRadioChapter or CityviewRadioMission is read.
    /// </summary>
    private static int currentRadioChapter;
    private static int currentRadioMission;
    
    //PLAYER HUD SCORE
    private const string HEALTHPACKS = "healthpacks";
    private const string ADRENALINEPACKS = "adrenalinepacks";
    private const string STAMINAPACKS  = "staminapacks";    
    /// <summary>
    /// Written together with OLD_DATE by SaveAnalitycsInfo; InitAnalytics parses the date only when
    /// this saved health is above zero.
    /// </summary>
    private const string LAST_HEALTH = "lastt_health";
    /// <summary>
    /// Name used for currentUserName when no Parse user is signed in.
    /// </summary>
    private const string LAST_PARSE_USER = "lastParseUser";


    //PARSE INFO---

    public const string USER_ID = "userId";
    /// <summary>
    /// PlayerPrefs key for the ObjectId of this player's NVUserInfo row; UploadInfoToParse fetches
    /// the row by it when no object is cached.
    /// </summary>
    public const string USER_PARSE_ID = "userParseId";

    private const string GEMS_SPENT = "gemsSpent";
    private const string BILLS_SPENT = "billsSpent";
    private const string CURRENT_GEMS = "currentGems";
    private const string CURRENT_BILLS = "currentBills";

    private const string MONEY_SPENT = "moneySpent";
    private const string BATTLES_FOUGHT = "battlesFought";
    /// <summary>
    /// Experience mirror. InitAnalytics loads it from CURRENT_EXPERIENCE, while the Experience
    /// property refreshes it from EXP, so it holds whichever of the two ran last.
    /// </summary>
    public static int parseExperience = 0;

    private const string CURRENT_MISSION = "currentMission";
    private const string CURRENT_CONFRONTATION = "currentConfrontation";
    private const string CURRENT_LEVEL = "currentLevel";
    private const string CURRENT_EXPERIENCE = "currentExperience";
   
    private const string HAS_LIKED_NV_PAGE = "likedNVPage";
    private const string HAS_GIVEN_RATING = "givenRating";
    private const string HAS_ANSWERED_QUESTIONARY = "answeredQuestionary";
    private const string HAS_FINISHED_FIRST_SEASON = "finishedFirstSeason";

    private const string BATTLES_WON = "battlesWon";
    private const string BATTLES_LOST = "battlesLost";

    private const string KARMA_TIME_TRAVEL = "KarmaTimeTravel";
    private static int currentTutorialSection;

    private const string INDIVIDUAL_DISTRACTION = "individualDistraction";
    private const string GROUP_DISTRACTION = "groupDistraction";
    private const string INDIVIDUAL_TOXIC = "individualToxic";
    private const string GROUP_TOXIC = "groupToxic";
    private const string INDIVIDUAL_EXPLOSIVE = "individualExplosive";
    private const string GROUP_EXPLOSIVE = "groupExplosive";


    /// <summary>
    /// Item lists go to and from Parse as JSON strings that this class never parses;
    /// ActuallyOverrideInfo hands them to Player's Override methods.
    /// </summary>
    private const string OWNED_ITEMS = "ownedItems";
    private const string EQUIPPED_ITEMS = "equippedItems";
    private const string EQUIPPED_WEAPONS = "equippedWeapons";
    private const string UNLOCK_LAIR = "UNLOCKLAIR";//Desbloquear el laboratorio
    private const string UNLOCK_RADIO = "UNLOCKRADIO";//Desbloquear la radio

    private const string ACTIVE_RADIO = "ACTIVE_RADIO";//Active Radio
    /// <summary>
    /// Unlock and radio flags kept as 0 or 1 so they can go into the Parse row as ints.
    /// </summary>
    private static int parseUnlockLair;
    private static int parseUnlockRadio;
    private static int parseActiveRadio;

    private const string BASE_HEALTH = "BaseHealth";
    private const string BASE_STAMINA = "BaseStamina";
    private const string STAMINA_MAX = "StaminaMax";

    private const string CURRENT_HEALTH = "Health";
    private const string PHYSICAL_ATTACK = "PhysicalAttack";
    private const string CURRENT_STAMINA = "Stamina";
    private const string ACCURACY = "Accuracy";
    private const string PHYSICAL_RESISTANCE = "PhysicalResistance";
    private const string PHYSICAL_DEFENSE = "PhysicalDefense";
    private const string DISARM = "Disarm";
    private const string STEALTH = "Stealth";
    private const string INTIMIDATION = "Intimidation";

    private const string CELLPHONE_CONVERSATIONS = "cellPhoneConversations";
    private const string CELLPHONE_STATUS = "cellPhoneStatus";
    private const string MISSION_STATUS = "missionStatus";
    private const string CONFRONTATION_STATUS = "confrontationStatus";

    private const string HAS_SHOWN_BALLOON_INFO = "hasShownBalloonInfo";

    private const string SHOW_WEAPON_DRAG = "weaponDrag";
    public const string UNLOCKED_COMICS = "unlockedComics";

    private const string RADIO_CHAPTER = "radio_chapter";
    private const string RADIO_MISSION = "radio_mission";

    public const float SHADER_LIGHT_VALUE = 1.1f;
    public const float SHADER_AMBIENT_VALUE = 1.2f;
    public const float SHADER_OUTLINE_VALUE = 0.2f;

    private const string NV_BUNCH_BILLS_ID = "NV_BUNCH_BILLS";
    private const string NV_CASE_BILLS_ID = "NV_CASE_BILLS_ID";
    private const string NV_CONTAINER_BILLS_ID = "NV_CONTAINER_BILLS_ID";
    private const string NV_BAG_BILLS_ID = "NV_BAG_BILLS_ID";
    private const string NV_BRIEFCASE_BILLS_ID = "NV_BRIEFCASE_BILLS_ID";
    private const string NV_SAFEBOX_BILLS_ID = "NV_SAFEBOX_BILLS_ID";
    private const string NV_BUNCH_DIAMONDS_ID = "NV_BUNCH_DIAMONDS_ID";
    private const string NV_CASE_DIAMONDS_ID = "NV_CASE_DIAMONDS_ID";
    private const string NV_CONTAINER_DIAMONDS_ID = "NV_CONTAINER_DIAMONDS_ID";
    private const string NV_BAG_DIAMONDS_ID = "NV_BAG_DIAMONDS_ID";
    private const string NV_BRIEFCASE_DIAMONDS_ID = "NV_BRIEFCASE_DIAMONDS_ID";
    private const string NV_SAFEBOX_DIAMONDS_ID = "NV_SAFEBOX_DIAMONDS_ID";

    /// <summary>
    /// Scene that LoadingScene and LoadingSceneAsinc load first, with the real target waiting in
    /// LoadedLevel.
    /// </summary>
    public const string loadingScene = "scn_empty";
    private const string OLD_DATE = "oldDate";


    /// <summary>
    /// Mirror fields from here down hold the value that the matching property last read or wrote,
    /// or that the last download delivered. UpdateAndSaveInfo uploads these fields rather than
    /// rereading PlayerPrefs.
    /// </summary>
    private static int currentSkillPoints;

    private static int currentVitality;
    private static int currentEndurance;
    private static int currentStrength;
    private static int currentIntelligence;
    private static int currentResistance;
    private static int currentDexterity;
    private static float currentBaseHealth;

    private static int currentLastExperience;


    private static float currentBaseStamina;
    private static float currentAddMaxStamina;

    private static float parseCurrentHealth;
    private static float parseCurrentStamina;

    private static float currentPhysicalAttack;
    private static float currentAccuracy;
    private static float currentPhysicalResistance;
    private static float currentPhysicalDefense;
    private static float currentDisarm;
    private static float currentStealth;
    private static float currentIntimidation;

    /// <summary>
    /// Set by InitAnalytics from whether a Parse user is signed in.
    /// </summary>
    public  static bool isParseUserLogged = false;
	public static string currentUserName = "USER_DATA";

    /// <summary>
    /// Session counters kept in memory during play; SaveAnalitycsInfo persists them to PlayerPrefs
    /// and InitAnalytics restores them.
    /// </summary>
    public static int billsSpent = 0;
    public static int gemsSpent = 0;
    public static int currentGems = 0;
    public static int currentBills = 0;
    public static float totalMoneySpent = 0;
    public static int battlesFought = 0;
    public static int battlesWon = 0;
    public static int battlesLost = 0;
    public static string currentMission = String.Empty;
    public static int currentConfrontation = 0;

    public static bool isFacebookLinked = false;
    public static bool isFacebookAvailable = false;
    public static bool isFacebookLogged = false;

    public static bool hasLikedNVPage = false;
    public static bool hasShownBalloonInfo = false;
    public static bool hasGivenRating = false;
    public static bool hasAnsweredQuestionary = false;
    public static bool hasFinishedFirstSeason = false;

    /// <summary>
    /// ObjectId of the player's Parse row. UpdateAndSaveInfo sets it from the object it uploads and
    /// SaveAnalitycsInfo persists it; an empty value means no row is known.
    /// </summary>
    public static string userParseId = String.Empty;

    public static float sessionPlayTime = 0.0f;

    public static int parsePlayerLevel = 1;
    private static int currentPlayerLastLevel = 1;

    /// <summary>
    /// Cleared only when ActuallyOverrideInfo runs to its end.
    /// </summary>
    public static bool bNeedsToOverrideInfo = false;

    public static bool cameFromViewer = false;

    /// <summary>
    /// Comma-separated conversation ids, as captured by the last ActiveConversation constructor or
    /// restored by ActuallyOverrideInfo; this string, not PlayerPrefs, is what an upload sends.
    /// </summary>
    private static string activeConversations = String.Empty;

    /// <summary>
    /// Parallel arrays: index i in each array of this group describes the same mission. They are
    /// filled outside this class, and when the id array is null every loop here skips the group.
    /// </summary>
    public static int[] missionIdArray = null;
    public static int[] missionStatusUnlockArray = null;
    public static bool[] missionStatusFinishedArray = null;

    /// <summary>
    /// Same parallel layout for cellphone messages: id, unlock percentage and read flag share an
    /// index.
    /// </summary>
    public static int[] cellPhoneIdArray = null;
    public static int[] cellPhoneUnlockArray = null;
    public static bool[] cellPhoneReadArray = null;

    /// <summary>
    /// A confrontation is identified by the pair of its id and mission number, kept at the same
    /// index; lookups here always compare both.
    /// </summary>
    public static int[] confrontationIdArray = null;
    public static int[] confrontationFinishCountArray = null;
    public static int[] confrontationUnlockArray = null;
    public static int[] confrontationMissionNumberArray = null;

    /// <summary>
    /// Maps a comic key to a boxed bool. ParseComicInfo creates it empty, and ReadComicPrefs or a
    /// download fills it.
    /// </summary>
    public static Hashtable comicUnlock;
    public static Hashtable comicInfo;
    public static int howManyComics;
    /// <summary>
    /// The downloaded or created row. While it is set, UploadInfoToParse writes straight to it
    /// without a query, and OverrideInfoFromParse reads from it.
    /// </summary>
    public static ParseObject parseInfoToOverride;

    public static string ownedStuffJSON;
    public static string equippedStuffJSON;
    public static string equippedWeaponsJSON;

    /// <summary>
    /// Combat stock counts from the last download; they are uploaded as held here and passed to
    /// DataCombatItems when a download is applied.
    /// </summary>
    public static int currentHealthPacks;
    public static int currentStaminaPacks;
    public static int currentAdrenalinePacks;
    public static int currentIndividualDistractionGrenades;
    public static int currentGroupDistractionGrenades;
    public static int currentIndividualToxicGrenades;
    public static int currentGroupToxicGrenades;
    public static int currentIndividualExplosiveGrenades;
    public static int currentGroupExplosiveGrenades;


    /// <summary>
    /// Serialized status strings held between OverrideInfoFromParse, which fills them, and
    /// ActuallyOverrideInfo, which parses them.
    /// </summary>
    private static string missionStatusToOverride;
    private static string confrontationStatusToOverride;
    private static string cellphoneStatusToOverride;
    private static string cellphoneConversationsToOverride;
    /// <summary>
    /// Flattened comic table, rebuilt by each upload and replaced by each download.
    /// </summary>
    private static string comUnlockString = String.Empty;
    /// <summary>
    /// Mirror of ShowWeaponDrag, refreshed by InitAnalytics and by the property's getter and
    /// setter.
    /// </summary>
    private static bool showWeaponDrag = false;
	
	public static bool waitingToCreate = false;

    /// <summary>
    /// One-shot waiters for an upload's outcome. UpdateAndSaveInfo clears them after a save
    /// finishes; FBLikeRequestFinished calls them without clearing.
    /// </summary>
    public static UserControl.OnSuccess waitingSuccessCallback;
    public static UserControl.OnFailure waitingFailureCallback;
    /// <summary>
    /// Passed to UserControl.GetNVPageLikeValue once a login started for the like check succeeds.
    /// </summary>
    public static Facebook.FacebookDelegate waitingFacebookDelegate;
    public static string facebookPermissionString = "email,publish_actions,user_games_activity,user_likes";
    public static string NVFacebookPageId = "YOUR_FACEBOOK_PAGE_ID";
    public static string NVFacebookPageURL = "https://www.facebook.com/ExampleGamePage";

	public static List<TypeOfBlock> TypeOfTutorialBlock;
	public static List<NumberOfBlock> NumberOfTutorialBlock;

	/// <summary>
	/// Loaded by InitAnalytics from the "LocalGame" key; PlayerPrefbsInfo treats any non-empty
	/// value as an existing local game.
	/// </summary>
	public static string LocalGame = String.Empty;
    public static bool isFirstTimeShowArrows = true;
	public static bool TutorialActive = false;

	public static bool TutorialStoreActive = false;
	public static bool TutorialStoreEquipment = false;
	public static bool TutorialStoreWeapon = false;
	public static bool TutorialStoreItem = false;
	public static bool TutorialStoreSocial= false;

	public static bool TutorialGranade = false;
	public static bool TutorialTakeCover = true;
	public static bool TutorialStealthAttack = true;


    public static bool TutorialTCBackButton = true;
    public static bool TutorialChoosePanelBackButton = false;
    public static bool TutorialSetLeveCoverButton = true;
    public static bool TutorialLeveCoverButton = false; 

    public static bool StoreHealthOpen =false;
	public static bool StoreStaminaOpen =false;

    public static UnityEngine.Texture FBUserTexture = null;
    public static string FBUsername = null;
    public static List<object> FBFriends = null;
    public static Dictionary<string, string> FBProfile = null;
    public static List<object> Scores = null;
    public static Dictionary<string, Texture> FBFriendImages = new Dictionary<string, Texture>();
    public static Texture FBFriendTexture = null;

	/// <summary>
	/// Restores health regained while the game was closed: one point per whole minute between the
	/// saved OLD_DATE and now, floored and capped at Player.GetMaxHealth. InitAnalytics calls it
	/// only when a positive health was saved.
	/// </summary>
	public static void VerifyLastTimePlayed ()
	{
        // Starts from the health stored at the last save; the time away is added to it.
        Player.CurrentHealth = PlayerPrefs.GetFloat(GameSettingsManager.LAST_HEALTH);

        string oldDate = PlayerPrefs.GetString(GameSettingsManager.OLD_DATE);
        DateTime thisDay = System.DateTime.Now;
        // OLD_DATE is written with DateTime.ToString and read with Convert.ToDateTime, both in the
        // current culture.
        DateTime oldDay = Convert.ToDateTime(oldDate);

        System.TimeSpan diferenciaEpoca;
        diferenciaEpoca = thisDay.Subtract(oldDay);

        // Truncated to whole minutes, so an absence of 2 minutes 59 seconds counts as 2.
        int minutes = (int)diferenciaEpoca.TotalMinutes;

        // Adds one point per minute: 90 minutes away adds 90. A clock set back gives a negative
        // count, and nothing is added.
        while (minutes >= 1)
        {
            minutes--;
            Player.CurrentHealth ++;
        }

        // Drops any fraction carried in the saved health: 47.6 plus 3 minutes gives 50.6, which
        // becomes 50.
        Player.CurrentHealth = Mathf.Floor(Player.CurrentHealth);

        // The cap means a long absence restores full health and no more.
        if (Player.CurrentHealth > Player.GetMaxHealth)
        {
            Player.CurrentHealth = Player.GetMaxHealth;
        }
	}

    /// <summary>
    /// Loads the session counters, flags, user name and health from PlayerPrefs and the signed-in
    /// Parse user, then refreshes the mission, confrontation and cellphone arrays from their status
    /// classes. It runs again on every resume.
    /// </summary>
    public static void InitAnalytics ()
    {

        billsSpent = PlayerPrefs.GetInt(BILLS_SPENT);
        gemsSpent = PlayerPrefs.GetInt(GEMS_SPENT);
        totalMoneySpent = PlayerPrefs.GetFloat(MONEY_SPENT);
        battlesFought = PlayerPrefs.GetInt(BATTLES_FOUGHT);
        battlesWon = PlayerPrefs.GetInt(BATTLES_WON);
        battlesLost = PlayerPrefs.GetInt(BATTLES_LOST);

        currentMission = PlayerPrefs.GetString(CURRENT_MISSION);
        currentConfrontation = PlayerPrefs.GetInt(CURRENT_CONFRONTATION);

        userParseId = PlayerPrefs.GetString(USER_PARSE_ID);


        // A zero or missing saved health is treated as no earlier save, so the player starts at
        // full health and OLD_DATE is never parsed.
        if (PlayerPrefs.GetFloat(LAST_HEALTH) > 0)
        {
            VerifyLastTimePlayed();
        }
        else
        {
            Player.CurrentHealth = Player.GetMaxHealth;
        }
        // Reading ShowWeaponDrag also refreshes the mirror that the next upload sends.
        showWeaponDrag = ShowWeaponDrag;
        // Defaults to level 1 when nothing has been saved under CURRENT_LEVEL.
        parsePlayerLevel = PlayerPrefs.GetInt(CURRENT_LEVEL,1);
        parseExperience = PlayerPrefs.GetInt(CURRENT_EXPERIENCE);


        // A signed-in Parse user supplies the name. Facebook counts as linked only after
        // FacebookWasInitialized has marked the SDK available.
        if(ParseUser.CurrentUser != null)
        {
            currentUserName = ParseUser.CurrentUser.Username;
            isParseUserLogged = true;
             if (isFacebookAvailable && ParseFacebookUtils.IsLinked(ParseUser.CurrentUser))
            {
                isFacebookLinked = true;
            }
            else
            {
                isFacebookLinked = false;
            }
        }
        else
        {
            currentUserName = PlayerPrefs.GetString(GameSettingsManager.LAST_PARSE_USER);
            isParseUserLogged = false;
        }

        LocalGame = PlayerPrefs.GetString("LocalGame");


        // Flags are stored as ints, and any non-zero value reads as true.
        hasLikedNVPage = (PlayerPrefs.GetInt(HAS_LIKED_NV_PAGE) == 0) ? false : true;
        hasShownBalloonInfo = (PlayerPrefs.GetInt(HAS_SHOWN_BALLOON_INFO) == 0) ? false : true;
        hasGivenRating = (PlayerPrefs.GetInt(HAS_GIVEN_RATING) == 0) ? false : true;
        hasAnsweredQuestionary = (PlayerPrefs.GetInt(HAS_ANSWERED_QUESTIONARY) == 0) ? false : true;
        hasFinishedFirstSeason = (PlayerPrefs.GetInt(HAS_FINISHED_FIRST_SEASON) == 0) ? false : true;

		// Each value array must already exist with at least as many elements as its id array, or
		// the indexed writes throw.
		if (missionIdArray != null)
		{
			for(int i = 0; i < missionIdArray.Length; i++)
			{
                MissionStatus mStatus = new MissionStatus(missionIdArray[i]);
                missionStatusUnlockArray[i] = mStatus.UnlockPorcentage;
                missionStatusFinishedArray[i] = mStatus.IsFinished;
			}
		}

		if (confrontationIdArray != null)
		{
			for(int i = 0; i < confrontationIdArray.Length; i++)
			{                
                // The constructor takes the mission number first, then the confrontation id.
                ConfrontationStatus cStatus = new ConfrontationStatus(confrontationMissionNumberArray[i], confrontationIdArray[i]);
                confrontationUnlockArray[i] = cStatus.UnlockPorcentage;
                confrontationFinishCountArray[i] = cStatus.FinishCount;
			}
		}

		if (cellPhoneIdArray != null)
		{
			for(int i = 0; i < cellPhoneIdArray.Length; i++)
			{
                CellphoneStatus cellStatus = new CellphoneStatus(cellPhoneIdArray[i]);
                cellPhoneUnlockArray[i] = cellStatus.UnlockPorcentage;
                cellPhoneReadArray[i] = cellStatus.IsReaded;
			}
		}
	}


    /// <summary>
    /// Saving on quit persists the counters and health and starts an upload, which may not finish
    /// before the process ends.
    /// </summary>
    void OnApplicationQuit()
    {
        SaveAnalitycsInfo();
        Debug.LogError(Player.CurrentHealth + " current health on quit");
    }

    /// <summary>
    /// Pausing saves state together with the current time. Resuming reloads everything, and through
    /// VerifyLastTimePlayed this adds the health regained while paused.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            SaveAnalitycsInfo();
            Debug.LogError(Player.CurrentHealth + " current health pause");
        }
        else
        {
            InitAnalytics();
            Debug.LogError(Player.CurrentHealth + " current health loaded");
        }
    }


    /// <summary>
    /// Writes the counters, flags, Player.CurrentHealth and the current time to PlayerPrefs, then
    /// starts an upload through SaveInfoToParse. The upload is asynchronous, so this returns before
    /// the cloud save finishes. A true buttonForClick also sets FacebookLoginButton.logged.
    /// </summary>
    public static void SaveAnalitycsInfo(bool buttonForClick = false)
    {
        GA_Queue.ForceSubmit();

        PlayerPrefs.SetString(LAST_PARSE_USER, currentUserName);
		PlayerPrefs.SetString(USER_PARSE_ID, userParseId);

        PlayerPrefs.SetInt(GEMS_SPENT, gemsSpent);
        PlayerPrefs.SetInt(BILLS_SPENT, billsSpent);
        PlayerPrefs.SetFloat(MONEY_SPENT, totalMoneySpent);
        PlayerPrefs.SetInt(BATTLES_FOUGHT, battlesFought);
        PlayerPrefs.SetInt(BATTLES_LOST, battlesLost);
        PlayerPrefs.SetInt(BATTLES_WON, battlesWon);
        PlayerPrefs.SetInt(CURRENT_LEVEL, parsePlayerLevel);
        PlayerPrefs.SetInt(CURRENT_EXPERIENCE, parseExperience);
		PlayerPrefs.SetString(CURRENT_MISSION, currentMission);
        PlayerPrefs.SetInt(CURRENT_CONFRONTATION, currentConfrontation);

        PlayerPrefs.SetInt(HAS_LIKED_NV_PAGE, (hasLikedNVPage) ? 1 : 0);
        PlayerPrefs.SetInt(HAS_SHOWN_BALLOON_INFO, (hasShownBalloonInfo) ? 1 : 0);
        PlayerPrefs.SetInt(HAS_GIVEN_RATING, (hasGivenRating) ? 1 : 0);
        PlayerPrefs.SetInt(HAS_ANSWERED_QUESTIONARY, (hasAnsweredQuestionary) ? 1 : 0);
        PlayerPrefs.SetInt(HAS_FINISHED_FIRST_SEASON, (hasFinishedFirstSeason) ? 1 : 0);

        // LAST_HEALTH and OLD_DATE are written in the same call, so a later InitAnalytics that
        // finds a positive health also finds a date to parse.
        PlayerPrefs.SetFloat(LAST_HEALTH, Player.CurrentHealth);

        PlayerPrefs.SetString(OLD_DATE, System.DateTime.Now.ToString());

        SaveInfoToParse();


        if (buttonForClick)
        {
            FacebookLoginButton.logged = true;
        }
    }

    /// <summary>
    /// Chooses the row to upload to. A cached parseInfoToOverride is used directly; failing that,
    /// the row is fetched by userParseId and then uploaded. With neither, it only logs.
    /// </summary>
    public static void UploadInfoToParse()
    {
        Debug.LogWarning("Parse upload!!!!!   "+userParseId);
        // A row cached from a download or from CreateInitialInfo needs no network query before the
        // upload.
        if (parseInfoToOverride != null)
        {
            Debug.LogWarning("Parse upload parseinfo is ok");
            UpdateAndSaveInfo(parseInfoToOverride);
        }
		else if(userParseId != null && userParseId.CompareTo(String.Empty) != 0)
        {
            // Fetches the row by its remembered ObjectId; the upload happens in the continuation
            // once the fetch completes.
            var query = ParseObject.GetQuery ("NVUserInfo");
            query.GetAsync (userParseId)
                 .ContinueWith (t =>
                 {
                     // On a failed fetch only the failure callback runs, and unlike after a save
                     // it is not cleared here.
                     if (!t.IsFaulted && t.IsCompleted)
                     {
                         ParseObject userInfo = t.Result;
                         UpdateAndSaveInfo(userInfo);
                     }
                     else
                     {
                         if (waitingFailureCallback != null)
                         {
                             waitingFailureCallback();
                         }
                     }
                 });
        }
        else
        {
            // With no cached object and no id, nothing is uploaded and neither waiting callback is
            // called.
            Debug.LogWarning(" No existe userParseID ");
        }
    }

    /// <summary>
    /// Builds a new NVUserInfo row with a starting value for every field that OverrideInfoFromParse
    /// reads, so later Get calls on it find each key. The name and the five social flags come from
    /// memory; everything else is zero, empty or level 1. SaveAsync is started but not awaited, so
    /// the caller can receive the object before the save completes.
    /// </summary>
    public static ParseObject CreateInitialInfo()
    {
        var userInfo = new ParseObject("NVUserInfo");
        Debug.LogWarning("INITIAL OBJECT ID " + userInfo.ObjectId);
        userInfo[USER_ID] = currentUserName;

        userInfo[GEMS_SPENT] = 0;
        userInfo[BILLS_SPENT] = 0;
        userInfo[CURRENT_GEMS] = 0;
        userInfo[CURRENT_BILLS] = 0;

        userInfo[MONEY_SPENT] = 0;
        userInfo[BATTLES_FOUGHT] = 0;
        userInfo[BATTLES_LOST] = 0;
        userInfo[BATTLES_WON] = 0;
        userInfo[CURRENT_LEVEL] = 1;
        userInfo[CURRENT_EXPERIENCE] = 0;
        userInfo[CURRENT_MISSION] = String.Empty;
        userInfo[CURRENT_CONFRONTATION] = 0;

        userInfo[RADIO_CHAPTER] = 0;
        userInfo[RADIO_MISSION] = 0;

        userInfo[TUTORIALPT] = 0;
        userInfo[UNLOCK_LAIR] = 0;
        userInfo[UNLOCK_RADIO] = 0;
        userInfo[ACTIVE_RADIO] = 0;

        userInfo[AVSKILLPOINTS] = 0;
        userInfo[VITALITY] = 0;
        userInfo[ENDURANCE] = 0;
        userInfo[STRENGTH] = 0;
        userInfo[INTELLIGENCE] = 0;
        userInfo[RESISTANCE] = 0;
        userInfo[DEXTERITY] = 0;

        userInfo[BASE_HEALTH] = 0f;
        userInfo["last_exp"] = 0;
        userInfo[BASE_STAMINA] = 0f;
        userInfo[STAMINA_MAX] = 0f;

        userInfo[CURRENT_HEALTH] = 0f;
        userInfo[CURRENT_STAMINA] = 0f;

        userInfo[PHYSICAL_ATTACK] = 0f;
        userInfo[ACCURACY] = 0f;
        userInfo[PHYSICAL_RESISTANCE] = 0f;
        userInfo[PHYSICAL_DEFENSE] = 0f;
        userInfo[DISARM] = 0f;
        userInfo[STEALTH] = 0f;
        userInfo[INTIMIDATION] = 0f;
        userInfo["playerlevelLast"] = 1;

        userInfo[CELLPHONE_CONVERSATIONS] = String.Empty;
        userInfo[CELLPHONE_STATUS] = String.Empty;
        userInfo[MISSION_STATUS] = String.Empty;
        userInfo[CONFRONTATION_STATUS] = String.Empty;
        userInfo[UNLOCKED_COMICS] = String.Empty;

        userInfo[HAS_LIKED_NV_PAGE] = (hasLikedNVPage) ? 1 : 0;
        userInfo[HAS_SHOWN_BALLOON_INFO] = (hasShownBalloonInfo) ? 1 : 0;
        userInfo[HAS_GIVEN_RATING] = (hasGivenRating) ? 1 : 0;
        userInfo[HAS_ANSWERED_QUESTIONARY] = (hasAnsweredQuestionary) ? 1 : 0;
        userInfo[HAS_FINISHED_FIRST_SEASON] = (hasFinishedFirstSeason) ? 1 : 0;

        // Starts at 1, matching the default of the ShowWeaponDrag getter.
        userInfo[SHOW_WEAPON_DRAG] = 1;

        userInfo[OWNED_ITEMS] = String.Empty;
        userInfo[EQUIPPED_ITEMS] = String.Empty;
        userInfo[EQUIPPED_WEAPONS] = String.Empty;

        userInfo[HEALTHPACKS] = 0;
        userInfo[STAMINAPACKS] = 0;
        userInfo[ADRENALINEPACKS] = 0;

        userInfo[INDIVIDUAL_DISTRACTION] = 0;
        userInfo[GROUP_DISTRACTION] = 0;
        userInfo[INDIVIDUAL_TOXIC] = 0;
        userInfo[GROUP_TOXIC] = 0;
        userInfo[INDIVIDUAL_EXPLOSIVE] = 0;
        userInfo[GROUP_EXPLOSIVE] = 0;


        userInfo.SaveAsync();

        return userInfo;
    }

    /// <summary>
    /// True once InitAnalytics has loaded a non-empty "LocalGame" value. SetPrefbsInfo writes that
    /// key but does not update LocalGame, so the result changes only after the next InitAnalytics.
    /// </summary>
    public static bool PlayerPrefbsInfo()
    {
        if (LocalGame != String.Empty)
        {
            return true;
        }
        return false;
    }

    public static void SetPrefbsInfo()
    {
        PlayerPrefs.SetString("LocalGame", "LocalGame");
    }


    /// <summary>
    /// Reflects only whether some network type is available; it does not check that any server
    /// answers.
    /// </summary>
    public static bool CheckNetworkConnection()
    {
        bool connection = false;
        connection = Application.internetReachability != NetworkReachability.NotReachable ? true : false;
        return connection;
    }

    /// <summary>
    /// Copies every counter and mirror into the given row, flattens the status arrays and comic
    /// table into strings, then starts SaveAsync and reports the result through the waiting
    /// callbacks. Values come from the mirror fields, so each one is current as of the last
    /// property get or set, InitAnalytics run or download.
    /// </summary>
    public static void UpdateAndSaveInfo(ParseObject userInfo)
    {
        Debug.LogWarning("OBJECT ID " + userInfo.ObjectId);
        // Remembered so that later uploads can fetch this row by id; a row whose first save has
        // not finished may not have an ObjectId yet.
        userParseId = userInfo.ObjectId;
        
        // Gems are taken from Player at upload time rather than from a mirror.
        currentGems = Player.GetHardCurrency();

        userInfo[USER_ID] = currentUserName;

        userInfo[GEMS_SPENT] = gemsSpent;
        userInfo[BILLS_SPENT] = billsSpent;
        userInfo[CURRENT_GEMS] = currentGems;
        // Bills come straight from the SoftCurrency PlayerPrefs value.
        userInfo[CURRENT_BILLS] = SoftCurrency;


        userInfo[MONEY_SPENT] = totalMoneySpent;
        userInfo[BATTLES_FOUGHT] = battlesFought;
        userInfo[BATTLES_LOST] = battlesLost;
        userInfo[BATTLES_WON] = battlesWon;
        userInfo[CURRENT_LEVEL] = parsePlayerLevel;
        userInfo[CURRENT_EXPERIENCE] = parseExperience;
        userInfo[CURRENT_MISSION] = currentMission;
        userInfo[CURRENT_CONFRONTATION] = currentConfrontation;
        userInfo[RADIO_CHAPTER] = currentRadioChapter;
        userInfo[RADIO_MISSION] = currentRadioMission;
        userInfo[TUTORIALPT] = currentTutorialSection;
        userInfo[UNLOCK_LAIR] = parseUnlockLair;
        userInfo[UNLOCK_RADIO] = parseUnlockRadio;
        userInfo[ACTIVE_RADIO] = parseActiveRadio;
        userInfo[AVSKILLPOINTS] = currentSkillPoints;
        userInfo[VITALITY] = currentVitality;
        userInfo[ENDURANCE] = currentEndurance;
        userInfo[STRENGTH] = currentStrength;
        userInfo[INTELLIGENCE] = currentIntelligence;
        userInfo[RESISTANCE] = currentResistance;
        userInfo[DEXTERITY] = currentDexterity;
        userInfo[BASE_HEALTH] = currentBaseHealth;
        userInfo["last_exp"] = currentLastExperience;
        userInfo[BASE_STAMINA] = currentBaseStamina;
        userInfo[STAMINA_MAX] = currentAddMaxStamina;
        userInfo[CURRENT_HEALTH] = parseCurrentHealth;
        userInfo[CURRENT_STAMINA] = parseCurrentStamina;
        userInfo[PHYSICAL_ATTACK] = currentPhysicalAttack;
        userInfo[ACCURACY] = currentAccuracy;
        userInfo[PHYSICAL_RESISTANCE] = currentPhysicalResistance;
        userInfo[PHYSICAL_DEFENSE] = currentPhysicalDefense;
        userInfo[DISARM] = currentDisarm;
        userInfo[STEALTH] = currentStealth;
        userInfo[INTIMIDATION] = currentIntimidation;
        userInfo["playerlevelLast"] = currentPlayerLastLevel;

////        CELLPHONE INFO--------------------------------

        Debug.LogWarning("BEFORE CELLPHONE DATA");
        // Each message becomes "id&unlock&read|". For example, ids [3,4], unlocks [100,0] and read
        // [true,false] give "3&100&1|4&0&0|", which is trimmed to "3&100&1|4&0&0".
        string cellPhoneStatus = String.Empty;
        if (cellPhoneIdArray != null)
        {
            for (int i = 0; i < cellPhoneIdArray.Length; i++)
            {
                cellPhoneStatus += cellPhoneIdArray[i] + "&" + cellPhoneUnlockArray[i] + "&" + ((cellPhoneReadArray[i]) ? 1 : 0) + "|";
            }
            // Strips the trailing '|'. An id array of length zero yields "?", which the parser
            // skips because it has no '&'; a null id array leaves the field empty.
            if(cellPhoneStatus.Length > 0)
            {
                cellPhoneStatus = cellPhoneStatus.Remove(cellPhoneStatus.Length - 1);
            }
            else
            {
                cellPhoneStatus = "?";
            }

        }
        // Uploads the list captured by the last ActiveConversation constructor or restored by a
        // download.
        userInfo[CELLPHONE_CONVERSATIONS] = activeConversations;
        Debug.LogWarning("Cellphone Conversations " + userInfo[CELLPHONE_CONVERSATIONS]);

        userInfo[CELLPHONE_STATUS] = cellPhoneStatus; 

        Debug.LogWarning("Cellphone Status "+ userInfo[CELLPHONE_STATUS]);

/// MISSION INFO ------------------------------------
        Debug.Log("BEFORE MISSION DATA");
        string missionStatus = String.Empty;
        string confrontationStatus = String.Empty;
        // Missions use the same three-field form, "id&unlock&finished", with the finished flag
        // written as 1 or 0.
        if (missionIdArray != null)
        {
            for (int i = 0; i < missionIdArray.Length; i++)
            {
				missionStatus += missionIdArray[i] + "&" + missionStatusUnlockArray[i] + "&" + ((missionStatusFinishedArray[i]) ? 1 : 0) + "|";
            }
            if(missionStatus.Length > 0)
            {
                missionStatus = missionStatus.Remove(missionStatus.Length - 1);
            }
            else
            {
                missionStatus = "?";
            }

        }
        string putData;
        // Confrontations carry four fields, "id&unlock&finishCount&missionNumber";
        // ActuallyOverrideInfo reads them back in exactly this order.
        if (confrontationIdArray != null)
        {
            for (int i = 0; i < confrontationIdArray.Length; i++)
            {
                confrontationStatus += confrontationIdArray[i] + "&" + confrontationUnlockArray[i] + "&" + confrontationFinishCountArray[i] + "&" + confrontationMissionNumberArray[i] + "|";
            }
            if(confrontationStatus.Length > 0)
            {
                confrontationStatus = confrontationStatus.Remove(confrontationStatus.Length - 1);
            }
            else
            {
                confrontationStatus = "?";
            }
            
        }

        userInfo[MISSION_STATUS] = missionStatus;
        Debug.LogWarning("Mission Status "+userInfo[MISSION_STATUS]);
            userInfo[CONFRONTATION_STATUS] = confrontationStatus;
            Debug.LogWarning("Confrontation Status "+userInfo[CONFRONTATION_STATUS]);
        //////COMIC INFO===========
        comUnlockString = String.Empty;
        putData = String.Empty;
        // Produces "key&flag|" per comic, for example "c01&1|c02&0" after trimming. Hashtable
        // order is unspecified, which does no harm because the parser looks each comic up by its
        // key.
        IDictionaryEnumerator myEnumerator = comicUnlock.GetEnumerator();
        while (myEnumerator.MoveNext())
        {
            putData = myEnumerator.Key + "&"+( (bool)myEnumerator.Value ? 1 : 0)+"|";
            
            comUnlockString+=putData;
            
        }
        comUnlockString = comUnlockString.Remove(comUnlockString.Length-1);
        Debug.Log("Comic unlock " + comUnlockString);

        userInfo[UNLOCKED_COMICS] = comUnlockString;

        ////-------END----------
        userInfo[HAS_LIKED_NV_PAGE] = (hasLikedNVPage) ? 1 : 0;
        userInfo[HAS_SHOWN_BALLOON_INFO] = (hasShownBalloonInfo) ? 1 : 0;
        userInfo[HAS_GIVEN_RATING] = (hasGivenRating) ? 1 : 0;
        userInfo[HAS_ANSWERED_QUESTIONARY] = (hasAnsweredQuestionary) ? 1 : 0;
        userInfo[HAS_FINISHED_FIRST_SEASON] = (hasFinishedFirstSeason) ? 1 : 0;

        userInfo[SHOW_WEAPON_DRAG] = (showWeaponDrag) ? 1 : 0;

        // Item lists go up as the JSON strings currently held in these public fields.
        userInfo[OWNED_ITEMS] = ownedStuffJSON;
        userInfo[EQUIPPED_ITEMS] = equippedStuffJSON;
        userInfo[EQUIPPED_WEAPONS] = equippedWeaponsJSON;

        userInfo[HEALTHPACKS] = currentHealthPacks;
        userInfo[STAMINAPACKS] = currentStaminaPacks;
        userInfo[ADRENALINEPACKS] = currentAdrenalinePacks;

        userInfo[INDIVIDUAL_DISTRACTION] = currentIndividualDistractionGrenades;
        userInfo[GROUP_DISTRACTION] = currentGroupDistractionGrenades;
        userInfo[INDIVIDUAL_TOXIC] = currentIndividualToxicGrenades;
        userInfo[GROUP_TOXIC] = currentGroupToxicGrenades;
        userInfo[INDIVIDUAL_EXPLOSIVE] = currentIndividualExplosiveGrenades;
        userInfo[GROUP_EXPLOSIVE] = currentGroupExplosiveGrenades;

        Debug.LogWarning("IS THE PARSE OBJECT DIRTY "+userInfo.IsDirty);
        // The save's outcome goes once to whoever waits on this upload (ParseLogout).
        userInfo.SaveAsync().ContinueWith(t =>
        {
            // Copying the callbacks to locals before clearing the fields lets a callback register
            // a new waiter without this continuation erasing it.
            UserControl.OnSuccess onSuccess = waitingSuccessCallback;
            UserControl.OnFailure onFailure = waitingFailureCallback;
            waitingSuccessCallback = null;
            waitingFailureCallback = null;
            if (!t.IsFaulted && onSuccess != null) onSuccess();
            if (t.IsFaulted && onFailure != null) onFailure();
        });
        Debug.LogWarning("SAVED: " + userInfo.IsDirty);

    }

    /// <summary>
    /// Entry point used by SaveAnalitycsInfo; it adds nothing beyond UploadInfoToParse.
    /// </summary>
    public static void SaveInfoToParse()
    {
        UploadInfoToParse();
    }

    /// <summary>
    /// Loads the cached parseInfoToOverride, which must be non-null, into the counters and mirrors.
    /// Currencies apply at once: gems go to Player and bills to SoftCurrency in PlayerPrefs. For a
    /// returning player ActuallyOverrideInfo then writes the rest into PlayerPrefs. With
    /// isNewPlayer the downloaded values stay only in the mirrors. Either way SaveAnalitycsInfo
    /// follows, and its upload targets this same cached object.
    /// </summary>
    public static void OverrideInfoFromParse(bool buttonForClick = false, bool isNewPlayer = false)
    {
        ParseObject userInfo = parseInfoToOverride;

        currentUserName = userInfo.Get<string>(USER_ID);

        gemsSpent = userInfo.Get<int>(GEMS_SPENT);
        billsSpent = userInfo.Get<int>(BILLS_SPENT);
        currentGems = userInfo.Get<int>(CURRENT_GEMS);
        Player.GiveHardCurrency(currentGems);
        SoftCurrency = userInfo.Get<int>(CURRENT_BILLS);

        totalMoneySpent = userInfo.Get<int>(MONEY_SPENT);
        battlesFought = userInfo.Get<int>(BATTLES_FOUGHT);
        // A row uploaded before the lost count had its own key holds it under BATTLES_FOUGHT.
        battlesLost = userInfo.ContainsKey(BATTLES_LOST) ? userInfo.Get<int>(BATTLES_LOST) : userInfo.Get<int>(BATTLES_FOUGHT);
        battlesWon = userInfo.Get<int>(BATTLES_WON);
        parsePlayerLevel = userInfo.Get<int>(CURRENT_LEVEL);
        parseExperience = userInfo.Get<int>(CURRENT_EXPERIENCE);
        currentMission= userInfo.Get<string>(CURRENT_MISSION);
        currentConfrontation= userInfo.Get<int>(CURRENT_CONFRONTATION);

        currentRadioChapter = userInfo.Get<int>(RADIO_CHAPTER);
        currentRadioMission = userInfo.Get<int>(RADIO_MISSION);




        currentTutorialSection = userInfo.Get<int>(TUTORIALPT);
        parseUnlockLair = userInfo.Get<int>(UNLOCK_LAIR);
        parseUnlockRadio = userInfo.Get<int>(UNLOCK_RADIO);
        parseActiveRadio = userInfo.Get<int>(ACTIVE_RADIO);
        currentSkillPoints = userInfo.Get<int>(AVSKILLPOINTS);
        currentVitality = userInfo.Get<int>(VITALITY);
        currentEndurance = userInfo.Get<int>(ENDURANCE);
        currentStrength = userInfo.Get<int>(STRENGTH);
        currentIntelligence = userInfo.Get<int>(INTELLIGENCE);
        currentResistance = userInfo.Get<int>(RESISTANCE);
        currentDexterity = userInfo.Get<int>(DEXTERITY);
        currentBaseHealth = userInfo.Get<float>(BASE_HEALTH);
        currentLastExperience = userInfo.Get<int>("last_exp");
        currentBaseStamina = userInfo.Get<float>(BASE_STAMINA);
        currentAddMaxStamina = userInfo.Get<float>(STAMINA_MAX);
        parseCurrentHealth = userInfo.Get<float>(CURRENT_HEALTH);
        parseCurrentStamina = userInfo.Get<float>(CURRENT_STAMINA);
        currentPhysicalAttack = userInfo.Get<float>(PHYSICAL_ATTACK);
        currentAccuracy = userInfo.Get<float>(ACCURACY);
        currentPhysicalResistance = userInfo.Get<float>(PHYSICAL_RESISTANCE);
        currentPhysicalDefense = userInfo.Get<float>(PHYSICAL_DEFENSE);
        currentDisarm = userInfo.Get<float>(DISARM);
        currentStealth = userInfo.Get<float>(STEALTH);
        currentIntimidation = userInfo.Get<float>(INTIMIDATION);
        currentPlayerLastLevel = userInfo.Get<int>("playerlevelLast");

        // These strings stay unparsed until ActuallyOverrideInfo runs, which never happens on the
        // new-player path.
        missionStatusToOverride = userInfo.Get<string>(MISSION_STATUS);
        Debug.Log("MISSION STATUSS OVERRIDING "+missionStatusToOverride);
        confrontationStatusToOverride =  userInfo.Get<string>(CONFRONTATION_STATUS); 
        Debug.Log("CONFRONTATION STATUS OVERRIDING " + confrontationStatusToOverride);
        cellphoneStatusToOverride =  userInfo.Get<string>(CELLPHONE_STATUS);
        cellphoneConversationsToOverride =   userInfo.Get<string>(CELLPHONE_CONVERSATIONS);

        hasLikedNVPage = userInfo.Get<int>(HAS_LIKED_NV_PAGE) == 0 ? false : true;
        hasShownBalloonInfo = (userInfo.Get<int>(HAS_SHOWN_BALLOON_INFO)  == 0) ? false : true;
        hasGivenRating = (userInfo.Get<int>(HAS_GIVEN_RATING) == 0) ? false : true;
        hasAnsweredQuestionary = (userInfo.Get<int>(HAS_ANSWERED_QUESTIONARY) == 0) ? false : true;
        hasFinishedFirstSeason = (userInfo.Get<int>(HAS_FINISHED_FIRST_SEASON) == 0) ? false : true;
        showWeaponDrag = (userInfo.Get<int>(SHOW_WEAPON_DRAG) == 0) ? false : true;

        ownedStuffJSON = userInfo.Get<string>(OWNED_ITEMS);
        equippedStuffJSON = userInfo.Get<string>(EQUIPPED_ITEMS);
        equippedWeaponsJSON = userInfo.Get<string>(EQUIPPED_WEAPONS);

        currentHealthPacks = userInfo.Get<int>(HEALTHPACKS);
        currentStaminaPacks = userInfo.Get<int>(STAMINAPACKS);
        currentAdrenalinePacks = userInfo.Get<int>(ADRENALINEPACKS);

        currentIndividualDistractionGrenades = userInfo.Get<int>(INDIVIDUAL_DISTRACTION);
        currentGroupDistractionGrenades = userInfo.Get<int>(GROUP_DISTRACTION);
        currentIndividualToxicGrenades = userInfo.Get<int>(INDIVIDUAL_TOXIC);
        currentGroupToxicGrenades = userInfo.Get<int>(GROUP_TOXIC);
        currentIndividualExplosiveGrenades = userInfo.Get<int>(INDIVIDUAL_EXPLOSIVE);
        currentGroupExplosiveGrenades = userInfo.Get<int>(GROUP_EXPLOSIVE);


        currentMission = userInfo.Get<string>(CURRENT_MISSION);
        currentConfrontation = userInfo.Get<int>(CURRENT_CONFRONTATION);


        comUnlockString = userInfo.Get<string>(UNLOCKED_COMICS);
        currentRadioChapter = userInfo.Get<int>(RADIO_CHAPTER);
        currentRadioMission = userInfo.Get<int>(RADIO_MISSION); 


        currentTutorialSection = userInfo.Get<int>(TUTORIALPT);
        parseUnlockLair = userInfo.Get<int>(UNLOCK_LAIR);
        parseUnlockRadio = userInfo.Get<int>(UNLOCK_RADIO);
        parseActiveRadio = userInfo.Get<int>(ACTIVE_RADIO);

        // A new player keeps local progress, and the downloaded stats, items and statuses are not
        // applied.
        if(!isNewPlayer)
        {
            ActuallyOverrideInfo();
        }
        

        // Runs on both paths: it persists the counters and uploads the mirrors back into
        // parseInfoToOverride.
        SaveAnalitycsInfo(buttonForClick);
    }

    /// <summary>
    /// Writes the downloaded mirrors into PlayerPrefs through the properties and hands items and
    /// combat stock to Player and DataCombatItems. It then parses the status strings back into
    /// PlayerPrefs and the in-memory arrays. OverrideInfoFromParse must have run first, and
    /// comicUnlock must exist.
    /// </summary>
    public static void ActuallyOverrideInfo()
    {
        Debug.Log("OVERRIDING ");
        // Each setter writes PlayerPrefs and its own mirror, so the two stay in step after this
        // block.
        PlayerLevel = parsePlayerLevel;
        Experience = parseExperience;
        PlayerLastLevel = currentPlayerLastLevel;
        AvailableSkillPoints = currentSkillPoints;
        Vitality = currentVitality;
        Endurance = currentEndurance;
        Strength = currentStrength;
        Intelligence = currentIntelligence;
        Resistance = currentResistance;
        Dexterity = currentDexterity;
        BaseHealth = currentBaseHealth;
        LastExperience = currentLastExperience;
        BaseStamina = currentBaseStamina;
        AddMaxStamina = currentAddMaxStamina;
        CurrentHealth = parseCurrentHealth;
        CurrentStamina = parseCurrentStamina;
        PhysicalAttack = currentPhysicalAttack;
        Accuracy = currentAccuracy;
        PhysicalResistance = currentPhysicalResistance;
        PhysicalDefence = currentPhysicalDefense;
        Disarm = currentDisarm;
        Stealth = currentStealth;
        Intimidation = currentIntimidation;
        // Looks up the saved confrontation only when a mission name was downloaded; otherwise the
        // local current confrontation stays.
        if (currentMission != String.Empty) CurrentConfrontation = Mission.GetConfrontation(currentMission, currentConfrontation);
        CityviewRadioChapter = currentRadioChapter;
        CityviewRadioMission = currentRadioMission;
        TutorialSection = currentTutorialSection;

        IsUnlockLair = (parseUnlockLair == 0) ? false : true; 
        IsUnlockRadio = (parseUnlockRadio == 0) ? false : true;
        IsActiveRadio = (parseActiveRadio == 0) ? false : true;
        ShowWeaponDrag = showWeaponDrag;

        // The cloud's bills, kept in SoftCurrency by OverrideInfoFromParse, go to the balance the game reads.
        Player.GiveSoftCurrency(SoftCurrency - Player.GetSoftCurrency());
        // The downloaded JSON replaces the owned items, equipment and weapons as whole lists.
        Player.OverrideOwnedStuff(ownedStuffJSON);
        Player.OverrideEquippedStuff(equippedStuffJSON);
        Player.OverrideEquippedWeapons(equippedWeaponsJSON);

        
        // DataCombatItems.current must already exist when a download is applied.
        DataCombatItems.current.OverrideSettingsFromParse(
            currentHealthPacks,
            currentStaminaPacks,
            currentAdrenalinePacks,
            currentIndividualDistractionGrenades,
            currentGroupDistractionGrenades,
            currentIndividualToxicGrenades,
            currentGroupToxicGrenades,
            currentIndividualExplosiveGrenades,
            currentGroupExplosiveGrenades);

        Debug.Log("MISSION OVERRIDING " + missionStatusToOverride);  
        // For example, "5&100&1|6&40&0" marks mission 5 as fully unlocked and finished and mission
        // 6 as 40 unlocked. Entries with fewer than three fields, including an empty or "?"
        // string, are skipped.
        string[] missions = missionStatusToOverride.Split(new char[] {'|'});
        for(int i = 0; i < missions.Length; i++)
        {
            string[] missionStatus = missions[i].Split(new char[] {'&'});
            if(missionStatus.Length > 2)
            {
                // A non-numeric field makes Convert.ToInt32 throw, which ends the override before
                // bNeedsToOverrideInfo is cleared.
                int id = Convert.ToInt32(missionStatus[0]);
                int porcentaje = Convert.ToInt32(missionStatus[1]);
                bool finished =  Convert.ToInt32(missionStatus[2]) == 0 ? false : true;

                MissionStatus mStatus = new MissionStatus(id);
                mStatus.UnlockPorcentage = porcentaje;
                mStatus.IsFinished = finished;

                // The setters above have already written PlayerPrefs; this search mirrors the
                // values into the arrays and leaves them unchanged when the id is not listed.
                if(missionIdArray != null)
                {
                    for(int j = 0; j < missionIdArray.Length; j++)
                    {
                        if(missionIdArray[j] == id)
                        {
                            missionStatusUnlockArray[j] = porcentaje;
                            missionStatusFinishedArray[j] = finished;
                            break;
                        }
                    }
                }
            }
        }

        Debug.Log("CONFRONTATION OVERRIDING " + confrontationStatusToOverride);  
        // Needs all four fields, in the order id, unlock, finish count, mission number, as
        // UpdateAndSaveInfo writes them.
        string[] confrontations = confrontationStatusToOverride.Split(new char[] {'|'});
        for(int i = 0; i < confrontations.Length; i++)
        {
            string[] confrontationStatus = confrontations[i].Split(new char[] {'&'});
            if(confrontationStatus.Length > 3)
            {
                int id = Convert.ToInt32(confrontationStatus[0]);
                int porcentaje = Convert.ToInt32(confrontationStatus[1]);
                int finishCount = Convert.ToInt32(confrontationStatus[2]);
                int missionNumber = Convert.ToInt32(confrontationStatus[3]);

                // The constructor takes the mission number first, while the string lists the id
                // first.
                ConfrontationStatus cStatus = new ConfrontationStatus(missionNumber, id);
                cStatus.UnlockPorcentage = porcentaje;
                cStatus.FinishCount = finishCount;

                if(confrontationIdArray != null)
                {
                    for(int j = 0; j < confrontationIdArray.Length; j++)
                    {
                        // Matches on id and mission number together, the same pair that forms the
                        // PlayerPrefs key.
                        if(confrontationIdArray[j] == id && confrontationMissionNumberArray[j] == missionNumber)
                        {
                            confrontationFinishCountArray[j] = finishCount;
                            confrontationUnlockArray[j] = porcentaje;
                            break;
                        }
                    }
                }
            }
        }


        Debug.Log("CELLPHONE OVERRIDING " + cellphoneStatusToOverride);  
        // Cellphone entries use the mission layout: id, unlock percentage, then read flag as 1 or
        // 0.
        string[] cellphoneMessages = cellphoneStatusToOverride.Split(new char[] {'|'});
        for(int i = 0; i < cellphoneMessages.Length; i++)
        {
            string[] cellphoneStatus = cellphoneMessages[i].Split(new char[] {'&'});
            if(cellphoneStatus.Length > 2)
            {
                int id = Convert.ToInt32(cellphoneStatus[0]);
                int porcentaje = Convert.ToInt32(cellphoneStatus[1]);
                bool readed =  Convert.ToInt32(cellphoneStatus[2]) == 0 ? false : true;

                CellphoneStatus cellStatus = new CellphoneStatus(id);
                cellStatus.UnlockPorcentage = porcentaje;
                cellStatus.IsReaded = readed;

                if(cellPhoneIdArray != null)
                {
                    for(int j = 0; j < cellPhoneIdArray.Length; j++)
                    {
                        if(cellPhoneIdArray[j] == id)
                        {
                            cellPhoneUnlockArray[j] = porcentaje;
                            cellPhoneReadArray[j] = readed;
                            break;
                        }
                    }
                }
            }
        }


        Debug.Log("CONVERSATIONS OVERRIDING " + cellphoneConversationsToOverride);  
        // The same key ActiveConversation reads, so the next instance built sees the restored
        // list.
        PlayerPrefs.SetString(CELLPHO_PREFIX + "Conversations_", cellphoneConversationsToOverride);
        // The upload reads activeConversations, so the restored list goes back up with the next save.
        activeConversations = cellphoneConversationsToOverride;



        Debug.Log("COMIC UNLOCK OVERRIDING! "+comUnlockString);
        // Entries have the form "key&flag", for example "c01&1". An entry without '&' is skipped.
        // comicUnlock must already exist.
        string[] comics = comUnlockString.Split(new char[] { '|' });
        Debug.Log("COMIC LENGHT: " + comics.Length);
        for (int i = 0; i < comics.Length; i++)
        {
            string[] unlockComic = comics[i].Split(new char[] { '&' });
            if (unlockComic.Length > 1)
            {
            
                string keyComic = unlockComic[0];
                Debug.Log("COMIC KEY: " + keyComic);
                int unlockComicFromParse = Convert.ToInt32(unlockComic[1]);
                Debug.Log("COMIC value: " + unlockComicFromParse);
                // The indexer adds or overwrites, so a downloaded key that ParseComicInfo never
                // listed still enters the table.
                comicUnlock[keyComic] = (unlockComicFromParse == 0) ? false : true;
                Debug.Log("COMIC UNLOCK");
                // Also written per comic, under the key that ReadComicPrefs and WriteComicPrefs
                // use.
                PlayerPrefs.SetInt(UNLOCKED_COMICS + keyComic, unlockComicFromParse);
                Debug.Log("COMIC SET IN PLAYERPREFS");
            }
  
            
        }

        Debug.Log("OVERRIDING FINISHED!!! ");

        // Reached only when every parse above succeeded.
        bNeedsToOverrideInfo = false;
        Debug.Log("Experience: " + Experience);
    }


    /// <summary>
    /// Reads the comic list from the Comics/ComicInfo TextAsset: a 32-bit count, then that many key
    /// and value strings in BinaryReader's length-prefixed form. Both tables are replaced, leaving
    /// comicUnlock empty until ReadComicPrefs or a download fills it. A duplicate key in the asset
    /// makes Add throw.
    /// </summary>
    public static void ParseComicInfo()
    {
        comicInfo = new Hashtable();
        comicUnlock = new Hashtable();

        // Resources.Load returns null for a missing asset, and the next line then throws.
        TextAsset s = Resources.Load("Comics/ComicInfo") as TextAsset;
        Stream str = new MemoryStream(s.bytes); //made the textasset into a stream
        BinaryReader rdr = new BinaryReader(str); //made the stream into a readable binary system

        howManyComics = rdr.ReadInt32();
        for (int i = 0; i < howManyComics; i++)
        {

            string key = rdr.ReadString();
            string value = rdr.ReadString();
            comicInfo.Add(key, value);
        }
	}

    /// <summary>
    /// Marks the Facebook SDK as usable. Only after this can InitAnalytics or this method report a
    /// linked account; the logged flag is set but never cleared here.
    /// </summary>
    public static void FacebookWasInitialized()
    {
        isFacebookAvailable = true;
        if((ParseUser.CurrentUser != null) && ParseFacebookUtils.IsLinked(ParseUser.CurrentUser))
        {
            isFacebookLinked = true;
        }
        else
        {
            isFacebookLinked = false;
        }

        if(FB.IsLoggedIn)
        {
            isFacebookLogged = true;
        }
    }



    /// <summary>
    /// Login callback for the page-like check; it continues to the like query only when the login
    /// succeeded, and does nothing otherwise.
    /// </summary>
    public static void FacebookUserLoggedInToLike(FBResult result)
    {
        if (FB.IsLoggedIn)
        {
            isFacebookLogged = true;
            UserControl.GetNVPageLikeValue(waitingFacebookDelegate);
        }
    }

    /// <summary>
    /// Both waiting callbacks are invoked without a null check, so both must be set before the
    /// request starts; they are not cleared afterwards.
    /// </summary>
    public static void FBLikeRequestFinished(FBResult result)
    {
        if(result.Error == null)
        {
            waitingSuccessCallback();
        }
        else
        {
            waitingFailureCallback();
        }
    }

    public static void onMarketPurchase(string st,Dictionary<string,string> st1){
        var price = 0.0f;
        totalMoneySpent += price;

        price += 0.1f;

        GA.API.Business.NewEvent ("InAppPurchase", "USD", (int)price);
    }

    /// <summary>
    /// Reports a store error as an analytics quality event; the error text itself is not sent.
    /// </summary>
    public static void onUnexpectedErrorInStore(string error){
        GA.API.Quality.NewEvent ("UnexpectedIOSStoreError");
    }

    /// <summary>
    /// Defaults to "scn_MainMenu" when nothing is stored. Assigning an empty string stores the name
    /// of the scene currently loaded.
    /// </summary>
    public static string LoadedLevel
    {
        get { return PlayerPrefs.GetString(NEXTLEVEL, "scn_MainMenu"); }
        set { PlayerPrefs.SetString(NEXTLEVEL, value == string.Empty ? Application.loadedLevelName : value); }
    }

    public static void NextScene()
    {
        Application.LoadLevel(LoadedLevel);
    }

    /// <summary>
    /// Sets the audio group only when one is named and an AudioManager exists, so an empty group
    /// keeps the current one. The target is stored before the loading scene starts, so it survives
    /// the switch.
    /// </summary>
    public static void LoadingScene(string nextScene, string audioGroup)
    {
        if (audioGroup != string.Empty && AudioManager.GetInstance() != null)
        {
            AudioManager.GetInstance().currentGroup = audioGroup;
        }
        LoadedLevel = nextScene;
        Application.LoadLevel(loadingScene);
    }

    /// <summary>
    /// Stores "Asinc" as the target in place of a scene name before showing the loading scene.
    /// </summary>
    public static void LoadingSceneAsinc()
    {
        LoadedLevel = "Asinc";
        Application.LoadLevel(loadingScene);
    }

	//fomatear tiempo
	public static string GameTimeString(float time)
	{
        // Shows minutes, seconds and milliseconds only: 75.5 seconds gives "01:15:500", and 3725
        // seconds gives "02:05:000" because whole hours are not shown.
        TimeSpan timeToString = TimeSpan.FromSeconds(time);
        return string.Format("{0:00}:{1:00}:{2}", timeToString.Minutes, timeToString.Seconds, timeToString.Milliseconds.ToString("000").Substring(0, 3));
	}



    /// <summary>
    /// When nothing is stored, the getter returns the current time in round-trip "O" format without
    /// saving it.
    /// </summary>
    public static string LastTimePlaying
    {
        get{
            return PlayerPrefs.GetString("LastTimePlaying", DateTime.Now.ToString("O"));
        }
        set{
            PlayerPrefs.SetString("LastTimePlaying",value);
        }
    }


    /// <summary>
    /// Stored as 0 or 1; a missing key reads as false.
    /// </summary>
    public static bool KarmaTimeTraveler
    {
        get
        {
            return PlayerPrefs.GetInt(KARMA_TIME_TRAVEL) == 0 ? false : true;
        }
        set
        {
            if (value)
            {
                PlayerPrefs.SetInt(KARMA_TIME_TRAVEL, 1);
            }
            else
            {
                PlayerPrefs.SetInt(KARMA_TIME_TRAVEL, 0);
            }
        }

    }
	
    /// <summary>
    /// Audio defaults to on: a missing key reads as 1.
    /// </summary>
    public static bool IsAudio
	{
		get
		{			
			return PlayerPrefs.GetInt(AUDIO, 1) == 0 ? false : true;
		}
		set
		{
			if(value)
			{
				PlayerPrefs.SetInt(AUDIO, 1);
			}
			else
			{
				PlayerPrefs.SetInt(AUDIO, 0);
			}
		}
		
	}	
	
	public static bool IsAudioFX
	{
		get
		{			
			return PlayerPrefs.GetInt(AUDIOFX, 1) == 0 ? false : true;
		}
		set
		{
			if(value)
			{
				PlayerPrefs.SetInt(AUDIOFX, 1);
			}
			else
			{
				PlayerPrefs.SetInt(AUDIOFX, 0);
			}
		}
		
	}

    /// <summary>
    /// Both volumes default to 1.0 when never set.
    /// </summary>
    public static float fxVolume
    {
        get
        {
            return PlayerPrefs.GetFloat(FX_VOLUME, 1.0f);
        }
        set
        {
            PlayerPrefs.SetFloat(FX_VOLUME, value);
        }
    }

    public static float ambientVolume
    {
        get
        {
            return PlayerPrefs.GetFloat(AMBIENT_VOLUME, 1.0f);
        }
        set
        {
            PlayerPrefs.SetFloat(AMBIENT_VOLUME, value);
        }
    }


	/// <summary>
	/// True until anything is assigned. The setter ignores the value and always stores 1, so
	/// assigning false also ends the first game.
	/// </summary>
	public static bool IsFirstGame
	{
		get
		{			
			if(PlayerPrefs.GetInt(FIRSTGAME) == 0)
			{
				return true;
			}
			return false;
		}
		set
		{
			PlayerPrefs.SetInt(FIRSTGAME, 1);
		}
		
	}
	
	
	/// <summary>
	/// Deletes every PlayerPrefs key of the app, including audio settings, progress and the Parse
	/// id; static fields keep their values until reloaded.
	/// </summary>
	public static void ResetAll()
	{
		PlayerPrefs.DeleteAll();
	}

    /// <summary>
    /// Like the stat properties below, the getter refreshes the mirror from PlayerPrefs and the
    /// setter writes both.
    /// </summary>
    public static int TutorialSection
    {
        get
        {
            currentTutorialSection = PlayerPrefs.GetInt(TUTORIALPT, 0);
            return currentTutorialSection;
        }
        set
        {
            PlayerPrefs.SetInt(TUTORIALPT, value);
            currentTutorialSection = value;
        }
    }

    /// <summary>
    /// Reads true only for a stored 1. ActuallyOverrideInfo turns any non-zero download into true
    /// before calling the setter, so only 0 or 1 gets stored.
    /// </summary>
    public static bool IsUnlockLair
    {
        get
        {
            parseUnlockLair = PlayerPrefs.GetInt(UNLOCK_LAIR, 0);
            return parseUnlockLair == 1 ? true : false;
        }
        set
        {
            PlayerPrefs.SetInt(UNLOCK_LAIR, value ? 1 : 0);
            parseUnlockLair = value ? 1 : 0;
        }
    }

    public static bool IsUnlockRadio
    {
        get
        {
            parseUnlockRadio = PlayerPrefs.GetInt(UNLOCK_RADIO, 0);
            return parseUnlockRadio == 1 ? true : false;
        }
        set
        {
            PlayerPrefs.SetInt(UNLOCK_RADIO, value ? 1 : 0);
            parseUnlockRadio = value ? 1 : 0;
        }
    }

    public static bool IsActiveRadio
    {
        get
        {
            parseActiveRadio = PlayerPrefs.GetInt(ACTIVE_RADIO, 0);
            return parseActiveRadio == 1 ? true : false;
        }
        set
        {
            PlayerPrefs.SetInt(ACTIVE_RADIO, value ? 1 : 0);
            parseActiveRadio = value ? 1 : 0;
        }
    }




    /// <summary>
    /// Defaults to 0 when unset, unlike the attributes below, which default to -1.
    /// </summary>
    public static int AvailableSkillPoints
    {
        get
        {
            currentSkillPoints = PlayerPrefs.GetInt(AVSKILLPOINTS, 0);
            return currentSkillPoints;
        }
        set
        {
            PlayerPrefs.SetInt(AVSKILLPOINTS, value);
            currentSkillPoints = value;
        }
    }

    /// <summary>
    /// Returns -1 when never written; ResetStats writes the same -1, so a read cannot tell a reset
    /// from a fresh install.
    /// </summary>
    public static int Vitality
    {
        get
        {
            currentVitality = PlayerPrefs.GetInt(VITALITY, -1);
            return currentVitality;
        }
        set
        {
            PlayerPrefs.SetInt(VITALITY, value);
            currentVitality = value;
        }
    }

    public static int Endurance
    {
        get
        {
            currentEndurance = PlayerPrefs.GetInt(ENDURANCE, -1);
            return currentEndurance;
        }
        set
        {
            PlayerPrefs.SetInt(ENDURANCE, value);
            currentEndurance = value;
        }
    }

    public static int Strength
    {
        get
        {
            currentStrength = PlayerPrefs.GetInt(STRENGTH, -1);
            return currentStrength;
        }
        set
        {
            PlayerPrefs.SetInt(STRENGTH, value);
            currentStrength = value;
        }
    }

    public static int Resistance
    {
        get
        {
            currentResistance = PlayerPrefs.GetInt(RESISTANCE, -1);
            return currentResistance;
        }
        set
        {
            PlayerPrefs.SetInt(RESISTANCE, value);
            currentResistance = value;
        }
    }

    public static int Dexterity
    {
        get
        {
            currentDexterity = PlayerPrefs.GetInt(DEXTERITY, -1);
            return currentDexterity;
        }
        set
        {
            PlayerPrefs.SetInt(DEXTERITY, value);
            currentDexterity = value;
        }
    }

    public static int Intelligence
    {
        get
        {
            currentIntelligence = PlayerPrefs.GetInt(INTELLIGENCE, -1);
            return currentIntelligence;
        }
        set
        {
            PlayerPrefs.SetInt(INTELLIGENCE, value);
            currentIntelligence = value;
        }
    }

    /// <summary>
    /// Float stats follow the same rule, using -1f for a value never written.
    /// </summary>
    public static float BaseHealth
    {
        get
        {
            currentBaseHealth = PlayerPrefs.GetFloat(BASE_HEALTH, -1f);
            return currentBaseHealth;
        }
        set
        {
            PlayerPrefs.SetFloat(BASE_HEALTH, value);
            currentBaseHealth = value;
        }
    }

    /// <summary>
    /// Experience before the last ApplyConfrontation; defaults to 0.
    /// </summary>
    public static int LastExperience
    {
        get
        {
            currentLastExperience = PlayerPrefs.GetInt("last_exp", 0);
            return currentLastExperience;
        }
        set
        {
            PlayerPrefs.SetInt("last_exp", value);
            currentLastExperience = value;
        }
    }

    public static float BaseStamina
    {
        get
        {
            currentBaseStamina = PlayerPrefs.GetFloat(BASE_STAMINA, -1f);
            return currentBaseStamina;
        }
        set
        {
            PlayerPrefs.SetFloat(BASE_STAMINA, value);
            currentBaseStamina = value;
        }
    }

    /// <summary>
    /// Defaults to 0 rather than -1, and ApplyConfrontation resets it to 0 at the start of every
    /// battle result.
    /// </summary>
    public static float AddMaxStamina
    {
        get
        {
            currentAddMaxStamina = PlayerPrefs.GetFloat(STAMINA_MAX, 0f);
            return currentAddMaxStamina;
        }
        set
        {
            PlayerPrefs.SetFloat(STAMINA_MAX, value);
            currentAddMaxStamina = value;
        }
    }

    /// <summary>
    /// This is the "Health" value synced with Parse. It is separate from Player.CurrentHealth,
    /// which SaveAnalitycsInfo stores under LAST_HEALTH.
    /// </summary>
    public static float CurrentHealth
    {
        get
        {
            parseCurrentHealth = PlayerPrefs.GetFloat(CURRENT_HEALTH, -1f);
            return parseCurrentHealth;
        }
        set
        {
            PlayerPrefs.SetFloat(CURRENT_HEALTH, value);
            parseCurrentHealth = value;
        }
    }

    public static float CurrentStamina
    {
        get
        {
            parseCurrentStamina = PlayerPrefs.GetFloat(CURRENT_STAMINA, -1f);
            return parseCurrentStamina;
        }
        set
        {
            PlayerPrefs.SetFloat(CURRENT_STAMINA, value);
            parseCurrentStamina = value;
        }
    }

    public static float PhysicalAttack
    {
        get
        {
            currentPhysicalAttack = PlayerPrefs.GetFloat(PHYSICAL_ATTACK, -1f);
            return currentPhysicalAttack;
        }
        set
        {
            PlayerPrefs.SetFloat(PHYSICAL_ATTACK, value);
            currentPhysicalAttack = value;
        }
    }

    public static float Accuracy
    {
        get
        {
            currentAccuracy = PlayerPrefs.GetFloat(ACCURACY, -1f);
            return currentAccuracy;
        }
        set
        {
            PlayerPrefs.SetFloat(ACCURACY, value);
            currentAccuracy = value;
        }
    }

    public static float PhysicalResistance
    {
        get
        {
            currentPhysicalResistance = PlayerPrefs.GetFloat(PHYSICAL_RESISTANCE, -1f);
            return currentPhysicalResistance;
        }
        set
        {
            PlayerPrefs.SetFloat(PHYSICAL_RESISTANCE, value);
            currentPhysicalResistance = value;
        }
    }

    public static float PhysicalDefence
    {
        get
        {
            currentPhysicalDefense = PlayerPrefs.GetFloat(PHYSICAL_DEFENSE, -1f);
            return currentPhysicalDefense;
        }
        set
        {
            PlayerPrefs.SetFloat(PHYSICAL_DEFENSE, value);
            currentPhysicalDefense = value;
        }
    }

    public static float Disarm
    {
        get
        {
            currentDisarm = PlayerPrefs.GetFloat(DISARM, -1f);
            return currentDisarm;
        }
        set
        {
            PlayerPrefs.SetFloat(DISARM, value);
            currentDisarm = value;
        }
    }

    public static float Stealth
    {
        get
        {
            currentStealth = PlayerPrefs.GetFloat(STEALTH, -1f);
            return currentStealth;
        }
        set
        {
            PlayerPrefs.SetFloat(STEALTH, value);
            currentStealth = value;
        }
    }

    public static float Intimidation
    {
        get
        {
            currentIntimidation = PlayerPrefs.GetFloat(INTIMIDATION, -1f);
            return currentIntimidation;
        }
        set
        {
            PlayerPrefs.SetFloat(INTIMIDATION, value);
            currentIntimidation = value;
        }
    }
	
	/// <summary>
	/// Bills balance in PlayerPrefs. UpdateAndSaveInfo uploads it, and ActuallyOverrideInfo moves
	/// the downloaded amount into Player's balance.
	/// </summary>
	public static int SoftCurrency
	{
		get
		{
			return PlayerPrefs.GetInt(SOFTCURRENCY, 0);
		}
		set
		{
			PlayerPrefs.SetInt(SOFTCURRENCY, value);
		}
	}


    /// <summary>
    /// Pack counts default to 5 health, 3 adrenaline and 3 stamina when never written.
    /// </summary>
    public static int HealthPacks
    {
        get
        {
            return PlayerPrefs.GetInt(HEALTHPACKS, 5);
        }
        set
        {
            PlayerPrefs.SetInt(HEALTHPACKS, value);
        }
    }

    public static int AdrenalinePacks
    {
        get
        {
            return PlayerPrefs.GetInt(ADRENALINEPACKS, 3);
        }
        set
        {
            PlayerPrefs.SetInt(ADRENALINEPACKS, value);
        }
    }

    public static int StaminaPacks
    {
        get
        {
            return PlayerPrefs.GetInt(STAMINAPACKS, 3);
        }
        set
        {
            PlayerPrefs.SetInt(STAMINAPACKS, value);
        }
    }

    /// <summary>
    /// Grenade counts use local keys that differ from the Parse field names; downloaded counts
    /// reach the game through DataCombatItems instead. Individual grenades default to 3 and group
    /// grenades to 1.
    /// </summary>
    public static int IndividualDistractionGrenade
    {
        get
        {
            return PlayerPrefs.GetInt("IndividualDistractionGrenade", 3);
        }
        set
        {
            PlayerPrefs.SetInt("IndividualDistractionGrenade", value);
        }
    }

    public static int GroupDistractionGrenade
    {
        get
        {
            return PlayerPrefs.GetInt("GroupDistractionGrenade", 1);
        }
        set
        {
            PlayerPrefs.SetInt("GroupDistractionGrenade", value);
        }
    }

    public static int IndividualToxicGrenade
    {
        get
        {
            return PlayerPrefs.GetInt("IndividualToxicGrenade", 3);
        }
        set
        {
            PlayerPrefs.SetInt("IndividualToxicGrenade", value);
        }
    }

    public static int GroupToxicGrenade
    {
        get
        {
            return PlayerPrefs.GetInt("GroupToxicGrenade", 1);
        }
        set
        {
            PlayerPrefs.SetInt("GroupToxicGrenade", value);
        }
    }

    public static int IndividualExplosiveGrenade
    {
        get
        {
            return PlayerPrefs.GetInt("IndividualExplosiveGrenade", 3);
        }
        set
        {
            PlayerPrefs.SetInt("IndividualExplosiveGrenade", value);
        }
    }

    public static int GroupExplosiveGrenade
    {
        get
        {
            return PlayerPrefs.GetInt("GroupExplosiveGrenade", 1);
        }
        set
        {
            PlayerPrefs.SetInt("GroupExplosiveGrenade", value);
        }
    }


    /// <summary>
    /// Stored under PLAYERLEVEL, while InitAnalytics and SaveAnalitycsInfo use CURRENT_LEVEL for
    /// the same mirror, so the mirror holds whichever ran last.
    /// </summary>
    public static int PlayerLevel
    {
        get
        {
            parsePlayerLevel = PlayerPrefs.GetInt(PLAYERLEVEL, 1);
            return parsePlayerLevel;
        }
        set
        {
            PlayerPrefs.SetInt(PLAYERLEVEL, value);
            parsePlayerLevel = value;
        }
    }

    public static int PlayerLastLevel
    {
        get
        {
            currentPlayerLastLevel = PlayerPrefs.GetInt("playerlevelLast", 1);
            return currentPlayerLastLevel;
        }
        set
        {
            PlayerPrefs.SetInt("playerlevelLast", value);
            currentPlayerLastLevel = value;
        }
    }
	
	/// <summary>
	/// Stored under EXP, while InitAnalytics and SaveAnalitycsInfo use CURRENT_EXPERIENCE for the
	/// same mirror.
	/// </summary>
	public static int Experience
	{
		get
		{			
			parseExperience = PlayerPrefs.GetInt(EXP, 0);
            return parseExperience;
		}
		set
		{
            PlayerPrefs.SetInt(EXP, value);
            parseExperience = value;
		}
	}

    /// <summary>
    /// Any positive stored value reads as true.
    /// </summary>
    public static bool HasFinishedGame
    {
        get
        {
            return PlayerPrefs.GetInt("HasFinishedGame", 0) > 0;
        }
        set
        {
            PlayerPrefs.SetInt("HasFinishedGame", value ? 1 : 0);
        }
    }

    /// <summary>
    /// Reads 0 when never set.
    /// </summary>
    public static int LevelEnemy
    {
        get { return PlayerPrefs.GetInt("LEVEL_ENEMY"); }
        set { PlayerPrefs.SetInt("LEVEL_ENEMY", value); }
    }

    /// <summary>
    /// Per-item counts live under "item_" plus the item name and default to 0.
    /// </summary>
    public static int GetItemQuantity(string itemName)
    {        
        return PlayerPrefs.GetInt(ITEM_PREFIX + itemName, 0);
    }

    public static void SetItemQuantity(string itemName, int quantity)
    {
        PlayerPrefs.SetInt(ITEM_PREFIX + itemName, quantity);
    }

    /// <summary>
    /// The getter falls back to "mission01" when no mission is stored, and to confrontation 0. It
    /// also refreshes the currentMission and currentConfrontation values that an upload sends. The
    /// setter needs a non-null confrontation with a mission.
    /// </summary>
    public static Confrontation CurrentConfrontation
    {
        get
        {
            string missionName = PlayerPrefs.GetString("mission_current");
            int confrontationId = PlayerPrefs.GetInt("confrontation_current");
            if (missionName == string.Empty)
            {
                missionName = "mission01";
            }
            currentMission = missionName;
            currentConfrontation = confrontationId;
            return Mission.GetConfrontation(missionName, confrontationId);
        }
        set
        {
            PlayerPrefs.SetString("mission_current", value.Mission.m_strName);
            PlayerPrefs.SetInt("confrontation_current", value.m_nID);
            currentMission = value.Mission.m_strName;
            currentConfrontation = value.m_nID;
        }
    }

    /// <summary>
    /// Handle over one mission's PlayerPrefs entries. It caches nothing, so every read goes to
    /// PlayerPrefs, and any number of instances for the same id see the same values.
    /// </summary>
    public class MissionStatus
	{
        private int missionId;


		public MissionStatus(int id)
		{
			missionId = id;
		}

		public int UnlockPorcentage
		{
			get
			{				
				return PlayerPrefs.GetInt(MISSION_PREFIX+missionId, 0);
			}
			set
			{
				PlayerPrefs.SetInt(MISSION_PREFIX+missionId, value);
			}
		}

        /// <summary>
        /// At 100 or more the mission counts as unlocked, so added percentages may exceed 100.
        /// </summary>
        public bool IsUnlocked
        {
            get
            {
                return UnlockPorcentage >= 100;
            }
        }


        /// <summary>
        /// Both accessors build the same key, trailing space included; changing it in one place
        /// only would orphan the saved flags.
        /// </summary>
        public bool IsFinished
        {
            get
            {                
                return PlayerPrefs.GetInt(MISSION_PREFIX+missionId+"_FINISHED ", 0) == 1 ? true : false;
            }
            set
            {
                PlayerPrefs.SetInt(MISSION_PREFIX + missionId + "_FINISHED ", value ? 1 : 0);
            }
        }

        /// <summary>
        /// Writes 0 and false to PlayerPrefs; the in-memory arrays are not touched.
        /// </summary>
        public void Reset()
        {
            UnlockPorcentage = 0;
            IsFinished = false;
        }
	}
	
	/// <summary>
	/// Handle over one confrontation's PlayerPrefs entries, keyed by the mission number and
	/// confrontation id given at construction; like MissionStatus, it caches nothing.
	/// </summary>
	public class ConfrontationStatus
	{
        private int missionId, confrontationId;
		
        public ConfrontationStatus(int mission, int confrontation)
		{
            missionId = mission;
            confrontationId = confrontation;
		}


		/// <summary>
		/// Stored under the prefix, mission and id: mission 3, confrontation 2 gives "mission_3_2".
		/// </summary>
		public int FinishCount
		{
			get
			{				
                return PlayerPrefs.GetInt(MISSION_PREFIX + missionId + "_" + confrontationId, 0);
			}
			set
			{
                PlayerPrefs.SetInt(MISSION_PREFIX + missionId + "_" + confrontationId, value);
			}
		}

        /// <summary>
        /// Finished means won at least once, since only wins raise FinishCount.
        /// </summary>
        public bool IsFinished
        {
            get
            {               
                return FinishCount > 0;
            }
        }

		/// <summary>
		/// For mission 3, confrontation 2, the key is "mission_3_Porcentage_2".
		/// </summary>
		public int UnlockPorcentage
		{
			get
			{				
                return PlayerPrefs.GetInt(MISSION_PREFIX + missionId + "_Porcentage_" + confrontationId, 0);
			}
			set
			{
                PlayerPrefs.SetInt(MISSION_PREFIX + missionId + "_Porcentage_" + confrontationId, value);
			}
		}

        public bool IsUnlocked
        {
            get
            {
                return UnlockPorcentage >= 100;
            }
        }
	}

    /// <summary>
    /// Static helpers that put the store, stats and progress back to starting values in
    /// PlayerPrefs.
    /// </summary>
    public class ResetConfrontations
    {
        /// <summary>
        /// Restores Unibiller's transactions, then clears them, then credits 500 to the "Diamonds"
        /// balance.
        /// </summary>
        public static void ResetStore()
        {
            Unibiller.restoreTransactions();
            Unibiller.clearTransactions();
            Unibiller.CreditBalance("Diamonds", 500);
        }

        /// <summary>
        /// Writes the never-set defaults back through the properties, so their mirrors change too.
        /// Bills are set to 999999 and the tutorial section and current conversation to -1.
        /// </summary>
        public static void ResetStats()
        {
            GameSettingsManager.CurrentStamina = -1f;
            GameSettingsManager.CurrentHealth = -1f;
            GameSettingsManager.Vitality = -1;
            GameSettingsManager.Endurance = -1;
            GameSettingsManager.Strength = -1;
            GameSettingsManager.Resistance = -1;
            GameSettingsManager.Dexterity = -1;
            GameSettingsManager.Intelligence = -1;
            GameSettingsManager.BaseHealth = -1f;
            GameSettingsManager.BaseStamina = -1f;
            GameSettingsManager.AddMaxStamina = 0f;
            GameSettingsManager.PhysicalAttack = -1f;
            GameSettingsManager.Accuracy = -1f;
            GameSettingsManager.PhysicalResistance = -1f;
            GameSettingsManager.PhysicalDefence = -1f;
            GameSettingsManager.Disarm = -1f;
            GameSettingsManager.Stealth = -1f;
            GameSettingsManager.Intimidation = -1f;
            GameSettingsManager.PlayerLevel = 1;
            GameSettingsManager.PlayerLastLevel = 1;
            GameSettingsManager.Experience = 0;
            GameSettingsManager.SoftCurrency = 999999;
            GameSettingsManager.TutorialSection = -1;
            GameSettingsManager.CellphoneCurrentConversationId = -1;
            GameSettingsManager.LastExperience = 0;
            GameSettingsManager.AvailableSkillPoints = 0;
            GameSettingsManager.IsUnlockLair = false;
            GameSettingsManager.IsUnlockRadio = false;             
        }

        /// <summary>
        /// Clears saved conversations and sets every mission, confrontation and cellphone status
        /// back to zero in PlayerPrefs. The in-memory arrays keep their old values until
        /// InitAnalytics runs again.
        /// </summary>
        public static void ResetConfrontacion()
        {			
            ActiveConversation am = new ActiveConversation(); 
            am.ResetConversations();
            // ResetConversations only clears PlayerPrefs, so the instance list is emptied
            // separately.
            am.conversationsList.Clear();
			
			List<Mission> listMission = Mission.LoadMissions( );
			List<string> missionConfrontationNames = new List<string>();
			foreach (Mission mission in listMission)
			{
                MissionStatus newV = new MissionStatus(mission.m_nMissionNumber);
				newV.Reset();

				// The name list is reused across missions, which is why it is cleared after each
				// one.
				mission.getConfrontationNames( ref missionConfrontationNames ); 
				foreach (string it in missionConfrontationNames)
				{					
					Confrontation confrontation = Mission.GetConfrontation( mission.m_strName, it );
					ConfrontationStatus confrontationStatus = new ConfrontationStatus(confrontation.Mission.m_nMissionNumber, confrontation.m_nID);
					confrontationStatus.FinishCount = 0;
					confrontationStatus.UnlockPorcentage = 0;
				}
				missionConfrontationNames.Clear( );
            }
            // Reloads the cellphone catalogue so that ListCellphoneData is filled before the loop.
            CellphoneData.LoadCellphoneData();
			foreach(CellphoneData data in CellphoneData.ListCellphoneData)
			{
				CellphoneStatus cellstatus = new CellphoneStatus(data.id);
                cellstatus.ResetIsNotRead();
				cellstatus.UnlockPorcentage = 0;
            }
        }
    }

    /// <summary>
    /// Per-confrontation flag under the prefix, mission, id and the FIRSTGAME suffix; it reads true
    /// only when YES is stored.
    /// </summary>
    public class IsEffectParticle
    {
        private int missionId;
        private int confrontationId;

        public IsEffectParticle(int mission, int confrontation)
        {
            missionId = mission;
            confrontationId = confrontation;
        }

        public bool First
        {
            get
            {
                if (PlayerPrefs.GetInt(MISSION_PREFIX + missionId + "_" + confrontationId + FIRSTGAME) == YES)
                {
                    return true;
                }
                return false;
            }
            set
            {
                if (value == true)
                {
                    PlayerPrefs.SetInt(MISSION_PREFIX + missionId + "_" + confrontationId + FIRSTGAME, YES);
                }
                else
                {
                    PlayerPrefs.SetInt(MISSION_PREFIX + missionId + "_" + confrontationId + FIRSTGAME, NO);
                }
            }

        }
    }
	
    /// <summary>
    /// Defaults to 1. The getter does not refresh currentRadioChapter, so an upload sends the last
    /// value set or downloaded.
    /// </summary>
    public static int CityviewRadioChapter
    {
        get
        {
            return PlayerPrefs.GetInt(RADIO_CHAPTER,1);
        }
        set
        {
            PlayerPrefs.SetInt(RADIO_CHAPTER,value);
            currentRadioChapter = value;
        }
    }

    /// <summary>
    /// Same as the chapter: defaults to 1, and only the setter updates the mirror.
    /// </summary>
    public static int CityviewRadioMission
    {
        get
        {
            return PlayerPrefs.GetInt(RADIO_MISSION, 1);
        }
        set
        {
            PlayerPrefs.SetInt(RADIO_MISSION, value);
            currentRadioMission = value;
        }
    }
    
    /// <summary>
    /// Handle over one cellphone message's PlayerPrefs entries: its unlock percentage and its read
    /// flag.
    /// </summary>
    public class CellphoneStatus
    {
        private int cellphoneId;

        public CellphoneStatus(int id)
        {
            cellphoneId = id;
        }

        public int UnlockPorcentage
        {
            get
            {
                return PlayerPrefs.GetInt(CELLPHO_PREFIX+cellphoneId, 0);
            }
            set
            {
                PlayerPrefs.SetInt(CELLPHO_PREFIX+cellphoneId, value);
            }
        }

        public bool IsUnlocked
        {
            get
            {
                return UnlockPorcentage >= 100;
            }
        }

        /// <summary>
        /// Reads true only for a stored 1.
        /// </summary>
        public bool IsReaded
        {
            get
            {
                return PlayerPrefs.GetInt("cellphone_Readed_" + cellphoneId, 0) == 1;
            }
            set
            {
                PlayerPrefs.SetInt("cellphone_Readed_" + cellphoneId, value ? 1 : 0);
            }
        }

        /// <summary>
        /// Has the same effect as setting IsReaded to false.
        /// </summary>
        public void ResetIsNotRead()
        {
            PlayerPrefs.SetInt("cellphone_Readed_" + cellphoneId, 0);
        }
    }
    
    /// <summary>
    /// List of active conversation ids loaded from PlayerPrefs when an instance is built and
    /// written back only by SetListConversation.
    /// </summary>
    public class ActiveConversation
    {
        public List<int> conversationsList = new List<int>();

        /// <summary>
        /// Parses a string such as "3,7," into [3,7]; blank pieces, such as the one after a
        /// trailing comma, are skipped. A non-numeric piece makes Convert.ToInt32 throw. It also
        /// replaces activeConversations, which the next upload sends.
        /// </summary>
        public ActiveConversation ()
		{
			string cellphoneConversations  = PlayerPrefs.GetString("cellphone_Conversations_", String.Empty);
			activeConversations = cellphoneConversations;

            if (cellphoneConversations != String.Empty)
            {
                string[] arrayConversation = cellphoneConversations.Split(',');
                for (int i = 0; i < arrayConversation.Length; i++)
                {
                    if (!string.IsNullOrEmpty(arrayConversation[i].Trim()))
                    {
                        conversationsList.Add(Convert.ToInt32(arrayConversation[i]));
                    }
                }
            }
        }

        /// <summary>
        /// Writes the list with a trailing comma, so [3,7] becomes "3,7,". activeConversations is
        /// not updated, so an upload picks up the new list only after another instance is built.
        /// </summary>
        public void SetListConversation()
        {
            string saveConversations = string.Empty;
            for (int i = 0; i < conversationsList.Count; i++)
            {
                saveConversations += conversationsList[i] + ",";
            }
            PlayerPrefs.SetString("cellphone_Conversations_", saveConversations);
        }

        public void ResetConversations()
        {
            PlayerPrefs.SetString("cellphone_Conversations_",string.Empty);
        }
    }

    /// <summary>
    /// Defaults to on when never set.
    /// </summary>
    public static bool ShowWeaponDrag
    {
        get
        {
            showWeaponDrag = PlayerPrefs.GetInt(SHOW_WEAPON_DRAG, 1) == 1 ? true : false;
            return showWeaponDrag;
        }
        set
        {
            PlayerPrefs.SetInt(SHOW_WEAPON_DRAG, value ? 1 : 0);
            showWeaponDrag = value;
        }
    }

    /// <summary>
    /// Applies one battle result. It sets experience, grants unlocks, cellphone progress and the
    /// tutorial step on a first win, and gives the currency reward and a finish count on every win.
    /// It then marks the mission finished when all its required confrontations are won, raises the
    /// level, and copies the new status into the arrays. A loss grants only the bonus experience
    /// and counts as a loss.
    /// </summary>
    public static void ApplyConfrontation(Confrontation confrontation, float bonuses, bool lostConfrontation)
    {
        AddMaxStamina = 0;
        ConfrontationStatus finished = new ConfrontationStatus(confrontation.Mission.m_nMissionNumber, confrontation.m_nID);
        // Snapshot taken before the reward, so LastExperience holds the total before this battle.
        LastExperience = Experience;
        // The first win pays m_fXPReward and later wins pay m_fXPReward2, each truncated
        // separately from the bonus: 120.7 and 30.9 give 120 + 30 = 150. A loss adds only the
        // truncated bonus, 30.
        if (!finished.IsFinished)
        {
            Experience += lostConfrontation ? (int)bonuses : (int)confrontation.m_fXPReward + (int)bonuses;
        }
        else
        {
            Experience += lostConfrontation ? (int)bonuses : (int)confrontation.m_fXPReward2 + (int)bonuses;
        }

        // Unlocks and the tutorial step come only from the first win, because IsFinished is
        // checked before FinishCount rises below.
        if (!finished.IsFinished && !lostConfrontation)
        {
            if(confrontation.m_IsUnlockTutorial)
            {
                TutorialSection += 1;
            }

            // Each unlock opens its target mission fully, then adds its share to the target
            // confrontation. A confrontation already at 100 or more is skipped entirely.
            foreach(Confrontation.Unlock unlock in confrontation.m_lstUnlocks)
            {                
                Mission newMission = Mission.GetMission(unlock.missionName);                
                MissionStatus newMissionStatus = new MissionStatus(newMission.m_nMissionNumber);
                ConfrontationStatus confrontationStatus = new ConfrontationStatus(newMission.m_nMissionNumber, unlock.confrontationId);
                
                if (confrontationStatus.IsUnlocked == false)
                {
                    if(newMissionStatus.IsUnlocked == false)
                    {
                        newMissionStatus.UnlockPorcentage = 100;
                        if(missionIdArray != null)
                        {
                            for(int i = 0; i < missionIdArray.Length; i++)
                            {
                                if(missionIdArray[i] == newMission.m_nMissionNumber)
                                {
                                    missionStatusUnlockArray[i] = 100;
                                    break;
                                }
                            }
                        }
                    }

                    // Shares accumulate across battles: 50 from one win and 50 from another reach
                    // 100, and only then does the radio move to that mission.
                    confrontationStatus.UnlockPorcentage += unlock.porcentage;
                    if (confrontationStatus.IsUnlocked)
                    {
                        CityviewRadioChapter = newMission.m_nChapter;
                        CityviewRadioMission = newMission.m_nMissionNumber;
                    }

                }
            }

            foreach (Confrontation.CellphoneUnlock cellphone in confrontation.m_lstCellphoneUnlocks)
            {
                CellphoneStatus newCellphoneStatus = new CellphoneStatus(cellphone.cellphoneId);
                newCellphoneStatus.UnlockPorcentage += cellphone.porcentage;
                // Any message at 100 or more after the add becomes the current conversation, so
                // when several qualify the last one listed wins.
                if(newCellphoneStatus.UnlockPorcentage >= 100)
                {
                    CellphoneCurrentConversationId = cellphone.cellphoneId;
                }
                if (cellPhoneIdArray != null)
                {
                    for (int i = 0; i < cellPhoneIdArray.Length; i++)
                    {
                        if (cellPhoneIdArray[i] == cellphone.cellphoneId)
                        {
                            cellPhoneUnlockArray[i] = newCellphoneStatus.UnlockPorcentage;
                            break;
                        }
                    }
                }
            }
        }

        if(!lostConfrontation)
        {
            battlesWon++;
            GA.API.Design.NewEvent ("WonBattle");
            // Only a confrontation whose currency type is 1 pays bills; a reward of zero or less
            // pays 50 instead.
            if (confrontation.m_iCurrency == 1)
            {
				if(confrontation.m_iReward <= 0)
				{
					Player.GiveSoftCurrency(50);
				}
				else
				{
					Player.GiveSoftCurrency(confrontation.m_iReward);
				}
				RecordsManager.MoneyEarned += confrontation.m_iReward;
			}
            // Raised after the first-win checks above, so they see the pre-battle count, and
            // before the mission check below, so this win counts there.
            finished.FinishCount++;
        }
        else
        {
            battlesLost++;
            GA.API.Design.NewEvent ("LostBattle");
        }

        MissionStatus mission = new MissionStatus(confrontation.Mission.m_nMissionNumber);

        // A mission is finished when every confrontation except Extra and Complement balloon types
        // has been won at least once. Once set, it is not checked again.
        if (!mission.IsFinished)
        {
            bool finishedMission = true;
            for (int i = 0; i < confrontation.Mission.m_lstConfrontations.Count; i++)
            {
                if(confrontation.Mission.m_lstConfrontations[i].m_balloonType != Confrontation.BalloonType.Extra &&
                   confrontation.Mission.m_lstConfrontations[i].m_balloonType != Confrontation.BalloonType.Complement)
                {

                    ConfrontationStatus conf = new ConfrontationStatus(confrontation.Mission.m_nMissionNumber, confrontation.Mission.m_lstConfrontations[i].m_nID);
                    if (!conf.IsFinished)
                    {
                        finishedMission = false;
                        break;
                    }
                }
            }
            if (finishedMission)
            {
                mission.IsFinished = true;
                if (missionIdArray != null)
                {
                    for (int i = 0; i < missionIdArray.Length; i++)
                    {
                        if(missionIdArray[i] == confrontation.Mission.m_nMissionNumber)
                        {
                            missionStatusFinishedArray[i] = true;
                            break;
                        }
                    }
                }

                
            }
        }
        
		// The level only ever rises. Player.LevelUp runs once per call even when the level jumps
		// by more than one.
		int level = PlayerLevelManager.GetLevel(Experience);
		if(PlayerLevel < level)
		{
			PlayerLevel = level;
            GA.API.Design.NewEvent ("LevelUp");
			Player.LevelUp();
		}



        // Counted for wins and losses alike.
        battlesFought++;
        
        
        // Copies the new finish count and unlock percentage into the arrays, matching on both id
        // and mission number.
        if(confrontationIdArray != null)
        {
            for(int i = 0; i < confrontationIdArray.Length; i++)
            {
                if((confrontationIdArray[i] == confrontation.m_nID) && (confrontationMissionNumberArray[i] == confrontation.Mission.m_nMissionNumber))
                {
                    confrontationFinishCountArray[i] = finished.FinishCount;
                    confrontationUnlockArray[i] = finished.UnlockPorcentage;
                    break;
                }
            }
        }
		
    }

    /// <summary>
    /// Defaults to -1 when no conversation has been set.
    /// </summary>
    public static int CellphoneCurrentConversationId
    {
        get
        {
            return PlayerPrefs.GetInt(CELLPHO_PREFIX + "lastNoRead_", -1);
        }
        set
        {
            PlayerPrefs.SetInt(CELLPHO_PREFIX + "lastNoRead_", value);
        }
    }

    /// <summary>
    /// Writes each comic's unlock flag to PlayerPrefs. Every key in comicInfo must be present in
    /// comicUnlock, or unboxing a missing entry throws.
    /// </summary>
    public static void WriteComicPrefs()
    {
        ICollection keyComic = comicInfo.Keys;
        foreach (string k in keyComic)
        {
            PlayerPrefs.SetInt(UNLOCKED_COMICS + k, (bool)comicUnlock[k] == true ? 1 : 0);
        }
    }

    /// <summary>
    /// Fills comicUnlock from PlayerPrefs, reading a missing key as locked. Add throws on a key
    /// already present, so this runs once after ParseComicInfo has created a fresh table.
    /// </summary>
    public static void ReadComicPrefs()
    {
        ICollection keyComic = comicInfo.Keys;
        foreach (string k in keyComic)
        {
            comicUnlock.Add(k, (PlayerPrefs.GetInt(UNLOCKED_COMICS + k, 0) == 1) ? true : false);
        }
    }
}
