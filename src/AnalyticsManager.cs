/*
 * Sends one custom event to Unity Analytics, Flurry and Facebook App Events, and holds purchase
 * context for other code. The current purchase location can be set freely. The first item and
 * first location keep the first value written while they still equal the empty string set in
 * Awake.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;
using Facebook.Unity;

public class AnalyticsManager : ELSingleton<AnalyticsManager> 
{
	#region Properties [PROTECTED/PRIVATE]

	string        purchaseLocation       ; 
	string        firstItemPurchased     ; 
	string        firstPurchaseLocation  ;

	#endregion

	#region MonoBehaviour

	void Awake()
	{
		purchaseLocation = string.Empty;
		firstItemPurchased = string.Empty;
		firstPurchaseLocation = string.Empty;
	}

	#endregion


	#region Methods [PUBLIC]

	public void Event(string aEventName, Dictionary<string,object> aDictionary) 
	{
		Analytics.CustomEvent(aEventName,aDictionary);

		Dictionary<string,string> flurryDictionary = new Dictionary<string,string>();

		foreach (KeyValuePair<string,object> entry in aDictionary) 
		{
			// Flurry takes only string values, so each parameter is turned into text. A null value
			// becomes an empty string, so ToString is never called on null.
			flurryDictionary.Add(entry.Key, entry.Value == null ? string.Empty : entry.Value.ToString());
		}

		KHD.FlurryAnalytics.Instance.LogEventWithParameters(aEventName, flurryDictionary);

		// The null argument passes no numeric value to sum, and the object dictionary goes through
		// unchanged as the parameters.
		FB.LogAppEvent(aEventName, null, aDictionary);
		Debug.Log("FB.LogAppEvent: " + aEventName);

		if (ELSingleton<ApplicationSettings>.Instance.deploymentSettings.debug) 
		{
			Debug.Log("Event: " + aEventName);
			foreach (KeyValuePair<string,object> entry in aDictionary) 
			{
				Debug.Log("* Param: " + entry.Key + " Value: " + entry.Value);
			}
		}
	}

	#endregion
	

	#region Accessors

	public string PurchaseLocation
	{
		get {
			return purchaseLocation;
		}

		set {
			purchaseLocation = value;
		}
	}

	public string FirstItemPurchased
	{
		get {
			return firstItemPurchased;
		}

		set {

			// Write-once: once a non-empty value is stored, later sets are ignored.
			if (string.Equals(firstItemPurchased, string.Empty))
			{
				firstItemPurchased = value;
			}
		}
	}

	public string FirstPurchaseLocation
	{
		get {
			return firstPurchaseLocation;
		}
		
		set {
			
			if (string.Equals(firstPurchaseLocation, string.Empty))
			{
				firstPurchaseLocation = value;
			}
		}
	}

	#endregion
}
