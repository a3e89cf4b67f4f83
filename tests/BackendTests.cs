/*
 * Tests the ads backend client against a file copy of the example backend that World serves, so
 * editing or deleting a backend file changes what the next request returns. The tests cover URL
 * building, the config sync that downloads ids and placements and caches them, refreshes keyed by
 * timestamp, the ECPM network names, the impression and click report, and cross-promotion assets.
 * Restart quits and starts again on the same persistent storage, which is how a test sees what a
 * second launch reads from cache. Output returns only log text written since its previous call, so
 * a bare Output() call discards earlier text before the step under test.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class BackendTests
{
    [Fact]
    public void ServerBuildsTheSixUrlsFromTheBundleIdAndKey()
    {
        using World w = new World();
        // The stored counters become the Impression and click query values of the hit-report URL,
        // so 3 and 2 here show up as Impression=3&click=2 in the last expected string.
        PlayerPrefs.SetInt("G_Impression", 3);
        PlayerPrefs.SetInt("G_Clicks", 2);
        TelreVel.Server server = new TelreVel.Server();
        // Every endpoint hangs off this base. Some paths carry v1.1 and the mediation path does
        // not, and the id parameter is spelled per endpoint (bundleId, BundleId, BundelId), so
        // each expected string is matched character for character.
        const string api = "https://mediation.adbackend.example/GMediationApi/";
        Assert.Equal(api + "v1.1/api/CheckChanges/check?bundleId=com.example.game&key=K", server.GetCheckChangesAPI("K"));
        Assert.Equal(api + "v1.1/api/MoreGameLink/get?BundleId=com.example.game&key=K", server.GetMoreGamesAPI("K"));
        Assert.Equal(api + "v1.1/api/GameInfo/getdata?BundelId=com.example.game&key=K", server.GetAdsAPILink("K"));
        Assert.Equal(api + "api/GMediation/getdata?BundelId=com.example.game&key=K", server.GetNetworksAPI("K"));
        Assert.Equal(api + "v1.1/api/Placement/get?bundleId=com.example.game&key=K", server.GetAdsPlacementAPI("K"));
        Assert.Equal(api + "v1.1/api/VideoStats/save?bundleId=com.example.game&Impression=3&click=2&key=K", server.GetCrossPromoHitDataAPI("K"));
    }

    [Fact]
    public void ConfigSyncDownloadsOnceThenReadsTheCaches()
    {
        using World w = new World().Start();
        // After the first start the ids and the ten placements come from the backend's JSON, and
        // both the XML and JSON caches exist under the persistent data path.
        Assert.Equal("admob-app-demo", w.Ads.admobAppId);
        Assert.Equal("chartboost-signature-demo", w.Ads.chartboostAppSignature);
        Assert.Equal(10, w.Ads.allPlacements.placements.Count);
        Assert.True(File.Exists(Application.persistentDataPath + "\\GameIds.xml"));
        Assert.True(File.Exists(Application.persistentDataPath + "\\AdsPlacement.json"));
        // The stored IdsUpdatedTime equals the check response's timestamp; the next test shows it
        // is left as it was when a later id download fails.
        Assert.Equal("2026-12-01 10:00", PlayerPrefs.GetString("IdsUpdatedTime"));
        Assert.Contains("Initialization Completed with Server Ads Ids", w.Output());

        // The second launch sees an unchanged check response, so neither the ids nor the
        // placements endpoint appears in the log. Values still match the saved files, down to
        // placement 6's network order and its 40/30/30 split.
        w.Restart();
        string next = w.Output();
        Assert.DoesNotContain("GameInfo/getdata", next);
        Assert.DoesNotContain("Placement/get", next);
        Assert.Contains("Ads Ids are loaded from local XML", next);
        Assert.Equal("admob-app-demo", w.Ads.admobAppId);
        Assert.Equal(new[] { "Unity", "Admob", "Heyzap" }, w.Ads.allPlacements.placements[6].networkName);
        Assert.Equal(new[] { 40, 30, 30 }, w.Ads.allPlacements.placements[6].value);
    }

    [Fact]
    public void EachTimestampRefreshesItsOwnPartAndAFailedIdDownloadUsesTheCache()
    {
        using World w = new World().Start();
        // Only the placement timestamp is bumped and only the placement answer is edited. The
        // restart therefore refetches placements alone: Placement/get is logged, GameInfo/getdata
        // is not, and placement 1's first network turns from Admob to Heyzap.
        w.Edit(World.Check, "\"PlacementUpdatedTime\": \"2026-12-01", "\"PlacementUpdatedTime\": \"2026-12-02");
        w.Edit("GMediationApi/v1.1/api/Placement/get", "\"Admob\",", "\"Heyzap\",");
        // Discards the first launch's log so the assertions below see only the restart.
        w.Output();
        w.Restart();
        string log = w.Output();
        Assert.Contains("Placement/get", log);
        Assert.DoesNotContain("GameInfo/getdata", log);
        Assert.Equal("Heyzap", w.Ads.allPlacements.placements[1].networkName[0]);

        // Bumping the ids timestamp while deleting its answer makes the id download fail. The
        // launch falls back to the saved XML, keeps admob-app-demo, and leaves IdsUpdatedTime at
        // the old value.
        w.Edit(World.Check, "\"IdsUpdatedTime\": \"2026-12-01", "\"IdsUpdatedTime\": \"2026-12-02");
        File.Delete(w.Backend("GMediationApi/v1.1/api/GameInfo/getdata"));
        w.Restart();
        log = w.Output();
        Assert.Contains("Ads Ids can't be read from server", log);
        Assert.Contains("Initialization Completed with Local Saved Ids", log);
        Assert.Equal("admob-app-demo", w.Ads.admobAppId);
        Assert.Equal("2026-12-01 10:00", PlayerPrefs.GetString("IdsUpdatedTime"));
    }

    [Fact]
    public void EcpmNamesReachAdsManager()
    {
        using World w = new World().Start();
        // World resets isECPMAccessed to false, so true here shows the ECPM request ran during
        // start-up; the network names arrive with their JSON quotes still around them.
        Assert.True(ServerManager.isECPMAccessed);
        Assert.Equal("\"Admob\"", w.Ads.mediatedBanner);
        Assert.Equal("\"Unity\"", w.Ads.mediatedInterstitial);
        Assert.Equal("\"Chartboost\"", w.Ads.mediatedrewardedVideo);
    }

    [Fact]
    public void HitReportSendsTheCountsAndResetsThemOnlyOnSuccess()
    {
        using World w = new World().Start();
        // Removing the saved answer makes the report sent on quit fail. The URL still carries the
        // counts 2 and 1 and the key KEY, and the counters are kept.
        PlayerPrefs.SetInt("G_Impression", 2);
        PlayerPrefs.SetInt("G_Clicks", 1);
        string answer = File.ReadAllText(w.Backend("GMediationApi/v1.1/api/VideoStats/save"));
        File.Delete(w.Backend("GMediationApi/v1.1/api/VideoStats/save"));
        Engine.Quit();
        Assert.Contains("VideoStats/save?bundleId=com.example.game&Impression=2&click=1&key=KEY", w.Output());
        Assert.Equal(2, PlayerPrefs.GetInt("G_Impression"));
        Assert.Equal(1, PlayerPrefs.GetInt("G_Clicks"));

        // With the answer restored, the next quit's report succeeds and both counters drop to 0.
        File.WriteAllText(w.Backend("GMediationApi/v1.1/api/VideoStats/save"), answer);
        Engine.Quit();
        Assert.Equal(0, PlayerPrefs.GetInt("G_Impression"));
        Assert.Equal(0, PlayerPrefs.GetInt("G_Clicks"));
    }

    [Fact]
    public void CrossPromoSavesOneGamesAssetsAndRefetchesTheListOnlyOnChange()
    {
        using World w = new World().Start();
        CrossPromotion promotion = w.Get<CrossPromotion>();
        // Assets go under Gads/ with the promoted game's name as prefix, and the meta's videoURL
        // is rewritten to the local file path.
        string gads = Application.persistentDataPath + "/Gads/", name = promotion.availableMeta.name;
        Assert.True(promotion.hasAvailable);
        Assert.True(File.Exists(gads + "CrossPromotion.json"));
        Assert.True(File.Exists(gads + name + "Icon.png"));
        Assert.True(File.Exists(gads + name + "PostAd.png"));
        Assert.Equal(gads + name + "Video.mp4", promotion.availableMeta.videoURL);
        Assert.True(File.Exists(promotion.availableMeta.videoURL));

        // Discards older log text so only the restart is checked. An unchanged MoreGameUpdatedTime
        // loads the meta from disk, and bumping it makes the next launch fetch the list again.
        w.Output();
        w.Restart();
        Assert.Contains("CrossPromoMeta locally loaded", w.Output());
        Assert.True(w.Get<CrossPromotion>().hasAvailable);

        w.Edit(World.Check, "\"MoreGameUpdatedTime\": \"2026-12-01", "\"MoreGameUpdatedTime\": \"2026-12-02");
        w.Restart();
        Assert.Contains("Cross Promo updated from server", w.Output());
    }
}
