/*
 * Drives the AdMobManager singleton through banner, native, interstitial and rewarded-video calls
 * and checks the counted ad messages and the game state after each. Results are read through Count
 * on message texts and through Modules fields, with Frame or Step called between actions before
 * asserting. AdsWithoutIdTests builds its scene with an empty string, and the counts there show
 * that failed loads are retried.
 */
using System;
using UnityEngine;
using Xunit;

public class AdsTests : SceneTest
{
	/// <summary>
	/// Re-read on every access rather than stored, because a test may destroy the manager and add a
	/// new one.
	/// </summary>
	AdMobManager ads { get { return AdMobManager.Instance; } }

	[Fact]
	public void BannerShowsHidesAndLogsClicks()
	{
		Frame();
		ads.showBannerAd();
		Frame();
		Assert.Equal(1, Count("[Ads] banner shown"));
		// A second showBannerAd while a banner is shown is expected to destroy the old one, giving
		// exactly one "banner destroyed" message.
		ads.showBannerAd();
		Assert.Equal(1, Count("[Ads] banner destroyed"));
		ads.hideBannerAd();
		Assert.Equal(1, Count("[Ads] banner hidden"));
		// The ad-opened handler is called directly, with a null sender and EventArgs.Empty, and
		// must report the Facebook click event.
		ads.HandleOnAdOpened(null, EventArgs.Empty);
		Assert.Equal(1, Count("[Facebook] Ads_Clicked_Baner"));
	}

	[Fact]
	public void NoBannerOrNativeAdWhenRemovedOrOffline()
	{
		// Two blocked cases in turn: first removeAds is set, then it is cleared but the network is
		// off; neither case may start a banner or native load.
		Modules.removeAds = true;
		Frame();
		ads.showBannerAd();
		ads.RequestNativeAd();
		ads.hideBannerAd();
		Modules.removeAds = false;
		Application.internetReachability = NetworkReachability.NotReachable;
		ads.showBannerAd();
		ads.RequestNativeAd();
		Frame();
		// Both load messages are summed, so any single load fails the test.
		Assert.Equal(0, Count("[Ads] banner load ") + Count("[Ads] native load "));
	}

	[Fact]
	public void InterstitialPausesAndMutesWhileOpenThenReloads()
	{
		// Taken before the ad opens, so the test can check that the listener is disabled while the
		// interstitial shows and enabled again afterwards.
		var listener = Camera.main.GetComponent<AudioListener>();
		Frame();
		ads.showInterstitial();
		// Two loads are expected here: one from startup and one from the show call made before
		// that ad was ready; compare the offline test, where the startup load is skipped and only
		// the show call loads.
		Assert.Equal(2, Count("[Ads] interstitial load "));
		Frame();
		ads.showInterstitial();
		Frame();
		// One Frame after the second show, the ad is open: pauseTimeSave is set and the listener
		// is off; the next Frame restores both and starts a third load.
		Assert.True(Modules.pauseTimeSave);
		Assert.False(listener.enabled);
		Frame();
		Assert.False(Modules.pauseTimeSave);
		Assert.True(listener.enabled);
		Assert.Equal(3, Count("[Ads] interstitial load "));
	}

	[Fact]
	public void StartedOfflineTheFullScreenAdsLoadOnTheirFirstShow()
	{
		// The network is off only through the first Frame, so the startup loads are skipped; it is
		// back on before the shows, and each show then starts exactly one load.
		Application.internetReachability = NetworkReachability.NotReachable;
		Frame();
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Assert.False(ads.VideoAdLoaded());
		ads.showRewardVideo();
		ads.showInterstitial();
		Assert.Equal(1, Count("[Ads] rewarded video load "));
		Assert.Equal(1, Count("[Ads] interstitial load "));
	}

