/*
 * Shows the level-complete popup and chooses which secondary button appears next to Next.
 * ShowPopUp stores the level and the current and next level types, and sets the texts, a random
 * title and the Next sprite. It then enables replay, rate-it, rate-it with coins, rewarded video,
 * or none of them. Every frame, the Next button moves to one of two marks depending on whether any
 * secondary button is visible. NextButton and ReplayButton hand control back to GameController.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class LevelSuccessPopUp : CommonPopUp<LevelSuccessPopUp> {
    private string levelName;
    private LevelType levelCurrentType;
    private LevelType levelNextType;

    /// <summary>
    /// rateItTriggers counts shows since the last rate-it offer. rateItShowed records whether an
    /// offer has happened yet, which switches the threshold from buttonFirst to buttonNext.
    /// </summary>
    public int rateItTriggers;
    public bool rateItShowed;

    public GameObject levelText;
    public GameObject title;
    public GameObject icon;
    public GameObject nextButtonParent;
    public GameObject nextButton;
    public GameObject replayButton;
    public GameObject videoButton;
    public Text videoButtonText;
    public GameObject rateItButton;
    public GameObject rateItButtonCoin;
    public Text rateItButtonCoinText;
    public GameObject[] marks;
    public Sprite[] titles;
    public Sprite[] nextButtons;
    public AudioClip showSound;

    public void UpdateNextButtonPosition() {
        int mark;

        // marks[1] is used when any secondary button is visible, and marks[0] when Next stands
        // alone.
        if(replayButton.activeInHierarchy || rateItButton.activeInHierarchy || rateItButtonCoin.activeInHierarchy || videoButton.activeInHierarchy) {
            mark = 1;
        } else {
            mark = 0;
        }
        nextButtonParent.transform.position = marks[mark].transform.position;
    }

    private void Update() {
        // Detect for Android back button
        if(Input.GetKeyDown(KeyCode.Escape)) {
            NextButton();
        }
        // Runs every frame so the Next button follows buttons hidden after the popup opened, such
        // as by VideoButton or RateButton.
        UpdateNextButtonPosition();
    }

    public void ShowPopUp(string aLevelName, LevelType aLevelCurrentType, LevelType aLevelNextType, int aCoinsCurrent, int aCoinsTotal, bool aIsReplayButton, int aHints) {
        base.ShowPopUp();
        levelName = aLevelName;
        levelCurrentType = aLevelCurrentType;
        levelNextType = aLevelNextType;

        if(aLevelCurrentType == LevelType.Normal) {
            levelText.GetComponent<Text>().text = aLevelName + ELSingleton<LanguageSettings>.Instance.getString(LanguageSettings.CONST_TEXT_GAME_LEVEL_SUCCESS_COMPLETE_NORMAL);
        } else {
            levelText.GetComponent<Text>().text = ELSingleton<LanguageSettings>.Instance.getString(LanguageSettings.CONST_TEXT_GAME_LEVEL_SUCCESS_COMPLETE_SPECIAL_0) + aCoinsCurrent + ELSingleton<LanguageSettings>.Instance.getString(LanguageSettings.CONST_TEXT_GAME_LEVEL_SUCCESS_COMPLETE_SPECIAL_1) + aCoinsTotal + ELSingleton<LanguageSettings>.Instance.getString(LanguageSettings.CONST_TEXT_GAME_LEVEL_SUCCESS_COMPLETE_SPECIAL_2);
        }

        int current = UnityEngine.Random.Range(0, titles.Length);
        // Avoids repeating the title already shown: with three titles and titles[2] on screen, a
        // roll of 2 becomes 0. With a single title, it repeats.
        if(title.gameObject.GetComponent<Image>().sprite == titles[current]) current = (current + 1) % titles.Length;
        title.gameObject.GetComponent<Image>().sprite = titles[current];

        // The next level's type picks the sprite: nextButtons[1] before a special level,
        // nextButtons[0] otherwise.
        if(aLevelNextType  == LevelType.Special) {
            nextButton.gameObject.GetComponent<Image>().sprite = nextButtons[1];
        } else {
            nextButton.gameObject.GetComponent<Image>().sprite = nextButtons[0];
        }

        videoButtonText.text = "" + ELSingleton<FyberManager>.Instance.rewardedVideo.configRewardCoins;

        RateItSettings settings = ELSingleton<ApplicationLiveXmlSettings>.Instance.rateItSettings;

        rateItButtonCoinText.text = "" + settings.coins;

        // Counted on every show, replays included, so replay screens also bring the next rate-it
        // offer closer.
        rateItTriggers++;
        if(aIsReplayButton) {
            icon.SetActive(true);
            replayButton.SetActive(true);
            rateItButton.SetActive(false);
            rateItButtonCoin.SetActive(false);
            videoButton.SetActive(false);
        } else {
            icon.SetActive(false);
            // For example, with buttonFirst 3 and buttonNext 5, rate-it is offered on the third
            // show and then on the fifth show after that, because the counter resets to 0 at each
            // offer.
            if(((rateItTriggers >= settings.buttonFirst) && !rateItShowed) || ((rateItTriggers >= settings.buttonNext) && rateItShowed)) {
                // If the rate popup is already consumed, the counter is not reset and the rewarded
                // video check runs instead.
                if(!ELSingleton<RateUsPopUp>.Instance.consumed) {
                    rateItTriggers = 0;
                    rateItShowed = true;
                    replayButton.SetActive(false);
                    // A positive coin reward selects the button variant that shows the coin
                    // amount.
                    if(settings.coins > 0) {
                        rateItButton.SetActive(false);
                        rateItButtonCoin.SetActive(true);
                    } else {
                        rateItButton.SetActive(true);
                        rateItButtonCoin.SetActive(false);
                    }
                    videoButton.SetActive(false);
                } else if(ELSingleton<FyberManager>.Instance.IsRewardedVideoAvailable(ELSingleton<ApplicationSettings>.Instance.GetCoins(), aHints)) {
                    replayButton.SetActive(false);
                    rateItButton.SetActive(false);
                    rateItButtonCoin.SetActive(false);
                    videoButton.SetActive(true);
                } else {
                    replayButton.SetActive(false);
                    rateItButton.SetActive(false);
                    rateItButtonCoin.SetActive(false);
                    videoButton.SetActive(false);
                }
            } else if(ELSingleton<FyberManager>.Instance.IsRewardedVideoAvailable(ELSingleton<ApplicationSettings>.Instance.GetCoins(), aHints)) {
                replayButton.SetActive(false);
                rateItButton.SetActive(false);
                rateItButtonCoin.SetActive(false);
                videoButton.SetActive(true);
            } else {
                replayButton.SetActive(false);
                rateItButton.SetActive(false);
                rateItButtonCoin.SetActive(false);
                videoButton.SetActive(false);
            }
        }
        UpdateNextButtonPosition();
        ELSingleton<AudioManager>.Instance.PlaySfx(showSound);
    }

    public void NextButton() {
        // Matching types take the normal path; any change of type between this level and the next
        // takes the special path.
        if(levelCurrentType == levelNextType) {
            ELSingleton<GameController>.Instance.SuccessLevelNormalNext();
        } else {
            ELSingleton<GameController>.Instance.SuccessLevelSpecialNext();
        }
        HidePopUp();
        ELSingleton<FyberManager>.Instance.TapNextLevelInterstitial();
        // A video button still visible here was offered but not used.
        if(videoButton.activeInHierarchy) ELSingleton<AnalyticsManager>.Instance.Event("rewardedVideoUsage", new Dictionary<string, object> { { "usage", "not watch" }, { "location", levelName } });
    }

    public void ReplayButton() {
        ELSingleton<GameController>.Instance.SuccessLevelReplay();
        HidePopUp();
        if(videoButton.activeInHierarchy) ELSingleton<AnalyticsManager>.Instance.Event("rewardedVideoUsage", new Dictionary<string, object> { { "usage", "not watch" }, { "location", levelName } });
    }

    public void VideoButton() {
        // Hidden at once so a second tap cannot start another video.
        videoButton.SetActive(false);
        ELSingleton<FyberManager>.Instance.ShowRewardedVideo();
        ELSingleton<FyberManager>.Instance.IsInterstitialShowLocked = true;
        ELSingleton<AnalyticsManager>.Instance.Event("rewardedVideoUsage", new Dictionary<string, object> { { "usage", "watch" }, { "location", levelName } });
    }

    public void RateButton() {
        ELSingleton<RateUsPopUp>.Instance.RateAction();
        rateItButton.SetActive(false);
        rateItButtonCoin.SetActive(false);
    }
}
