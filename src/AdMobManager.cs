/*
 * Singleton MonoBehaviour that loads and shows banner, interstitial, rewarded video and native ads
 * through the Google Mobile Ads SDK. Awake keeps the first instance across scenes, initializes the
 * SDK and picks the iOS or Android unit IDs; Start then requests rewarded, interstitial and native
 * ads. Failed banner and native loads are retried after five real seconds through RetryLater,
 * while a failed or closed interstitial reloads at once. While a full-screen ad is open,
 * Modules.pauseTimeSave is set and the main camera's AudioListener is off, and both are restored
 * on close. Rewards are dispatched on Modules.typeRewardVideo, and native content reaches the UI
 * through LateUpdate.
 */
using UnityEngine;
using System.Collections;
using System;
using GoogleMobileAds.Api;
using System.Collections.Generic;
using UnityEngine.UI;

public class AdMobManager : MonoBehaviour
{
	/// <summary>
	/// Set by the first Awake; any later copy destroys itself before touching the SDK.
	/// </summary>
	public static AdMobManager Instance = null;

	[Header("AppID")]
	public string AppID;

	/// <summary>
	/// Unit IDs per platform come from the Inspector; Awake copies one set into the serialized
	/// fields below.
	/// </summary>
	[Header("Android")]
	public string bannerAndroid;
	public string nativeAndroid;
	public string interAnroid;
	public string rewardAndroid;

	[Header("IOS")]
	public string bannerIOS;
	public string nativeIOS;
	public string interIOS;
	public string rewardIOS;

	[SerializeField]
	string bannerAdId;
	[SerializeField]
	string interstitialAdId;
	[SerializeField]
	string rewardVideoAdId;
	[SerializeField]
	string nativeAdId;

	/// <summary>
	/// rewardBasedVideo holds the SDK's shared RewardBasedVideoAd.Instance, so handlers on it
	/// outlive any single load.
	/// </summary>
	RewardBasedVideoAd rewardBasedVideo;
	BannerView bannerView;
	InterstitialAd interstitial;
	UnifiedNativeAd nativeAd;


	/// <summary>
	/// Set by the native load callback, cleared by a failed load or by LateUpdate once the ad has
	/// been copied into ObjectNative.
	/// </summary>
	public bool unifiedNativeAdLoaded;

	public GameObject ObjectNative;

	/// <summary>
	/// True from a rewarded load request until a failure, close or reward. While it is true,
	/// loadRewardVideo returns at once, so repeated calls don't stack requests.
	/// </summary>
	bool rewardLoading = false;
	List<GameObject> textures;

	void Awake()
	{
		// A duplicate is destroyed and goes no further, so ads are initialized once.
		if (Instance)
		{
			DestroyImmediate(gameObject);
			return;
		}
		else
		{
			DontDestroyOnLoad(gameObject);
			Instance = this;
		}
		MobileAds.Initialize(AppID);
		// Only the iPhone player counts as iOS; the editor and every other platform get the
		// Android IDs.
		bool iOS = Application.platform == RuntimePlatform.IPhonePlayer;
		bannerAdId = iOS ? bannerIOS : bannerAndroid;
		interstitialAdId = iOS ? interIOS : interAnroid;
		rewardVideoAdId = iOS ? rewardIOS : rewardAndroid;
		nativeAdId = iOS ? nativeIOS : nativeAndroid;

	}

	// Use this for initialization
	void Start()
	{
		// No banner is requested here; a banner exists only after showBannerAd runs.
		loadRewardVideo();
		loadInterstitial();
		RequestNativeAd();
	}

	// A failed load is tried again after a pause, not at once.
	IEnumerator RetryLater(Action load)
	{
		// Real time is used so the retry still fires while Time.timeScale is 0 or 0.0001, as set
		// by the spin reward.
		yield return new WaitForSecondsRealtime(5f);
		load();
	}

	IEnumerator RunFakeUpdate()
	{
		while (true)
		{
			float timeStep = 5f;
			loadRewardVideo();
			loadInterstitial();
			yield return new WaitForSecondsRealtime(timeStep);
		}
	}

