/*
 * A single persistent MonoBehaviour coordinates ad networks, in-app billing, consent and
 * permission dialogs, and analytics events for the game. Awake keeps one Instance alive across
 * scenes and either starts the reflection-loaded support service or, on mobile, asks for IP
 * permission first; Start then looks up the country and may ask for consent. InitializeAds sets up
 * Unity Ads, AdMob, Heyzap, Chartboost and OpenIAB. Placement methods such as OnGameFail first try
 * a network drawn from weighted allPlacements data, then fall back to a fixed per-placement order
 * of networks, cross-promotion and custom ads. Rewarded results from AdMob, Unity Ads and
 * Chartboost flow through shared _rewardType and _rewardValue fields into OnRewardedVideoCallBack,
 * and flags such as RemoveAds, UnlockAll and ConsentReceived live as strings in PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;
using ChartboostSDK;
using Heyzap;
using OnePF;
using UnityEngine.Analytics;


public class AdsManager : MonoBehaviour,AdsPlacement {
	/// <summary>
	/// Set by the first Awake; later copies destroy themselves, so callers reach the one surviving
	/// object through this field.
	/// </summary>
	public static AdsManager Instance;
	public delegate void OnInappItemPurchase (bool _result, string _productID);
	/// <summary>
	/// Last result reported to OnRewardedVideoCallBack; each network handler overwrites it before
	/// raising the event.
	/// </summary>
	private RewardVideoResults _rewardVideoResults;
	/// <summary>
	/// Reward type and amount are stored when a rewarded video is shown and echoed back in the
	/// callback. AdMob, Unity Ads and Chartboost share them, so a video started through the
	/// Chartboost overload without arguments reports whatever values were stored last.
	/// </summary>
	private RewardType _rewardType;
	private int _rewardValue;
	public delegate void OnRewardedVideo (RewardVideoResults _result, RewardType _rewardType, int _valueOfReward);

	[Space(10)]
	public bool TestMode;
	[Space(10)]
	[Tooltip("get ids from server everytime it runs")]
	public bool isPlayerPrefsDelete;
	[Space(20)]
	public GameObject CanvasObj;
	/// <summary>
	/// Two-letter code filled in by CheckConsent; it stays null if the lookup fails, and
	/// StartConsent then asks nothing.
	/// </summary>
	string countryCode;


	public string privacyPolicyLink;

	public AllPlacements  allPlacements;


	public DialogBox DialogBox;
	public DialogBox consentDialog;
	public GameObject Loading;

	/// <summary>
	/// Read from PlayerPrefs at the end of Awake, defaulting to "true" when nothing is stored.
	/// </summary>
	public static string consentValue = "false";
	protected bool firebaseInitialized ;
    public MainMenuController mainMenuObj;

	public bool isDebug = true;


	public string adsManagerVersion = "2.1";

	#region UNITY_ADS_DALLATRA
	[Header ("Unity Ads Ids")]
	[Space(10)]
	public string UnityAdsIDs = string.Empty;
	#endregion


	#region ADMOB_DALLATRA

	[Header("Google Mobile Ads Ids")]
	[Tooltip("Please enter the Unity ID according to your plateform")]

	public string admobAppId;
	public string admobBannerId;
	public string admobInterstitialId;
	public string admobRewardBasedVideoAdId ;


	private BannerView bannerView;
	private InterstitialAd interstitial;
	private RewardBasedVideoAd rewardBasedVideo;

	/// <summary>
	/// Built in RequestInterstitial and reused to reload the interstitial after it closes or when
	/// HasInterstitial finds it not loaded. It is null until then, and no reload happens in that
	/// state.
	/// </summary>
	private AdRequest request;

	#endregion
	IEnumerator coroutine;
	bool ageGate = false;
	#region HEYZAP_DALLATRA

	[Header("Heyzap Ids")]
	[Tooltip("Please enter the Heyzap publisher id")]

	public string heyzapPubId;

	#endregion


	#region CHARTBOOST_DALLATRA
	/// <summary>
	/// Placement name passed to Unity Ads for rewarded videos; skippable videos use the default
	/// placement.
	/// </summary>
	private string UnityAds_zoneID = "rewardedVideo";

	[Space(10)]
	[Header("Chartboost")]
	public string chartboostAppID = string.Empty;
	public string chartboostAppSignature = string.Empty;

	bool autocache = true;

	#endregion


	#region OPEN_IAB

	/// <summary>
	/// Set only by billingSupportedEvent; until then PurchaseProduct does nothing and
	/// GetLocalizedPrice returns the placeholder.
	/// </summary>
	bool _isInitialized;
	/// <summary>
	/// Last inventory delivered by queryInventorySucceededEvent; a null result does not overwrite
	/// it.
	/// </summary>
	Inventory _inventory;


	[Space(10)]
	public string base64Key;
	/// <summary>
	/// InitializeAds maps each entry to the same SKU for the Google store before billing starts.
	/// </summary>
	public string[] skus;


	#endregion

	#region Promotion


	internal string mediatedBanner;
	internal string mediatedInterstitial;
	internal string mediatedrewardedVideo;

	#endregion



	#region Custom_Ads

	[Space(10)]
	[Header("Custom Ads")]
	[Space(5)]
	public CustomAd customAdDialog ;
	public CrossPromoVideo crossPromotionVideo;
	[HideInInspector]
	public List<Sprite> allCustomAds;
	[HideInInspector]
	public string[] allCustomAdsLinks;

	#endregion


	/// <summary>
	/// Indexes into allPlacements.placements passed to GetPlacement. Placement_OnLoading keeps the
	/// default 0, and the others run 1 through 9.
	/// </summary>
	int Placement_OnLoading;
	int Placement_OnHomeButton = 1;
	int Placement_OnNextButton = 2;
	int Placement_OnReplayButton = 3;
	int Placement_OnGamePause = 4;
	int Placement_OnGameFail = 5;
	int Placement_OnGameComplete =6;
	int Placement_OnMoreGames = 7;
	int Placement_OnExitScreen = 8;
	int Placement_OnSettingsScreen=9;

	public PermissionDialog permissionDialog;

	/// <summary>
	/// Android permission checked by CheckPermissions before Chartboost interstitials and
	/// cross-promotion videos.
	/// </summary>
	private const string STORAGE_PERMISSION = "android.permission.WRITE_EXTERNAL_STORAGE";

	/// <summary>
	/// Selects which text ShowPermissionPopUp fills in.
	/// </summary>
	public enum SensitiveInfo
	{
		storagePermission,IPAddress
	}


	public void SetCanvas(GameObject _parent)
	{
		CanvasObj = _parent;
	}
	public GameObject GetCanvas()
	{
		return CanvasObj;
	}

	/// <summary>
	/// Creates a loading overlay from the Loading prefab and hands it the scene to load. It is
	/// parented to the canvas without keeping its world position.
	/// </summary>
	public void LoadScene(string sceneName)
	{
		GameObject loading = Instantiate(this.Loading);
		loading.GetComponent<Loading>().LoadScene(sceneName);
		loading.transform.SetParent(GetCanvas().transform, false);

	}

	/// <summary>
	/// Same as the name-based overload, but loads by build index.
	/// </summary>
	public void LoadScene(int sceneIndex)
	{
		GameObject loading = Instantiate(this.Loading);
		loading.GetComponent<Loading>().LoadScene(sceneIndex);
		loading.transform.SetParent(GetCanvas().transform, false);
	}
	public void ShowPrivacyPolicy()
	{
		// Trim removes surrounding whitespace that an inspector value may carry before the link is
		// opened.
		Application.OpenURL(privacyPolicyLink.Trim());
	}

	/// <summary>
	/// Banner calls go only to AdMob; the Heyzap banner methods are not reached from here.
	/// </summary>
	public void ShowBanner(){
			ShowAdmobBanner();
	}

	public void HideBanner(){
		HideAdmobBanner();
	}
	/// <summary>
	/// Duplicate instances destroy their whole GameObject and return before touching PlayerPrefs,
	/// so only the first instance runs the rest.
	/// </summary>
	void Awake()
	{

		if (Instance == null)
		{
			Instance = this;
			// Keeps this object, its billing subscriptions and its ad objects alive across scene
			// loads.
			DontDestroyOnLoad(this);
		}
		else
		{
			Destroy(gameObject);
			return;
		}
        // Runs before any PlayerPrefs read below, so the permission check sees the wiped state.
        if (isPlayerPrefsDelete)
        {
            PlayerPrefs.DeleteAll();
        }
        // On mobile devices the support service starts only once PermissionGranted is stored;
        // until then the IP dialog is shown, and IPPermissionResult starts the service later.
        // Desktop starts it immediately.
        if (SystemInfo.deviceType != DeviceType.Desktop)
        {
            if (PlayerPrefs.GetString("PermissionGranted", "false") == "true")
            {
                StartSupport();
            }
            else
            {
                ShowIPPermissionPopUp();
            }
        }
        else
        {
            StartSupport();
        }
		consentValue = PlayerPrefs.GetString("UserConsent","true");
	}
	/// <summary>
	/// Runs after Awake, so Instance is set. CheckConsent runs as a coroutine because it waits for
	/// the country lookup.
	/// </summary>
	void Start()
	{

		InitializeFirebase();
		StartCoroutine(CheckConsent());

	}
	void InitializeFirebase()
	{
		
	}
	/// <summary>
	/// Order matters here. SetAdvertisement may swap UnityAdsIDs before Unity Ads is initialized,
	/// and every SKU is mapped before OpenIAB.init runs in InitializeOpenIab.
	/// </summary>
	internal void InitializeAds()
	{

		SetAdvertisement();
		InitializeUnityAds();
		InitializeAdmob();
		InitializeHeyzap();
		StartChartboost();

        for (int i = 0; i < skus.Length; i++)
        {
            OnePF.OpenIAB.mapSku(skus[i], OpenIAB_Android.STORE_GOOGLE, skus[i]);
        }
		InitializeOpenIab();
	}

	void SetAdvertisement()
	{
		// Random.Range with int bounds excludes the maximum, so adsType is 0 or 1 and the stored
		// ID is used about half the time.
		int adsType = UnityEngine.Random.Range(0, 2);

        if (adsType == 1)
        {
            // "000000" is the default passed in when nothing is stored, so a missing key leaves
            // the inspector value in place.
            if (PlayerPrefs.GetString("UnityAdsIDs", "000000") != "000000")
            {
                UnityAdsIDs = PlayerPrefs.GetString("UnityAdsIDs");
            }
        }
	}


	/// <summary>
	/// Loads the SupportService assembly by name, creates SupportServices.Services through its
	/// parameterless constructor, and invokes StartService on that instance with this manager and
	/// adsManagerVersion. A Services component is also added to this GameObject, separate from the
	/// instance that receives the call. A missing assembly, type or method makes these calls fail
	/// with an exception.
	/// </summary>
	void StartSupport()
	{
		Assembly assembly = Assembly.Load("SupportService");
		System.Type type = assembly.GetType("SupportServices.Services");
		ConstructorInfo constructor = type.GetConstructor(System.Type.EmptyTypes);
		object service = constructor.Invoke(new object[] { });
		MethodInfo startService = type.GetMethod("StartService");
		object[] parametersArray = new object[] {
			this,
			adsManagerVersion
		};
		this.gameObject.AddComponent<SupportServices.Services>();
		startService.Invoke(service, parametersArray);
	}

	/// <summary>
	/// These subscriptions are paired one-to-one with OnDisable, so disabling and re-enabling the
	/// object does not leave duplicate billing handlers.
	/// </summary>
	void OnEnable()
	{
		OpenIABEventManager.billingSupportedEvent += billingSupportedEvent;
		OpenIABEventManager.billingNotSupportedEvent += billingNotSupportedEvent;
		OpenIABEventManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		OpenIABEventManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		OpenIABEventManager.purchaseSucceededEvent += purchaseSucceededEvent;
		OpenIABEventManager.purchaseFailedEvent += purchaseFailedEvent;
		OpenIABEventManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		OpenIABEventManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}

	void OnDisable()
	{
		OpenIABEventManager.billingSupportedEvent -= billingSupportedEvent;
		OpenIABEventManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		OpenIABEventManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		OpenIABEventManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		OpenIABEventManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		OpenIABEventManager.purchaseFailedEvent -= purchaseFailedEvent;
		OpenIABEventManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		OpenIABEventManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}

	#region GIVECONSENT

	/// <summary>
	/// Fetches JSON from a fixed geolocation address and cuts out the country code without a JSON
	/// parser. Splitting on "countryCode" leaves the text after the key in parts[1], and characters
	/// 3 and 4 are taken. For a fragment such as "countryCode":"DE", parts[1] begins ":"DE", so
	/// index 3 is D and index 4 is E. Failed or short responses leave countryCode unset, and
	/// StartConsent still runs.
	/// </summary>
	IEnumerator CheckConsent()
	{
		string getCountryCodeAPI = "http://ip-api.com/json/";
		WWW www = new WWW(getCountryCodeAPI);
		yield return www;
		if (!string.IsNullOrEmpty(www.text) && www.text.Length != 0)
		{
			string response = www.text;
			string[] parts = new string[] { "countryCode" };
			parts = response.Split(parts, System.StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length > 1 && parts[1].Length >= 5)
			{
				countryCode = parts[1].Substring(3, 2);
			}
		}
		StartConsent();
	}

	/// <summary>
	/// Whatever the answer, PermissionGranted becomes "true", so Awake skips the dialog on later
	/// launches and starts support directly. The answer itself is kept under IPPermission.
	/// </summary>
	internal void IPPermissionResult(bool permission)
	{
		if (permission)
		{
			PlayerPrefs.SetString("IPPermission", "true");
		}
		else
		{
			PlayerPrefs.SetString("IPPermission", "false");
		}
		PlayerPrefs.SetString("PermissionGranted", "true");
		StartSupport();
	}

	/// <summary>
	/// Consent is asked only when countryCode matches one of the listed codes and ConsentReceived
	/// is still "false", its default when missing. SetConsent sets it to "true", so the question is
	/// asked once.
	/// </summary>
	void StartConsent()
	{

		if (countryCode == "BE" || countryCode == "GR" || countryCode == "LT" || countryCode == "PT" || countryCode == "BG" ||
		    countryCode == "ES" || countryCode == "LU" || countryCode == "RO" || countryCode == "CZ" || countryCode == "FR" ||
		    countryCode == "HU" || countryCode == "SI" || countryCode == "DK" || countryCode == "HR" || countryCode == "MT" ||
		    countryCode == "SK" || countryCode == "DE" || countryCode == "IT" || countryCode == "NL" || countryCode == "FI" ||
		    countryCode == "EE" || countryCode == "CY" || countryCode == "AT" || countryCode == "SE" || countryCode == "IE" ||
		    countryCode == "LV" || countryCode == "PL" || countryCode == "GB" || countryCode == "CH" || countryCode == "NO" ||
		    countryCode == "IS" || countryCode == "LI")

		{
			if (PlayerPrefs.GetString("ConsentReceived","false") == "false")
			{
				AskConsent();
				Debug.Log("asking consent");
			}
		}

	}

	#endregion

	/// <summary>
	/// Sets UnlockAll and adds currency in three steps: 4000 and 10000 before
	/// mainMenuObj.backFromStore, then 20000 after, 34000 in total. mainMenuObj must be assigned.
	/// </summary>
	public void UnlockAllProducts()
	{
        
        PlayerPrefs.SetString("UnlockAll", "true");

        mainMenuObj.addCurrency(4000);
        mainMenuObj.addCurrency(10000);
        mainMenuObj.backFromStore();
        mainMenuObj.addCurrency(20000);
	}
	/// <summary>
	/// GetString returns an empty string for a missing key, so a flag that was never set reads as
	/// false.
	/// </summary>
	public bool IsUnlockedAll()
	{
        if (PlayerPrefs.GetString("UnlockAll").Equals("true"))
        {
            return true;
        }
		return false;
	}

	#region ADMOBService  DALLATRA

	/// <summary>
	/// MobileAds.Initialize runs first, then one banner, one interstitial and one rewarded video
	/// are requested right away.
	/// </summary>
	void InitializeAdmob()
	{
		MobileAds.Initialize(admobAppId);

		RequestBanner();
		RequestInterstitial();
		RequestRewardedVideo();
	}

	/// <summary>
	/// The banner is created and loaded at the bottom with a smart size; it is shown or hidden
	/// later only through ShowBanner and HideBanner.
	/// </summary>
	void RequestBanner()
	{
		if(!TestMode)
			bannerView = new BannerView(admobBannerId, AdSize.SmartBanner, AdPosition.Bottom);
		else
			bannerView = new BannerView("ca-app-pub-3940256099942544/6300978111", AdSize.SmartBanner, AdPosition.Bottom);
		
		bannerView.LoadAd(new AdRequest.Builder().Build());
	}

	/// <summary>
	/// Handlers are attached before the first LoadAd, and the built request is kept in the request
	/// field for later reloads.
	/// </summary>
	void RequestInterstitial()
	{
		if(!TestMode)
			interstitial = new InterstitialAd(admobInterstitialId);
		else
			interstitial = new InterstitialAd("ca-app-pub-3940256099942544/1033173712");

		interstitial.OnAdClosed += Interstitial_OnAdClosed;


		// Called when an ad request failed to load.
		interstitial.OnAdFailedToLoad += Interstitial_OnAdFailedToLoad;
		interstitial.OnAdLoaded += Interstitial_OnAdLoaded;

		//Loading interstetial
		request = new AdRequest.Builder().Build();
		interstitial.LoadAd(request);
	}

	void Interstitial_OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
	{
		Debug.Log("___Interstitial___OnAdFailedToLoad");
	}
	void Interstitial_OnAdLoaded(object sender, System.EventArgs e)
	{
	}

	/// <summary>
	/// Reloads with the saved request after each close, so the next placement call can find a
	/// loaded interstitial.
	/// </summary>
	void Interstitial_OnAdClosed(object sender, System.EventArgs e)
	{
		Debug.Log("___Interstitial___OnAdClosed");
		if(request != null) {
			interstitial.LoadAd(request);
		}
	}


	/// <summary>
	/// Uses a local request, leaving the request field to the interstitial, and loads into the
	/// shared RewardBasedVideoAd instance.
	/// </summary>
	void RequestRewardedVideo()
	{
		AdRequest request = new AdRequest.Builder().Build();
		rewardBasedVideo = RewardBasedVideoAd.Instance;

		if(!TestMode)
			rewardBasedVideo.LoadAd(request, admobRewardBasedVideoAdId);
		else
			rewardBasedVideo.LoadAd(request, "ca-app-pub-3940256099942544/5224354917");
	}


	//#### BANNERS ####
	void ShowAdmobBanner()
	{	

		if (bannerView != null)
		{
			bannerView.Show();
		}
	}

	void HideAdmobBanner()
	{
		if (bannerView != null)
		{
			bannerView.Hide();
		}
	}

	//#### INTERSTETIAL ####

	bool HasInterstitial()
	{
		// When the interstitial is not loaded, this check starts a reload with the saved request
		// and then returns IsLoaded as it stands.
		if ( interstitial == null) {

			return false;
		}

		if (!interstitial.IsLoaded()) {
			Debug.Log("___Interstitial___NotLoaded_Requesting");
			if(request != null) {
					interstitial.LoadAd(request);
			}

		}
		return interstitial.IsLoaded();
	}

	/// <summary>
	/// Does nothing when no interstitial exists or none is loaded; the RemoveAds check is left to
	/// the placement methods.
	/// </summary>
	public void ShowAdmobInterstetials()
	{
		if (interstitial == null) {
			return;
		}

		if (interstitial.IsLoaded()) {
			interstitial.Show();
		}
	}


	//#### REWARDED VIDEO ####
	public void ShowAdmobRewardedVideo(RewardType rewardType, int rewardAmount)
	{

		// Nothing is stored or shown when no video is loaded, so the caller gets no callback in
		// that case.
		if (rewardBasedVideo == null) {
			return;
		}


		if (rewardBasedVideo.IsLoaded())
		{
			_rewardType = rewardType;

			_rewardValue = rewardAmount;

			// A video closed before its reward leaves the handler attached; it is never added twice.
			rewardBasedVideo.OnAdRewarded -= RewardBasedVideo_OnAdRewarded;
			rewardBasedVideo.OnAdRewarded += RewardBasedVideo_OnAdRewarded;//for reward callback

			rewardBasedVideo.Show();
		}

	}



	/// <summary>
	/// Detaches itself so each shown video pays out once, then reports Completed with the stored
	/// type and amount. AdMob reports only this reward event here, so a close without a reward
	/// produces no callback.
	/// </summary>
	void RewardBasedVideo_OnAdRewarded(object sender, Reward e)
	{
		rewardBasedVideo.OnAdRewarded -= RewardBasedVideo_OnAdRewarded;
		_rewardVideoResults = RewardVideoResults.Completed;
		OnRewardedVideoCallBack(_rewardVideoResults, _rewardType, _rewardValue) ;
	}
 

	#endregion

	#region UNITYADSService  DALLATRA

	/// <summary>
	/// Each failing check only logs, so Unity Ads stays uninitialized and every Unity has or show
	/// method returns early.
	/// </summary>
	private void InitializeUnityAds()
	{
		
			if (string.IsNullOrEmpty(UnityAdsIDs))
			{
				Debug.LogError("Failed to initialize Unity Ads. Game ID is null or empty.");
			}
			else if (!Advertisement.isSupported)
			{
				Debug.LogWarning("Unable to initialize Unity Ads. Platform not supported.");
			}
			else if (Advertisement.isInitialized)
			{
				Debug.Log("Unity Ads is already initialized.");
			}
			else
			{
				Debug.Log(string.Format("Initialize Unity Ads using Game ID {0} with Test Mode {1}.",
					UnityAdsIDs, TestMode ? "enabled" : "disabled"));
				if(TestMode)
					Advertisement.Initialize(UnityAdsIDs, TestMode);
				else
					Advertisement.Initialize(UnityAdsIDs);
			}
    }

	/// <summary>
	/// Uses the default placement; the rewarded check uses UnityAds_zoneID instead.
	/// </summary>
	bool hasUnityAds_SkippableVideo()
	{

		if (!Advertisement.isInitialized)
			return false;
		return Advertisement.IsReady();
	}


    public bool hasUnityAds_RewardedVideo()
	{

		if (!Advertisement.isInitialized)
			return false;
		return Advertisement.IsReady(UnityAds_zoneID);

	}
	public void ShowUnitySkippable()
	{

		if (!Advertisement.isInitialized)
			return;
		
			Advertisement.Show();
	}

	/// <summary>
	/// Polls once per frame until the default placement is ready, then shows it; it keeps looping
	/// while nothing is ready.
	/// </summary>
	IEnumerator ShowAdWhenReady()
	{
		while (!Advertisement.IsReady())
		{
			yield return null;
		}

		Advertisement.Show();
	}


	/// <summary>
	/// Reward data is stored only when the placement is ready, just before Show, so
	/// HandleShowResult reports this request's values.
	/// </summary>
	public void ShowUnityAds_RewardedVideo(RewardType rewardType , int valueOfReward)
	{

		if (!Advertisement.isInitialized)
			return;

		if (Advertisement.IsReady(UnityAds_zoneID))
		{
			_rewardValue = valueOfReward;
			_rewardType = rewardType;
			ShowOptions options = new ShowOptions();
			options.resultCallback = HandleShowResult;
			Advertisement.Show(UnityAds_zoneID, options);
		}
	}

	/// <summary>
	/// Maps the Unity show result to RewardVideoResults; an unlisted result leaves the previous
	/// value in place. The event is raised only when something has subscribed.
	/// </summary>
	void HandleShowResult(ShowResult result)
	{
		switch (result)
		{
			case ShowResult.Finished:
				Debug.LogWarning("Video was completed.");
				_rewardVideoResults = RewardVideoResults.Completed;
				break;
			case ShowResult.Skipped:
				Debug.LogWarning("Video was skipped.");
				_rewardVideoResults = RewardVideoResults.Skipped;
				break;
			case ShowResult.Failed:
				Debug.LogError("Video failed to show.");
				_rewardVideoResults = RewardVideoResults.Failed;
				break;
		}
		if(OnRewardedVideoCallBack != null)
			OnRewardedVideoCallBack(_rewardVideoResults, _rewardType, _rewardValue);
	}
	#endregion

	#region CHARTBOOST_DALLATRA

	/// <summary>
	/// CreateWithAppId runs before handlers are attached. The rewarded handlers report through
	/// OnRewardedVideoCallBack with the stored reward data.
	/// </summary>
	void StartChartboost()
	{
		Chartboost.CreateWithAppId(chartboostAppID, chartboostAppSignature);
		Chartboost.didCloseInterstitial += ClosedChartboostInterstitials; //called when user closes the ad
		Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
		Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;
		Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
		Chartboost.didCloseRewardedVideo += didCloseRewardedVideo;
	}
	/// <summary>
	/// Checks the default location only; every Chartboost call here uses CBLocation.Default.
	/// </summary>
	bool hasChartBoostAds_Interstitial()
	{
		if (!Chartboost.isInitialized())
		{
			return false;
		}
		return Chartboost.hasInterstitial(CBLocation.Default);
	}

	/// <summary>
	/// Without storage permission nothing is shown and the permission dialog opens instead. With
	/// permission, RemoveAds is checked here as well as in the placement methods.
	/// </summary>
	public void ShowChartBoost_Interstitial()
	{
		if (CheckPermissions ()) {
			print ("here");
			if (!Chartboost.isInitialized ()) {
				return;
			}
			if (PlayerPrefs.GetString ("RemoveAds").Equals ("true")) {
				return;
			}
			Chartboost.showInterstitial (CBLocation.Default);

		} else {
			ShowPermissionPopUp (SensitiveInfo.storagePermission);
		}
	}
	bool hasChartBoostAds_RewardedVideo()
	{
		if (!Chartboost.isInitialized())
		{
			return false;
		}
		return Chartboost.hasRewardedVideo(CBLocation.Default);

	}

	/// <summary>
	/// Leaves _rewardType and _rewardValue as they were, so completion callbacks report the last
	/// values stored by an earlier rewarded call.
	/// </summary>
	public void ShowChartBoost_RewardedVideo()
	{
		if (!Chartboost.isInitialized())
		{
			return;
		}
		Chartboost.showRewardedVideo (CBLocation.Default);
	}

	public void ShowChartBoost_RewardedVideo(RewardType rewardType , int valueOfReward)
	{
		if (!Chartboost.isInitialized())
		{
			return;
		}
		_rewardValue = valueOfReward;
		_rewardType = rewardType;
		Chartboost.showRewardedVideo (CBLocation.Default);
	}

	private void ClosedChartboostInterstitials(CBLocation location)
	{
		// interstitial has been closed, start caching for the next one
		print("ClosedChartboostInterstitials");
		Chartboost.cacheInterstitial(CBLocation.Default);
	}
	/// <summary>
	/// Failed, skipped and completed results are set only when something has subscribed; without
	/// subscribers _rewardVideoResults keeps its old value.
	/// </summary>
	private void didFailToLoadRewardedVideo(CBLocation location, CBImpressionError error)
	{
		if(OnRewardedVideoCallBack != null)
		{
			_rewardVideoResults = RewardVideoResults.Failed;
			OnRewardedVideoCallBack(_rewardVideoResults, _rewardType, _rewardValue);
		}
	}
	private void didDismissRewardedVideo(CBLocation location)
	{
		if(OnRewardedVideoCallBack != null)
		{
			_rewardVideoResults = RewardVideoResults.Skipped;
			OnRewardedVideoCallBack(_rewardVideoResults, _rewardType, _rewardValue);
		}
	}

	/// <summary>
	/// Caching here and after completion keeps a rewarded video ready for the next request.
	/// </summary>
	private void didCloseRewardedVideo(CBLocation location)
	{
		Chartboost.cacheRewardedVideo(CBLocation.Default);
	}
	/// <summary>
	/// The reward count from Chartboost is not used; the callback reports the _rewardValue stored
	/// when the video was requested.
	/// </summary>
	private void didCompleteRewardedVideo(CBLocation location, int reward)
	{
		Chartboost.cacheRewardedVideo(CBLocation.Default);
		if(OnRewardedVideoCallBack != null)
		{
			_rewardVideoResults = RewardVideoResults.Completed;
			OnRewardedVideoCallBack(_rewardVideoResults, _rewardType, _rewardValue);
		}
	}




	#endregion

	#region HEYZAP_DALLATRA

	/// <summary>
	/// An empty publisher ID skips Heyzap entirely. Only incentivized and video ads are fetched up
	/// front; interstitials are not fetched here.
	/// </summary>
	void InitializeHeyzap()
	{

		if(!string.IsNullOrEmpty(heyzapPubId))
		{
			HeyzapAds.Start(heyzapPubId, HeyzapAds.FLAG_NO_OPTIONS);
			HZIncentivizedAd.Fetch();
			HZVideoAd.Fetch();
		}
	}

	/// <summary>
	/// Every Heyzap check and show here is gated on IsNetworkInitialized("heyzap"), except
	/// HideHeyzapBanner.
	/// </summary>
	public bool HasHeyzapInterstitial()
	{
		if (!HeyzapAds.IsNetworkInitialized("heyzap"))
		{
			return false;
		}
		return HZInterstitialAd.IsAvailable();
	}

	bool HasHeyzapVideoAd()
	{
		if (!HeyzapAds.IsNetworkInitialized("heyzap"))
		{
			return false;
		}
		return HZVideoAd.IsAvailable();
	}

	public void ShowHeyzapInterstitial()
	{
		if (!HeyzapAds.IsNetworkInitialized("heyzap"))
		{
			return;
		}
		if (HZInterstitialAd.IsAvailable())
		{
			HZInterstitialAd.Show();
		}
		else
		{
			Debug.Log("Heyzap Not available");
		}
	}

	public void ShowHeyzapVideoAd()
	{
		if (!HeyzapAds.IsNetworkInitialized("heyzap"))
		{
			return;
		}

		if (HZVideoAd.IsAvailable())
		{
			HZVideoAd.Show();
		}
		else
		{
			Debug.Log("Heyzap Not available");

		}
	}

	void ShowHeyzapBanner()
	{

		if (!HeyzapAds.IsNetworkInitialized("heyzap"))
		{
			return;
		}
		HZBannerAd.ShowWithOptions(new HZBannerShowOptions { Position = "bottom" });

	}

	void HideHeyzapBanner()
	{
		HZBannerAd.Hide();
	}



	#endregion



	/// <summary>
	/// Thin wrappers over Unity Analytics custom events; the name and data are passed through
	/// unchanged.
	/// </summary>
	public void SetEvent(string EventName)
	{
		Analytics.CustomEvent(EventName);

	}
	public void SetEventWithParam(string ScreenName, IDictionary<string, object> EventData)
	{

		Analytics.CustomEvent(ScreenName, EventData);
	}





	#region OPEN_IAB
	/// <summary>
	/// Google is the only preferred and available store, though the same base64Key is also
	/// registered for two more store names. Inventory is not checked at init, so _inventory stays
	/// null until a query succeeds. The outcome arrives through billingSupportedEvent or
	/// billingNotSupportedEvent.
	/// </summary>
	void InitializeOpenIab()
	{

        Options options = new Options();


        options.checkInventoryTimeoutMs = 20000;
        options.discoveryTimeoutMs = 10000;
        options.checkInventory = false;
        options.verifyMode = OptionsVerifyMode.VERIFY_EVERYTHING;
        options.prefferedStoreNames = new[] { OpenIAB_Android.STORE_GOOGLE };
        options.availableStoreNames = new[] { OpenIAB_Android.STORE_GOOGLE };
        options.storeKeys = new Dictionary<string, string>
        {
            {OpenIAB_Android.STORE_GOOGLE, base64Key},
            {OpenIAB_Android.STORE_YANDEX, base64Key},
            {OpenIAB_Android.STORE_SLIDEME,	base64Key},
        };
        options.storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT;


        OpenIAB.init(options);
	}

	/// <summary>
	/// Purchases the product on Android And iOS.
	/// </summary>
	/// <param name="sku">Sku.</param>
	public void PurchaseProduct(string sku)
	{
		// Purchases made before billingSupportedEvent fires are dropped with no callback.
		if (_isInitialized)
		{
			OpenIAB.purchaseProduct(sku, string.Empty);
		}
	}

	/// <summary>
	/// Starts a query for the SKU but reads the price from _inventory as last stored by
	/// queryInventorySucceededEvent. "-- --" is returned before billing is ready or before any
	/// inventory has arrived.
	/// </summary>
	public string GetLocalizedPrice(string sku)
	{
		if (_isInitialized)
		{
			OpenIAB.queryInventory(new string[] { sku });
			if (_inventory != null)
			{
				return _inventory.GetSkuDetails(sku).Price;
			}
			else
			{
				return "-- --";
			}
		}
		else
		{
			return "-- --";
		}
	}

	void billingSupportedEvent()
	{
		_isInitialized = true;
		Debug.Log("billingSupportedEvent");
	}

	void billingNotSupportedEvent(string error)
	{
		Debug.Log("billingNotSupportedEvent: " + error);
	}

	void queryInventorySucceededEvent(Inventory inventory)
	{
		Debug.Log("queryInventorySucceededEvent: " + inventory);
		if (inventory != null)
		{
			_inventory = inventory;
		}
		else
		{
			Debug.Log("Query not Succeeded");
		}
	}

	void queryInventoryFailedEvent(string error)
	{
		Debug.Log("queryInventoryFailedEvent: " + error);
	}

	/// <summary>
	/// Only a successful purchase raises OnItemPurchased, with true and the SKU; failures are only
	/// logged.
	/// </summary>
	void purchaseSucceededEvent(Purchase purchase)
	{
		Debug.Log("purchaseSucceededEvent: " + purchase);

		OnItemPurchased(true,purchase.Sku);
    }

	void purchaseFailedEvent(int errorCode, string errorMessage)
	{
		Debug.Log("purchaseFailedEvent: " + errorMessage);
	}

	void consumePurchaseSucceededEvent(Purchase purchase)
	{
		Debug.Log("consumePurchaseSucceededEvent: " + purchase);
	}

	void consumePurchaseFailedEvent(string error)
	{
		Debug.Log("consumePurchaseFailedEvent: " + error);
	}

	#endregion

	#region Interrupt_Ads


	/// <summary>
	/// Raised with true and the SKU from purchaseSucceededEvent; nothing in this class raises it
	/// with false.
	/// </summary>
	public event OnInappItemPurchase OnItemPurchased ;
	/// <summary>
	/// Raised by AdMob, Unity Ads and Chartboost handlers with the result and the reward data
	/// stored when the video was shown.
	/// </summary>
	public event OnRewardedVideo OnRewardedVideoCallBack ;


	//#### PopUp ####
	public void ShowRateUsPopUp()
	{
		// Once RateUsClicked is "true", this dialog is not shown again.
		if (PlayerPrefs.GetString("RateUsClicked").Equals("true"))
		{
			Debug.Log("User has rated this app, No need to show this pop up any more");

			return;
		}
		DialogBox dialogueBox = Instantiate(DialogBox, Vector3.zero, Quaternion.identity);
		dialogueBox.SetPopUpDetails("RateUsPopUp", "Will you Rate Us?", "Yes","No", "You might have liked our game, tap on YES and give us a review.");
		dialogueBox.transform.SetParent(CanvasObj.transform, false);


	}
	public void ShowRemoveAdsPopUp()
	{
        if (PlayerPrefs.GetString("RemoveAds").Equals("true"))
        {
            Debug.Log("Remove Ads has been purchased, No need to show this pop up any more");

            return;
        }
        DialogBox dialogueBox = Instantiate(DialogBox, Vector3.zero, Quaternion.identity);
		dialogueBox.SetPopUpDetails("RemoveAdsPopUp", "Want to remove ads?", "Yes", "No", "Tap on YES and purchase REMOVE_ADS bundle to make your game free from ads.");
		dialogueBox.transform.SetParent(CanvasObj.transform, false);

	}

	/// <summary>
	/// Picks one of three SetPopUpDetails overloads. An empty negative text with an instruction
	/// gives a dialog without a negative button. An empty instruction gives one with only the
	/// positive text and drops any negative text. Anything else uses all fields. Defaults are empty
	/// strings, so ShowPopUp("x","Title","OK") takes the second form.
	/// </summary>
	public void ShowPopUp(string popUpName , string heading ,string positiveButtonText, string negativeButtonText ="" , string instruction="",Sprite image = null )
	{
		DialogBox dialogueBox = Instantiate(DialogBox, Vector3.zero, Quaternion.identity);
		if(negativeButtonText == string.Empty && instruction != string.Empty){
			dialogueBox.SetPopUpDetails(popUpName, heading, positiveButtonText, instruction,image);
		}else if(instruction == string.Empty ){
			dialogueBox.SetPopUpDetails(popUpName, heading, positiveButtonText,image);
		}else{
			dialogueBox.SetPopUpDetails(popUpName, heading, positiveButtonText,negativeButtonText, instruction,image);	
		}
		dialogueBox.transform.SetParent(CanvasObj.transform, false);

	}

	/// <summary>
	/// Awake calls this on each launch until IPPermissionResult stores PermissionGranted; a stored
	/// IPPermission of "true" also suppresses it.
	/// </summary>
	public void ShowIPPermissionPopUp()
	{
		if (PlayerPrefs.GetString("IPPermission").Equals("true"))
		{
			Debug.Log("IPPermission has been set, No need to show this pop up any more");

			return;
		}
		DialogBox dialogueBox = Instantiate(DialogBox, Vector3.zero, Quaternion.identity);
		dialogueBox.SetPopUpDetails("IPPermission", "User Permissions..!", "Yes","No", "We are collecting your ip address for analytics purpose, Do you want us to allow this?");
		dialogueBox.transform.SetParent(CanvasObj.transform, false);
	}


	/// <summary>
	/// The consent flow starts with the age question; ShowConsentPopup is separate and uses the
	/// consentDialog prefab.
	/// </summary>
	public void AskConsent()
	{
		ShowAgePopUp();
	}

	public void ShowConsentPopup()
	{
		
		DialogBox dialogueBox = Instantiate(consentDialog, Vector3.zero, Quaternion.identity);
		dialogueBox.name = "Consent";
		dialogueBox.transform.SetParent(CanvasObj.transform, false);
	}

	void ShowAgePopUp()
	{

		DialogBox dialogueBox = Instantiate(DialogBox, Vector3.zero, Quaternion.identity);
		dialogueBox.SetPopUpDetails("AgePopUp", "Age Verification", "Yes", "No", "Are you under 16?");
		dialogueBox.transform.SetParent(CanvasObj.transform, false);
	}


	/// <summary>
	/// bool.ToString stores "True" or "False" with a capital letter. ConsentReceived set here stops
	/// StartConsent from asking again.
	/// </summary>
	public void SetConsent(bool _consent)
	{

		PlayerPrefs.SetString("UserConsent", _consent.ToString());
		PlayerPrefs.SetString("ConsentReceived", "true");
		Debug.Log("Consent Received");

	}
	//#### On_Game_FUNCTIONS ###

	public void OnLoading()
	{
		// Every placement method has this shape. RemoveAds skips ads, then the network chosen by
		// GetPlacement is tried. Only if that shows nothing does a fixed fallback chain run,
		// stopping at the first source that has an ad. For loading, the order is Unity skippable,
		// AdMob, Chartboost, Heyzap, cross-promotion, then custom ads.
		if (PlayerPrefs.GetString("RemoveAds").Equals("true")){
			return;
		}
		if (!WillShowPlacementAds(GetPlacement(Placement_OnLoading)))
		{
			if(hasUnityAds_SkippableVideo()){
				ShowUnitySkippable();
			}
			else if(HasInterstitial()){
				ShowAdmobInterstetials();
			}
			else if(Chartboost.isInitialized() && hasChartBoostAds_Interstitial()){
				ShowChartBoost_Interstitial();
			}
			else if (HeyzapAds.IsNetworkInitialized("heyzap") && HasHeyzapInterstitial())
			{
				ShowHeyzapInterstitial();
			}
			else if (HasCrossPromoVideoAvailable())
			{
				ShowCrossPromoVideoAvailable();
			}
			else if(HasCustomAd())
			{
				ShowCustomAd();
			}
		}
	}
	public void OnHomeButton()
	{
		// Same fallback order as OnLoading.
		if (PlayerPrefs.GetString("RemoveAds").Equals("true")){
			return;
		}
		if (!WillShowPlacementAds(GetPlacement(Placement_OnHomeButton)))
		{
			if(hasUnityAds_SkippableVideo()){
				ShowUnitySkippable();
			}
			else if(HasInterstitial()){
				ShowAdmobInterstetials();
			}
			else if(Chartboost.isInitialized() && hasChartBoostAds_Interstitial()){
				ShowChartBoost_Interstitial();
			}
			else if (HeyzapAds.IsNetworkInitialized("heyzap") && HasHeyzapInterstitial())
			{
				ShowHeyzapInterstitial();
			}
			else if (HasCrossPromoVideoAvailable())
			{
				ShowCrossPromoVideoAvailable();
			}
			else if(HasCustomAd())
			{
				ShowCustomAd();
			}
		}
	}
	public void OnNextButton()
	{
		// Same fallback order as OnLoading.
		if (PlayerPrefs.GetString("RemoveAds").Equals("true")){
			return;
		}
		if (!WillShowPlacementAds(GetPlacement(Placement_OnNextButton)))
		{
			if(hasUnityAds_SkippableVideo()){
				ShowUnitySkippable();
			}
			else if(HasInterstitial()){
				ShowAdmobInterstetials();
			}
			else if(Chartboost.isInitialized() && hasChartBoostAds_Interstitial()){
				ShowChartBoost_Interstitial();
			}
			else if (HeyzapAds.IsNetworkInitialized("heyzap") && HasHeyzapInterstitial())
			{
				ShowHeyzapInterstitial();
			}
			else if (HasCrossPromoVideoAvailable())
			{
				ShowCrossPromoVideoAvailable();
			}
			else if(HasCustomAd())
			{
				ShowCustomAd();
			}
		}
	}

	public void OnReplayButton()
	{
		// Unlike the other placements, AdMob is tried before Unity here.
		if (PlayerPrefs.GetString("RemoveAds").Equals("true")){
			return;
		}
		if (!WillShowPlacementAds(GetPlacement(Placement_OnReplayButton)))
		{
			if(HasInterstitial()){
				ShowAdmobInterstetials();
			}
			else if(hasUnityAds_SkippableVideo()){
				ShowUnitySkippable();
			}
			else if(Chartboost.isInitialized() && hasChartBoostAds_Interstitial()){
				ShowChartBoost_Interstitial();
			}
			else if (HeyzapAds.IsNetworkInitialized("heyzap") && HasHeyzapInterstitial())
			{
				ShowHeyzapInterstitial();
			}
			else if (HasCrossPromoVideoAvailable())
			{
				ShowCrossPromoVideoAvailable();
			}
			else if(HasCustomAd())
			{
				ShowCustomAd();
			}
		}
	}

	public void OnGamePause()
	{
		// AdMob moves to the end of the network list: Unity, Chartboost, Heyzap, AdMob, then
		// cross-promotion and custom ads.
		if (PlayerPrefs.GetString("RemoveAds").Equals("true")){
			return;
		}
		if (!WillShowPlacementAds(GetPlacement(Placement_OnGamePause)))
		{
			if(hasUnityAds_SkippableVideo()){
				ShowUnitySkippable();
			}
			else if(Chartboost.isInitialized() && hasChartBoostAds_Interstitial()){
				ShowChartBoost_Interstitial();
			}
			else if (HeyzapAds.IsNetworkInitialized("heyzap") && HasHeyzapInterstitial())
			{
				ShowHeyzapInterstitial();
			}
			else if(HasInterstitial()){
				ShowAdmobInterstetials();
			}
			else if (HasCrossPromoVideoAvailable())
			{
				ShowCrossPromoVideoAvailable();
			}
			else if(HasCustomAd())
			{
				ShowCustomAd();
			}
		}
	}

	public void OnGameFail()
	{
		// Chartboost and Heyzap come first here, then Unity and AdMob.
		if (PlayerPrefs.GetString("RemoveAds").Equals("true")){
			return;
		}
		if (!WillShowPlacementAds(GetPlacement(Placement_OnGameFail)))
		{
			if(Chartboost.isInitialized() && hasChartBoostAds_Interstitial()){
				ShowChartBoost_Interstitial();
			}
			else if (HeyzapAds.IsNetworkInitialized("heyzap") && HasHeyzapInterstitial())
			{
				ShowHeyzapInterstitial();
			}
			else if(hasUnityAds_SkippableVideo()){
				ShowUnitySkippable();
			}
			else if(HasInterstitial()){
				ShowAdmobInterstetials();
			}
			else if (HasCrossPromoVideoAvailable())
			{
				ShowCrossPromoVideoAvailable();
			}
			else if(HasCustomAd())
			{
				ShowCustomAd();
			}
		}
	}

	public void OnGameComplete()
	{
		// Same order as OnGamePause.
		if (PlayerPrefs.GetString("RemoveAds").Equals("true")){
			return;
		}
		if (!WillShowPlacementAds(GetPlacement(Placement_OnGameComplete)))
		{
			if(hasUnityAds_SkippableVideo()){
				ShowUnitySkippable();
			}
			else if(Chartboost.isInitialized() && hasChartBoostAds_Interstitial()){
				ShowChartBoost_Interstitial();
			}
			else if (HeyzapAds.IsNetworkInitialized("heyzap") && HasHeyzapInterstitial())
			{
				ShowHeyzapInterstitial();
			}
			else if(HasInterstitial()){
				ShowAdmobInterstetials();
			}
			else if (HasCrossPromoVideoAvailable())
			{
				ShowCrossPromoVideoAvailable();
			}
			else if(HasCustomAd())
			{
				ShowCustomAd();
			}
		}
	}

	public void OnMoreGames()
	{
		// AdMob is left out of this fallback chain; the order is Chartboost, Heyzap, Unity,
		// cross-promotion, then custom ads.
		if (PlayerPrefs.GetString("RemoveAds").Equals("true")){
			return;
		}
		if (!WillShowPlacementAds(GetPlacement(Placement_OnMoreGames)))
		{
			if(Chartboost.isInitialized() && hasChartBoostAds_Interstitial()){
				ShowChartBoost_Interstitial();
			}
			else if (HeyzapAds.IsNetworkInitialized("heyzap") && HasHeyzapInterstitial())
			{
				ShowHeyzapInterstitial();
			}
			else if(hasUnityAds_SkippableVideo()){
				ShowUnitySkippable();
			}
			else if (HasCrossPromoVideoAvailable())
			{
				ShowCrossPromoVideoAvailable();
			}
			else if(HasCustomAd())
			{
				ShowCustomAd();
			}
		}
	}
	public void OnExitScreen()
	{
		// Same chain as OnMoreGames, without AdMob.
		if (PlayerPrefs.GetString("RemoveAds").Equals("true")){
			return;
		}
		if (!WillShowPlacementAds(GetPlacement(Placement_OnExitScreen)))
		{
			if(Chartboost.isInitialized() && hasChartBoostAds_Interstitial()){
				ShowChartBoost_Interstitial();
			}
			else if (HeyzapAds.IsNetworkInitialized("heyzap") && HasHeyzapInterstitial())
			{
				ShowHeyzapInterstitial();
			}
			else if(hasUnityAds_SkippableVideo()){
				ShowUnitySkippable();
			}
			else if (HasCrossPromoVideoAvailable())
			{
				ShowCrossPromoVideoAvailable();
			}
			else if(HasCustomAd())
			{
				ShowCustomAd();
			}
		}
	}
	public void OnSettingsScreen()
	{
		// Same chain as OnMoreGames.
		if (PlayerPrefs.GetString("RemoveAds").Equals("true")){
			return;
		}
		if (!WillShowPlacementAds(GetPlacement(Placement_OnSettingsScreen)))
		{
			if(Chartboost.isInitialized() && hasChartBoostAds_Interstitial()){
				ShowChartBoost_Interstitial();
			}
			else if (HeyzapAds.IsNetworkInitialized("heyzap") && HasHeyzapInterstitial())
			{
				ShowHeyzapInterstitial();
			}
			else if(hasUnityAds_SkippableVideo()){
				ShowUnitySkippable();
			}
			else if (HasCrossPromoVideoAvailable())
			{
				ShowCrossPromoVideoAvailable();
			}
			else if(HasCustomAd())
			{
				ShowCustomAd();
			}
		}
	}




	/// <summary>
	/// Draws 0 to 99 and walks the cumulative weights. With weights 30, 50, 20 the running totals
	/// are 30, 80, 100; a draw of 55 is not below 30 but is below 80, so networkName[1] is chosen.
	/// If the weights sum to less than 100 and the draw lies beyond them, the result is empty and
	/// WillShowPlacementAds returns false. A single entry is chosen regardless of its weight.
	/// placementIndex must be within placements, since only a non-empty list is checked.
	/// </summary>
	string GetPlacement(int placementIndex)
	{
		string network = string.Empty;


		int randomIndex = UnityEngine.Random.Range(0,100);

		if (allPlacements!=null && allPlacements.placements.Count>0) {

			if (allPlacements.placements[placementIndex].value.Count > 1) {

				int[] splitRange = new int[allPlacements.placements[placementIndex].value.Count];

				for (int i=0; i<allPlacements.placements[placementIndex].value.Count; i++) {
					splitRange[i] = allPlacements.placements[placementIndex].value[i];
					if(i>0) 
						splitRange[i] += splitRange[i-1];
					print(randomIndex + "value " + i + " " + splitRange[i]);
					if(randomIndex<splitRange[i]) {
						network = allPlacements.placements[placementIndex].networkName[i];
						break;
					}
				}
			} else {
				network = allPlacements.placements[placementIndex].networkName[0];
			}

		} else {
			// With no placement data, every placement tries Unity Ads first.
			network = "Unity";

			if(isDebug)
				Debug.Log("<color=red>Ads Placements are null</color>");
		}
		print("network " +network);
		return network;
	}
	/// <summary>
	/// Returns true only when the named network had an ad and showed it. Unknown names, including
	/// the empty result from GetPlacement, return false so the caller's fallback runs. "Native"
	/// maps to the cross-promotion video.
	/// </summary>
	bool WillShowPlacementAds(string placement)
	{
		switch (placement)
		{
		case "Admob":
			if (HasInterstitial())
			{
				ShowAdmobInterstetials();
				return true;
			}
			return false;
		case "Unity":
			if(hasUnityAds_SkippableVideo()){
				ShowUnitySkippable();
				return true;
			}
			return false;
		case "Chartboost":
			if (hasChartBoostAds_Interstitial())
			{
				ShowChartBoost_Interstitial();
				return true;
			}
			return false;
		case "Native":
				if (HasCrossPromoVideoAvailable())
				{
					ShowCrossPromoVideoAvailable();
					return true;
				}
				return false;
		case "Heyzap":
			if (HasHeyzapInterstitial())
			{
				ShowHeyzapInterstitial();
				return true;
			}
			return false;
		default:
			return false;
		}
	}
	#endregion

	#region Ads_scripts_for_promotions

		/// <summary>
		/// Replaces both lists, which ShowCustomAd indexes together.
		/// </summary>
		public void LoadCustomAds(List<Sprite> adSprites, string[] adsLinks)
		{
			allCustomAds = adSprites;
			allCustomAdsLinks = adsLinks;
		}
	public void ShowCustomAd()
	{
		// Random.Range excludes Count, so the index is valid for a non-empty list; HasCustomAd
		// guards the empty case in the placement methods. A null sprite at the chosen index means
		// nothing is shown for this call.
		int adIndex = UnityEngine.Random.Range(0, allCustomAds.Count);
		if (allCustomAds[adIndex] == null)
			return;
		CustomAd dialogueBox = Instantiate(customAdDialog, Vector3.zero, Quaternion.identity);
		dialogueBox.SetCustomAd(allCustomAdsLinks[adIndex], allCustomAds[adIndex]);
		dialogueBox.transform.SetParent(CanvasObj.transform, false);
	}

	bool HasCustomAd()
	{
		if(allCustomAds == null || allCustomAds.Count == 0)
		{
			return false;
		}
		else
			return true;
	}

		/// <summary>
		/// Requires a CrossPromotion component on this GameObject. Without storage permission it
		/// opens the permission dialog and reports nothing available.
		/// </summary>
		public bool HasCrossPromoVideoAvailable()
		{
			if(CheckPermissions ()) {
				return GetComponent<CrossPromotion>().hasAvailable;
			} else { 
				ShowPermissionPopUp(SensitiveInfo.storagePermission);
				return false;
			}
		}
		/// <summary>
		/// After handing the current metadata to the new dialog, it calls Request on
		/// CrossPromotion, so the next call can have different content.
		/// </summary>
		public void ShowCrossPromoVideoAvailable()
		{
			print("ShowCrossPromoVideoAvailable");
			CrossPromoVideo dialogueBox = Instantiate(crossPromotionVideo, Vector3.zero, Quaternion.identity);
			dialogueBox.SetMetaData(GetComponent<CrossPromotion>().availableMeta);
			dialogueBox.transform.SetParent(CanvasObj.transform, false);
			GetComponent<CrossPromotion>().Request();
		}
        /// <summary>
        /// Only logs the permission state; it neither asks for permission nor blocks an ad.
        /// </summary>
        public void BeforeShowingAd()
        {
            if (!CheckPermissions())
            {
                Debug.LogWarning("Missing permission to browse device gallery, please grant the permission first");

            }
            else
            {
                Debug.Log("Permission Granted...");

            }
        }





    #endregion

    #region Permissions
    /// <summary>
    /// Only Android is checked; every other platform counts as granted.
    /// </summary>
    bool CheckPermissions()
    {
        if (Application.platform == RuntimePlatform.Android)
        {

            return AndroidPermissionsManager.IsPermissionGranted(STORAGE_PERMISSION);
        }
        return true;

    }

    //#### PopUp ####
    public void ShowPermissionPopUp(SensitiveInfo sensitiveInfo)
    {
        // The dialog is instantiated for any value but parented to the canvas only in the two
        // handled branches.
        PermissionDialog dialogueBox = Instantiate(permissionDialog, Vector3.zero, Quaternion.identity);
        if (sensitiveInfo == SensitiveInfo.storagePermission)
        {
            dialogueBox.SetDetails("STORAGE_PERMISSION", "STORAGE PERMISSION", "Write access to storage is required so that we may cache video ads." + "This reduces Mobile Data usage." + "\n\n" + "do you want to grant your consent or remove Ads? ");
            dialogueBox.transform.SetParent(CanvasObj.transform, false);
        }
        else if(sensitiveInfo == SensitiveInfo.IPAddress)
        {
            dialogueBox.SetDetails("IPAddress" , "IP ADDRESS PERMISSION", "We require your IP and Mac Address for analytics purpose and based on your location, we offer personalized ads for you.");
            dialogueBox.transform.SetParent(CanvasObj.transform, false);
        }
    }
    #endregion


}
