/*
 * Checks where the level sheet comes from and what the loader does with it: a download from the
 * configured address wins, a failed one falls back to the cached or bundled copy, and a sheet that
 * fails partway is completed from the bundled copy. The last test feeds hand-written rows to the
 * sheet checker and counts its warnings.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class LevelSheetTests : GameTest
{
	[Fact]
	public void SheetComesFromTheConfigUrlOrFallsBackToTheCachedOrBundledCopy()
	{
		string web = Directory.CreateDirectory(Path.Combine(dir, "web")).FullName;
		string sheet = Path.Combine(web, "WordAll.csv");
		string[] rows = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "WordAll.csv"));
		// Quits any running host and starts a new one whose fake deployment reads from the web
		// folder, given as a file URI with a trailing slash so file names resolve inside it.
		void Launch()
		{
			host?.Quit();
			Start(() =>
			{
				ApplicationSettings settings = UnityEngine.Object.FindObjectOfType<ApplicationSettings>();
				settings.deploymentEnviroment = DeploymentEnviroment.Fake;
				settings.deploymentSettings.configURL = new Uri(web + "/").AbsoluteUri;
			});
		}
		Launch();
		// The web folder is still empty, so the bundled copy is used, with its 12 levels.
		Assert.Contains("Using local: WordAll.csv", output.ToString());
		Assert.Contains("0/12", Screen());
		// Dropping the last three rows leaves 11 levels, and the download is preferred over the
		// bundled 12.
		File.WriteAllLines(sheet, rows.Take(rows.Length - 3));
		Launch();
		Assert.Contains("0/11", Screen());
		File.Delete(sheet);
		Launch();
		// With the download gone, the copy saved from the last download is used, still with 11
		// levels.
		Assert.Contains("Using cached: WordAll.csv", output.ToString());
		Assert.Contains("0/11", Screen());
	}

	[Fact]
	public void SheetThatFailsAfterOthersLoadedIsFilledInFromTheLocalCopyWithoutRepeats()
	{
		Directory.CreateDirectory(dir);
		string[] rows = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "WordAll.csv"));
		// Sheet 0 holds the first world and names sheet 1, which is missing.
		File.WriteAllLines(Path.Combine(dir, "sheet0.csv"), new[] { "1" + rows[0] }.Concat(rows.Skip(1).TakeWhile((row, i) => i == 0 || !row.StartsWith("World,"))));
		Start(() =>
		{
			ApplicationLevelsSettings levels = UnityEngine.Object.FindObjectOfType<ApplicationLevelsSettings>();
			levels.forceDownload = true;
			// URLTemplate is private, so reflection replaces it with a file URI whose {1} slot
			// takes the sheet number.
			typeof(ApplicationLevelsSettings).GetField("URLTemplate", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(levels, new Uri(dir + "/").AbsoluteUri + "sheet{1}.csv");
		});
		Assert.Contains("Using local: WordAll.csv", output.ToString());
		Assert.Contains("0/12", Screen());
		// The first world comes from sheet 0 and the rest from the bundled copy, with no second
		// Meadow.
		Assert.Equal(new[] { "Meadow", "Forest", "River" }, ELSingleton<ApplicationLevelsSettings>.Instance.levelSet.worlds.Select(world => world.name));
		Assert.Equal(2, ELSingleton<ApplicationLevelsSettings>.Instance.levelSet.worlds[1].levelPacks[0].levels[0].words.Count);
	}

	[Fact]
	public void TestLevelWarnsOfEachFaultOfASheet()
	{
		Start();
		ApplicationLevelsSettings levels = ELSingleton<ApplicationLevelsSettings>.Instance;
		// A fresh LevelSet keeps the bundled levels out of the check.
		levels.levelSet = new LevelSet();
		levels.ParseSettings(string.Join("\n",
			",Name,Letters,Word,Bonus,Time",
			"World,Faults,,,,",
			"Level Pack,Pack,,,,",
			"Level,Clean,SEAT,,,",
			"Word,,,EAT,,",
			"Word,,,SEAT,,",
			"Level,Long first,SEAT,,,",
			"Word,,,SEAT,,",
			"Word,,,EAT,,",
			"Level,Unsorted,RAT,,,",
			"Word,,,TAR,,",
			"Word,,,ART,,",
			"Level,Unknown,SEAT,,,",
			"Word,,,EAT,,",
			"Word,,,TAES,,",
			"Level,Missing letter,SEA,,,",
			"Word,,,SEA,,",
			"Word,,,TEA,,",
			"Word,,,SEAT,,",
			"Level,Unused letter,RATE,,,",
			"Word,,,ART,,",
			"Word,,,RAT,,",
			"Special Level,No time,,,,0",
			"Word,,ATE,ATE,,"));
		levels.levelSet.TestLevel();
		string log = output.ToString();
		Assert.Contains("Missing special level time in Faults/Pack/No time", log);
		Assert.Contains("Words NOT appear in order by size in Faults/Pack/Long first", log);
		Assert.Contains("Words are NOT in alphabetical order in Faults/Pack/Unsorted", log);
		Assert.Contains("Word 'TAES' NOT exist in the Base.txt in Faults/Pack/Unknown", log);
		Assert.Contains("Letter 'T' in word 'TEA'in the puzzle words NOT appear in the pot in Faults/Pack/Missing letter", log);
		Assert.Contains("Letter 'T' in word 'SEAT' in the puzzle words NOT appear in the pot in Faults/Pack/Missing letter", log);
		Assert.Contains("Letter 'E' that appear in the pot 'RATE' are NOT in the puzzle words in Faults/Pack/Unused letter", log);
		// Clean gives none, Missing letter two (TEA and SEAT) and every other level one: 7 in all.
		Assert.Equal(7, Regex.Matches(log, "LEVEL WARNING").Count);
	}
}
