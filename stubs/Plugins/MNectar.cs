// Stand-in for the mNectar ad service (rewardable ads): requestRewardable loads one; showRewardable of a
// ready one sends will show, did show, should reward user, will dismiss and did dismiss, else failed.
using System;
using System.Collections.Generic;

public static class MNectarManager
{
    public static event Action<string> onRewardableLoadedEvent, onRewardableFailedEvent, onRewardableWillShowEvent,
        onRewardableDidShowEvent, onRewardableWillDismissEvent, onRewardableDidDismissEvent, onRewardableClickedEvent;
    public static event Action<string, string, string> onRewardableShouldRewardUserEvent;

    internal static void Loaded(string adUnit) => onRewardableLoadedEvent?.Invoke(adUnit);

    internal static void Failed(string adUnit) => onRewardableFailedEvent?.Invoke(adUnit);

    internal static void Shown(string adUnit)
    {
        onRewardableWillShowEvent?.Invoke(adUnit);
        onRewardableDidShowEvent?.Invoke(adUnit);
        onRewardableShouldRewardUserEvent?.Invoke(adUnit, "coins", "1");
        onRewardableWillDismissEvent?.Invoke(adUnit);
        onRewardableDidDismissEvent?.Invoke(adUnit);
    }
}

public static class MNectar
{
    static readonly HashSet<string> ready = new HashSet<string>();

    public static void initAdUnit(string adUnitId, Dictionary<string, string> extras) => Console.WriteLine("MNectar: ad unit " + adUnitId);

    /// <summary>
    /// The ad loads at once and never fails, whereas a real ad request finishes later over the
    /// network and can fail.
    /// </summary>
    public static void requestRewardable(string adUnitId)
    {
        ready.Add(adUnitId);
        Console.WriteLine("MNectar: rewardable loaded");
        MNectarManager.Loaded(adUnitId);
    }

    public static bool isRewardableReady(string adUnitId) => ready.Contains(adUnitId);

    public static void showRewardable(string adUnitId)
    {
        Console.WriteLine("MNectar: show rewardable");
        if (ready.Remove(adUnitId))
            MNectarManager.Shown(adUnitId);
        else
            MNectarManager.Failed(adUnitId);
    }
}
