// Stand-in for the Heyzap ad service: Fetch makes an ad available; Show of an available ad sends "show",
// for a rewarded one "incentivized_result_complete", then "hide", and uses it up; with none, "failed".
using System;

namespace Heyzap
{
    /// <summary>
    /// Start here only prints a line and ignores the publisher id and options, while Heyzap's Start
    /// starts its SDK with them.
    /// </summary>
    public static class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;

        public static void Start(string publisherId, int options) => Console.WriteLine("Heyzap: started");
    }

    class FullScreenAd
    {
        readonly string kind;
        readonly bool rewarded;
        bool available;
        internal Action<string, string> listener;

        internal FullScreenAd(string kind, bool rewarded)
        {
            this.kind = kind;
            this.rewarded = rewarded;
        }

        void Send(string state)
        {
            Console.WriteLine("Heyzap " + kind + ": " + state);
            listener?.Invoke(state, "");
        }

        internal bool IsAvailable() => available;

        /// <summary>
        /// Fetch makes the ad available at once and never fails, unlike Heyzap's network fetch.
        /// </summary>
        internal void Fetch()
        {
            available = true;
            Send("available");
        }

        /// <summary>
        /// No ad is actually displayed: "hide" follows "show" immediately, and a rewarded ad always
        /// completes, where Heyzap reports an incomplete result if the viewer skips it.
        /// </summary>
        internal void Show()
        {
            if (!available)
            {
                Send("failed");
                return;
            }
            available = false;
            Send("show");
            if (rewarded)
                Send("incentivized_result_complete");
            Send("hide");
        }
    }

    public static class HZInterstitialAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);
        static readonly FullScreenAd ad = new FullScreenAd("interstitial", false);

        public static bool IsAvailable() => ad.IsAvailable();

        public static void Fetch() => ad.Fetch();

        public static void Show() => ad.Show();

        public static void SetDisplayListener(AdDisplayListener listener) => ad.listener = listener.Invoke;
    }

    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);
        static readonly FullScreenAd ad = new FullScreenAd("incentivized", true);

        public static bool IsAvailable() => ad.IsAvailable();

        public static void Fetch() => ad.Fetch();

        public static void Show() => ad.Show();

        public static void SetDisplayListener(AdDisplayListener listener) => ad.listener = listener.Invoke;
    }

    public class HZBannerShowOptions
    {
        public const string POSITION_TOP = "top";
        public string Position;
    }

    public static class HZBannerAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);
        static AdDisplayListener listener;

        /// <summary>Where the banner shows, or null while it is hidden.</summary>
        public static string shownAt;

        public static void ShowWithOptions(HZBannerShowOptions options)
        {
            shownAt = options.Position;
            Console.WriteLine("Heyzap banner: shown at " + shownAt);
            listener?.Invoke("loaded", "");
        }

        public static void Hide()
        {
            shownAt = null;
            Console.WriteLine("Heyzap banner: hidden");
        }

        public static void SetDisplayListener(AdDisplayListener l) => listener = l;
    }
}
