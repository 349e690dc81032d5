// Stand-in for Unibill's Unibiller: the game's catalogue (in the order the code indexes it); no store
// can be reached, so every purchase fails unless a test sets TestPurchasesSucceed.
#pragma warning disable 0067 // events the game subscribes to but nothing here raises
using System;
using UnityEngine;

public enum UnibillState { SUCCESS, SUCCESS_WITH_ERRORS, CRITICAL_ERROR }

public class PurchasableItem
{
    public string Id { get; private set; }
    public string localizedTitle { get; private set; }
    public string localizedPriceString { get; private set; }

    internal PurchasableItem(string id, string title, string price)
    {
        Id = id;
        localizedTitle = title;
        localizedPriceString = price;
    }
}

public class PurchaseEvent
{
    public PurchasableItem PurchasedItem { get; private set; }
    public string Receipt { get; private set; }

    internal PurchaseEvent(PurchasableItem item, string receipt)
    {
        PurchasedItem = item;
        Receipt = receipt;
    }
}

public class Unibiller
{
    // Only a test sets this: purchases then complete (with a receipt the receipt check still refuses).
    public static bool TestPurchasesSucceed = false;

    public static event Action<UnibillState> onBillerReady;
    public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
    public static event Action<PurchasableItem> onPurchaseFailed;
    public static event Action<PurchasableItem> onPurchaseCancelled;
    public static event Action<bool> onTransactionsRestored;

    static int receipts;

    public static readonly PurchasableItem[] AllPurchasableItems = Catalogue();

    static PurchasableItem[] Catalogue()
    {
        string[] trails = { "triangletrail", "squaretrail", "tripletrail", "sparketrail", "rippletrail",
            "snowflaketrail", "rainbowtrail", "cashtrail", "bubbletrail", "xotrail", "hextrail", "h2otrail",
            "magmatrail", "confettitrail", "sawtrail", "bwtrail", "3dtrail", "smoketrail", "inktrail",
            "pixeltrail", "binarytrail", "bftrail" };
        var ids = new System.Collections.Generic.List<string>
            { "increasemaxlives", "refilllives", "removeads", "shieldbundlex2", "timebundlex2", "unlocktrails", "vippackage" };
        ids.AddRange(trails);                                                            // 7..28
        for (int c = 2; c <= 6; c++) ids.Add("unlockchapter" + c);                       // 29..33
        ids.AddRange(new[] { "hearttrail", "bronzetrail", "silvertrail", "goldtrail",   // 34..37
            "increasemaxliveslarge",                                                      // 38
            "lifebundletiny", "lifebundlesmall", "lifebundlemedium", "lifebundlelarge",   // 39..44
            "lifebundlehuge", "lifebundlemega",
            "shieldbundlex12", "timebundlex12", "unlimitedlives" });                     // 45..47
        var items = new PurchasableItem[ids.Count];
        for (int i = 0; i < items.Length; i++) items[i] = new PurchasableItem(ids[i], ids[i], Price(ids[i]));
        return items;
    }

    static string Price(string id)
    {
        switch (id)
        {
            // Fixed dollar strings stand in for the localised prices that Unibill takes from the
            // store. Titles are the ids themselves (see Catalogue).
            case "vippackage": case "unlocktrails": case "unlimitedlives": case "lifebundlemega": return "$4.99";
            case "lifebundlehuge": case "shieldbundlex12": case "timebundlex12": case "increasemaxliveslarge": return "$2.99";
            case "removeads": case "lifebundlelarge": return "$1.99";
            default: return "$0.99";
        }
    }

    public static void Initialise()
    {
        Debug.Log("Unibill: initialised with " + AllPurchasableItems.Length + " items (no store reachable)");
        // Readiness is reported at once, inside Initialise, always as SUCCESS, rather than after a
        // store answers.
        if (onBillerReady != null) onBillerReady(UnibillState.SUCCESS);
    }

    public static void initiatePurchase(PurchasableItem item)
    {
        if (TestPurchasesSucceed)
        {
            Debug.Log("Unibill: test purchase of " + item.Id + " completes");
            if (onPurchaseCompleteEvent != null) onPurchaseCompleteEvent(new PurchaseEvent(item, "test-receipt-" + (++receipts)));
            return;
        }
        Debug.Log("Unibill: purchase of " + item.Id + " failed (no store here)");
        if (onPurchaseFailed != null) onPurchaseFailed(item);
    }

    public static void restoreTransactions()
    {
        Debug.Log("Unibill: restore transactions, nothing to restore");
        if (onTransactionsRestored != null) onTransactionsRestored(true);
    }
}
