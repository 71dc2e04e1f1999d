/*
 * Checks the ranch's timed coin for a finished world: when it appears, how a tap pays it and
 * restarts the timer, and how the ranch view first fits the screen.
 */
using UnityEngine;
using Xunit;

public class RanchCoinTests : PastTutorialTest
{
	[Fact]
	public void FinishedWorldsCoinAppearsWhenTheTimerPassesAndPaysOnATap()
	{
		// Four completed levels finish the first world, two packs of two levels.
		StartPastTutorial(() =>
		{
			for (int i = 0; i < 4; i++)
				ApplicationLevelsSettings.Instance.CompleteCurrentLevel();
		});
		host.Tap("RanchButton");
		host.Wait(3);
		Assert.DoesNotContain("CoinButton", Screen());
		// The host throws ArgumentException for an element it cannot find.
		Assert.Throws<System.ArgumentException>(() => host.Tap("CoinButton"));
		// Moving the harvest time back 30 makes the coin due.
		RanchManager.Instance.harvestTime -= 30;
		host.Wait(1);
		string ranch = Screen();
		Assert.Contains("1. CoinButton (Show)", ranch);
		// The coin goes straight to Show, without passing Init.
		Assert.DoesNotContain("CoinButton (Init)", ranch);
		host.Tap("1");
		host.Wait(1);
		Assert.Contains("ScoreButton \"110\"", Screen());
		Assert.Equal("Hide", host.Find("CoinButton").GetComponent<Animator>().CurrentState);
		// The timer restarts near 30, allowing for the time waited since.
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
		string ranch = Screen();
		Assert.Contains("1. CoinButton (Show)", ranch);
		Assert.DoesNotContain("CoinButton (Init)", ranch);
	}

	[Fact]
	public void RanchOpensZoomedOutToJustCoverTheViewWhateverTheFieldsSceneScale()
	{
		StartPastTutorial();
		// Doubling the view's scale before the launch must not change the fitted field scale.
		Restart(() => Object.FindObjectOfType<RanchWindow>().panZoomView.transform.localScale = new Vector3(2, 2, 1));
		host.Tap("RanchButton");
		host.Wait(1);
		Assert.Equal(0.51f, host.Find("Field").transform.localScale.x, 3);
	}
}
