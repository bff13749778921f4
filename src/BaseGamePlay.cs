/*
 * Runs the board logic of a sliding match-three game. The board is a flat, row-major int array in
 * which 0 is empty, small numbers are colors, color*10+1 and color*10+2 are bomb and hurricane
 * tiles, and 99 is a joker. A move slides tiles one cell toward a side. processMatch then finds
 * runs of three or more, and updateShapesStatus applies the resulting shape statuses and picks the
 * next step, which GameManager.addProcess runs by name after an animation delay:
 * activateSpecialShape, buildShapes (followed by processMatch again) or updateScore.
 * gameInfo.boards and the parallel shapes array are kept in step, and oneMoveScore and
 * oneMoveShapeDestroy build up across the chain until updateScore applies them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public abstract class BaseGamePlay
{
	#region CONSTANT
	/// <summary>
	/// Joker marker: checkTwoShapeMatch treats it as matching any nonzero cell, while
	/// checkHurricanMatch never lets it match.
	/// </summary>
	private const int JOKER_VALUE = 99;
	private const int BOMB_VALUE = 98;
	/// <summary>
	/// Ones digit that marks a bomb tile, stored as color*10+1; color 3 gives 31, and
	/// getTrueValue(31) recovers 3.
	/// </summary>
	private const int BOMB_SUFFIX = 1;
	/// <summary>
	/// Ones digit for a hurricane tile, made from a run of five or more; color 4 gives 42.
	/// </summary>
	private const int HURRICAN_SUFFIX = 2;
	/// <summary>
	/// Percent of gameInfo.levelScore that allClearProcess grants when the board empties.
	/// </summary>
	protected const int ALL_CLEAR_BONUS = 20;
	#endregion	

	#region ENUM

	/// <summary>
	/// The first four members are cast to int as the first index of aroundArray, so up, down, left
	/// and right must stay 0 to 3; the rest name match and score directions.
	/// </summary>
	public enum MoveDirection{
		up,down, left, right,
		horizontal, vertical, crossing,
		none
	}
	#endregion

	/// <summary>
	/// Parallel to gameInfo.boards: each nonzero cell holds its ShapeController at the same index,
	/// and cleared cells are set to null.
	/// </summary>
	protected ShapeController[] shapes;
	protected BackgroundTilesManager[] backgrounds;
	
	protected int move;
	/// <summary>
	/// Fractional budget of shapes to build; buildShapes adds gameInfo.buildIntensity per call and
	/// spends one per shape built.
	/// </summary>
	protected float currentIntensity;
	/// <summary>
	/// Per move direction, the edge cells where new shapes appear, which is the row or column
	/// opposite the side the tiles slid toward. Its width is the larger board dimension, so unused
	/// slots stay 0.
	/// </summary>
	protected int[,] aroundArray;
	
	protected GameInfo gameInfo;
	
	/// <summary>
	/// Set by moveSequence when any tile slid; it tells updateShapesStatus to schedule buildShapes.
	/// </summary>
	protected bool isBuildShape;

	/// <summary>
	/// Direction of the last move; it picks the spawn edge in aroundArray and is passed to
	/// ShapeController.Spawn.
	/// </summary>
	protected MoveDirection currentDirection;

	/// <summary>
	/// Jokers owed by four-long matches; buildShapes places one joker per count before any plain
	/// colors.
	/// </summary>
	protected int numJokerShape;
	
	/// <summary>
	/// Score and destroyed-tile count gathered over one move's match and special chain, then
	/// applied by updateScore.
	/// </summary>
	protected int oneMoveScore;
	protected int oneMoveShapeDestroy;
	
	/// <summary>
	/// Set when a bomb or hurricane blows, so that updateScore hides the special score shown by
	/// activateSpecialShape.
	/// </summary>
	protected bool isTriggerSpecialShape;

	/// <summary>
	/// First shape picked by the swap item; null until the first tap, and reset after the swap
	/// completes.
	/// </summary>
	public ShapeController swapFromShape;


	/// <summary>
	/// Hands gameInfo and the board panels to the helper classes through their static fields, and
	/// does so before initArray spawns anything. Level 0 means no level is loaded yet, so level 1
	/// is loaded.
	/// </summary>
	public BaseGamePlay(){
		
		gameInfo = GameManager.instance.gameInfo;
		ShapeController.gameInfo = gameInfo;
		ShapeController.boardPanel = GameManager.instance.gameBoard;
		ScoreInfo.gameInfo = gameInfo;
		MatchedScoreManager.gameInfo = gameInfo;
		OtherShapeManager.gameInfo = gameInfo;
		EffectManager.gameInfo = gameInfo;
		ShapeShadowManager.gameInfo = gameInfo;
		SelectedManager.gameInfo = gameInfo;
		BackgroundTilesManager.gameInfo = gameInfo;
		ParticleEffectManager.gameInfo = gameInfo;
		ParticleEffectManager.particlePanel = GameManager.instance.gameBoard.transform.FindChild("ParticleEffects");

		if(gameInfo.level == 0){
			gameInfo.loadLevel(1);
		}

		initArray();
	}


	/// <summary>
	/// Restores the board, score and combo that processMoves saved before the last move. Current
	/// shapes fade out, and every nonzero cell of the restored board gets a new shape. Because
	/// prevStepBoards is cleared afterward, a second undo does nothing until another move saves a
	/// new snapshot.
	/// </summary>
	public virtual void processUndo(){
		if(gameInfo.prevStepBoards == null || gameInfo.itemUndo <= 0)
			return;

		for(int i = 0; i < gameInfo.boardLength; i++){
			if(gameInfo.boards[i] > 0){
				shapes[i].fadeAndHide();
				shapes[i] = null;
			}
		}
		
		// Kept so that updateScore can animate from the score shown before the undo.
		int checkScore = gameInfo.score;
		gameInfo.boards = null;
		gameInfo.boards = (int[])gameInfo.prevStepBoards.Clone();
		gameInfo.score = gameInfo.prevScore;

		// A prevScore of -1 is the "nothing saved" sentinel set below; it becomes 0 rather than a
		// negative score.
		if(gameInfo.score == -1){
			gameInfo.score = 0;
		}

		gameInfo.combo = gameInfo.prevCombo;

		// reset
		gameInfo.prevStepBoards = null;
		gameInfo.prevScore = -1;
		gameInfo.prevCombo = -1;
		
		
		for(int i = 0; i < gameInfo.boardLength; i++){
			
			if(gameInfo.boards[i] > 0){
				shapes[i] = ShapeController.Spawn(i, MoveDirection.none, 0.4f);
				
			}
			
		}
		
		gameInfo.itemUndo--;
		gameInfo.canUndo = false;	// avoid to many undo action
		// update score
		GameManager.instance.updateScore(checkScore, gameInfo.score);
		GameManager.instance.updateComboLabel();
		// The progress bar is recomputed per mode. Arcade uses the score gained since startScore
		// over levelScore, so 150 of 300 gives 0.5; crush uses crushed blocks over total blocks.
		switch(gameInfo.gameMode){
		case GameManager.GameMode.ARCADE:
			GameManager.instance.updateProgressTo((gameInfo.score - gameInfo.startScore) * 1f / gameInfo.levelScore ) ;
			break;
		case GameManager.GameMode.SURVIVAL:
			GameManager.instance.updateProgressInterval(gameInfo.currentProgress);
			break;
		case GameManager.GameMode.CRUSH:
			GameManager.instance.updateProgressTo( gameInfo.blockCrushedNumber * 1f / gameInfo.blockNumbers);
			break;
		}
		GameManager.instance.updateItemInfo();
		SoundManager.instance.PlaySound(14);
	}

	/// <summary>
	/// Only enables taps on the shapes; the bomb itself is applied when a tap reaches
	/// triggerBombItemAt.
	/// </summary>
	public virtual void processBomb(){
		if(gameInfo.itemBomb <= 0)
			return;
		
		setColliderStatusForCurrentShapes(true);
	}

	/// <summary>
	/// The bomb item removes the one tapped tile, or fires it if it is a bomb or hurricane tile,
	/// after a 0.85 s delay for the bomb animation. Statuses go through updateShapesStatus, which
	/// then continues the usual chain.
	/// </summary>
	public virtual void triggerBombItemAt(int triggerIndex){

		SoundManager.instance.PlaySound(15);
		GameManager.instance.setGameStatus(GameManager.GameStatus.moving);
		// display selected at index
		SelectedManager selected = SelectedManager.Spawn();
		selected.displayAt(triggerIndex, 0.6f);

		// bomb animation
		OtherShapeManager bomb = OtherShapeManager.Spawn("ItemBomb", true);
		bomb.moveBombToSelectedShape(triggerIndex);

		// set box collider to false
		setColliderStatusForCurrentShapes(false);
		GameManager.instance.stopItemIndicator(0.6f);

		// A shape that already has a status is left as it is; a special tile is marked to blow by
		// checkAndSetSpecialShape instead of being hidden.
		if(shapes[triggerIndex].status == ShapeController.ShapeStatus.none && !checkAndSetSpecialShape(triggerIndex)){
			shapes[triggerIndex].status = ShapeController.ShapeStatus.hide;
			shapes[triggerIndex].hideValue = gameInfo.boards[triggerIndex];
		}

		// preserve previous score
		gameInfo.prevScore = gameInfo.score;

		List<int> activateArray = new List<int>();
		activateArray.Add(triggerIndex);

		updateShapesStatus(activateArray,0.85f);

		gameInfo.itemBomb--;
		GameManager.instance.updateItemInfo();

	}
	
	/// <summary>
	/// Like processBomb, this only enables taps so that triggerSwapItemAt can receive the two
	/// picks.
	/// </summary>
	public virtual void processSwap(){
		if(gameInfo.itemSwap <= 0)
			return;
		
		setColliderStatusForCurrentShapes(true);
	}
	
	/// <summary>
	/// Two-tap flow: the first call only remembers the shape and its cell. The second call swaps
	/// the two tiles in both boards and shapes, then runs processMatch once the 0.8 s move
	/// animation ends.
	/// </summary>
	public virtual void triggerSwapItemAt(int triggerIndex){
		if(swapFromShape == null){
			SoundManager.instance.PlaySound(15);
			swapFromShape = shapes[triggerIndex];
			swapFromShape.currentBoardIndex = triggerIndex;
			// display Selected
			SelectedManager selected = SelectedManager.Spawn();
			selected.displayAt(triggerIndex, 0f);

			return;
		}

		// Picking a tile with the same value, including the same cell twice, is refused, and the
		// first pick stays selected.
		if(gameInfo.boards[swapFromShape.currentBoardIndex] == gameInfo.boards[triggerIndex]){
			SoundManager.instance.PlaySound(20);
			return;
		}

		SoundManager.instance.PlaySound(15);

		SelectedManager selecteda = SelectedManager.Spawn();
		selecteda.displayAt(triggerIndex, 0f);

		GameManager.instance.setGameStatus(GameManager.GameStatus.moving);
		setColliderStatusForCurrentShapes(false);
		GameManager.instance.stopItemIndicator(0.8f);



		ShapeController anotherShape = shapes[triggerIndex];


		// swapFromShape.currentBoardIndex still names the first pick's cell, so both animations
		// and the data swap below refer to that cell.
		swapFromShape.moveTo(triggerIndex, true, 0.8f);
		anotherShape.moveTo(swapFromShape.currentBoardIndex, false, 0.8f);

		SelectedManager.hideAll(0.8f);

		SoundManager.instance.PlaySoundPending(13, 0.2f);


		// swap back ground, shapes data

		int tempValue = gameInfo.boards[triggerIndex];
		gameInfo.boards[triggerIndex] = gameInfo.boards[swapFromShape.currentBoardIndex];
		gameInfo.boards[swapFromShape.currentBoardIndex] = tempValue;

		ShapeController tempShapeController = shapes[triggerIndex];
		shapes[triggerIndex] = shapes[swapFromShape.currentBoardIndex];
		shapes[swapFromShape.currentBoardIndex] = tempShapeController;


		gameInfo.itemSwap--;
		GameManager.instance.updateItemInfo();

		// Cleared so that the next use of the swap item starts again from the first-tap branch.
		swapFromShape = null;

		GameManager.instance.addProcess("processMatch", 0.8f);
	}

	#region GamePlay
	
	/// <summary>
	/// Slides tiles one cell toward the given side, then schedules processMatch. For each line
	/// across that side, it builds a list of cells ending at that side's edge and hands the list to
	/// moveSequence. Up runs toward row 0 and left toward column 0.
	/// </summary>
	public virtual void processMoves(MoveDirection direction){
		SoundManager.instance.PlaySound(29);

		int l = 0;
		int m = 0;
		
		isBuildShape = false;

		currentDirection = direction;
		
		// check item undo to save prev step boards
		if(gameInfo.itemUndo > 0){
			// While undo items remain, the board, combo and score (and crush tiles) are saved
			// before anything moves, so processUndo can restore this state.
			gameInfo.prevStepBoards = (int[])gameInfo.boards.Clone();
			gameInfo.prevCombo = gameInfo.combo;
			gameInfo.prevScore = gameInfo.score;
			
			if(gameInfo.gameMode == GameManager.GameMode.CRUSH){
				gameInfo.prevBackgroundTiles = (int[])gameInfo.backgroundTiles.Clone();
			}
			
		}
		
		switch(direction){
		case MoveDirection.up:
			for(l = 0; l < gameInfo.colLength; l++){
				int[] sequences = new int[gameInfo.rowLength];

				for(m = 0; m < gameInfo.rowLength; m++){
					// Ends at row 0: on a 5x5 board, column 1 gives 21, 16, 11, 6, 1.
					sequences[m] = l + (gameInfo.boardLength - gameInfo.colLength) - (gameInfo.colLength * m);
				}

				moveSequence(sequences);
			}
			break;
		case MoveDirection.down:
			for(l = 0; l < gameInfo.colLength; l++){
				int[] sequences = new int[gameInfo.rowLength];
				for(m = 0; m < gameInfo.rowLength; m++){
					// Ends at the last row: on a 5x5 board, column 1 gives 1, 6, 11, 16, 21.
					sequences[m] = l + (gameInfo.colLength * m);
				}
				
				moveSequence(sequences);
			}
			break;
		case MoveDirection.left:
			for(l = 0; l < gameInfo.rowLength; l++){
				int[] sequences = new int[gameInfo.colLength];
				for(m = 0; m < gameInfo.colLength; m++){
					// Ends at column 0: with 5 columns, row 2 gives 14, 13, 12, 11, 10.
					sequences[m] = gameInfo.colLength * l + (gameInfo.colLength - 1 - m);					
				}
				moveSequence(sequences);
			}
			
			break;
		case MoveDirection.right:
			for(l = 0; l < gameInfo.rowLength ; l++){
				int[] sequences = new int[gameInfo.colLength];
				for(m = 0; m < gameInfo.colLength; m++){
					// Ends at the last column: with 5 columns, row 2 gives 10, 11, 12, 13, 14.
					sequences[m] = gameInfo.colLength * l + m;					
				}
				moveSequence(sequences);
			}
			break;
		}
		
		
		// A short delay before matching when something moved, so the slide animation can start.
		if(isBuildShape)
			GameManager.instance.addProcess("processMatch", 0.08f);
		else
			GameManager.instance.addProcess("processMatch", 0f);
		
	}
	

	/// <summary>
	/// Empty cells never match, and a joker matches any nonzero value. Otherwise colors are
	/// compared after the special suffix is stripped, so 3, 31 and 32 all match.
	/// </summary>
	protected bool checkTwoShapeMatch(int value1, int value2){
		if(value1 == 0 || value2 == 0)
        	return false;
        
        if(value1 == JOKER_VALUE || value2 == JOKER_VALUE)
        	return true;
        
        value1 = getTrueValue(value1);
        value2 = getTrueValue(value2);
        
        if(value1 == value2)
        	return true;

        return false;
	}
	
	
	/// <summary>
	/// Like checkTwoShapeMatch, except that jokers are excluded, so a hurricane never sweeps
	/// jokers.
	/// </summary>
	protected bool checkHurricanMatch(int value1, int value2){
		if(value1 == 0 || value2 == 0)
        	return false;
        
        if(value1 == JOKER_VALUE || value2 == JOKER_VALUE)
        	return false;

		value1 = getTrueValue(value1);
		value2 = getTrueValue(value2);

		if(value1 == value2)
			return true;
		else
        	return false;
    }
	
	
    /// <summary>
    /// Marks the cells in the row or column through crossIndex that match a resolved color as
    /// merging into crossIndex, for a bomb made at a crossing. Returns prevNoneZeroIndex if it was
    /// set, otherwise the first nonzero, non-joker board index among the marked run; the caller
    /// uses that index to color the bomb.
    /// </summary>
    protected int checkMergeArrayFromDirection(int crossIndex, MoveDirection direction, int prevNoneZeroIndex = -1){
        List<int> directionArray = getDirectionArray(crossIndex, direction);
        int cIndex = directionArray.IndexOf(crossIndex);
        int find;
        List<int> boardIndexArray = new List<int>();
		// The joker value stands for "color not found yet" while the run color is resolved.
		int beSureValue = JOKER_VALUE;


        // Looks backward from the cross for the nearest non-joker tile; its true color becomes the
        // run color.
        for(find = cIndex; find >= 0; find--){
        	if(checkTwoShapeMatch(gameInfo.boards[directionArray[find]], beSureValue) && gameInfo.boards[directionArray[find]] != JOKER_VALUE ){
        		beSureValue = getTrueValue(gameInfo.boards[directionArray[find]]);
        		break;
        	}
        }

		// If nothing was found backward, the first non-joker cell forward of the cross is used
		// instead.
		if(beSureValue == JOKER_VALUE){
			for(find = cIndex; find < directionArray.Count; find++){
        		if(gameInfo.boards[directionArray[find]] != JOKER_VALUE ){
        			beSureValue = getTrueValue(gameInfo.boards[directionArray[find]]);
        			break;
        		}
        	}
			
		}

        // Collects the contiguous cells on both sides of the cross that match the run color. The
        // list holds positions in directionArray, not board indexes.
        for(find = cIndex; find >= 0; find--){
			if(checkTwoShapeMatch(gameInfo.boards[directionArray[find]], beSureValue)){
        		boardIndexArray.Add(find);
        	} else {
        		break;
        	}
        }
        
        for(find = cIndex + 1; find < directionArray.Count; find++){
			if(checkTwoShapeMatch(gameInfo.boards[directionArray[find]], beSureValue)){
        		boardIndexArray.Add(find);
        	} else {
        		break;
        	}
        }
        

		// An index carried in from an earlier call wins over any found here.
		int returnPrevNoneZeroIndex = prevNoneZeroIndex;
        foreach(var bIndex in boardIndexArray){
        	// find the prev none zero array
            if (returnPrevNoneZeroIndex == -1 && gameInfo.boards[directionArray[bIndex]] > 0 && gameInfo.boards[directionArray[bIndex]] != JOKER_VALUE) {
                returnPrevNoneZeroIndex = directionArray[bIndex];
            }
        	
			// The cross cell itself is left alone, as are cells already transforming. Special
			// tiles are marked to blow instead of merging.
			if(directionArray[bIndex] != crossIndex && 
			   shapes[directionArray[bIndex]].status != ShapeController.ShapeStatus.transform && 
			   !checkAndSetSpecialShape(directionArray[bIndex])){
        		shapes[directionArray[bIndex]].status = ShapeController.ShapeStatus.merge;
        		shapes[directionArray[bIndex]].mergeIndex = crossIndex;
        	}
        }
        
		return returnPrevNoneZeroIndex;
    }
    
	/// <summary>
	/// Finds a run starting at currentIndex that goes right to the row's end or down to the last
	/// row, and returns its length, or 0 if the first three cells don't match. Matched cells are
	/// zeroed in tempBoards so that later scan positions can't start or extend a counted run. A
	/// cell from the horizontal pass that reappears in a vertical run is a crossing and becomes a
	/// bomb; a run of five or more makes a hurricane.
	/// </summary>
	protected int checkDirectionMatch(int[] tempBoards, int currentIndex,
						                MoveDirection direction,int currentRow,
						                List<int> matchArray = null,
						                List<int> crossArray = null ){

        // Empty or already consumed cells start no run.
        if(tempBoards[currentIndex] <= 0)
        	return 0;
        
		int k;
		int valid = 0;
		int magicValue = 1;
        List<int> indexList = new List<int>();
		
		switch(direction){
		case MoveDirection.horizontal:
			for(k = currentIndex; k < currentRow * gameInfo.colLength + gameInfo.colLength; k++){
				indexList.Add(k);	
			}
			break;
		case MoveDirection.vertical:
			for(k = 0; k < gameInfo.rowLength - currentRow; k++){
				indexList.Add(currentIndex + (gameInfo.colLength * k));
			}
			break;
		}
		
        // The first three cells must match pairwise. At least three cells are needed ahead, which
        // processMatch ensures by stopping two cells short of the edge.
        if(checkTwoShapeMatch(tempBoards[indexList[0]], tempBoards[indexList[1]]) && 
        	checkTwoShapeMatch(tempBoards[indexList[0]], tempBoards[indexList[2]]) && 
        	checkTwoShapeMatch(tempBoards[indexList[1]], tempBoards[indexList[2]])){
        	valid = 0;
			for(k = 0; k < indexList.Count; k++){
				int result = indexList[k];

				// The run ends at the first empty cell or the first cell that doesn't match the
				// start value.
				if(tempBoards[result] == 0 || 
				   	!checkTwoShapeMatch(tempBoards[currentIndex], tempBoards[result])
				   ){
					break;
				}

				// Remembers the last real color in the run, which colors any hurricane made below.
				if(tempBoards[result] != JOKER_VALUE){
					magicValue = tempBoards[result];
				}

				valid++;
				
				// A run that starts on a joker takes the color of its second cell, or its third if
				// the second is also a joker, so later cells must match that color rather than
				// anything.
				if(valid == 3 && tempBoards[currentIndex] == JOKER_VALUE){
					tempBoards[currentIndex] = (tempBoards[indexList[1]] == JOKER_VALUE) ? tempBoards[indexList[2]] : tempBoards[indexList[1]];
				}
				

				// Only the first sighting of a cell adds it and sets it to hide. A second sighting
				// comes from the vertical pass reaching a cell already matched horizontally.
				if(matchArray != null){
					if(matchArray.IndexOf(result) == -1){
						// flag to matchArray
						matchArray.Add(result);
						if(shapes[result].status == ShapeController.ShapeStatus.none && !checkAndSetSpecialShape(result)){
							shapes[result].status = ShapeController.ShapeStatus.hide;
							shapes[result].hideValue = gameInfo.boards[result];
						}

					} else if(crossArray != null && gameInfo.isAbleMergeCross && tempBoards[currentIndex] != JOKER_VALUE) {
						
						// A crossing needs crossArray, which only the vertical pass supplies,
						// merge-cross enabled, and a run that doesn't start on a joker. The cross
						// cell becomes a bomb whose color comes from its column first and then its
						// row, falling back to color 1 when none is found; color 3 gives
						// transformValue 31.
						crossArray.Add(result);
						gameInfo.bombShapes++;
						// get direction array 
						int noneZeroIndex = checkMergeArrayFromDirection(result, MoveDirection.vertical); 
						noneZeroIndex = checkMergeArrayFromDirection(result, MoveDirection.horizontal, noneZeroIndex);
						// noneZeroIndex shouldn't be -1 never
						int trueNoneZeroValue = 0;
						if(noneZeroIndex == -1){
							trueNoneZeroValue = 1;
						} else {
							trueNoneZeroValue = tempBoards[noneZeroIndex];
						}

						if(!checkAndSetSpecialShape(result)){
							shapes[result].status = ShapeController.ShapeStatus.transform;
							shapes[result].transformValue = getTrueValue(trueNoneZeroValue) * 10 + BOMB_SUFFIX;
							shapes[result].currentBoardIndex = result;
						} else {
							// A special tile at a crossing keeps its value and only plays the
							// transform effect.
							EffectManager.Spawn( result, EffectManager.Type.transform);	
						}
						
						

					}	// end if matchArray.IndexOf
				}	// end if matchArray != null
			}
			
			// Clears the matched cells from tempBoards. If the run ends on a joker, validCount
			// stops advancing there, so that last joker stays in place and can also belong to the
			// next run.
			int validCount = 0;
			
			for(k = 0; k < indexList.Count; k++){
				if(valid >= 3 && validCount == valid - 1 && tempBoards[indexList[validCount]] == JOKER_VALUE){
					continue;
				}
				
				if(validCount < valid) {
					tempBoards[indexList[k]] = 0;
				}
				validCount++;
			}
			
		}
        
		// Five or more in a line: the middle cell becomes a hurricane of the run's color, and the
		// others merge into it. The middle is floor(valid/2), which is 2 for five and 3 for six.
		if(valid >= 5 && gameInfo.isAbleMergeFive){
			
			gameInfo.hurricanShapes++;
			
			int suffixPosition = Mathf.FloorToInt(valid * 1f/2);
			
			for(k = 0; k < valid; k++){
				
				
				if(k == suffixPosition){
					if(!checkAndSetSpecialShape(indexList[k])){
						shapes[indexList[k]].status = ShapeController.ShapeStatus.transform;
						shapes[indexList[k]].transformValue = getTrueValue(magicValue) * 10 + HURRICAN_SUFFIX;
						shapes[indexList[k]].currentBoardIndex = indexList[k];
					} else {
						EffectManager.Spawn( indexList[k], EffectManager.Type.transform);	
					}
				}  else 
				if(!checkAndSetSpecialShape(indexList[k])){
					shapes[indexList[k]].status = ShapeController.ShapeStatus.merge;
					shapes[indexList[k]].mergeIndex = indexList[suffixPosition];
				}
				
			}
			
			
		}
		
		return valid;
    }
    


    #endregion

    /// <summary>
    /// Scans all rows, then all columns, for runs of three or more. Matched cells gather in
    /// activateArray, crossings in crossIndexArray, and each run gets one ScoreInfo. The scores are
    /// then added to oneMoveScore and the shape statuses applied.
    /// </summary>
    public virtual void processMatch(){
        List<int> activateArray = new List<int>();
        List<int> crossIndexArray = new List<int>();
        List<ScoreInfo> scoreArray = new List<ScoreInfo>();
        int[] tempBoards = (int[])gameInfo.boards.Clone();
        
		int row = 0;
        int cel = 0;
        
        for(row = 0; row < gameInfo.rowLength; row++){
            // Start positions stop two cells before the row end, since a run needs three cells.
            for(cel = 0; cel < gameInfo.colLength - 2; cel++){

                int crntIndex = row * gameInfo.colLength + cel;
                int valid = checkDirectionMatch(tempBoards, crntIndex, MoveDirection.horizontal, row, activateArray);

				// calculate merge four shape
				if(valid == 4 && gameInfo.isAbleMergeFour){
					// A run of exactly four earns one joker for the next buildShapes.
					numJokerShape++;
				}
                
                if(valid >= 3 ){
                    scoreArray.Add(new ScoreInfo(crntIndex,valid, MoveDirection.horizontal));
                }
                
            }
        }
        
        // A fresh copy for the vertical pass, so tiles already used by horizontal runs can also
        // form vertical runs; crossings are found through the shared activateArray instead.
        tempBoards = (int[])gameInfo.boards.Clone();
        
        // Here row walks the columns and cel walks the rows, and cel is passed as the current row.
        for(row = 0; row < gameInfo.colLength; row++){
            for(cel = 0; cel < gameInfo.rowLength - 2; cel++){

                int crntIndex = cel * gameInfo.colLength + row;
				int valid = checkDirectionMatch(tempBoards, crntIndex, MoveDirection.vertical, cel, activateArray, crossIndexArray);
                
                // calculate merge four shape
				if(valid == 4 && gameInfo.isAbleMergeFour){
					numJokerShape++;
				}
                
                if(valid >= 3 ){
                    scoreArray.Add(new ScoreInfo(crntIndex, valid, MoveDirection.vertical));
                }
                
            }
        }
        
        // Each crossing scores as one combined match. The lengths of all row and column runs
        // through it are summed, those runs are flagged markedForUnuse, and one is taken off for
        // the shared cell, so a 3-run crossing a 3-run gives 5.
        foreach(var crossIndex in crossIndexArray){
            int totalMatch = 0;
            foreach(var sc in scoreArray){
                if(checkCrossIndexIsBelongtoScoreInfo(crossIndex, sc)){
                    totalMatch += sc.numMatch;
                    sc.markedForUnuse = true;
                }
            }
            totalMatch -= 1; // remove double countint
            scoreArray.Add(new ScoreInfo(crossIndex, totalMatch, MoveDirection.crossing));
        }
        
		
        foreach(var sc in scoreArray){
			
			oneMoveScore += sc.calculate();
        }
		
		updateShapesStatus(activateArray);
	}

    /// <summary>
    /// Fires every bomb and hurricane that checkAndSetSpecialShape marked. Each marked shape
    /// switches to its blow status, adds its blast cells to activateArray and adds its score, and
    /// updateShapesStatus then applies all of it. Specials caught in a blast get marked and are
    /// fired by a later call.
    /// </summary>
    public virtual void activateSpecialShape(){
        
        int activateSpecialShapeIndex = 0;
        List<int> activateArray = new List<int>();
        List<int> specialShapeIndex = new List<int>();
        
        
        Utils.LogIntArray(gameInfo.boards);

        
        for(activateSpecialShapeIndex = 0; activateSpecialShapeIndex < gameInfo.boardLength; activateSpecialShapeIndex++){
            ShapeController shape = shapes[activateSpecialShapeIndex];

            if(shape == null)
            	continue;
            
            switch(shape.status){
            case ShapeController.ShapeStatus.blowMarked:
                shape.status = ShapeController.ShapeStatus.blow;
                shape.currentBoardIndex = activateSpecialShapeIndex;
                specialShapeIndex.Add(activateSpecialShapeIndex);
                activateArray.Add(activateSpecialShapeIndex);
                break;
            case ShapeController.ShapeStatus.hurricanMarked:
                shape.status = ShapeController.ShapeStatus.hurricanBlow;
                shape.currentBoardIndex = activateSpecialShapeIndex;
                specialShapeIndex.Add(activateSpecialShapeIndex);
                activateArray.Add(activateSpecialShapeIndex);
                break;
            }
            
        }
        
        if(specialShapeIndex.Count > 0){
        	// The special score is shown only at the first special's position.
        	ScoreInfo.showSpecialScore(specialShapeIndex[0]);
        }
        
		Utils.LogIntArray(specialShapeIndex.ToArray());
		

        for(activateSpecialShapeIndex = 0; activateSpecialShapeIndex < specialShapeIndex.Count; activateSpecialShapeIndex++){
            
            // The ones digit of the still-intact board value picks the effect; updateShapesStatus
            // clears the cell later.
            if(gameInfo.boards[specialShapeIndex[activateSpecialShapeIndex]] % 10 == BOMB_SUFFIX){
                int valid = processBombAt(specialShapeIndex[activateSpecialShapeIndex], activateArray);
                oneMoveScore += ScoreInfo.calculateAffectedShapes(valid);
            }
            
            if(gameInfo.boards[specialShapeIndex[activateSpecialShapeIndex]] % 10 == HURRICAN_SUFFIX){
                int valid = processHurricanAt(specialShapeIndex[activateSpecialShapeIndex], activateArray);
                oneMoveScore += ScoreInfo.calculateAffectedShapes(valid);
                
            }
            
        }
        
        updateShapesStatus(activateArray);
    }
	
	/// <summary>
	/// Spawns new tiles. At level start, it lays one tile of each color in consecutive cells at the
	/// board's end. After a move, it fills random empty cells on the edge opposite the move, as
	/// many as the accumulated intensity allows, then schedules processMatch.
	/// </summary>
	public virtual void buildShapes(bool isInitLevel = false){
		
		int buildIndex = 0;
		int[] numArray = new int[gameInfo.numColor];
		
		for(buildIndex = 0; buildIndex < gameInfo.numColor; buildIndex++) {
			numArray[buildIndex] = buildIndex + 1;
		}
		
		Utils.Shuffle(numArray);
		
		if(isInitLevel) {
			gameInfo.canUndo = false; 	// avoid player to undo before make a move
			currentDirection = MoveDirection.up;
			
			// With numColor 3 on a 5-column, 25-cell board, the start falls between 20 and 22, so
			// the three tiles fit in the last row. Range with ints excludes its upper bound, hence
			// the +1.
			int startFill = gameInfo.boardLength - gameInfo.numColor;
			
			if(gameInfo.numColor < gameInfo.colLength){
				startFill = UnityEngine.Random.Range(gameInfo.boardLength - gameInfo.colLength, gameInfo.boardLength - gameInfo.numColor + 1);
			}
			
			
			for(buildIndex = 0; buildIndex < gameInfo.numColor; buildIndex++ ) {
				
				gameInfo.boards[startFill + buildIndex] = numArray[buildIndex];
				
				shapes[startFill + buildIndex] = ShapeController.Spawn(startFill + buildIndex, currentDirection, 0f);
			}
		}
		else 
		{
			gameInfo.canUndo = true;	// for allow undo
			
			List<int> emptyArray = new List<int>();
			int maxCoorArraySize = Mathf.Max(gameInfo.rowLength, gameInfo.colLength);
			
			for(buildIndex = 0; buildIndex < maxCoorArraySize; buildIndex++){
				int currentCoordinate = aroundArray[(int)currentDirection, buildIndex];
				
				// Slot 0 always holds a real cell; a 0 in a later slot is padding from the wider
				// dimension.
				if(buildIndex > 0 && currentCoordinate == 0){
					continue;
				}
				
				if(gameInfo.boards[currentCoordinate] == 0){
					emptyArray.Add(currentCoordinate);
				}
			}
			

			int[] rcoords = emptyArray.ToArray();
			Utils.Shuffle(rcoords);
			
			
			// With buildIntensity 1.5, the first call reaches 1.5 and builds one, leaving 0.5; the
			// next reaches 2.0 and builds two.
			currentIntensity += gameInfo.buildIntensity;
			
			int shapesToBuild = Mathf.FloorToInt(currentIntensity/1);
			
			for(buildIndex = 0; buildIndex < Mathf.Min(shapesToBuild, rcoords.Length); buildIndex++){
				
				// Pending jokers are used before plain colors.
				if(numJokerShape > 0){
					gameInfo.boards[rcoords[buildIndex]] = JOKER_VALUE;
					numJokerShape--;
					gameInfo.matchAllShapes++;
				} else {
					// Colors come from the shuffled list in order, so tiles built in one call
					// differ in color until numColor is exceeded.
					gameInfo.boards[rcoords[buildIndex]] = numArray[buildIndex % numArray.Length];
				}
				

				
				shapes[rcoords[buildIndex]] = ShapeController.Spawn(rcoords[buildIndex], currentDirection, 0f);
				
				currentIntensity--;
				
				// Caps the carried budget at ceil(buildIntensity) when there were too few empty
				// cells. At 1.5, with a budget of 3.5 and one cell free, the 2.5 left is cut to 2.
				if(currentIntensity > Mathf.Ceil(gameInfo.buildIntensity)){
					currentIntensity = Mathf.Ceil(gameInfo.buildIntensity);
				}
			}
			
			
			
			
			GameManager.instance.addProcess("processMatch", 0.08f);
		}
		
	}
	
	
	/// <summary>
	/// Applies the pending status of each listed shape, updates the board to match, and chooses the
	/// next step. A transformed shape writes its new value, and blown, swept, hidden or merged
	/// shapes clear their cell and shape slot. Marked specials keep theirs. The longest animation
	/// among them sets the delay of the next scheduled step.
	/// </summary>
	protected virtual void updateShapesStatus( List<int> _activateArray, float delayTime = 0f){
		
		bool checkForSpecialShape = false;
		float maxWaitTime = 0f;
		int checkAType;
		
		foreach(var a in _activateArray){

			// Listed shapes with no status have nothing to apply.
			if(shapes[a] == null || shapes[a].status == ShapeController.ShapeStatus.none)
				continue;
			
			if(delayTime > 0f)
                shapes[a].updateStatusWithDelay(delayTime);
            else
				shapes[a].updateStatus();
			
			switch(shapes[a].status){
				
			case ShapeController.ShapeStatus.transform:
				
				// The board takes the shape's new value, so a new bomb or hurricane tile can be
				// matched and fired later.
				gameInfo.boards[a] = shapes[a].value;
				maxWaitTime = Mathf.Max(maxWaitTime, 0.4f);
				
				break;
				
			case ShapeController.ShapeStatus.blowMarked:
			case ShapeController.ShapeStatus.hurricanMarked:
				// Marked specials keep their cell, and activateSpecialShape will fire them.
				checkForSpecialShape = true;
				break;
				
				
			case ShapeController.ShapeStatus.blow:
				shapes[a] = null;
				
				gameInfo.boards[a] = 0;
				
				maxWaitTime = Mathf.Max(maxWaitTime, 0.7f);
				isTriggerSpecialShape = true;
				break;
			case ShapeController.ShapeStatus.hurricanBlow:
				
				shapes[a] = null;
				
				gameInfo.boards[a] = 0;
				
				maxWaitTime = Mathf.Max(maxWaitTime, 2f);
				isTriggerSpecialShape = true;
				break;
				
				
				
			case ShapeController.ShapeStatus.sweep:
				shapes[a] = null;
				
				gameInfo.boards[a] = 0;
				
				maxWaitTime = Mathf.Max(maxWaitTime, 0.5f);
				
				break;
				
			default:
				
				shapes[a] = null;
				
				gameInfo.boards[a] = 0;
				
				maxWaitTime = Mathf.Max(maxWaitTime, 0.5f);
				
				break;
			}
			
			// Counts the cells emptied by this pass, for the rating in updateScore.
			if(gameInfo.boards[a] == 0){
				
				oneMoveShapeDestroy++;
				
			}

        }
		
		// Adds a 0.03 s margin after the slowest animation, plus the delay passed in.
		maxWaitTime += 0.03f + delayTime;
		
		
		
		checkAType = Utils.CountValid(gameInfo.boards);
		bool all_cleared = (checkAType == 0);

		// The next step follows this order: fire marked specials first, then build if tiles slid,
		// then the all-clear bonus, and otherwise score the move.
		if(checkForSpecialShape){
			GameManager.instance.addProcess("activateSpecialShape", maxWaitTime);
			isTriggerSpecialShape = false;
		}
		else if(isBuildShape){
			
			GameManager.instance.addProcess("buildShapes", maxWaitTime);
			isBuildShape = false;
			
		} else if (all_cleared){
			allClearProcess(delayTime);


			// After an all-clear, play continues with new tiles unless the level or the game has
			// ended.
			if(GameManager.instance.gameStatus != GameManager.GameStatus.levelCompleted &&
			   GameManager.instance.gameStatus != GameManager.GameStatus.gameOver){
				GameManager.instance.addProcess("buildShapes", maxWaitTime);
			} else {
				updateScore(maxWaitTime);	
			}
			
		} else {
			
			updateScore(maxWaitTime);
			
		}


	}
	

	/// <summary>
	/// Adds 20 percent of levelScore to oneMoveScore; with levelScore 500, that is 100.
	/// </summary>
	protected virtual void allClearProcess(float delayTime = 0f){
		SoundManager.instance.PlaySound(25);

		OtherShapeManager allClearInfo = OtherShapeManager.Spawn("HighlightText", false);
		allClearInfo.showHighlightText("ALL    CLEAR!\nSCORE    +    " + ALL_CLEAR_BONUS + "%", delayTime, OtherShapeManager.SpeedType.normal);

		int allClearBonus = Mathf.FloorToInt(gameInfo.levelScore * ALL_CLEAR_BONUS * 1f/100);
		oneMoveScore += allClearBonus;
	}


	/// <summary>
	/// Slides each tile one cell toward the end of sequences when the next cell is empty. The walk
	/// goes backward from the next-to-last cell, so a cell that just received a tile is not visited
	/// again and each tile moves at most one step. A, B, empty, empty becomes empty, A, B, empty.
	/// </summary>
	protected void moveSequence(int[] sequences){

		int i = 0;
		
		for(i = sequences.Length - 2; i >= 0; i--){
			
			int check = sequences[i];

			if(gameInfo.boards[check] == 0)
			      continue;

			int next = sequences[i+1];
			
			if(gameInfo.boards[next] == 0){
				// move_to(next)
				shapes[check].moveTo(next, 0f);
				// shape[next] = shape[check]
				shapes[next] = shapes[check];
				
				//delete shape[check]
				shapes[check] = null;
				
				
				// boards[next] = boards[check]
				gameInfo.boards[next] = gameInfo.boards[check];
				// boards[check] = none
				gameInfo.boards[check] = 0;
				
				// Any slide means new tiles will be built after matching.
				isBuildShape = true;
				
			}
		}
	}

	protected void initProperties(){
	}

	/// <summary>
	/// Loads the next level and rebuilds the per-cell state for its size: fresh background tiles
	/// and sprites, empty shape and board arrays, a blank undo snapshot, and aroundArray recomputed
	/// for the loaded level's dimensions.
	/// </summary>
	public virtual void loadNextLevels(){
		int i = 0;
		int currentLevel = gameInfo.level;

		gameInfo.loadLevel(currentLevel + 1);


		// init background
		gameInfo.backgroundTiles = new int[gameInfo.boardLength];
		BackgroundTilesManager.resetAll();

		backgrounds = new BackgroundTilesManager[gameInfo.boardLength];

		for(i = 0; i < gameInfo.boardLength; i++){
			backgrounds[i] = BackgroundTilesManager.Spawn();
			backgrounds[i].boardIndex = i;
			backgrounds[i].setBackground();
		}

		shapes = new ShapeController[gameInfo.boardLength];
		initAroundArray();

		gameInfo.boards = new int[gameInfo.boardLength];
		gameInfo.prevStepBoards = new int[gameInfo.boardLength];
		
	}
	
	public virtual void resetLevel(){

		shapes = new ShapeController[gameInfo.boardLength];
		gameInfo.boards = new int[gameInfo.boardLength];
	}

	/// <summary>
	/// Sets up the board at construction. Board arrays already present in gameInfo are kept. A
	/// board with no tiles shows the ready prompt and schedules initNextLevel; existing tiles get
	/// their shapes spawned in place.
	/// </summary>
	protected void initArray(){

		int i = 0;



		currentIntensity = 0;

		if(gameInfo.backgroundTiles == null){
			gameInfo.backgroundTiles = new int[gameInfo.boardLength];
		}

		backgrounds = new BackgroundTilesManager[gameInfo.boardLength];
		
		for(i = 0; i < gameInfo.boardLength; i++){
			backgrounds[i] = BackgroundTilesManager.Spawn();
			backgrounds[i].boardIndex = i;
			backgrounds[i].setBackground();
		}


		
		shapes = new ShapeController[gameInfo.boardLength];
		
		if(gameInfo.boards == null){
			gameInfo.boards = new int[gameInfo.boardLength];
		}
		
        if(gameInfo.prevStepBoards == null){
            gameInfo.prevStepBoards = new int[gameInfo.boardLength];
        }

		initAroundArray();
		
		if(Utils.CountValid(gameInfo.boards) == 0){
			GameManager.instance.showGetReady();
			GameManager.instance.addProcess("initNextLevel", 2.225f);
		} else {
			
			for(i = 0; i < gameInfo.boardLength; i++){
				if(gameInfo.boards[i] > 0){
					shapes[i] = ShapeController.Spawn(i, MoveDirection.none, 0f);
				}
			}
			
			GameManager.instance.showGo();
		}
	}

	/// <summary>
	/// Fills aroundArray: up lists the last row, down row 0, left the last column, and right column
	/// 0. On a 5x5 board, up gives 20 to 24 and left gives 4, 9, 14, 19, 24.
	/// </summary>
	protected void initAroundArray(){

		int i = 0;
		int j = 0;

		aroundArray = new int[4, Mathf.Max(gameInfo.rowLength, gameInfo.colLength)];

		

		j = 0;
		
		for(i = gameInfo.colLength * gameInfo.rowLength - gameInfo.colLength
		    ; i < gameInfo.colLength * gameInfo.rowLength
		    ; i++){
			aroundArray[(int)MoveDirection.up,j] = i;
			j++;
		}
		

		j = 0;
		for(i = 0; i < gameInfo.colLength; i++){
			aroundArray[(int)MoveDirection.down, j] = i;
			j++;
		}
		
		

		j = 0;
		for(i = 0; i < gameInfo.rowLength; i++){
			aroundArray[(int)MoveDirection.left, j] = (i * gameInfo.colLength) + (gameInfo.colLength - 1);
			j++;
		}

		j = 0;
		for(i = 0; i < gameInfo.rowLength; i++){
			aroundArray[(int)MoveDirection.right, j] = i * gameInfo.colLength;
			j++;
		}

	}
	
	/// <summary>
	/// Turns the move's results into score, combo and a rating. The rating is the percent of board
	/// cells cleared, shown unless the game is over. A move that scores raises the combo and may
	/// set bestMove and highestCombo; a move that scores nothing resets combo to 1.
	/// </summary>
	public virtual void updateScore(float delayTime = 0f){
		
		if(oneMoveShapeDestroy > 0){
			// The share of the board cleared in one move, as a percent. For example, 8 tiles on a
			// 5x5 board give 32%, which earns GOOD.
			float perfect = (oneMoveShapeDestroy * 1f / gameInfo.boardLength) * 1f * 100;
			string commentString = "none";
			
			if(perfect >= 80){
				commentString = "PERFECT";
			} else if(perfect >= 65){
				commentString = "SPECTACULAR";
			} else if(perfect >= 50){
				commentString = "INCREDIBLE";
			} else if(perfect >= 35){
				commentString = "EXCELLENT";
			} else if(perfect >= 20){
				commentString = "GOOD";
			}
			
			if(commentString != "none" && GameManager.instance.gameStatus != GameManager.GameStatus.gameOver){
				OtherShapeManager comment = OtherShapeManager.Spawn("NotificationText", true);
				comment.showGoodComment(commentString);
			}
			
			gameInfo.shapeDestroyed += oneMoveShapeDestroy;
		}
		
		
		if(oneMoveScore > 0){
			// The score before this move is recorded before the move's points are added.
			gameInfo.prevScore = gameInfo.score;
			gameInfo.score += oneMoveScore;
			
			if(isTriggerSpecialShape){
				ScoreInfo.hideSpecialScore();
				isTriggerSpecialShape = false;
			}

			// update combo
			gameInfo.combo++;
						
			if(oneMoveScore > gameInfo.bestMove){
				gameInfo.bestMove = oneMoveScore;
			}
			
			if(gameInfo.combo > gameInfo.highestCombo){
				gameInfo.highestCombo = gameInfo.combo;
			}
		
		
		} else {
			gameInfo.combo = 1;
		}
		

		GameManager.instance.updateUndoItemInfo();
		
		GameManager.instance.updateComboLabel();
	}

	/// <summary>
	/// Adds play time and records a high score. It saves the game stats, then clears this mode's
	/// saved game, and starts gameOverBlowAll after 1 s.
	/// </summary>
	public virtual void gameOver(){
		gameInfo.time += Time.timeSinceLevelLoad;
		if(gameInfo.score > gameInfo.highScore){
			gameInfo.highScore = gameInfo.score;
			gameInfo.isNewHighScore = true;
		}
		
		SettingManager.instance.saveGame(gameInfo);
		SettingManager.instance.clearSaveGame(gameInfo.gameMode);
		
		GameManager.instance.processGameOver();
		GameManager.instance.addProcess("gameOverBlowAll", 1f);
	}

	/// <summary>
	/// Ends a level by marking every bomb and hurricane tile left on the board. If any were found
	/// they fire through activateSpecialShape; otherwise play goes to the next level after 1.8 s.
	/// </summary>
	public virtual void levelCompletedLashHurrah(){
		SoundManager.instance.PlaySound(21);

		GameManager.instance.gameStatus = GameManager.GameStatus.levelCompleted;

		OtherShapeManager completedText = OtherShapeManager.Spawn("HighlightText", false);
		completedText.showHighlightText("LEVEL    COMPLETED", 0.25f, OtherShapeManager.SpeedType.normal);

		bool hasSpecialShape = false;
		Utils.LogIntArray(gameInfo.boards);
		for(int i = 0; i < gameInfo.boardLength; i++){
			bool foundSpecialShape = checkAndSetSpecialShape(i);
			hasSpecialShape = (foundSpecialShape || hasSpecialShape);
		}

		if(hasSpecialShape){
			GameManager.instance.addProcess("activateSpecialShape", 1.5f);
		} else {
			GameManager.instance.addProcess("goToNextLevel", 1.8f);
		}
	}

	
	/// <summary>
	/// Hides each remaining shape in turn, 0.1 s apart, playing a sound on every second shape that
	/// cycles through sounds 1 to 7. The panel closes 0.3 s after the last shape.
	/// </summary>
	public virtual void gameOverBlowAll(){
		float delayPerShape = 0.1f;
		
		int shapeCount = 0;
		int soundCount = 1;
		for(int i = 0; i < gameInfo.boardLength; i++){
			if(shapes[i] == null)
				continue;
			
			shapes[i].status = ShapeController.ShapeStatus.hideDelay;
			shapes[i].hideValue = gameInfo.boards[i];
			shapeCount++;
			shapes[i].hideDelayTime = shapeCount * delayPerShape;
			shapes[i].updateStatus();
			shapes[i] = null;
			
			if(shapeCount % 2 == 0){
				SoundManager.instance.PlaySoundPending(soundCount, shapeCount * delayPerShape);
				soundCount ++;
				if(soundCount == 8)
					soundCount = 1;
			}
			
		}
		
		GameManager.instance.addProcess("closeGamePanel", delayPerShape * shapeCount + 0.3f);
	}
	
	protected virtual void noMoreMove(){
		
	}
	
	public virtual void updateProcess(){
		
	}
		
	/// <summary>
	/// Lists every cell in the row or column that contains currentIndex. On a 5x5 board, 13 gives
	/// 10 to 14 horizontally and 3, 8, 13, 18, 23 vertically.
	/// </summary>
	protected  List<int> getDirectionArray(int currentIndex, MoveDirection direction){
		List<int> directionArray = new List<int>();
		
		
		switch(direction){
		case MoveDirection.horizontal:
			int countin = Mathf.FloorToInt(currentIndex/gameInfo.colLength) * gameInfo.colLength;
			int countout = countin + gameInfo.colLength;
			for(int hr = countin; hr < countout; hr++){
				directionArray.Add(hr);
			}
			break;
		case MoveDirection.vertical:
			int originBoard = currentIndex;
			// Walks up to row 0 to find the top cell of the column.
			while(originBoard - gameInfo.colLength >= 0){
				originBoard -= gameInfo.colLength;
			}
			
			for(int vr = 0; originBoard + vr * gameInfo.colLength < gameInfo.boardLength; vr++){
				directionArray.Add(originBoard + (vr * gameInfo.colLength));
			}			
			break;
		}
		
		return directionArray;
	}

	/// <summary>
	/// Returns true for any value from 10 to 90, which covers bomb and hurricane tiles, and marks
	/// the shape to blow according to the ones digit. Plain colors and values above 90, such as the
	/// joker, return false and are left untouched. The cell needs a shape when the value is in
	/// range.
	/// </summary>
	protected bool checkAndSetSpecialShape(int boardIndex){
		
		int value = gameInfo.boards[boardIndex];
		if( value < 10 || value > 90 ) 
			return false;

		if(value % 10 == BOMB_SUFFIX){
			shapes[boardIndex].status = ShapeController.ShapeStatus.blowMarked;
			shapes[boardIndex].currentBoardIndex = boardIndex;
		}
		if(value % 10 == HURRICAN_SUFFIX){
			shapes[boardIndex].status = ShapeController.ShapeStatus.hurricanMarked;
			shapes[boardIndex].currentBoardIndex = boardIndex;
		}
		
		return true;

	}

    /// <summary>
    /// Tells whether a row or column run contains crossIndex. Crossing entries are skipped, so a
    /// crossing never counts another crossing's total. A horizontal run from 10 with numMatch 3
    /// covers 10, 11 and 12.
    /// </summary>
    protected bool checkCrossIndexIsBelongtoScoreInfo(int crossIndex, ScoreInfo scoreInstance){
        if(scoreInstance == null || scoreInstance.direction == MoveDirection.crossing)
        	return false;
		
		if(crossIndex == scoreInstance.startIndex){
			return true;
		}
        
        if(scoreInstance.direction == MoveDirection.horizontal){
            
            for(int i = 0; i < scoreInstance.numMatch; i++){
                if(scoreInstance.startIndex + i == crossIndex){
                    return true;
                }
            }
        }
        
        
        if(scoreInstance.direction == MoveDirection.vertical){
            
            for(int i = 0; i < scoreInstance.numMatch; i++){
                if(scoreInstance.startIndex + (i * gameInfo.colLength) == crossIndex){
                    return true;
                }
            }
        }
        
        return false;
    }

	/// <summary>
	/// Hits up to eight cells around boardIndex and returns how many hold a tile, including tiles
	/// already listed. Each side and diagonal neighbor is checked against its expected row so the
	/// blast doesn't wrap across an edge; with 5 columns, cell 4 does not reach cell 5.
	/// </summary>
	protected int processBombAt(int boardIndex, List<int> activateArray = null){
        
        List<int> possibleAffect = new List<int>();
        int affected = 0;
        
        int upAt = boardIndex - gameInfo.colLength;
        if(upAt >= 0)
        	possibleAffect.Add(upAt);
        
        int downAt = boardIndex + gameInfo.colLength;
        if(downAt < gameInfo.boardLength)
        	possibleAffect.Add(downAt);
        
        int leftAt = boardIndex - 1;
        if(leftAt >= 0 && (leftAt/gameInfo.colLength) == (boardIndex/gameInfo.colLength)){
            possibleAffect.Add(leftAt);
        }
        
        int rightAt = boardIndex + 1;
        if(rightAt < gameInfo.boardLength && (rightAt/gameInfo.colLength) == (boardIndex/gameInfo.colLength) ){
            possibleAffect.Add(rightAt);
        }
        
        int leftUpAt = boardIndex - (gameInfo.colLength + 1);
        if(leftUpAt >= 0 && (leftUpAt/gameInfo.colLength) == (boardIndex/gameInfo.colLength) -1 ){
            possibleAffect.Add(leftUpAt);
        }
        
        int rightDownAt = boardIndex + (gameInfo.colLength + 1);
        if(rightDownAt < gameInfo.boardLength && (rightDownAt/gameInfo.colLength) == (boardIndex/gameInfo.colLength) + 1 ){
            possibleAffect.Add(rightDownAt);
        }

        int rightUpAt = boardIndex - (gameInfo.colLength - 1);
        if(rightUpAt >= 0 && (rightUpAt/gameInfo.colLength) == (boardIndex/gameInfo.colLength) -1 ){
            possibleAffect.Add(rightUpAt);
        }
        
        int leftDownAt = boardIndex + (gameInfo.colLength - 1);
        if(leftDownAt < gameInfo.boardLength && (leftDownAt/gameInfo.colLength) == (boardIndex/gameInfo.colLength) +1 ){
            possibleAffect.Add(leftDownAt);
        }

        foreach(var suspect in possibleAffect){
            if(gameInfo.boards[suspect] == 0)
                continue;
            
            
            affected ++;
            
            if(activateArray != null && activateArray.IndexOf(suspect) == -1){
                activateArray.Add(suspect);
				// Plain tiles with no status yet hide after 0.5 s; a special tile in range is
				// marked to fire instead.
				if(shapes[suspect].status == ShapeController.ShapeStatus.none && !checkAndSetSpecialShape(suspect)){
					shapes[suspect].status = ShapeController.ShapeStatus.hideDelay;
					shapes[suspect].hideValue = gameInfo.boards[suspect];
					shapes[suspect].hideDelayTime = 0.5f;
				}
            }
            
            
            
        }
        return affected;
    }
    
	/// <summary>
	/// Hits every other tile whose true color equals the hurricane's and counts them. Plain tiles
	/// with no status yet are set to sweep toward the hurricane's cell. Jokers and empty cells are
	/// skipped.
	/// </summary>
	protected int processHurricanAt(int boardIndex, List<int> activateArray = null){
        
        int countMatchHurrican = 0;
        
        for(int hurricanAffect = 0; hurricanAffect < gameInfo.boardLength; hurricanAffect++){
            if(hurricanAffect == boardIndex ||
                gameInfo.boards[hurricanAffect] == 0 || 
                !checkHurricanMatch(gameInfo.boards[hurricanAffect], gameInfo.boards[boardIndex])
                 )
                continue;
            
            countMatchHurrican ++;
            
            if(activateArray != null && activateArray.IndexOf(hurricanAffect) == -1){
                activateArray.Add(hurricanAffect);
				if(shapes[hurricanAffect].status == ShapeController.ShapeStatus.none && !checkAndSetSpecialShape(hurricanAffect)){
					shapes[hurricanAffect].status = ShapeController.ShapeStatus.sweep;
					shapes[hurricanAffect].sweepIndex = boardIndex;
				}
            }
            
        }
        
        return countMatchHurrican;
    }
    
	/// <summary>
	/// Strips the special suffix: 31 and 32 both give 3, while plain colors and 99 come back
	/// unchanged.
	/// </summary>
	protected int getTrueValue(int value){
        
        
        if(value > 10 && value < 90){
            return Mathf.FloorToInt(value/10);
        }
        
        return value;
    }


	/// <summary>
	/// Turns the tap colliders on or off for every occupied cell. When enabling, it sizes the box
	/// to the board's scale and stores the cell in the shape's index.
	/// </summary>
	public virtual void setColliderStatusForCurrentShapes(bool status){
		for(int i = 0; i < gameInfo.boardLength; i++){
			
			// not active shape should skip
			if(gameInfo.boards[i] == 0)
				continue;
			
			BoxCollider bdCollider = shapes[i].gameObject.GetComponent<BoxCollider>();
			if(status){
				Vector3 scaleVector = Utils.GetScale(gameInfo.rowLength, gameInfo.colLength);
				bdCollider.size = new Vector3(140 * scaleVector.x, 140 * scaleVector.y);	// ugly hard code 
				shapes[i].index = i;
			}
			bdCollider.enabled = status;
		}


	}

	/// <summary>
	/// Returns the first shape found on the board, or null when none remain.
	/// </summary>
	public virtual GameObject getActiveShape(){
		for(int i = 0; i < gameInfo.boardLength; i++){
			if(shapes[i] != null)
				return shapes[i].gameObject;
		}

		return null;
	}
}
