/// <summary>
/// The ad ids that the backend sends. ServerManager fills it from the server or from the XML cache
/// and hands part of it to AdsManager.
/// </summary>
[System.Serializable]
public class RootObject
{
    public string AdmobAppId;
    public string AdmobBanner;
    public string AdmobInterstitials;
    public string heyzapPubId;
    public string UnityAddKey;
    public string VungleAPlKey;
    public string VungleBannerPlacementId;
    public string VungleInterstitialReplacement;
    public string VungleRewardedReplacement;
    public string AdColonyAppId;
    public string AdColonyInterstitialZoneId;
    public string AdColonyRewardedZoneId;
    public string ApplovinSDkKey;
    public string ApplovinBannerId;
    public string ApplovinVideo;
    public string ApplovinRewardedVideo;
    public string CBAppId;
    public string CBAppSignature;
    public string Base64Key;
    public string GameBundleId;
    public int TimeInterval;
}

/// <summary>
/// The mediated network names per ad format, from ServerManager.GetAdsEcpm.
/// </summary>
[System.Serializable]
public class AdsEcpm
{
    public string Banner;
    public string Interstitials;
    public string Rewarded;
}
