/*
 * Time-limited coin offer. Check starts the offer once the session count reaches the configured
 * value, then switches it between active and inactive on live-config timers, saving each change.
 * Its return value tells whether the offer is on right now. ShowPopUp fills in the first
 * special-offer product with a doubled price shown beside the real one. Update ticks the
 * countdown, and buying ends the offer for good.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class SpecialOfferPopUp : CommonPopUp<SpecialOfferPopUp>
{
    public Text messageText;
    public Text timeText;
    public Text itemCoinsText;
    public Text itemPriceText;
    public CommonButtonText buyBytton;

    public bool isAvailable;
    /// <summary>
    /// Set once the offer has started or been bought, so the session trigger in Check fires only
    /// once.
    /// </summary>
    public bool isTriggered;
    public bool isActive;

    public int lastTime;

    // Use this for initialization
    void Awake()
    {
        isAvailable = false;
        isTriggered = false;
        isActive = false;
        lastTime = 0;
    }

    // Update is called once per frame
    void Update()
    {
        timeText.text = GetTimeString();

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ExitButton();
        }
    }

    public void ShowPopUp()
    {
        int index = -1;

        for (int i = 0; i < ELSingleton<ApplicationLiveXmlSettings>.Instance.iaps.Count; i++)
        {
            if (ELSingleton<ApplicationLiveXmlSettings>.Instance.iaps[i].type == ApplicationLiveXmlSettings.IapType.SpecialOffer)
            {
                index = i;
                break;
            }
        }

        if (index != -1)
        {

            messageText.text = ELSingleton<LanguageSettings>.Instance.getString(LanguageSettings.CONST_TEXT_SPECIAL_OFFER_POP_UP);
            itemCoinsText.text = ELSingleton<ApplicationLiveXmlSettings>.Instance.iaps[index].amount.ToString();

            string tStrPrice = ELSingleton<IapManager>.Instance.getPriceString(ELSingleton<ApplicationLiveXmlSettings>.Instance.iaps[index].iap);
            if (tStrPrice != null)
            {
                // The numeric price is formatted to two decimals, doubled, and swapped into the
                // store string in both dot and comma form, e.g. "$1.99" shows "$3.98" and "1,99 €"
                // shows "3,98 €". The buy button keeps the real price, and a store string written
                // another way is left unchanged.
                string tStrNoChargePrice = ELSingleton<IapManager>.Instance.getPrice( ELSingleton<ApplicationLiveXmlSettings>.Instance.iaps[index].iap ).ToString( "F2");
                string tStrNewChargePrice = (ELSingleton<IapManager>.Instance.getPrice(ELSingleton<ApplicationLiveXmlSettings>.Instance.iaps[index].iap) * 2).ToString("F2");
                string tStrNoChargePriceWComma = tStrNoChargePrice.Replace( '.', ',');
                string tStrNewChargePriceWComma = tStrNewChargePrice.Replace( '.', ',');
                
                itemPriceText.text = tStrPrice;
                itemPriceText.text = itemPriceText.text.Replace(tStrNoChargePrice, tStrNewChargePrice);
                itemPriceText.text = itemPriceText.text.Replace(tStrNoChargePriceWComma, tStrNewChargePriceWComma);
                buyBytton.Text = tStrPrice;
            }
        }
        
        base.ShowPopUp();
    }

    public bool Check()
    {
        if (isAvailable)
        {
            if (isActive)
            {
                // An active offer ends once now exceeds lastTime + timerOn. For example, with
                // lastTime 1000 and timerOn 3600, the offer turns off at 4601, lastTime becomes
                // 4601, and the offer returns after 4601 + timerOff.
                if (ApplicationSettings.GetEpochTime() > lastTime + ELSingleton<ApplicationLiveXmlSettings>.Instance.specialOfferConfig.timerOn)
                {
                    isActive = false;
                    // The new phase counts from the current time, not from the planned end, so one
                    // call moves at most one phase however long the app was away.
                    lastTime = ApplicationSettings.GetEpochTime();
                    ELSingleton<ApplicationSettings>.Instance.Save();
                }
            }
            else
            {
                if (ApplicationSettings.GetEpochTime() > lastTime + ELSingleton<ApplicationLiveXmlSettings>.Instance.specialOfferConfig.timerOff)
                {
                    isActive = true;
                    lastTime = ApplicationSettings.GetEpochTime();
                    ELSingleton<ApplicationSettings>.Instance.Save();
                }
            }
        }
        else
        {
            // This fires only while isTriggered is false: the first session at or above the
            // configured one makes the offer available and active, and shows it.
            if (!isTriggered && ELSingleton<ApplicationSettings>.Instance.applicationSettings.session >= ELSingleton<ApplicationLiveXmlSettings>.Instance.specialOfferConfig.session)
            {
                isAvailable = true;
                isTriggered = true;
                isActive = true;
                lastTime = ApplicationSettings.GetEpochTime();

                ELSingleton<ApplicationSettings>.Instance.Save();
                ShowPopUp();
            }
        }

        return isActive;
    }

    public void ExitButton()
    {
        HidePopUp();
        ELSingleton<GameController>.Instance.SpecialOfferPopUpEnded();
    }

    public void BuyButton()
    {
        for (int i = 0; i < ELSingleton<ApplicationLiveXmlSettings>.Instance.iaps.Count; i++)
        {
            if (ELSingleton<ApplicationLiveXmlSettings>.Instance.iaps[i].type == ApplicationLiveXmlSettings.IapType.SpecialOffer)
            {
                ELSingleton<IapManager>.Instance.BuyProductID(ELSingleton<ApplicationLiveXmlSettings>.Instance.iaps[i].iap);
                break;
            }
        }
        HidePopUp();
        ELSingleton<GameController>.Instance.SpecialOfferPopUpEnded();
        isAvailable = false;
        // With isTriggered true and isAvailable false, Check neither restarts the offer nor runs
        // its timers again.
        isTriggered = true;
        isActive = false;
        lastTime = 0;

        ELSingleton<ApplicationSettings>.Instance.Save();
    }

    public string GetTimeString()
    {
        int value = 0;
        if (isActive)
        {
            // Seconds left in the active phase, e.g. lastTime 1000, timerOn 3600 and now 2000 give
            // 2600, shown as 00:43:20; when inactive the text shows 00:00:00.
            value = lastTime + ELSingleton<ApplicationLiveXmlSettings>.Instance.specialOfferConfig.timerOn - ApplicationSettings.GetEpochTime();
        }
        return TimeSpan.FromSeconds(value).ToString();
    }
}
