/*
 * A progress bar with an icon, a label and a fill image, whose appearance is driven by its
 * Animator.
 */
using UnityEngine;
using UnityEngine.UI;

public class Progress : MonoBehaviour
{
    public Image icon;
    public Text text;
    public Image bar;
    public float value;

    void Start()
    {

    }

    void Update()
    {

    }

    public void Show(float time)
    {

        Animator anim = gameObject.GetComponent<Animator>();
        anim.Play("Init");
        // Init resets the animation at once. The Show trigger fires after time seconds and is
        // skipped if the bar was deactivated in the meantime.
        Invoke("ShowInvoke", time);
    }

    public void ShowInvoke()
    {

        if (gameObject.activeInHierarchy)
        {
            Animator anim = gameObject.GetComponent<Animator>();
            anim.SetTrigger("Show");
        }
    }

    public void SetValue(Sprite aicon, string atext, float avalue)
    {
        if (aicon != null) icon.sprite = aicon;
        text.text = atext;
        // The fill is mapped into 0.1..1 so the bar never looks empty: 0 gives 0.1 and 0.5 gives
        // 0.55.
        bar.fillAmount = avalue * 0.9f + 0.1f;
    }
}
