/*
 * Builds every popup under the canvas using one pattern. PopUp<T> adds the controller, registers
 * it with Player.Backdrop, gives it a Hide clip and a Body child. The caller then fills Body with
 * labels, pictures and buttons wired to the controller's own methods. Close buttons all come from
 * Exit, toggles come from Toggle (built on the shared Checkbox helper), and the daily reward doors
 * come from Door. Templates such as the store item and the what's-new item are prefabs stored on
 * their popup.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Every popup of scene 1, each with the children, fields and buttons its code uses.
/// </summary>
public static partial class Scenes
{
	public static void BuildPopUps(Transform canvas)
	{
		// b is reused as the out variable for every popup below; each PopUp call overwrites it
		// with that popup's Body.
		SettingsPopUp settings = PopUp<SettingsPopUp>(canvas, "Settings", out Transform b);
		settings.versionText = Kit.Label(b, "Version");
		// Music and sound are checkboxes with a click listener, and each is labelled with its off
		// wording.
		settings.musicButton = Toggle(b, "MusicButton", settings.MusicButton, "Music off");
		settings.sfxButton = Toggle(b, "SoundButton", settings.SoundButton, "Sound off");
		// The settings buttons are gathered into one array. The like button below is not part of
		// it, because it carries its own prize picture and text.
		settings.buttons = new[] {
			Kit.Button(b, "HowToPlayButton", settings.HowToPlayButton, "How to play").gameObject,
			Kit.Button(b, "LanguageButton", settings.LanguageButton, "Language").gameObject,
			Kit.Button(b, "RestoreButton", settings.RestoreIAPButton, "Restore purchases").gameObject,
			Kit.Button(b, "MoreGamesButton", settings.FreshGamesButton, "More games").gameObject,
			Kit.Button(b, "ContactButton", settings.ContactButton, "Contact us").gameObject,
		};
		Transform like = Kit.Button(b, "LikeButton", settings.LikeButton, "Like us").transform;
		settings.prizeLike = Kit.Picture(like, "Prize", "prize").gameObject;
		settings.prizeText = Kit.Label(settings.prizeLike.transform, "Coins");
		settings.buildInfo = Kit.Label(b, "BuildInfo");
		Exit(b, settings.ExitButton);

		HowToPlayPopUp howTo = PopUp<HowToPlayPopUp>(canvas, "HowToPlay", out b);
		Kit.Label(b, "Rules", "Swipe across the letters to spell the hidden words. Every word fills its row on the board.");
		Kit.Button(b, "BackButton", howTo.BackButton, "Back");

		GeneralStorePopUp store = PopUp<GeneralStorePopUp>(canvas, "Store", out b);
		// The store builds its scroll list directly on Body, with the same size and the same
		// Viewport and Content children as the menus' ListWindow, but without a Center node.
		ScrollRect scroll = Kit.Add<ScrollRect>(b, "WindowInside");
		scroll.GetComponent<RectTransform>().sizeDelta = new Vector2(900, 1200);
		Kit.Node(Kit.Node(scroll.transform, "Viewport").transform, "Content");
		store.restore = Kit.Button(b, "RestoreButton", store.RestoreButton, "Restore").gameObject;
		Exit(b, store.ExitButton);
		IapItem iap = Kit.Prefab<IapItem>("StoreItem");
		Kit.Anim(iap.gameObject).Hides("Init");
		Kit.Picture(iap.transform, "Icon");
		Kit.Label(iap.transform, "Amount");
		// The Purchase button gets no callback from this code.
		Kit.Button(iap.transform, "Purchase", null, "Buy");
		iap.bestPrice = Kit.Picture(iap.transform, "BestValue", "best_value").gameObject;
		iap.fanFav = Kit.Picture(iap.transform, "FanFavourite", "fan_favourite").gameObject;
		store.iapItemPrefab = iap;

		IapPopUp iapMessage = PopUp<IapPopUp>(canvas, "StoreMessage", out b);
		iapMessage.restoreText = Kit.Label(b, "Message").gameObject;
		Exit(b, iapMessage.ExitButton);

		RateUsPopUp rate = PopUp<RateUsPopUp>(canvas, "RateUs", out b);
		rate.rateText = Kit.Label(b, "Message");
		rate.rateButton = Kit.Button(b, "RateButton", rate.RateButton, "Rate").gameObject;
		// Both rate buttons call the same RateButton method. The second differs only by the Coins
		// label created under it.
		rate.rateButtonCoins = Kit.Button(b, "RateCoinsButton", rate.RateButton, "Rate").gameObject;
		rate.coinsText = Kit.Label(rate.rateButtonCoins.transform, "Coins");
		Exit(b, rate.ExitButton);

		RemoveAdsPopUp removeAds = PopUp<RemoveAdsPopUp>(canvas, "RemoveAds", out b);
		removeAds.text = Kit.Label(b, "Message", "Remove all ads for good?");
		Kit.Button(b, "YesButton", removeAds.YesButton, "Yes");
		Exit(b, removeAds.ExitButton);

		ThanksPopUp thanks = PopUp<ThanksPopUp>(canvas, "Thanks", out b);
		thanks.likeText = Kit.Label(b, "Message", "Thank you!").gameObject;
		Exit(b, thanks.ExitButton);

		DailyReward(canvas);

		EndOfGamePopUp end = PopUp<EndOfGamePopUp>(canvas, "EndOfGame", out b);
		end.messageText = Kit.Label(b, "Message").gameObject;
		Exit(b, end.ExitButton);

		FacebookInvitePopUp invite = PopUp<FacebookInvitePopUp>(canvas, "FacebookInvite", out b);
		invite.textTitle = Kit.Label(b, "Title");
		invite.textLeft = Kit.Label(b, "Left");
		invite.textRight = Kit.Label(b, "Right");
		Kit.Button(b, "InviteButton", invite.InviteButton, "Invite");
		Exit(b, invite.ExitButton);

		LevelSuccess(canvas);

		// The pack and ranch-world success popups build the same Title, Icon and Message children.
		// Only the ranch one adds a Prize label and stores its next button.
		PackSuccessPopUp pack = PopUp<PackSuccessPopUp>(canvas, "PackSuccess", out b);
		pack.title = Kit.Picture(b, "Title").gameObject;
		pack.icon = Kit.Picture(b, "Icon").gameObject;
		pack.packText = Kit.Label(b, "Message").gameObject;
		pack.titles = Sprites("title_", 3);
		pack.showSound = Kit.Sound("pack_success");
		Kit.Button(b, "NextButton", pack.NextButton, "Next");

		RanchWorldSuccessPopUp ranch = PopUp<RanchWorldSuccessPopUp>(canvas, "RanchWorldSuccess", out b);
		ranch.title = Kit.Picture(b, "Title").gameObject;
		ranch.icon = Kit.Picture(b, "Icon").gameObject;
		ranch.packText = Kit.Label(b, "Message").gameObject;
		ranch.priseText = Kit.Label(b, "Prize");
		ranch.showSound = Kit.Sound("ranch_success");
		ranch.nextButton = Kit.Button(b, "NextButton", ranch.NextButton, "Collect").gameObject;

		SpecialOfferPopUp offer = PopUp<SpecialOfferPopUp>(canvas, "SpecialOffer", out b);
		offer.messageText = Kit.Label(b, "Message");
		offer.timeText = Kit.Label(b, "Time");
		offer.itemCoinsText = Kit.Label(b, "Coins");
		offer.itemPriceText = Kit.Label(b, "OldPrice");
		// The buy button is a CommonButtonText that starts with the text Buy.
		offer.buyBytton = Kit.Button<CommonButtonText>(b, "BuyButton", offer.BuyButton, "Buy");
		Exit(b, offer.ExitButton);

		TutorialHintShufflePopUp hint = PopUp<TutorialHintShufflePopUp>(canvas, "TutorialHintShuffle", out b);
		hint.hintShuffleText = Kit.Label(b, "Message").gameObject;
		hint.hintText = Kit.Label(b, "HintCost").gameObject;
		Kit.Button(b, "GotItButton", hint.GotItButton, "Got it");

		UpgradePopUp upgrade = PopUp<UpgradePopUp>(canvas, "Upgrade", out b);
		upgrade.text = Kit.Label(b, "Message");
		// The Upgrade button calls the popup's GotItButton method.
		Kit.Button(b, "UpgradeButton", upgrade.GotItButton, "Upgrade");

		WhatsNewPopUp news = PopUp<WhatsNewPopUp>(canvas, "WhatsNew", out b);
		news.itemsPod = Kit.Node(b, "Items");
		news.getButton = Kit.Button(b, "GetButton", news.GetButton, "Get").gameObject;
		news.coinsText = Kit.Label(news.getButton.transform, "Coins");
		// Exit returns the close button's object. The what's-new popup keeps it in exitButton,
		// while the other popups ignore the return value.
		news.exitButton = Exit(b, news.ExitButton);
		WhatsNewPopUpItem item = Kit.Prefab<WhatsNewPopUpItem>("WhatsNewItem");
		item.text = Kit.Label(item.transform, "Text");
		news.itemPrefab = item;

		WishingWellPopUp well = PopUp<WishingWellPopUp>(canvas, "WishingWell", out b);
		well.messageText = Kit.Label(b, "Message");
		well.barFill = Kit.Picture(b, "BarFill", "well_bar");
		well.pointsText = Kit.Label(b, "Points");
		well.acceptButton = Kit.Button(b, "AcceptButton", well.AcceptButton, "Claim");
		Exit(b, well.ExitButton);

		WorldSuccessPopUp world = PopUp<WorldSuccessPopUp>(canvas, "WorldSuccess", out b);
		world.icon = Kit.Picture(b, "Icon").gameObject;
		world.messageText = Kit.Label(b, "Message").gameObject;
		world.worldText = Kit.Label(b, "World").gameObject;
		// The world success popup keeps two sounds, at indexes 0 and 1.
		world.showSound = new[] { Kit.Sound("world_success_0"), Kit.Sound("world_success_1") };
		Kit.Button(b, "RanchButton", world.RanchButton, "To the ranch");
	}

	static void DailyReward(Transform canvas)
	{
		DailyRewardPopUp daily = PopUp<DailyRewardPopUp>(canvas, "DailyReward", out Transform b);
		// The three doors share one Doors node that has its own Animator. Each Door call fills
		// five of the popup's fields through out parameters and returns that door's own Animator.
		daily.doors = Kit.Anim(Kit.Node(b, "Doors"));
		Transform doors = daily.doors.transform;
		daily.doorA = Door(doors, "DoorA", daily.DoorAButton, out daily.doorImageA, out daily.valueA, out daily.sparkleA, out daily.flashA);
		daily.doorB = Door(doors, "DoorB", daily.DoorBButton, out daily.doorImageB, out daily.valueB, out daily.sparkleB, out daily.flashB);
		daily.doorC = Door(doors, "DoorC", daily.DoorCButton, out daily.doorImageC, out daily.valueC, out daily.sparkleC, out daily.flashC);
		// Door A gets the bronze sprite, B the silver and C the gold. These are stored separately
		// from the door images, which Door creates without a sprite key.
		daily.doorSpriteA = Kit.Sprite("door_bronze");
		daily.doorSpriteB = Kit.Sprite("door_silver");
		daily.doorSpriteC = Kit.Sprite("door_gold");
		daily.messageA = Kit.Anim(Kit.Node(b, "MessageA"));
		daily.messageTextA = Kit.Label(daily.messageA.transform, "Text");
		daily.messageB = Kit.Anim(Kit.Node(b, "MessageB"));
		daily.messageTextB = Kit.Label(daily.messageB.transform, "Text");
		// This uses the same "shuffle" sound key as the game window's shuffle button.
		daily.shufleAudio = Kit.Sound("shuffle");
		daily.tadaAudio = Kit.Sound("tada");
		Exit(b, daily.ExitButton);
	}

	// a door: tapped through a CommonClick, opened and closed by its Animator
	static Animator Door(Transform doors, string name, UnityAction onClick, out Image image, out Text value, out ParticleSystem sparkle, out ParticleSystem flash)
	{
		image = Kit.Picture(doors, name);
		// The door is made tappable by a CommonClick on its picture, and its listener is added
		// here.
		image.gameObject.AddComponent<CommonClick>().OnClick.AddListener(onClick);
		value = Kit.Label(image.transform, "Value");
		sparkle = Kit.Add<ParticleSystem>(image.transform, "Sparkle");
		flash = Kit.Add<ParticleSystem>(image.transform, "Flash");
		// The Animator goes on the door image itself rather than on a separate node.
		return Kit.Anim(image.gameObject);
	}

	static void LevelSuccess(Transform canvas)
	{
		LevelSuccessPopUp level = PopUp<LevelSuccessPopUp>(canvas, "LevelSuccess", out Transform b);
		// The level success rays hold two pictures; the ranch's RayPod holds four.
		RayPod rays = Kit.Add<RayPod>(b, "Rays");
		rays.ray = new[] { Kit.Picture(rays.transform, "Ray0", "ray").gameObject, Kit.Picture(rays.transform, "Ray1", "ray").gameObject };
		level.title = Kit.Picture(b, "Title").gameObject;
		level.titles = Sprites("title_", 3);
		level.icon = Kit.Picture(b, "ReplayIcon", "replay_icon").gameObject;
		level.levelText = Kit.Label(b, "Message").gameObject;
		// There are two marks, both 400 units down: index 0 at the centre and index 1 200 units to
		// the right. The order of the two position assignments makes no difference.
		level.marks = new[] { Kit.Node(b, "MarkCenter"), Kit.Node(b, "MarkRight") };
		level.marks[1].transform.localPosition = new Vector3(200, -400, 0);
		level.marks[0].transform.localPosition = new Vector3(0, -400, 0);
		level.nextButtonParent = Kit.Node(b, "Next");
		// The next button sits under its own Next node. It gets an extra Image, and
		// level.nextButtons holds the next_normal and next_special sprites for it.
		level.nextButton = Kit.Button(level.nextButtonParent.transform, "NextButton", level.NextButton, "Next").gameObject;
		level.nextButton.AddComponent<Image>();
		level.nextButtons = new[] { Kit.Sprite("next_normal"), Kit.Sprite("next_special") };
		level.replayButton = Kit.Button(b, "ReplayButton", level.ReplayButton, "Replay").gameObject;
		level.videoButton = Kit.Button(b, "VideoButton", level.VideoButton, "Watch a video").gameObject;
		level.videoButtonText = Kit.Label(level.videoButton.transform, "Coins");
		level.rateItButton = Kit.Button(b, "RateButton", level.RateButton, "Rate us").gameObject;
		// As in the rate popup, there are two rate buttons with the same callback, and only the
		// second has a Coins label.
		level.rateItButtonCoin = Kit.Button(b, "RateCoinsButton", level.RateButton, "Rate us").gameObject;
		level.rateItButtonCoinText = Kit.Label(level.rateItButtonCoin.transform, "Coins");
		level.showSound = Kit.Sound("level_success");
	}

	/// <summary>
	/// A Checkbox from the shared helper, plus a click listener and a Text child named Text that
	/// shows the given label.
	/// </summary>
	static CommonCheckbox Toggle(Transform parent, string name, UnityAction onClick, string label)
	{
		CommonCheckbox box = Checkbox(parent, name);
		box.OnClick.AddListener(onClick);
		Kit.Label(box.transform, "Text", label);
		return box;
	}

	/// <summary>
	/// Every close button is named ExitButton and labelled Close. Host.Tap("ExitButton") therefore
	/// picks the first hittable one in depth-first order.
	/// </summary>
	static GameObject Exit(Transform body, UnityAction onClick)
	{
		return Kit.Button(body, "ExitButton", onClick, "Close").gameObject;
	}

	// the popup object, a backdrop over what is drawn before it, whose Hide clip ends in HideEnded, and its Body, which holds everything shown
	static T PopUp<T>(Transform canvas, string name, out Transform body) where T : Component
	{
		T popUp = Kit.Add<T>(canvas, name);
		// The backdrop is registered right after the object is created, before any of its children
		// exist.
		Player.Backdrop(popUp.gameObject);
		// Only a Hide clip is given; it lasts 0.3 s and ends in HideEnded.
		Kit.Anim(popUp.gameObject).Clip("Hide", 0.3f, "HideEnded");
		body = Kit.Node(popUp.transform, "Body").transform;
		return popUp;
	}
}
