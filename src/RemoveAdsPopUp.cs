/*
 * Offer to buy ad removal, shown at one configured level. ShowPopUp checks the game version, ad
 * availability, the isShown flag and the player's position, then finds the remove-ads product,
 * fills in its price and saves. The yes button starts the purchase, and both buttons hand control
 * back to GameController.
 */
using UnityEngine;
using UnityEngine.UI;

public class RemoveAdsPopUp : CommonPopUp<RemoveAdsPopUp>
{
    public Text text;
    public bool isShown;
    /// <summary>
    /// Index of the remove-ads entry in the live IAP list, or -1 when none has been found.
    /// </summary>
    int iapIndex;

    void Awake()
    {
        isShown = false;
        iapIndex = -1;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ExitButton();
        }
    }

    public bool ShowPopUp(int aWorld, int aPack, int aLevel)
    {
        if (ELSingleton<ApplicationSettings>.Instance.gameVersion == GameVersion.FreeWithAds &&
            ELSingleton<FyberManager>.Instance.IsAdAvailable &&
            !isShown &&
            aWorld == (ELSingleton<ApplicationLiveXmlSettings>.Instance.removeAdsConfig.world - 1) &&
            aPack == (ELSingleton<ApplicationLiveXmlSettings>.Instance.removeAdsConfig.pack - 1) &&
            aLevel == (ELSingleton<ApplicationLiveXmlSettings>.Instance.removeAdsConfig.level - 1))
        {
            for (int i = 0, count = ELSingleton<ApplicationLiveXmlSettings>.Instance.iaps.Count; i < count; i++)
            {
                if (ELSingleton<ApplicationLiveXmlSettings>.Instance.iaps[i].type == ApplicationLiveXmlSettings.IapType.RemoveAds)
                {
                    iapIndex = i;
                    break;
                }
            }
            if (iapIndex == -1)
            {
                return false;
            }

            ShowPopUp();
            string tStrPrice = ELSingleton<IapManager>.Instance.getPriceString(ELSingleton<ApplicationLiveXmlSettings>.Instance.iaps[iapIndex].iap);
            // Without a store price string, the text keeps whatever it showed before.
            if (tStrPrice != null)
            {
                text.text = string.Format(ELSingleton<LanguageSettings>.Instance.getString(LanguageSettings.CONST_TEXT_REMOVE_ADS_POP_UP), tStrPrice);
            }
            isShown = true;
            ELSingleton<ApplicationSettings>.Instance.Save();

            // true means the popup is up and RemoveAdsPopUpEnded will follow from one of its
            // buttons.
            return true;
        }

        return false;
    }

    public void ExitButton()
    {
        HidePopUp();
        ELSingleton<GameController>.Instance.RemoveAdsPopUpEnded();
    }

    public void YesButton()
    {
        if (iapIndex != -1)
        {
            ELSingleton<IapManager>.Instance.BuyProductID(ELSingleton<ApplicationLiveXmlSettings>.Instance.iaps[iapIndex].iap);
        }
        HidePopUp();
        ELSingleton<GameController>.Instance.RemoveAdsPopUpEnded();
    }
}
