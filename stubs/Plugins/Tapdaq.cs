// Stand-in for the Tapdaq ad service: an interstitial for portrait ("0") is loaded and reported to each new
// subscriber; ShowInterstitial shows it, then closes it.
using System;

public static class Tapdaq
{
    static Action<string> available;

    public static event Action<string> hasInterstitialsAvailableForOrientation
    {
        add
        {
            available += value;
            value("0");
        }
        remove => available -= value;
    }

    public static event Action didCloseInterstitial;

    public static void ShowInterstitial()
    {
        Console.WriteLine("Tapdaq: interstitial shown");
        didCloseInterstitial?.Invoke();
    }
}
