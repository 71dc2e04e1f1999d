using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The clock of a timed special level: a bar that empties with the time left, and the whole
/// seconds left.
/// </summary>
public class Timer : MonoBehaviour
{
    public Image bar;
    public Text text;

    public void SetTime(float aTimeCurrent, float aTimeMax)
    {
        this.bar.fillAmount = aTimeCurrent / aTimeMax;
        // Rounds up as the ticks do, so 4.3 seconds left shows 5 and only 0 shows 0.
        this.text.text = Mathf.CeilToInt(aTimeCurrent).ToString();
    }

    /// <summary>
    /// Played once a second in the last five seconds, with the tick.
    /// </summary>
    public void Pulse()
    {
        Animator animator = this.gameObject.GetComponent<Animator>();
        animator.SetTrigger("Pulse");
    }
}
