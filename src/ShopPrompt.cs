using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A prompt pointing at the shop, shown at one level named by the live config for a while after
/// the buttons are enabled.
/// </summary>
public class ShopPrompt : MonoBehaviour
{
    public Text text;

    public void Reset()
    {
        CancelInvoke();
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Config counts from 1 while arguments count from 0, as in RemoveAdsPopUp.
    /// </summary>
    public void Show(int aWorld, int aPack, int aLevel)
    {
        if (aWorld == (ELSingleton<ApplicationLiveXmlSettings>.Instance.shopPromptConfig.world - 1) &&
            aPack == (ELSingleton<ApplicationLiveXmlSettings>.Instance.shopPromptConfig.pack - 1) &&
            aLevel == (ELSingleton<ApplicationLiveXmlSettings>.Instance.shopPromptConfig.level - 1))
        {
            if (ELSingleton<ApplicationSettings>.Instance.gameVersion == GameVersion.FreeWithAds)
            {
                this.text.text = ELSingleton<LanguageSettings>.Instance.getString(LanguageSettings.CONST_TEXT_GAME_SHOP_PROMPT_FREE_WITH_ADS_TEXT);
            }
            else
            {
                this.text.text = ELSingleton<LanguageSettings>.Instance.getString(LanguageSettings.CONST_TEXT_GAME_SHOP_PROMPT_PAID_NO_ADS_TEXT);
            }

            this.gameObject.SetActive(true);
            Animator animator = this.gameObject.GetComponent<Animator>();
            animator.SetTrigger("Show");

            // Invoke looks the method up by name, so renaming HideInvoke silently keeps the prompt up.
            CancelInvoke();
            Invoke("HideInvoke", ELSingleton<ApplicationLiveXmlSettings>.Instance.shopPromptConfig.time);
        }
    }

    private void HideInvoke()
    {
        Animator animator = this.gameObject.GetComponent<Animator>();
        animator.SetTrigger("Hide");
    }

    /// <summary>
    /// Called from the end of the Hide animation to deactivate the prompt.
    /// </summary>
    public void HideEnded()
    {
        this.gameObject.SetActive(false);
    }
}
