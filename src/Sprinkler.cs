/*
 * InvokeRepeating starts the watering sequence after timeOffset and repeats it every timeRepeat
 * seconds. Each run emits one particle from four systems in turn, 0.7 s apart, and goes through
 * them twice, about 5.6 s in all. If timeRepeat is shorter than that, runs overlap. AnimationStart
 * can also be called from outside and does nothing while the object is inactive. Each frame,
 * Update copies the parent's scale to the four particle transforms with z forced to 1.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Sprinkler.
/// </summary>
public class Sprinkler : MonoBehaviour
{
	public ParticleSystem[] sprinklersParticles;
	public float timeOffset;
	public float timeRepeat;
	
	void Start ()
	{
		InvokeRepeating ("AnimationStart", timeOffset, timeRepeat);
	}
	
	void Update ()
	{
		Vector3 scale = gameObject.transform.parent.localScale;
		// Forcing z to 1 keeps the particle transforms from being flattened along z.
		scale.z = 1;

		sprinklersParticles [0].gameObject.transform.localScale = scale;
		sprinklersParticles [1].gameObject.transform.localScale = scale;
		sprinklersParticles [2].gameObject.transform.localScale = scale;
		sprinklersParticles [3].gameObject.transform.localScale = scale;
	}

	public void AnimationStart ()
	{       
		if (gameObject.activeInHierarchy) {
			StartCoroutine (AnimationStartCoroutine ());
		}
	}

	private IEnumerator AnimationStartCoroutine ()
	{   
		sprinklersParticles [0].Emit (1);
		sprinklersParticles [0].Play ();
		yield return new WaitForSeconds (0.7f);

		sprinklersParticles [1].Emit (1);
		sprinklersParticles [1].Play ();
		yield return new WaitForSeconds (0.7f);

		sprinklersParticles [2].Emit (1);
		sprinklersParticles [2].Play ();
		yield return new WaitForSeconds (0.7f);

		sprinklersParticles [3].Emit (1);
		sprinklersParticles [3].Play ();
		yield return new WaitForSeconds (0.7f);

		sprinklersParticles [0].Emit (1);
		sprinklersParticles [0].Play ();
		yield return new WaitForSeconds (0.7f);
		
		sprinklersParticles [1].Emit (1);
		sprinklersParticles [1].Play ();
		yield return new WaitForSeconds (0.7f);
		
		sprinklersParticles [2].Emit (1);
		sprinklersParticles [2].Play ();
		yield return new WaitForSeconds (0.7f);
		
		sprinklersParticles [3].Emit (1);
		sprinklersParticles [3].Play ();
		yield return new WaitForSeconds (0.7f);
	}
}
