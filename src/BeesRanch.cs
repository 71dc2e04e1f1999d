/*
 * Plays the "Fly" trigger on each bee in beeFly and the "Wings" trigger on each bee in beeWing,
 * one bee at a time, with a random 0.1 to 0.2 second gap between bees. The two sequences run
 * independently in Update, each with its own index and countdown. Once an index reaches the end of
 * its array, that sequence stops. OnEnable rewinds both so the staggered start replays whenever
 * the object is re-enabled.
 */
using UnityEngine;

public class BeesRanch : MonoBehaviour
{
    public GameObject[] beeFly;
    public GameObject[] beeWing;

    private int flyIndex;
    private float flyDelay;

    private int wingIndex;
    private float wingDelay;

    void Awake()
    {
        flyIndex = 0;
        flyDelay = 0;

        wingIndex = 0;
        wingDelay = 0;
    }

    void Update()
    {
        if (flyIndex < beeFly.Length)
        {
            // The delay starts at zero, so the first bee fires on the first frame and later bees
            // wait out the random gap. A null entry or a bee without an Animator still uses up its
            // slot and its gap.
            if (flyDelay <= 0)
            {
                flyDelay = Random.Range(0.1f, 0.2f);

                if (beeFly[flyIndex])
                {
                    Animator animator = beeFly[flyIndex].GetComponent<Animator>();
                    
                    if (animator)
                    {
                        animator.SetTrigger("Fly");
                    }
                }

                ++flyIndex;
            }
            // The subtraction runs after a reset too, so a new gap already shrinks on the frame it
            // is drawn; for example, 0.15 with a 0.016 second frame leaves 0.134.
            flyDelay -= Time.deltaTime;
        }

        if (wingIndex < beeWing.Length)
        {
            if (wingDelay <= 0)
            {
                wingDelay = Random.Range(0.1f, 0.2f);

                if (beeWing[wingIndex])
                {
                    Animator animator = beeWing[wingIndex].GetComponent<Animator>();

                    if (animator)
                    {
                        animator.SetTrigger("Wings");
                    }
                }

                ++wingIndex;
            }
            wingDelay -= Time.deltaTime;
        }
    }

    void OnEnable()
    {
        flyIndex = 0;
        flyDelay = 0;

        wingIndex = 0;
        wingDelay = 0;
    }
}
