/*
 * Plays levels from saves made by completing levels before launch, and checks words, board, coins,
 * timers and rewards through the screen text and the objects the host finds.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Play past the tutorial: a normal level, hint and shuffle, a special level, a world's end.
/// </summary>
public class PlayTests : PastTutorialTest
{
	/// <summary>A save from an earlier run: the tutorial done and the first levels completed, as the game records them.</summary>
	void StartPast(int levels)
	{
		StartPastTutorial(() =>
		{
			for (int i = 0; i < levels; i++)
				ApplicationLevelsSettings.Instance.CompleteCurrentLevel();
		});
	}

	/// <summary>The number on the screen of the element with that label.</summary>
	string Number(string label)
	{
		// Matches a screen line such as 3. Name "Meadow" and returns its leading number, which the
		// host takes as a tap target; an empty string when nothing matches.
		return Regex.Match(Screen(), @"(\d+)\. [^\n""]*""" + Regex.Escape(label) + @"""").Groups[1].Value;
	}

	/// <summary>The board's letters as shown, "_" for a hidden one.</summary>
	string Board()
	{
		return string.Concat(host.Find("Board").GetComponentsInChildren<BoardTile>().Select(t => t.letter.activeSelf ? t.Letter : "_"));
	}

	string Label(string name)
	{
		return host.Find(name).GetComponentInChildren<UnityEngine.UI.Text>().text;
	}

	[Fact]
	public void WordListWithRepeatedOrBlankLinesStillChecksWords()
	{
		Start();
		DictionarySettings dictionary = ELSingleton<DictionarySettings>.Instance;
		// Repeated words and blank lines must not stop the lookup that LoadSettingsCompleted
		// rebuilds.
		dictionary.config = "EAT\nSEAT\nEAT\n\n\n";
		dictionary.LoadSettingsCompleted();
		Assert.True(dictionary.checkWord("SEAT"));
		Assert.False(dictionary.checkWord("TEAS"));
	}

	[Fact]
	public void NormalLevelChecksWordsPaysBonusLettersAndMovesOn()
	{
		string Result() => host.Find("ResultText").GetComponent<Animator>().CurrentState;
		StartPast(4);
		host.Tap("PlayButton");
		host.Wait(3);
		Spell("MAP");
		Assert.Equal("Valid", Result());
		// Only the found word's tiles open; the other four stay hidden.
		Assert.Equal("MAP____", Board());
		Spell("MLA");
		Assert.Equal("Invalid", Result());
		Spell("MAP");
		// A word already found is reported as a repeat, not as valid.
		Assert.Equal("Repeat", Result());
		Spell("PALM");
		host.Wait(3);
		Assert.Equal("MAPPALM", Board());
		Assert.Equal("115", Label("ScoreButton"));
		Assert.Contains("Level 4 complete!", Screen());
		host.Tap("NextButton");
		host.Wait(4);
		Assert.Equal("Level 5", Label("LevelText"));
		Restart();
		// After the restart the menu shows 5 of 12 levels done and the 115 coins.
		Assert.Contains("5/12 | Play | Ranch | 115", Screen());
	}

	[Fact]
	public void HintOpensALetterForCoinsShuffleMovesEveryTileAndShortCoinsOpenTheStore()
	{
		// Each wheel tile's position as "x,y" in child order, so before and after can be paired
		// tile by tile.
		string[] Tiles() => host.Find("Wheel").GetComponentsInChildren<PotTile>().Select(t => t.transform.position.x + "," + t.transform.position.y).ToArray();
		StartPast(0);
		host.Tap("PlayButton");
		host.Wait(3);
		host.Tap("HintButton");
		host.Wait(2);
		Assert.Single(Board(), c => c != '_');
		// The hint cost 20 of the 100 starting coins.
		Assert.Equal("80", Label("ScoreButton"));

		string[] before = Tiles();
		host.Tap("ShuffleButton");
		host.Wait(1);
		string[] after = Tiles();
		// Shuffle keeps the same set of positions but moves every tile off its own.
		Assert.Equal(before.OrderBy(p => p), after.OrderBy(p => p));
		Assert.All(before.Zip(after), p => Assert.NotEqual(p.First, p.Second));

		// At 20 each, four more hints spend the last 80 coins and open letters 2 to 5 without the
		// store.
		for (int i = 0; i < 4; i++)
			host.Tap("HintButton");
		Assert.DoesNotContain("[Store]", Screen());
		host.Tap("HintButton");
		// The fifth hint, with no coins left, opens the store instead of a letter.
		Assert.Contains("[Store]", Screen());
		Assert.Equal(5, Board().Count(c => c != '_'));
		Assert.Equal(0, ApplicationSettings.Instance.GetCoins());
	}

	[Fact]
	public void SpecialLevelRunsItsClockRoundByRoundAndShowsTheCoins()
	{
		// Every special level ends its world, so its coins popup shows when it is played again from the list.
		StartPast(12);
		host.Tap("PlayButton");
		host.Wait(1);
		host.Tap(Number("Meadow"));
		host.Wait(1);
		host.Tap(Number("Clover"));
		host.Wait(1);
		host.Tap(Number("Bonus 1"));
		host.Wait(1);
		Assert.NotNull(host.Find("Intro"));
		host.Wait(4);
		Assert.Null(host.Find("Intro"));
		Assert.Equal("Round 1/2", Label("RoundText"));
		Assert.Equal("30", Label("Seconds"));
		// Letting the 30 seconds run out ends round 1 unsolved, its board still hidden.
		host.Wait(30);
		Assert.Equal("0", Label("Seconds"));
		Assert.Equal("___", Board());
		host.Wait(5);
		Assert.Equal("Round 2/2", Label("RoundText"));
		Spell("GOD");
		Assert.Equal("GOD", Board());
		host.Wait(3);
		Assert.Contains("You got 3 of 6 coins | Next | Replay", Screen());
	}

	[Fact]
	public void FinishingAWorldPaysThePackRewardAndBuildsItsRanch()
	{
		StartPast(7);
		host.Tap("PlayButton");
		host.Wait(5);
		Spell("NOW");
		host.Wait(5);
		Spell("OPT");
		Assert.Equal("OPT", Board());
		int coins = ApplicationSettings.Instance.GetCoins();
		host.Wait(3);
		// Finishing the world's last level pays 20 once its popup comes up.
		Assert.Equal(coins + 20, ApplicationSettings.Instance.GetCoins());
		Assert.Contains("World complete! | Forest", Screen());

		host.Tap("RanchButton");
		host.Wait(4);
		host.Tap("ConstructButton");
		host.Wait(4);
		Assert.Contains("Forest ranch is ready! | 75", Screen());
		host.Tap("NextButton");
		host.Wait(3);
		// Pack reward 20 plus the ranch's 75 gives 95 over the coins held before.
		Assert.Equal((coins + 95).ToString(), Label("ScoreButton"));
		Assert.NotNull(host.Find("LevelSelectButton"));
	}
}
