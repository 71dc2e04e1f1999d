/*
 * Joins seven sheet rows with the theory's line end, feeds them to a fresh
 * ApplicationLevelsSettings, and checks the world, pack, levels and words built from them.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The level sheet's CSV: quoted commas and line breaks, doubled quotes, CR line ends, comma-split variants.
/// </summary>
public class LevelSheetParserTests : GameTest
{
	[Theory]
	[InlineData("\n")]
	[InlineData("\r\n")]
	public void ParsesQuotedCellsAndVariantsWhateverTheLineEnds(string end)
	{
		// The "Two" + end + "Lines" cell puts the line end inside quotes, where it must stay part
		// of the cell and not start a new row.
		string sheet = string.Join(end, ",Name,Letters,Word,Bonus,Time", "World,\"Hill, High\",,,,", "Level Pack,\"The \"\"Big\"\" Pack\",,,,",
			"Level,\"Two" + end + "Lines\",CAT,,,", "Word,,,\"CAT, ACT\",-X-,", "Special Level,Rush,,,,45", "Word,,DOG,\"DOG,GOD\",,");
		ApplicationLevelsSettings levels = new GameObject("Levels").AddComponent<ApplicationLevelsSettings>();
		levels.ParseSettings(sheet);

		LevelWorld world = Assert.Single(levels.levelSet.worlds);
		Assert.Equal("Hill, High", world.name);
		LevelPack pack = Assert.Single(world.levelPacks);
		Assert.Equal("The \"Big\" Pack", pack.name);
		Assert.Equal(2, pack.levels.Count);
		Level level = pack.levels[0];
		// Both theories expect a single LF here, so a quoted CR LF comes out as a plain line feed.
		Assert.Equal("Two\nLines", level.name);
		Assert.Equal("CAT", level.letters);
		SingleWord word = Assert.Single(level.words);
		Assert.Equal(new[] { "CAT", "ACT" }, word.words);
		Assert.Equal("-X-", word.bonus);
		Level special = pack.levels[1];
		Assert.Equal(LevelType.Special, special.type);
		Assert.Equal(45, special.time);
		// Word rows under a special level bring their own letters column.
		Assert.Equal("DOG", special.words[0].letters);
		Assert.Equal(new[] { "DOG", "GOD" }, special.words[0].words);
	}
}
