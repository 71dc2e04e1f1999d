using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row in the level list. Its fields are set by LevelWindow before Show is called; the click
/// handler is bound by LevelWindow to the row's CommonButton.
/// </summary>
public class LevelItem : MonoBehaviour
{
    public static float LEVEL_ITEM_HEIGHT = 102;

    public int levelIndex;
    public bool locked;
    public bool pulse;

    public Animator checkbox;
    public Animator playButton;

    public void Show(float time)
    {
        LevelSet mainSet = ELSingleton<ApplicationLevelsSettings>.Instance.levelSet;
        int world = mainSet.currentWorld;
        int pack = mainSet.worlds[world].currentLevelPack;
        Level level = mainSet.worlds[world].levelPacks[pack].levels[levelIndex];

        Text nameText = transform.Find("LevelName").GetComponent<Text>();
        nameText.text = level.name;

        Text stateText = transform.Find("LevelState").GetComponent<Text>();
        stateText.text = ELSingleton<LanguageSettings>.Instance.getString(level.completed ? LanguageSettings.CONST_TEXT_MENU_COMPLEATE : LanguageSettings.CONST_TEXT_MENU_NOT_SOLVED);

        checkbox.gameObject.SetActive(level.completed);
        GameObject lockObject = transform.Find("Lock").gameObject;
        lockObject.SetActive(locked);

        // The checkmark of a solved level animates in once this row's turn comes.
        if (level.completed)
            Invoke("ShowInvoke", time);

        if (pulse)
            playButton.SetTrigger("Pulse");
    }

    public void ShowInvoke()
    {
        checkbox.SetTrigger("Show");
    }
}
