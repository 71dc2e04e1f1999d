/*
 * Pointer-driven button that mirrors press and release as "Clicked" and "Unclicked" Animator
 * triggers. On a completed click it plays an optional sound through the shared AudioManager and
 * then raises OnClick. Show and Hide only set Animator triggers. Reset clears all four triggers
 * before jumping to "Init", so no stale trigger fires after the jump.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class CoinButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{
    public UnityEvent OnClick;

    public AudioClip clickSound;

    public void OnPointerDown(PointerEventData eventData)
    {
        Animator anim = gameObject.GetComponent<Animator>();
        anim.SetTrigger("Clicked");
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Animator anim = gameObject.GetComponent<Animator>();
        anim.SetTrigger("Unclicked");
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (clickSound)
        {
            ELSingleton<AudioManager>.Instance.PlaySfx(clickSound);
        }

        // Listeners run whether or not a clickSound is assigned, and always after the sound has
        // been started.
        OnClick.Invoke();
	}

    public void Reset()
    {
        Animator anim = gameObject.GetComponent<Animator>();
        anim.ResetTrigger("Show");
        anim.ResetTrigger("Hide");
        anim.ResetTrigger("Clicked");
        anim.ResetTrigger("Unclicked");
        // Play switches straight to the "Init" state without going through any transition.
        anim.Play("Init");
    }

    public void Show()
    {
        Animator anim = gameObject.GetComponent<Animator>();
        anim.SetTrigger("Show");
    }

    public void Hide()
    {
        Animator anim = gameObject.GetComponent<Animator>();
        anim.SetTrigger("Hide");
    }
}
