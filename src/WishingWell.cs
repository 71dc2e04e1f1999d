using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The well beside the board on normal levels once it is unlocked. Wishing-well words fill its
/// meter, and a tap opens the wishing-well popup. GameController enables it only while a level is
/// played; a disabled well gets no pointer events.
/// </summary>
public class WishingWell : MonoBehaviour, IPointerClickHandler
{
    public Image bar;
    public GameObject full;

    public void Reset()
    {
        this.enabled = false;

        Animator animator = this.gameObject.GetComponent<Animator>();
        animator.Play("Init");
    }

    /// <summary>
    /// Shown only at the start of a level, so it is enabled here; later levels in the same window
    /// are enabled through GameController.EnableWishingWell.
    /// </summary>
    public void Show()
    {
        this.enabled = true;

        Animator animator = this.gameObject.GetComponent<Animator>();
        animator.SetTrigger("Show");
    }

    public void Hide()
    {
        Animator animator = this.gameObject.GetComponent<Animator>();
        animator.SetTrigger("Hide");
    }

    /// <summary>
    /// Updates the meter and shows the full state when the manager reports the well full. A zero
    /// maximum leaves the meter empty.
    /// </summary>
    public void CheckFull()
    {
        int pointsCurrent = ELSingleton<WishingWellManager>.Instance.pointsCurrent;
        int pointsMax = ELSingleton<WishingWellManager>.Instance.pointsMax;

        this.bar.fillAmount = (pointsMax > 0) ? pointsCurrent * 1.0f / pointsMax : 0.0f;
        this.full.SetActive(ELSingleton<WishingWellManager>.Instance.isFull);
    }

    /// <summary>
    /// The manager keeps and saves the points; the meter follows at once.
    /// </summary>
    public void AddPoints(int aPoints)
    {
        ELSingleton<WishingWellManager>.Instance.AddPoints(aPoints);

        CheckFull();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        ELSingleton<GameController>.Instance.WishingWellPopUp();
    }
}
