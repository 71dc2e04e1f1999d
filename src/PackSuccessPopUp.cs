/*
 * Pack-completion popup. ShowPopUp fills in the world icon, the completed pack's name with a
 * localized suffix, and a random title sprite, then plays a sound. NextButton, which Escape also
 * triggers, hands control back to GameController and then hides the popup. RanchWorldSuccessPopUp
 * reads this popup's titles array too.
 */
using UnityEngine;
using UnityEngine.UI;

public class PackSuccessPopUp : CommonPopUp<PackSuccessPopUp>
{

    public GameObject icon;
    public GameObject packText;
    public GameObject title;
    public Sprite[] titles;
    public AudioClip showSound;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            NextButton();
        }
    }

    public void ShowPopUp(string aPackName, int aWorldIndex)
    {
        ShowPopUp();

        Sprite[] icons = ELSingleton<ApplicationLevelsSettings>.Instance.worldIcons;
        // The modulo wraps the world index onto the available icons, e.g. world 6 with 4 icons
        // shows icon 2.
        icon.gameObject.GetComponent<Image>().sprite = icons[aWorldIndex % icons.Length];
        packText.GetComponent<Text>().text = aPackName + ELSingleton<LanguageSettings>.Instance.getString(LanguageSettings.CONST_TEXT_GAME_PACK_SUCCESS_COMPLETE);

        int titleIndex = Random.Range(0, titles.Length);

        // Stepping to the next index keeps the new title from repeating the sprite already on
        // screen.
        if (title.gameObject.GetComponent<Image>().sprite == titles[titleIndex])
        {
            titleIndex = (titleIndex + 1) % titles.Length;
        }

        title.gameObject.GetComponent<Image>().sprite = titles[titleIndex];
        ELSingleton<AudioManager>.Instance.PlaySfx(showSound);
    }

    public void NextButton()
    {
        ELSingleton<GameController>.Instance.SuccessPackNext();
        HidePopUp();
    }
}
