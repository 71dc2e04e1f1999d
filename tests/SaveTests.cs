/*
 * Checks what survives a restart: coins, level progress and the session count, settings files
 * written in older formats, and the per-world progress file, which is matched by level name and
 * read only from version 100.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
	int Session()
	{
		return Object.FindObjectOfType<ApplicationSettings>().applicationSettings.session;
	}

	[Fact]
	public void CoinsProgressAndSessionsSurviveARestart()
	{
		Start();
		Object.FindObjectOfType<TutorialManager>().IsCompleted = true;
		host.Tap("ExitButton");
		host.Wait(1);
		host.Tap("PlayButton");
		host.Wait(4);
		host.Tap("HintButton");
		host.Wait(2);
		Assert.Contains("ScoreButton \"80\"", Screen());
		// Level 1's tiles spell S E A T: 2-3-4 is EAT and 1-2-3-4 is SEAT.
		host.Drag("2", "3", "4");
		host.Drag("1", "2", "3", "4");
		host.Wait(4);
		Assert.Contains("[LevelSuccess]", Screen());

		Restart();
		// After one hint, the 80 coins and the completed level are kept.
		Assert.Contains("texts: 1/12 | Play | Ranch | 80 |", Screen());
		Restart();
		// Three launches so far, each one counted.
		Assert.Equal(3, Session());
	}

	[Theory]
	[InlineData(99, "0/12 | Play | 100", 2)]
	[InlineData(100, "0/12 | Play | Ranch | 250 |", 2)]
	[InlineData(109, "0/12 | Play | Ranch | 250 |", 7)]
	public void SettingsFileOfAnOlderVersionLoadsWhatItHas(int version, string menu, int session)
	{
		// Picks BinaryWriter's overload by runtime type: int as four bytes, bool as one, string
		// length-prefixed, in the order the settings file holds them.
		void Write(BinaryWriter w, params object[] values)
		{
			foreach (object value in values)
			{
				if (value is int number)
					w.Write(number);
				else if (value is bool flag)
					w.Write(flag);
				else
					w.Write((string)value);
			}
		}

		Directory.CreateDirectory(dir);
		using (BinaryWriter w = new BinaryWriter(File.Create(Path.Combine(dir, "wr.dat"))))
		{
			// The version comes first; the fields after it are written only for versions that have
			// them.
			w.Write(version);
			// coins 250, mutes, ads, taps, analytics, tutorial completed, hint popup, rate us, wishing well, like
			if (version >= 100)
				Write(w, 250, false, false, true, 0, "", "", true, false, false, false, 0, 0, false, 0, 0, false, false);
			// versions, daily reward, push, rewarded video, rate it, remove ads, last world, session 6
			if (version >= 109)
				Write(w, "1.0.4", "1.0.4", 0, 0, "", 0, 0, false, false, 3, 6);
		}
		Start();
		Assert.Contains("texts: " + menu, Screen());
		// For version 109 the saved session 6 becomes 7 with this launch.
		Assert.Equal(session, Session());
	}

	[Fact]
	public void LevelProgressFileLoadsLevelsByNameAndOnlyFromVersion100()
	{
		Start();
		LevelSet set = Object.FindObjectOfType<ApplicationLevelsSettings>().levelSet;
		LevelPack daisy = set.worlds[0].levelPacks[0];
		daisy.levels[0].completed = daisy.levels[1].completed = true;
		daisy.levels[1].words[1].wordsUnlockedLetters[0] = "010";
		// Saves world 0's progress, then renames level 0 and undoes the changes in memory, so Load
		// has to restore them.
		set.Save(0);
		daisy.levels[0].name = "Level 0";
		daisy.levels[0].completed = daisy.levels[1].completed = false;
		daisy.levels[1].words[1].wordsUnlockedLetters[0] = "000";
		set.Load(0);
		// Its saved entry no longer matches the new name, so level 0 stays not completed.
		Assert.False(daisy.levels[0].completed);
		Assert.True(daisy.levels[1].completed);
		Assert.Equal("010", daisy.levels[1].words[1].wordsUnlockedLetters[0]);

		string file = Path.Combine(dir, "wMeadow.dat");
		byte[] bytes = File.ReadAllBytes(file);
		// A first byte of 99 makes Load treat the file as older than version 100 and leave the
		// progress alone.
		bytes[0] = 99;
		File.WriteAllBytes(file, bytes);
		daisy.levels[1].completed = false;
		set.Load(0);
		Assert.False(daisy.levels[1].completed);
	}
}
