using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A plain text config, downloaded from the config URL when the deployment says so (the bundled
/// copy fills in on error) or read from Resources. Subclasses read it in LoadSettingsCompleted.
/// </summary>
public class ELTxtConfig<T> : ELSingleton<T> where T : MonoBehaviour
{
	public string config;

	public void LoadSettings(MonoBehaviour compleateInvoke, string compleateInvokeMethod, string name, string url)
	{
		Load(this, name, url + name + ".txt", data => {
			config = data;
			LoadSettingsCompleted();
			compleateInvoke.Invoke(compleateInvokeMethod, 0f);
		});
	}

	public virtual void LoadSettingsCompleted()
	{
	}

	/// <summary>
	/// Hands the text of the config to parse: the download from url, or the bundled copy of name.
	/// ELXmlConfig loads its documents the same way.
	/// </summary>
	public static void Load(MonoBehaviour owner, string name, string url, Action<string> parse)
	{
		if (ApplicationSettings.Instance.deploymentSettings.downloadConfigs)
		{
			DebugWindow.StaticLog("Downloading: " + url);
			owner.StartCoroutine(WaitForLoadSettings(new WWW(url), name, parse));
		}
		else
		{
			parse(LocalSettings(name));
		}
	}

	static string LocalSettings(string name)
	{
		return ((TextAsset)Resources.Load(name, typeof(TextAsset))).text;
	}

	static IEnumerator WaitForLoadSettings(WWW www, string name, Action<string> parse)
	{
		yield return www;

		if (www.error == null)
		{
			parse(www.text);
		}
		else
		{
			DebugWindow.StaticLog(www.error, 15f, 0xff0000ffu);
			parse(LocalSettings(name));
		}
	}
}
