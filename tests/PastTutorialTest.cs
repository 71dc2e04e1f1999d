using System;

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
}
