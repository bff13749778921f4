/*
 * Plays survival and crush on from saved games. play saves a board written as in RuleTests.cells,
 * applies the test's changes to the GameInfo, and opens the matching mode with Continue. The tests
 * then read the progress bar fill, level texts, counts of block tiles and the results screen.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>Survival (job 14) and crush (job 15), played on from saved games.</summary>
public class ModeTests : Play
{
	const GameManager.GameMode SURVIVAL = GameManager.GameMode.SURVIVAL, CRUSH = GameManager.GameMode.CRUSH;
	/// <summary>
	/// Four full rows with no three alike in any row or column, so no swipe makes a match.
	/// </summary>
	const string FULL = "1 2 3 1/2 3 1 2/3 1 2 3/1 2 3 1";

	static float bar { get { return find<UISprite>("ProgressFill").fillAmount; } }

	/// <summary>Cells showing a level 1 block, a level 2 block, and the destroyed count kept.</summary>
	static int[] blocks()
	{
		// Index 2 is copied from the destroyed count. Indices 0 and 1 come from the digit after
		// the 12-character "shape_block_" prefix, minus one, so "shape_block_2" counts in n[1].
		int[] n = { 0, 0, game.blockDestoryed };
		foreach (GameObject root in Engine.rootObjects) {
			foreach (BackgroundTilesManager tile in root.GetComponentsInChildren<BackgroundTilesManager>()) {
				string name = tile.GetComponent<UISprite>().spriteName;
				if (name.StartsWith("shape_block_")) n[int.Parse(name.Substring(12)) - 1]++;
			}
		}
		return n;
	}

	void play(GameManager.GameMode mode, string board, Action<GameInfo> change)
	{
		save(mode, RuleTests.cells(board), change);
		// Any mode other than SURVIVAL opens CrushMode.
		start(mode == SURVIVAL ? "SurvivalMode" : "CrushMode", "ButtonContinue");
	}

	[Fact]
	public void SurvivalBarDrainsAndAMatchFillingItBringsTheNextLevelAtHalf()
	{
		// A full bar should lose 60 × minusSpeedRate in one second, to three decimals; the match
		// then completes the level, and level 2 starts at half with a 5×5 board.
		play(SURVIVAL, "1 1 1 2/3 3 3 2", i => i.currentProgress = 1f);
		float before = bar;
		run("wait 1");
		Assert.Equal(before - 60 * game.minusSpeedRate, bar, 3);
		run("up", "wait 1");
		Assert.Equal("LEVEL    COMPLETED", text("HighlightText"));
		run("wait 2.5");
		Assert.Equal("LEVEL 2", text("ProgressText"));
		Assert.Equal(new float[] { 0.5f, 0.5f }, new float[] { bar, game.currentProgress });
		Assert.Equal(25, game.boardLength);
	}

	[Theory]
	[InlineData(SURVIVAL)]
	[InlineData(CRUSH)]
	public void ALevelPastTheLevelDataStartsLikeTheLastOne(GameManager.GameMode mode)
	{
		// Level 3 with a 6×6 tile array holding one block. The level after it must start as
		// expected: survival at half progress with no tiles, crush with nothing crushed and one
		// tile.
		play(mode, "1 1 1 2 0 0/3 3 3 2 0 0", i => { i.loadLevel(3); i.backgroundTiles = new int[36]; i.backgroundTiles[0] = 1; i.blockNumbers = 1; i.currentProgress = 1f; });
		run("up", "wait 6");
		Assert.Equal("LEVEL 4", text("ProgressText"));
		Assert.Equal(mode == SURVIVAL ? 0.5f : 0f, mode == SURVIVAL ? game.currentProgress : game.blockCrushedNumber, 1);
		Assert.Equal(mode == SURVIVAL ? 0 : 1, Utils.CountValid(game.backgroundTiles));
	}

	[Fact]
	public void SurvivalFullBoardIsClearedAndAnEmptyBarEndsTheGameWithItsResults()
	{
		// With no match the board is rebuilt, leaving three shapes at level 1; the emptied bar
		// later shows the saved score and removes the survival save.
		play(SURVIVAL, FULL, i => { i.currentProgress = 0.25f; i.score = 120; });
		run("up", "wait 0.5");
		Assert.Equal("NO    MORE    MOVES", text("HighlightText"));
		run("wait 4");
		Assert.Equal(3, Utils.CountValid(game.boards));
		Assert.Equal(1, game.level);
		run("wait 15");
		Assert.Equal("120", text("FinalScoreUnit"));
		Assert.Equal("SHAPES DESTORYED", text("ShapeDestoryedTitle"));
		Assert.False(SettingManager.instance.hasSaveGame(SURVIVAL));
	}

	[Fact]
	public void CrushMatchesLowerAndDestroyBlocksAndUndoBringsThemBack()
	{
		// One level 1 and one level 2 block. The match lowers one and destroys another, so one of
		// two blocks is gone and the bar reads 0.5. Undo restores blocks, bar and board.
		play(CRUSH, "0 0 0 0/1 1 1 2", i => { i.backgroundTiles[0] = 1; i.backgroundTiles[1] = 2; i.blockNumbers = 2; });
		Assert.Equal(new int[] { 1, 1, 0 }, blocks());
		run("up", "wait 2");
		Assert.Equal(new int[] { 1, 0, 1 }, blocks());
		Assert.Equal(0.5f, bar);
		run("click UndoSprite", "wait 1");
		Assert.Equal(new int[] { 1, 1, 0 }, blocks());
		Assert.Equal(0f, bar);
		Assert.Equal(RuleTests.cells("0 0 0 0/1 1 1 2"), game.boards);
	}

	[Fact]
	public void CrushClearingAllBlocksBringsTheNextLevelWithNewBlocks()
	{
		// Both blocks sit under the matched row, so clearing them starts level 2 with six new
		// blocks and an empty bar.
		play(CRUSH, "1 1 1 2", i => { i.backgroundTiles[0] = 1; i.backgroundTiles[2] = 1; i.blockNumbers = 2; });
		run("up", "wait 6");
		Assert.Equal("LEVEL 2", text("ProgressText"));
		int[] n = blocks();
		Assert.Equal(6, n[0] + n[1]);
		Assert.Equal(0f, bar);
	}

	[Fact]
	public void CrushFullBoardEndsTheGameWithTheBlocksCount()
	{
		// A crush game with no moves ends showing the saved destroyed count, 5.
		play(CRUSH, FULL, i => i.blockDestoryed = 5);
		run("up", "wait 8");
		Assert.Equal("BLOCKS DESTORYED", text("ShapeDestoryedTitle"));
		Assert.Equal("5", text("ShapeDestroyerScore"));
	}
}
