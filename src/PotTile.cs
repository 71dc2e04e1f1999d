using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// One letter of the pot. It hands its pointer events to pot, which decides what they mean, and
/// shows its letter, whether it is picked (Select and Unselect triggers) and whether it is locked
/// (grayed out).
/// </summary>
public class PotTile : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler, IPointerUpHandler
{
    public GameObject background;
    public GameObject letter;
    public GameObject special;
    public Pot pot;

    private bool isPicked;
    private bool isLocked;

    public string Letter
    {
        get { return this.letter.GetComponent<Text>().text; }
        set { this.letter.GetComponent<Text>().text = value; }
    }

    public bool IsPicked
    {
        get { return this.isPicked; }
        set
        {
            this.isPicked = value;

            Animator animator = this.gameObject.GetComponent<Animator>();
            animator.SetTrigger(this.isPicked ? "Select" : "Unselect");
        }
    }

    /// <summary>
    /// Halves both brightness and alpha while locked, as BoardTile grays out a word.
    /// </summary>
    public bool IsLocked
    {
        get { return this.isLocked; }
        set
        {
            this.isLocked = value;

            if (this.isLocked)  this.background.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
            else                this.background.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        }
    }

    public bool IsSpecial
    {
        set { this.special.SetActive(value); }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        this.pot.TileDown(this);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        this.pot.TileEnter(this);
    }

    /// <summary>
    /// The release comes to the tile that took the press, wherever the pointer is now.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        this.pot.TileUp();
    }
}
