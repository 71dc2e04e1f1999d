/*
 * Shows one pack row in the pack list: name, letter-count label, lock, completion checkbox and an
 * optional pulsing play button. PackWindow sets packIndex, locked, pulse and checkAnimation before
 * it calls Show, which reads the pack from the current world of the shared LevelSet.
 */
using UnityEngine;
using UnityEngine.UI;

public class PackItem : MonoBehaviour
{
    /// <summary>
    /// Row height in UI units, which PackWindow uses both to size the content and to place rows.
    /// </summary>
    public static float PACK_ITEM_HEIGHT = 102;

    public int packIndex;
    public bool locked;
    public bool checkAnimation;
    public bool pulse;

    public Animator checkbox;
    public Animator playButton;

    void Start()
    {
    }

    void Update()
    {
    }

    public void Show(float time, float checkTime)
    {
        LevelSet mainSet = ELSingleton<ApplicationLevelsSettings>.Instance.levelSet;
        int world = mainSet.currentWorld;
        bool packCompleted = mainSet.worlds[world].levelPacks[packIndex].completed;

        Text nameText = transform.Find("LevelName").GetComponent<Text>();
        nameText.text = mainSet.worlds[world].levelPacks[packIndex].name;

        Text stateText = transform.Find("LevelState").GetComponent<Text>();
        // The label is the pack's GetWordsLen value followed by the localized letters suffix.
        stateText.text = mainSet.worlds[world].levelPacks[packIndex].GetWordsLen() + ELSingleton<LanguageSettings>.Instance.getString(LanguageSettings.CONST_TEXT_MENU_LETTERS_MAX);

        checkbox.gameObject.SetActive(packCompleted);
        GameObject lockObject = transform.Find("Lock").gameObject;
        lockObject.SetActive(locked);

        // Only a row flagged for the check animation gets the delayed Show trigger; any other row
        // jumps straight to the Showed state.
        if (checkTime > 0 && checkAnimation)
            Invoke("ShowInvoke", time);
        else
            checkbox.Play("Showed");

        if (pulse)
            playButton.SetTrigger("Pulse");
    }

    public void ShowInvoke()
    {
        checkbox.SetTrigger("Show");
    }
}
