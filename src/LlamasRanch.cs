/*
 * Every 0.5 to 2 seconds, picks one random llama and fires its "Head" trigger. Awake seeds the
 * first delay, so no llama moves on the first frame. A null entry or a llama without an Animator
 * simply skips that round.
 */
using UnityEngine;

public class LlamasRanch : MonoBehaviour
{
    public GameObject[] llama;

    private float delay;

    void Awake()
    {
        Delay();
    }

    void Update()
    {
        if (delay <= 0.0f)
        {
            Delay();
            int index = Random.Range(0, llama.Length);
            if (llama[index])
            {
                Animator anim = llama[index].GetComponent<Animator>();

                if (anim)
                {
                    anim.SetTrigger("Head");
                }
            }
        }
        delay -= Time.deltaTime;
    }

    void Delay()
    {
        delay = Random.Range(0.5f, 2.0f);
    }
}
