/*
 * Chooses the deployment environment, drives the sequential config load, and saves and restores
 * per-user state in a versioned binary file under the persistent data path. LoadSettings starts a
 * chain in which each loader is handed the name of the next method to call, ending in
 * LoadSettingCompleted, which reads the save file and then invokes the caller's completion method.
 * Save and Load handle a fixed sequence of values taken from many singletons, so the two must list
 * the same fields in the same order and types; Load gates newer fields on the version number
 * written first.
 */
using System;
using System.IO;
using UnityEngine;

public class ApplicationSettings : ELSingleton<ApplicationSettings>
{
	public DeploymentEnviroment deploymentEnviroment;
    public GameVersion gameVersion;
	public ShopVersion shopVersion;

	public DeploymentSettings deploymentSettingsLive;
	public DeploymentSettings deploymentSettingsStaging;
	public DeploymentSettings deploymentSettingsDevelopment;

	/// <summary>
	/// Live and Staging pick their own settings; any other environment value falls back to the
	/// development settings.
	/// </summary>
	public DeploymentSettings deploymentSettings
	{
		get { return deploymentEnviroment == DeploymentEnviroment.Live ? deploymentSettingsLive : deploymentEnviroment == DeploymentEnviroment.Staging ? deploymentSettingsStaging : deploymentSettingsDevelopment; }
	}

	[HideInInspector] public CommonSettings applicationSettings;
	/// <summary>
	/// Load sets session to 1, coins to the configured initial amount and localPushIndex to 0 here,
	/// then clones it into applicationSettings.
	/// </summary>
	public CommonSettings applicationSettingsDefault;

	/// <summary>
	/// Written as the file's first value; when a field is appended to Save, this number goes up and
	/// Load reads that field only under a matching version check, so files from older builds still
	/// load.
	/// </summary>
	const int ApplicationSettingsVersion = 111;
	string ApplicationSettingsFileName;

	void Awake()
    {
        // The path is set only here, so Save or Load before Awake would run with a null file name.
        ApplicationSettingsFileName = Application.persistentDataPath + "/wr.dat";
    }

	void Update()
	{
		// Checked each frame: when the environment enables the debug window and it is not active,
		// it is shown again.
		if (deploymentSettings.debugWindow && !ELSingleton<DebugWindow>.Instance.isActiveAndEnabled)
		{
			ELSingleton<DebugWindow>.Instance.ShowWindow();
		}
	}

	MonoBehaviour compleateInvoke;
	string compleateInvokeMethod;

	public bool loadCompleated = false;

	/// <summary>
	/// Stores the callback target and method name, then starts the first loader; the chain
	/// continues through live settings, levels, language and dictionary before LoadSettingCompleted
	/// runs.
	/// </summary>
	public void LoadSettings(MonoBehaviour compleateInvoke, string compleateInvokeMethod)
	{
		this.compleateInvoke = compleateInvoke;
		this.compleateInvokeMethod = compleateInvokeMethod;
		ELSingleton<ApplicationXmlSettings>.Instance.LoadSettings(this, "ApplicationSettingsCompleted", "ConfigApplication", deploymentSettings.configURL);
	}

	public void ApplicationSettingsCompleted()
	{
		// Live settings load second, before Load needs coinReward.initial for a new user's
		// starting coins.
		ELSingleton<ApplicationLiveXmlSettings>.Instance.LoadSettings(this, "ApplicationLiveSettingsCompleted", "ConfigLiveApplication", deploymentSettings.configURL);
	}

	public void ApplicationLiveSettingsCompleted()
	{
		ELSingleton<ApplicationLevelsSettings>.Instance.LoadSettings(this, "LevelSettingsCompleted", deploymentSettings.configURL);
	}

	public void LevelSettingsCompleted()
	{
		ELSingleton<LanguageSettings>.Instance.LoadSettings(this, "LanguageSettingsCompleted", "ConfigLanguage", deploymentSettings.configURL);
	}

	public void LanguageSettingsCompleted()
	{
		ELSingleton<DictionarySettings>.Instance.LoadSettings(this, "LoadSettingCompleted", "Base", deploymentSettings.configURL);
	}

	public void LoadSettingCompleted()
	{
		// load user settings; a save cut short keeps what was read before the cut
		try
		{
			Load();
		}
		catch (IOException)
		{
		}

		// MonoBehaviour.Invoke schedules the stored method by name with zero delay; loadCompleated
		// becomes true only after that call is issued.
		compleateInvoke.Invoke(compleateInvokeMethod, 0);
		loadCompleated = true;
	}

