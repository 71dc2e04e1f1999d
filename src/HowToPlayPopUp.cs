/*
 * Shows static help; the Back button and the Android back key both just hide it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class HowToPlayPopUp : CommonPopUp<HowToPlayPopUp> {
    private void Update() {
        // Detect for Android back button
        if(Input.GetKeyDown(KeyCode.Escape)) {
            BackButton();
        }
    }

    public void BackButton() {
        HidePopUp();
    }
}
