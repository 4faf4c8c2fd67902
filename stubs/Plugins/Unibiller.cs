// Stand-in for the Unibill billing service. It answers unpaid: a purchase fails and a restore finds nothing,
// unless a test's own call has set paysForTesting; nothing else sets it.
using System;
using System.Collections.Generic;

public static class Unibiller
{
    static readonly Dictionary<string, string> prices = new Dictionary<string, string>
    {
        ["com.ixbedor.doublejuggle.removeads"] = "$1.99",
        ["com.example.doublejuggle.ball"] = "$0.99",
    };
    static readonly List<string> transactions = new List<string>();

    /// <summary>For tests only: the store takes the payment.</summary>
    public static bool paysForTesting;

    public static event Action<string> onPurchaseComplete;

    /// <summary>The store's price of the item, or "" for an unknown one.</summary>
    public static string GetPrice(string itemId) => prices.TryGetValue(itemId, out string price) ? price : "";

    public static void initiatePurchase(string itemId)
    {
        bool paid = paysForTesting && prices.ContainsKey(itemId);
        Console.WriteLine("Unibiller: purchase of " + itemId + (paid ? " complete" : " failed"));
        if (paid)
        {
            transactions.Add(itemId);
            onPurchaseComplete?.Invoke(itemId);
        }
    }

    public static void restoreTransactions()
    {
        Console.WriteLine("Unibiller: restoring " + transactions.Count + " purchase(s)");
        transactions.ForEach(t => onPurchaseComplete?.Invoke(t));
    }

    public static void clearTransactions() => transactions.Clear();
}
