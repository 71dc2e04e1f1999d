/*
 * Turns on exactly one of three Idle bools at random, because the integer Random.Range excludes
 * its upper bound of 3.
 */
using UnityEngine;

/// <summary>
/// Sara random.
/// </summary>
public class SaraRandom : MonoBehaviour
{
	public Animator saraAnimator;

	private void RandomAnimation ()
	{
		int animationIndex = Random.Range (0, 3);
		saraAnimator.SetBool ("Idle1", animationIndex == 0);
		saraAnimator.SetBool ("Idle2", animationIndex == 1);
		saraAnimator.SetBool ("Idle3", animationIndex == 2);
	}
}
