using System.Collections.Generic;
using System.Linq;
using ChartboostSDK;
using GoogleMobileAds.Api;
using Heyzap;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class AdTests
{
    [Fact]
    public void BannerIsShownAndHidden()
    {
        using World w = new World().Start();
        // Output is read and dropped first, so the Output checked after the next calls holds only
        // the lines they print; the same step recurs before each checked action below.
        w.Output();
        w.Ads.ShowBanner();
        Assert.Contains("AdMob banner shown: admob-banner-demo", w.Output());
        w.Ads.HideBanner();
        Assert.Contains("AdMob banner hidden", w.Output());
    }

    [Fact]
    public void PlacementsShowThePickedNetworkElseTheirFallbacksAndNothingOnceAdsAreRemoved()
    {
        using World w = new World().Start();
        w.Output();
        w.Ads.OnHomeButton();
        Assert.Contains("AdMob interstitial shown", w.Output());
        w.Ads.OnGamePause();
        Assert.Contains("Chartboost interstitial shown", w.Output());
        w.Ads.OnExitScreen();
        Assert.Contains("Heyzap interstitial shown", w.Output());

        // With AdMob not ready, the home-button placement falls back to the Unity Ads video.
        MobileAds.standInReady = false;
        w.Ads.OnHomeButton();
        Assert.Contains("Unity Ads shows video ad", w.Output());
        // AdMob stays cleared from above; with these three cleared too, the game-fail placement
        // falls back to the cross-promotion video dialog.
        Advertisement.standInReady = Chartboost.standInReady = HeyzapAds.standInReady = false;
        w.Ads.OnGameFail();
        Assert.NotNull(w.Dialog("CrossPromoVideo(Clone)"));

        PlayerPrefs.SetString("RemoveAds", "true");
        MobileAds.standInReady = Advertisement.standInReady = Chartboost.standInReady = HeyzapAds.standInReady = true;
        w.Output();
        w.Ads.OnLoading();
        w.Ads.OnMoreGames();
        Assert.DoesNotContain("network", w.Output());
    }

    [Fact]
    public void PlacementWeightsPickTheirNetworkAndAZeroWeightNeverWins()
    {
        using World w = new World().Start();
        // Placement 0 gets AdMob at weight 0 and Unity at weight 100; the checks below expect
        // OnLoading to go to Unity.
        w.Ads.allPlacements.placements[0] = new Placement { networkName = new List<string> { "Admob", "Unity" }, value = new List<int> { 0, 100 } };
        // Finds the first seed whose first Random.Range(0, 100) gives 0, so if OnLoading's first
        // draw is that range it gets the lowest roll, where the zero-weight first entry must still
        // lose.
        int seed = Enumerable.Range(0, 100000).First(s => { UnityEngine.Random.InitState(s); return UnityEngine.Random.Range(0, 100) == 0; });
        UnityEngine.Random.InitState(seed);
        w.Output();
        w.Ads.OnLoading();
        string log = w.Output();
        Assert.Contains("network Unity", log);
        Assert.Contains("Unity Ads shows video ad", log);
    }

    [Fact]
    public void RewardedVideosReportTheirResults()
    {
        using World w = new World().Start();
        List<string> results = new List<string>();
        // Each call passes its own value, 1 to 4, so the list records which call each result came
        // from and in what order.
        w.Ads.OnRewardedVideoCallBack += (result, type, value) => results.Add(result + " " + value);
        w.Ads.ShowAdmobRewardedVideo(default(RewardType), 1);
        w.Ads.ShowUnityAds_RewardedVideo(default(RewardType), 2);
        w.Ads.ShowChartBoost_RewardedVideo(default(RewardType), 3);
        Chartboost.standInReady = false;
        w.Ads.ShowChartBoost_RewardedVideo(default(RewardType), 4);
        Assert.Equal(new[] { "Completed 1", "Completed 2", "Completed 3", "Failed 4" }, results);
    }

    [Fact]
    public void DirectAdCallsShowOneNetworkBehindTheirChecks()
    {
        using World w = new World().Start();
        w.Output();
        Assert.True(w.Ads.HasHeyzapInterstitial());
        Assert.True(w.Ads.hasUnityAds_RewardedVideo());
        w.Ads.ShowAdmobInterstetials();
        w.Ads.ShowUnitySkippable();
        w.Ads.ShowChartBoost_Interstitial();
        w.Ads.ShowHeyzapInterstitial();
        w.Ads.ShowHeyzapVideoAd();
        string log = w.Output();
        foreach (string ad in new[] { "AdMob interstitial", "Unity Ads shows video", "Chartboost interstitial", "Heyzap interstitial", "Heyzap video" })
            Assert.Contains(ad, log);

        // With RemoveAds set and Heyzap not ready, neither call may print a line containing
        // "shown", and the Heyzap interstitial check turns false.
        PlayerPrefs.SetString("RemoveAds", "true");
        HeyzapAds.standInReady = false;
        w.Ads.ShowChartBoost_Interstitial();
        w.Ads.ShowHeyzapVideoAd();
        Assert.False(w.Ads.HasHeyzapInterstitial());
        Assert.DoesNotContain("shown", w.Output());
    }

    [Fact]
    public void CrossPromoVideoPlaysWithTimerAndFooterAndOpensItsLink()
    {
        using World w = new World().Start();
        MetaData meta = w.Get<CrossPromotion>().availableMeta;
        string name = meta.name, link = meta.link;
        Assert.True(w.Ads.HasCrossPromoVideoAvailable());
        // The next promo request picks the other game, which must not change the one playing.
        int other = name == "Space Run" ? 1 : 0;
        // Seeds Random so that its first Range(0, 2) gives other, the index of the game that is
        // not playing.
        UnityEngine.Random.InitState(Enumerable.Range(0, 1000).First(s => { UnityEngine.Random.InitState(s); return UnityEngine.Random.Range(0, 2) == other; }));
        w.Ads.ShowCrossPromoVideoAvailable();
        CrossPromoVideo video = w.Dialog("CrossPromoVideo(Clone)").GetComponent<CrossPromoVideo>();
        Assert.Equal(1, PlayerPrefs.GetInt("G_Impression"));

        w.Frames(30);
        Assert.Equal(name, video.gameName.text);
        Assert.Equal(4, video.gameIcon.overrideSprite.texture.width);
        Assert.InRange(video.fillBar.fillAmount, 0.3f, 0.45f);
        Assert.InRange(video.skipFiller.fillAmount, 0.5f, 0.7f);
        Assert.False(video.closeButton.interactable);
        Assert.Equal(new Vector2(0, -64), video.Footer.anchoredPosition);

        // The first tap on the video raises the footer to y 64 within 10 frames; only the second
        // tap opens the link and counts a click.
        video.GetComponent<Button>().onClick.Invoke();
        w.Frames(10);
        Assert.Equal(new Vector2(0, 64), video.Footer.anchoredPosition);
        w.Output();
        video.GetComponent<Button>().onClick.Invoke();
        Assert.Contains("Application.OpenURL " + link, w.Output());
        Assert.Equal(1, PlayerPrefs.GetInt("G_Clicks"));

        // Twenty more frames unlock the close button, and 30 after that the progress bar is full.
        w.Frames(20);
        Assert.True(video.closeButton.interactable);
        w.Frames(30);
        Assert.Equal(1, video.fillBar.fillAmount);
        Assert.Equal(5, video.GetComponent<RawImage>().texture.height);
        // Closing destroys the dialog by the next frame, so Unity's bool test on the destroyed
        // component gives false.
        video.closeButton.onClick.Invoke();
        w.Frames(1);
        Assert.False(video);
    }

    [Fact]
    public void CustomAdShowsASpriteThatOpensItsLink()
    {
        using World w = new World().Start();
        // A 2 by 2 sprite and one link are loaded; the dialog must show this same sprite instance
        // and open that link.
        Sprite sprite = Sprite.Create(new Texture2D(2, 2, TextureFormat.ARGB32, false), new Rect(0, 0, 2, 2), new Vector2(0.5f, 0.5f));
        w.Ads.LoadCustomAds(new List<Sprite> { sprite }, new[] { "https://store.example/apps/custom" });
        w.Ads.ShowCustomAd();
        CustomAd ad = w.Dialog("CustomAd(Clone)").GetComponent<CustomAd>();
        Assert.Same(sprite, ad.adImage.overrideSprite);
        w.Output();
        ad.adButton.onClick.Invoke();
        Assert.Contains("Application.OpenURL https://store.example/apps/custom", w.Output());
        ad.closeButton.onClick.Invoke();
        w.Frames(1);
        Assert.Null(w.Dialog("CustomAd(Clone)"));
    }

    [Fact]
    public void AndroidWithoutStoragePermissionAsksInsteadOfShowingACachedVideo()
    {
        using World w = new World().Start();
        // On Android without the storage permission, BeforeShowingAd logs the missing permission
        // and no cached cross-promotion video counts as available.
        Application.platform = RuntimePlatform.Android;
        w.Output();
        w.Ads.BeforeShowingAd();
        Assert.Contains("Missing permission", w.Output());
        Assert.False(w.Ads.HasCrossPromoVideoAvailable());
        w.Press("STORAGE_PERMISSION", "Deny");
        Assert.NotNull(w.Dialog("RemoveAdsPopUp"));

        // After a denial opened the remove-ads pop-up, asking again and allowing makes the video
        // available and closes the permission dialog.
        w.Ads.ShowPermissionPopUp(AdsManager.SensitiveInfo.storagePermission);
        w.Press("STORAGE_PERMISSION", "Allow");
        Assert.True(w.Ads.HasCrossPromoVideoAvailable());
        Assert.Null(w.Dialog("STORAGE_PERMISSION"));

        w.Ads.ShowPermissionPopUp(AdsManager.SensitiveInfo.IPAddress);
        w.Press("IPAddress", "Allow");
        Assert.Equal("true", PlayerPrefs.GetString("IPPermission"));
    }
}
