using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml;
using UnityEngine;

/// <summary>
/// The language sheet: /language/text elements, each with an id attribute and its text. Characters
/// outside ASCII are written in the data as \uXXXX escapes and decoded on load.
/// </summary>
public class ELLanguageConfig<T> : ELXmlConfig<T> where T : MonoBehaviour
{
	private Dictionary<int, string> texts;

	/// <summary>
	/// Called by the base load once the sheet is read; fills the texts by id.
	/// </summary>
	public override void LoadSettingsCompleted()
	{
		base.LoadSettingsCompleted();

		texts = new Dictionary<int, string>();
		foreach (XmlNode text in config.SelectNodes("/language/text"))
		{
			texts[int.Parse(text.Attributes["id"].Value)] = DecodeEncodedNonAsciiCharacters(text.InnerText);
		}
	}

	/// <summary>
	/// An id missing from the sheet throws.
	/// </summary>
	public string getString(int id)
	{
		return texts[id];
	}

	public void DecodeEncodedNonAsciiCharactersTest(string value)
	{
		Debug.Log(DecodeEncodedNonAsciiCharacters(value));
	}

	/// <summary>
	/// Each \uXXXX becomes the UTF-16 unit it names, so an emoji is written as its two surrogates.
	/// </summary>
	static string DecodeEncodedNonAsciiCharacters(string value)
	{
		return Regex.Replace(value, @"\\u([0-9a-fA-F]{4})", m => ((char)int.Parse(m.Groups[1].Value, NumberStyles.HexNumber)).ToString());
	}
}
