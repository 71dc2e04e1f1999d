// Stand-in for the Unity engine: WWW. file:// reads the file; http(s) goes through a shared HttpClient.
using System;
using System.IO;
using System.Net;
using System.Net.Http;

namespace UnityEngine {
	public class WWW {
		static readonly HttpClient client = new HttpClient();

		/// <summary>Set last, once text and error hold the result (a coroutine that yields this waits for it).</summary>
		public volatile bool isDone;
		public string text { get; private set; }
		/// <summary>null on success.</summary>
		public string error { get; private set; }

		public WWW(string url) {
			if (url.StartsWith("file://")) {
				try { text = File.ReadAllText(new Uri(url).LocalPath); }
				catch (Exception e) { error = e.Message; }
				isDone = true;
			} else Fetch(url);
		}

		async void Fetch(string url) {
			try {
				using (HttpResponseMessage response = await client.GetAsync(url)) {
					text = await response.Content.ReadAsStringAsync();
					if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			} catch (Exception e) { error = e.Message; }
			isDone = true;
		}

		/// <summary>Form encoding: a space becomes '+'.</summary>
		public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
	}
}