	#region BANNER_AD
	//Sự kiện banner
	public void showBannerAd()
	{
		// With ads removed or no connection, nothing is created and no retry is scheduled.
		if (Modules.removeAds || !Modules.HaveInternet())
		{
			return;
		}
		// Each call replaces the BannerView, and a failed load calls this again after a pause.
		if (bannerView != null)
		{
			bannerView.Destroy();
		}
		bannerView = new BannerView(bannerAdId, AdSize.MediumRectangle, AdPosition.Top);

		// Called when an ad request has successfully loaded.
		bannerView.OnAdLoaded += HandleOnAdLoaded;

		// Called when an ad request failed to load.
		bannerView.OnAdFailedToLoad += HandleOnAdFailedToLoad;

		// Called when an ad is clicked.
		bannerView.OnAdOpening += HandleOnAdOpened;

		// Called when the user returned from the app after an ad click.
		bannerView.OnAdClosed += HandleOnAdClosed;

		// Called when the ad click caused the user to leave the application.
		bannerView.OnAdLeavingApplication += HandleOnAdLeavingApplication;
		// Handlers are attached before LoadAd so the load result reaches HandleOnAdLoaded or
		// HandleOnAdFailedToLoad.
		AdRequest request = new AdRequest.Builder().Build();
		bannerView.LoadAd(request);

	}

	public void hideBannerAd()
	{
		if (bannerView != null)
		{
			// Hide keeps the view alive; the next showBannerAd destroys it and requests a new one.
			bannerView.Hide();
		}
	}
	public void HandleOnAdLoaded(object sender, EventArgs args)
	{
		print("HandleAdLoaded event received");
	}

