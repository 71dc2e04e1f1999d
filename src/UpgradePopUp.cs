/*
 * Forced-upgrade notice. ShowPopUp compares the app version with the live minimum version and
 * shows the popup only when the app is older, returning whether it did. System.Version compares
 * part by part, so 1.2.3 is below 1.10.0, and a malformed string throws. The button opens the
 * store page without closing the popup.
 */
using UnityEngine;

public class UpgradePopUp : CommonPopUp<UpgradePopUp>
{

    public UnityEngine.UI.Text text;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
        }
    }

    public bool ShowPopUp()
    {
        text.text = ELSingleton<LanguageSettings>.Instance.getString(LanguageSettings.CONST_TEXT_MENU_FORCE_NEW_VERSION);

        System.Version currentVersion = new System.Version(Application.version);
        System.Version upgradedVersion = new System.Version(ELSingleton<ApplicationLiveXmlSettings>.Instance.forceUpgradeConfig.version);
        if (currentVersion < upgradedVersion)
        {
            base.ShowPopUp();
            return true;
        }

        return false;
    }

    public void GotItButton()
    {
        Application.OpenURL("market://details?id=" + ELSingleton<ApplicationLiveXmlSettings>.Instance.rateItSettings.androidAppId);
    }
}
