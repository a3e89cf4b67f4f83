/*
 * Tests the start-up sequence: the support service and the single AdsManager instance, the
 * IP-permission prompt on handheld devices, the age and consent prompts by country, and the
 * initialization of every ad network. Engine.Reset between phases clears the engine but keeps
 * PlayerPrefs, so each phase sees what the one before it stored.
 */
using ChartboostSDK;
using Heyzap;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class StartTests
{
    [Fact]
    public void DesktopStartsSupportAtOnceAndAHandheldAsksFirst()
    {
        using World w = new World();
        // With isPlayerPrefsDelete set through the inspector callback, start-up deletes saved
        // preferences, so the RateUsClicked value set beforehand is gone.
        PlayerPrefs.SetString("RateUsClicked", "true");
        w.Start(ads => ads.isPlayerPrefsDelete = true);
        Assert.Equal("", PlayerPrefs.GetString("RateUsClicked"));
        Assert.Contains("SupportService started for AdsManager, version 2.1", w.Output());
        AdsManager first = w.Ads;
        // A second AdsManager added after start is destroyed within one frame, so its object
        // compares false, and Instance stays the first one.
        GameObject second = new GameObject("SecondAds");
        second.AddComponent<AdsManager>();
        w.Frames(1);
        Assert.False(second);
        Assert.Same(first, w.Ads);
        w.Output();

        Engine.Reset();
        // On a handheld the service waits for the IPPermission answer. Even No starts it and
        // stores "false", and the next handheld launch reads that answer instead of asking again.
        SystemInfo.deviceType = DeviceType.Handheld;
        w.Start();
        Assert.DoesNotContain("SupportService started", w.Output());
        w.Press("IPPermission", "No");
        Assert.Equal("false", PlayerPrefs.GetString("IPPermission"));
        Assert.Contains("SupportService started", w.Output());

        Engine.Reset();
        SystemInfo.deviceType = DeviceType.Handheld;
        w.Start();
        Assert.Null(w.Dialog("IPPermission"));
        Assert.Contains("SupportService started", w.Output());
    }

    [Fact]
    public void ConsentIsAskedOnceAndOnlyInTheListedCountries()
    {
        using World w = new World().Start();
        // On first launch with the backend's own geo-IP answer the age prompt appears. Answering
        // No and then Yes stores UserConsent "True" and ConsentReceived "true", and a restart asks
        // no more.
        w.Press("AgePopUp", "No");
        w.Press("Consent", "Yes");
        Assert.Equal("True", PlayerPrefs.GetString("UserConsent"));
        Assert.Equal("true", PlayerPrefs.GetString("ConsentReceived"));

        w.Restart();
        Assert.Null(w.Dialog("AgePopUp"));

        // After preferences are cleared, a geo-IP answer of US brings no prompt, while GB does.
        PlayerPrefs.DeleteAll();
        System.IO.File.WriteAllText(w.Backend("json/index.html"), "{\"status\":\"success\",\"countryCode\":\"US\"}");
        w.Restart();
        Assert.Null(w.Dialog("AgePopUp"));

        // The geo-IP service answers ISO codes: Britain is GB (Greece GR).
        System.IO.File.WriteAllText(w.Backend("json/index.html"), "{\"status\":\"success\",\"countryCode\":\"GB\"}");
        w.Restart();
        Assert.NotNull(w.Dialog("AgePopUp"));
    }

    [Fact]
    public void InitializeAdsStartsEveryNetwork()
    {
        using World w = new World().Start();
        // All three SDKs report initialized, and the logged AdMob app id is the one taken from the
        // server ids.
        Assert.True(Advertisement.isInitialized);
        Assert.True(Chartboost.isInitialized());
        Assert.True(HeyzapAds.IsNetworkInitialized("heyzap"));
        string log = w.Output();
        Assert.Contains("AdMob initialised with app id admob-app-demo", log);
        Assert.Contains("billingSupportedEvent", log);
    }
}
