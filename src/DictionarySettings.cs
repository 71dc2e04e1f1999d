using System;
using System.Linq;

/// <summary>
/// Word list loaded from a text config, one word per line.
/// </summary>
public class DictionarySettings : ELTxtConfig<DictionarySettings>
{
	public System.Collections.Generic.Dictionary<string, string> dictionary;

	public override void LoadSettingsCompleted()
	{
		base.LoadSettingsCompleted();

		// Each line as split on '\n' is both key and value. A repeated line is kept once.
		dictionary = config.Split(new char[] { '\n' }).Distinct().ToDictionary(x => x, x => x);
	}

	/// <summary>
	/// Exact, case-sensitive match against a line of the word list.
	/// </summary>
	public bool checkWord(string word)
	{
		return dictionary.ContainsKey(word);
	}
}
