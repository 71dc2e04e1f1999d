/*
 * Base for singleton windows: on Start it centres the window, sizes its RectTransform to the
 * ApplicationController's rect and hides it. ShowWindow and HideWindow toggle the singleton
 * instance's GameObject.
 */
using UnityEngine;

//
// Window
//
public class ELWindow<T> : ELSingleton<T> where T : MonoBehaviour {
	public void Start() {
		this.transform.localPosition = new Vector2(0.0f, 0.0f);
		RectTransform rectTransformThis = this.GetComponent<RectTransform>();
		RectTransform rectTransformApp = ELSingleton<ApplicationController>.Instance.GetComponent<RectTransform>();

		rectTransformThis.sizeDelta = new Vector2(rectTransformApp.rect.width, rectTransformApp.rect.height);

		HideWindow();
	}
	public void ShowWindow() {
		ELSingleton<T>.Instance.gameObject.SetActive(true);
	}
	public void HideWindow() {
		ELSingleton<T>.Instance.gameObject.SetActive(false);
	}
}
