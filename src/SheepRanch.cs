/*
 * Every 0.5 to 2 seconds, picks a random sheep and fires Hop or EyeBlink with equal odds. If the
 * slot is empty or has no Animator, that round does nothing and only the delay resets.
 */
using UnityEngine;

/// <summary>
/// Sheep ranch.
/// </summary>
public class SheepRanch : MonoBehaviour
{
	public GameObject[] sheep;
	private float delay;

	void Awake ()
	{
		Delay ();
	}

	void Update ()
	{
		if (delay <= 0) {
			Delay ();

			int index = Random.Range (0, sheep.Length);				
			if (sheep [index]) {
				Animator animator = sheep [index].GetComponent<Animator> ();
				if (animator) {
					int animationIndex = Random.Range (0, 2);
					if (animationIndex == 0) {
						animator.SetTrigger ("Hop");
					} else if (animationIndex == 1) {
						animator.SetTrigger ("EyeBlink");
					}
				}
			}
		}
					
		delay -= Time.deltaTime;
	}

	void Delay ()
	{
		delay = Random.Range (0.5f, 2f);
	}
}
