/*
 * Shows the wishing well's progress. ShowPopUp stores the level name, fills a bar and a "current /
 * max" label from WishingWellManager, and shows the accept button only when the well is full.
 * Accepting claims the reward for the stored level. Accepting or exiting, including with Escape,
 * hides the pop-up and then notifies GameController.
 */
using UnityEngine;
using UnityEngine.UI;

public class WishingWellPopUp : CommonPopUp<WishingWellPopUp>
{
    public Text messageText;
    public Image barFill;
    public Text pointsText;

    public CommonButton acceptButton;

    private string levelName;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ExitButton();
        }
    }

    public void ShowPopUp(string aLevelName)
    {
        base.ShowPopUp();

        levelName = aLevelName;

        int pointsCurrent = ELSingleton<WishingWellManager>.Instance.pointsCurrent;
        int pointsMax = ELSingleton<WishingWellManager>.Instance.pointsMax;
        bool isFull = ELSingleton<WishingWellManager>.Instance.isFull;
        messageText.text = ELSingleton<LanguageSettings>.Instance.getString(LanguageSettings.CONST_TEXT_GAME_WISHING_WELL_POP_UP_MESSAGE_TEXT);

        // When either value is zero or negative, the bar is hidden, and no division happens when
        // pointsMax is 0.
        if(pointsCurrent > 0 && pointsMax > 0)
        {
            barFill.gameObject.SetActive(true);
            // Multiplying by the float first keeps the division out of integer math. The bar fills
            // to at most 0.897 of the image; for example, 30 of 60 gives 0.4485.
            barFill.fillAmount = 0.897f * pointsCurrent / pointsMax;
        }
        else
        {
            barFill.gameObject.SetActive(false);
        }

        pointsText.text = pointsCurrent + " / " + pointsMax;

        if (isFull)
        {
            acceptButton.gameObject.SetActive(true);
        }
        else
        {
            acceptButton.gameObject.SetActive(false);
        }
    }

    public void AcceptButton()
    {
        // Uses the level name saved in ShowPopUp, so ShowPopUp must run before this.
        ELSingleton<WishingWellManager>.Instance.Claim(levelName);

        HidePopUp();

        ELSingleton<GameController>.Instance.WishingWellPopUpEnded();
    }

    public void ExitButton()
    {
        HidePopUp();

        ELSingleton<GameController>.Instance.WishingWellPopUpEnded();
    }
}
