/*
 * Builds the menu windows under the canvas. Each helper adds the window's controller, creates
 * named child objects and buttons, and wires their callbacks to the controller's own methods. The
 * world, pack and level windows share one layout: a Center node with a title and a
 * WindowInside/Viewport/Content scroll list, Back and Ranch buttons, and a Progress bar. Each of
 * the three also gets a row template stored on the window.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menu windows of scene 1: main menu, world, pack and level lists, transition and debug.
/// </summary>
public static partial class Scenes
{
	/// <summary>
	/// Windows are created in this order as children of the canvas, and Host's depth-first walk
	/// lists them in the same order.
	/// </summary>
	public static void BuildMenus(Transform canvas)
	{
		MainMenu(canvas);
		WorldMenu(canvas);
		PackMenu(canvas);
		LevelMenu(canvas);

		TransitionWindow transition = Kit.Add<TransitionWindow>(canvas, "Transition");
		// The Animator goes on the Curtain picture under the transition window.
		Kit.Anim(Kit.Picture(transition.transform, "Curtain", "transition").gameObject);

		DebugWindow debug = Kit.Add<DebugWindow>(canvas, "DebugWindow");
		debug.fyberText = Kit.Label(debug.transform, "FyberText");
		debug.logText = Kit.Label(debug.transform, "LogText");
		debug.maxLines = 20;
	}

	static void MainMenu(Transform canvas)
	{
		MainMenuController menu = Kit.Add<MainMenuController>(canvas, "MainMenu");
		Transform t = menu.transform;
		menu.music = Kit.Sound("music_menu");
		// The main menu uses the shared coin template directly; the game window's coins copy its
		// timing instead.
		menu.coinPrefab = CoinPrefab;
		menu.propeler = Kit.Picture(t, "Propeller", "propeller").gameObject;
		menu.progress = ProgressBar(t);
		Kit.Button(t, "PlayButton", menu.PlayButton, "Play");
		Kit.Button(t, "SettingsButton", menu.SettingsButton);
		// The ranch button is kept only as a local variable so that it can join tutorialButtons at
		// the end. The rate, like, remove-ads and invite buttons are also stored on fields of
		// their own.
		GameObject ranch = Kit.Button(t, "RanchButton", menu.RanchButton, "Ranch").gameObject;
		menu.scoreButton = Kit.Button<CommonButtonText>(t, "CoinsButton", menu.ScoreButton, "0");
		menu.rateButton = Kit.Button(t, "RateButton", menu.RateUsButton, "Rate us").gameObject;
		// Each prize picture is a child of its button, and its Coins label is a child of the
		// picture.
		menu.ratePrize = Kit.Picture(menu.rateButton.transform, "RatePrize", "prize").gameObject;
		menu.ratePrizeText = Kit.Label(menu.ratePrize.transform, "Coins");
		menu.likeButton = Kit.Button(t, "LikeButton", menu.LikeUsButton, "Like us").gameObject;
		menu.likePrize = Kit.Picture(menu.likeButton.transform, "LikePrize", "prize").gameObject;
		menu.likePrizeText = Kit.Label(menu.likePrize.transform, "Coins");
		menu.removeAdsButton = Kit.Button(t, "RemoveAdsButton", menu.RemoveAdsButton, "Remove ads").gameObject;
		menu.facebookInviteButton = Kit.Button(t, "InviteButton", menu.FacebookInviteButton, "Invite friends").gameObject;
		menu.coins = Kit.Node(t, "Coins");
		menu.tutorialButtons = new[] { ranch, menu.rateButton, menu.likeButton, menu.removeAdsButton, menu.facebookInviteButton };
	}

	static void WorldMenu(Transform canvas)
	{
		WorldWindow window = Kit.Add<WorldWindow>(canvas, "WorldWindow");
		// ListWindow returns Center, so the title lookup searches Center's direct children for the
		// name TitleText.
		window.titleText = ListWindow(window.transform).Find("TitleText").GetComponent<Text>();
		// The out parameters let a single call store both buttons on the window's fields.
		WindowButtons(window.transform, window.BackButton, window.RanchButton, out window.backButton, out window.ranchButton);
		window.progress = ProgressBar(window.transform);
		window.tutorialHand = Kit.Anim(Kit.Picture(window.transform, "TutorialHand", "hand").gameObject).gameObject;
		window.tutorialSound = Kit.Sound("tutorial");

		WorldItem item = Kit.Prefab<WorldItem>("WorldItem");
		// The world row template gets a button animator. Its Icon, Name and Completed children are
		// created here without being stored on any field.
		Kit.ButtonAnim(item.gameObject);
		item.commingSoon = Kit.Sprite("world_coming_soon");
		Kit.Picture(item.transform, "Icon");
		Kit.Label(item.transform, "Name");
		Kit.Anim(Kit.Picture(item.transform, "Completed", "completed").gameObject);
		item.sparkles = Kit.Add<ParticleSystem>(item.transform, "Sparkles");
		window.worldListPrefab = item;
	}

	static void PackMenu(Transform canvas)
	{
		PackWindow window = Kit.Add<PackWindow>(canvas, "PackWindow");
		Transform center = ListWindow(window.transform);
		Checkbox(center, "Completed");
		Kit.Picture(center, "WorldIcon");
		WindowButtons(window.transform, window.BackButton, window.RanchButton, out window.backButton, out window.ranchButton);
		window.progress = ProgressBar(window.transform);

		// Row hands the checkbox and play button animators back through out parameters, because
		// the generic Row has no access to the fields of PackItem or LevelItem.
		PackItem item = Row<PackItem>("PackItem", out Animator checkbox, out Animator playButton);
		item.checkbox = checkbox;
		item.playButton = playButton;
		window.levelListPrefab = item;
	}

	static void LevelMenu(Transform canvas)
	{
		LevelWindow window = Kit.Add<LevelWindow>(canvas, "LevelWindow");
		// Unlike the pack list, this Center gets no WorldIcon, and the title text is not stored.
		Checkbox(ListWindow(window.transform), "Completed");
		WindowButtons(window.transform, window.BackButton, window.RanchButton, out window.backButton, out window.ranchButton);
		window.progress = ProgressBar(window.transform);

		LevelItem item = Row<LevelItem>("LevelItem", out Animator checkbox, out Animator playButton);
		item.checkbox = checkbox;
		item.playButton = playButton;
		window.levelListPrefab = item;
	}

	// a list row template: T and a CommonButton, LevelName and LevelState texts, Lock, Checkbox and PlayButton
	static T Row<T>(string name, out Animator checkbox, out Animator playButton) where T : Component
	{
		// Every row gets a CommonButton on its root before the button animator is added.
		T item = Kit.Prefab<T>(name);
		item.gameObject.AddComponent<CommonButton>();
		Kit.ButtonAnim(item.gameObject);
		Kit.Label(item.transform, "LevelName");
		Kit.Label(item.transform, "LevelState");
		// Lock is a picture with a Text child reading Locked. The Checkbox below likewise carries
		// a Text child reading Done.
		Kit.Label(Kit.Picture(item.transform, "Lock", "lock").transform, "Text", "Locked");
		checkbox = Kit.Anim(Kit.Picture(item.transform, "Checkbox", "checkbox").gameObject);
		Kit.Label(checkbox.transform, "Text", "Done");
		playButton = Kit.Anim(Kit.Picture(item.transform, "PlayButton", "play").gameObject);
		return item;
	}

	// Center (Animator) holding the TitleText and the WindowInside/Viewport/Content scroll list
	static Transform ListWindow(Transform window)
	{
		// The Center node is created with an Animator.
		Transform center = Kit.Node(window, "Center", typeof(Animator)).transform;
		Kit.Label(center, "TitleText");
		ScrollRect scroll = Kit.Add<ScrollRect>(center, "WindowInside");
		// The scroll area is 900 by 1200 units, the same size the store popup uses for its own
		// list.
		scroll.GetComponent<RectTransform>().sizeDelta = new Vector2(900, 1200);
		Kit.Node(Kit.Node(scroll.transform, "Viewport").transform, "Content");
		return center;
	}

	static void WindowButtons(Transform window, UnityEngine.Events.UnityAction back, UnityEngine.Events.UnityAction ranch, out CommonButton backButton, out CommonButton ranchButton)
	{
		// Both buttons are named the same in every list window, so a lookup by name finds the
		// first hittable one in depth-first order.
		backButton = Kit.Button(window, "BackButton", back, "Back");
		ranchButton = Kit.Button(window, "RanchButton", ranch, "Ranch");
	}

	static CommonCheckbox Checkbox(Transform parent, string name)
	{
		// The checkbox shows the checkbox_off sprite normally and checkbox_on when selected. Its
		// animator is put straight into the Showed state.
		CommonCheckbox box = Kit.Node(parent, name, typeof(Image), typeof(CommonCheckbox)).GetComponent<CommonCheckbox>();
		box.imageNormal = Kit.Sprite("checkbox_off");
		box.imageSelected = Kit.Sprite("checkbox_on");
		Kit.ButtonAnim(box.gameObject).Play("Showed");
		return box;
	}

	/// <summary>A Progress bar with its Animator, icon, bar and text.</summary>
	public static Progress ProgressBar(Transform parent)
	{
		// The bar is added as a child named Progress of whatever parent is given. The main menu
		// and each list window get their own bar.
		Progress progress = Kit.Add<Progress>(parent, "Progress");
		Kit.Anim(progress.gameObject);
		progress.icon = Kit.Picture(progress.transform, "Icon", "progress_icon");
		progress.bar = Kit.Picture(progress.transform, "Bar", "progress_bar");
		progress.text = Kit.Label(progress.transform, "Text");
		return progress;
	}
}
