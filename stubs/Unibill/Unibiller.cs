// Stand-in for the Unibill in-app purchase plug-in: a virtual-currency ledger in PlayerPrefs; real-money purchases stay unpaid.
using System;
using System.Collections.Generic;
using UnityEngine;

// The game imports this namespace; a namespace only reaches another assembly through a type in it.
namespace Unibill
{
    internal static class NamespaceMarker { }
}

public enum UnibillState { SUCCESS }

public class PurchasableItem
{
    public PurchasableItem(string name, string localizedPriceString)
    {
        this.name = name;
        this.localizedPriceString = localizedPriceString;
    }

    public string name { get; private set; }
    public string localizedPriceString { get; private set; }
}

public class PurchaseEvent
{
    public PurchaseEvent(PurchasableItem purchasedItem)
    {
        PurchasedItem = purchasedItem;
    }

    public PurchasableItem PurchasedItem { get; private set; }
}

public static class Unibiller
{
    private static readonly Dictionary<string, string> Prices = new Dictionary<string, string>
    {
        { "NVK_FEW_DIAMONDS_REAL", "$0.99" }, { "NVK_BUNCH_DIAMONDS_REAL", "$4.99" },
        { "NVK_CONTAINER_DIAMONDS_REAL", "$9.99" }, { "NVK_BAG_DIAMONDS_REAL", "$19.99" },
        { "NVK_BRIEFCASE_DIAMONDS_REAL", "$49.99" }, { "NVK_SAFEBOX_DIAMONDS_REAL", "$99.99" },
        { "NVK_FEW_BILLS_REAL", "$0.99" }, { "NVK_WALLET_BILLS_REAL", "$4.99" },
        { "NVK_BUNCH_BILLS_REAL", "$9.99" }, { "NVK_BAG_BILLS_REAL", "$19.99" },
        { "NVK_BRIEFCASE_BILLS_REAL", "$49.99" }, { "NVK_SAFEBOX_OF_BILLS", "$99.99" }
    };

    public static event Action<UnibillState> onBillerReady;
    public static event Action<PurchaseEvent> onPurchaseCompleteEvent;

    public static bool Initialised { get; private set; }

    public static void Initialise()
    {
        Initialised = true;
        onBillerReady?.Invoke(UnibillState.SUCCESS);
    }

    // The ledger: one PlayerPrefs int per currency, e.g. "unibill_balance_Diamonds".
    private static string BalanceKey(string currency) => "unibill_balance_" + currency;

    public static decimal GetCurrencyBalance(string currency) => PlayerPrefs.GetInt(BalanceKey(currency), 0);

    public static void CreditBalance(string currency, int amount) =>
        PlayerPrefs.SetInt(BalanceKey(currency), PlayerPrefs.GetInt(BalanceKey(currency), 0) + amount);

    // False, and nothing changes, when the balance is short.
    public static bool DebitBalance(string currency, int amount)
    {
        int balance = PlayerPrefs.GetInt(BalanceKey(currency), 0);
        if (balance < amount)
        {
            return false;
        }
        PlayerPrefs.SetInt(BalanceKey(currency), balance - amount);
        return true;
    }

    public static PurchasableItem GetPurchasableItemById(string id)
    {
        string price;
        return Prices.TryGetValue(id, out price) ? new PurchasableItem(id, price) : null;
    }

    // No payment can be taken here: the purchase stays unpaid and nothing is credited.
    public static void initiatePurchase(string id, string developerPayload = "")
    {
        Debug.Log("Purchase of " + id + " not paid: no store here.");
    }

    public static void restoreTransactions() { }
    public static void clearTransactions() { }
}
