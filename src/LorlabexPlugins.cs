using UnityEngine;
using Unibill;
using System;
using UnityEngine.UI;
using System.Collections.Generic;
using Analytics;

public class LorlabexPlugins : MonoBehaviour {

	/// <summary>
	/// Instance
	/// </summary>
	private static LorlabexPlugins instance;

	/// <summary>
	/// Get the Vungle API ID
	/// </summary>
	public string VungleAPPID_IOS;

	public string VungleAPPID_Android;

	/// <summary>
	/// Hard currency to give after video in VIP store
	/// </summary>
	public int CurrencyToGiveAfterVideo;

	/// <summary>
	/// Flurry app IDs.
	/// </summary>
	public string FlurryAppIDIOS;
	public string FlurryAppIDAndroid;

	/// <summary>
	/// Play the video twice
	/// </summary>
	int PlayTwice = 0;

	/// <summary>
	/// Determine if is store or not
	/// </summary>
	bool IsStore = false;

	/// <summary>
	/// Avisa si se puede dar las monedas tras acabar el video
	/// </summary>
	public GameObject AFTER_VIDEO_VUNGLE_POPUP;

	/// <summary>
	/// Inits the instance.
	/// </summary>
	static void InitInstance() {

		instance = FindObjectOfType <LorlabexPlugins>();
	}

	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <returns>The instance.</returns>
	public static LorlabexPlugins GetInstance(){

		// Unity's == treats a destroyed object as null, so a destroyed instance triggers a new
		// scene search. If none exists, null is returned.
		if (instance == null)
			InitInstance();

		return instance;
	}

	/// <summary>
	/// Unibill billing ready
	/// </summary>
	/// <param name="state">State.</param>
	void onBillerReady(UnibillState state)
	{
		Debug.Log (state.ToString());

	}

	/// <summary>
	/// Purchase completed
	/// </summary>
	/// <param name="PE">PE.</param>
	void onPurchaseComplete(PurchaseEvent PE)
	{
		Debug.Log("Se compro: " + PE.PurchasedItem.name);

	}

	/// <summary>
	/// Ads the ended event.
	/// </summary>
	void AdEndedEvent()
	{
		//UnMute the sounds
		AudioManager.GetInstance ().UnpauseAudioListener ();

		// Currency is granted on every ad end while IsStore is set. It is not tied to
		// AdViewedEvent, which is never subscribed here.
		if (IsStore) {

			/// Give the hard currency
			Player.GiveHardCurrency(CurrencyToGiveAfterVideo);

			/// Setting the new text
			AFTER_VIDEO_VUNGLE_POPUP.transform.GetChild (0).transform.GetChild (0).gameObject.GetComponent<LabelLanguageSetter> ().SetNewText ("free_dimonds");

			// The label is set before the popup is shown. The popup's first child's first child
			// must carry a LabelLanguageSetter.
			AFTER_VIDEO_VUNGLE_POPUP.SetActive(true);
			Debug.Log ("hard currency gived: " + CurrencyToGiveAfterVideo);
		}

	}

	/// <summary>
	/// Cuando un anuncio ha comenzado o se reproduce.
	/// </summary>
	void AdStartedEvent()
	{
		Debug.Log ("Vungle AdStartedEvent");
	}

	/// <summary>
	/// Cuando existe un anuncio cacheado listo para reproducirse
	/// </summary>
	void CachedAdAvailableEvent()
	{
		Debug.Log ("Vungle AdAvailibleEvent");
	}

	/// <summary>
	/// Cuando un anuncio ha sido visto.
	/// </summary>
	void AdViewedEvent()
	{
		Debug.Log ("Vungle AdViewedEvent");
	}

	///<summary>
	///<br><b>Init Vungle AD</b><br>
	///</summary>
	public void startVungle()
	{
		// Android ID first, then iOS. Swapping the inspector fields breaks init on both platforms.
		Vungle.init (VungleAPPID_Android, VungleAPPID_IOS);
	}

