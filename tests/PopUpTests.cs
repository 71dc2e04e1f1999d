/*
 * Checks the popups: the daily reward's doors and tier odds, settings toggles and the like reward,
 * rate-us timing, what's new after a version change, and the forced upgrade. Launches reuse the
 * same save folder, so each test reads what earlier launches stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PopUpTests : GameTest
{
	[Fact]
	public void DailyRewardDoorPaysTheDrawnPrize()
	{
		Start();
		host.Tap("ExitButton");
		// Moves the last show back by 25 * 3600 so the next launch offers the reward again.
		ELSingleton<DailyRewardPopUp>.Instance.lastShow -= 25 * 3600;
		Restart();
		int coins = int.Parse(Text("CoinsButton"));
		host.Wait(6);
		host.Tap("DoorB");
		host.Wait(2);
		// The opened door's text shows the coins it paid.
		int prize = int.Parse(Text("DoorB"));
		Assert.Equal((coins + prize).ToString(), Text("CoinsButton"));
		host.Tap("DoorA");
		host.Wait(2);
		// A second door opens no second prize.
		Assert.Equal((coins + prize).ToString(), Text("CoinsButton"));
	}

	[Theory]
	[InlineData(60, 30, 10)]
	[InlineData(0, 1, 0)]
	[InlineData(0, 0, 1)]
	public void DailyRewardPicksEachTierByItsChance(int a, int b, int c)
	{
		Start();
		DailyRewardPopUp daily = ELSingleton<DailyRewardPopUp>.Instance;
		List<ApplicationLiveXmlSettings.DailyRewardTier> tiers = ELSingleton<ApplicationLiveXmlSettings>.Instance.dailyRewardSettings.tiers;
		int[] chances = { a, b, c };
		for (int i = 0; i < 3; i++)
			tiers[i] = new ApplicationLiveXmlSettings.DailyRewardTier { prizes = tiers[i].prizes, chanse = chances[i] };
		Sprite[] doors = { daily.doorSpriteA, daily.doorSpriteB, daily.doorSpriteC };
		int[] picks = new int[3];
		// A fixed seed makes the 500 draws repeatable; the finally block reseeds from the tick
		// count so later tests do not share this sequence.
		UnityEngine.Random.InitState(1);
		try
		{
			for (int n = 0; n < 500; n++)
			{
				int coins = ELSingleton<ApplicationSettings>.Instance.GetCoins();
				// A zero last show lets ShowPopUp open every time.
				daily.lastShow = 0;
				daily.ShowPopUp();
				daily.AnimationShowMessageA();
				daily.DoorAButton();
				// The tier is read from the sprite door A got, in the order A, B, C.
				int tier = Array.IndexOf(doors, daily.doorImageA.sprite);
				// The coins paid must be one of that tier's prizes.
				Assert.Contains(ELSingleton<ApplicationSettings>.Instance.GetCoins() - coins, tiers[tier].prizes.Select(p => p.coins));
				picks[tier]++;
			}
		}
		finally
		{
			UnityEngine.Random.InitState(Environment.TickCount);
		}
		for (int i = 0; i < 3; i++)
			Assert.InRange(picks[i] / 500f, chances[i] / (float)chances.Sum() - 0.05f, chances[i] / (float)chances.Sum() + 0.05f);
	}

	[Fact]
	public void SettingsKeepMusicAndSoundOffAndPayTheLikeOnce()
	{
		Start();
		host.Tap("ExitButton");
		host.Wait(1);
		host.Tap("SettingsButton");
		// the build info ends in the day and time Game.dll was built, not the version's base date
		DateTime built = System.IO.File.GetLastWriteTime(typeof(BuildDate).Assembly.Location);
		// The build date lies within a day before Game.dll's write time and at most a minute after
		// it.
		Assert.InRange(BuildDate.Date(), built.AddDays(-1), built.AddMinutes(1));
		Assert.Contains(BuildDate.ToString(), Text("BuildInfo"));
		AudioSource music = host.Find("AudioManager").GetComponent<AudioSource>();
		Assert.True(music.isPlaying);
		host.Tap("MusicButton");
		host.Tap("SoundButton");
		// Turning both off stops the playing music at once.
		Assert.False(music.isPlaying);
		host.Tap("LikeButton");
		// The like pays 10 on top of the 100 starting coins.
		Assert.Equal("110", Text("CoinsButton"));
		host.Tap("ExitButton");
		Restart();
		host.Tap("SettingsButton");
		Assert.Equal("checkbox_on", host.Find("MusicButton").GetComponent<Image>().sprite.name);
		// Both settings, and the silent music, come back after a restart.
		Assert.Equal("checkbox_on", host.Find("SoundButton").GetComponent<Image>().sprite.name);
		Assert.False(host.Find("AudioManager").GetComponent<AudioSource>().isPlaying);
		host.Tap("LikeButton");
		// A second like pays nothing.
		Assert.Equal("110", Text("CoinsButton"));
	}

	[Fact]
	public void RateUsShowsAfterTheConfiguredLevelsAndPaysOnce()
	{
		Start();
		host.Tap("ExitButton");
		host.Wait(1);
		ELSingleton<TutorialManager>.Instance.IsCompleted = true;
		Restart();
		// One below firstShow, so a single counted trigger brings the prompt.
		ELSingleton<RateUsPopUp>.Instance.trigers = ELSingleton<ApplicationLiveXmlSettings>.Instance.rateItSettings.firstShow - 1;
		// Closed from the menu, the prompt leaves the level steps alone: no trigger counts.
		host.Tap("RateButton");
		host.Wait(1);
		host.Tap("ExitButton");
		host.Wait(2);
		Assert.DoesNotContain("[RateUs]", Screen());
		host.Tap("PlayButton");
		host.Wait(4);
		foreach (string word in new[] { "EAT", "SEAT" })
		{
			Spell(word);
			host.Wait(1);
		}
		host.Wait(3);
		Assert.DoesNotContain("[RateUs]", Screen());
		host.Tap("NextButton");
		host.Wait(2);
		// The prompt waits for Next rather than appearing over the success screen.
		Assert.Contains("[RateUs]", Screen());
		host.Tap("RateCoinsButton");
		Assert.Contains("OpenURL: market://details?id=com.example.words", output.ToString());
		host.Wait(3);
		// Back in the game on the next level, whose wheel shows R.
		Assert.Contains("PotTile(Clone) \"R\"", Screen());
		Restart();
		Assert.Equal("125", Text("CoinsButton"));
		// After paying, the rate button is gone from the menu.
		Assert.DoesNotContain("RateButton", Screen());
	}

	[Fact]
	public void WhatsNewPaysItsCoinsOnceAfterAVersionChange()
	{
		Start();
		Assert.DoesNotContain("GetButton", Screen());
		host.Tap("ExitButton");
		Launch("1.0.5");
		Assert.Contains("GetButton \"Get\"", Screen());
		host.Tap("GetButton");
		host.Wait(2);
		// Get pays 25 over the 100 starting coins.
		Assert.Equal("125", Text("CoinsButton"));
		Launch("1.0.5");
		// The same version again shows no what's new and pays nothing more.
		Assert.DoesNotContain("[WhatsNew]", Screen());
		Assert.Equal("125", Text("CoinsButton"));
	}

	[Fact]
	public void AnOlderVersionThanTheConfigForcesTheUpgrade()
	{
		Launch("0.9");
		Assert.Contains("[Upgrade]", Screen());
		host.Tap("UpgradeButton");
		host.Wait(1);
		Assert.Contains("OpenURL: market://details?id=com.example.words", output.ToString());
		// The upgrade screen stays after the store link opens.
		Assert.Contains("[Upgrade]", Screen());
	}

	void Launch(string version)
	{
		host?.Quit();
		host = new Host(dir);
		// Set before the host is advanced, so this launch reads this version.
		Application.version = version;
		host.Wait(4);
	}

	string Text(string name)
	{
		return host.Find(name).GetComponentInChildren<Text>().text;
	}
}
