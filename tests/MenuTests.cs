/*
 * Walks the world, pack and level lists by tapping and by the escape key, then steps the progress
 * through all 12 levels to see how it moves between packs and worlds.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void ListsShowLocksPlayFromAListAndGoBack()
	{
		// Taps an element, waits, and checks the window named at the start of the screen text.
		void Go(string element, string window)
		{
			host.Tap(element);
			host.Wait(2);
			Assert.StartsWith(window, Screen());
		}

		Start();
		Object.FindObjectOfType<TutorialManager>().IsCompleted = true;
		host.Tap("ExitButton");
		host.Wait(1);
		Go("PlayButton", "[Game]");
		Go("MenuButton", "[LevelWindow]\n  texts: Daisy | Level 1 | Not solved | Level 2 | Not solved | Locked |");
		Go("2", "[LevelWindow]");
		Go("BackButton", "[PackWindow]\n  texts: Meadow | Daisy | 4 letters max | Clover | 4 letters max | Locked |");
		Go("2", "[PackWindow]");
		Go("BackButton", "[WorldWindow]");
		Go("2", "[WorldWindow]");
		// Only the first world has its open icon; the other two show locked sprites.
		Assert.Equal(new[] { "world_0", "world_locked_1", "world_locked_2" }, host.Find("Content").transform.Cast<Transform>()
			.Take(3).Select(world => world.Find("Icon").GetComponent<Image>().sprite.name));
		Go("1", "[PackWindow]");
		Go("1", "[LevelWindow]");
		Go("1", "[Game]\n  texts: Level 1 | S | E | A | T");

		// Escape climbs one window at a time back to the main menu.
		foreach (string window in new[] { "[LevelWindow]", "[PackWindow]", "[WorldWindow]", "[MainMenu]" })
		{
			host.Key("escape");
			host.Wait(2);
			Assert.StartsWith(window, Screen());
		}
	}

	[Fact]
	public void CompletingLevelsMovesThroughPacksAndWorldsAndWrapsAfterTheLast()
	{
		Start();
		ApplicationLevelsSettings levels = Object.FindObjectOfType<ApplicationLevelsSettings>();
		LevelSet set = levels.levelSet;
		string steps = "";
		// Each step records L, P or W for a level, pack or world end, S or N for the next level's
		// type, then the world/pack/level reached; with two levels per pack and two packs per
		// world this runs 0/0/1, 0/1/0, 0/1/1, 1/0/0, and the twelfth completion wraps to 0/0/0.
		for (int i = 0; i < 12; i++)
		{
			steps += set.isLastLevelInWorld() ? "W" : set.isLastLevelInPack() ? "P" : "L";
			steps += set.GetNextLevelType() == LevelType.Special ? "S " : "N ";
			levels.CompleteCurrentLevel();
			LevelWorld world = set.worlds[set.currentWorld];
			steps += set.currentWorld + "/" + world.currentLevelPack + "/" + world.levelPacks[world.currentLevelPack].currentLevel + ", ";
		}
		Assert.Equal("LN 0/0/1, PN 0/1/0, LS 0/1/1, WN 1/0/0, LN 1/0/1, PN 1/1/0, LS 1/1/1, WN 2/0/0, "
			+ "LN 2/0/1, PN 2/1/0, LN 2/1/1, WN 0/0/0, ", steps);
		Assert.True(set.worlds.TrueForAll(world => world.completed && world.levelPacks.TrueForAll(pack => pack.completed)));
		// With every level done, no next level is found.
		Assert.False(set.SetNextLevel());
		set.worlds[0].levelPacks[0].currentLevel = 1;
		Assert.False(set.isLastLevelInPack());
	}
}
