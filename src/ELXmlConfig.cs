using System;
using System.Xml;
using UnityEngine;

/// <summary>
/// An XML config, downloaded from the config URL when the deployment says so (the bundled copy
/// fills in on error) or read from Resources. Subclasses read it in LoadSettingsCompleted.
/// </summary>
public class ELXmlConfig<T> : ELSingleton<T> where T : MonoBehaviour
{
	public XmlDocument config;

	/// <summary>
	/// The callback is invoked by name once the subclass has read the document.
	/// </summary>
	public void LoadSettings(MonoBehaviour compleateInvoke, string compleateInvokeMethod, string name, string url)
	{
		ELTxtConfig<T>.Load(this, name, url + name + ".xml", data => {
			config = new XmlDocument();
			config.LoadXml(data);
			LoadSettingsCompleted();
			compleateInvoke.Invoke(compleateInvokeMethod, 0f);
		});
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
