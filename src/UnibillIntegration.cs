/*
 * Connects the game to the store library. On Awake it records itself as instance and caches the
 * two items' price strings. While enabled, it listens for completed purchases. It forwards
 * purchase and restore requests to the library. A completed remove-ads or ball purchase sets that
 * item's flag in the protected prefs, and every completion saves them.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// Billing: the store's prices for the labels, purchases and restores. A completed purchase, new or
/// restored, unlocks what its item stands for.
/// </summary>
public class UnibillIntegration : MonoBehaviour
{
    public const string REMOVE_ADS_ITEM = "com.ixbedor.doublejuggle.removeads";

    public const string BALL_ITEM = "com.example.doublejuggle.ball";

    public static UnibillIntegration instance;

    public static string ballPrice = string.Empty;

    public static string removeAdsPrice = string.Empty;

    void Awake()
    {
        instance = this;
        // Prices are read once at Awake and remain empty strings until then.
        ballPrice = Unibiller.GetPrice(BALL_ITEM);
        removeAdsPrice = Unibiller.GetPrice(REMOVE_ADS_ITEM);
    }

    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps a disabled object from receiving
        // purchase callbacks.
        Unibiller.onPurchaseComplete += OnPurchaseComplete;
    }

    void OnDisable()
    {
        Unibiller.onPurchaseComplete -= OnPurchaseComplete;
    }

    public void PurchaseItem(string itemId)
    {
        Unibiller.initiatePurchase(itemId);
    }

    public void RestoreTransactions()
    {
        Unibiller.restoreTransactions();
    }

    void OnPurchaseComplete(string itemId)
    {
        if(itemId == REMOVE_ADS_ITEM)
        {
            ObscuredPrefs.SetBool(Prefs.AdsRemoved, true);
        }
        else if(itemId == BALL_ITEM)
        {
            ObscuredPrefs.SetBool(Prefs.IAPBallPurchased, true);
        }
        ObscuredPrefs.Save();
    }
}
