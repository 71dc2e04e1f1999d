/*
 * Fills one in-app purchase row from the live settings entry at iapIndex: its icon, its amount or
 * infinite label, its price and its two badges. It then restarts the Animator at "Init" and
 * schedules ShowInvoke, which fires "Show" after the caller's delay if the row is still active.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Purchasing;

/// <summary>
/// Iap item.
/// </summary>
public class IapItem : MonoBehaviour
{
	public static float IAP_ITEM_HEIGHT = 105;

	public int iapIndex;
	public GameObject bestPrice;
	public GameObject fanFav;

	void Start ()
	{

	}

	void Update ()
	{

	}

	public void Show (float time)
	{
		Image image = transform.Find ("Icon").GetComponent<Image> ();
		image.sprite = ELSingleton<ApplicationLevelsSettings>.Instance.iapIcons [ELSingleton<ApplicationLiveXmlSettings>.Instance.iaps [iapIndex].icon];

		Text text = transform.Find ("Amount").GetComponent<Text> ();
		// Coin packs show their amount; every other type shows the localized word for infinite.
		text.text = ELSingleton<ApplicationLiveXmlSettings>.Instance.iaps [iapIndex].type == ApplicationLiveXmlSettings.IapType.Coins ? string.Empty + ELSingleton<ApplicationLiveXmlSettings>.Instance.iaps [iapIndex].amount : ELSingleton<LanguageSettings>.Instance.getString (LanguageSettings.CONST_TEXT_MENU_INFINITE);

		text = transform.Find ("Purchase/Text").GetComponent<Text> ();
		// A null price leaves the label with whatever text it already had, either from the prefab
		// or from an earlier call.
		String priceString = ELSingleton<IapManager>.Instance.getPriceString( ELSingleton<ApplicationLiveXmlSettings>.Instance.iaps [iapIndex].iap );
		if (priceString != null) {
			text.text = priceString;
		}

		bestPrice.SetActive (ELSingleton<ApplicationLiveXmlSettings>.Instance.iaps [iapIndex].bestValue);
		fanFav.SetActive (ELSingleton<ApplicationLiveXmlSettings>.Instance.iaps [iapIndex].fanFav);

		Animator animator = gameObject.GetComponent<Animator> ();
		animator.Play ("Init");

		// The delay is in seconds, and the name string must match ShowInvoke exactly.
		Invoke ("ShowInvoke", time);
	}

	public void ShowInvoke ()
	{
		if (gameObject.activeInHierarchy) {
			Animator animator = gameObject.GetComponent<Animator> ();
			animator.SetTrigger ("Show");
		}
	}
}
