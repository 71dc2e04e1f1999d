/*
 * Follows a fresh launch: the loading tip, the first menu, the debug window when the deployment
 * turns it on, and the first-run tutorial through two levels and its saved result.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void LoadingShowsATipThenTheMenuShowsInitialCoinsAndNoProgress()
	{
		// Built directly rather than through Start, so the loading screen can be seen before it
		// goes.
		host = new Host(dir);
		host.Wait(1);
		string loading = Screen();
		Assert.Contains("[Loading]", loading);
		Assert.Contains("Swipe across the letters to spell a word.", loading);

		host.Wait(3);
		string menu = Screen();
		Assert.DoesNotContain("[Loading]", menu);
		Assert.Contains("[MainMenu]", menu);
		// A new save starts with 100 coins and no levels done.
		Assert.Contains("texts: 0/12 | Play | 100", menu);
	}

	[Fact]
	public void DebugWindowShowsTheLogWhenTheDeploymentEnablesIt()
	{
		host = new Host(dir);
		// one frame: scene 0 loads the game's scene, whose Start and Update have not run yet
		host.Wait(0);
		// Setting the flag now, before the game's Start runs, is what makes the debug window open.
		Object.FindObjectOfType<ApplicationSettings>().deploymentSettingsDevelopment.debugWindow = true;
		host.Wait(4);
		string screen = Screen();
		Assert.Contains("[DebugWindow]", screen);
		Assert.Contains("Log Started.", screen);
		Assert.Contains("Using local: WordAll.csv", screen);
		// The window shows log lines written during start-up.
		Assert.Contains("FYBER: ON", screen);
	}

	[Fact]
	public void FirstRunTutorialGuidesTwoLevelsAndIsSavedAsCompleted()
	{
		Start();
		// what's new covers the menu: its buttons can't be reached until it closes
		Assert.Throws<System.ArgumentException>(() => host.Tap("PlayButton"));
		host.Tap("ExitButton");
		host.Wait(1);
		host.Tap("PlayButton");
		// The tutorial runs on its own into the ranch at step 2.
		host.Wait(20);
		string ranch = Screen();
		Assert.Contains("[Ranch]", ranch);
		Assert.Contains("[TutorialStep2]", ranch);
		host.Tap("LevelSelectButton");
		host.Wait(3);
		string worlds = Screen();
		Assert.Contains("[WorldWindow]", worlds);
		// The tutorial's world list offers no way back.
		Assert.DoesNotContain("BackButton", worlds);
		host.Tap("WorldItem(Clone)");
		host.Wait(8);
		string first = Screen();
		Assert.Contains("Level 1 | S | E | A | T", first);
		Assert.Contains("[TutorialStep3]", first);

		host.Drag("1", "2", "3", "4");
		host.Wait(2);
		// SEAT first is refused: the screen stays as it was.
		Assert.Equal(first, Screen());
		host.Drag("2", "3", "4");
		host.Wait(2);
		host.Drag("1", "2", "3", "4");
		host.Wait(5);
		Assert.Contains("[LevelSuccess]", Screen());
		host.Tap("NextButton");
		host.Wait(5);
		Assert.Contains("Level 2 | R | A | T", Screen());
		// Level 2's tiles are R A T: 2-1-3 is ART, 1-2-3 is RAT, 3-2-1 is TAR.
		host.Drag("2", "1", "3");
		host.Drag("1", "2", "3");
		host.Drag("3", "2", "1");
		host.Wait(5);
		Assert.Contains("[PackSuccess]", Screen());

		Restart();
		string menu = Screen();
		// The restart keeps two levels done, shows the ranch button, and Play goes on to level 3.
		Assert.Contains("texts: 2/12", menu);
		Assert.Contains("RanchButton", menu);
		host.Tap("PlayButton");
		host.Wait(3);
		Assert.Contains("Level 3", Screen());
	}
}
