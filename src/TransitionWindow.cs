/*
 * Shows the transition overlay, plays its Show animation and an interstitial ad, then hides the
 * overlay one second later through Invoke.
 */
using UnityEngine;

public class TransitionWindow : ELWindow<TransitionWindow> 
{
	public new void ShowWindow()
	{		
		base.ShowWindow();

		GetComponentInChildren<Animator>().Play("Show");
		ELSingleton<FyberManager>.Instance.ShowInterstitialUI();

		Invoke("HideWindowInvoke", 1f);
	}

	void HideWindowInvoke()
	{
		HideWindow();
	}
}
