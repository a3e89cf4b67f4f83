/*
 * Fetches the ad configuration for accountKey from a server at startup, hands it to the AdsManager
 * singleton and caches it on disk for later launches. HitUrl first asks a change-check endpoint
 * for three update timestamps and compares each with the one saved in PlayerPrefs, setting
 * updateAdsIds, updateMoreGames or updateAdsPlacement on a difference. Placements are then
 * downloaded and cached as JSON, or read back from that cache. Ad ids are downloaded and saved as
 * XML through SaveAdsIDs, or restored through LoadAdsIDs, after which SetAdsIds copies them to
 * AdsManager and ads are initialized. GetAdsEcpm runs alongside to store per-format mediation
 * values, and on quit pending cross-promotion counters are sent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using TelreVel;
using SimpleJSON;



/// <summary>
/// Reads AdsManager.Instance throughout HitUrl, GetAdsEcpm, SaveAdsIDs and LoadAdsIDs, so that
/// singleton must exist before these coroutines reach it.
/// </summary>
public class ServerManager : MonoBehaviour
{
    /// <summary>
    /// Passed to each Server URL builder used in this class, together with isTestMode.
    /// </summary>
    public string accountKey;
    /// <summary>
    /// Filled at the start of HitUrl; GetAdsEcpm reads NetworksAPI, so it depends on HitUrl having
    /// run first.
    /// </summary>
    string AdsAPILink, NetworksAPI, CheckChangesAPI, AdsPlacementAPI;
    /// <summary>
    /// Flat holder of every ad id, filled either from the server JSON or from the XML cache;
    /// SetAdsIds and SaveAdsIDs read from it.
    /// </summary>
    [HideInInspector]
    public RootObject root_obj;

    [HideInInspector]
    public AllPlacements allPlacements;

    [HideInInspector]
    public AdsEcpm ECPM;
    /// <summary>
    /// File names are joined to Application.persistentDataPath; all three are set in Start before
    /// either coroutine begins.
    /// </summary>
    string _FileLocation, _FileName, _AdsPlacementFileName;
    [SerializeField]
    public Data myData;
    /// <summary>
    /// XML text shared by the save path (SerializeObject then CreateXML) and the load path (LoadXML
    /// then DeserializeObject).
    /// </summary>
    string _data;

    /// <summary>
    /// Set true once the change check has finished, whether or not the request succeeded, and
    /// before any placement or id download.
    /// </summary>
    [HideInInspector]
    
    public bool canInitializeMoreGames;
    /// <summary>
    /// Server timestamps from the change check, kept so each can be written to PlayerPrefs only
    /// after its data is stored.
    /// </summary>
    string idsUpdatedTime, moreGameUpdatedTime, placementUpdatedTime;
    [HideInInspector]
    public bool updateAdsIds, updateMoreGames, updateAdsPlacement;

    /// <summary>
    /// Static, so it stays true for the rest of the session once any instance has parsed an ECPM
    /// response.
    /// </summary>
    [HideInInspector]
    public static bool isECPMAccessed=false;
    /// <summary>
    /// Returns false in every case, so each Server URL here is built with test mode off.
    /// </summary>
    [HideInInspector]
    public bool isTestMode
    {
        get
        {
            return false;
        }
    }
    Server server = new Server();
    /// <summary>
    /// Paths must be assigned before the coroutines start, because both coroutines use them.
    /// </summary>
    void Start ()
    {
        _FileLocation = Application.persistentDataPath;
        _FileName = "GameIds.xml";
        _AdsPlacementFileName= "AdsPlacement.json";
        myData = new Data();
        // StartCoroutine runs HitUrl synchronously up to its first yield, so NetworksAPI is
        // already assigned when GetAdsEcpm starts on the next line and reads it.
        StartCoroutine(HitUrl());
        StartCoroutine(GetAdsEcpm());
    }
    public string moreGamesURL
    {
        get
        {
            return server.GetMoreGamesAPI(accountKey, isTestMode);
        }
    }
    IEnumerator HitUrl()
    {
       
        AdsAPILink = server.GetAdsAPILink(accountKey, isTestMode);
        NetworksAPI = server.GetNetworksAPI(accountKey, isTestMode);
        CheckChangesAPI = server.GetCheckChangesAPI(accountKey, isTestMode);
        AdsPlacementAPI = server.GetAdsPlacementAPI(accountKey, isTestMode);

        // The change-check response carries the UserApp timestamps for ids, more-games and
        // placements.
        WWW checkChangesAPIResult = new WWW(CheckChangesAPI);
        yield return checkChangesAPIResult;
        // If this request yields empty text, all three update flags stay false, and the cached
        // placements and ids are used below.
        if (!string.IsNullOrEmpty(checkChangesAPIResult.text))
        {
            JSONNode checkChangesJson = JSON.Parse(checkChangesAPIResult.text);
            idsUpdatedTime = checkChangesJson["UserApp"]["IdsUpdatedTime"];
            moreGameUpdatedTime= checkChangesJson["UserApp"]["MoreGameUpdatedTime"];
            placementUpdatedTime= checkChangesJson["UserApp"]["PlacementUpdatedTime"];
            // The "00:00" default makes a first launch count as changed unless the server sends
            // that exact string.
            if (idsUpdatedTime != PlayerPrefs.GetString("IdsUpdatedTime", "00:00"))
            {
                updateAdsIds = true;
            }
            // The more-games timestamp is stored only by CrossPromotion, which refetches its list
            // when it sees the change.
            if (moreGameUpdatedTime != PlayerPrefs.GetString("MoreGameUpdatedTime", "00:00"))
            {
                updateMoreGames = true;

            }
            if (placementUpdatedTime != PlayerPrefs.GetString("PlacementUpdatedTime", "00:00"))
            {
                // The placement timestamp is stored only once the new placements are cached, so a
                // failed download is retried on the next launch.
                updateAdsPlacement = true;

            }

        }
       
        canInitializeMoreGames = true;

        // A true flag means a download; otherwise placements come from the JSON file written on an
        // earlier successful update.
        if (updateAdsPlacement)
        {
            WWW placementResult = new WWW(AdsPlacementAPI);
            yield return placementResult;

            // A failed request gives empty text, which parses to no node, so it is read as "{}".
            var placementsJsonNode = JSON.Parse(string.IsNullOrEmpty(placementResult.text) ? "{}" : placementResult.text);

            // A failed request was read as "{}", where Placement has no children, so the count is
            // 0 and the else branch logs the error.
            print("placement "+placementsJsonNode["Placement"].Count);
            // Only a Placement array with more than one entry replaces allPlacements; smaller
            // counts keep the current value and leave the timestamp unsaved.
            if (placementsJsonNode["Placement"].Count>1)
            {
                // Empty entries are created first so that k can index them in the same order the
                // foreach visits the JSON items.
                allPlacements.placements = new List<Placement>();
                for (int i = 0; i < placementsJsonNode["Placement"].Count; i++)
                {
                    allPlacements.placements.Add(new Placement());
                    allPlacements.placements[i].networkName = new List<string>();
                    allPlacements.placements[i].value = new List<int>();
                }

                int k = 0;
                foreach (JSONNode item in placementsJsonNode["Placement"])
                {
                    // An object item holds Network1/Value1, Network2/Value2 and so on, so Count/2
                    // is the number of pairs; for example four keys give two networks with their
                    // int weights. An item with two or fewer children is treated as a single
                    // network name.
                    if (item.Count > 2)
                    {
                        for (int i = 0; i < item.Count / 2; i++)
                        {
                            allPlacements.placements[k].networkName.Add(item["Network" + (i + 1)].Value);
                            allPlacements.placements[k].value.Add(int.Parse(item["Value" + (i + 1)].Value));
                        }
                        k++;
                    }
                    else
                    {
                        // For a plain string item, the whole string is the network name and it
                        // receives a fixed weight of 100.
                        allPlacements.placements[k].networkName.Add(item.Value);
                        allPlacements.placements[k].value.Add(100);
                        k++;
                    }

                }
                AdsManager.Instance.allPlacements = allPlacements;


                //Serialize
                string jData = JsonUtility.ToJson(allPlacements);

                File.WriteAllText(_FileLocation + "\\" + _AdsPlacementFileName, jData);
                // Written only after the file is saved, so a download that fails before this point
                // is retried on the next launch.
                PlayerPrefs.SetString("PlacementUpdatedTime", placementUpdatedTime);
                if (AdsManager.Instance.isDebug)
                {
                    Debug.Log("<color=yellow>Placement updated successfully from server</color>");
                }
            }
            else
            {
                if (AdsManager.Instance.isDebug)
                {
                    Debug.Log("<color=red>Can't updated Ads Placements from server : "+placementResult.error+" </color>");

                }
            }
        }
        else
        {
            //Deserialize
            if (File.Exists(_FileLocation + "\\" + _AdsPlacementFileName))
            {
                // When no cache file exists, allPlacements and AdsManager.Instance.allPlacements
                // are left as they were.
                string jData = File.ReadAllText(_FileLocation + "\\" + _AdsPlacementFileName);
                allPlacements = JsonUtility.FromJson<AllPlacements>(jData);
                AdsManager.Instance.allPlacements = allPlacements;
                if (AdsManager.Instance.isDebug)
                {
                    Debug.Log("<color=green>Placement read successfully locally</color>");

                }
            }
        }



        if (updateAdsIds)
        {
            WWW www = new WWW(AdsAPILink);
            yield return www;
            // On a network error, ids fall back to the local XML, so ads still initialize with
            // whatever was saved before.
            if (!string.IsNullOrEmpty(www.error))
            {
                if (AdsManager.Instance.isDebug)
                {
                    Debug.Log("<color=red> Ads Ids can't be read from server "+ www.error + "</color>"); 
                }
                AdsManager.Instance.SetEvent(www.error + ". So, Loading AdsIDs from local XML");
                LoadAdsIDs();
                SetAdsIds();
                AdsManager.Instance.InitializeAds();
                Debug.Log("Initialization Completed with Local Saved Ids");
            }
            else
            {
                if (www != null)
                {
                    // Stores the fetch moment as DateTime.ToBinary text in PlayerPrefs.
                    PlayerPrefs.SetString("sysString", System.DateTime.Now.ToBinary().ToString());
                    var idsJson = JSON.Parse(www.text);

                    // SimpleJSON nodes convert implicitly to string, so a missing key yields that
                    // library's empty-node result rather than an exception.
                    root_obj.AdmobAppId = idsJson["UserApp"]["AdmobAppId"];
                    root_obj.AdmobBanner = idsJson["UserApp"]["AdmobBanner"];
                    root_obj.AdmobInterstitials = idsJson["UserApp"]["AdmobInterstitials"];

                    root_obj.heyzapPubId = idsJson["UserApp"]["HeyzapPubId"];

                    root_obj.UnityAddKey = idsJson["UserApp"]["UnityAddKey"];

                    root_obj.VungleAPlKey = idsJson["UserApp"]["VungleAPlKey"];
                    root_obj.VungleBannerPlacementId = idsJson["UserApp"]["VungleBannerPlacementId"];
                    root_obj.VungleInterstitialReplacement = idsJson["UserApp"]["InterstitialsPlacementId"];
                    root_obj.VungleRewardedReplacement = idsJson["UserApp"]["RewardedPlacementId"];

                    root_obj.AdColonyAppId = idsJson["UserApp"]["AdColonyAPPId"];
                    root_obj.AdColonyInterstitialZoneId = idsJson["UserApp"]["InterstitialsZoneId"];
                    root_obj.AdColonyRewardedZoneId = idsJson["UserApp"]["RewardedZoneId"];

                    root_obj.ApplovinSDkKey = idsJson["UserApp"]["ApplovinSDkKey"];
                    root_obj.ApplovinBannerId = idsJson["UserApp"]["ApplovinBannerId"];
                    root_obj.ApplovinVideo = idsJson["UserApp"]["ApplovinVideo"];
                    root_obj.ApplovinRewardedVideo = idsJson["UserApp"]["ApplovinRewardedVideo"];

                    root_obj.CBAppId = idsJson["UserApp"]["CBAppId"];
                    root_obj.CBAppSignature = idsJson["UserApp"]["CBAppSignature"];

                    root_obj.Base64Key = idsJson["UserApp"]["Base64Key"];
                    root_obj.GameBundleId = idsJson["UserApp"]["GameBundleId"];

                    // Converted implicitly from the JSON node; it is kept in PlayerPrefs because
                    // Data has no field for it, so LoadAdsIDs does not restore it into root_obj.
                    root_obj.TimeInterval = idsJson["UserApp"]["TimeInterval"];
                    PlayerPrefs.SetInt("TimeInterval", root_obj.TimeInterval);
                    AdsManager.Instance.SetEvent("Main URL Accessed, Saving Ids to Local XML");
                    // Saving before SetAdsIds also stores IdsUpdatedTime, so the next launch skips
                    // the download unless the server time changes.
                    SaveAdsIDs();
                    SetAdsIds();
                    AdsManager.Instance.InitializeAds();
                    Debug.Log("Initialization Completed with Server Ads Ids");
                }
            }
           
  
        }
        else
        {
            // With no id change, root_obj is restored from the XML cache; if that file is missing
            // or empty, root_obj keeps its current values.
            LoadAdsIDs();
            SetAdsIds();
            AdsManager.Instance.InitializeAds();

        }




    }
    /// <summary>
    /// Copies only the ids AdsManager takes through these fields; the other networks' ids stay in
    /// root_obj and in the XML cache.
    /// </summary>
    void SetAdsIds()
    {
        AdsManager.Instance.admobAppId = root_obj.AdmobAppId;
        AdsManager.Instance.admobBannerId = root_obj.AdmobBanner;
        AdsManager.Instance.admobInterstitialId = root_obj.AdmobInterstitials;
        AdsManager.Instance.heyzapPubId = root_obj.heyzapPubId;
        AdsManager.Instance.UnityAdsIDs = root_obj.UnityAddKey;
        AdsManager.Instance.chartboostAppID = root_obj.CBAppId;
        AdsManager.Instance.chartboostAppSignature = root_obj.CBAppSignature;
        AdsManager.Instance.base64Key = root_obj.Base64Key;
    }
    /// <summary>
    /// Independent of the change-check flags: this request is made on every launch, and nothing is
    /// cached on failure.
    /// </summary>
    IEnumerator GetAdsEcpm()
    {
        WWW www = new WWW(NetworksAPI);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {

            Debug.LogError(www.error);
            AdsManager.Instance.SetEvent(www.error + ", ECPM values are not fetched from server");
        }
        else
        {
            if (www != null)
            {
                AdsManager.Instance.SetEvent("ECPM values are fetched from server");

                print(www.text);
                var ecpmJson = JSON.Parse(www.text);
                // Set before the fields are read, so it marks that a response arrived rather than
                // that every field was present.
                isECPMAccessed = true;
                print("Count :" + ecpmJson["UserApp"][0].ToString());
                // Values come from the NetworkName object as ToString text and are passed straight
                // to AdsManager's mediation fields.
                ECPM.Banner = ecpmJson["NetworkName"]["Banner"].ToString();
                ECPM.Interstitials = ecpmJson["NetworkName"]["Interstitials"].ToString();
                ECPM.Rewarded = ecpmJson["NetworkName"]["Rewarded"].ToString();
                AdsManager.Instance.mediatedBanner = ECPM.Banner;
                AdsManager.Instance.mediatedInterstitial = ECPM.Interstitials;
                AdsManager.Instance.mediatedrewardedVideo = ECPM.Rewarded;
                print("ECPM.Banner " + ECPM.Banner);
            }
        }
    }
    #region Local XML Read and Write data from server for later use
    /// <summary>
    /// Used to turn the MemoryStream bytes back into text; the writer below encodes with UTF-8, so
    /// both sides match.
    /// </summary>
    private string UTF8ByteArrayToString(byte[] characters)
    {
        System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
        return encoding.GetString(characters);
    }

    // Converts a string to an array of bytes
    private byte[] StringToUTF8ByteArray(string pXmlString)
    {
        System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
        return encoding.GetBytes(pXmlString);
    }

    // Serialize an object into an XML string
    private string SerializeObject(object pObject)
    {
        // The serializer is always built for Data, whatever object is passed in, so only a Data
        // instance serializes correctly here.
        MemoryStream memoryStream = new MemoryStream();
        XmlSerializer xs = new XmlSerializer(typeof(Data));
        XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, System.Text.Encoding.UTF8);
        xs.Serialize(xmlTextWriter, pObject);
        return UTF8ByteArrayToString(memoryStream.ToArray());
    }

    // Reconstruct an object from an XML string
    private object DeserializeObject(string pXmlizedString)
    {
        XmlSerializer xs = new XmlSerializer(typeof(Data));
        MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(pXmlizedString));
        XmlReaderSettings readerSettings = new XmlReaderSettings();
        // DTDs are rejected and no external resolver is set, so the cached XML is parsed only as
        // plain Data markup.
        readerSettings.DtdProcessing = DtdProcessing.Prohibit;
        readerSettings.XmlResolver = null;
        return xs.Deserialize(XmlReader.Create(memoryStream, readerSettings));
    }

    // Writes the XML text to the File and saves it
    private void CreateXML()
    {
        StreamWriter writer;
        // An existing file is deleted and created again, so each save fully replaces the previous
        // XML.
        FileInfo file = new FileInfo(_FileLocation + "\\" + _FileName);
        if (!file.Exists)
        {
            writer = file.CreateText();
        }
        else
        {
            file.Delete();
            writer = file.CreateText();
        }
        writer.Write(_data);
        writer.Close();
    }

    // Loads the XML text from the File
    private void LoadXML()
    {
        // If the file is absent, _data keeps its earlier value, which LoadAdsIDs then checks.
        if (File.Exists(_FileLocation + "\\" + _FileName))
        {
            StreamReader r = File.OpenText(_FileLocation + "\\" + _FileName);
            _data = r.ReadToEnd();
            r.Close();
        }
    }

    /// <summary>
    /// XML-serializable mirror of root_obj, with the ids grouped into one struct per network; the
    /// structs are fields, so SaveAdsIDs can assign their members in place.
    /// </summary>
    [System.Serializable]
    public class Data
    {
        public string GameBundleId;
        public AdmobNetwork admobNetwork;
        public UnityNetwork unityNetwork;
        public ChartboostNetwork chartboostNetwork;
        public ApplovinNetwork applovinNetwork;
        public VungleNetwork vungleNetwork;
        public AdColonyNetwork adColonyNetwork;
        public InAppsData inAppData;
        public HeyzapAds heyzapAds;
        [System.Serializable]
        public struct HeyzapAds
        {
            public string heyzapPubId;

        }
        [System.Serializable]
        public struct AdmobNetwork
        {
            public string AdmobAppId;
            public string AdmobBanner;
            public string AdmobInterstitials;

        }
        [System.Serializable]
        public struct UnityNetwork
        {
            public string UnityAddKey;
        }
        [System.Serializable]
        public struct ChartboostNetwork
        {
            public string CBAppId;
            public string CBAppSignature;
        }
        [System.Serializable]
        public struct ApplovinNetwork
        {
            public string ApplovinSDkKey;
            public string ApplovinBannerId;
            public string ApplovinVideo;
            public string ApplovinRewardedVideo;
        }
        [System.Serializable]
        public struct VungleNetwork
        {
            public string VungleAPlKey;
            /// <summary>
            /// Stored under this name but mapped to and from root_obj.VungleBannerPlacementId in
            /// SaveAdsIDs and LoadAdsIDs.
            /// </summary>
            public string VungleBannerReplacement;
            public string VungleInterstitialReplacement;
            public string VungleRewardedReplacement;
        }
        [System.Serializable]
        public struct AdColonyNetwork
        {
            public string AdColonyAppId;
            public string AdColonyInterstitialZoneId;
            public string AdColonyRewardedZoneId;

        }
        [System.Serializable]
        public struct InAppsData
        {
            public string Base64Key;
        }

    }

    /// <summary>
    /// Copies root_obj into myData, serializes it into _data, writes the file and then records
    /// IdsUpdatedTime; LoadAdsIDs performs the reverse mapping field by field.
    /// </summary>
    public void SaveAdsIDs()
    {
        myData.GameBundleId = root_obj.GameBundleId;
        myData.admobNetwork.AdmobAppId = root_obj.AdmobAppId;
        myData.admobNetwork.AdmobBanner = root_obj.AdmobBanner;
        myData.admobNetwork.AdmobInterstitials = root_obj.AdmobInterstitials;

        myData.heyzapAds.heyzapPubId = root_obj.heyzapPubId;

        myData.unityNetwork.UnityAddKey = root_obj.UnityAddKey;
        myData.vungleNetwork.VungleAPlKey = root_obj.VungleAPlKey;
        myData.vungleNetwork.VungleBannerReplacement = root_obj.VungleBannerPlacementId;
        myData.vungleNetwork.VungleInterstitialReplacement = root_obj.VungleInterstitialReplacement;
        myData.vungleNetwork.VungleRewardedReplacement = root_obj.VungleRewardedReplacement;
        myData.adColonyNetwork.AdColonyAppId = root_obj.AdColonyAppId;
        myData.adColonyNetwork.AdColonyInterstitialZoneId = root_obj.AdColonyInterstitialZoneId;
        myData.adColonyNetwork.AdColonyRewardedZoneId = root_obj.AdColonyRewardedZoneId;
        myData.applovinNetwork.ApplovinSDkKey = root_obj.ApplovinSDkKey;
        myData.applovinNetwork.ApplovinBannerId = root_obj.ApplovinBannerId;
        myData.applovinNetwork.ApplovinVideo = root_obj.ApplovinVideo;
        myData.applovinNetwork.ApplovinRewardedVideo = root_obj.ApplovinRewardedVideo;
        myData.chartboostNetwork.CBAppId = root_obj.CBAppId;
        myData.chartboostNetwork.CBAppSignature = root_obj.CBAppSignature;
        myData.inAppData.Base64Key = root_obj.Base64Key;
        _data = SerializeObject(myData);
        CreateXML();
        // Holds the timestamp from the latest change check, so a later launch with the same server
        // time loads from XML instead.
        PlayerPrefs.SetString("IdsUpdatedTime", idsUpdatedTime);

        if (AdsManager.Instance)
        {
            AdsManager.Instance.SetEvent("Local_XML_Saved");
        }
        if (AdsManager.Instance.isDebug)
        {
            Debug.Log("<color=yellow>Local_XML_Saved</color>");
        }
    }


    public void LoadAdsIDs()
    {
        LoadXML();
        // Empty or null text leaves root_obj untouched and skips both log and event.
        if (_data != null && _data != string.Empty)
        {
            myData = (Data)DeserializeObject(_data);


            root_obj.GameBundleId = myData.GameBundleId;
            root_obj.AdmobAppId = myData.admobNetwork.AdmobAppId;
            root_obj.AdmobBanner = myData.admobNetwork.AdmobBanner;
            root_obj.AdmobInterstitials = myData.admobNetwork.AdmobInterstitials;

            root_obj.heyzapPubId = myData.heyzapAds.heyzapPubId;

            root_obj.UnityAddKey = myData.unityNetwork.UnityAddKey;
            root_obj.VungleAPlKey = myData.vungleNetwork.VungleAPlKey;
            root_obj.VungleBannerPlacementId = myData.vungleNetwork.VungleBannerReplacement;
            root_obj.VungleInterstitialReplacement = myData.vungleNetwork.VungleInterstitialReplacement;
            root_obj.VungleRewardedReplacement = myData.vungleNetwork.VungleRewardedReplacement;
            root_obj.AdColonyAppId = myData.adColonyNetwork.AdColonyAppId;
            root_obj.AdColonyInterstitialZoneId = myData.adColonyNetwork.AdColonyInterstitialZoneId;
            root_obj.AdColonyRewardedZoneId = myData.adColonyNetwork.AdColonyRewardedZoneId;
            root_obj.ApplovinSDkKey = myData.applovinNetwork.ApplovinSDkKey;
            root_obj.ApplovinBannerId = myData.applovinNetwork.ApplovinBannerId;
            root_obj.ApplovinVideo = myData.applovinNetwork.ApplovinVideo;
            root_obj.ApplovinRewardedVideo = myData.applovinNetwork.ApplovinRewardedVideo;
            root_obj.CBAppId = myData.chartboostNetwork.CBAppId;
            root_obj.CBAppSignature = myData.chartboostNetwork.CBAppSignature;
            root_obj.Base64Key = myData.inAppData.Base64Key;

            if (AdsManager.Instance.isDebug)
            {
                Debug.Log("<color=green>Ads Ids are loaded from local XML</color>");
            }
            if (AdsManager.Instance)
            {
                AdsManager.Instance.SetEvent("Local_XML_Loaded");
            }
        }
    }
    #endregion
    /// <summary>
    /// Sends the cross-promotion hit data; only a response without error resets the stored click
    /// and impression counters to 0.
    /// </summary>
    IEnumerator SentHitsData()
    {
        WWW www = new WWW(server.GetCrossPromoHitDataAPI(accountKey, isTestMode));
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            PlayerPrefs.SetInt("G_Clicks", 0);
            PlayerPrefs.SetInt("G_Impression", 0);
            print("Successful");
        }
    }
    void OnApplicationQuit()
    {
        // GetInt returns 0 when the key was never set, so nothing is sent until an impression has
        // been counted.
        if (PlayerPrefs.GetInt("G_Impression") != 0)
        {
            StartCoroutine(SentHitsData());
        }
    }
    
}
