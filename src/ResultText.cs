using UnityEngine;

/// <summary>
/// Sits on the board's result Text, which shows the word being spelled, and plays the outcome of
/// each word on it. The outcome clips end with the text visible, since the next word is shown on
/// the same Text without a reset.
/// </summary>
public class ResultText : MonoBehaviour
{
    public void Init()
    {
        Animator animator = this.gameObject.GetComponent<Animator>();
        animator.Play("Init");
    }

    public void Valid()
    {
        Animator animator = this.gameObject.GetComponent<Animator>();
        animator.SetTrigger("Valid");
    }

    public void Invalid()
    {
        Animator animator = this.gameObject.GetComponent<Animator>();
        animator.SetTrigger("Invalid");
    }

    /// <summary>
    /// Used for a word already found, on the board or for the wishing well.
    /// </summary>
    public void Repeat()
    {
        Animator animator = this.gameObject.GetComponent<Animator>();
        animator.SetTrigger("Repeat");
    }

    public void WishingWell()
    {
        Animator animator = this.gameObject.GetComponent<Animator>();
        animator.SetTrigger("WishingWell");
    }
}