	/// <summary>
	/// Plays the vungle ad.
	/// </summary>
	/// <param name="bStore">If set to <c>true</c> b store.</param>
	public void playVungleAd(bool bStore){
		
		// IsStore is stored before the availability check and read again in AdEndedEvent, so the
		// most recent call decides whether the next ad end grants currency.
		IsStore = bStore;

		///Solo reproducimos en caso de que haya un video disponible
		if (Vungle.isAdvertAvailable ()) {
			//Mute the sounds
			AudioManager.GetInstance ().PauseAudioListener ();

			/// Play the video
			Vungle.playAd (false, string.Empty);
			print ("PlayVideo");
		} else {

			// The audio listener is paused only when an ad plays, so this branch has nothing to
			// unpause. Outside the store nothing is shown.
			if (IsStore) {
				Debug.Log ("No ads availible");

				/// Setting the new text
				AFTER_VIDEO_VUNGLE_POPUP.transform.GetChild (0).transform.GetChild (0).gameObject.GetComponent<LabelLanguageSetter> ().SetNewText ("NoVungleAds");

				AFTER_VIDEO_VUNGLE_POPUP.SetActive(true);
			}

		}
	}

	/// <summary>
	/// Flurry tracking with parameters
	/// </summary>
	/// <param name="FlurryEvent">Flurry event.</param>
	/// <param name="FlurryParameters">Flurry parameters.</param>
	public void FlurryTrackEvent(string FlurryEvent, Dictionary<string, string> FlurryParameters){

		/// The target itself
		IAnalytics sharedTransition = MonoSingleton<Flurry>.Instance;

		/// Loging the events
		sharedTransition.LogEvent (FlurryEvent, FlurryParameters);

		Debug.Log ("Flurry Track Event with parameters: " + FlurryEvent);
		
	}

	/// <summary>
	/// Flurry tracking without parameters
	/// </summary>
	/// <param name="FlurryEvent">Flurry event.</param>
	public void FlurryTrackEvent(string FlurryEvent){

		/// The target itself
		IAnalytics sharedTransition = MonoSingleton<Flurry>.Instance;

		/// Loging the events
		sharedTransition.LogEvent (FlurryEvent);

		Debug.Log ("Flurry Track Event without parameters: " + FlurryEvent);
		
	}

	/// <summary>
	/// Only run on editor
	/// </summary>
	/// <param name="condition">If set to <c>true</c> condition.</param>
	/// <param name="message">Message.</param>
	/// <param name="context">Context.</param>
	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	void Assert(bool condition, string message, UnityEngine.Object context){
		if(!condition) {
			Debug.LogError(message, context);	
		}
	}

	/// <summary>
	/// Only run on editor
	/// </summary>
	/// <param name="target">Target.</param>
	/// <param name="message">Message.</param>
	/// <param name="context">Context.</param>
	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	void AssertNotNull(object target, string message, UnityEngine.Object context){

	}

	/// <summary>
	/// Chartboost ad.
	/// </summary>
	private void startChartboost() {
		ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);

	}

	/// <summary>
	/// Shows the chartboost ad.
	/// </summary>
	public void ShowChartboostAd(){
		ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
	}

	void Start(){

		//Persistence over level loads
		DontDestroyOnLoad (gameObject);

		///Vungle ad
		startVungle ();

		///Chartboost ad
		startChartboost ();

		///Init Unibill
		Unibiller.onBillerReady += onBillerReady;
		// Both handlers are attached before Initialise, so a ready or purchase event raised during
		// start-up is not missed.
		Unibiller.onPurchaseCompleteEvent += onPurchaseComplete;
		Unibiller.Initialise();

		///Flurry Session starting
		IAnalytics sharedTransition = MonoSingleton<Flurry>.Instance;
		////all levels for debugging
		sharedTransition.SetLogLevel (LogLevel.All);
		// Here the order is iOS then Android, the reverse of Vungle.init.
		sharedTransition.StartSession (FlurryAppIDIOS, FlurryAppIDAndroid);

	}
	
	void OnApplicationQuit(){
		// Unibill handlers live for the whole session and are detached only at quit.
		Unibiller.onBillerReady -= onBillerReady;
		Unibiller.onPurchaseCompleteEvent -= onPurchaseComplete;
		
	}

	/// <summary>
	/// Subscribing here and removing in OnDisable keeps re-enables from adding duplicate handlers.
	/// </summary>
	void OnEnable() {
		///Events added: Ad ends, start and availibe
		Vungle.onAdEndedEvent += AdEndedEvent;
		Vungle.onAdStartedEvent += AdStartedEvent;
		Vungle.onCachedAdAvailableEvent += CachedAdAvailableEvent;

	}

	void OnDisable() {
		///Events deleted
		Vungle.onAdEndedEvent -= AdEndedEvent;
		Vungle.onAdStartedEvent -= AdStartedEvent;
		Vungle.onCachedAdAvailableEvent -= CachedAdAvailableEvent;

	}

}
