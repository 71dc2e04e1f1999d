/*
 * Drives a UI button's Animator through its show, hide, press and pop states, and handles
 * EventSystem pointer events. Pointer down and up set the Select and Unselect triggers. A click
 * plays an optional sound, optionally calls FyberManager, then invokes OnClick. All pointer
 * handling is gated by isClickable, and the animation methods look up the Animator on the same
 * GameObject on each call.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class CommonButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{
    public UnityEvent OnClick;
    public AudioClip clickSound;
    public bool isClickable = true;
    public bool haveShowAnimation = true;
    public bool isFyberTapUIInterstitial = true;

    public void Show(float delay)
    {
        Animator ani = this.gameObject.GetComponent<Animator>();

        // Clearing pending triggers first keeps an earlier Show, Select or Unselect from firing
        // after the state is forced.
        ani.ResetTrigger("Show");
        ani.ResetTrigger("Select");
        ani.ResetTrigger("Unselect");

        if (haveShowAnimation)
        {
            ani.Play("Hided");
            // The Show trigger is set later by ShowInvoke, which Invoke finds by name, so renaming
            // ShowInvoke silently breaks the delayed show.
            this.Invoke("ShowInvoke", delay);
        }
        else
        {
            ani.Play("Showed");
        }

        // Child particles are stopped and cleared so that leftovers from an earlier Pop do not
        // appear; Pop restarts them.
        ParticleSystem[] particles = this.gameObject.GetComponentsInChildren<ParticleSystem>();
        foreach (var particle in particles)
        {
            particle.Stop();
            particle.Clear();
        }
    }

    public void Hide()
    {
        Animator ani = this.gameObject.GetComponent<Animator>();
        ani.ResetTrigger("Show");
        ani.ResetTrigger("Select");
        ani.ResetTrigger("Unselect");        
        ani.Play("Hided");
    }

    public void ShowInvoke()
    {
        Animator ani = this.gameObject.GetComponent<Animator>();
        ani.SetTrigger("Show");        
    }

    public void Pop()
    {
        Animator ani = this.gameObject.GetComponent<Animator>();
        ani.SetTrigger("Pop");

        ParticleSystem[] particles = this.gameObject.GetComponentsInChildren<ParticleSystem>();
        foreach (var particle in particles)
        {
            particle.Play();
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (isClickable)
        {
            Animator ani = this.gameObject.GetComponent<Animator>();
            ani.SetTrigger("Select");            
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (isClickable)
        {
            Animator ani = this.gameObject.GetComponent<Animator>();
            ani.SetTrigger("Unselect");            
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (isClickable)
        {
            // Unity's object truth test skips an unassigned or destroyed clip.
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
