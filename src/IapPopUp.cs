/*
 * Shows a purchase-flow message. Callers set RestoreText, which writes into the Text on
 * restoreText, and then call ShowPopUp.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class IapPopUp : CommonPopUp<IapPopUp> {
    public GameObject restoreText;

    public string RestoreText {
        set { restoreText.GetComponent<Text>().text = value; }
    }

    private void Update() {
        // Detect for Android back button
        if(Input.GetKeyDown(KeyCode.Escape)) {
            ExitButton();
        }
    }

    public void ExitButton() {
        HidePopUp();
    }
}
