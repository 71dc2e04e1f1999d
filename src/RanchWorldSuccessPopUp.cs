/*
 * World-completion popup for the ranch screen, built like PackSuccessPopUp and using that popup's
 * title sprites. ShowPopUp takes the world's price from the live level configs as the coin reward
 * and labels it. isShowed blocks a second fill until NextButton runs. NextButton tells RanchWindow
 * to move on, hides the popup, sets up the score display and releases the reward coins.
 */
using UnityEngine;
using UnityEngine.UI;

public class RanchWorldSuccessPopUp : CommonPopUp<RanchWorldSuccessPopUp>
{

    public GameObject icon;
    public GameObject packText;
    public GameObject title;
    public GameObject nextButton;
    public Text priseText;
    public AudioClip showSound;

    private bool isShowed;
    private int coins;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            NextButton();
        }
    }

    public void ShowPopUp(string aPackName, int aWorldIndex)
    {
        if (!isShowed)
        {
            Sprite[] icons = ELSingleton<ApplicationLevelsSettings>.Instance.worldIcons;
            Sprite[] titles = ELSingleton<PackSuccessPopUp>.Instance.titles;

            ShowPopUp();

            icon.gameObject.GetComponent<Image>().sprite = icons[aWorldIndex % icons.Length];
            packText.GetComponent<Text>().text = aPackName + ELSingleton<LanguageSettings>.Instance.getString(LanguageSettings.CONST_TEXT_GAME_WORLD_RANCH_SUCCESS);

            int titleIndex = Random.Range(0, titles.Length);

            if (title.gameObject.GetComponent<Image>().sprite == titles[titleIndex])
            {
                titleIndex = (titleIndex + 1) % titles.Length;
            }

            title.gameObject.GetComponent<Image>().sprite = titles[titleIndex];

            coins = ELSingleton<ApplicationLiveXmlSettings>.Instance.levelConfigs[aWorldIndex].price;
            priseText.text = string.Empty + ELSingleton<ApplicationLiveXmlSettings>.Instance.levelConfigs[aWorldIndex].price;

            ELSingleton<AudioManager>.Instance.PlaySfx(showSound);

            isShowed = true;
        }
    }

    public void NextButton()
    {
        ELSingleton<RanchWindow>.Instance.PopUpNextButton();
        HidePopUp();

        isShowed = false;

        // The score button starts at the current balance minus this reward, e.g. 320 minus 50
        // gives 270, and ReleaseCoin below sends the same 50 from the next button's position.
        ELSingleton<RanchWindow>.Instance.scoreButtonCoins = ELSingleton<ApplicationSettings>.Instance.GetCoins() - coins;
        ELSingleton<RanchWindow>.Instance.scoreButtonUpdate = false;

        ELSingleton<RanchWindow>.Instance.WorldWinAction();
        ELSingleton<RanchWindow>.Instance.ReleaseCoin(nextButton.transform.position, coins, new Vector2(1f, 1f));
    }
}
