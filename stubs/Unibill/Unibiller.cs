// Stand-in for the Unibill in-app purchase plug-in: a virtual-currency ledger in PlayerPrefs; real-money purchases stay unpaid.
using System;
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

    // No store answers here, so an item's localised price stays unknown.
    public static PurchasableItem GetPurchasableItemById(string id) => new PurchasableItem(id, null);

    // No payment can be taken here: the purchase stays unpaid and nothing is credited.
    public static void initiatePurchase(string id, string developerPayload = "")
    {
        Debug.Log("Purchase of " + id + " not paid: no store here.");
    }

    public static void restoreTransactions() { }
    public static void clearTransactions() { }
}
