using System;
using System.Linq;
using System.Text.RegularExpressions;

/// <summary>
/// Starts the game again on the save that a first run wrote on quitting, with the tutorial completed (and what's new closed).
/// </summary>
public abstract class PastTutorialTest : GameTest
{
	protected void StartPastTutorial(Action arrange = null)
	{
		Start();
		host.Tap("ExitButton");
		TutorialManager.Instance.IsCompleted = true;
		arrange?.Invoke();
		Restart();
	}

	/// <summary>Drags across the wheel's tiles that show the word's letters.</summary>
	protected void Spell(string word)
	{
		string screen = Screen();
		host.Drag(word.Select(c => Regex.Match(screen, @"(\d+)\. PotTile\(Clone\) """ + c + "\"").Groups[1].Value).ToArray());
	}
}
