// Stand-in for the Google Mobile Ads SDK: no ad is fetched or shown. Each call prints one log line,
// and every result comes on a later frame, as the SDK's callbacks do: a load completes on the next
// Engine.Step (it fails there if the ad unit id is empty), a Show opens the ad on the next Step and
// closes it on the Step after, and a shown ad is no longer loaded. A destroyed ad raises no more
// events.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public static class MobileAds
	{
		public static void Initialize(string appId)
		{
			Debug.Log("[Ads] initialized " + appId);
		}
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class AdSize
	{
		public static readonly AdSize MediumRectangle = new AdSize();
	}

	public enum AdPosition
	{
		Top
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message;
	}

	public class Reward : EventArgs
	{
	}

	public class UnifiedNativeAdEventArgs : EventArgs
	{
		public UnifiedNativeAd nativeAd;
	}

	/// <summary>
	/// The stand-in's own base: the load and show cycle that every ad format shares.
	/// </summary>
	public abstract class AdBase
	{
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;
		protected string adUnitId;
		protected bool loaded;
		protected bool destroyed;

		protected void Load(string kind, Action onLoaded = null)
		{
			Debug.Log("[Ads] " + kind + " load " + adUnitId);
			Engine.Later(() =>
			{
				if (destroyed)
				{
					return;
				}
				if (string.IsNullOrEmpty(adUnitId))
				{
					OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No ad unit id" });
					return;
				}
				loaded = true;
				Debug.Log("[Ads] " + kind + " loaded");
				onLoaded?.Invoke();
				OnAdLoaded?.Invoke(this, EventArgs.Empty);
			});
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		protected void Show(string kind, Action beforeClose = null)
		{
			Debug.Log("[Ads] " + kind + " show");
			loaded = false;
			Engine.Later(() =>
			{
				OnAdOpening?.Invoke(this, EventArgs.Empty);
				Engine.Later(() =>
				{
					beforeClose?.Invoke();
					OnAdClosed?.Invoke(this, EventArgs.Empty);
				});
			});
		}
	}

	public class BannerView : AdBase
	{
		/// <summary>
		/// adSize and position are ignored here; the SDK uses them for the banner's size and place
		/// on screen.
		/// </summary>
		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			Load("banner", () => Debug.Log("[Ads] banner shown"));
		}

		/// <summary>
		/// Only logs here; the SDK's Hide takes the banner off screen.
		/// </summary>
		public void Hide()
		{
			Debug.Log("[Ads] banner hidden");
		}

		public void Destroy()
		{
			destroyed = true;
			Debug.Log("[Ads] banner destroyed");
		}
	}

	public class InterstitialAd : AdBase
	{
		public InterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			Load("interstitial");
		}

		public void Show()
		{
			Show("interstitial");
		}

		public void Destroy()
		{
			loaded = false;
			destroyed = true;
			Debug.Log("[Ads] interstitial destroyed");
		}
	}

	public class RewardBasedVideoAd : AdBase
	{
		internal static RewardBasedVideoAd instance;
		public event EventHandler<Reward> OnAdRewarded;

		public static RewardBasedVideoAd Instance
		{
			get { return instance ?? (instance = new RewardBasedVideoAd()); }
		}

		public void LoadAd(AdRequest request, string adUnitId)
		{
			this.adUnitId = adUnitId;
			Load("rewarded video");
		}

		public void Show()
		{
			Show("rewarded video", () => OnAdRewarded?.Invoke(this, new Reward()));
		}
	}

	public class AdLoader
	{
		public event EventHandler<UnifiedNativeAdEventArgs> OnUnifiedNativeAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		readonly string adUnitId;

		AdLoader(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public class Builder
		{
			readonly string adUnitId;

			public Builder(string adUnitId)
			{
				this.adUnitId = adUnitId;
			}

			public Builder ForUnifiedNativeAd()
			{
				return this;
			}

			public AdLoader Build()
			{
				return new AdLoader(adUnitId);
			}
		}

		public void LoadAd(AdRequest request)
		{
			Debug.Log("[Ads] native load " + adUnitId);
			Engine.Later(() =>
			{
				if (string.IsNullOrEmpty(adUnitId))
				{
					OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No ad unit id" });
					return;
				}
				Debug.Log("[Ads] native loaded");
				OnUnifiedNativeAdLoaded?.Invoke(this, new UnifiedNativeAdEventArgs { nativeAd = new UnifiedNativeAd(adUnitId) });
			});
		}
	}

	/// <summary>
	/// A native ad with blank placeholder images.
	/// </summary>
	public class UnifiedNativeAd
	{
		readonly string adUnitId;

		internal UnifiedNativeAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public Texture2D GetIconTexture() { return new Texture2D(64, 64); }
		public string GetHeadlineText() { return "Native ad " + adUnitId; }
		public string GetCallToActionText() { return "Install"; }
		public List<Texture2D> GetImageTextures() { return new List<Texture2D> { new Texture2D(300, 250) }; }
		public Texture2D GetAdChoicesLogoTexture() { return new Texture2D(16, 16); }
		public bool RegisterHeadlineTextGameObject(GameObject gameObject) { return Register("headline", gameObject); }
		public bool RegisterCallToActionGameObject(GameObject gameObject) { return Register("call to action", gameObject); }
		public bool RegisterAdChoicesLogoGameObject(GameObject gameObject) { return Register("ad choices logo", gameObject); }
		public bool RegisterIconImageGameObject(GameObject gameObject) { return Register("icon", gameObject); }

		bool Register(string part, GameObject gameObject)
		{
			Debug.Log("[Ads] native " + part + " registered on " + gameObject.name);
			return true;
		}
	}
}
