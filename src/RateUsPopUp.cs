/*
 * Rate-the-app prompt with an optional one-time coin reward. The game path counts triggers against
 * live thresholds and shows the prompt when one is due, while the menu path shows it on request.
 * Both paths set up either the coin text and button or the plain ones. Rating opens the review
 * page for the configured shop and pays the reward once. Both buttons report usage and views to
 * analytics, and the rate button also reports where the prompt came from.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class RateUsPopUp : CommonPopUp<RateUsPopUp>
{

    public UnityEngine.UI.Text rateText;
    public GameObject rateButtonCoins;
    public GameObject rateButton;
    public Text coinsText;
    /// <summary>
    /// Version the counters below belong to; AfterLoad compares it with the running app version.
    /// </summary>
    public string lastVersion = string.Empty;
    public bool consumed;
    public bool showed;
    /// <summary>
    /// Calls of ShowRateItGame since the last game-path show; it is reset on each such show and on
    /// a version change.
    /// </summary>
    public int trigers;
    /// <summary>
    /// Number of game-path shows, sent with each usage event; nothing here resets it, so it carries
    /// across versions.
    /// </summary>
    public int views;

    private RateUsOrigin origin;
    private string levelName;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ExitButton();
        }
    }

    public void AfterLoad()
    {
        // A new app version clears the reward flag, the shown flag and the trigger count, so the
        // prompt cycle starts over.
        if (!string.Equals(Application.version, lastVersion))
        {
            consumed = false;
            showed = false;
            trigers = 0;
        }

        lastVersion = Application.version;
    }

    public bool ShowRateItGame(string aLevelName)
    {
        RateItSettings settings = ELSingleton<ApplicationLiveXmlSettings>.Instance.rateItSettings;
        trigers++;

        // firstShow applies until the first show and show applies afterwards, e.g. firstShow 3 and
        // show 5 put the prompt on the 3rd call, then on every 5th call after that. Once consumed
        // is set, the counter keeps climbing but nothing is shown.
        if ((trigers >= settings.firstShow && !showed) ||
            (trigers >= settings.show && showed))
        {


            if (!consumed)
            {
                rateText.text = ELSingleton<LanguageSettings>.Instance.getString((settings.coins > 0) ? LanguageSettings.CONST_TEXT_MENU_RATE_IT_COINS : LanguageSettings.CONST_TEXT_MENU_RATE_IT_NO_COINS);
                coinsText.text = string.Empty + settings.coins;
                if (settings.coins > 0)
                {
                    rateButton.SetActive(false);
                    rateButtonCoins.SetActive(true);
                }
                else
                {
                    rateButton.SetActive(true);
                    rateButtonCoins.SetActive(false);
                }

                ShowPopUp();
                trigers = 0;
                showed = true;
                views++;

                origin = RateUsOrigin.Game;
                levelName = aLevelName;

                // false means the prompt is now up, and its buttons call SuccessLevelNormalNext
                // when GameController is active; true means nothing was shown.
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Unlike the game path, this shows even after the reward is consumed and leaves the counters
    /// untouched.
    /// </summary>
    public void ShowRateItInMenu()
    {
        RateItSettings settings = ELSingleton<ApplicationLiveXmlSettings>.Instance.rateItSettings;

        // With a coin reward, the coin text and button are shown; otherwise the plain text and
        // plain button.
        rateText.text = ELSingleton<LanguageSettings>.Instance.getString((settings.coins > 0) ? LanguageSettings.CONST_TEXT_MENU_RATE_IT_COINS : LanguageSettings.CONST_TEXT_MENU_RATE_IT_NO_COINS);
        coinsText.text = string.Empty + settings.coins;
        if (settings.coins > 0)
        {
            rateButton.SetActive(false);
            rateButtonCoins.SetActive(true);
        }
        else
        {
            rateButton.SetActive(true);
            rateButtonCoins.SetActive(false);
        }

        ShowPopUp();

        origin = RateUsOrigin.Menu;
    }

    public void RateAction()
    {
        // Only three shop versions open a review page; any other version opens nothing but still
        // pays the reward below.
        if (ELSingleton<ApplicationSettings>.Instance.shopVersion == ShopVersion.GooglePlay)
        {
            Application.OpenURL("market://details?id=" + ELSingleton<ApplicationLiveXmlSettings>.Instance.rateItSettings.androidAppId);
        }
        else if (ELSingleton<ApplicationSettings>.Instance.shopVersion == ShopVersion.IOS)
        {
            Application.OpenURL("itms-apps://itunes.apple.com/app/id" + ELSingleton<ApplicationLiveXmlSettings>.Instance.rateItSettings.iosAppId + "?action=write-review");
        }
        else if (ELSingleton<ApplicationSettings>.Instance.shopVersion == ShopVersion.Amazon)
        {
            Application.OpenURL("amzn://apps/android?p=" + ELSingleton<ApplicationLiveXmlSettings>.Instance.rateItSettings.androidAppId);
        }

        // consumed makes the reward one-time; score displays are refreshed only on controllers
        // that are enabled.
        if (!consumed)
        {
            consumed = true;
            ELSingleton<ApplicationSettings>.Instance.AddCoins(ELSingleton<ApplicationLiveXmlSettings>.Instance.rateItSettings.coins);

            if (ELSingleton<MainMenuController>.Instance.enabled)
            {
                ELSingleton<MainMenuController>.Instance.ScoreButtonUpdate();
                ELSingleton<MainMenuController>.Instance.RateUsButtonEndAction();
            }

            if (ELSingleton<GameController>.Instance.enabled)
            {
                ELSingleton<GameController>.Instance.ButtonScoreTextUpdate(false);
            }
        }
    }

    public void RateButton()
    {
        RateAction();
        HidePopUp();

        if (ELSingleton<GameController>.Instance.isActiveAndEnabled)
        {
            ELSingleton<GameController>.Instance.SuccessLevelNormalNext();
        }

        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("usage", "yes");
        parameters.Add("views", views);
        ELSingleton<AnalyticsManager>.Instance.Event("rateItUsage", parameters);

        parameters = new Dictionary<string, object>();
        // levelName holds the level from the last game-path show; a menu show reports the session
        // number instead, e.g. "main menu 12".
        parameters.Add("location", (origin == RateUsOrigin.Game) ? levelName : ("main menu " + ELSingleton<ApplicationSettings>.Instance.applicationSettings.session));
        ELSingleton<AnalyticsManager>.Instance.Event("rateItLocations", parameters);
    }

    public void ExitButton()
    {
        HidePopUp();

        if (ELSingleton<GameController>.Instance.isActiveAndEnabled)
        {
            ELSingleton<GameController>.Instance.SuccessLevelNormalNext();
        }

        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("usage", "no");
        parameters.Add("views", views);
        ELSingleton<AnalyticsManager>.Instance.Event("rateItUsage", parameters);
    }

    enum RateUsOrigin
    {
        Game,
        Menu
    }
}
