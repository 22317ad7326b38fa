/*
 * Shows the price of a currency pack and starts its in-app purchase through Unibiller when the
 * button is clicked. Start first fills the price label from the local currency database, then
 * swaps in the store's localized price once Unibiller is initialised and has one. Until then it
 * retries every half second. The first button to start also finds and hides the shared web-loading
 * sprite, kept in static fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BuyCurrencyButton : MonoBehaviour {

	public NVStoreAssets.VirtualItemIds ToBuy;
	public GameObject PriceLabelObj;
	private UILabel PriceLabel;
	private UILabel QuantityLabel;
	
	public static TweenScale webLoading;
	public static UISpriteAnimation webSprite;
	
	public static GameObject webLoadingObj = null;
	
	/// <summary>
	/// ToBuy's integer value indexes this array, so the order must match the VirtualItemIds enum;
	/// for example, value 6 selects "Few Bills".
	/// </summary>
	private string[] CurrencyNames = new string[]{
		"Few Diamonds" , 
		"Bunch Of Diamonds" ,
		"Container Of Diamonds" ,
		"Bag Of Diamonds" ,
		"Briefcase Of Diamonds" ,
		"Safe Box Of Diamonds" ,
		"Few Bills" ,
		"Wallet Of Bills" ,
		"Bunch Of Bills" ,
		"Bag Of Bills" ,
		"Briefcase Of Bills" ,
		"Safe Box Of Bills"
	};

	private void Start ()
	{	
		// These fields are static and shared by every button, so only the first Start that finds
		// them null does the lookup.
		if(webLoading == null) {
			webLoadingObj = GameObject.Find ("WebLoadingSprite");
			webLoading = webLoadingObj.GetComponent<TweenScale>();
			webSprite = GameObject.Find ("WebLoadingSprite/Loading").GetComponent<UISpriteAnimation>();
			webSprite.enabled = false;
			webLoadingObj.SetActive(false);
		}
		
		// Without a label object the price setup is skipped, but OnClick still works.
		if (PriceLabelObj == null)
		{
			return;
		}
		
		PriceLabel = PriceLabelObj.GetComponent<UILabel>();
	
		Dictionary<string, NVStoreAssets.CurrencyInfoData> CurrencyDatabase;
		NVStoreAssets.LoadCurrencyStuff(out CurrencyDatabase);
		
		NVStoreAssets.CurrencyInfoData CurrencyData;
		CurrencyDatabase.TryGetValue(CurrencyNames[(int)ToBuy],out CurrencyData);
		
		PriceLabel.text = CurrencyData.Price.ToString();

		if (Unibiller.Initialised)
		{
			PurchasableItem PI = Unibiller.GetPurchasableItemById(ToBuy.ToString());
			
			if (PI.localizedPriceString == null)
			{
				StartCoroutine(initializePrices());
			}
			else
			{
				Debug.Log(ToBuy.ToString() + PI.localizedPriceString);
				PriceLabel.text = PI.localizedPriceString;
			}
		}
		else
		{
			StartCoroutine(initializePrices());
		}
	}

	IEnumerator initializePrices()
	{
		// Each retry starts a new coroutine instead of looping, so polling continues until a
		// localized price is available.
		yield return new WaitForSeconds(0.5f);
		
		
		if (Unibiller.Initialised)
		{
			PurchasableItem PI = Unibiller.GetPurchasableItemById(ToBuy.ToString());
			
			if (PI.localizedPriceString == null)
			{
				StartCoroutine(initializePrices());
			}
			else
			{
				Debug.Log(ToBuy.ToString() + PI.localizedPriceString);
				PriceLabel.text = PI.localizedPriceString;
			}
		}
		else
		{
			StartCoroutine(initializePrices());
		}
	}
	
	private bool IsNullOrWhiteSpace (string value) {
		return ((value == null) || (value.Trim() == string.Empty));
	}
	
	private void OnClick() 
	{

		if (Unibiller.Initialised)
		{
			// The store item id is the enum name of ToBuy, the same id used for the price lookup.
			Unibiller.initiatePurchase(ToBuy.ToString(),"");
			
			Player.UpdateHardCurrency();
			Player.UpdateSoftCurrency();
			LorlabexPlugins.GetInstance().FlurryTrackEvent(ToBuy.ToString());
			Debug.Log("comprando: " + ToBuy.ToString());
		}

	}
}
