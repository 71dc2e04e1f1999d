/*
 * Builds the game window under the canvas from code. It creates each child object, stores it in
 * the fields of GameController, Board, Pot and their parts, and attaches animation clips whose
 * events call back into those components at fixed times. Templates for tiles, words, coins and
 * wishing-well words are made with Kit.Prefab and stored on the fields that create copies of them.
 * The popups are not built here: they are looked up by type, so BuildPopUps must have run first.
 * CoinPrefab, defined elsewhere in Scenes, supplies the shared coin timing.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// The game window: background, board, pot, praise text, wishing well, shop prompt and buttons, with
	/// the board word and tile, pot tile, coin, hint coin and wishing-well word templates. The clips
	/// call the board's, pot's and pieces' animation-event methods, which move play on.
	/// </summary>
	public static void BuildGame(Transform canvas)
	{
		// Everything created below is parented to g, so it all sits under the Game object.
		GameController game = Kit.Add<GameController>(canvas, "Game");
		Transform g = game.transform;

		game.background = Kit.Add<Background>(g, "Background");
		game.background.gameObject.AddComponent<Image>();
		game.background.images = new[] { Kit.Sprite("background_normal"), Kit.Sprite("background_special") };

		Board board = Kit.Add<Board>(g, "Board");
		Transform b = board.transform;
		// The board sits 300 units above the window's centre; the pot is placed 500 units below
		// it.
		b.localPosition = new Vector3(0, 300, 0);
		// The intro of a special level shows the buttons, hides the intro, then shows the words.
		Kit.Anim(board.gameObject).Clip("Show", 0.5f, "ShowEnded")
			.Clip("ShowIntro", 3.5f, Kit.At(0.5f, "ShowIntroEnded"), Kit.At(3f, "HideIntroEnded"), Kit.At(3.5f, "ShowItemsEnded"));
		board.intro = Kit.Picture(b, "Intro", "intro").gameObject;
		board.introText = Kit.Label(board.intro.transform, "IntroText").gameObject;
		board.levelText = Kit.Label(b, "LevelText").gameObject;
		board.resultTab = Kit.Picture(b, "ResultTab", "result_tab").gameObject;
		// A single node carries both a Text and a ResultText component; the ResultText is then
		// fetched back from it.
		board.resultText = Kit.Node(b, "ResultText", typeof(Text), typeof(ResultText)).GetComponent<ResultText>();
		Kit.Anim(board.resultText.gameObject);
		board.timer = Kit.Add<Timer>(b, "Timer");
		Kit.Anim(board.timer.gameObject);
		board.timer.bar = Kit.Picture(board.timer.transform, "Bar", "timer_bar");
		board.timer.text = Kit.Label(board.timer.transform, "Seconds");
		board.roundText = Kit.Label(b, "RoundText").gameObject;

		// The word template holds the tile template, which is assigned to it once the tile is
		// complete, so one BoardWord prefab carries both.
		board.wordPrefab = Kit.Prefab<BoardWord>("BoardWord");
		BoardTile tile = Kit.Prefab<BoardTile>("BoardTile");
		Kit.Anim(tile.gameObject);
		tile.background = Kit.Picture(tile.transform, "Background", "board_tile").gameObject;
		tile.letterPod = Kit.Picture(tile.transform, "LetterPod", "letter_pod").gameObject;
		tile.letter = Kit.Label(tile.transform, "Letter").gameObject;
		tile.bonusSilver = Kit.Picture(tile.transform, "BonusSilver", "bonus_silver").gameObject;
		tile.bonusGold = Kit.Picture(tile.transform, "BonusGold", "bonus_gold").gameObject;
		tile.special = Kit.Picture(tile.transform, "Special", "special").gameObject;
		tile.particle = Kit.Add<ParticleSystem>(tile.transform, "Particle");
		board.wordPrefab.tilePrefab = tile;

		Pot pot = Kit.Add<Pot>(g, "Pot");
		pot.transform.localPosition = new Vector3(0, -500, 0);
		// The Shuffle clip fires ShuffleTiles halfway through, at 0.3 s, and ShuffleEnded at its
		// end, at 0.6 s. ShowIntro lasts 4 s but ends in the same ShowEnded event as the 0.5 s
		// Show clip.
		Kit.Anim(pot.gameObject).Hides("Init", "Hide").Clip("Show", 0.5f, "ShowEnded").Clip("ShowIntro", 4f, "ShowEnded")
			.Clip("Shuffle", 0.6f, Kit.At(0.3f, "ShuffleTiles"), Kit.At(0.6f, "ShuffleEnded"));
		pot.wheel = Kit.Picture(pot.transform, "Wheel", "wheel").gameObject;
		pot.tilePrefab = Kit.Prefab<PotTile>("PotTile");
		Kit.Anim(pot.tilePrefab.gameObject);
		pot.tilePrefab.background = Kit.Picture(pot.tilePrefab.transform, "Background", "pot_tile").gameObject;
		pot.tilePrefab.letter = Kit.Label(pot.tilePrefab.transform, "Letter").gameObject;
		pot.tilePrefab.special = Kit.Picture(pot.tilePrefab.transform, "Special", "special").gameObject;
		// The board and pot are stored on the controller only after their templates and children
		// are complete.
		game.board = board;
		game.pot = pot;

		game.text = Kit.Add<GraphicText>(g, "GraphicText");
		Kit.Anim(game.text.gameObject).Clip("Show", 1.5f, "ShowEnded");
		// Each praise string becomes a child label whose object name drops the exclamation mark.
		// "Great!" gives an object named Great showing Great!, and the array keeps the order
		// Great, Awesome, Amazing.
		game.text.graphics = new[] { "Great!", "Awesome!", "Amazing!" }.Select(s => Kit.Label(game.text.transform, s.TrimEnd('!'), s).gameObject).ToArray();

		game.wishingWell = Kit.Add<WishingWell>(g, "WishingWell");
		Kit.Anim(game.wishingWell.gameObject).Hides("Init", "Hide");
		game.wishingWell.bar = Kit.Picture(game.wishingWell.transform, "Bar", "well_bar");
		game.wishingWell.full = Kit.Picture(game.wishingWell.transform, "Full", "well_full").gameObject;

		game.shopPrompt = Kit.Add<ShopPrompt>(g, "ShopPrompt");
		Kit.Anim(game.shopPrompt.gameObject).Clip("Hide", 0.4f, "HideEnded");
		game.shopPrompt.text = Kit.Label(game.shopPrompt.transform, "Text");

		// The hint and score buttons start with the text 0, and the special offer button with an
		// empty text. The menu and shuffle buttons have no text.
		game.buttonMenu = GameButton<CommonButton>(g, "MenuButton", game.ButtonMenu);
		game.buttonShuffle = GameButton<CommonButton>(g, "ShuffleButton", game.ButtonShuffle);
		game.buttonHint = GameButton<CommonButtonText>(g, "HintButton", game.ButtonHint, "0");
		game.buttonScore = GameButton<CommonButtonText>(g, "ScoreButton", game.ButtonScore, "0");
		game.buttonSpecialOffer = GameButton<CommonButtonText>(g, "SpecialOfferButton", game.ButtonSpecialOffer, "");

		game.coins = Kit.Node(g, "Coins");
		// Both coin templates come from GameCoin and differ only in name and sprite.
		game.coinSilverPrefab = GameCoin("CoinSilver");
		game.coinGoldPrefab = GameCoin("CoinGold");
		game.hintCoinPrefab = Kit.Prefab<HintCoin>("HintCoin");
		Kit.Anim(game.hintCoinPrefab.gameObject).Clip("Show", 1f, "ShowEnded");
		game.wishingWellWords = Kit.Node(g, "WishingWellWords");
		// The wishing-well word template is added under no parent here; its copies are meant for
		// the WishingWellWords node created just above.
		game.wishingWellWord = Kit.Prefab<WishingWellWord>("WishingWellWord");
		game.wishingWellWord.distanceTime = 0.8f;

		// FindObjectOfType returns null when no object of that type exists. Each of these fields
		// is therefore set only if the matching popup was built before this method runs.
		game.levelSuccessPopUp = Object.FindObjectOfType<LevelSuccessPopUp>();
		game.packSuccessPopUp = Object.FindObjectOfType<PackSuccessPopUp>();
		game.worldSuccessPopUp = Object.FindObjectOfType<WorldSuccessPopUp>();
		game.wishingWellPopUp = Object.FindObjectOfType<WishingWellPopUp>();
		game.tutorialHintShufflePopUp = Object.FindObjectOfType<TutorialHintShufflePopUp>();
		game.generalStorePopUp = Object.FindObjectOfType<GeneralStorePopUp>();
		game.removeAdsPopUp = Object.FindObjectOfType<RemoveAdsPopUp>();
		game.specialOfferPopUp = Object.FindObjectOfType<SpecialOfferPopUp>();

		// Sounds are loaded by key through Kit.Sound. The shuffle key is also used by the daily
		// reward popup.
		game.musicNormal = Kit.Sound("music_game");
		game.musicSpecial = Kit.Sound("music_special");
		game.shuffleButtonSound = Kit.Sound("shuffle");
		game.hintButtonSound = Kit.Sound("hint");
		game.noHintButtonSound = Kit.Sound("no_hint");
		game.wordCorrectSound = Kit.Sound("word_correct");
		game.wordIncorrectSound = Kit.Sound("word_incorrect");
		game.coinEarnSound = Kit.Sound("coin_earn");
		game.timerStartSound = Kit.Sound("timer_start");
		game.timerTickSound = Kit.Sound("timer_tick");
		game.specialLevelGood = Kit.Sound("special_good");
		game.specialLevelBad = Kit.Sound("special_bad");
	}

	/// <summary>A button that starts hidden: GameController shows each one by animation when its level allows it.</summary>
	static T GameButton<T>(Transform g, string name, UnityAction onClick, string label = null) where T : CommonButton
	{
		T button = Kit.Button<T>(g, name, onClick, label);
		// Playing Hided straight away puts the button in that state from the start. This relies on
		// Kit.Button having given the object an Animator.
		button.GetComponent<Animator>().Play("Hided");
		return button;
	}

	/// <summary>A flying coin template like the shared one, with its own look.</summary>
	static Coin GameCoin(string name)
	{
		Coin coin = Kit.Prefab<Coin>(name);
		// The sprite key is the lower-case object name: CoinSilver loads coinsilver and CoinGold
		// loads coingold.
		coin.gameObject.AddComponent<Image>().sprite = Kit.Sprite(name.ToLowerInvariant());
		coin.targetHit = Kit.Sound("coin_hit");
		// Timing and curve are copied from CoinPrefab, the same template the main menu and the
		// ranch use directly. Silver and gold coins therefore fly with the shared timing.
		coin.distanceTime = CoinPrefab.distanceTime;
		coin.distanceCurve = CoinPrefab.distanceCurve;
		return coin;
	}
}