	[Fact]
	public void IOSBuildUsesTheIOSIds()
	{
		Application.platform = RuntimePlatform.IPhonePlayer;
		// The default manager is destroyed so that Instance refers to the new one. In Unity, a
		// component added to an inactive object starts only on SetActive(true), so bannerIOS is
		// already set when the new manager starts.
		UnityEngine.Object.DestroyImmediate(ads.gameObject);
		var manager = new GameObject("AdMob");
		manager.SetActive(false);
		manager.AddComponent<AdMobManager>().bannerIOS = "ios-banner";
		manager.SetActive(true);
		ads.showBannerAd();
		Assert.Equal(1, Count("[Ads] banner load ios-banner"));
	}

	/// <summary>
	/// Sets the reward type and, if no video is ready, makes showRewardVideo start exactly one more
	/// load and gives it a Frame; then it shows the video and runs two Frames before the caller
	/// checks the reward.
	/// </summary>
	void Reward(type_RewardAds type)
	{
		Modules.typeRewardVideo = type;
		if (!ads.VideoAdLoaded())
		{
			int loads = Count("[Ads] rewarded video load ");
			ads.showRewardVideo();
			Assert.Equal(loads + 1, Count("[Ads] rewarded video load "));
			Frame();
		}
		ads.showRewardVideo();
		Frame();
		Frame();
	}

	[Fact]
	public void RewardedVideoGrantsEachReward()
	{
		StartRun();
		// Touching a Dead-tagged thing kills the player; after 1.1 s the save-me box is up, Reborn
		// then closes it, and the player is left running with a shield.
		player.gameObject.SendMessage("OnTriggerEnter2D", Thing("Dead").GetComponent<Collider2D>());
		Step(1.1f);
		Reward(type_RewardAds.Reborn);
		Assert.False(page.boxSaveMe.activeSelf);
		Frame();
		Assert.Equal(PlayerStates.Run, player.playerStates);
		Assert.True(player.usingProtect);

		Reward(type_RewardAds.Goldx200);
		// The 200 coins land both in Modules and in the saved data under TotalCoin, as the string
		// "200".
		Assert.Equal(200, Modules.totalCoin);
		Assert.Equal("200", SaveLoadData.LoadData("TotalCoin", false));

		Reward(type_RewardAds.spinMenu);
		Assert.True(PageMenu.Instance.Popup_LuckySpin.GetComponent<Spin>().btnSpin.gameObject.activeSelf);

		Reward(type_RewardAds.spinMainGame);
		// The main-game spin popup is expected to set timeScale to 0.0001 rather than 0.
		Assert.Equal(0.0001f, Time.timeScale);
		Assert.True(page.PopupSpin.GetComponent<Spin>().btnSpin.gameObject.activeSelf);
	}

	[Fact]
	public void NativeAdFillsTheBannerViews()
	{
		// Two Frames are enough for the native ad to load and fill the AdModBanner texts and all
		// three textures.
		Frame();
		Frame();
		var banner = ads.ObjectNative.GetComponent<AdModBanner>();
		Assert.Equal("Native ad ca-app-pub-test/1", banner.HeadlineText.text);
		Assert.Equal("Install", banner.ActionText.text);
		Assert.NotNull(banner.ImageTextures.texture);
		Assert.NotNull(banner.IconTexture.texture);
		Assert.NotNull(banner.LogoTexture.texture);
	}
}

public class AdsWithoutIdTests : SceneTest
{
	/// <summary>
	/// The empty string passed to SceneTest gives a scene whose ad loads are expected to fail.
	/// </summary>
	public AdsWithoutIdTests() : base("") { }

	[Fact]
	public void FailedLoadsAreRetriedAfterAPause()
	{
		Frame();
		Frame();
		AdMobManager.Instance.showBannerAd();
		AdMobManager.Instance.showRewardVideo();
		// Two rewarded loads are expected: the failed startup load and the one started by
		// showRewardVideo.
		Assert.Equal(2, Count("[Ads] rewarded video load "));
		// After 1 s the failed banner and native loads have not been retried yet; by 6 s in all,
		// each has been retried exactly once.
		Step(1);
		Assert.Equal(1, Count("[Ads] banner load "));
		Assert.Equal(1, Count("[Ads] native load "));
		Step(5);
		Assert.Equal(2, Count("[Ads] banner load "));
		Assert.Equal(2, Count("[Ads] native load "));
	}
}
