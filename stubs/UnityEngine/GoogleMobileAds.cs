// Stand-in for the Google Mobile Ads (AdMob) SDK, an ad service that is not rebuilt. An ad unit with a
// non-empty id loads and is ready while standInReady holds; Show prints the ad and raises the SDK's
// own callbacks (closed, rewarded). A test may clear standInReady to reach the fallbacks.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static bool standInReady = true;
        public static void Initialize(string appId) { Debug.Log("AdMob initialised with app id " + appId); }
        internal static void Reset() { standInReady = true; RewardBasedVideoAd.Instance = new RewardBasedVideoAd(); }
    }

    public class AdRequest
    {
        public class Builder { public AdRequest Build() { return new AdRequest(); } }
    }

    public class AdSize { public static readonly AdSize SmartBanner = new AdSize(); }
    public enum AdPosition { Top, Bottom }
    public class AdFailedToLoadEventArgs : EventArgs { }
    public class Reward : EventArgs { }

    public class BannerView
    {
        readonly string adUnitId;
        bool loaded;
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { this.adUnitId = adUnitId; }
        public void LoadAd(AdRequest request) { loaded = !string.IsNullOrEmpty(adUnitId); }
        public void Show() { if (loaded && MobileAds.standInReady) Debug.Log("AdMob banner shown: " + adUnitId); }
        public void Hide() { Debug.Log("AdMob banner hidden: " + adUnitId); }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;
        public event EventHandler<EventArgs> OnAdLoaded, OnAdClosed;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request)
        {
            // Loading finishes within this call here, raising OnAdLoaded or OnAdFailedToLoad
            // before LoadAd returns; the real SDK loads over the network and raises these events
            // later.
            loaded = !string.IsNullOrEmpty(adUnitId) && MobileAds.standInReady;
            if (loaded) { if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty); }
            else if (OnAdFailedToLoad != null) OnAdFailedToLoad(this, new AdFailedToLoadEventArgs());
        }
        public bool IsLoaded() { return loaded && MobileAds.standInReady; }
        public void Show()
        {
            if (!IsLoaded()) return;
            loaded = false;
            Debug.Log("AdMob interstitial shown: " + adUnitId);
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; internal set; } = new RewardBasedVideoAd();
        string adUnitId;
        bool loaded;
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId) { this.adUnitId = adUnitId; loaded = !string.IsNullOrEmpty(adUnitId); }
        public bool IsLoaded() { return loaded && MobileAds.standInReady; }
        public void Show()
        {
            if (!IsLoaded()) return;
            loaded = false;
            Debug.Log("AdMob rewarded video shown: " + adUnitId);
            // The reward is raised at once inside Show, with nothing watched, whereas the real SDK
            // rewards only after the user has watched the video.
            if (OnAdRewarded != null) OnAdRewarded(this, new Reward());
        }
    }
}
