/*
 * Survival mode runs on a bar from 0 to 1. updateProcess drains it by minusSpeedRate on each call,
 * and each move refills it by plusSpeedRate for every shape destroyed. A full bar completes the
 * level and an empty one ends the game. Running out of moves queues goToNextLevel instead of a
 * game over.
 */
using UnityEngine;

public class SurvivalGamePlay : BaseGamePlay
{
	#region Create instance
	public SurvivalGamePlay ()
	{
	}
	#endregion

	#region Action when no more moves
	protected override void noMoreMove ()
	{
		// The board is cleared and the level starts again; the bar keeps its value.
		SoundManager.instance.PlaySound (30, false, 1f);
		GameManager.instance.gameStatus = GameManager.GameStatus.noMoreMove;
		OtherShapeManager otherShape = OtherShapeManager.Spawn ("HighlightText", false);
		otherShape.showHighlightText ("NO    MORE    MOVES", 0, OtherShapeManager.SpeedType.normal);
		GameManager.instance.addProcess ("goToNextLevel", 1.3f);
	}
	#endregion

	#region A level past the level data starts at half too
	public override void loadNextLevels ()
	{
		base.loadNextLevels ();
		gameInfo.currentProgress = 0.5f;
	}
	#endregion

	#region Drain the bar each frame
	public override void updateProcess ()
	{
		// The drain is a fixed step per call, not scaled by frame time, and it never goes below 0.
		gameInfo.currentProgress = Mathf.Max (0f, gameInfo.currentProgress - gameInfo.minusSpeedRate);
		GameManager.instance.updateProgressInterval (gameInfo.currentProgress);

		// An empty bar ends the game once no move is in flight; a move still running scores first.
		if (gameInfo.currentProgress <= 0 && GameManager.instance.gameStatus == GameManager.GameStatus.playing) {
			SoundManager.instance.PlaySound (30, false, 1f);
			SoundManager.instance.StopMusic ();
			GameManager.instance.gameStatus = GameManager.GameStatus.gameOver;
			GameManager.instance.addProcess ("gameOver", 0f);
		}
	}
	#endregion

	#region Update some info when dragging finished
	public override void updateScore (float delayTime = 0)
	{
		base.updateScore (delayTime);

		if (oneMoveShapeDestroy > 0) {
			// For example, 0.6 plus 5 shapes at 0.1 each gives 1.1, which is capped to 1.
			gameInfo.currentProgress = Mathf.Min (1f, gameInfo.currentProgress + oneMoveShapeDestroy * gameInfo.plusSpeedRate);
			oneMoveShapeDestroy = 0;
		}

		if (oneMoveScore > 0) {
			GameManager.instance.updateScore (gameInfo.prevScore, gameInfo.score);
			oneMoveScore = 0;
		}

		GameManager.instance.updateProgressInterval (gameInfo.currentProgress);
		// Only the first match acts, in this order: game over, a board with every cell filled, a
		// completed level, then a full bar.
		if (GameManager.instance.gameStatus == GameManager.GameStatus.gameOver) {
			GameManager.instance.addProcess ("gameOver", delayTime);
		} else if (Utils.CountValid (gameInfo.boards) == gameInfo.boardLength) {
			noMoreMove ();
		} else if (GameManager.instance.gameStatus == GameManager.GameStatus.levelCompleted) {
			GameManager.instance.addProcess ("goToNextLevel", delayTime + 1.5f);
		} else if (gameInfo.currentProgress >= 1f) {
			levelCompletedLashHurrah ();
		}
	}
	#endregion
}