	public void Save()
	{
		// FileMode.Create creates or truncates the file, so each save replaces the whole previous
		// contents.
		FileStream fs = File.Open(ApplicationSettingsFileName, FileMode.Create);

		BinaryWriter writer = new BinaryWriter(fs);

		// Everything after the version must keep the exact order and types Load reads: for example
		// coins is an int read by ReadInt32 and the two mute flags are bools read by ReadBoolean.
		writer.Write(ApplicationSettingsVersion);

		{ // Application Settings
		  // Coins
			writer.Write(applicationSettings.coins);
			// Sfx / Music
			writer.Write(ELSingleton<AudioManager>.Instance.sfxMute);
			writer.Write(ELSingleton<AudioManager>.Instance.musicMute);
			// init server ad
			writer.Write(ELSingleton<FyberManager>.Instance.IsAdAvailable);
			// interstitial
			writer.Write(ELSingleton<FyberManager>.Instance.interstitial.tapInstall);
			// Analytics
			writer.Write(ELSingleton<AnalyticsManager>.Instance.FirstItemPurchased);
            writer.Write(ELSingleton<AnalyticsManager>.Instance.FirstPurchaseLocation);

			// tutorial
			writer.Write(ELSingleton<TutorialManager>.Instance.IsCompleted);
			writer.Write(ELSingleton<TutorialManager>.Instance.IsHintShufflePopUp);

			writer.Write(ELSingleton<RateUsPopUp>.Instance.consumed);
			writer.Write(ELSingleton<RateUsPopUp>.Instance.showed);
			writer.Write(ELSingleton<RateUsPopUp>.Instance.trigers);
			writer.Write(ELSingleton<RateUsPopUp>.Instance.views);

            writer.Write(ELSingleton<WishingWellManager>.Instance.isAvailable);
            writer.Write(ELSingleton<WishingWellManager>.Instance.index);
            writer.Write(ELSingleton<WishingWellManager>.Instance.pointsCurrent);
            writer.Write(ELSingleton<WishingWellManager>.Instance.isFirstFull);

            writer.Write(ELSingleton<SettingsPopUp>.Instance.fbLikeConsumed);

            writer.Write(ELSingleton<RateUsPopUp>.Instance.lastVersion);
            writer.Write(ELSingleton<WhatsNewPopUp>.Instance.lastVersion);
            writer.Write(ELSingleton<DailyRewardPopUp>.Instance.lastShow);
            writer.Write(applicationSettings.localPushIndex);

            writer.Write(ELSingleton<FyberManager>.Instance.rewardedVideo.date);
            writer.Write(ELSingleton<FyberManager>.Instance.rewardedVideo.showCounter);

            writer.Write(ELSingleton<LevelSuccessPopUp>.Instance.rateItTriggers);
            writer.Write(ELSingleton<LevelSuccessPopUp>.Instance.rateItShowed);

            writer.Write(ELSingleton<RemoveAdsPopUp>.Instance.isShown);

            writer.Write(ELSingleton<WhatsNewPopUp>.Instance.lastWorld);

            writer.Write(applicationSettings.session);

            writer.Write(ELSingleton<FacebookInvitePopUp>.Instance.isAvailable);
            writer.Write(ELSingleton<FacebookInvitePopUp>.Instance.invitedCounter);

            writer.Write(ELSingleton<SpecialOfferPopUp>.Instance.isAvailable);
            writer.Write(ELSingleton<SpecialOfferPopUp>.Instance.isTriggered);
            writer.Write(ELSingleton<SpecialOfferPopUp>.Instance.isActive);
            writer.Write(ELSingleton<SpecialOfferPopUp>.Instance.lastTime);
        }

        writer.Close();
        fs.Close();
	}

