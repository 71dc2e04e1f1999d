/*
 * Runs the word-puzzle game screen as a frame-driven state machine. Update waits out a per-state
 * delay, then loads a level into the board and pot, shows it, checks each word the pot submits,
 * and at the end schedules success popups and the next load. Progress for the level being played
 * (indices, names, streaks, hints, coins, wishing-well points, timer) lives in one GameLevel value
 * that LoadLevel fills and ResetLevel clears. Popups and other scripts call the public methods
 * back, which either set the pot state or queue the next state, usually one second later through
 * Invoke. Coins are kept by ApplicationSettings, and the score button shows a count that catches
 * up with that balance over several frames.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameController : ELWindow<GameController>
{
    /// <summary>
    /// States of the screen's flow. Tutorial and Idle do no work in Update. Tutorial waits for
    /// TutorialStep3StageOneEnded to switch to Play. Idle waits for a success popup to call one of
    /// the Success...Next or Replay methods.
    /// </summary>
    private enum GameState
    {
        Load,
        Reload,
        Show,
        Intro,
        Refresh,
        Tutorial,
        Play,
        Complete,
        Idle,
        HideLoad,
        HideReload
    }

    /// <summary>
    /// Progress of the level being played. max is the index of the last word, so a special level
    /// with three words has max 2 and plays rounds with current 0, 1 and 2. For special levels the
    /// counters carry over from round to round and are cleared only when round 0 loads. For normal
    /// levels LoadLevel clears them on every load.
    /// </summary>
    private struct GameLevel
    {
        public int world;
        public string worldName;
        public int pack;
        public string packName;
        public int level;
        public string levelName;
        public int max;
        public int current;
        public int correctRow;
        public int incorrectTotal;
        public int incorrectRow;
        public int hints;
        public int coinsCurrent;
        public int coinsTotal;
        public int coinsLevel;
        public int points;
        public bool isTimerOn;
        public bool isTimerEnabled;
        public float timeCurrent;
        public float timeLast;
        public float timeMax;
        public LevelType currentType;
        public LevelType nextType;
    }
    private GameState state;
    /// <summary>
    /// Seconds left before the switch in Update runs the current state. SetState sets it, every
    /// unpaused frame lowers it, and the state runs once it reaches zero or below.
    /// </summary>
    private float delay;
    /// <summary>
    /// While true, Update returns at once, so the state delay, the level timer and the coin counter
    /// all stand still.
    /// </summary>
    private bool isPaused;
    private GameLevel level;

    public Coin coinSilverPrefab;
    public Coin coinGoldPrefab;
    public WishingWellWord wishingWellWord;
    public HintCoin hintCoinPrefab;
    public Background background;
    public Board board;
    public Pot pot;
    public GraphicText text;
    public WishingWell wishingWell;
    public CommonButton buttonMenu;
    public CommonButton buttonShuffle;
    public CommonButtonText buttonHint;
    public CommonButtonText buttonScore;
    public CommonButtonText buttonSpecialOffer;
    /// <summary>
    /// Coin count now shown on the score button. It can differ from the real balance while
    /// ButtonScoreTextCheck moves it one step per frame, and isButtonScoreTextCheck switches that
    /// counting on.
    /// </summary>
    private int buttonScoreCoins;
    private bool isButtonScoreTextCheck;
    public GameObject coins;
    public GameObject wishingWellWords;
    /// <summary>
    /// Each flag is set once its button has played its show animation, so ShowButtons and
    /// SpecialOfferCheck don't play it again. ResetButtons clears the first four.
    /// </summary>
    private bool isButtonMenu;
    private bool isButtonShuffle;
    private bool isButtonHint;
    private bool isButtonScore;
    private bool isButtonSpecialOffer;
    public LevelSuccessPopUp levelSuccessPopUp;
    public PackSuccessPopUp packSuccessPopUp;
    public WorldSuccessPopUp worldSuccessPopUp;
    public WishingWellPopUp wishingWellPopUp;
    public TutorialHintShufflePopUp tutorialHintShufflePopUp;
    public GeneralStorePopUp generalStorePopUp;
    public RemoveAdsPopUp removeAdsPopUp;
    public SpecialOfferPopUp specialOfferPopUp;
    public ShopPrompt shopPrompt;
    public AudioClip musicNormal;
    public AudioClip musicSpecial;
    /// <summary>
    /// Cleared by Awake, ShowWindow and SuccessLevelSpecialNextInvoke. While it is false, the next
    /// Load state starts the track that matches the loaded level's type.
    /// </summary>
    private bool isMusicPlaying;
    public AudioClip shuffleButtonSound;
    public AudioClip hintButtonSound;
    public AudioClip noHintButtonSound;
    public AudioClip wordCorrectSound;
    public AudioClip wordIncorrectSound;
    public AudioClip coinEarnSound;
    public AudioClip timerStartSound;
    public AudioClip timerTickSound;
    public AudioClip specialLevelGood;
    public AudioClip specialLevelBad;

    void Awake()
    {
        isMusicPlaying = false;
    }

    void Update()
    {
        // CheckPause can also resume on this frame's tap or click, in which case the frame carries
        // on.
        if (CheckPause())
        {
            return;
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape works as the menu button only when no popup is open and the menu button is
            // enabled. The button is disabled during the first tutorial levels and once a level
            // has ended, so Escape can't leave the game then.
            if (

                !levelSuccessPopUp.isActiveAndEnabled &&
                !packSuccessPopUp.isActiveAndEnabled &&
                !worldSuccessPopUp.isActiveAndEnabled &&
                !wishingWellPopUp.isActiveAndEnabled &&
                !tutorialHintShufflePopUp.isActiveAndEnabled &&
                !generalStorePopUp.isActiveAndEnabled &&
                !removeAdsPopUp.isActiveAndEnabled &&
                !IapPopUp.Instance.isActiveAndEnabled &&
                !specialOfferPopUp.isActiveAndEnabled &&
                buttonMenu.enabled
            )
            {
                ButtonMenu();
            }
        }

        // States that need no wait are set with delay 0 and run on the next frame. States set with
        // a delay, such as HideLoad to Load after 1.5 s, run only once that time has passed.
        if (delay <= 0)
        {
            switch (state)
            {
                case GameState.Load:

                    // Full load: board, pot and wishing well are cleared first, then filled from
                    // the level set's current level.
                    board.Reset();
                    pot.Reset();
                    wishingWell.Reset();
                    LoadLevel(false);
                    
                    if (!isMusicPlaying)
                    {
                        AudioManager.Instance.PlayMusic(level.currentType == LevelType.Normal ? musicNormal : musicSpecial, true);
                        isMusicPlaying = true;
                    }

                    // LoadLevel(false) sets current to 0 for special levels, so every fresh load
                    // of a special level goes through Intro. Normal levels go through Show.
                    if (level.currentType == LevelType.Special && level.current == 0)
                    {
                        SetState(GameState.Intro);
                    }
                    else
                    {
                        SetState(GameState.Show);
                    }
                    
                    break;

                case GameState.Reload:
                    // Next round of a special level, or next normal level, without a full reset.
                    // Only the board's word is reset, and LoadLevel(true) moves a special level on
                    // to its next word.
                    board.ResetWord();
                    pot.Reset();
                    LoadLevel(true);
                    SetState(GameState.Refresh);
                    break;

                case GameState.Show:

                    // On the first level of the first pack, before the tutorial is done, word 1 is
                    // grayed out and tile 0 is locked. The pot stays in Init until
                    // TutorialStep3StageOneEnded sets it to Collect.
                    if (!TutorialManager.Instance.IsCompleted && level.world == 0 && level.pack == 0 && level.level == 0)
                    {
                        board.Show();
                        board.SetWordGrayedOut(1, true);
                        pot.State = Pot.PotState.Init;
                        pot.Show();
                        pot.LockTile(0, true);
                        // Invoke looks the method up by its name string, so renaming
                        // TutorialStep3StageOneInvoke breaks this call with no compile error.
                        Invoke("TutorialStep3StageOneInvoke", 2.0f);
                        SetState(GameState.Tutorial);
                    }
                    else
                    {
                        board.Show();
                        pot.State = Pot.PotState.Collect;
                        pot.Shuffle(true);
                        pot.Show();
                        ShowWishingWell();
                        SetState(GameState.Play);
                        // Called after the pot is set to Collect. If the remove-ads popup opens,
                        // it sets Init, and that setting wins.
                        RemoveAdsPopUp();
                    }
                    break;

                case GameState.Intro:
                    // Special levels show their intro layout in place of the normal board and
                    // wishing well.
                    board.ShowIntro();
                    pot.State = Pot.PotState.Collect;
                    pot.ShowIntro();
                    pot.Shuffle(true);
                    SetState(GameState.Play);
                    RemoveAdsPopUp();
                    break;

                case GameState.Refresh:
                    // Runs after a Reload. It shows only the words and turns back on the wishing
                    // well that DisableWishingWell turned off when the previous round or level
                    // ended.
                    board.ShowWords();
                    pot.State = Pot.PotState.Collect;
                    pot.Shuffle(true);
                    pot.Show();
                    EnableWishingWell();
                    SetState(GameState.Play);
                    RemoveAdsPopUp();
                    break;

                case GameState.Play:

                    // Copies the pot's current letters onto the board every frame.
                    board.ResultText = pot.Word;

                    bool isCompleted = board.IsComplete();

                    // The level ends when every word is found, or on a timed level when the clock
                    // reaches zero. The timer code below clamps timeCurrent to 0, so that reaching
                    // zero is always caught here.
                    if (isCompleted || (level.isTimerOn && level.timeCurrent <= 0.0f))
                    {
                        pot.State = Pot.PotState.Init;

                        LevelEnableTimer(false);

                        DisableWishingWell();

                        SetButtonEnabled(buttonShuffle, false);
                        SetButtonEnabled(buttonHint, false);
                        SetButtonEnabled(buttonScore, false);

                        // Example: with max 2, rounds 0 and 1 go to HideReload after 2.5 s to load
                        // the next word, and round 2 goes to Complete. A round that times out
                        // takes the same path as a finished one.
                        if (level.currentType == LevelType.Special && level.current < level.max)
                        {
                            SetButtonEnabled(buttonMenu, true);
                            SetState(GameState.HideReload, 2.5f);
                        }
                        else
                        {
                            SetButtonEnabled(buttonMenu, false);
                            SetState(GameState.Complete);
                        }

                        if (level.currentType == LevelType.Special)
                        {
                            // Only special levels play a good or bad end sound, chosen by whether
                            // the board was finished or the time ran out.
                            if (isCompleted)
                            {
                                AudioManager.Instance.PlaySfx(specialLevelGood);
                            }
                            else if (level.isTimerOn && level.timeCurrent <= 0)
                            {
                                AudioManager.Instance.PlaySfx(specialLevelBad);
                            }
                        }
                    }
                    else if (pot.State == Pot.PotState.Done)
                    {
                        Debug.Log("WishingWell available: " + WishingWellManager.Instance.isAvailable.ToString());
                        Board.WordCheckResult wordCheckResult = board.CheckWord(pot.Word, level.currentType == LevelType.Special, level.currentType == LevelType.Normal && TutorialManager.Instance.IsCompleted && WishingWellManager.Instance.isAvailable);
                        Debug.Log("WishingWell result: " + wordCheckResult.ToString());

                        if (wordCheckResult == Board.WordCheckResult.None)
                        {
                        }
                        else if (wordCheckResult == Board.WordCheckResult.ValidRegular)
                        {
                            level.correctRow++;
                            level.incorrectRow = 0;
                            board.ResultTextValid();
                            AudioManager.Instance.PlaySfx(wordCorrectSound);
                        }
                        else if (wordCheckResult == Board.WordCheckResult.ValidBonus)
                        {
                            level.correctRow++;
                            level.incorrectRow = 0;
                            board.ResultTextValid();
                            AudioManager.Instance.PlaySfx(wordCorrectSound);
                        }
                        else if (wordCheckResult == Board.WordCheckResult.Invalid)
                        {
                            level.correctRow = 0;
                            level.incorrectTotal++;
                            level.incorrectRow++;
                            board.ResultTextInvalid();
                            AudioManager.Instance.PlaySfx(wordIncorrectSound);
                            Dictionary<string, object> parameters = new Dictionary<string, object>();
                            parameters.Add("levelNumber", level.levelName);
                            AnalyticsManager.Instance.Event("failedAttempts", parameters);
                        }
                        else if (wordCheckResult == Board.WordCheckResult.Repeat)
                        {
                            level.correctRow = 0;
                            level.incorrectTotal++;
                            level.incorrectRow++;
                            board.ResultTextRepeat();
                            AudioManager.Instance.PlaySfx(wordIncorrectSound);
                        }
                        else if (wordCheckResult == Board.WordCheckResult.ValidWishingWell)
                        {
                            level.correctRow = 0;
                            level.incorrectRow = 0;
                            level.points++;
                            board.ResultTextWishingWell();
                            ReleaseWishingWellWord();
                            wishingWell.AddPoints(1);
                            AudioManager.Instance.PlaySfx(wordCorrectSound);
                            Dictionary<string, object> parameters = new Dictionary<string, object>();
                            parameters.Add("wishingWellPoints", level.levelName + " - " + level.points);
                            AnalyticsManager.Instance.Event("wishingWellPoints", parameters);
                        }
                        else if (wordCheckResult == Board.WordCheckResult.RepeatWishingWell)
                        {
                            level.correctRow = 0;
                            level.incorrectRow = 0;
                            board.ResultTextRepeat();
                            AudioManager.Instance.PlaySfx(wordIncorrectSound);
                        }

                        // Checked again because the word just accepted may have finished the
                        // board.
                        isCompleted = board.IsComplete();

                        // Example: three valid words in a row make correctRow 3, so the text shows
                        // on that word and on each further valid one until a wrong word resets the
                        // streak. A bonus word shows it at once. Nothing shows on the word that
                        // completes the board.
                        if (wordCheckResult == Board.WordCheckResult.ValidBonus || level.correctRow >= 3)
                        {
                            if (!isCompleted)
                            {
                                text.Show();
                            }
                        }

                        // Leaving Done matters: if the pot stayed in Done, this branch would check
                        // the same word again on the next frame. On completion it goes to Init,
                        // and the end-of-level branch takes over on the next frame.
                        if (isCompleted)
                        {
                            pot.State = Pot.PotState.Init;
                        }
                        else
                        {
                            pot.State = Pot.PotState.Collect;
                        }

                        // Shown at most once, because IsHintShufflePopUp is saved. While the
                        // tutorial is unfinished, it is skipped on any level with index 0.
                        // Example: with hintShufflePopupFailed set to 3, the third invalid or
                        // repeated word in a row opens it. It runs after the pot is set to
                        // Collect, so the popup's Init wins.
                        if (!TutorialManager.Instance.IsHintShufflePopUp)
                        {
                            if (TutorialManager.Instance.IsCompleted || level.level != 0)
                            {
                                if (level.incorrectRow >= ApplicationLiveXmlSettings.Instance.tutorial.hintShufflePopupFailed)
                                {
                                    TutorialManager.Instance.IsHintShufflePopUp = true;
                                    TutorialHintShufflePopUp();
                                    ApplicationSettings.Instance.Save();
                                }
                            }
                        }

                        // The first valid word on the first tutorial level releases the tutorial
                        // restrictions: word 1 is no longer grayed out, tile 0 is unlocked and the
                        // hand is hidden. IsHandHidden makes this happen only once.
                        if (wordCheckResult == Board.WordCheckResult.ValidRegular && !isCompleted && !TutorialManager.Instance.IsCompleted && !TutorialManager.Instance.IsHandHidden && level.world == 0 && level.pack == 0 && level.level == 0)
                        {
                            TutorialManager.Instance.IsHandHidden = true;

                            board.SetWordGrayedOut(1, false);
                            pot.LockTile(0, false);

                            TutorialStep3.Instance.HideHand();

                            Dictionary<string, object> parameters = new Dictionary<string, object>();
                            parameters.Add("tutorialComplete", "firstWord");
                            AnalyticsManager.Instance.Event("tutorialComplete", parameters);
                        }

                        // The tutorial step is reported once the first tutorial level's second
                        // word completes the board.
                        if (wordCheckResult == Board.WordCheckResult.ValidRegular && isCompleted && !TutorialManager.Instance.IsCompleted && level.world == 0 && level.pack == 0 && level.level == 0)
                        {
                            Dictionary<string, object> parameters = new Dictionary<string, object>();
                            parameters.Add("tutorialComplete", "secondWord");
                            AnalyticsManager.Instance.Event("tutorialComplete", parameters);
                        }
                    }
                    break;

                case GameState.Complete:
                    // Debug builds dump the whole GameLevel value when a level ends.
                    if (ApplicationSettings.Instance.deploymentSettings.debug)
                    {
                        Debug.Log("world: " + level.world);
                        Debug.Log("worldName: " + level.worldName);
                        Debug.Log("pack: " + level.pack);
                        Debug.Log("packName: " + level.packName);
                        Debug.Log("level: " + level.level);
                        Debug.Log("levelName: " + level.levelName);
                        Debug.Log("max: " + level.max);
                        Debug.Log("current: " + level.current);
                        Debug.Log("correctRow: " + level.correctRow);
                        Debug.Log("incorrectTotal: " + level.incorrectTotal);
                        Debug.Log("incorrectRow: " + level.incorrectRow);
                        Debug.Log("hints: " + level.hints);
                        Debug.Log("coinsCurrent: " + level.coinsCurrent);
                        Debug.Log("coinsTotal: " + level.coinsTotal);
                        Debug.Log("coinsLevel: " + level.coinsLevel);
                        Debug.Log("points: " + level.points);
                    }

                    // Special levels also report the coins collected over all of their rounds.
                    Dictionary<string, object> levelParameters = new Dictionary<string, object>();
                    levelParameters.Add("levelNumber", level.levelName);
                    AnalyticsManager.Instance.Event("levelComplete", levelParameters);
                    if (level.currentType == LevelType.Special)
                    {
                        levelParameters = new Dictionary<string, object>();
                        levelParameters.Add(level.levelName, level.coinsLevel);
                        AnalyticsManager.Instance.Event("bonusLevelCoins", levelParameters);
                    }
                    // GetCoins is read before the pack reward is added, so the reported balance
                    // does not include it. Example: world index 0 and pack index 2 send the event
                    // world1Coins with the key pack3.
                    if (ApplicationLevelsSettings.Instance.levelSet.isLastLevelInPack())
                    {
                        levelParameters = new Dictionary<string, object>();
                        levelParameters.Add("packName", level.packName);
                        AnalyticsManager.Instance.Event("packComplete", levelParameters);
                        string eventName = "world" + (level.world + 1) + "Coins";
                        string parameterName = "pack" + (level.pack + 1);
                        levelParameters = new Dictionary<string, object>();
                        levelParameters.Add(parameterName, GetCoins());
                        AnalyticsManager.Instance.Event(eventName, levelParameters);
                        AddCoins(ApplicationLiveXmlSettings.Instance.coinReward.completePack, false, true);
                    }
                    if (ApplicationLevelsSettings.Instance.levelSet.isLastLevelInWorld())
                    {
                        levelParameters = new Dictionary<string, object>();
                        levelParameters.Add("worldName", level.worldName);
                        AnalyticsManager.Instance.Event("worldComplete", levelParameters);
                    }

                    // World completion takes precedence over pack, and pack over level, so only
                    // one popup opens. Each opens a second later and reads the level fields then,
                    // which stay unchanged until a Success...Next or Replay method calls
                    // ResetLevel.
                    if (ApplicationLevelsSettings.Instance.levelSet.isLastLevelInWorld())
                    {
                        SuccessWorldPopUp();
                    }
                    else if (ApplicationLevelsSettings.Instance.levelSet.isLastLevelInPack())
                    {
                        SuccessPackPopUp();
                    }
                    else
                    {
                        SuccessLevelPopUp();
                    }

                    // The last-in-pack and last-in-world checks above must run before this call.
                    ApplicationLevelsSettings.Instance.CompleteCurrentLevel();

                    if (!TutorialManager.Instance.IsCompleted && level.world == 0 && level.pack == 0 && level.level == 0)
                    {
                        levelParameters = new Dictionary<string, object>();
                        levelParameters.Add("tutorialComplete", "firstLevelComplete");
                        AnalyticsManager.Instance.Event("tutorialComplete", levelParameters);
                    }
                    // Finishing the second level of the first pack marks the tutorial complete and
                    // saves it. This ends every tutorial-only branch in this class.
                    if (!TutorialManager.Instance.IsCompleted && level.world == 0 && level.pack == 0 && level.level == 1)
                    {
                        TutorialManager.Instance.IsCompleted = true;
                        ApplicationSettings.Instance.Save();
                        levelParameters = new Dictionary<string, object>();
                        levelParameters.Add("tutorialComplete", "secondLevelComplete");
                        AnalyticsManager.Instance.Event("tutorialComplete", levelParameters);
                    }

                    // Stays here until a success popup calls back.
                    SetState(GameState.Idle);
                    break;

                case GameState.Idle:
                    break;

                case GameState.HideLoad:
                    // Used before a full load. Everything is hidden, the next-level interstitial
                    // is requested, and Load runs 1.5 s later.
                    board.ResultText = string.Empty;
                    board.Hide();
                    pot.Hide();
                    HideWishingWell();
                    SetButtonEnabled(buttonMenu, true);
                    SetState(GameState.Load, 1.5f);
                    FyberManager.Instance.ShowInterstitialNextLevel();
                    break;

                case GameState.HideReload:
                    // Used between rounds and between normal levels. Only the words are hidden,
                    // and the interstitial is requested for normal levels only.
                    board.ResultText = string.Empty;
                    board.HideWords();
                    pot.Hide();
                    SetButtonEnabled(buttonMenu, true);
                    SetState(GameState.Reload, 1.5f);
                    if (level.currentType == LevelType.Normal)
                    {
                        FyberManager.Instance.ShowInterstitialNextLevel();
                    }
                    break;
            }
        }

        // Keeps counting down in Play and Idle, so delay goes below zero there. The next SetState
        // overwrites it.
        delay -= Time.deltaTime;

        // The clock runs only on timed levels, and only after LevelEnableTimer(true) has been
        // called.
        if (level.isTimerOn && level.isTimerEnabled)
        {
            if (level.timeCurrent > 0)
            {
                level.timeCurrent -= Time.deltaTime;
                // Ticks each time the rounded-up seconds change within the last five. Example:
                // 5.01 to 4.99 gives a ceiling of 5 and a tick, 4.99 to 4.5 gives none, and 4.01
                // to 3.99 gives a ceiling of 4 and another tick.
                if (level.timeCurrent <= 5 && Mathf.Ceil(level.timeCurrent) != level.timeLast)
                {
                    level.timeLast = Mathf.Ceil(level.timeCurrent);
                    board.PulseTimer();
                    AudioManager.Instance.PlaySfx(timerTickSound);
                }
            }
            // Clamped so the board never shows negative time and the Play state sees exactly zero.
            if (level.timeCurrent < 0)
            {
                level.timeCurrent = 0;
            }
            board.SetTime(level.timeCurrent, level.timeMax);
        }

        // Both run on every unpaused frame, whatever the state or delay.
        ButtonScoreTextCheck();

        SpecialOfferCheck();
    }

    /// <summary>
    /// Returns the screen to its start: state Load with no delay, cleared level data, emptied
    /// components, destroyed leftover coin and word objects, and buttons back to their first state.
    /// ShowWindow calls it.
    /// </summary>
    public void Reset()
    {
        ResetState();
        ResetLevel();
        board.Reset();
        pot.Reset();
        text.Reset();
        wishingWell.Reset();
        ResetCoins();
        ResetWishingWellWords();
        ResetButtons();
        shopPrompt.Reset();
    }
    /// <summary>
    /// With delay 0, the next unpaused Update performs a full Load.
    /// </summary>
    public void ResetState()
    {
        state = GameState.Load;
        delay = 0.0f;
        isPaused = false;
    }
    /// <summary>
    /// The state runs once aDelay seconds have passed. With the default 0, it runs on the next
    /// frame.
    /// </summary>
    private void SetState(GameState aState, float aDelay = 0.0f)
    {
        state = aState;
        delay = aDelay;
    }

    public void Pause()
    {
        isPaused = true;
    }

    public void Resume()
    {
        isPaused = false;
        // The pot checks its tiles after a pause.
        pot.VerifyTiles();
    }

    /// <summary>
    /// Returns whether this frame should be skipped. A paused game resumes on the first touch that
    /// begins on Android and iOS, or on a left mouse press elsewhere. Because isPaused is read
    /// after Resume, that same frame goes on normally.
    /// </summary>
    private bool CheckPause()
    {
        if (isPaused)
        {
            if (Application.platform == RuntimePlatform.Android ||
                Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if (Input.touchCount > 0)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Began)
                    {
                        Resume();
                    }
                }
            }
            else
            {
                if (Input.GetMouseButtonDown(0))
                {
                    Resume();
                }
            }
        }

        return isPaused;
    }

    /// <summary>
    /// Clears counters, coins and timer but leaves currentType and nextType as they were.
    /// </summary>
    private void ResetLevel()
    {
        level.world = 0;
        level.worldName = string.Empty;
        level.pack = 0;
        level.packName = string.Empty;
        level.level = 0;
        level.levelName = string.Empty;
        level.max = 0;
        level.current = 0;
        level.correctRow = 0;
        level.incorrectTotal = 0;
        level.incorrectRow = 0;
        level.hints = 0;
        level.coinsCurrent = 0;
        level.coinsTotal = 0;
        level.coinsLevel = 0;
        level.points = 0;
        level.isTimerOn = false;
        level.isTimerEnabled = false;
        level.timeCurrent = 0.0f;
        level.timeLast = 0.0f;
        level.timeMax = 0.0f;
    }

    /// <summary>
    /// Reads the level set's current world, pack and level indices, copies names and coin values
    /// into level, and sets up background, board and pot for the level type. aIsReload matters only
    /// for special levels, where it moves to the next word instead of starting at word 0.
    /// </summary>
    private void LoadLevel(bool aIsReload)
    {
        LevelWorld levelWorld = ApplicationLevelsSettings.Instance.levelSet.worlds[ApplicationLevelsSettings.Instance.levelSet.currentWorld];
        LevelPack levelPack = levelWorld.levelPacks[levelWorld.currentLevelPack];
        Level levelObject = levelPack.levels[levelPack.currentLevel];

        levelObject.RefreshCoinsValue();

        level.world = ApplicationLevelsSettings.Instance.levelSet.currentWorld;
        level.worldName = levelWorld.name;
        level.pack = levelWorld.currentLevelPack;
        level.packName = levelPack.name;
        level.level = levelPack.currentLevel;
        level.levelName = levelObject.name;
        // Index of the last word: a level with 4 words has max 3.
        level.max = levelObject.words.Count - 1;

        if (levelObject.type == LevelType.Normal)
        {
            level.current = 0;
            level.correctRow = 0;
            level.incorrectTotal = 0;
            level.incorrectRow = 0;
            level.hints = 0;
            // Coin values are read after RefreshCoinsValue, above, has refreshed them on the level
            // object.
            level.coinsCurrent = levelObject.currentCoins;
            level.coinsTotal = levelObject.totalCoins;
            level.coinsLevel = 0;
            level.points = 0;
            level.isTimerOn = false;
            level.isTimerEnabled = false;
            level.timeCurrent = 0.0f;
            level.timeLast = 0.0f;
            level.timeMax = 0.0f;
            level.currentType = LevelType.Normal;
            level.nextType = ApplicationLevelsSettings.Instance.levelSet.GetNextLevelType();
            background.SetNormal();
            board.SetNormal();
            board.LevelText = levelObject.name;
            board.RoundText = string.Empty;
            board.SetWordNormal(levelObject.words, levelObject.completed);
            pot.SetNormal();
            // A normal level offers the whole level's letters at once, while a special level uses
            // only the current word's letters.
            pot.SetTiles(levelObject.letters, true);

        }
        else
        {
            if (aIsReload)
            {
                level.current++;
            }
            else
            {
                level.current = 0;
            }
            // Only round 0 resets the counters and unlocks letters, so hints, coins and points add
            // up across all rounds of a special level.
            if (level.current == 0)
            {
                level.correctRow = 0;
                level.incorrectTotal = 0;
                level.incorrectRow = 0;
                level.hints = 0;
                level.coinsCurrent = levelObject.currentCoins;
                level.coinsTotal = levelObject.totalCoins;
                level.coinsLevel = 0;
                level.points = 0;
                ApplicationLevelsSettings.Instance.UnlockLetters(level.world, level.pack, level.level);
            }

            // A level time of 0 or less means the level is untimed. The clock starts disabled and
            // counts down only after LevelEnableTimer(true).
            level.isTimerOn = levelObject.time > 0;
            level.isTimerEnabled = false;
            level.timeCurrent = levelObject.time;
            level.timeLast = level.timeCurrent;
            level.timeMax = level.timeCurrent;
            level.currentType = LevelType.Special;
            level.nextType = ApplicationLevelsSettings.Instance.levelSet.GetNextLevelType();
            background.SetSpecial();
            board.SetSpecial(level.isTimerOn);
            if (level.isTimerOn)
            {
                board.LevelText = LanguageSettings.Instance.getString(LanguageSettings.CONST_TEXT_GAME_TIMER);
            }
            else
            {
                board.LevelText = LanguageSettings.Instance.getString(LanguageSettings.CONST_TEXT_GAME_INTRO_0) + ApplicationLiveXmlSettings.Instance.coinReward.specialLetter + LanguageSettings.Instance.getString(LanguageSettings.CONST_TEXT_GAME_INTRO_1);
            }
            // Example: the second of three words (current 1, max 2) shows the round string
            // followed by 2/3.
            board.RoundText = LanguageSettings.Instance.getString(LanguageSettings.CONST_TEXT_GAME_ROUND) + (level.current + 1) + "/" + (level.max + 1);
            board.SetWordSpecial(levelObject.words[level.current], levelObject.completed);
            board.SetTime(level.timeCurrent, level.timeMax);
            pot.SetSpecial();
            pot.SetTiles(levelObject.words[level.current].letters, false);
        }
        AnalyticsManager.Instance.PurchaseLocation = level.levelName;
        AnalyticsManager.Instance.FirstPurchaseLocation = level.levelName;
    }

    /// <summary>
    /// The start sound plays only when a timed level's clock is switched on. Switching it off is
    /// silent.
    /// </summary>
    public void LevelEnableTimer(bool aIsEnabled)
    {
        level.isTimerEnabled = aIsEnabled;

        if (level.isTimerOn && level.isTimerEnabled)
        {
            AudioManager.Instance.PlaySfx(timerStartSound);
        }
    }

    public void ShowWindow()
    {
        // Reset runs after the base window is shown, and the music flag is cleared so the next
        // Load starts the music again.
        base.ShowWindow();
        Reset();
        isMusicPlaying = false;
    }

    /// <summary>
    /// Shown only on normal levels after the tutorial, and only from world index 1 onward or once
    /// availability has been saved. The first showing outside world 0 saves isAvailable, so from
    /// then on the well also appears in world 0.
    /// </summary>
    public void ShowWishingWell()
    {
        if (TutorialManager.Instance.IsCompleted && level.currentType == LevelType.Normal)
        {
            if (level.world > 0 || WishingWellManager.Instance.isAvailable)
            {
                if (!WishingWellManager.Instance.isAvailable)
                {
                    WishingWellManager.Instance.isAvailable = true;
                    ApplicationSettings.Instance.Save();
                }
                wishingWell.Show();
                wishingWell.CheckFull();
            }
        }
    }

    /// <summary>
    /// Uses the same guards as ShowWishingWell, so it hides only a well that would have been shown.
    /// </summary>
    public void HideWishingWell()
    {
        if (TutorialManager.Instance.IsCompleted && level.currentType == LevelType.Normal)
        {
            if (level.world > 0 || WishingWellManager.Instance.isAvailable)
            {
                wishingWell.Hide();
            }
        }
    }

    /// <summary>
    /// Uses the same guards as ShowWishingWell. DisableWishingWell has no guard, so the well is
    /// turned off at every level end.
    /// </summary>
    public void EnableWishingWell()
    {
        if (TutorialManager.Instance.IsCompleted && level.currentType == LevelType.Normal)
        {
            if (level.world > 0 || WishingWellManager.Instance.isAvailable)
            {
                wishingWell.enabled = true;
            }
        }
    }

    public void DisableWishingWell()
    {
        wishingWell.enabled = false;
    }


    /// <summary>
    /// Puts the buttons back to their first state. Only the menu button stays usable. The score
    /// display is synced to the balance without counting, and the show flags are cleared.
    /// </summary>
    private void ResetButtons()
    {
        buttonMenu.enabled = true;
        buttonShuffle.enabled = false;
        buttonHint.enabled = false;
        buttonHint.Text = ApplicationLiveXmlSettings.Instance.hint.cost.ToString();
        buttonScore.enabled = false;
        buttonScore.Text = GetCoins().ToString();
        buttonSpecialOffer.enabled = false;
        isButtonMenu = false;
        isButtonShuffle = false;
        isButtonHint = false;
        isButtonScore = false;
        isButtonSpecialOffer = false;
        buttonScoreCoins = GetCoins();
        isButtonScoreTextCheck = false;
        // Destroys hint-coin effects still left under the score button from ButtonHint.
        HintCoin[] hintCoins = buttonScore.gameObject.GetComponentsInChildren<HintCoin>();
        for (int i = 0; i < hintCoins.Length; i++)
        {
            Destroy(hintCoins[i].gameObject);
        }
    }

    private void SetButtonEnabled(CommonButton aButton, bool aIsEnabled)
    {
        aButton.enabled = aIsEnabled;
    }

    /// <summary>
    /// Tutorial level 0 shows only the score button, and tutorial level 1 adds shuffle and hint.
    /// After that, each button not shown yet is shown, with shuffle and hint delayed by 0.5 s.
    /// </summary>
    public void ShowButtons()
    {
        if (!TutorialManager.Instance.IsCompleted && level.world == 0 && level.pack == 0 && level.level == 0)
        {
            buttonScore.Show(0.0f);
            isButtonScore = true;
        }
        else if (!TutorialManager.Instance.IsCompleted && level.world == 0 && level.pack == 0 && level.level == 1)
        {
            buttonShuffle.Show(0.0f);
            isButtonShuffle = true;
            buttonHint.Show(0.0f);
            isButtonHint = true;
        }
        else
        {
            if (!isButtonMenu)
            {
                buttonMenu.Show(0.0f);
                isButtonMenu = true;
            }
            if (!isButtonShuffle)
            {
                buttonShuffle.Show(0.5f);
                isButtonShuffle = true;
            }
            if (!isButtonHint)
            {
                buttonHint.Show(0.5f);
                isButtonHint = true;
            }
            if (!isButtonScore)
            {
                buttonScore.Show(0.0f);
                isButtonScore = true;
            }
        }
    }

    /// <summary>
    /// Uses the same tutorial split as ShowButtons. Menu and score stay disabled through both
    /// tutorial levels, and shuffle and hint open on the second.
    /// </summary>
    public void EnableButtons()
    {
        if (!TutorialManager.Instance.IsCompleted && level.world == 0 && level.pack == 0 && level.level == 0)
        {
            SetButtonEnabled(buttonMenu, false);
            SetButtonEnabled(buttonShuffle, false);
            SetButtonEnabled(buttonHint, false);
            SetButtonEnabled(buttonScore, false);
        }
        else if (!TutorialManager.Instance.IsCompleted && level.world == 0 && level.pack == 0 && level.level == 1)
        {
            SetButtonEnabled(buttonMenu, false);
            SetButtonEnabled(buttonShuffle, true);
            SetButtonEnabled(buttonHint, true);
            SetButtonEnabled(buttonScore, false);
        }
        else
        {
            SetButtonEnabled(buttonMenu, true);
            SetButtonEnabled(buttonShuffle, true);
            SetButtonEnabled(buttonHint, true);
            SetButtonEnabled(buttonScore, true);
        }
        ShowShopPrompt();
    }

    /// <summary>
    /// Leaving a special level early still reports the coins collected in its rounds so far.
    /// </summary>
    public void ButtonMenu()
    {
        ApplicationController.Instance.ShowLevelMenuAfterGame();

        if (level.currentType == LevelType.Special)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add(level.levelName, level.coinsLevel);
            AnalyticsManager.Instance.Event("bonusLevelCoins", parameters);
        }
    }

    public void ButtonShuffle()
    {
        // Shuffle stays disabled until ButtonShuffleEnded is called, so it can't start again
        // during a shuffle.
        SetButtonEnabled(buttonShuffle, false);
        pot.Shuffle(false);
        AudioManager.Instance.PlaySfx(shuffleButtonSound);
    }

    public void ButtonShuffleEnded()
    {
        SetButtonEnabled(buttonShuffle, true);
    }

    /// <summary>
    /// Coins are taken only when board.Hint() reports that a hint was given. If the balance is
    /// below the cost, the store opens instead.
    /// </summary>
    public void ButtonHint()
    {
        if (GetCoins() >= ApplicationLiveXmlSettings.Instance.hint.cost)
        {
            if (board.Hint())
            {
                level.hints++;
                // A negative amount plays no earn sound, isn't counted as level coins, and starts
                // the score counter.
                AddCoins(-ApplicationLiveXmlSettings.Instance.hint.cost, false, true);
                Instantiate(hintCoinPrefab, buttonScore.transform.position, buttonScore.transform.rotation, buttonScore.transform);
                AudioManager.Instance.PlaySfx(hintButtonSound);
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("levelNumber", level.levelName);
                AnalyticsManager.Instance.Event("hintsUsed", parameters);
            }
        }
        else
        {
            generalStorePopUp.ShowRequest(GeneralStorePopUp.GeneralStoreOrigin.Game, level.levelName);
            AudioManager.Instance.PlaySfx(noHintButtonSound);
        }
    }

    public void ButtonScore()
    {
        generalStorePopUp.ShowRequest(GeneralStorePopUp.GeneralStoreOrigin.Game, level.levelName);
    }

    /// <summary>
    /// Starts ButtonScoreTextCheck counting toward the balance. aIsPop also plays the button's pop
    /// effect.
    /// </summary>
    public void ButtonScoreTextUpdate(bool aIsPop)
    {
        isButtonScoreTextCheck = true;
        if (aIsPop)
        {
            buttonScore.Pop();
        }
    }

    /// <summary>
    /// Counts the shown coin total toward the real balance one frame at a time. It moves by 1 when
    /// the gap is 10 or less, otherwise by a tenth of the gap, for example 100 to 190, then 271,
    /// on the way to 1000. It stops when the two are equal.
    /// </summary>
    public void ButtonScoreTextCheck()
    {
        if (isButtonScoreTextCheck)
        {
            if (buttonScoreCoins < GetCoins())
            {
                if (GetCoins() - buttonScoreCoins <= 10)
                {
                    buttonScoreCoins++;
                }
                else
                {
                    buttonScoreCoins += (GetCoins() - buttonScoreCoins) / 10;
                }
            }
            else if (buttonScoreCoins > GetCoins())
            {
                if (buttonScoreCoins - GetCoins() <= 10)
                {
                    buttonScoreCoins--;
                }
                else
                {
                    buttonScoreCoins -= (buttonScoreCoins - GetCoins()) / 10;
                }
            }
            else
            {
                isButtonScoreTextCheck = false;
            }
            buttonScore.Text = buttonScoreCoins.ToString();
        }
    }

    public void ButtonSpecialOffer()
    {
        SpecialOfferPopUp();
    }

    /// <summary>
    /// The success popups and the Next/Replay steps all run one second later through Invoke by
    /// method name, so renaming an ...Invoke method breaks its call with no compile error.
    /// </summary>
    private void SuccessLevelPopUp()
    {
        Invoke("SuccessLevelPopUpInvoke", 1.0f);
    }

    private void SuccessLevelPopUpInvoke()
    {
        // The sixth argument tells the popup whether some of the level's coins were not collected.
        levelSuccessPopUp.ShowPopUp(level.levelName, level.currentType, level.nextType, level.coinsCurrent, level.coinsTotal, level.coinsCurrent < level.coinsTotal, level.hints);
    }

    private void SuccessPackPopUp()
    {
        Invoke("SuccessPackPopUpInvoke", 1.0f);
    }

    private void SuccessPackPopUpInvoke()
    {
        packSuccessPopUp.ShowPopUp(level.packName, level.world);
    }

    private void SuccessWorldPopUp()
    {
        Invoke("SuccessWorldPopUpInvoke", 1.0f);
    }

    private void SuccessWorldPopUpInvoke()
    {
        worldSuccessPopUp.ShowPopUp(level.world, level.worldName);
    }

    public void SuccessLevelNormalNext()
    {
        Invoke("SuccessLevelNormalNextInvoke", 1.0f);
    }

    /// <summary>
    /// Goes on only when ShowRateItGame returns true. The next normal level is then loaded through
    /// HideReload and Reload, not a full Load.
    /// </summary>
    private void SuccessLevelNormalNextInvoke()
    {
        if (RateUsPopUp.Instance.ShowRateItGame(level.levelName))
        {
            ResetLevel();
            SetState(GameState.HideReload);
        }
    }

    public void SuccessLevelSpecialNext()
    {
        Invoke("SuccessLevelSpecialNextInvoke", 1.0f);
    }

    /// <summary>
    /// A full HideLoad and Load follows, and the cleared music flag makes Load pick the track for
    /// the next level's type.
    /// </summary>
    private void SuccessLevelSpecialNextInvoke()
    {
        ResetLevel();
        SetState(GameState.HideLoad);
        isMusicPlaying = false;
    }

    public void SuccessLevelReplay()
    {
        Invoke("SuccessLevelReplayInvoke", 1.0f);
    }

    private void SuccessLevelReplayInvoke()
    {
        // The level set is told to replay before the full reload, so LoadLevel reads the same
        // level again.
        ApplicationLevelsSettings.Instance.ReplayCurrentLevel();
        ResetLevel();
        SetState(GameState.HideLoad);
    }

    public void SuccessPackNext()
    {
        Invoke("SuccessPackNextInvoke", 1.0f);
    }

    private void SuccessPackNextInvoke()
    {
        ApplicationController.Instance.ShowPackMenuAfterGame();
    }

    public void SuccessWorldNext()
    {
        Invoke("SuccessWorldNextInvoke", 1.0f);
    }

    private void SuccessWorldNextInvoke()
    {
        // The interstitial is locked before leaving for the ranch screen.
        FyberManager.Instance.IsInterstitialShowLocked = true;
        ApplicationController.Instance.ShowRanchAfterGame();
    }

    /// <summary>
    /// Each popup below sets the pot to Init while it opens, and its ...Ended callback puts the pot
    /// back to Collect.
    /// </summary>
    public void WishingWellPopUp()
    {
        pot.State = Pot.PotState.Init;
        wishingWellPopUp.ShowPopUp(level.levelName);
    }

    public void WishingWellPopUpEnded()
    {
        pot.State = Pot.PotState.Collect;
    }

    public void TutorialHintShufflePopUp()
    {
        pot.State = Pot.PotState.Init;
        tutorialHintShufflePopUp.ShowPopUp();
    }

    public void TutorialHintShufflePopUpEnded()
    {
        pot.State = Pot.PotState.Collect;
    }

    public void RemoveAdsPopUp()
    {
        // The pot is set to Init only when ShowPopUp reports that the popup actually opened.
        if (removeAdsPopUp.ShowPopUp(level.world, level.pack, level.level))
        {
            pot.State = Pot.PotState.Init;
        }
    }

    public void RemoveAdsPopUpEnded()
    {
        pot.State = Pot.PotState.Collect;
    }

    public void SpecialOfferPopUp()
    {
        specialOfferPopUp.ShowPopUp();
        pot.State = Pot.PotState.Init;
    }

    public void SpecialOfferPopUpEnded()
    {
        pot.State = Pot.PotState.Collect;
    }

    /// <summary>
    /// Called every frame. After the tutorial, while the offer is active, the button is shown once
    /// and its text is refreshed with the time string each frame. Once the offer ends, the button
    /// is hidden once.
    /// </summary>
    private void SpecialOfferCheck()
    {
        if (TutorialManager.Instance.IsCompleted && specialOfferPopUp.Check())
        {
            if (!isButtonSpecialOffer)
            {
                SetButtonEnabled(buttonSpecialOffer, true);
                buttonSpecialOffer.Show(0.0f);
                isButtonSpecialOffer = true;
            }

            buttonSpecialOffer.Text = specialOfferPopUp.GetTimeString();
        }
        else if (isButtonSpecialOffer)
        {
            SetButtonEnabled(buttonSpecialOffer, false);
            buttonSpecialOffer.Hide();
            isButtonSpecialOffer = false;
        }
    }

    public void ShowShopPrompt()
    {
        shopPrompt.Show(level.world, level.pack, level.level);
    }

    public int GetCoins()
    {
        return ApplicationSettings.Instance.GetCoins();
    }

    /// <summary>
    /// The persistent balance always changes. aIsFromBoard also adds the coins to the level's
    /// collected and per-level totals, and aIsUpdate starts the score counter.
    /// </summary>
    public void AddCoins(int aCoins, bool aIsFromBoard, bool aIsUpdate)
    {
        ApplicationSettings.Instance.AddCoins(aCoins);

        if (aCoins > 0)
        {
            AudioManager.Instance.PlaySfx(coinEarnSound);
        }

        if (aIsFromBoard)
        {
            level.coinsCurrent += aCoins;
            level.coinsLevel += aCoins;
        }

        if (aIsUpdate)
        {
            ButtonScoreTextUpdate(false);
        }
    }

    private void TutorialStep3StageOneInvoke()
    {
        TutorialStep3.Instance.ShowStageOne();
    }

    public void TutorialStep3StageOneEnded()
    {
        // Ends the first tutorial pause started in the Show state, so the player can begin
        // building words.
        pot.State = Pot.PotState.Collect;
        SetState(GameState.Play);
    }

    private void ResetCoins()
    {
        // Coins released by ReleaseCoin are children of the coins container, which is how this
        // finds the ones still flying.
        Coin[] spawnedCoins = coins.gameObject.GetComponentsInChildren<Coin>();
        for (int i = 0; i < spawnedCoins.Length; i++)
        {
            Destroy(spawnedCoins[i].gameObject);
        }
    }

    public void ReleaseCoin(bool aIsSilver, Vector3 aPosition, int aValue, Vector3 aScale)
    {
        // Spawned under the coins container so that ResetCoins can clear it. It flies to a point
        // just right of and above the score button, at z 0.
        Coin coin = Instantiate(aIsSilver ? coinSilverPrefab : coinGoldPrefab, aPosition, transform.rotation, coins.transform);
        coin.target = new Vector3(buttonScore.transform.position.x + 0.62f, buttonScore.transform.position.y + 0.06f, 0.0f);
        coin.scale = aScale;
    }

    private void ResetWishingWellWords()
    {
        WishingWellWord[] spawnedWords = wishingWellWords.gameObject.GetComponentsInChildren<WishingWellWord>();
        for (int i = 0; i < spawnedWords.Length; i++)
        {
            Destroy(spawnedWords[i].gameObject);
        }
    }

    public void ReleaseWishingWellWord()
    {
        // No word flies while the well is full. Otherwise it starts at the board's result text and
        // flies to the well at z 0.
        if (!WishingWellManager.Instance.isFull)
        {
            WishingWellWord wishingWellWordObject = Instantiate(wishingWellWord, board.resultText.transform.position, transform.rotation, wishingWellWords.transform);
            wishingWellWordObject.target = new Vector3(wishingWell.transform.position.x, wishingWell.transform.position.y, 0.0f);
        }
    }
}
