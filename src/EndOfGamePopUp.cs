using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class EndOfGamePopUp : CommonPopUp<EndOfGamePopUp> {
    public GameObject messageText;

    private void Update() {
        // Detect for Android back button
        if(Input.GetKeyDown(KeyCode.Escape)) {
            ExitButton();
        }
    }

    /// <summary>
    /// Shows the popup with the localized end-of-game message.
    /// </summary>
    public void ShowPopUp() {
        base.ShowPopUp();
        messageText.GetComponent<Text>().text = ELSingleton<LanguageSettings>.Instance.getString(LanguageSettings.CONST_TEXT_GAME_END_OF_GAME_MESSAGE_TEXT);
    }

    /// <summary>
    /// Tells the ranch window to move on before closing, so back and exit both advance.
    /// </summary>
    public void ExitButton() {
        ELSingleton<RanchWindow>.Instance.PopUpNextButtonAction();
        HidePopUp();
    }
}
