using System;
using System.Collections;
using System.Xml;
using UnityEngine;

/// <summary>
/// An XML config, downloaded from the config URL when the deployment says so (the bundled copy
/// fills in on error) or read from Resources. Subclasses read it in LoadSettingsCompleted.
/// </summary>
public class ELXmlConfig<T> : ELSingleton<T> where T : MonoBehaviour
{
	public XmlDocument config;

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
			DebugWindow.StaticLog("Downloading: " + url + name + ".xml", 15f, uint.MaxValue, -1);
			StartCoroutine(WaitForLoadSettings(new WWW(url + name + ".xml")));
		}
		else
		{
			LoadLocalSettings();
		}
	}

	private void LoadLocalSettings()
	{
		TextAsset xmlData = (TextAsset)Resources.Load(configName, typeof(TextAsset));
		ParseSettings(xmlData.text);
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

	/// <summary>
	/// The callback is invoked by name once the subclass has read the document.
	/// </summary>
	private void ParseSettings(string data)
	{
		config = new XmlDocument();
		config.LoadXml(data);
		LoadSettingsCompleted();
		compleateInvoke.Invoke(compleateInvokeMethod, 0f);
	}

	public virtual void LoadSettingsCompleted()
	{
	}

	/// <summary>
	/// Returns 0 when nothing matches.
	/// </summary>
	public int elementCount(string xPath)
	{
		return config.SelectNodes(xPath).Count;
	}

	/// <summary>
	/// The node must exist; callers test optional attributes first with elementXPathed.
	/// </summary>
	public int intXPathed(string xPath)
	{
		return Convert.ToInt32(config.SelectSingleNode(xPath).Value);
	}

	public float floatXPathed(string xPath)
	{
		return Convert.ToSingle(config.SelectSingleNode(xPath).Value);
	}

	/// <summary>
	/// Only "true" in any letter case gives true.
	/// </summary>
	public bool boolXPathed(string xPath)
	{
		return string.Equals(config.SelectSingleNode(xPath).Value, "true", StringComparison.OrdinalIgnoreCase);
	}

	public string stringXPathed(string xPath)
	{
		return config.SelectSingleNode(xPath).Value;
	}

	/// <summary>
	/// Returns null when the node is absent.
	/// </summary>
	public XmlNode elementXPathed(string xPath)
	{
		return config.SelectSingleNode(xPath);
	}
}
