// Stand-in for the Heyzap SDK, an ad service that is not rebuilt. Started with a non-empty publisher
// id, its "heyzap" network is initialised and has ads while standInReady holds; Show prints the ad.
using UnityEngine;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;
        public static bool standInReady = true;
        static bool started;
        internal static bool Ready { get { return started && standInReady; } }
        internal static void Reset() { standInReady = true; started = false; }

        public static void Start(string publisherId, int options)
        {
            started = !string.IsNullOrEmpty(publisherId);
            Debug.Log("Heyzap started with publisher id " + publisherId);
        }

        public static bool IsNetworkInitialized(string network) { return started && network == "heyzap"; }
    }

    public static class HZInterstitialAd
    {
        public static bool IsAvailable() { return HeyzapAds.Ready; }
        public static void Show() { if (IsAvailable()) Debug.Log("Heyzap interstitial shown"); }
    }

    public static class HZVideoAd
    {
        public static void Fetch() { }
        public static bool IsAvailable() { return HeyzapAds.Ready; }
        public static void Show() { if (IsAvailable()) Debug.Log("Heyzap video shown"); }
    }

    public static class HZIncentivizedAd
    {
        public static void Fetch() { }
    }

    public class HZBannerShowOptions
    {
        public string Position;
    }

    public static class HZBannerAd
    {
        public static void ShowWithOptions(HZBannerShowOptions options) { if (HeyzapAds.Ready) Debug.Log("Heyzap banner shown at " + options.Position); }
        public static void Hide() { Debug.Log("Heyzap banner hidden"); }
    }
}
