/*
 * Pointer-driven construct button whose two ray objects spin in opposite directions while the
 * component is enabled. Press, release and click work as in CoinButton: an optional click sound
 * plays, then the OnClick listeners run. Show enables the component and activates the GameObject
 * before triggering the show animation. Hide disables the component, which stops the ray spin, and
 * triggers the hide animation. Deactivating the object is left to HideEnded.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ConstructButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{
    public GameObject[] ray;
    public UnityEvent OnClick;

    public AudioClip clickSound;
    public AudioClip hitSound;

    void Update()
    {
        // ray[0] and ray[1] are indexed directly, so the array needs at least two entries. A null
        // slot just skips its rotation.
        if(ray[0])
        {
            // Turns 10 degrees per second around Z, scaled by frame time so the speed does not
            // depend on frame rate. ray[1] turns the opposite way at the same rate.
            ray[0].transform.Rotate(new Vector3(0.0f, 0.0f, 10.0f * Time.deltaTime));
        }

        if (ray[1])
        {
            ray[1].transform.Rotate(new Vector3(0.0f, 0.0f, -10.0f * Time.deltaTime));
        }
    }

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

        OnClick.Invoke();
    }

    public void Show()
    {
        // Re-enabling the component restarts the Update-driven ray spin that Hide stopped.
        enabled = true;
        gameObject.SetActive(true);
        Animator anim = gameObject.GetComponent<Animator>();
        anim.SetTrigger("Show");
    }

    public void Hide()
    {
        enabled = false;
        Animator anim = gameObject.GetComponent<Animator>();
        anim.SetTrigger("Hide");
    }

    /// <summary>
    /// The object is deactivated only here. It stays active after Hide until this is called, so the
    /// hide animation can play out.
    /// </summary>
    public void HideEnded()
    {
        gameObject.SetActive(false);
    }

    public void HitSound()
    {
        if(hitSound)
        {
            ELSingleton<AudioManager>.Instance.PlaySfx(hitSound);
        }
    }

    public void PlayParticle()
    {
        // The default overload includes this object's own systems but skips those on inactive
        // children.
        ParticleSystem[] particles = gameObject.GetComponentsInChildren<ParticleSystem>();
        foreach(ParticleSystem particle in particles)
        {
            particle.Play();
        }
    }
}
