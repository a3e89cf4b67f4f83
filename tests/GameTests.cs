/*
 * Tests the game-facing AdsManager calls on a started World: the remove-ads purchase through
 * OpenIAB, the rate-us and privacy links, pop-up forms, scene loading behind an overlay, unlocking
 * all products and analytics events. Dialogs are driven through World.Press, which waits a frame,
 * invokes the named button's onClick and waits another frame. Results are read from PlayerPrefs,
 * from dialog objects under the canvas and from the captured log.
 */
using System;
using System.Collections.Generic;
using OnePF;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
    [Fact]
    public void RemoveAdsPurchaseLeavesAdsOnUntilPaidAndPricesComeFromTheStore()
    {
        using World w = new World().Start();
        // Before the store has details for the sku the price reads as the placeholder "-- --";
        // once SetSkuDetails supplies one, that string is returned as given.
        Assert.Equal("-- --", w.Ads.GetLocalizedPrice("remove_ads"));
        OpenIAB.SetSkuDetails("remove_ads", "$0.99");
        Assert.Equal("$0.99", w.Ads.GetLocalizedPrice("remove_ads"));

        // Agreeing before the sku is paid leaves RemoveAds unset, so the home button still shows
        // an AdMob interstitial.
        w.Ads.ShowRemoveAdsPopUp();
        w.Press("RemoveAdsPopUp", "Yes");
        Assert.NotEqual("true", PlayerPrefs.GetString("RemoveAds"));
        w.Output();
        w.Ads.OnHomeButton();
        Assert.Contains("AdMob interstitial shown", w.Output());

        // After MarkPaid the same path raises OnItemPurchased with the sku and stores RemoveAds as
        // "true", and the home button then shows nothing.
        OpenIAB.MarkPaid("remove_ads");
        string bought = null;
        w.Ads.OnItemPurchased += (result, sku) => bought = sku;
        w.Ads.ShowRemoveAdsPopUp();
        w.Press("RemoveAdsPopUp", "Yes");
        Assert.Equal("remove_ads", bought);
        Assert.Equal("true", PlayerPrefs.GetString("RemoveAds"));
        w.Ads.OnHomeButton();
        Assert.DoesNotContain("shown", w.Output());
    }

    [Fact]
    public void RateUsOpensTheStorePageOnceAndIsNotShownAgain()
    {
        using World w = new World().Start();
        // The store URL is built from the application identifier; after Yes, a second
        // ShowRateUsPopUp creates no dialog.
        w.Ads.ShowRateUsPopUp();
        w.Output();
        w.Press("RateUsPopUp", "Yes");
        Assert.Contains("Application.OpenURL https://play.google.com/store/apps/details?id=com.example.game", w.Output());
        w.Ads.ShowRateUsPopUp();
        Assert.Null(w.Dialog("RateUsPopUp"));
    }

    [Fact]
    public void ShowPopUpHasThreeForms()
    {
        using World w = new World().Start();
        // The two-button form shows the negative button and the instruction text. An empty
        // negative label hides that button, and the three-argument form also hides the instruction
        // text.
        w.Ads.ShowPopUp("Two", "Heading", "OK", "Cancel", "Text");
        w.Ads.ShowPopUp("One", "Heading", "OK", "", "Text");
        w.Ads.ShowPopUp("Bare", "Heading", "OK");
        DialogBox two = w.Dialog("Two").GetComponent<DialogBox>(), one = w.Dialog("One").GetComponent<DialogBox>(), bare = w.Dialog("Bare").GetComponent<DialogBox>();
        Assert.Equal("Cancel", two.negativeButton.GetComponentInChildren<Text>().text);
        Assert.True(two.negativeButton.gameObject.activeSelf && two.instructionText.gameObject.activeSelf);
        Assert.False(one.negativeButton.gameObject.activeSelf);
        Assert.Equal("Text", one.instructionText.text);
        Assert.True(one.instructionText.gameObject.activeSelf);
        Assert.False(bare.instructionText.gameObject.activeSelf);
        Assert.Equal("OK", bare.positiveButton.GetComponentInChildren<Text>().text);
    }

    [Fact]
    public void PrivacyPolicyOpensTheTrimmedLink()
    {
        using World w = new World().Start();
        w.Output();
        w.Ads.ShowPrivacyPolicy();
        // Appending NewLine to the expected text checks that the logged link ends right after
        // privacy-policy, with no trailing whitespace.
        Assert.Contains("Application.OpenURL https://www.example.com/privacy-policy" + Environment.NewLine, w.Output());
    }

    [Fact]
    public void LoadSceneShowsTheOverlayWhileTheSceneLoads()
    {
        using World w = new World().Start();
        // The Loading(Clone) overlay sits under the canvas right after the call and is gone two
        // frames later. Both the name overload and the build-index overload log their load.
        w.Ads.LoadScene("Level1");
        Assert.NotNull(w.Dialog("Loading(Clone)"));
        w.Frames(2);
        Assert.Null(w.Dialog("Loading(Clone)"));
        w.Ads.LoadScene(2);
        w.Frames(2);
        string log = w.Output();
        Assert.Contains("loaded scene Level1", log);
        Assert.Contains("loaded scene #2", log);
    }

    [Fact]
    public void UnlockAllAddsCurrencyAndLeavesTheStore()
    {
        using World w = new World().Start();
        // UnlockAllProducts flips the unlocked state, leaves Currency at 34000 on this fresh
        // storage and hides the main menu's store panel.
        Assert.False(w.Ads.IsUnlockedAll());
        w.Ads.UnlockAllProducts();
        Assert.True(w.Ads.IsUnlockedAll());
        Assert.Equal(34000, PlayerPrefs.GetInt("Currency"));
        Assert.False(w.scene.mainMenu.storePanel.activeSelf);
    }

    [Fact]
    public void EventsReachAnalytics()
    {
        using World w = new World().Start();
        w.Output();
        // Parameters are logged as key=value after the event name.
        w.Ads.SetEvent("LevelStart");
        w.Ads.SetEventWithParam("Shop", new Dictionary<string, object> { { "coins", 5 } });
        string log = w.Output();
        Assert.Contains("Analytics event LevelStart", log);
        Assert.Contains("Analytics event Shop coins=5", log);
    }
}
