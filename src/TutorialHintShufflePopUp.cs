/*
 * Tutorial popup shown during play. ShowPopUp shows the popup, then fills in the localized hint
 * text and the live hint cost. The got-it button or Escape hides it and tells GameController that
 * this tutorial step has ended.
 */
using UnityEngine;

public class TutorialHintShufflePopUp : CommonPopUp<TutorialHintShufflePopUp>
{
    public GameObject hintShuffleText;
    public GameObject hintText;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GotItButton();
        }
    }

    public void ShowPopUp()
    {
        base.ShowPopUp();

        // hintText shows the hint cost from live config.
        hintShuffleText.GetComponent<UnityEngine.UI.Text>().text = ELSingleton<LanguageSettings>.Instance.getString(LanguageSettings.CONST_TEXT_GAME_TUTORIAL_HINT);
        hintText.GetComponent<UnityEngine.UI.Text>().text = ELSingleton<ApplicationLiveXmlSettings>.Instance.hint.cost.ToString();
    }

    public void GotItButton()
    {
        HidePopUp();
        ELSingleton<GameController>.Instance.TutorialHintShufflePopUpEnded();
    }
}
