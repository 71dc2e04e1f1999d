/*
 * Settings popup. ShowPopUp refreshes the like-reward badge, the version label, the mute
 * checkmarks and an optional build-info block before showing. The buttons toggle the music and
 * sound mutes and save, pay the like reward once and open the like page, chain into the
 * how-to-play popup, restore purchases, and open the feedback and other pages. Escape closes the
 * popup.
 */
using UnityEngine;

public class SettingsPopUp : CommonPopUp<SettingsPopUp>
{

    public CommonCheckbox musicButton;
    public CommonCheckbox sfxButton;
    public GameObject prizeLike;
    public UnityEngine.UI.Text prizeText;
    public UnityEngine.UI.Text buildInfo;
    public UnityEngine.UI.Text versionText;
    public GameObject[] buttons;
    public bool fbLikeConsumed;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ExitButton();
        }
    }

    public override void ShowPopUp()
    {
        // The reward badge stays hidden once the like reward has been paid.
        prizeLike.SetActive(!fbLikeConsumed);
        prizeText.text = string.Empty + ELSingleton<ApplicationLiveXmlSettings>.Instance.fbLikeSettings.prize;

        // Any other game version leaves versionText unchanged.
        if (ELSingleton<ApplicationSettings>.Instance.gameVersion == GameVersion.FreeWithAds)
        {
            versionText.text = ELSingleton<LanguageSettings>.Instance.getString(LanguageSettings.CONST_TEXT_MENU_FREE_WITH_ADS_VERSION);
        }
        else if (ELSingleton<ApplicationSettings>.Instance.gameVersion == GameVersion.PaidNoAds)
        {
            versionText.text = ELSingleton<LanguageSettings>.Instance.getString(LanguageSettings.CONST_TEXT_MENU_PAID_NO_ADS_VERSION);
        }

        base.ShowPopUp();
        // checkMark mirrors the mute flag, so a set checkmark means muted.
        musicButton.checkMark = ELSingleton<AudioManager>.Instance.musicMute;
        sfxButton.checkMark = ELSingleton<AudioManager>.Instance.sfxMute;

        buttons[1].SetActive(false);
        string s = string.Empty;
        s += Application.version + "\n";
        s += ELSingleton<ApplicationSettings>.Instance.deploymentEnviroment + "\n";
        s += ELSingleton<ApplicationSettings>.Instance.gameVersion + "\n";
        s += ELSingleton<ApplicationSettings>.Instance.deploymentSettings.configURL + "\n";
        // Cheats reads true when level progress tracking is off.
        s += "Cheats: " + !ELSingleton<ApplicationSettings>.Instance.deploymentSettings.trackLevelProgress + "\n";
        s += BuildDate.ToString() + "\n";
        buildInfo.text = s;
        // The block is built every time but is shown only when the deployment settings enable
        // build info.
        buildInfo.gameObject.SetActive(ELSingleton<ApplicationSettings>.Instance.deploymentSettings.buildInfo);
    }

    public void LikeUsAction()
    {
        // fbLikeConsumed makes the prize one-time, while the page below opens on every press.
        if (!fbLikeConsumed)
        {
            fbLikeConsumed = true;
            ELSingleton<ApplicationSettings>.Instance.AddCoins(ELSingleton<ApplicationLiveXmlSettings>.Instance.fbLikeSettings.prize);
            ELSingleton<MainMenuController>.Instance.ScoreButtonUpdate();
            ELSingleton<MainMenuController>.Instance.SetupButtons(false);
        }

        float t = Time.timeSinceLevelLoad;
        Application.OpenURL(ELSingleton<ApplicationLiveXmlSettings>.Instance.fbLikeSettings.fbNativeLike);
        if ((Time.timeSinceLevelLoad - t) <= 1f)
        {
            Application.OpenURL(ELSingleton<ApplicationLiveXmlSettings>.Instance.fbLikeSettings.fbLike);
        }
    }

    public void LikeButton()
    {
        prizeLike.SetActive(false);
        LikeUsAction();
    }

    public void MusicButton()
    {
        ELSingleton<AudioManager>.Instance.musicMute = !ELSingleton<AudioManager>.Instance.musicMute;
        // Unmuting restarts the main menu music; muting does nothing more here.
        if (!ELSingleton<AudioManager>.Instance.musicMute)
        {
            ELSingleton<AudioManager>.Instance.PlayMusic(ELSingleton<MainMenuController>.Instance.music, true);
        }
        ELSingleton<ApplicationSettings>.Instance.Save();
        musicButton.checkMark = ELSingleton<AudioManager>.Instance.musicMute;
    }

    public void SoundButton()
    {
        ELSingleton<AudioManager>.Instance.sfxMute = !ELSingleton<AudioManager>.Instance.sfxMute;
        ELSingleton<ApplicationSettings>.Instance.Save();
        sfxButton.checkMark = ELSingleton<AudioManager>.Instance.sfxMute;
    }

    public void HowToPlayButton()
    {
        // The settings popup hides first and the how-to-play popup follows half a second later.
        // Invoke finds the method by its name string, so renaming HowToPlayButtonInvoke breaks the
        // chain.
        ELSingleton<SettingsPopUp>.Instance.HidePopUp();
        Invoke("HowToPlayButtonInvoke", 0.5f);
    }

    public void HowToPlayButtonInvoke()
    {
        ELSingleton<HowToPlayPopUp>.Instance.ShowPopUp();
    }

    public void LanguageButton()
    {
    }
    
    public void RestoreIAPButton()
    {
        ELSingleton<IapManager>.Instance.RestorePurchases();
        HidePopUp();
    }

    public void FreshGamesButton()
    {
        Application.OpenURL(ELSingleton<ApplicationLiveXmlSettings>.Instance.urlSettings.lantaria);
    }
    
    string MyEscapeURL(string url)
    {
        // EscapeURL turns spaces into '+', which are then swapped for %20, e.g. "a b" becomes
        // "a%20b".
        return WWW.EscapeURL(url).Replace("+","%20");
    }

    public void ContactButton()
    {
        string ticketID = "Word Ranch Feedback ";

        byte[] randomBytes = new byte[4];

        // Each random byte becomes two hex digits, e.g. 10 gives "A", padded to "0A", and is
        // appended after the fixed prefix.
        for (int i = 0; i < 4; i++)
        {
            randomBytes[i] = (byte)Random.Range(0, 255);
            ticketID += randomBytes[i].ToString("X").PadLeft(2, '0');
        }

        string key = "ID";
        // The first ID is stored under "ID" and reused afterwards, so a newly built ID is dropped
        // whenever a stored one exists.
        if (PlayerPrefs.HasKey(key))
        {
            ticketID = PlayerPrefs.GetString(key);
        }
        else
        {
            PlayerPrefs.SetString(key, ticketID);
            PlayerPrefs.Save();
        }

        // The current date is added on each call and is never stored.
        ticketID += "_" + System.DateTime.Now.ToString("MM-dd-yyyy");

        string QUERY_FIELD_TICKET = MyEscapeURL(ticketID);
        string FORM_FEEDBACK = MyEscapeURL(string.Empty);
        // The contact template receives the escaped ticket as {0} and an empty feedback field as
        // {1}.
        Application.OpenURL(string.Format(ELSingleton<ApplicationLiveXmlSettings>.Instance.urlSettings.contact, QUERY_FIELD_TICKET, FORM_FEEDBACK));
    }

    public void ExitButton()
    {
        HidePopUp();
    }
}
