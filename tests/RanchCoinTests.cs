using UnityEngine;
using Xunit;

public class RanchCoinTests : PastTutorialTest
{
	[Fact]
	public void FinishedWorldsCoinAppearsWhenTheTimerPassesAndPaysOnATap()
	{
		StartPastTutorial(() =>
		{
			for (int i = 0; i < 4; i++)
				ApplicationLevelsSettings.Instance.CompleteCurrentLevel();
		});
		host.Tap("RanchButton");
		host.Wait(3);
		RanchManager.Instance.harvestTime -= 30;
		host.Wait(1);
		Assert.Contains("1. CoinButton (Show)\n  2. CoinButton (Init)\n  3. CoinButton (Init)", Screen());
		host.Tap("1");
		host.Wait(2);
		Assert.Contains("ScoreButton \"110\"", Screen());
		Assert.Equal("Hide", host.Find("CoinButton").GetComponent<Animator>().CurrentState);
		Assert.InRange(int.Parse(RanchManager.Instance.GetHarvestTimeString()), 28, 30);
	}

	[Fact]
	public void CoinThatBecameReadyWhileTheRanchWasClosedShowsOnEntry()
	{
		StartPastTutorial(() =>
		{
			for (int i = 0; i < 4; i++)
				ApplicationLevelsSettings.Instance.CompleteCurrentLevel();
		});
		RanchManager.Instance.harvestTime -= 30;
		host.Wait(1);
		host.Tap("RanchButton");
		host.Wait(3);
		Assert.Contains("1. CoinButton (Show)\n  2. CoinButton (Init)\n  3. CoinButton (Init)", Screen());
	}
}