	public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		// The retry goes through showBannerAd, which checks removeAds and the connection again, so
		// retries stop once either gate closes.
		StartCoroutine(RetryLater(showBannerAd));
	}

	public void HandleOnAdOpened(object sender, EventArgs args)
	{
		FacebookController.Instance.LogEventWithName("Ads_Clicked_Baner", 1f);
	}
	public void HandleOnAdClosed(object sender, EventArgs args)
	{
		print("HandleAdClosed event received");
	}

	public void HandleOnAdLeavingApplication(object sender, EventArgs args)
	{
		print("HandleAdLeavingApplication event received");
	}

	#endregion

	#region INTERSTITIAL_AD
	//Sự kiện interstitial
	public void loadInterstitial()
	{
		// When offline there is no request and no retry; a later showInterstitial tries again.
		if (!Modules.HaveInternet())
			return;
		// The previous ad is destroyed before the field points at a new one.
		if (interstitial != null)
			ClearInterstitial();
		interstitial = new InterstitialAd(interstitialAdId);
		AdRequest request = new AdRequest.Builder().Build();
		interstitial.LoadAd(request);
	}
	public void showInterstitial()
	{

		// With ads removed, nothing is shown and nothing is loaded.
		if (Modules.removeAds)
			return;

		// If no ad is ready, a new load starts instead and the caller gets no ad this time.
		if (interstitial != null && interstitial.IsLoaded())
		{
			interstitial.Show();

			// These handlers go on the ad now being shown; each load makes a new InterstitialAd
			// without them.
			interstitial.OnAdLoaded += Interstitial_OnAdLoaded;

			interstitial.OnAdFailedToLoad += Interstitial_OnAdFailedToLoad;

			interstitial.OnAdOpening += Interstitial_OnAdOpening;

			interstitial.OnAdClosed += Interstitial_OnAdClosed;

			interstitial.OnAdLeavingApplication += Interstitial_OnAdLeavingApplication;
		}
		else
		{
			loadInterstitial();
		}

	}

	void Interstitial_OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
	{
		loadInterstitial();
	}

	void Interstitial_OnAdClosed(object sender, EventArgs e)
	{
		// Reloading on close readies the next ad; the pause flag and audio undo what
		// Interstitial_OnAdOpening set.
		loadInterstitial();
		Modules.pauseTimeSave = false;
		Camera.main.GetComponent<AudioListener>().enabled = true;
	}

	void Interstitial_OnAdOpening(object sender, EventArgs e)
	{
		Modules.pauseTimeSave = true;
		Camera.main.GetComponent<AudioListener>().enabled = false;
		FacebookController.Instance.LogAds_VideoFullAds("Ads full with long time < 5s ", 1f);
	}

	void Interstitial_OnAdLoaded(object sender, EventArgs e)
	{
	}

	void Interstitial_OnAdLeavingApplication(object sender, EventArgs e)
	{
		FacebookController.Instance.LogEventWithName("Ads_LeaveTheApplication", 1f);
	}
	public void ClearInterstitial()
	{
		// Needs a non-null interstitial; loadInterstitial checks before calling.
		interstitial.Destroy();
	}
	#endregion

	#region REWARD_VIDEO
	public void loadRewardVideo()
	{
		if (rewardLoading || !Modules.HaveInternet())
			return;

		rewardBasedVideo = RewardBasedVideoAd.Instance;
		// Removing before adding keeps one subscription on the shared object, however often this
		// runs.
		rewardBasedVideo.OnAdFailedToLoad -= RewardBasedVideo_OnAdFailedToLoad;
		rewardBasedVideo.OnAdFailedToLoad += RewardBasedVideo_OnAdFailedToLoad;
		AdRequest request = new AdRequest.Builder().Build();
		rewardBasedVideo.LoadAd(request, rewardVideoAdId);
		rewardLoading = true;
	}
	public void showRewardVideo()
	{
		if (rewardBasedVideo != null && rewardBasedVideo.IsLoaded())
		{
			rewardBasedVideo.Show();

			// The same remove-then-add pattern keeps repeated shows from piling up handlers.
			rewardBasedVideo.OnAdRewarded -= RewardBasedVideo_OnAdRewarded;
			rewardBasedVideo.OnAdRewarded += RewardBasedVideo_OnAdRewarded;

			rewardBasedVideo.OnAdOpening -= RewardBasedVideo_OnAdOpening;
			rewardBasedVideo.OnAdOpening += RewardBasedVideo_OnAdOpening;

			rewardBasedVideo.OnAdClosed -= RewardBasedVideo_OnAdClosed;
			rewardBasedVideo.OnAdClosed += RewardBasedVideo_OnAdClosed;

			rewardBasedVideo.OnAdFailedToLoad -= RewardBasedVideo_OnAdFailedToLoad;
			rewardBasedVideo.OnAdFailedToLoad += RewardBasedVideo_OnAdFailedToLoad;

			rewardBasedVideo.OnAdLoaded -= RewardBasedVideo_OnAdLoaded;
			rewardBasedVideo.OnAdLoaded += RewardBasedVideo_OnAdLoaded;


		}
		else
		{
			// Falls back to a load, which does nothing if one is already pending.
			loadRewardVideo();
		}
	}
	void RewardBasedVideo_OnAdLoaded(object sender, EventArgs e)
	{
		rewardLoading = true;
		print("load reward video xong");
	}

	void RewardBasedVideo_OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
	{
		// Only clears the flag; nothing here retries, so the next load waits for a show request or
		// the periodic caller.
		rewardLoading = false;
	}
	void RewardBasedVideo_OnAdClosed(object sender, EventArgs e)
	{
		rewardLoading = false;
		Modules.pauseTimeSave = false;
		Camera.main.GetComponent<AudioListener>().enabled = true;
	}

	void RewardBasedVideo_OnAdOpening(object sender, EventArgs e)
	{
		Modules.pauseTimeSave = true;
		Camera.main.GetComponent<AudioListener>().enabled = false;
		FacebookController.Instance.LogAds_VideoRewarded("Video Rewarded", 1f);
	}

	void RewardBasedVideo_OnAdRewarded(object sender, Reward e)
	{
		rewardLoading = false;
		// Reborn resumes time and revives; Goldx200 adds Modules.coinRewardVideo and saves, while
		// the analytics call passes a fixed 200; spinMenu re-enables the menu spin button;
		// spinMainGame leaves time almost frozen at 0.0001. Any other value only clears
		// rewardLoading.
		switch (Modules.typeRewardVideo)
		{
			case type_RewardAds.Reborn:
				Time.timeScale = 1;
				PagePlay.Instance.boxSaveMe.SetActive(false);
				PagePlay.Instance.RebornPlayer();
				FirebaseManager.Instance.LogEventContinue("Use Reborn with Watch Ads");
				break;
			case type_RewardAds.Goldx200:
				Modules.totalCoin += Modules.coinRewardVideo;
				SaveLoad.SaveTotalCoin();
				FirebaseManager.Instance.LogEventEarnBanana("Earn from Reward_Ads", 200);
				break;
			case type_RewardAds.spinMenu:
				Time.timeScale = 1;
				PageMenu.Instance.Popup_LuckySpin.GetComponent<Spin>().btnSpin.gameObject.SetActive(true);
				break;
			case type_RewardAds.spinMainGame:
				Time.timeScale = 0.0001f;
				PagePlay.Instance.PopupSpin.GetComponent<Spin>().SetButtonAdsReward();
				break;
		}
	}

	public bool VideoAdLoaded()
	{
		return rewardBasedVideo != null && rewardBasedVideo.IsLoaded();
	}
	#endregion

	public void RequestNativeAd()
	{
		if (Modules.removeAds || !Modules.HaveInternet())
		{
			return;
		}
		// Each request builds a new AdLoader, and its handlers belong to that loader only.
		AdLoader adLoader = new AdLoader.Builder(nativeAdId).ForUnifiedNativeAd().Build();
		adLoader.OnUnifiedNativeAdLoaded += HandleUnifiedNativeAdLoaded;
		adLoader.OnAdFailedToLoad += HandleNativeAdFailedToLoad;
		// Load the native ad.
		adLoader.LoadAd(new AdRequest.Builder().Build());
	}
	// Hàm xử lý khi load native quảng cáo failed
	private void HandleNativeAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print("Native ad failed to load: " + args.Message);
		unifiedNativeAdLoaded = false;
		// Retry after five real seconds; RequestNativeAd checks removeAds and the connection
		// again.
		StartCoroutine(RetryLater(RequestNativeAd));
	}

	private void HandleUnifiedNativeAdLoaded(object sender, UnifiedNativeAdEventArgs args)
	{
		// Only stores state here; the UI is filled later in LateUpdate.
		Debug.LogError("App install ad loaded.");
		nativeAd = args.nativeAd;
		unifiedNativeAdLoaded = true;

	}
	/// <summary>
	/// nativeAd must already be set by a successful load.
	/// </summary>
	public bool _unifiedNativeAdLoaded()
	{
		return nativeAd.RegisterIconImageGameObject(ObjectNative);
	}
	/// <summary>
	/// Copies icon, headline, call-to-action text, the first main image and the AdChoices logo,
	/// then registers those objects and the whole banner as clickable. GetImageTextures()[0] needs
	/// at least one image.
	/// </summary>
	public void SetBanerNative(AdModBanner native)
	{
		native.IconTexture.texture = nativeAd.GetIconTexture();
		native.HeadlineText.text = nativeAd.GetHeadlineText();
		native.ActionText.text = nativeAd.GetCallToActionText();
		native.ImageTextures.texture = nativeAd.GetImageTextures()[0];
		native.LogoTexture.texture = nativeAd.GetAdChoicesLogoTexture();
		if (!nativeAd.RegisterHeadlineTextGameObject(native.HeadlineText.gameObject))
		{
		}
		if (!nativeAd.RegisterCallToActionGameObject(native.ActionText.gameObject))
		{
		}
		if (!nativeAd.RegisterAdChoicesLogoGameObject(native.LogoTexture.gameObject))
		{
		}
		if (!nativeAd.RegisterIconImageGameObject(native.gameObject))
		{
		}
	}

	void LateUpdate()
	{
		// The flag is cleared before filling, so each loaded ad fills the banner once; with
		// ObjectNative null the flag stays set until one is assigned.
		if (unifiedNativeAdLoaded && ObjectNative != null)
		{
			Debug.LogError("Loaded");
			unifiedNativeAdLoaded = false;
			SetBanerNative(ObjectNative.GetComponent<AdModBanner>());
		}
	}
}
