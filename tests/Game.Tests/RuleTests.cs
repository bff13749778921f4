using Xunit;

/// <summary>The rules the jobs rest on, played on saved arcade boards through Continue. A board is
/// written as rows split by '/', cells by spaces; missing cells are empty; rows of 5 make level 2.</summary>
public class RuleTests : Play
{
	internal static int[] cells(string rows)
	{
		string[] r = rows.Split('/');
		int cols = r[0].Split(' ').Length;
		int[] b = new int[cols * cols];
		for (int i = 0; i < r.Length; i++) {
			string[] c = r[i].Split(' ');
			for (int j = 0; j < c.Length; j++) b[i * cols + j] = int.Parse(c[j]);
		}
		return b;
	}

	void play(string rows, int score, params string[] moves)
	{
		int[] b = cells(rows);
		save(GameManager.GameMode.ARCADE, b, i => {
			i.score = score;
			if (b.Length == 25) { i.loadLevel(2); i.backgroundTiles = new int[25]; }
		});
		start("ArcadeMode", "ButtonContinue");
		run(moves);
	}

	void after(string rows, int score)
	{
		Assert.Equal(cells(rows), game.boards);
		Assert.Equal(score, game.score);
	}

	[Theory]
	[InlineData("99 1 1 2", "0 0 0 2", 10)]		// a wild start takes the colour that follows
	[InlineData("1 99 2 2", "1 0 0 0", 10)]		// it joins the run it completes
	[InlineData("1 99 2 3", "1 99 2 3", 0)]		// but never two colours
	[InlineData("99 99 1 2", "0 0 0 2", 10)]		// the run keeps its first colour
	[InlineData("1 1 99 2 2/3", "0 0 0 0 0/3", 40)]	// one ending a run starts the next
	public void WildShapesMatchAnyColourButARunKeepsOne(string board, string left, int score)
	{
		play(board, 0, "up", "wait 2");
		after(left, score);
	}

	[Theory]
	[InlineData("1 1 1 2/0 1 0 0/0 1 0 0", "0 11 0 2", 30)]	// T: 10 x (3 + 3 - 1 - 2)
	[InlineData("1 1 1 1/1 0 0 0/1 0 0 0", "11 0 0 0", 40)]	// L of 4 and 3
	[InlineData("1 1 1 0/2 3 2 1/3 2 3 2/2 3 2 3", "0 0 0 0/2 3 2 2/3 2 3 3/2 3 2 99", 20)]	// the wild shape comes in with the next ones
	public void CrossingRunsMakeABombAndFourAWildShape(string board, string left, int score)
	{
		play(board, 0, "up", "wait 2");
		after(left, score);
	}

	[Theory]
	[InlineData("11 1 1 3/3 2 3 2/2 3 2 3/3 2 3 2", "0 0 0 3/0 0 3 2/2 3 2 3/3 2 3 2", 50)]	// corners: no wrap to another row
	[InlineData("2 1 1 11/3 2 3 2/2 3 2 3/3 2 3 2", "2 0 0 0/3 2 0 0/2 3 2 3/3 2 3 2", 50)]
	[InlineData("2 3 2 3/3 2 3 1/2 3 2 1/3 2 3 11", "2 3 2 3/3 2 3 0/2 3 0 0/3 2 0 0", 50)]
	[InlineData("1 3 2 3/1 2 3 2/11 3 2 3/3 2 3 2", "0 3 2 3/0 0 3 2/0 0 2 3/0 0 3 2", 70)]	// left edge
	[InlineData("12 1 1 3/3 21 3 2/2 3 1 3/3 2 3 99", "0 0 0 3/3 21 3 2/2 3 0 3/3 2 3 99", 40)]	// sweep of colour 1
	public void ABombTakesItsNeighboursAndASweepItsColourButWildShapes(string board, string left, int score)
	{
		play(board, 0, "up", "wait 3");
		after(left, score);
	}

	[Theory]
	[InlineData("0 0 0 0/0 2", "down", 9, "0 1 2 3")]
	[InlineData("0 0 0 0/0/0 0 2", "left", 9, "3 7 11 15")]
	[InlineData("0 0 0 0/0 2", "right", 6, "0 4 8 12")]
	public void ASwipeMovesShapesOneCellAndANewOneEntersAtTheEdgeLeft(string board, string move, int to, string edge)
	{
		play(board, 0, move, "wait 2");
		Assert.Equal(2, game.boards[to]);
		Assert.Equal(2, Utils.CountValid(game.boards));
		Assert.Single(edge.Split(' '), c => game.boards[int.Parse(c)] > 0);
	}

	[Fact]
	public void ClearingTheBoardAddsAFifthOfTheLevelScore()
	{
		play("1 1 1 0 0", 100, "up", "wait 2");
		Assert.Equal(100 + 20 + 600 / 5, game.score);
	}

	[Theory]
	[InlineData("1 1 1 2", null)]
	[InlineData("1 1 1 1/2", "GOOD")]
	[InlineData("1 1 99 2 2/3", "GOOD")]
	[InlineData("1 1 1 3/2 2 2 3", "EXCELLENT")]
	[InlineData("1 1 1 1/2 2 2 3", "EXCELLENT")]
	[InlineData("1 1 1 1/2 2 2 2/3", "INCREDIBLE")]
	[InlineData("1 1 1 1/2 2 2 2/3 3 3 1", "SPECTACULAR")]
	[InlineData("1 1 1 1 2/2 2 2 2 3/3 3 3 3 4/4 4 4 4 1/1 1 1 1 2", "PERFECT")]
	public void PraiseFollowsTheShareOfTheBoardClearedInOneMove(string board, string praise)
	{
		play(board, 0, "up", "wait 0.5");
		UILabel label = find<UILabel>("NotificationText");
		Assert.Equal(praise, label == null ? null : label.text);
	}

	[Theory]
	[InlineData(1, 3, 16, 1500)]
	[InlineData(3, 0, 36, 2200)]
	[InlineData(7, 0, 25, 1800)]
	public void LoadLevelGivesItemsOnlyOnLevelOneAndAMissingLevelKeepsItsSettings(int level, int items, int length, int target)
	{
		GameInfo info = new GameInfo();
		info.gameMode = GameManager.GameMode.ARCADE;
		info.loadLevel(2);
		info.itemUndo = info.itemBomb = info.itemSwap = 0;
		info.score = 1200;
		info.loadLevel(level);
		Assert.Equal(new int[] { level, items, items, items, length, target },
			new int[] { info.level, info.itemUndo, info.itemBomb, info.itemSwap, info.boardLength, info.targetScore });
	}

	[Theory]
	[InlineData("1,,3", new int[] { 1, 3 })]
	[InlineData(",2,", new int[] { 2 })]
	public void SetPossibleBlocksReadsACommaList(string list, int[] blocks)
	{
		GameInfo info = new GameInfo();
		info.setPossibleBlocks(list);
		Assert.Equal(blocks, info.possibleBlocks);
	}
}
