// Stand-in for the Flurry analytics SDK: prints each event it would send.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace KHD
{
	public class FlurryAnalytics
	{
		public static readonly FlurryAnalytics Instance = new FlurryAnalytics();

		public void LogEventWithParameters(string eventName, Dictionary<string, string> parameters)
		{
			Debug.Log("Flurry: " + eventName + " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}");
		}
	}
}
