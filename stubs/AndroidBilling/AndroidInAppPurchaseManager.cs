// Stand-in for the Android billing plugin's AndroidInAppPurchaseManager (no store here: every purchase answers unpaid).
using System;
using UnityEngine;

public class AndroidInAppPurchaseManager
{
    static AndroidInAppPurchaseManager _client;
    static bool _answerPaid;

    public static event Action<BillingResult> ActionProductPurchased;

    readonly AndroidInventory _inventory = new AndroidInventory();

    static AndroidInAppPurchaseManager()
    {
        EngineHost.Cleared += Reset;
        Reset();
    }

    static void Reset()
    {
        _client = new AndroidInAppPurchaseManager();
        _answerPaid = false;
        ActionProductPurchased = null;
    }

    public static AndroidInAppPurchaseManager Client
    {
        get { return _client; }
    }

    public AndroidInventory Inventory
    {
        get { return _inventory; }
    }

    public void Purchase(string SKU)
    {
        BillingResult result = new BillingResult(_answerPaid, SKU);
        if (ActionProductPurchased != null)
            ActionProductPurchased(result);
    }

    // Stand-in only: a test's own call makes purchases answer paid.
    public static void SetAnswerPaidForTest(bool paid)
    {
        _answerPaid = paid;
    }
}
