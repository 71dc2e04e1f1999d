// Stand-in for the Fyber ads SDK (FyberPlugin, beside src/FyberPlugin/): requests answer on the next frame with an ad of their format; an ad plays and finishes at once.
using System;
using UnityEngine;

namespace FyberPlugin
{
	public enum AdFormat { BANNER, INTERSTITIAL, REWARDED_VIDEO }
	public enum AdStatus { SUCCESS }

	public class Fyber
	{
		internal static bool started;
		string appId;

		public static Fyber With(string appId) { return new Fyber { appId = appId }; }

		public Fyber WithSecurityToken(string securityToken) { return this; }

		public void Start()
		{
			started = true;
			Debug.Log("Fyber: started for app " + appId);
		}
	}

	public static class FyberLogger
	{
		/// <summary>
		/// EnableLogging ignores its argument in this stub, unlike the Fyber SDK, which turns its
		/// own logging on or off.
		/// </summary>
		public static void EnableLogging(bool enable) { }
	}

	public static class FyberCallback
	{
		public static event Action<Ad> AdAvailable;
		public static event Action<AdFormat> AdNotAvailable;
		public static event Action<Ad> AdStarted;
		public static event Action<AdResult> AdFinished;
#pragma warning disable CS0067 // never raised here: no native errors, failed requests or banner taps
		public static event Action<string> NativeError;
		public static event Action<RequestError> RequestFail;
		public static event Action<BannerAd> BannerAdClicked;
		public static event Action<BannerAd, string> BannerAdError;
		public static event Action<BannerAd> BannerAdLeftApplication;
		public static event Action<BannerAd> BannerAdLoaded;
		public static event Action<BannerAd> BannerAdWillPresentModalView;
		public static event Action<BannerAd> BannerAdDidDismissModalView;
#pragma warning restore CS0067

		/// <summary>On the next frame: an ad of that format once Fyber has started, else none.</summary>
		internal static void Request(AdFormat format)
		{
			Player.RunNextFrame(() =>
			{
				if (!Fyber.started)
				{
					AdNotAvailable?.Invoke(format);
					return;
				}
				Ad ad = format == AdFormat.BANNER ? new BannerAd() : new Ad(format);
				Debug.Log("Fyber: " + ad + " available");
				AdAvailable?.Invoke(ad);
			});
		}

		internal static void Play(Ad ad)
		{
			AdStarted?.Invoke(ad);
			// Every ad here finishes at once with SUCCESS and CLOSE_FINISHED, right after
			// AdStarted. The real SDK reports AdFinished only after the ad has actually been shown
			// and closed, and it can report another status.
			AdFinished?.Invoke(new AdResult { AdFormat = ad.AdFormat, Status = AdStatus.SUCCESS, Message = "CLOSE_FINISHED" });
		}
	}

	public class Ad
	{
		public AdFormat AdFormat { get; private set; }

		internal Ad(AdFormat format) { AdFormat = format; }

		/// <summary>Shows the ad; AdStarted and AdFinished follow on the next frame.</summary>
		public virtual void Start()
		{
			Debug.Log("Fyber: " + this + " shown");
			Player.RunNextFrame(() => FyberCallback.Play(this));
		}

		public override string ToString() { return AdFormat.ToString().ToLower().Replace('_', ' '); }
	}

	public class BannerAd : Ad
	{
		internal BannerAd() : base(AdFormat.BANNER) { }

		public BannerAd DisplayAtBottom() { return this; }

		/// <summary>
		/// A banner's Start only prints here. No AdStarted or AdFinished follows it, unlike other
		/// ads.
		/// </summary>
		public override void Start() { Debug.Log("Fyber: banner shown at the bottom"); }

		public void Show() { Debug.Log("Fyber: banner shown"); }

		public void Hide() { Debug.Log("Fyber: banner hidden"); }
	}

	public class AdResult
	{
		public AdFormat AdFormat { get; internal set; }
		public AdStatus Status { get; internal set; }
		public string Message { get; internal set; }
	}

	public class RequestError
	{
		public string Description { get; private set; }
	}

	public static class AdMobNetworkBannerSizes
	{
		public const string SMART_BANNER = "SMART_BANNER";
	}

	public class BannerRequester
	{
		public static BannerRequester Create() { return new BannerRequester(); }
		public BannerRequester WithNetworkSize(string size) { return this; }
		public void Request() { FyberCallback.Request(AdFormat.BANNER); }
	}

	public class InterstitialRequester
	{
		public static InterstitialRequester Create() { return new InterstitialRequester(); }
		public void Request() { FyberCallback.Request(AdFormat.INTERSTITIAL); }
	}

	public class RewardedVideoRequester
	{
		public static RewardedVideoRequester Create() { return new RewardedVideoRequester(); }
		public RewardedVideoRequester NotifyUserOnCompletion(bool notify) { return this; }
		public void Request() { FyberCallback.Request(AdFormat.REWARDED_VIDEO); }
	}
}
