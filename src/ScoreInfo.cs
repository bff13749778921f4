/*
 * Turns one board match into points, plays a sound and can spawn a floating score label. Scoring
 * reads level, combo and colLength from the static gameInfo, so gameInfo must be assigned before
 * any call. Special-shape points build up in the static specialShapeValue across
 * calculateAffectedShapes calls until hideSpecialScore clears it.
 */
using UnityEngine;

public class ScoreInfo
{
	public int  startIndex;
	public int  numMatch;
	public BaseGamePlay.MoveDirection direction;
	public bool markedForUnuse;
	
	public static int specialShapeValue;
	public const int BASE_SCORE = 10;
	
	public ScoreInfo(int _startIndex, int _numMatch, BaseGamePlay.MoveDirection _direction)
	{
		startIndex 	= _startIndex;
		numMatch	= _numMatch;
		direction 	= _direction;
	}
	#region Calculate
	public static GameInfo gameInfo = null;
	public int calculate()
	{
		int value = 0;
		// Matches under three cells, or ones marked for unuse, score 0 with no sound or label.
		if (this.numMatch < 3 || this.markedForUnuse) {
			return value;
		}
		
		// BASE SCORE * GAME LEVEL * COMBO
		value = (ScoreInfo.BASE_SCORE * gameInfo.level) * gameInfo.combo;
		if (this.direction == BaseGamePlay.MoveDirection.crossing) {
			SoundManager.instance.PlaySound(8, false, 1.0f);
			
			// A crossing multiplies by cells beyond two, so a 5-cell cross turns 60 into 180.
			value = value * (this.numMatch - 2);
			if (gameInfo.isDisplayScore)
			{
				MatchedScoreManager mat = MatchedScoreManager.Spawn();
				mat.showNormalMatch(this.startIndex, value, 0.0f);
			}
		}
		else {
			if (this.numMatch == 3) {
				// The clip index follows the combo, so combo 1 plays clip 0.
				SoundManager.instance.PlaySound((gameInfo.combo - 1), false, 1.0f);
			}
			// increase value * 2
			if (this.numMatch == 4) {
				SoundManager.instance.PlaySound((gameInfo.combo - 1), false, 1.0f);
				value = value * 2;
			}
			if (this.numMatch == 5) {
				SoundManager.instance.PlaySound(9, false, 1.0f);
				// Five in a line multiplies by BASE_SCORE, so 60 becomes 600.
				value = value * ScoreInfo.BASE_SCORE;
			}
			if (gameInfo.isDisplayScore)
			{
				// The division is integer before the cast, so numMatch 5 gives 2 and startIndex 10
				// puts the label on cell 12.
				int myIndex = this.startIndex + Mathf.FloorToInt((float)(this.numMatch / 2));
				if (this.direction == BaseGamePlay.MoveDirection.vertical)
				{
					int c = Mathf.FloorToInt((float)(this.numMatch / 2));
					// Vertical matches step one row of colLength cells: startIndex 1, colLength 4
					// and four cells give cell 9.
					myIndex = this.startIndex + gameInfo.colLength * c;
				}
				if (gameInfo.isDisplayScore)
				{
					MatchedScoreManager mat = MatchedScoreManager.Spawn();
					mat.showNormalMatch(myIndex, value, 0.0f);
				}
			}
		}
		
		return value;
	}
	public static void showSpecialScore (int boardIndex)
	{
		if (gameInfo.isDisplayScore)
		{
			MatchedScoreManager.showSpecialMatch(boardIndex);
		}
	}
	// Calculate affected cells
	public static int calculateAffectedShapes(int number)
	{
		// Example: number 3, level 1 and combo 2 give 5 * 10 * 1 * 2 = 100, added to the running
		// total.
		int value = (number + 2) * ScoreInfo.BASE_SCORE * gameInfo.level * gameInfo.combo;
		specialShapeValue += value;
		if (gameInfo.isDisplayScore)
		{
			MatchedScoreManager.updateSpecialScore(specialShapeValue);
		}
		return value;
	}
	public static void hideSpecialScore()
	{
		if (gameInfo.isDisplayScore)
		{
			MatchedScoreManager.hideSpecialMatch();
		}
		specialShapeValue = 0;
	}
	public string ToString()
	{
		string result = "startIndex = " + startIndex + " numMatch = " + numMatch + " direction = " + direction + " markedForUnuse = " + markedForUnuse;
		return result;
	}
	#endregion
}
