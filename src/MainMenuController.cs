/*
 * Runs the main menu: it refreshes the overall progress bar and coin count, picks which promotion
 * buttons appear, and sends taps to the application controller and pop-ups. ShowWindow fills these
 * widgets and calls SetupButtons in tutorial mode while the tutorial is unfinished, then staggers
 * the show animations. The rate and like actions call SetupButtons again, so the next promotion in
 * its order takes the freed place. ReleaseCoin spawns coins aimed at the score button.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuController : ELWindow<MainMenuController>
{
    public GameObject[] tutorialButtons;
    public Coin coinPrefab;

    public GameObject rateButton;
    public GameObject ratePrize;
    public Text ratePrizeText;
    public GameObject likeButton;
    public GameObject likePrize;
    public Text likePrizeText;
    public GameObject propeler;

    public GameObject removeAdsButton;
    public GameObject facebookInviteButton;
    public Progress progress;
    public CommonButtonText scoreButton;
    public GameObject coins;

    public AudioClip music;

    void Start()
    {
        base.Start();
    }

    void Update()
    {
        // Spins the propeller at 16 degrees per second around z; multiplying by frame time keeps
        // the speed independent of frame rate.
        propeler.transform.Rotate(new Vector3(0, 0, -Time.deltaTime*16));

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape quits only when neither the settings pop-up nor the how-to-play pop-up is
            // open.
            if (!ELSingleton<SettingsPopUp>.Instance.isActiveAndEnabled&& !ELSingleton<HowToPlayPopUp>.Instance.isActiveAndEnabled)
                Application.Quit();
        }
    }

    public void ShowWindow()
    {
        int worldLevels = ELSingleton<ApplicationLevelsSettings>.Instance.levelSet.GetLevelsCount(false);
        int completeLevels = ELSingleton<ApplicationLevelsSettings>.Instance.levelSet.GetLevelsCount(true);
        progress.SetValue(null, string.Format("{0}/{1}", completeLevels, worldLevels), 1.0f * completeLevels / worldLevels);

        ScoreButtonUpdate();

        ELSingleton<MainMenuController>.Instance.SetupButtons(!ELSingleton<TutorialManager>.Instance.IsCompleted);

        base.ShowWindow();

        Component[] buttons = gameObject.GetComponentsInChildren<CommonButton>();
        // Unlike the list windows, every button and progress bar here gets its own 0.1 second step
        // from 0.5, whether active or not.
        float time = 0.5f;
        foreach (CommonButton button in buttons)
        {
            button.Show(time);
            time += 0.1f;
        }

        buttons = gameObject.GetComponentsInChildren<Progress>();
        foreach (Progress prog in buttons)
        {
            prog.Show(time);
            time += 0.1f;
        }
    }

    public void SetupButtons(bool tutorial)
    {
        // Prize labels are refreshed from the live settings on each call.
        likePrizeText.text = "" + ELSingleton<ApplicationLiveXmlSettings>.Instance.fbLikeSettings.prize;
        ratePrizeText.text = "" + ELSingleton<ApplicationLiveXmlSettings>.Instance.rateItSettings.coins;

        foreach (GameObject button in tutorialButtons)
        {
            // These buttons are hidden during the tutorial and all shown afterwards.
            button.SetActive(!tutorial);
        }

        likePrize.SetActive(!ELSingleton<SettingsPopUp>.Instance.fbLikeConsumed);
        // The rate prize badge needs both an unconsumed rating and a coin reward above zero.
        ratePrize.SetActive(!ELSingleton<RateUsPopUp>.Instance.consumed && ELSingleton<ApplicationLiveXmlSettings>.Instance.rateItSettings.coins >0);
        // In tutorial mode the rate, like, remove-ads and invite buttons keep whatever active
        // state they already had.
        if (!tutorial)
        {
            FacebookInviteButtonUpdate();

            // At most one promotion button is shown, in priority order: rate until consumed, then
            // like until consumed, then remove-ads while an ad is available, otherwise none.
            if (!ELSingleton<RateUsPopUp>.Instance.consumed)
            {
                rateButton.SetActive(true);
                likeButton.SetActive(false);
                removeAdsButton.SetActive(false);
            }
            else if (!ELSingleton<SettingsPopUp>.Instance.fbLikeConsumed)
            {
                rateButton.SetActive(false);
                likeButton.SetActive(true);
                removeAdsButton.SetActive(false);
            }
            else if (ELSingleton<FyberManager>.Instance.IsAdAvailable)
            {
                rateButton.SetActive(false);
                likeButton.SetActive(false);
                removeAdsButton.SetActive(true);
            }
            else
            {
                rateButton.SetActive(false);
                likeButton.SetActive(false);
                removeAdsButton.SetActive(false);
            }
        }
    }

    public void PlayButton()
    {
        // Until the tutorial is completed, Play goes to the ranch and logs a tutorialComplete
        // analytics event tagged mainMenu.
        if (!ELSingleton<TutorialManager>.Instance.IsCompleted)
        {
            ELSingleton<ApplicationController>.Instance.ShowRanchAfterMainMenu();

            System.Collections.Generic.Dictionary<string, object> event_params = new System.Collections.Generic.Dictionary<string, object>();
            event_params.Add("tutorialComplete", "mainMenu");
            ELSingleton<AnalyticsManager>.Instance.Event("tutorialComplete", event_params);
        }
        else
        {
            //box level select
            if (ELSingleton<ApplicationLevelsSettings>.Instance.levelSet.SetNextLevel())
            {
                ELSingleton<ApplicationController>.Instance.ShowGameAfterMainMenu();
            }
            else
            {
                ELSingleton<ApplicationController>.Instance.ShowWorldMenuAfterMenu();
            }
        }
    }

    public void SettingsButton()
    {
        ELSingleton<SettingsPopUp>.Instance.ShowPopUp();
    }

    public void RanchButton()
    {
        ELSingleton<ApplicationController>.Instance.ShowRanchAfterMainMenu();
    }

    public void ScoreButton()
    {
        ELSingleton<GeneralStorePopUp>.Instance.ShowRequest(GeneralStorePopUp.GeneralStoreOrigin.Menu, string.Empty);
    }

    public void RateUsButton()
    {
        ELSingleton<RateUsPopUp>.Instance.ShowRateItInMenu();
    }

    public void RateUsButtonEndAction()
    {
        SetupButtons(false);
        // Like follows rate in SetupButtons' order, so its button is shown at once with no delay.
        likeButton.GetComponent<CommonButton>().Show(0);
    }

    public void LikeUsButton()
    {
        ELSingleton<SettingsPopUp>.Instance.LikeUsAction();
        SetupButtons(false);
        // Remove-ads follows like in SetupButtons' order, so it is shown at once.
        removeAdsButton.GetComponent<CommonButton>().Show(0);
    }

    public void RemoveAdsButton()
    {
        // Buys the first configured product of type RemoveAds; if none is configured, nothing
        // happens.
        for (int i = 0; i < ELSingleton<ApplicationLiveXmlSettings>.Instance.iaps.Count; i++)
        {
            if (ELSingleton<ApplicationLiveXmlSettings>.Instance.iaps[i].type == ApplicationLiveXmlSettings.IapType.RemoveAds)
            {
                ELSingleton<IapManager>.Instance.BuyProductID(ELSingleton<ApplicationLiveXmlSettings>.Instance.iaps[i].iap);
                break;
            }
        }
    }

    public void FacebookInviteButton()
    {
        ELSingleton<FacebookInvitePopUp>.Instance.ShowPopUp();
    }

    public void FacebookInviteButtonUpdate()
    {
        facebookInviteButton.SetActive(ELSingleton<FacebookInvitePopUp>.Instance.isAvailable);
    }

    public void ScoreButtonUpdate()
    {
        scoreButton.Text = "" + ELSingleton<ApplicationSettings>.Instance.GetCoins();
    }

    public void PlayMusic()
    {
        ELSingleton<AudioManager>.Instance.PlayMusic(music, true);
    }

    public void ReleaseCoin(Vector3 aPosition, int aValue, Vector3 aScale)
    {
        // The coin is parented under the coins container and takes this window's rotation.
        Coin coin = Instantiate(coinPrefab, aPosition, transform.rotation, coins.transform);

        // The target is offset from the score button's world position by 0.62 on x and 0.06 on y,
        // with z set to 0.
        Vector3 target = new Vector3(scoreButton.transform.position.x + 0.62f, scoreButton.transform.position.y + 0.06f, 0f);

        coin.target = target;
        coin.scale = aScale;
    }
}
