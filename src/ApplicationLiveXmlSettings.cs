/*
 * Reads the live game tuning from an XML document into typed fields and pushes some of it into
 * other singletons once loading finishes. LoadSettingsCompleted is the single entry point: it
 * first calls the base completion, then walks fixed XPath locations, filling structs, lists and
 * the ad managers. Rate-it, coin-reward and IAP data come through the Version helpers, which
 * prefix each path with the free or paid subtree chosen by ApplicationSettings.gameVersion;
 * everything else is read under /live_application. Other managers are called mid-way, after the
 * lists they follow have been filled.
 */
using System;
using System.Xml;
using System.Collections.Generic;

public class ApplicationLiveXmlSettings : ELXmlConfig<ApplicationLiveXmlSettings>
{
	/// <summary>
	/// Matched case-insensitively against each iap element's type attribute by the member's name,
	/// so renaming a member changes which config strings map to it.
	/// </summary>
	public enum IapType
	{
		Coins,
		RemoveAds,
        SpecialOffer
	}

	/// <summary>
	/// One entry per iap element in the version subtree; getIapData finds an entry by comparing its
	/// iap string, and bestValue and fanFav are false unless the attribute says true.
	/// </summary>
	public class Iap
	{
		public IapType type;
		public int icon;
		public int amount;
		public string iap;
		public bool bestValue;
		public bool fanFav;
	}

	public CoinReward coinReward;
	public Hint hint;
	public List<Iap> iaps = new List<Iap>();
	public Tutorial tutorial;
	public UrlSettings urlSettings;
	public List<LevelConfig> levelConfigs = new List<LevelConfig>();

	public FBLikeSettings fbLikeSettings;
	public List<WishingWellConfig> wishingWellConfigs = new List<WishingWellConfig>();
	public RateItSettings rateItSettings;
	public LocalPushSettings localPushSettings;
    public WhatsNewConfig whatsNewConfig;
    public DailyRewardSettings dailyRewardSettings;
	public RanchCoinsSettings ranchCoinsSettings;
    public RemoveAdsConfig removeAdsConfig;
    public ForceUpgradeConfig forceUpgradeConfig;
	public ShopPromptConfig shopPromptConfig;
    public FacebookInviteConfig facebookInviteConfig;
    public SpecialOfferConfig specialOfferConfig;

