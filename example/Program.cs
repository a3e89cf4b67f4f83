// The start. Unity does not run here, so this program plays the engine's part: it builds the game's
// first scene, runs frames until the kit's start-up work is done, plays the cross-promo video once as
// the game would, and quits, which sends the hit report.
// Usage: dotnet run --project example -- ACCOUNT_KEY BUNDLE_ID   (backend: the setting UNITY_WWW_HOST)
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;

string accountKey = args.Length > 0 ? args[0] : "DEMO-KEY";
Application.identifier = args.Length > 1 ? args[1] : "com.example.game";
// The device's storage: outside the checkout, kept between runs.
Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "adskit-example", Application.identifier, "files");
Debug.Log("persistentDataPath " + Application.persistentDataPath);

GameScene scene = GameScene.Build(accountKey);
AdsManager ads = AdsManager.Instance;
CrossPromotion promotion = scene.ads.GetComponent<CrossPromotion>();
bool started = Engine.RunUntil(() => Advertisement.isInitialized && ServerManager.isECPMAccessed && promotion.hasAvailable, 300);
Debug.Log(started ? "Start-up done" : "Start-up not done after 300 frames");
Debug.Log("Ids in AdsManager: AdMob " + ads.admobAppId + ", " + ads.admobBannerId + ", " + ads.admobInterstitialId
    + "; Unity Ads " + ads.UnityAdsIDs + "; Heyzap " + ads.heyzapPubId + "; Chartboost " + ads.chartboostAppID);
Debug.Log("Promo saved: " + promotion.availableMeta.name + " at " + promotion.availableMeta.videoURL);

if (ads.HasCrossPromoVideoAvailable())
{
    ads.ShowCrossPromoVideoAvailable();
    Engine.RunUntil(() => false, 100);
}
Engine.Quit();
