/*
 * Builds the game's scenes in code, handing Player one builder per scene index: scene 0 holds only
 * a LoadingInit object, while scene 1 builds a 1080 by 1920 canvas, an event system, a root of
 * manager components, the loading screen and the shared coin template, and then the menus, popups,
 * game, ranch and tutorial under the canvas. The order inside BuildScene1 matters. CoinPrefab is
 * filled in before the Build calls that follow it. The popups are picked out by comparing the
 * canvas children before and after BuildPopUps, so that they can be moved to the end. Manager
 * settings, ad identifiers and sprite lists are all set from fixed values here.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The game's scenes, built in code as Unity would load them from the scene files.
/// </summary>
public static partial class Scenes
{
	/// <summary>The flying coin template, shared by every window that releases coins.</summary>
	public static Coin CoinPrefab;

	public static void Register()
	{
		Player.RegisterScene(0, () => Kit.Add<LoadingInit>(null, "LoadingInit"));
		Player.RegisterScene(1, BuildScene1);
	}

	public static void BuildScene1()
	{
		// Kit.Add is given no parent, so the Canvas object is a root; its transform, kept below as
		// canvas, parents every screen built after it.
		ApplicationController app = Kit.Add<ApplicationController>(null, "Canvas");
		app.gameObject.AddComponent<Canvas>();
		app.GetComponent<RectTransform>().sizeDelta = new Vector2(1080, 1920);
		// With a centre pivot, a size of 1080 by 1920 placed at half that size spans world space
		// from (0,0) to (1080,1920).
		app.transform.position = new Vector3(540, 960, 0);
		Kit.Add<EventSystem>(null, "EventSystem");
		Transform canvas = app.transform;

		Managers();
		Loading(canvas);

		// CoinPrefab is set before BuildMenus, BuildPopUps, BuildGame, BuildRanch and
		// BuildTutorial run, so it is already assigned when each of them is called.
		CoinPrefab = Kit.Prefab<Coin>("Coin");
		CoinPrefab.gameObject.AddComponent<UnityEngine.UI.Image>().sprite = Kit.Sprite("coin");
		CoinPrefab.targetHit = Kit.Sound("coin_hit");
		CoinPrefab.distanceTime = 0.8f;
		// Two keys, (0,0) and (1,1), make a ramp from 0 at time 0 up to 1 at time 1.
		CoinPrefab.distanceCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));

		BuildMenus(canvas);
		// This list is taken right after BuildMenus, so it holds the Loading screen and every menu
		// window; ToArray fixes it before BuildPopUps adds more children.
		Transform[] windows = canvas.Cast<Transform>().ToArray();
		BuildPopUps(canvas);
		// Except keeps only the children missing from the earlier list, so popUps holds the
		// children BuildPopUps added, in child order; for example, 5 children before and 8 after
		// give 3 popups.
		Transform[] popUps = canvas.Cast<Transform>().Except(windows).ToArray();
		BuildGame(canvas);
		BuildRanch(canvas);
		BuildTutorial(canvas);
		// The popups are drawn over every window: they go last under the canvas.
		foreach (Transform popUp in popUps)
			popUp.SetParent(canvas, false);
	}

	static void Managers()
	{
		// Managers is a root beside the canvas, not under it, so nothing done to the canvas
		// children reaches the managers.
		Transform managers = Kit.Node(null, "Managers").transform;

		ApplicationSettings settings = Kit.Add<ApplicationSettings>(managers, "ApplicationSettings");
		settings.deploymentEnviroment = DeploymentEnviroment.Development;
		settings.gameVersion = GameVersion.FreeWithAds;
		settings.shopVersion = ShopVersion.GooglePlay;
		// Live downloads its configs with debugging off, staging downloads them with debugging on,
		// and development skips the download but keeps debugging on.
		settings.deploymentSettingsLive = Deployment("https://config.example/live/", true, false);
		settings.deploymentSettingsStaging = Deployment("https://config.example/staging/", true, true);
		settings.deploymentSettingsDevelopment = Deployment("https://config.example/development/", false, true);
		settings.applicationSettingsDefault = new CommonSettings();

		Kit.Add<ApplicationXmlSettings>(managers, "ApplicationXmlSettings");
		Kit.Add<ApplicationLiveXmlSettings>(managers, "ApplicationLiveXmlSettings");
		ApplicationLevelsSettings levels = Kit.Add<ApplicationLevelsSettings>(managers, "ApplicationLevelsSettings");
		// Each list holds count sprites named prefix plus index; for example, world_0 to world_11
		// for the twelve world icons.
		levels.worldIcons = Sprites("world_", 12);
		levels.worldIconsLocked = Sprites("world_locked_", 12);
		levels.iapIcons = Sprites("iap_", 8);
		Kit.Add<LanguageSettings>(managers, "LanguageSettings");
		Kit.Add<DictionarySettings>(managers, "DictionarySettings");
		// The AudioManager node gets two AudioSource components, both added ahead of the
		// AudioManager itself.
		Kit.Node(managers, "AudioManager", typeof(AudioSource), typeof(AudioSource), typeof(AudioManager));

		FyberManager fyber = Kit.Add<FyberManager>(managers, "FyberManager");
		fyber.androidFreeWithAdsAppId = "android-free-app-id";
		fyber.androidFreeWithAdsSecurityToken = "android-free-token";
		fyber.androidPaidNoAdsAppId = "android-paid-app-id";
		fyber.androidPaidNoAdsSecurityToken = "android-paid-token";
		fyber.iOSFreeWithAdsAppId = "ios-free-app-id";
		fyber.iOSFreeWithAdsSecurityToken = "ios-free-token";
		fyber.iOSPaidNoAdsAppId = "ios-paid-app-id";
		fyber.iOSPaidNoAdsSecurityToken = "ios-paid-token";
		fyber.amazonFreeWithAdsAppId = "amazon-free-app-id";
		fyber.amazonFreeWithAdsSecurityToken = "amazon-free-token";
		fyber.amazonPaidNoAdsAppId = "amazon-paid-app-id";
		fyber.amazonPaidNoAdsSecurityToken = "amazon-paid-token";
		fyber.bannerFirstRequestDelay = 1;
		fyber.interstitialFirstRequestDelay = 2;
		fyber.interstitialRequestDelay = 30;
		fyber.rewardedVideoFirstRequestDelay = 3;
		fyber.rewardedVideoRequestDelay = 30;

		Kit.Add<IapManager>(managers, "IapManager");
		Kit.Add<AnalyticsManager>(managers, "AnalyticsManager");
		Kit.Add<FacebookManager>(managers, "FacebookManager");
		Kit.Add<TenjinManager>(managers, "TenjinManager").apiKey = "TENJIN-API-KEY";
		Kit.Add<TutorialManager>(managers, "TutorialManager");
		Kit.Add<WishingWellManager>(managers, "WishingWellManager");
		Kit.Add<RanchManager>(managers, "RanchManager");
	}

	static DeploymentSettings Deployment(string url, bool download, bool debug)
	{
		// The debug flag drives enableCheats, debug and buildInfo together, level progress
		// tracking is always on, and every deployment uses the same level sheet id.
		return new DeploymentSettings { levelConfigDocId = "LEVEL-SHEET-ID", configURL = url, downloadConfigs = download, enableCheats = debug, debug = debug, buildInfo = debug, trackLevelProgress = true };
	}

	static Sprite[] Sprites(string prefix, int count)
	{
		Sprite[] sprites = new Sprite[count];
		// The index runs from 0 to count - 1, so a count of 0 gives an empty array and looks up no
		// sprite.
		for (int i = 0; i < count; i++)
			sprites[i] = Kit.Sprite(prefix + i);
		return sprites;
	}

	static void Loading(Transform canvas)
	{
		LoadingController loading = Kit.Add<LoadingController>(canvas, "Loading");
		// The tip label is made a child of the animated bubble picture, so activating or
		// deactivating the bubble's object takes the tip with it.
		loading.bubble = Kit.Anim(Kit.Picture(loading.transform, "Bubble", "bubble").gameObject);
		loading.bubbleText = Kit.Label(loading.bubble.transform, "Tip");
		loading.loadingText = Kit.Anim(Kit.Label(loading.transform, "LoadingText", "Loading...").gameObject);
		loading.bubbleTextStr = new[] {
			"Swipe across the letters to spell a word.",
			"Gold and silver letters pay extra coins.",
			"Finish a world to grow your ranch.",
			"Stuck? Shuffle the letters or buy a hint.",
		};
	}
}
