/*
 * Arcade-mode game play that mostly defers to BaseGamePlay and adds end-of-move bookkeeping. After
 * each drag it clears the per-move counters, pushes score and level progress to GameManager, then
 * takes the first matching outcome in this order: game over, full board, level completed, target
 * score reached.
 */
using UnityEngine;

public class ArcadeGamePlay : BaseGamePlay
{
	#region Create instance
	public ArcadeGamePlay ()
	{
	}
	#endregion
	
	#region Setup value at first time
	// Use this for initialization
	void Start ()
	{

	}
	#endregion

	#region call when swipe
	public override void processMoves (MoveDirection direction)
	{
		base.processMoves (direction);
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
			// The call comes first in the OR below so it runs for every cell and is never
			// short-circuited once one special shape is found.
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

	public override void levelCompletedLashHurrah ()
	{
		base.levelCompletedLashHurrah ();
	}

	public override void updateProcess ()
	{
	}

	#region Update some info when dragging finished
	public override void updateScore (float delayTime = 0)
	{
		base.updateScore (delayTime);

		if(oneMoveShapeDestroy > 0) {
			oneMoveShapeDestroy = 0;
		}
		
		if (oneMoveScore > 0) {
			GameManager.instance.updateScore (gameInfo.prevScore, gameInfo.score);
			oneMoveScore = 0;
		}
		
		// Progress is the fraction of this level's score earned, e.g. startScore 100, score 150,
		// levelScore 200 gives 0.25; the 1.0f forces float division.
		GameManager.instance.updateProgressTo ((gameInfo.score - gameInfo.startScore) * 1.0f / gameInfo.levelScore);
		if (GameManager.instance.gameStatus == GameManager.GameStatus.gameOver) {
			GameManager.instance.addProcess ("gameOver", delayTime);
		} else if (Utils.CountValid (gameInfo.boards) == gameInfo.boardLength) {
			// When no more possible
			noMoreMove ();
		} else if (GameManager.instance.gameStatus == GameManager.GameStatus.levelCompleted) {
			GameManager.instance.addProcess ("goToNextLevel", delayTime + 1.5f);
		} else if (gameInfo.score >= gameInfo.targetScore) {
			levelCompletedLashHurrah ();
		}
	}
	#endregion
}