	public void Load()
	{
		// Defaults are set before any file read, so fields missing from an older save keep these
		// values: a version 103 file leaves localPushIndex at 0.
		applicationSettingsDefault.session = 1;
		applicationSettingsDefault.coins = ELSingleton<ApplicationLiveXmlSettings>.Instance.coinReward.initial;
		applicationSettingsDefault.localPushIndex = 0;

		applicationSettings = ELObjectCopier.Clone<CommonSettings>(applicationSettingsDefault);

		if (File.Exists(ApplicationSettingsFileName))
		{
			using FileStream fs = File.Open(ApplicationSettingsFileName, FileMode.Open);

			using BinaryReader reader = new BinaryReader(fs);

			int version = reader.ReadInt32();

			// Each version gate reads only fields that version's Save wrote; a version 105 file
			// stops after rewardedVideo.showCounter and skips every later block.
			if (version >= 100)
			{ // Application Settings

                // Coins
				applicationSettings.coins = reader.ReadInt32();
				// Sfx / Music
				ELSingleton<AudioManager>.Instance.sfxMute = reader.ReadBoolean();
				ELSingleton<AudioManager>.Instance.musicMute = reader.ReadBoolean();
				// init server ad
				ELSingleton<FyberManager>.Instance.IsAdAvailable = reader.ReadBoolean();
				// interstitial
				ELSingleton<FyberManager>.Instance.interstitial.tapInstall = reader.ReadInt32();
				// Analytics
				ELSingleton<AnalyticsManager>.Instance.FirstItemPurchased = reader.ReadString();
                ELSingleton<AnalyticsManager>.Instance.FirstPurchaseLocation = reader.ReadString();

                // tutorial
                ELSingleton<TutorialManager>.Instance.IsCompleted = reader.ReadBoolean();
                // forceTutorial and noTutorial override the saved completion flag, with
                // forceTutorial winning when both are set.
                if (ELSingleton<TutorialManager>.Instance.forceTutorial)
				{
					ELSingleton<TutorialManager>.Instance.IsCompleted = false;
				}
				else if (ELSingleton<TutorialManager>.Instance.noTutorial)
				{
					ELSingleton<TutorialManager>.Instance.IsCompleted = true;
				}
				ELSingleton<TutorialManager>.Instance.IsHintShufflePopUp = reader.ReadBoolean();

				// rate it
				ELSingleton<RateUsPopUp>.Instance.consumed = reader.ReadBoolean();
				ELSingleton<RateUsPopUp>.Instance.showed = reader.ReadBoolean();
                ELSingleton<RateUsPopUp>.Instance.trigers = reader.ReadInt32();
                ELSingleton<RateUsPopUp>.Instance.views = reader.ReadInt32();

                // wishing well
                ELSingleton<WishingWellManager>.Instance.isAvailable = reader.ReadBoolean();
                ELSingleton<WishingWellManager>.Instance.index = reader.ReadInt32();
                ELSingleton<WishingWellManager>.Instance.pointsCurrent = reader.ReadInt32();
                ELSingleton<WishingWellManager>.Instance.isFirstFull = reader.ReadBoolean();

                // Re-run after the saved well fields are restored.
                ELSingleton<WishingWellManager>.Instance.Check();

                // fb like
                ELSingleton<SettingsPopUp>.Instance.fbLikeConsumed = reader.ReadBoolean();
            }
			if (version >= 101) {
                ELSingleton<RateUsPopUp>.Instance.lastVersion = reader.ReadString();
            }
            // AfterLoad calls sit outside the version gates, so they run for every existing file
            // even when the matching fields were not read.
            ELSingleton<RateUsPopUp>.Instance.AfterLoad();
            
            if (version >= 102)
            {
                ELSingleton<WhatsNewPopUp>.Instance.lastVersion = reader.ReadString();
            }
            if (version >= 103)
            {
                ELSingleton<DailyRewardPopUp>.Instance.lastShow = reader.ReadInt32();
            }
            if (version >= 104)
            {
                applicationSettings.localPushIndex = reader.ReadInt32();
            }
            if (version >= 105)
            {
                ELSingleton<FyberManager>.Instance.rewardedVideo.date = reader.ReadString();
                ELSingleton<FyberManager>.Instance.rewardedVideo.showCounter = reader.ReadInt32();
            }
            ELSingleton<FyberManager>.Instance.AfterLoad();

            if (version >= 106)
            {
                ELSingleton<LevelSuccessPopUp>.Instance.rateItTriggers = reader.ReadInt32();
                ELSingleton<LevelSuccessPopUp>.Instance.rateItShowed = reader.ReadBoolean();
            }

            if (version >= 107)
            {
                ELSingleton<RemoveAdsPopUp>.Instance.isShown = reader.ReadBoolean();
            }

            if (version >= 108)
            {
                ELSingleton<WhatsNewPopUp>.Instance.lastWorld = reader.ReadInt32();
            }

            ELSingleton<WhatsNewPopUp>.Instance.AfterLoad();

            if (version >= 109)
            {
                applicationSettings.session = reader.ReadInt32();
            }
            // session is incremented on every load of an existing file: a saved 3 becomes 4, and a
            // file older than 109 goes from the default 1 to 2; a first run keeps 1.
            applicationSettings.session++;

            if (version >= 110)
            {
                ELSingleton<FacebookInvitePopUp>.Instance.isAvailable = reader.ReadBoolean();
                ELSingleton<FacebookInvitePopUp>.Instance.invitedCounter = reader.ReadInt32();
            }
            ELSingleton<FacebookInvitePopUp>.Instance.AfterLoad();

            // Gated by ApplicationSettingsVersion, which equals 111 here, so the special-offer
            // fields are read only from files written at that version or later.
            if (version >= ApplicationSettingsVersion)
            {
                ELSingleton<SpecialOfferPopUp>.Instance.isAvailable = reader.ReadBoolean();
                ELSingleton<SpecialOfferPopUp>.Instance.isTriggered = reader.ReadBoolean();
                ELSingleton<SpecialOfferPopUp>.Instance.isActive = reader.ReadBoolean();
                ELSingleton<SpecialOfferPopUp>.Instance.lastTime = reader.ReadInt32();
            }

            reader.Close();

			fs.Close();
		}
		else
		{
			// A first run records this version too, so the next launch does not take it for an
			// upgrade and offer the rate reward again.
			ELSingleton<RateUsPopUp>.Instance.AfterLoad();
		}
	}

	public int GetCoins()
	{
		return applicationSettings.coins;
	}

	public void AddCoins(int aCoins)
	{
		// Any amount, including a negative one, is added without bounds and saved at once, so
		// every call rewrites the whole save file.
		applicationSettings.coins += aCoins;
		Save();
	}

    /// <summary>
    /// Whole seconds since the Unix epoch in UTC; the int cast drops fractional seconds.
    /// </summary>
    public static int GetEpochTime()
    {
        DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		return (int)(DateTime.UtcNow - epoch).TotalSeconds;
    }
}
