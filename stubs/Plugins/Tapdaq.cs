// Stand-in for the Tapdaq ad service: an interstitial for portrait ("0") is loaded and reported to each new
// subscriber; ShowInterstitial shows it, then closes it.
using System;

public static class Tapdaq
{
    /// <summary>The loaded interstitial is reported once, to each subscriber as it subscribes; none is kept.</summary>
    public static event Action<string> hasInterstitialsAvailableForOrientation
    {
        add => value("0");
        remove { }
    }

    public static event Action didCloseInterstitial;

    public static void ShowInterstitial()
    {
        Console.WriteLine("Tapdaq: interstitial shown");
        didCloseInterstitial?.Invoke();
    }
}
