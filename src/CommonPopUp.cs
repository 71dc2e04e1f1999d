using UnityEngine;

//
// PopUp
//
public class CommonPopUp<T> : ELSingleton<T> where T : MonoBehaviour {
	/// <summary>
	/// Hides itself at once, so every popup starts inactive until ShowPopUp is called. The instance
	/// is looked up here, while the object is still active, and stays cached after that.
	/// </summary>
	public void Start() {
		ELSingleton<T>.Instance.gameObject.SetActive(false);
	}
	public virtual void ShowPopUp() {
		ELSingleton<T>.Instance.gameObject.SetActive(true);
		Animator animator = GetComponent<Animator>();
		if(animator)
			animator.Play("Show");
	}
	/// <summary>
	/// The popup stays active, Update and Escape included, until its Hide animation calls
	/// HideEnded; so a caller's own Escape check in the same frame still sees it open. Without an
	/// Animator it goes at once.
	/// </summary>
	public void HidePopUp() {
		Animator animator = GetComponent<Animator>();
		if(animator)
			animator.Play("Hide");
		else
			HideEnded();
	}
	/// <summary>
	/// Called from the end of the Hide animation to deactivate the popup.
	/// </summary>
	public void HideEnded() {
		ELSingleton<T>.Instance.gameObject.SetActive(false);
	}
}
