using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// A board word's bonus marks: Y silver, X gold, on the letters of its longest variant; marks already paid stay plain.
/// </summary>
public class BoardWordTests : GameTest
{
	[Theory]
	[InlineData(false, 1, "NNNG")]
	[InlineData(false, 2, "NNNN")]
	[InlineData(true, 1, "NSSS")]
	public void PaidMarksStayPlain(bool special, int paid, string types)
	{
		Start();
		TutorialManager.Instance.IsCompleted = true;
		SingleWord word = new SingleWord { words = new[] { "MAP", "LAMP" }, bonus = "Y--X", bonusConsumedCount = paid, wordsUnlockedLetters = new[] { "000", "X000" } };
		BoardWord board = Object.Instantiate(GameController.Instance.board.wordPrefab, host.Find("Canvas").transform);
		board.SetWord(word, false, special, false, 0.9f, 1, 1);

		BoardTile[] tiles = board.GetComponentsInChildren<BoardTile>();
		Assert.Equal("LAMP", string.Concat(tiles.Select(t => t.Letter)));
		Assert.Equal("L___", string.Concat(tiles.Select(t => t.letter.activeSelf ? t.Letter : "_")));
		Assert.Equal(types, string.Concat(tiles.Select(t => "NSGS"[(int)t.Type])));
		Assert.Equal(types != "NNNN", board.IsBonus);
	}
}