	/// <summary>
	/// Assignments such as rateItSettings.firstShow work because the settings are struct fields
	/// mutated in place; turning any of them into a property would make these lines fail to
	/// compile. A required attribute that is missing makes SelectSingleNode return null, so the
	/// read throws and the rest of this method does not run.
	/// </summary>
	public override void LoadSettingsCompleted()
	{
		base.LoadSettingsCompleted();

        rateItSettings.firstShow = intXPathedVersion("/rate_it/@first_show");
        rateItSettings.show = intXPathedVersion("/rate_it/@show");
        rateItSettings.coins = intXPathedVersion("/rate_it/@coins");
        rateItSettings.iosAppId = stringXPathedVersion("/rate_it/@ios_app_id");
        rateItSettings.androidAppId = stringXPathedVersion("/rate_it/@android_app_id");
        rateItSettings.buttonFirst = intXPathedVersion("/rate_it/@button_first");
        rateItSettings.buttonNext = intXPathedVersion("/rate_it/@button_next");

        coinReward.initial = intXPathedVersion("/coin_reward/@initial");
        coinReward.bonusLetterSilver = intXPathedVersion("/coin_reward/@bonus_letter_silver");
        coinReward.bonusLetterGold = intXPathedVersion("/coin_reward/@bonus_letter_gold");
        coinReward.specialLetter = intXPathedVersion("/coin_reward/@special_letter");
        coinReward.completePack = intXPathedVersion("/coin_reward/@complete_pack");

		hint.cost = intXPathed("/live_application/hint/@cost");

		tutorial.hintShufflePopupFailed = intXPathed("/live_application/tutorial/@hint_shuffle_popup_failed");

        // XPath positions are 1-based, hence i + 1: a count of 3 reads iap[1], iap[2] and iap[3],
        // and a count of 0 adds nothing.
        int count = elementCountVersion("/iap");
		for (int i = 0; i < count; i++)
		{
			Iap iap = new Iap();
			iap.icon = intXPathedVersion(string.Format("/iap[{0}]/@icon", i + 1));
			iap.amount = intXPathedVersion(string.Format("/iap[{0}]/@amount", i + 1));
			iap.iap = stringXPathedVersion(string.Format("/iap[{0}]/@iap", i + 1));
			string type = stringXPathedVersion(string.Format("/iap[{0}]/@type", i + 1));
			// A type value matching none of the names leaves iap.type at its default, Coins, the
			// enum's first member; "REMOVEADS" still maps to RemoveAds since case is ignored.
			if (string.Equals(type, IapType.Coins.ToString(), StringComparison.OrdinalIgnoreCase))
			{
				iap.type = IapType.Coins;
			}
			else if (string.Equals(type, IapType.RemoveAds.ToString(), StringComparison.OrdinalIgnoreCase))
			{
				iap.type = IapType.RemoveAds;
			}
			else if (string.Equals(type, IapType.SpecialOffer.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                iap.type = IapType.SpecialOffer;
            }

			// best_value is optional: the existence check comes first because reading the value of
			// a missing node would throw, and an absent attribute means false.
			string xPath = string.Format("/iap[{0}]/@best_value", i + 1);
			iap.bestValue = elementXPathedVersion(xPath) != null ? boolXPathedVersion(xPath) : false;

			xPath = string.Format("/iap[{0}]/@fan_fav", i + 1);
			iap.fanFav = elementXPathedVersion(xPath) != null ? boolXPathedVersion(xPath) : false;

			iaps.Add(iap);
		}
		// Runs after the loop, by which point iaps holds every configured entry.
		ELSingleton<IapManager>.Instance.InitializePurchasing();

		ELSingleton<FyberManager>.Instance.interstitial.configTapInstall = intXPathed("/live_application/fyber/@interstitial_tap_install");
		ELSingleton<FyberManager>.Instance.interstitial.configTapLoad = intXPathed("/live_application/fyber/@interstitial_tap_load");
		ELSingleton<FyberManager>.Instance.interstitial.configTapFrequencyUI = intXPathed("/live_application/fyber/@interstitial_tap_frequency_ui");
		ELSingleton<FyberManager>.Instance.interstitial.configTapFrequencyNextLevel = intXPathed("/live_application/fyber/@interstitial_tap_frequency_next_level");
		// The live counters start from the configured frequencies just read; the config fields
		// keep the configured values separately.
		ELSingleton<FyberManager>.Instance.interstitial.tapFrequencyUI = ELSingleton<FyberManager>.Instance.interstitial.configTapFrequencyUI;
		ELSingleton<FyberManager>.Instance.interstitial.tapFrequencyNextLevel = ELSingleton<FyberManager>.Instance.interstitial.configTapFrequencyNextLevel;

		ELSingleton<FyberManager>.Instance.rewardedVideo.configIsAvailable = boolXPathed("/live_application/fyber/@rewarded_video_available");
		ELSingleton<FyberManager>.Instance.rewardedVideo.configTriggerCoins = intXPathed("/live_application/fyber/@rewarded_video_trigger_coins");
		ELSingleton<FyberManager>.Instance.rewardedVideo.configTriggerHints = intXPathed("/live_application/fyber/@rewarded_video_trigger_hints");
		ELSingleton<FyberManager>.Instance.rewardedVideo.configShowMax = intXPathed("/live_application/fyber/@rewarded_video_show_max");
		ELSingleton<FyberManager>.Instance.rewardedVideo.configRewardCoins = intXPathed("/live_application/fyber/@rewarded_video_reward_coins");

        count = elementCount("/live_application/level");
        for (int i = 0; i < count; i++)
        {
            LevelConfig level = new LevelConfig();
			level.price = intXPathed(string.Format("/live_application/level[{0}]/@price", i + 1));
			level.file = stringXPathed(string.Format("/live_application/level[{0}]/@file", i + 1));

			string xPath = string.Format("/live_application/level[{0}]/@visible", i + 1);
			// An absent visible attribute means true, the opposite default from best_value; absent
			// whats_new and whats_new_coins mean 0.
			level.visible = elementXPathed(xPath) != null ? boolXPathed(xPath) : true;

			xPath = string.Format("/live_application/level[{0}]/@whats_new", i + 1);
			level.whatsNewTextIndex = elementXPathed(xPath) != null ? intXPathed(xPath) : 0;

            xPath = string.Format("/live_application/level[{0}]/@whats_new_coins", i + 1);
            level.whatsNewCoins = elementXPathed(xPath) != null ? intXPathed(xPath) : 0;

			levelConfigs.Add(level);
        }

		urlSettings.lantaria = stringXPathed("/live_application/fg/@url");
		urlSettings.contact = stringXPathed("/live_application/contact/@url");

        fbLikeSettings.fbNativeLike = stringXPathed("/live_application/fb_like/@native_url");
        fbLikeSettings.fbLike = stringXPathed("/live_application/fb_like/@url");
        fbLikeSettings.prize = intXPathed("/live_application/fb_like/@prize");

        count = elementCount("/live_application/wishing_well");
        for (int i = 0; i < count; i++)
        {
            WishingWellConfig well = new WishingWellConfig();
            well.points = intXPathed(string.Format("/live_application/wishing_well[{0}]/@points", i + 1));
            well.coins = intXPathed(string.Format("/live_application/wishing_well[{0}]/@coins", i + 1));
            well.reward = intXPathed(string.Format("/live_application/wishing_well[{0}]/@reward", i + 1));
            wishingWellConfigs.Add(well);
        }
        // Runs after wishingWellConfigs is filled, and Load in ApplicationSettings calls it again
        // once the saved well state is restored.
        ELSingleton<WishingWellManager>.Instance.Check();

        localPushSettings.delayHours = intXPathed("/live_application/local_push/@delay");
        localPushSettings.count = intXPathed("/live_application/local_push/@count");

        whatsNewConfig.coins = intXPathed("/live_application/whats_new_reward/@coins");
        // items and the later lists are replaced with new lists here, while iaps, levelConfigs and
        // wishingWellConfigs are only appended to.
        whatsNewConfig.items = new List<WhatsNewItem>();
        count = elementCount("/live_application/whats_new_item");
        for (int i = 0; i < count; i++)
        {
            WhatsNewItem whatsNewItem = new WhatsNewItem();
            whatsNewItem.textId = intXPathed(string.Format("/live_application/whats_new_item[{0}]/@text_id", i + 1));
            whatsNewConfig.items.Add(whatsNewItem);
        }

        dailyRewardSettings.tiers = new List<DailyRewardTier>();
        // The delay attribute is multiplied by 60, so delay="5" is stored as 300.
        dailyRewardSettings.delay = intXPathed("/live_application/daily_reward/@delay") * 60;
        count = elementCount("/live_application/daily_reward/tier");
        for (int i = 0; i < count; i++)
        {
            DailyRewardTier tier = new DailyRewardTier();
            tier.chanse = intXPathed(string.Format("/live_application/daily_reward/tier[{0}]/@chanse", i + 1));
            tier.prizes = new List<DailyRewardPrize>();
            // Each tier's coins children are counted separately: for the second tier this counts
            // tier[2]/coins, then reads tier[2]/coins[1]/@amount onward, giving one prize per
            // coins element.
            int coinPrizeCount = elementCount(string.Format("/live_application/daily_reward/tier[{0}]/coins", i + 1));
            for (int j = 0; j < coinPrizeCount; j++)
            {
                DailyRewardPrize prize = new DailyRewardPrize();
                prize.coins = intXPathed(string.Format("/live_application/daily_reward/tier[{0}]/coins[{1}]/@amount", i + 1, j + 1));
                tier.prizes.Add(prize);
            }
            dailyRewardSettings.tiers.Add(tier);
        }

        // The harvest timer is in seconds; one coins entry a world, in world order.
        ranchCoinsSettings.timer = intXPathed("/live_application/ranch_coins/@timer");
        ranchCoinsSettings.world = new List<RanchCoinsWorld>();
        count = elementCount("/live_application/ranch_coins/world");
        for (int i = 0; i < count; i++)
        {
            RanchCoinsWorld world = new RanchCoinsWorld();
            world.coins = intXPathed(string.Format("/live_application/ranch_coins/world[{0}]/@coins", i + 1));
            ranchCoinsSettings.world.Add(world);
        }

        removeAdsConfig.world = intXPathed("/live_application/remove_ads/@world");
        removeAdsConfig.pack = intXPathed("/live_application/remove_ads/@pack");
        removeAdsConfig.level = intXPathed("/live_application/remove_ads/@level");

        forceUpgradeConfig.version = stringXPathed("/live_application/force_upgrade/@version");

        shopPromptConfig.world = intXPathed("/live_application/shop_prompt/@world");
        shopPromptConfig.pack = intXPathed("/live_application/shop_prompt/@pack");
        shopPromptConfig.level = intXPathed("/live_application/shop_prompt/@level");
        shopPromptConfig.time = floatXPathed("/live_application/shop_prompt/@time");

        string inviteXPath = "/live_application/fb_invite/@coins";
        // Every fb_invite attribute is optional: missing integers become 0 and missing strings
        // null, so users of the string fields must allow null.
        facebookInviteConfig.coins = elementXPathed(inviteXPath) != null ? intXPathed(inviteXPath) : 0;
        inviteXPath = "/live_application/fb_invite/@friends_count";
        facebookInviteConfig.friends = elementXPathed(inviteXPath) != null ? intXPathed(inviteXPath) : 0;
        inviteXPath = "/live_application/fb_invite/@app_invite_url";
        facebookInviteConfig.invite_url = elementXPathed(inviteXPath) != null ? stringXPathed(inviteXPath) : null;
        inviteXPath = "/live_application/fb_invite/@share_url";
        facebookInviteConfig.share_url = elementXPathed(inviteXPath) != null ? stringXPathed(inviteXPath) : null;
        inviteXPath = "/live_application/fb_invite/@img_url";
        facebookInviteConfig.img_url = elementXPathed(inviteXPath) != null ? stringXPathed(inviteXPath) : null;
        inviteXPath = "/live_application/fb_invite/@title";
        facebookInviteConfig.title = elementXPathed(inviteXPath) != null ? stringXPathed(inviteXPath) : null;
        inviteXPath = "/live_application/fb_invite/@desc";
        facebookInviteConfig.description = elementXPathed(inviteXPath) != null ? stringXPathed(inviteXPath) : null;

        specialOfferConfig.session = intXPathed("/live_application/special_offer/@session");
        // Both timers are multiplied by 60: timer_on="2" gives 120.
        specialOfferConfig.timerOn = intXPathed("/live_application/special_offer/@timer_on") * 60;
        specialOfferConfig.timerOff = intXPathed("/live_application/special_offer/@timer_off") * 60;
	}

	/// <summary>
	/// Linear scan returning the first entry whose iap equals id under ordinal, case-sensitive
	/// comparison, or null when none does; duplicates after the first are never returned.
	/// </summary>
	public Iap getIapData(string id)
	{
		foreach (Iap iap in iaps)
		{
			if (iap.iap == id)
				return iap;
		}

		return null;
	}

	public string getPathVersion(string xPath)
	{
		return (ELSingleton<ApplicationSettings>.Instance.gameVersion == GameVersion.FreeWithAds ? "/live_application/game_version_android_free" : "/live_application/game_version_android_paid") + xPath;
	}

	public int elementCountVersion(string xPath)
	{
		xPath = getPathVersion(xPath);
		// Counts matching nodes under the version subtree; 0 when none exist, without throwing.
		return config.SelectNodes(xPath).Count;
	}

	public int intXPathedVersion(string xPath)
	{
		xPath = getPathVersion(xPath);
		// Requires the node to exist; Convert.ToInt32 parses the text with the current culture and
		// throws FormatException on non-numeric text such as "12a".
		return Convert.ToInt32(config.SelectSingleNode(xPath).Value);
	}

	public long int64XPathedVersion(string xPath)
	{
		xPath = getPathVersion(xPath);
		return Convert.ToInt64(config.SelectSingleNode(xPath).Value);
	}

	public float floatXPathedVersion(string xPath)
	{
		xPath = getPathVersion(xPath);
		// Convert.ToSingle uses the current culture, so "1.5" parses differently where the comma
		// is the decimal separator.
		return Convert.ToSingle(config.SelectSingleNode(xPath).Value);
	}

	public bool boolXPathedVersion(string xPath)
	{
		xPath = getPathVersion(xPath);
		// Only the text true in any letter case yields true; "1" or "yes" yield false, while a
		// missing node throws.
		return string.Equals(config.SelectSingleNode(xPath).Value, "true", StringComparison.OrdinalIgnoreCase);
	}

	public string stringXPathedVersion(string xPath)
	{
		xPath = getPathVersion(xPath);
		return config.SelectSingleNode(xPath).Value;
	}

	/// <summary>
	/// Returns null for a missing node, which LoadSettingsCompleted uses to test optional
	/// attributes before reading them.
	/// </summary>
	public XmlNode elementXPathedVersion(string xPath)
	{
		xPath = getPathVersion(xPath);
		return config.SelectSingleNode(xPath);
    }

	#region //////////////////Structs
	/// <summary>
	/// These are value types: reading one into a local copies it, so changes to that copy do not
	/// reach the settings, while assigning through the field itself does.
	/// </summary>
	public struct CoinReward
	{
		public int initial;
		public int bonusLetterSilver;
		public int bonusLetterGold;
		public int specialLetter;
		public int completePack;
	}

	public struct Hint
	{
		public int cost;
	}

	public struct Tutorial
	{
		public int hintShufflePopupFailed;
	}

	public struct UrlSettings
	{
		public string lantaria;
		public string contact;
	}

	/// <summary>
	/// One per level element in document order, so levelConfigs[0] comes from level[1].
	/// </summary>
	public struct LevelConfig
	{
		public string file;
		public int price;
		public bool visible;
		public int whatsNewTextIndex;
        public int whatsNewCoins;
	}

	public struct WishingWellConfig
    {
        public int points;
        public int coins;
        public int reward;
    }

    public struct FBLikeSettings
    {
        public string fbNativeLike;
        public string fbLike;
        public int prize;
    }

    public struct LocalPushSettings
    {
        public int delayHours;
        public int count;
    }

    public struct WhatsNewConfig
    {
        public int coins;
        public List<WhatsNewItem> items;
    }

    public struct WhatsNewItem
    {
        public int textId;
    }

    public struct DailyRewardSettings
    {
        public List<DailyRewardTier> tiers;
        public int delay;
    }

    public struct DailyRewardTier
    {
        public List<DailyRewardPrize> prizes;
        public int chanse;
    }

    public struct DailyRewardPrize
    {
        public int coins;
    }

    public struct RanchCoinsSettings
	{
		public int timer;
		public List<RanchCoinsWorld> world;
	}

	public struct RanchCoinsWorld
	{
		public int coins;
	}

    public struct RemoveAdsConfig
    {
        public int world;
        public int pack;
        public int level;
    }

    public struct ForceUpgradeConfig
    {
        public string version;
    }

	public struct ShopPromptConfig
	{
		public int world;
		public int pack;
		public int level;
		public float time;
    }

    /// <summary>
    /// friends holds friends_count and invite_url holds app_invite_url; the string fields may be
    /// null.
    /// </summary>
    public struct FacebookInviteConfig
    {
		public int friends;
		public int coins;
		public string share_url;
		public string invite_url;
		public string img_url;
		public string title;
		public string description;
	}

	public struct SpecialOfferConfig
	{
		public int session;
        public int timerOn;
        public int timerOff;
    }
    #endregion
}
