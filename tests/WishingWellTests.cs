/*
 * Checks the wishing well, which fills with extra words spelled in play and pays coins when
 * claimed. The first test goes through the UI up to the ranch wheel. The second calls
 * WishingWellManager directly and sets index out of range to show how tiers are clamped.
 */
using UnityEngine;
using Xunit;

public class WishingWellTests : PastTutorialTest
{
	[Fact]
	public void ExtraWordsFillTheWellWhoseClaimPaysCoinsThenOpensTheRanchOnAWheelItem()
	{
		StartPastTutorial(() => WishingWellManager.Instance.isAvailable = true);
		host.Tap("PlayButton");
		host.Wait(3);
		Spell("ATE");
		Spell("TEA");
		host.Tap("WishingWell");
		host.Wait(1);
		Assert.Contains("texts: Find extra words to fill the well. | 2 / 2 | Claim", Screen());
		host.Tap("AcceptButton");
		host.Wait(2);
		// Two extra words fill the first 2-point tier, and claiming it adds 20 to 100.
		Assert.Contains("ScoreButton \"120\"", Screen());

		foreach (string word in new[] { "SET", "SAT", "SEA" })
			Spell(word);
		host.Tap("WishingWell");
		host.Wait(1);
		Assert.Contains("| 3 / 3 | Claim", Screen());
		host.Tap("AcceptButton");
		host.Wait(4);
		Assert.StartsWith("[Ranch]", Screen());
		Assert.Equal("Show", host.Find("WheelItem0").GetComponent<Animator>().CurrentState);
	}

	[Fact]
	public void TiersAreClampedToTheConfigAndTheLastTierRepeats()
	{
		Start();
		WishingWellManager well = WishingWellManager.Instance;
		int coins = ApplicationSettings.Instance.GetCoins();
		well.Claim("Level 1");
		// Claiming a well that is not full leaves both index and coins unchanged.
		Assert.Equal((0, coins), (well.index, ApplicationSettings.Instance.GetCoins()));

		well.index = -1;
		// An index of -1 is clamped to tier 0, and points stop at its maximum of 2.
		well.AddPoints(5);
		Assert.Equal((0, 2, 2, true), (well.index, well.pointsCurrent, well.pointsMax, well.isFull));
		well.Claim("Level 1");
		Assert.Equal((1, 0, 3, false), (well.index, well.pointsCurrent, well.pointsMax, well.isFull));

		// An index of 9 is clamped to the last tier, 3; after a claim the index stays there, so
		// that tier repeats.
		well.index = 9;
		well.AddPoints(7);
		Assert.Equal((3, 4, 4, true), (well.index, well.pointsCurrent, well.pointsMax, well.isFull));
		well.Claim("Level 1");
		Assert.Equal((3, 0, 4, false), (well.index, well.pointsCurrent, well.pointsMax, well.isFull));
		Assert.Equal(coins + 20 + 30, ApplicationSettings.Instance.GetCoins());
	}
}
