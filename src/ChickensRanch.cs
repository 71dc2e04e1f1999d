/*
 * Drives idle animations on two independent timers, each drawn between 0.5 and 2 seconds. When the
 * worm timer runs out, the worm object gets either "Eat" or "Worm" at random. When the head timer
 * runs out, one randomly picked chicken head gets "Head". Awake seeds both countdowns, so nothing
 * fires on the first frame.
 */
using UnityEngine;

public class ChickensRanch : MonoBehaviour
{
    public GameObject chickenWorm;
    public GameObject[] chickenHead;

    private float wormDelay;
    private float headDelay;

    void Awake()
    {
        DelayWorm();
        DelayHead();
    }

    void Update()
    {
        if (wormDelay <= 0.0f)
        {
            DelayWorm();
            Animator anim = chickenWorm.GetComponent<Animator>();
            if (anim != null)
            {
                // The upper bound is exclusive, so animationIndex is always 0 or 1 and each trigger
                // is equally likely.
                int animationIndex = Random.Range(0, 2);

                if (animationIndex == 0)
                {
                    anim.SetTrigger("Eat");
                }
                else if (animationIndex == 1)
                {
                    anim.SetTrigger("Worm");
                }
            }
        }
        // The countdown keeps falling every frame. On the first frame it is at or below zero, it
        // fires once and draws a fresh delay.
        wormDelay -= Time.deltaTime;

        if (headDelay <= 0.0f)
        {
            DelayHead();
            // The integer overload excludes its upper bound, so with 3 heads the index is 0, 1 or
            // 2 and every head can be picked.
            int index = Random.Range(0, chickenHead.Length);
            if (chickenHead[index])
            {
                Animator anim = chickenHead[index].GetComponent<Animator>();

                if (anim)
                {
                    anim.SetTrigger("Head");
                }
            }
        }
        headDelay -= Time.deltaTime;
    }

    void DelayWorm()
    {
        wormDelay = Random.Range(0.5f, 2.0f);
    }

    void DelayHead()
    {
        headDelay = Random.Range(0.5f, 2.0f);
    }
}
