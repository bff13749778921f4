/*
 * Crush mode gives a new level blocks on random cells, and each cell's backgroundTiles count is
 * the number of hits it still needs. Each counted activation lowers a count by one. A count
 * reaching zero adds to the crushed counters, which drive the progress bar and level completion
 * after every move. Undo restores the saved counts and takes back the crushes it reverses. Running
 * out of moves ends the game, after firing any special shapes.
 */
using UnityEngine;
using System.Collections.Generic;

public class CrushGamePlay : BaseGamePlay
{
	#region Create instance
	public CrushGamePlay ()
	{
	}
	#endregion

	#region Put the blocks of a new level
	public override void buildShapes (bool isInitLevel = false)
	{
		// A continued game keeps its saved blocks.
		if (isInitLevel && Utils.CountValid (gameInfo.backgroundTiles) == 0) {
			// Shuffling every cell index and taking the first blockNumbers gives that many
			// distinct random cells, so blockNumbers must not exceed boardLength.
			int[] cells = new int[gameInfo.boardLength];
			for (int i = 0; i < gameInfo.boardLength; i++) {
				cells[i] = i;
			}
			Utils.Shuffle (cells);

			for (int i = 0; i < gameInfo.blockNumbers; i++) {
				gameInfo.backgroundTiles[cells[i]] = gameInfo.possibleBlocks[Random.Range (0, gameInfo.possibleBlocks.Length)];
				backgrounds[cells[i]].setBackground ();
			}
		}

		base.buildShapes (isInitLevel);
	}
	#endregion

	#region A level past the level data starts with none crushed too
	public override void loadNextLevels ()
	{
		base.loadNextLevels ();
		gameInfo.blockCrushedNumber = 0;
	}
	#endregion

	#region Lower the blocks under emptied cells
	protected override void updateShapesStatus (List<int> _activateArray, float delayTime = 0f)
	{
		foreach (int a in _activateArray) {
			if (shapes[a] == null || gameInfo.backgroundTiles[a] <= 0)
				continue;

			// Untouched, transforming and marked shapes keep their cell.
			ShapeController.ShapeStatus status = shapes[a].status;
			if (status == ShapeController.ShapeStatus.none || status == ShapeController.ShapeStatus.transform ||
			    status == ShapeController.ShapeStatus.blowMarked || status == ShapeController.ShapeStatus.hurricanMarked)
				continue;

			// Each activation takes one hit. For example, a count of 2 needs two moves on that
			// cell, and only the step down to 0 counts as a crush.
			gameInfo.backgroundTiles[a]--;
			if (gameInfo.backgroundTiles[a] == 0) {
				gameInfo.blockCrushedNumber++;
				gameInfo.blockDestoryed++;
			}
			backgrounds[a].setBackgroundWithDelay (delayTime);
		}

		base.updateShapesStatus (_activateArray, delayTime);
	}
	#endregion

	#region Undo puts the blocks back
	public override void processUndo ()
	{
		if (gameInfo.prevStepBoards == null || gameInfo.itemUndo <= 0)
			return;

		if (gameInfo.prevBackgroundTiles != null) {
			for (int i = 0; i < gameInfo.boardLength; i++) {
				// A cell that is empty now but was filled in the saved step was crushed by the
				// undone move, so both counters go back by one.
				if (gameInfo.backgroundTiles[i] == 0 && gameInfo.prevBackgroundTiles[i] > 0) {
					gameInfo.blockCrushedNumber--;
					gameInfo.blockDestoryed--;
				}
			}
			// The saved array becomes the current one and the saved reference is cleared, so a
			// further undo keeps these tiles until a new step is saved.
			gameInfo.backgroundTiles = gameInfo.prevBackgroundTiles;
			gameInfo.prevBackgroundTiles = null;

			for (int i = 0; i < gameInfo.boardLength; i++) {
				backgrounds[i].setBackground ();
			}
		}

		base.processUndo ();
	}
	#endregion

	#region Action when no more moves
	protected override void noMoreMove ()
	{
		SoundManager.instance.PlaySound (30, false, 1f);
		SoundManager.instance.StopMusic ();
		GameManager.instance.gameStatus = GameManager.GameStatus.gameOver;
		OtherShapeManager otherShape = OtherShapeManager.Spawn ("HighlightText", false);
		otherShape.showHighlightText ("NO    MORE    MOVES", 0, OtherShapeManager.SpeedType.normal);

		bool hasSpecialShape = false;
		for (int i = 0; i < gameInfo.boardLength; i++) {
			// The call sits on its own line, so every cell is checked even after a special shape
			// has been found.
			bool isSpecialShape = checkAndSetSpecialShape (i);
			hasSpecialShape = isSpecialShape || hasSpecialShape;
		}

		if (hasSpecialShape) {
			GameManager.instance.addProcess ("activateSpecialShape", 1.5f);
		} else {
			GameManager.instance.addProcess ("gameOver", 1.3f);
		}
	}
	#endregion

	#region Update some info when dragging finished
	public override void updateScore (float delayTime = 0)
	{
		base.updateScore (delayTime);

		oneMoveShapeDestroy = 0;

		if (oneMoveScore > 0) {
			GameManager.instance.updateScore (gameInfo.prevScore, gameInfo.score);
			oneMoveScore = 0;
		}

		// For example, 3 crushed out of 12 blocks gives 0.25.
		GameManager.instance.updateProgressTo (gameInfo.blockCrushedNumber * 1f / gameInfo.blockNumbers);
		// Only the first match acts, in this order: game over, a board with every cell filled, a
		// completed level, then all blocks crushed.
		if (GameManager.instance.gameStatus == GameManager.GameStatus.gameOver) {
			GameManager.instance.addProcess ("gameOver", delayTime);
		} else if (Utils.CountValid (gameInfo.boards) == gameInfo.boardLength) {
			noMoreMove ();
		} else if (GameManager.instance.gameStatus == GameManager.GameStatus.levelCompleted) {
			GameManager.instance.addProcess ("goToNextLevel", delayTime + 1.5f);
		} else if (gameInfo.blockCrushedNumber >= gameInfo.blockNumbers) {
			levelCompletedLashHurrah ();
		}
	}
	#endregion
}
