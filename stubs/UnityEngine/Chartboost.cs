// Stand-in for the Chartboost SDK, an ad service that is not rebuilt. Created with a non-empty app id
// it is initialised and has ads while standInReady holds; a show prints the ad and raises the SDK's
// own callbacks (closed, completed), or the failure to load when it has none.
using System;
using UnityEngine;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation("Default");
        readonly string location;
        CBLocation(string location) { this.location = location; }
        public override string ToString() { return location; }
    }

    public enum CBImpressionError { Internal, NoAdFound }

    public static class Chartboost
    {
        public static bool standInReady = true;
        static bool initialized;
        public static event Action<CBLocation> didCloseInterstitial, didDismissRewardedVideo, didCloseRewardedVideo;
        public static event Action<CBLocation, int> didCompleteRewardedVideo;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;

        internal static void Reset()
        {
            standInReady = true;
            initialized = false;
            didCloseInterstitial = didDismissRewardedVideo = didCloseRewardedVideo = null;
            didCompleteRewardedVideo = null;
            didFailToLoadRewardedVideo = null;
        }

        public static void CreateWithAppId(string appId, string appSignature)
        {
            initialized = !string.IsNullOrEmpty(appId);
            Debug.Log("Chartboost started with app id " + appId);
        }

        public static bool isInitialized() { return initialized; }
        public static bool hasInterstitial(CBLocation location) { return initialized && standInReady; }
        public static bool hasRewardedVideo(CBLocation location) { return initialized && standInReady; }
        /// <summary>
        /// Caching does nothing here, unlike the SDK, which fetches an ad; readiness comes only
        /// from standInReady and the app id.
        /// </summary>
        public static void cacheInterstitial(CBLocation location) { }
        public static void cacheRewardedVideo(CBLocation location) { }

        public static void showInterstitial(CBLocation location)
        {
            if (!hasInterstitial(location)) return;
            Debug.Log("Chartboost interstitial shown at " + location);
            if (didCloseInterstitial != null) didCloseInterstitial(location);
        }

        public static void showRewardedVideo(CBLocation location)
        {
            if (!hasRewardedVideo(location))
            {
                if (didFailToLoadRewardedVideo != null) didFailToLoadRewardedVideo(location, CBImpressionError.NoAdFound);
                return;
            }
            Debug.Log("Chartboost rewarded video shown at " + location);
            // Both events fire at once inside the call, where the SDK raises them later, as the
            // video plays out.
            if (didCompleteRewardedVideo != null) didCompleteRewardedVideo(location, 1);
            if (didCloseRewardedVideo != null) didCloseRewardedVideo(location);
        }
    }
}
