/*
 * Loads the currency price table. The "Currency" text resource is parsed as a JSON array, and each
 * object's Price string is stored under its Name.
 */
using System.Collections.Generic;

public class NVStoreAssets {

	public enum VirtualItemIds {
        NVK_FEW_DIAMONDS_REAL,
        NVK_BUNCH_DIAMONDS_REAL,
        NVK_CONTAINER_DIAMONDS_REAL,
        NVK_BAG_DIAMONDS_REAL,
        NVK_BRIEFCASE_DIAMONDS_REAL,
        NVK_SAFEBOX_DIAMONDS_REAL,
        NVK_FEW_BILLS_REAL,
        NVK_WALLET_BILLS_REAL,
        NVK_BUNCH_BILLS_REAL,
        NVK_BAG_BILLS_REAL,
        NVK_BRIEFCASE_BILLS_REAL,
        NVK_SAFEBOX_OF_BILLS
	};

	
	public static void LoadCurrencyStuff(out Dictionary<string, CurrencyInfoData> _dic)
	{
		_dic = new Dictionary<string, CurrencyInfoData>();
		
		UnityEngine.TextAsset currencyText = (UnityEngine.TextAsset) UnityEngine.Resources.Load("Currency", typeof(UnityEngine.TextAsset));
        string raw = currencyText.text;
        // The text is already copied into raw, so the asset can be unloaded before parsing.
        UnityEngine.Resources.UnloadAsset(currencyText);
		
		
		Boomlagoon.JSON.JSONArray customJSON = Boomlagoon.JSON.JSONArray.Parse(raw);
		
		for(int i = 0; i < customJSON.Length; ++i)
		{
			Boomlagoon.JSON.JSONValue customObj = customJSON[i];

            string price = customObj.Obj.GetString("Price");
			// Dictionary.Add throws ArgumentException on a repeated Name, so each Name in the
			// resource must be unique.
			_dic.Add(customObj.Obj.GetString("Name"), new CurrencyInfoData(price));
		}
		
	}
	
	
	public class CurrencyInfoData
	{
		/// <summary>
		/// Holds the price exactly as the JSON string; it is not parsed to a number.
		/// </summary>
		public string Price;
		
		public CurrencyInfoData(string _price)
		{
			Price = _price;
		}
		
	}
	
}
