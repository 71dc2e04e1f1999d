using UnityEngine;

/// <summary>
/// Made on the score button when a hint is bought: it plays its Show animation once and removes
/// itself at the end of it.
/// </summary>
public class HintCoin : MonoBehaviour
{
    void Start()
    {
        Animator animator = this.gameObject.GetComponent<Animator>();
        animator.Play("Show");
    }

    /// <summary>
    /// Called from the end of the Show animation.
    /// </summary>
    public void ShowEnded()
    {
        Destroy(this.gameObject);
    }
}
