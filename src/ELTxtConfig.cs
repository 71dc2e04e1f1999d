using System.Collections;
using UnityEngine;

/// <summary>
/// A plain text config, downloaded from the config URL when the deployment says so (the bundled
/// copy fills in on error) or read from Resources. Subclasses read it in LoadSettingsCompleted.
/// </summary>
public class ELTxtConfig<T> : ELSingleton<T> where T : MonoBehaviour
{
	public string config;

	private MonoBehaviour compleateInvoke;
	private string compleateInvokeMethod;
	private string configName;

	public void LoadSettings(MonoBehaviour compleateInvoke, string compleateInvokeMethod, string name, string url)
	{
		this.compleateInvoke = compleateInvoke;
		this.compleateInvokeMethod = compleateInvokeMethod;
		configName = name;
		if (ApplicationSettings.Instance.deploymentSettings.downloadConfigs)
		{
			DebugWindow.StaticLog("Downloading: " + url + name + ".txt", 15f, uint.MaxValue, -1);
			StartCoroutine(WaitForLoadSettings(new WWW(url + name + ".txt")));
		}
		else
		{
			LoadLocalSettings();
		}
	}

	private void LoadLocalSettings()
	{
		TextAsset txtData = (TextAsset)Resources.Load(configName, typeof(TextAsset));
		ParseSettings(txtData.text);
	}

	IEnumerator WaitForLoadSettings(WWW www)
	{
		yield return www;

		if (www.error == null)
		{
			ParseSettings(www.text);
		}
		else
		{
			DebugWindow.StaticLog(www.error, 15f, 0xff0000ffu, -1);
			LoadLocalSettings();
		}
	}

	private void ParseSettings(string data)
	{
		config = data;
		LoadSettingsCompleted();
		compleateInvoke.Invoke(compleateInvokeMethod, 0f);
	}

	public virtual void LoadSettingsCompleted()
	{
	}
}
