/*
 * Swaps the attached Image's sprite: images[0] for normal mode, images[1] for special mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class Background : MonoBehaviour {
	public Sprite[] images;

	public void SetNormal() {
		gameObject.GetComponent<Image>().sprite = images[0];
	}
	public void SetSpecial() {
		gameObject.GetComponent<Image>().sprite = images[1];
	}
}
