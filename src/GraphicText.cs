using UnityEngine;

/// <summary>
/// The praise shown over the board for a bonus word or for three correct words in a row: one of
/// graphics, picked at random, plays the Show animation and is hidden again at its end.
/// </summary>
public class GraphicText : MonoBehaviour
{
    public GameObject[] graphics;

    public void Reset()
    {
        Animator animator = this.gameObject.GetComponent<Animator>();
        animator.Play("Init");

        ShowEnded();
    }

    public void Show()
    {
        int index = Random.Range(0, this.graphics.Length);
        for (int i = 0; i < this.graphics.Length; ++i)
        {
            this.graphics[i].SetActive(i == index);
        }

        Animator animator = this.gameObject.GetComponent<Animator>();
        animator.SetTrigger("Show");
    }

    /// <summary>
    /// Called from the end of the Show animation.
    /// </summary>
    public void ShowEnded()
    {
        for (int i = 0; i < this.graphics.Length; ++i)
        {
            this.graphics[i].SetActive(false);
        }
    }
}
