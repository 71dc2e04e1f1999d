/*
 * Checks when interstitial and rewarded-video ads are shown, either by driving the UI through a
 * host that taps, waits and renders the screen as text, or by setting FyberManager's counters and
 * calling its methods directly. Results are read from the captured log and the screen text.
 */
using System;
using Xunit;

public class AdsTests : PastTutorialTest
{
	[Fact]
	public void InterstitialShowsAtTheFirstTransitionAfterTheConfiguredTaps()
	{
		// Closing what's new in the first run was the first of the 3 install taps (saved): Play is the 2nd, Menu the 3rd.
		StartPastTutorial();
		host.Wait(1);
		host.Tap("PlayButton");
		host.Wait(3);
		// Two of the three counted taps are not enough: nothing has been shown yet.
		Assert.DoesNotContain("interstitial shown", output.ToString());
		host.Tap("MenuButton");
		host.Wait(1);
		// The Menu tap is the third, so this transition shows the interstitial.
		Assert.Contains("Fyber: interstitial shown", output.ToString());
	}

	[Fact]
	public void RewardedVideoAfterALevelPaysItsCoins()
	{
		StartPastTutorial(() => ApplicationSettings.Instance.applicationSettings.coins = 40);
		host.Tap("PlayButton");
		host.Wait(3);
		host.Tap("HintButton");
		host.Tap("HintButton");
		Spell("EAT");
		Spell("SEAT");
		host.Wait(3);
		Assert.Contains("VideoButton \"Watch a video\"", Screen());
		host.Tap("VideoButton");
		host.Wait(1);
		Assert.Equal("15", host.Find("ScoreButton").GetComponentInChildren<UnityEngine.UI.Text>().text);
	}

	[Fact]
	public void TapsFillTheSharedInstallAndLoadGatesThenEachPathsFrequency()
	{
		Start();
		host.Wait(1);
		FyberManager fyber = FyberManager.Instance;
		// Zeroing all four counters makes the expected tuples depend only on the calls in this
		// test.
		fyber.interstitial.tapInstall = fyber.interstitial.tapLoad = fyber.interstitial.tapFrequencyUI = fyber.interstitial.tapFrequencyNextLevel = 0;
		for (int i = 0; i < 3; i++)
			fyber.TapNextLevelInterstitial();
		// Three next-level taps are expected to leave install at 3, load at 2 and the next-level
		// count at 1, with the UI count untouched.
		Assert.Equal((3, 2, 0, 1), (fyber.interstitial.tapInstall, fyber.interstitial.tapLoad, fyber.interstitial.tapFrequencyUI, fyber.interstitial.tapFrequencyNextLevel));
		for (int i = 0; i < 7; i++)
			fyber.TapUIInterstitial();
		// Seven UI taps then move only the UI count, to 5; install and load stay at 3 and 2.
		Assert.Equal((3, 2, 5, 1), (fyber.interstitial.tapInstall, fyber.interstitial.tapLoad, fyber.interstitial.tapFrequencyUI, fyber.interstitial.tapFrequencyNextLevel));

		fyber.ShowInterstitialNextLevel();
		// A next-level count of 1 is not enough for a show.
		Assert.DoesNotContain("interstitial shown", output.ToString());
		fyber.ShowInterstitialUI();
		Assert.Contains("interstitial shown", output.ToString());
		// A show through the UI path is expected to reset only the UI count.
		Assert.Equal((3, 2, 0, 1), (fyber.interstitial.tapInstall, fyber.interstitial.tapLoad, fyber.interstitial.tapFrequencyUI, fyber.interstitial.tapFrequencyNextLevel));
	}

	[Fact]
	public void RewardedVideoNeedsFewCoinsManyHintsNoShowJustBeforeAndADailyShowLeft()
	{
		Start();
		host.Wait(2);
		FyberManager fyber = FyberManager.Instance;
		// Either 21 in the first argument or 1 in the second refuses the video; 20 and 2 allow it.
		Assert.False(fyber.IsRewardedVideoAvailable(21, 2));
		Assert.False(fyber.IsRewardedVideoAvailable(20, 1));
		Assert.True(fyber.IsRewardedVideoAvailable(20, 2));
		fyber.rewardedVideo.isLastShown = true;
		Assert.False(fyber.IsRewardedVideoAvailable(20, 2));
		// The next call, with nothing changed, allows it again, so the refusal clears the flag.
		Assert.True(fyber.IsRewardedVideoAvailable(20, 2));
		fyber.rewardedVideo.showCounter = 5;
		Assert.False(fyber.IsRewardedVideoAvailable(20, 2));

		Restart();
		host.Wait(2);
		// The count of 5 still refuses after a restart, so it is saved.
		Assert.False(FyberManager.Instance.IsRewardedVideoAvailable(20, 2));
		// Dating the saved day yesterday lets the next launch start a fresh count.
		FyberManager.Instance.rewardedVideo.date = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd");
		Restart();
		host.Wait(2);
		Assert.True(FyberManager.Instance.IsRewardedVideoAvailable(20, 2));
	}
}
