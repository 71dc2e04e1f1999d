/*
 * A click-only counterpart of CommonButton, with no animations. When isClickable is set, a click
 * plays the optional clickSound, optionally calls TapUIInterstitial, then invokes OnClick.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class CommonClick : MonoBehaviour, IPointerClickHandler
{
    public UnityEvent OnClick;
    public AudioClip clickSound;
    public bool isClickable = true;
    public bool isFyberTapUIInterstitial = true;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (isClickable)
        {
            // An unassigned clip fails Unity's object truth test and is skipped.
            if (clickSound)
            {
                ELSingleton<AudioManager>.Instance.PlaySfx(clickSound);
            }

            if (isFyberTapUIInterstitial)
            {
                ELSingleton<FyberManager>.Instance.TapUIInterstitial();
            }

            OnClick.Invoke();
        }               
    }
}
