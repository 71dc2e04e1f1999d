// Stand-in for the Facebook SDK (Facebook.Unity): init succeeds, app events print, share and invite dialogs print and complete.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
	public enum ShareDialogMode { NATIVE }

	public interface IShareResult
	{
		bool Cancelled { get; }
		string Error { get; }
	}

	public interface IAppInviteResult
	{
		bool Cancelled { get; }
		string Error { get; }
	}

	class DialogResult : IShareResult, IAppInviteResult
	{
		public bool Cancelled { get; set; }
		public string Error { get; set; }
	}

	public static class FB
	{
		/// <summary>Test switch: while true, ShareLink and Mobile.AppInvite answer cancelled.</summary>
		public static bool CancelDialogs;

		public static bool IsInitialized { get; private set; }

		/// <summary>Succeeds and calls back at once; the SDK never covers the game, so onHideUnity is not called.</summary>
		public static void Init(Action onInitComplete, Action<bool> onHideUnity)
		{
			IsInitialized = true;
			onInitComplete();
		}

		public static void ActivateApp() { Debug.Log("Facebook: app activated"); }

		public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
		{
			Debug.Log("Facebook: event " + logEvent + (valueToSum.HasValue ? " " + valueToSum : "") + Text(parameters));
		}

		public static void LogPurchase(float logPurchase, string currency, Dictionary<string, object> parameters)
		{
			Debug.Log("Facebook: purchase " + logPurchase + " " + currency + Text(parameters));
		}

		public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, Action<IShareResult> callback)
		{
			Debug.Log("Facebook: share " + contentURL + " \"" + contentTitle + "\" \"" + contentDescription + "\" " + photoURL + " (" + Mobile.ShareDialogMode + ")");
			Answer(callback);
		}

		public static class Mobile
		{
			public static ShareDialogMode ShareDialogMode { get; set; }

			public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl, Action<IAppInviteResult> callback)
			{
				Debug.Log("Facebook: app invite " + appLinkUrl + " " + previewImageUrl);
				Answer(callback);
			}
		}

		/// <summary>Calls back on the next frame, completed, or cancelled while CancelDialogs is set.</summary>
		static void Answer(Action<DialogResult> callback)
		{
			DialogResult result = new DialogResult { Cancelled = CancelDialogs };
			Player.RunNextFrame(() => callback(result));
		}

		static string Text(Dictionary<string, object> parameters)
		{
			return parameters == null ? "" : " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}";
		}
	}
}
