/*
 * Starts the Fyber ad SDK with the app id and token chosen by game version and store, then keeps
 * at most one ready banner, interstitial and rewarded video as the SDK callbacks report them.
 * Requests are scheduled through Invoke after a delay, and arriving ads are cached. A Show call
 * starts a cached ad and drops it. OnAdStarted pauses music and game, and OnAdFinished resumes
 * them and requests the next ad. Interstitials are gated by tap counters fed through the Tap
 * methods. Rewarded videos are gated by the player's coins and hints plus a daily show cap that
 * AfterLoad resets. All thresholds start at 0 in Awake, which leaves every tap gate already met.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using FyberPlugin;

public class FyberManager : ELSingleton<FyberManager>
{
	#region Types

	/// <summary>
	/// Only records whether a banner request was issued; the debug window shows it.
	/// </summary>
	public struct Banner
	{
		public bool isRequested;
	}

	/// <summary>
	/// The tap fields are live counters and the config fields are their thresholds. The install and
	/// load counters are shared by both show paths. Each show path has its own frequency counter.
	/// </summary>
	public struct Interstitial
	{
		public bool isRequested;
		public int  requestAttempt;
		public int  tapInstall;
		public int  tapLoad;
		public int  tapFrequencyUI;
		public int  tapFrequencyNextLevel;
		public int  configTapInstall;
		public int  configTapLoad;
		public int  configTapFrequencyUI;
		public int  configTapFrequencyNextLevel;
	}

	/// <summary>
	/// The config fields switch rewarded video on, set the coin and hint triggers, the daily cap
	/// and the coins paid. showCounter counts shows for the day stored in date.
	/// </summary>
	public struct RewardedVideo
	{
		public bool   configIsAvailable; 
		public int    configTriggerCoins;
		public int    configTriggerHints;
		public int    configShowMax;
		public int    configRewardCoins;
		public bool   isRequested;
		public bool   isLastShown;
		/// <summary>
		/// Kept as yyyy-MM-dd text so the daily reset in AfterLoad is a plain string comparison.
		/// </summary>
		public String date;
		public int    showCounter;
	}

	#endregion
	#region Properties [PUBLIC]

	public bool  isLoggerEnabled;
	/// <summary>
	/// When set, the IsAdAvailable setter ignores the value given and keeps ads on.
	/// </summary>
	public bool  isForceAds;

	/// <summary>
	/// One app id and security token pair per game version and store. Awake starts the SDK with
	/// exactly one pair when the store matches.
	/// </summary>
	public string iOSFreeWithAdsAppId             ;
	public string iOSFreeWithAdsSecurityToken     ;
	public string iOSPaidNoAdsAppId               ;
	public string iOSPaidNoAdsSecurityToken       ;
	public string androidFreeWithAdsAppId         ;
	public string androidFreeWithAdsSecurityToken ;
	public string androidPaidNoAdsAppId           ;
	public string androidPaidNoAdsSecurityToken   ;
	public string amazonFreeWithAdsAppId          ;
	public string amazonFreeWithAdsSecurityToken  ;
	public string amazonPaidNoAdsAppId            ;
	public string amazonPaidNoAdsSecurityToken    ;

	/// <summary>
	/// Seconds passed to Invoke. The First variants apply until the matching isRequested flag is
	/// set, and the plain ones apply after that.
	/// </summary>
	public float bannerFirstRequestDelay;
	public float interstitialFirstRequestDelay;
	public float interstitialRequestDelay;
	public float rewardedVideoFirstRequestDelay;
	public float rewardedVideoRequestDelay;

	public Banner        banner;
	public Interstitial  interstitial;
	public RewardedVideo rewardedVideo;

	#endregion
	#region Properties [PRIVATE]

	/// <summary>
	/// Gates banner and interstitial requests and shows only; rewarded video checks
	/// rewardedVideo.configIsAvailable instead.
	/// </summary>
	private bool isAdAvailable;
	/// <summary>
	/// One-shot lock: the next ShowInterstitial call clears it and returns without showing.
	/// </summary>
	private bool isInterstitialShowLocked;

	/// <summary>
	/// Ads the SDK reported ready. Each is set to null once started or reported unavailable, so a
	/// non-null value means an ad can be started now.
	/// </summary>
	private BannerAd      bannerAd;
	private FyberPlugin.Ad interstitialAd;
	private FyberPlugin.Ad rewardedVideoAd;

	#endregion
	#region MonoBehaviour

	void Awake()
	{
		FyberLogger.EnableLogging (isLoggerEnabled);

		// Both game versions start the SDK, but only FreeWithAds turns ads on. PaidNoAds leaves
		// isAdAvailable false, which blocks banners and interstitials but not rewarded video.
		if (ELSingleton<ApplicationSettings>.Instance.gameVersion == GameVersion.FreeWithAds)
		{
			if (ELSingleton<ApplicationSettings>.Instance.shopVersion == ShopVersion.IOS)
			{
				Fyber.With(iOSFreeWithAdsAppId).WithSecurityToken(iOSFreeWithAdsSecurityToken).Start();
			}
			else if (ELSingleton<ApplicationSettings>.Instance.shopVersion == ShopVersion.GooglePlay)
			{
				Fyber.With(androidFreeWithAdsAppId).WithSecurityToken(androidFreeWithAdsSecurityToken).Start();
			}
			else if (ELSingleton<ApplicationSettings>.Instance.shopVersion == ShopVersion.Amazon)
			{
				Fyber.With(amazonFreeWithAdsAppId).WithSecurityToken(amazonFreeWithAdsSecurityToken).Start();
			}

			isAdAvailable = true;
		}
		else if (ELSingleton<ApplicationSettings>.Instance.gameVersion == GameVersion.PaidNoAds)
		{
			if (ELSingleton<ApplicationSettings>.Instance.shopVersion == ShopVersion.IOS)
			{
				Fyber.With(iOSPaidNoAdsAppId).WithSecurityToken(iOSPaidNoAdsSecurityToken).Start();
			}
			else if (ELSingleton<ApplicationSettings>.Instance.shopVersion == ShopVersion.GooglePlay)
			{
				Fyber.With(androidPaidNoAdsAppId).WithSecurityToken(androidPaidNoAdsSecurityToken).Start();
			}
			else if (ELSingleton<ApplicationSettings>.Instance.shopVersion == ShopVersion.Amazon)
			{
				Fyber.With(amazonPaidNoAdsAppId).WithSecurityToken(amazonPaidNoAdsSecurityToken).Start();
			}

			isAdAvailable = false;
		}

		isInterstitialShowLocked      = false;

		bannerAd       = null;
		interstitialAd = null;
		rewardedVideoAd      = null;

		banner.isRequested = false;

		interstitial.isRequested               = false;
		interstitial.requestAttempt            = 0;
		interstitial.tapInstall                = 0;
		interstitial.tapLoad                   = 0;
		interstitial.tapFrequencyUI            = 0;
		interstitial.tapFrequencyNextLevel     = 0;
		interstitial.configTapInstall          = 0;
		interstitial.configTapLoad             = 0;
		interstitial.configTapFrequencyUI      = 0;
		interstitial.configTapFrequencyNextLevel = 0;

		rewardedVideo.configIsAvailable  = false;
		rewardedVideo.configTriggerCoins = 0;
		rewardedVideo.configTriggerHints = 0;
		rewardedVideo.configShowMax      = 0;
		rewardedVideo.configRewardCoins  = 0;
		rewardedVideo.isRequested        = false;
		rewardedVideo.isLastShown        = false;
		// Today's date, so a fresh session begins with no daily shows counted.
		rewardedVideo.date               = DateTime.Today.ToString ("yyyy-MM-dd");
		rewardedVideo.showCounter        = 0;
	}

    /// <summary>
    /// Compares the stored date with today. A different day sets the show counter back to 0. Either
    /// way the date becomes today, so a second call on the same day changes nothing.
    /// </summary>
    public void AfterLoad()
    {
		if (!String.Equals (rewardedVideo.date, DateTime.Today.ToString ("yyyy-MM-dd"))) 
		{
			rewardedVideo.showCounter = 0; // RESET DAILY
		}

		rewardedVideo.date = DateTime.Today.ToString ("yyyy-MM-dd");	
    }


	/// <summary>
	/// Rebuilds the debug window text every frame while debugWindow is on. Counters appear as
	/// current / threshold.
	/// </summary>
	void Update()
	{
        if (ELSingleton<ApplicationSettings>.Instance.deploymentSettings.debugWindow)
		{
			string text = "FYBER: " + 
				(isAdAvailable ? "ON" : "OFF") + "\nbanner_requested: " + 
				(banner.isRequested ? "YES" : "NO") + "\nbanner_available: " + 
				(bannerAd == null ? "NO" : "YES") + "\ninterstitial_requested: " + 
				(interstitial.isRequested ? "YES" : "NO") +"\ninterstitial_available: "+ 
				(interstitialAd == null ? "NO" : "YES") + "\ninterstitial_tap_install: " + 
				interstitial.tapInstall +" / "+
				interstitial.configTapInstall + "\ninterstitial_tap_load: " +
				interstitial.tapLoad +" / "+
				interstitial.configTapLoad + "\ninterstitial_tap_frequency_ui: " + 
				interstitial.tapFrequencyUI +" / "+ 
				interstitial.configTapFrequencyUI + "\ninterstitial_tap_frequency_next_level: " + 
				interstitial.tapFrequencyNextLevel +" / "+ 
				interstitial.configTapFrequencyNextLevel + "\nrewarded: " + 
				(rewardedVideo.configIsAvailable ? "ON" : "OFF") +"\nrewarded_requested: "+ 
				(rewardedVideo.isRequested ? "YES" : "NO") +"\nrewarded_available: "+ 
				(rewardedVideoAd == null ? "NO" : "YES") +"\nrewarded_last_shown: "+ 
				(rewardedVideo.isLastShown ? "YES" : "NO") +"\nrewarded_show_counter: "+ 
				rewardedVideo.showCounter;

			ELSingleton<DebugWindow>.Instance.fyberText.text = text;
		}
	}

	#endregion

	#region MonoBehaviour EVENTS

	/// <summary>
	/// The SDK events are static, so the handlers are added on enable and removed on disable. This
	/// keeps callbacks from reaching an inactive or destroyed manager.
	/// </summary>
	void OnEnable() 
	{
		FyberCallback.NativeError             += OnNativeExceptionReceivedFromSDK       ;
		FyberCallback.AdAvailable             += OnAdAvailable                          ;
		FyberCallback.AdNotAvailable          += OnAdNotAvailable                       ;
		FyberCallback.RequestFail             += OnRequestFail                          ;
		FyberCallback.AdStarted               += OnAdStarted                            ;
		FyberCallback.AdFinished              += OnAdFinished                           ;
		FyberCallback.BannerAdClicked         += OnBannerAdClicked                      ;
		FyberCallback.BannerAdError           += OnBannerAdError                        ;
		FyberCallback.BannerAdLeftApplication += OnBannerAdLeftApplication              ;
		FyberCallback.BannerAdLoaded          += OnBannerAdLoaded                       ;
		FyberCallback.BannerAdWillPresentModalView   += OnBannerAdWillPresentModalView  ;
		FyberCallback.BannerAdDidDismissModalView    += OnBannerAdDidDismissModalView   ;
	}

	void OnDisable() 
	{
		FyberCallback.NativeError    -= OnNativeExceptionReceivedFromSDK    ;
		FyberCallback.AdAvailable    -= OnAdAvailable                       ;
		FyberCallback.AdNotAvailable -= OnAdNotAvailable                    ;
		FyberCallback.RequestFail    -= OnRequestFail                       ;
		FyberCallback.AdStarted      -= OnAdStarted                         ;
		FyberCallback.AdFinished     -= OnAdFinished                        ;
		FyberCallback.BannerAdClicked         -= OnBannerAdClicked           ;
		FyberCallback.BannerAdError           -= OnBannerAdError             ;
		FyberCallback.BannerAdLoaded          -= OnBannerAdLoaded            ;
		FyberCallback.BannerAdLeftApplication -= OnBannerAdLeftApplication   ;
		FyberCallback.BannerAdWillPresentModalView   -= OnBannerAdWillPresentModalView    ;
		FyberCallback.BannerAdDidDismissModalView    -= OnBannerAdDidDismissModalView     ;
	}

	#endregion

    #region Methods [EVENTS]

    public void OnNativeExceptionReceivedFromSDK(string message)
    {
        if (ELSingleton<ApplicationSettings>.Instance.deploymentSettings.debug)
		{
			Debug.Log("FyberManager_OnNativeExceptionReceivedFromSDK: " + message);
		}

		// Retries an interstitial request only while ads are on, none is cached and fewer than 10
		// attempts were made. OnAdAvailable sets the count back to 0. Example: after 10 errors
		// with no interstitial arriving, further errors stop requesting.
		if (isAdAvailable && interstitialAd == null && interstitial.requestAttempt < 10) 
		{
			RequestInterstitial();
			interstitial.requestAttempt++;

			if (ELSingleton<ApplicationSettings>.Instance.deploymentSettings.debug)
			{
				Debug.Log("FyberManager_REQUEST_ATTEMPT");
			}
		}

		// Runs on every native error, whether or not an ad had paused play.
		ELSingleton<GameController>.Instance.Resume();
	}

	void OnAdAvailable(FyberPlugin.Ad ad)
	{
		// Caches the ready ad by format. A banner is placed at the bottom and started at once
		// rather than waiting for ShowBanner.
		switch (ad.AdFormat)
		{
		case AdFormat.BANNER:
			bannerAd = ad as BannerAd;
			bannerAd.DisplayAtBottom().Start();
			break;
		case AdFormat.INTERSTITIAL:
			interstitialAd = ad;
			// An arrived interstitial ends the retry sequence counted in
			// OnNativeExceptionReceivedFromSDK.
			interstitial.requestAttempt = 0;
			break;
		case AdFormat.REWARDED_VIDEO:
			rewardedVideoAd = ad;
			break;
		}

		if (ELSingleton<ApplicationSettings>.Instance.deploymentSettings.debug)
		{
			Debug.Log("FyberManager_OnAdAvailable: " + ad);
		}
	}

	/// <summary>
	/// Clears only the cache for the reported format, so later Show calls for it do nothing until a
	/// new ad arrives.
	/// </summary>
	void OnAdNotAvailable(FyberPlugin.AdFormat adFormat)
	{
		switch (adFormat)
		{
		case AdFormat.BANNER:
			bannerAd = null;
			break;
		case AdFormat.INTERSTITIAL:
			interstitialAd = null;
			break;
		case AdFormat.REWARDED_VIDEO:
			rewardedVideoAd = null;
			break;
		}

		if (ELSingleton<ApplicationSettings>.Instance.deploymentSettings.debug)
		{
			Debug.Log("FyberManager_OnAdNotAvailable: " + adFormat);
		}
	}

	void OnRequestFail(RequestError error)
	{
		if (ELSingleton<ApplicationSettings>.Instance.deploymentSettings.debug)
		{
			Debug.Log("FyberManager_OnRequestError: " + error.Description);
		}
	}

	/// <summary>
	/// Clears the cached reference so the same ad object cannot be started again, and pauses music
	/// and game for the two full-screen formats. A banner only reaches the log.
	/// </summary>
	void OnAdStarted(FyberPlugin.Ad ad)
	{
		switch (ad.AdFormat)
		{
		case AdFormat.INTERSTITIAL:
			interstitialAd = null;

			ELSingleton<AudioManager>.Instance.PauseMusic();
			ELSingleton<GameController>.Instance.Pause();
			break;
		case AdFormat.REWARDED_VIDEO:
			rewardedVideoAd = null;

			ELSingleton<AudioManager>.Instance.PauseMusic();
			ELSingleton<GameController>.Instance.Pause();
			break;
		}
		
		if (ELSingleton<ApplicationSettings>.Instance.deploymentSettings.debug)
		{
			Debug.Log("FyberManager_OnAdStarted: " + ad);
		}
	}

	/// <summary>
	/// Both full-screen formats request a replacement through the usual delay and undo the pause
	/// made in OnAdStarted.
	/// </summary>
	void OnAdFinished(AdResult result)
	{
		switch (result.AdFormat)
		{
		case AdFormat.INTERSTITIAL:
			RequestInterstitial();

			ELSingleton<AudioManager>.Instance.ResumeMusic();
			ELSingleton<GameController>.Instance.Resume();
			break;
		case AdFormat.REWARDED_VIDEO:
			RequestRewardedVideo();

			ELSingleton<AudioManager>.Instance.ResumeMusic();
			ELSingleton<GameController>.Instance.Resume();

			// Coins are added only when the SDK reports SUCCESS with the CLOSE_FINISHED message.
			// Any other ending pays nothing, though a new video was already requested above.
			if (result.Status == AdStatus.SUCCESS && result.Message == "CLOSE_FINISHED") 
			{
				ELSingleton<ApplicationSettings>.Instance.AddCoins(rewardedVideo.configRewardCoins);

				// The score text is refreshed only while the GameController component is enabled.
				if (ELSingleton<GameController>.Instance.enabled)
				{
					ELSingleton<GameController>.Instance.ButtonScoreTextUpdate(false);
				}
			}
			break;
		}
		
		if (ELSingleton<ApplicationSettings>.Instance.deploymentSettings.debug)
		{
			Debug.Log("FyberManager_OnAdFinished: " + result);
		}
	}

	/// <summary>
	/// This and the banner callbacks below change no state; they only log while the debug setting
	/// is on.
	/// </summary>
	void OnBannerAdClicked(BannerAd ad)
	{
		if (ELSingleton<ApplicationSettings>.Instance.deploymentSettings.debug)
		{
			Debug.Log("FyberManager_OnBannerAdClicked " + ad.AdFormat);
		}
	}
	
	void OnBannerAdError(BannerAd ad, string message)
	{
		if (ELSingleton<ApplicationSettings>.Instance.deploymentSettings.debug)
		{
			Debug.Log("FyberManager_OnBannerAdError " + ad.AdFormat + ", error: " + message);
		}
	}

	void OnBannerAdLoaded(BannerAd ad)
	{
		if (ELSingleton<ApplicationSettings>.Instance.deploymentSettings.debug)
		{
			Debug.Log("FyberManager_OnBannerAdLoaded " + ad.AdFormat);
		}
	}
	
	void OnBannerAdLeftApplication(BannerAd ad)
	{
		if (ELSingleton<ApplicationSettings>.Instance.deploymentSettings.debug)
		{
			Debug.Log("FyberManager_OnBannerAdLeftApplication " + ad.AdFormat);
		}
	}
	
	void OnBannerAdWillPresentModalView(BannerAd ad)
	{
		if (ELSingleton<ApplicationSettings>.Instance.deploymentSettings.debug)
		{
			Debug.Log("FyberManager_OnBannerAdWillPresentModalView " + ad.AdFormat);
		}
	}
	
	void OnBannerAdDidDismissModalView(BannerAd ad)
	{
		if (ELSingleton<ApplicationSettings>.Instance.deploymentSettings.debug)
		{
			Debug.Log("FyberManager_OnBannerAdDidDismissModalView " + ad.AdFormat);
		}
	}

	#endregion
	#region Methods [PUBLIC]

	public void RequestBanner()
	{
		// Invoke calls by method name, so renaming RequestBannerInvoke breaks this without a
		// compile error. The isAdAvailable check happens when the delay ends, not at this call.
		Invoke ("RequestBannerInvoke", bannerFirstRequestDelay);
	}

	void RequestBannerInvoke()
	{
		if (isAdAvailable)
		{
			BannerRequester.Create()
				.WithNetworkSize(AdMobNetworkBannerSizes.SMART_BANNER)
					.Request()
					;

			banner.isRequested = true;
		}
	}

	/// <summary>
	/// Does nothing until OnAdAvailable has cached a banner.
	/// </summary>
	public void ShowBanner() 
	{
		if (bannerAd != null) 
		{
			bannerAd.Show();
		}
	}

	public void HideBanner() 
	{
		if (bannerAd != null) 
		{
			bannerAd.Hide();
		}
	}

	public void RequestInterstitial()
	{
		// The first request waits interstitialFirstRequestDelay, and every later one waits
		// interstitialRequestDelay. Each call schedules its own Invoke, so calls made inside the
		// delay each lead to a request.
		Invoke ("RequestInterstitialInvoke", interstitial.isRequested ? interstitialRequestDelay : interstitialFirstRequestDelay);
	}

	void RequestInterstitialInvoke()
	{
		if (isAdAvailable)
		{
			InterstitialRequester.Create().Request();

			interstitial.isRequested = true;
		}
	}

	public void ShowInterstitialUI() 
	{
		// A pending lock is consumed here and nothing is shown; the following call is judged
		// normally.
		if (isInterstitialShowLocked)
		{
			isInterstitialShowLocked = false;
			return;
		}

		// An ad must be cached and all three counters must have reached their thresholds. Only the
		// UI frequency counter is reset, so install and load stay saturated and each later UI show
		// needs configTapFrequencyUI more taps.
		if (isAdAvailable && interstitialAd != null && 
			interstitial.tapInstall       >= interstitial.configTapInstall && 
			interstitial.tapLoad          >= interstitial.configTapLoad    &&
			interstitial.tapFrequencyUI   >= interstitial.configTapFrequencyUI)
		{
			interstitial.tapFrequencyUI = 0;

			interstitialAd.Start();
			// The reference is dropped at once so a second call before OnAdStarted cannot start
			// the same ad.
			interstitialAd = null;

			var dictionary = new Dictionary<string, object>();
			dictionary.Add("location", "ui tap");

			ELSingleton<AnalyticsManager>.Instance.Event("adViews", dictionary);
		}
	}

	/// <summary>
	/// Same gate and lock as ShowInterstitialUI, but it checks and resets the next-level frequency
	/// counter instead, with its own analytics location.
	/// </summary>
	public void ShowInterstitialNextLevel() 
	{
		if (isInterstitialShowLocked)
		{
			isInterstitialShowLocked = false;
			return;
		}

		if (isAdAvailable && interstitialAd != null && 
			interstitial.tapInstall       >= interstitial.configTapInstall && 
			interstitial.tapLoad          >= interstitial.configTapLoad    &&
			interstitial.tapFrequencyNextLevel >= interstitial.configTapFrequencyNextLevel)
		{
			interstitial.tapFrequencyNextLevel = 0;

			interstitialAd.Start();
			interstitialAd = null;

			var dictionary = new Dictionary<string, object>();
			dictionary.Add("location", "next level tap");

			ELSingleton<AnalyticsManager>.Instance.Event("adViews", dictionary);
		}
	}

	/// <summary>
	/// Worked example with thresholds install 5, load 3, UI frequency 4. The load counter reaches
	/// and stays at 3 on tap 3, and the install counter reaches 5 on tap 5. That same tap already
	/// counts frequency 1, so frequency hits 4 on tap 8. After a show resets it, the next show
	/// needs 4 more taps.
	/// </summary>
	public void TapUIInterstitial()
	{
		interstitial.tapInstall++;

		// Clamped to the threshold, so the counter never exceeds it and stays there once reached.
		if (interstitial.tapInstall >= interstitial.configTapInstall) 
		{
			interstitial.tapInstall = interstitial.configTapInstall;
		}

		interstitial.tapLoad++;

		if (interstitial.tapLoad >= interstitial.configTapLoad) 
		{
			interstitial.tapLoad = interstitial.configTapLoad;
		}

		// Frequency counts only after both warm-up thresholds are met, including on the tap that
		// meets them.
		if (interstitial.tapInstall >= interstitial.configTapInstall && 
			interstitial.tapLoad >= interstitial.configTapLoad)
		{
			interstitial.tapFrequencyUI++;
			
			if (interstitial.tapFrequencyUI >= interstitial.configTapFrequencyUI) 
			{
				interstitial.tapFrequencyUI = interstitial.configTapFrequencyUI;
			}
		}
	}

	/// <summary>
	/// Mirrors TapUIInterstitial, but advances the next-level frequency counter instead of the UI
	/// one.
	/// </summary>
	public void TapNextLevelInterstitial()
	{
		interstitial.tapInstall++;
		
		if (interstitial.tapInstall >= interstitial.configTapInstall) 
		{
			interstitial.tapInstall = interstitial.configTapInstall;
		}
		
		interstitial.tapLoad++;
		
		if (interstitial.tapLoad >= interstitial.configTapLoad) 
		{
			interstitial.tapLoad = interstitial.configTapLoad;
		}
		
		if (interstitial.tapInstall >= interstitial.configTapInstall && 
		    interstitial.tapLoad >= interstitial.configTapLoad)
		{
			interstitial.tapFrequencyNextLevel++;
			
			if (interstitial.tapFrequencyNextLevel >= interstitial.configTapFrequencyNextLevel) 
			{
				interstitial.tapFrequencyNextLevel = interstitial.configTapFrequencyNextLevel;
			}
		}
	}

	public bool IsRewardedVideoAvailable(int aCoins, int aHints)
	{
		if (ELSingleton<ApplicationSettings>.Instance.deploymentSettings.debug)
		{
			Debug.Log ("FyberManager_IsRewardedVideoAvailable");
			Debug.Log ("rewardedVideoAd: " + (rewardedVideoAd != null ? "YES" : "NO"));
			Debug.Log ("rewardedVideo.configIsAvailable: " + rewardedVideo.configIsAvailable);
			Debug.Log ("aCoins: " + aCoins);
			Debug.Log ("rewardedVideo.configTriggerCoins: " + rewardedVideo.configTriggerCoins);
			Debug.Log ("aHints: " + aHints);
			Debug.Log ("rewardedVideo.configTriggerHints: " + rewardedVideo.configTriggerHints);
			Debug.Log ("rewardedVideo.isLastShown: " + rewardedVideo.isLastShown);
			Debug.Log ("rewardedVideo.showCounter: " + rewardedVideo.showCounter);
			Debug.Log ("rewardedVideo.configShowMax: " + rewardedVideo.configShowMax);
		}


		// Offered only when a video is cached and switched on, and coins are at or below the
		// trigger. Hints must be at or above their trigger, the last check did not follow a show,
		// and today's count is below the cap. Example: with configShowMax 3, a fourth offer in one
		// day fails.
		if (rewardedVideoAd != null && rewardedVideo.configIsAvailable &&
			aCoins <= rewardedVideo.configTriggerCoins && 
			aHints >= rewardedVideo.configTriggerHints &&
			!rewardedVideo.isLastShown && 
			rewardedVideo.showCounter < rewardedVideo.configShowMax)
		{
			return true;
		}

		// Any failed check clears isLastShown. After a video is shown, the next check fails and
		// clears the flag, and only the one after that can succeed, so two offers never come back
		// to back.
		rewardedVideo.isLastShown = false;
		return false;
	}

	public void RequestRewardedVideo() 
	{
		// Same first-then-repeat delay choice as RequestInterstitial, using the rewarded-video
		// flags.
		Invoke ("RequestRewardedVideoInvoke", rewardedVideo.isRequested ? rewardedVideoRequestDelay : rewardedVideoFirstRequestDelay);
	}

	void RequestRewardedVideoInvoke()
	{
		// Gated by configIsAvailable rather than isAdAvailable, so paid builds can still request
		// rewarded video.
		if (rewardedVideo.configIsAvailable) 
		{
			// The reward is paid in OnAdFinished rather than through the SDK's own completion
			// notice, which is turned off here.
			RewardedVideoRequester.Create()
				.NotifyUserOnCompletion(false)
					.Request();

			rewardedVideo.isRequested = true;
		}
	}

	public void ShowRewardedVideo() 
	{
		// Marks the video as last shown and counts it toward the daily cap before starting it. The
		// cached reference is then cleared so it cannot be started twice.
		if (rewardedVideo.configIsAvailable && rewardedVideoAd != null) 
		{
			rewardedVideo.isLastShown = true;

			rewardedVideo.showCounter++;

			rewardedVideoAd.Start();
			rewardedVideoAd = null;
		}
	}

	#endregion

	#region Accessors

	public bool IsAdAvailable
	{
		get {
			return isAdAvailable;
		}

		set {

			// isForceAds wins over any value written, including the false written by Disable.
			if (isForceAds)
			{
				isAdAvailable = true;
			}
			else
			{
				isAdAvailable = value;
			}
		}
	}

	/// <summary>
	/// Write-only; other code arms the one-shot lock read by the ShowInterstitial methods.
	/// </summary>
	public bool IsInterstitialShowLocked
	{
		set {
			isInterstitialShowLocked = value;
		}
	}

	/// <summary>
	/// Hides any banner, turns ads off unless isForceAds is set, then saves. An interstitial
	/// already cached stays referenced but no longer passes the isAdAvailable checks.
	/// </summary>
	public void Disable()
	{
		HideBanner ();
		IsAdAvailable = false;
		ELSingleton<ApplicationSettings>.Instance.Save();
	}

	#endregion
}
