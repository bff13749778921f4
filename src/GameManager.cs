/*
 * Runs one game session. Awake caches the scene's UI nodes, and Start defers initLevel, which
 * restores or creates a GameInfo and picks the BaseGamePlay subclass for the mode. Each frame,
 * Update turns taps, swipes or arrow keys into moves on gamePlay while gameStatus is playing. It
 * also runs a queue of named steps one at a time, each after its own delay. gameStatus is the
 * shared state that every button handler, pause path and queued step checks before acting. Several
 * methods are reached only by name, through Invoke and iTween callbacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameManager : MonoBehaviour {
	/// <summary>
	/// Single state value that gates input and the step queue. triggerBomb and triggerSwap mean the
	/// next tap picks a target shape. moving means queued steps are pending. pause, gameOver,
	/// levelCompleted and noMoreMove block the item buttons.
	/// </summary>
	public enum GameStatus {
		ready,
		playing,
		triggerBomb,
		triggerUndo,
		triggerSwap,
		moving,
		pause,
		gameOver,
		levelCompleted,
		noMoreMove
	};
	
	public enum GameMode {
		UNDEFINED,
		ARCADE,
		SURVIVAL,
		CRUSH
	}
	
	public GameObject backgroundTilePrefab;
	public GameObject blowParticlePrefab;
	public GameObject itemBlowParticlePrefab;
	
	public GameObject hurricanBlowPrefab;
	public GameObject hurricanCompletedPrefab;
	
	public GameObject gameOverPanel;
	
	public GameStatus gameStatus;
	
	public GameObject gameBoard;
	
	public GameInfo gameInfo;
	
	public GameObject root;
	
	private UIPanel panel;
	
	//score
	private UILabel scoreLabel;
	
	
	private Vector3 firstPos; // First touch position
	private Vector3 lastPos; // Last touch position
	
	private RaycastHit hit;
	ShapeController shapeSelected;
	
	private BaseGamePlay gamePlay;
	
	private UISprite progressBar;
	
	/// <summary>
	/// First-in, first-out list of named steps. Only the head is timed and run, so each item's
	/// delay counts from when the previous item finished, not from when it was added.
	/// </summary>
	private List<ProcessItem> processList;
	/// <summary>
	/// Time.time at which the current head item started waiting.
	/// </summary>
	private float startInvokeTime;
	
	GameObject comboGameObject;
	/// <summary>
	/// Allows one move per touch: it is cleared after a swipe fires or an item mode starts, and set
	/// again only on the next touch begin.
	/// </summary>
	private bool canMove = true;
	
	/* FOR ITEMS */
	private EffectManager itemIndicator;
	private UIButton undoButton;
	
	/* for back button */
	private GameStatus prevGameStatus;
	
	/// <summary>
	/// Static handle other components use to reach this manager; each Awake overwrites it.
	/// </summary>
	public static GameManager instance;
	
	 
	void Awake () {
		instance = this;

		// On screens taller than 3:2, the UIRoot height grows with the aspect ratio. For example,
		// 1080x2160 gives 640 * 2160 / 1080 = 1280.
		float screenHeight = Screen.height * 1.0f;
		float screenWidth = Screen.width * 1.0f;
		if (screenHeight / screenWidth > 1.5f) {
			UIRoot uiRoot = this.root.GetComponent<UIRoot>();
			uiRoot.manualHeight = Mathf.CeilToInt(640f * screenHeight / screenWidth);
		}

		// The child paths are fixed. If a node is renamed, the lookup yields null and the chained
		// calls fail here during Awake.
		gameBoard = this.gameObject.transform.FindChild("GameBoard").gameObject;
		comboGameObject = this.gameObject.transform.FindChild("Multiplier").FindChild("MultiplierLabel").gameObject;
		progressBar = gameBoard.transform.FindChild("Progress").FindChild("ProgressFill").gameObject.GetComponent<UISprite>();
		panel = this.gameObject.GetComponent<UIPanel>();
		
		undoButton = gameBoard.transform.FindChild("Items").FindChild("Undo").FindChild("UndoSprite").gameObject.GetComponent<UIButton>();
		
		//score
		scoreLabel = this.gameObject.transform.FindChild("ScoreLabel").gameObject.GetComponent<UILabel>();
		
		processList = new List<ProcessItem>();
	}
	
	void Start () {
		// initLevel runs 0.1 s after Start, reached by name through Invoke.
		Invoke("initLevel", .1f);
	}
	
	void OnEnable() {
		
	}
	
	/// <summary>
	/// Sending the app to the background mid-game opens the pause screen. The ready, pause and
	/// gameOver statuses are skipped, so a paused game is not paused again, which would overwrite
	/// prevGameStatus with pause.
	/// </summary>
	void OnApplicationPause(bool pauseStatus) {
		if (this.gameObject.activeSelf && pauseStatus && gameStatus != GameStatus.ready && gameStatus != GameStatus.pause 
			&& gameStatus != GameStatus.gameOver) {
			this.pauseGame();
		}
	}
	
	void OnApplicationQuit() {
		Debug.Log(">>> OnApplicationQuit");
		// Saves on quit unless the session has not started (ready) or has already ended
		// (gameOver).
		if (this.gameObject.activeSelf && gameStatus != GameStatus.ready && gameStatus != GameStatus.gameOver) {
			this.saveGame();
		}
	}
	
	/// <summary>
	/// With a saved game for the mode, the whole GameInfo is replaced by the saved one, and the
	/// score, combo, progress bar and level label are redrawn. Without one, only the high score is
	/// copied from the stored data.
	/// </summary>
	void initLevel() {
		gameInfo = new GameInfo();
		
		if (MainController.mainController != null) {
			gameInfo.gameMode = MainController.mainController.gameMode;
		} else {
			gameInfo.gameMode = GameManager.GameMode.ARCADE;
		}
		
		
		gameInfo.isNewHighScore = false;
		if (SettingManager.instance.hasSaveGame(gameInfo.gameMode)) {
			gameInfo = SettingManager.instance.loadGame(gameInfo.gameMode);
			
			// Animates the score label from 0 up to the restored score.
			updateScore(0, gameInfo.score);
			updateComboLabel();
			switch (gameInfo.gameMode) {
				case GameMode.ARCADE:
					// ARCADE progress is the share of the level's score span earned. For example,
					// startScore 1000, score 1600 and levelScore 2000 give 600 / 2000 = 0.3.
					updateProgressTo(((gameInfo.score - gameInfo.startScore)*1.0f)/gameInfo.levelScore);
					break;
				case GameMode.SURVIVAL:
					// SURVIVAL stores the bar fill itself, so it is set directly without a tween.
					updateProgressInterval(gameInfo.currentProgress);
					break;
				case GameMode.CRUSH:
					// CRUSH progress is blocks crushed over blocks in the level. For example, 12
					// of 40 gives 0.3.
					updateProgressTo(((gameInfo.blockCrushedNumber)*1.0f)/gameInfo.blockNumbers);
					break;
			}
			
			GameObject levelLabel = gameBoard.transform.Find("Progress").Find("ProgressText").gameObject;
			Utils.SetText(levelLabel, "LEVEL " + gameInfo.level.ToString(), null);
		} else {
			GameInfo data = SettingManager.instance.loadGame(gameInfo.gameMode);
			gameInfo.highScore = data.highScore;
		}
		
		// PauseManager gets the same GameInfo object, so both see later changes.
		PauseManager.instance.gameInfo = gameInfo;
		
		// Input stays off in Update until something calls setPlayingStatus.
		gameStatus = GameStatus.ready;

		switch (gameInfo.gameMode) {
			case GameMode.ARCADE:
				gamePlay = new ArcadeGamePlay ();
				break;
			case GameMode.SURVIVAL:
				gamePlay = new SurvivalGamePlay ();
				break;
			case GameMode.CRUSH:
				gamePlay = new CrushGamePlay ();
				break;
		}
		
		// Item buttons and counts are redrawn after GameInfo may have been replaced.
		updateItemInfo();
	}
	
	public void OnUnlockAC (bool result) {
	}

	#region Switch Level

	/// <summary>
	/// Ignored while paused. Otherwise it slides the shape container 768 units right over 0.25 s,
	/// and iTween then calls loadGameInfoData by name.
	/// </summary>
	public void switchLevel () {
		if (gameStatus == GameStatus.pause) {
			return;
		}
		
		GameObject shapeContainer = this.gameBoard.transform.Find("ShapeContainer").gameObject;
		Hashtable iTweenParams = iTween.Hash(
			"name", 	"mergeShapeTween",
			"x", 		768.0f,
			"time", 	0.25f,
			"easeType", iTween.EaseType.linear,
			"islocal", 	true
		);
		iTweenParams.Add("oncomplete", "loadGameInfoData");
		iTweenParams.Add("oncompletetarget", this.gameObject);
		iTween.MoveTo(shapeContainer, iTweenParams);
	}

	public void loadGameInfoData () {
		GameObject shapeContainer = this.gameBoard.transform.Find("ShapeContainer").gameObject;
		shapeContainer.SetActive(false);
		shapeContainer.SetActive(true);
		
		// Slides back to x 0 after a 0.2 s delay. What happens in between depends on the status
		// the switch began with.
		Hashtable iTweenParams = iTween.Hash(
			"x", 		0.0f,
			"time", 	0.5f,
			"easeType", iTween.EaseType.linear,
			"islocal", 	true,
			"delay", 	0.2f
		);
		
		// Completed level: loads the next one, sweeps the bar down from full to 0 (0.5 in
		// SURVIVAL), relabels the level and chains showLevelNumber after the slide-in.
		if (this.gameStatus == GameStatus.levelCompleted) {
			gamePlay.loadNextLevels();
			float startScore = 0f;
			
			
			if (gameInfo.gameMode == GameMode.SURVIVAL) {
				startScore = 0.5f;
			}
			
			iTween.ValueTo(this.gameObject, iTween.Hash(
				"from", 		1f,
				"to", 			startScore,
				"time", 		0.5f,
				"onupdate",		"updateProgressInterval",
				"onupdatetarget", this.gameObject
			));
			
			GameObject levelLabel = gameBoard.transform.Find("Progress").Find("ProgressText").gameObject;
			Utils.SetText(levelLabel, "LEVEL " + gameInfo.level.ToString(), null);
			
			iTweenParams.Add("oncomplete", "showLevelNumber");
			iTweenParams.Add("oncompletetarget", this.gameObject);
			
			GameCenterManager.instance.unlockAchivement(gameInfo.level, gameInfo.gameMode);
			
		} else if (this.gameStatus == GameStatus.noMoreMove) {
			this.gamePlay.resetLevel();
			
			float invokeTime = 0.75f;
			Invoke("setPlayingStatus", invokeTime);
			
			addProcess("initNextLevel", invokeTime);
		}
		
		// Undo is cleared across a switch, so undoClick refuses until a new move sets canUndo
		// again.
		gameInfo.canUndo = false;
		instance.updateUndoItemInfo();
		
		iTween.MoveTo(shapeContainer, iTweenParams);
	}

	/// <summary>
	/// Holds the pause status while the level banner shows. After 1.33 s it resumes play and queues
	/// a full rebuild, buildShapes(true).
	/// </summary>
	public void showLevelNumber () {
		SoundManager.instance.PlaySound(22, false);
		this.gameStatus = GameStatus.pause;
		OtherShapeManager highlightText = OtherShapeManager.Spawn("HighlightText", false);
		
		highlightText.showHighlightText("LEVEL    " + gameInfo.level.ToString(), 0.0f, OtherShapeManager.SpeedType.normal);
		
		float invokeTime = 1.33f;
		Invoke("setPlayingStatus", invokeTime);
		
		addProcess("initNextLevel", invokeTime);
	}

	/// <summary>
	/// While the loading overlay is still visible, it starts the overlay fade and retries after
	/// 2.03 s. Otherwise it shows GET READY under the pause status and passes to showGo after 1.33
	/// s.
	/// </summary>
	public void showGetReady () {
		if (LoadingManager.instance.gameObject.activeSelf) {
			LoadingManager.instance.fadeOut();
			Invoke("showGetReady", 2.03f);
		} else {
			SoundManager.instance.PlaySound(18, false);
			this.gameStatus = GameStatus.pause;
			OtherShapeManager highlightText =  OtherShapeManager.Spawn("HighlightText", false);
			
			highlightText.showHighlightText("GET    READY", 0.0f, OtherShapeManager.SpeedType.normal);
			
			float invokeTime = 1.33f;
			Invoke("showGo", invokeTime);
		}
	}

	/// <summary>
	/// Same retry rule as showGetReady, with a 2.53 s wait. It then sets up ads, shows GO and
	/// enables play 0.955 s later.
	/// </summary>
	public void showGo () {
		if (LoadingManager.instance.gameObject.activeSelf) {
			LoadingManager.instance.fadeOut();
			Invoke("showGo", 2.03f + 0.5f);
		} else {
			AdmobAd.instance.initAd();
			SoundManager.instance.PlaySound(19, false);
			this.gameStatus = GameStatus.pause;
			OtherShapeManager highlightText = OtherShapeManager.Spawn("HighlightText", false);
			
			highlightText.showHighlightText("GO", 0.0f, OtherShapeManager.SpeedType.fast);
			
			float invokeTime = 0.955f;
			Invoke("setPlayingStatus", invokeTime);
		}
	}

	#endregion
	
	#region FrameUpdate

	/// <summary>
	/// Appends only. The delay starts counting when this item reaches the head of the queue.
	/// </summary>
	public void addProcess (string methodName, float invokeTime) {
		processList.Add(new ProcessItem(methodName, invokeTime));
	}

	void Update () {
		// In an item mode, a click picks the shape under the pointer by physics raycast. Hits on
		// objects without a ShapeController are ignored.
		if (gameStatus == GameStatus.triggerBomb || gameStatus == GameStatus.triggerSwap) {
			if (Input.GetMouseButtonDown (0)) {
				Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
				if (Physics.Raycast (ray, out hit)) {
					shapeSelected = hit.collider.gameObject.GetComponent<ShapeController>();
					if (shapeSelected != null) {
						if (gameStatus == GameStatus.triggerBomb) {
							gamePlay.triggerBombItemAt(shapeSelected.index);
						}
						if (gameStatus == GameStatus.triggerSwap) {
							gamePlay.triggerSwapItemAt(shapeSelected.index);
						}
					}
				}
			}
		}
		
		// Per-frame board work runs while playing or moving, not while paused or in item modes.
		if (gameStatus == GameStatus.playing || gameStatus == GameStatus.moving) {
			gamePlay.updateProcess();
		}
		
		// Moves are read only in playing, so input is ignored while queued steps run (moving).
		bool isController = gameStatus == GameStatus.playing;
		if (isController) {
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
				if (Input.touchCount > 0) {
					foreach (Touch touch in Input.touches) {
						if (touch.phase == TouchPhase.Began) {
							firstPos = touch.position;
							lastPos = touch.position;
							canMove = true;
						}
						
						if (touch.phase == TouchPhase.Moved) {
							lastPos = touch.position;
							if (canMove) {
								// The dominant axis decides the direction, and a move fires once
								// the finger has travelled more than 20 pixels. For example, from
								// (100,100) to (70,110): |30| beats |10|, so the x axis; 100 - 70
								// = 30 > 20, so the move is left.
								if (Mathf.Abs (firstPos.x - lastPos.x) >= Mathf.Abs (firstPos.y - lastPos.y)) { //Gesture in the X axis
									if (firstPos.x - lastPos.x > 20) {
										gamePlay.processMoves(BaseGamePlay.MoveDirection.left);
										canMove = false;
									} else if (firstPos.x - lastPos.x < -20) {
										gamePlay.processMoves(BaseGamePlay.MoveDirection.right);
										canMove = false;
									}
								} else { // Gesture in the Y axis
									// Screen y grows upward, so a negative difference means the
									// finger moved up.
									if (firstPos.y - lastPos.y < -20) {
										gamePlay.processMoves(BaseGamePlay.MoveDirection.up);
										canMove = false;
									} else if (firstPos.y - lastPos.y > 20) {
										gamePlay.processMoves(BaseGamePlay.MoveDirection.down);
										canMove = false;
									}
								}
							}
						}
					}
				}
			} else {
				// On other platforms the arrow keys are a fallback, giving one move per key press.
				if (Input.GetKeyDown(KeyCode.UpArrow)) {
					gamePlay.processMoves(BaseGamePlay.MoveDirection.up);
				}
				if (Input.GetKeyDown(KeyCode.DownArrow)) {
					gamePlay.processMoves(BaseGamePlay.MoveDirection.down);
				}
				if (Input.GetKeyDown(KeyCode.LeftArrow)) {
					gamePlay.processMoves(BaseGamePlay.MoveDirection.left);
				}
				if (Input.GetKeyDown(KeyCode.RightArrow)) {
					gamePlay.processMoves(BaseGamePlay.MoveDirection.right);
				}
			}
		}
		
		// An empty queue ends the moving phase. Other statuses such as pause or gameOver are left
		// as they are.
		if (processList.Count == 0) {
			if (gameStatus == GameStatus.moving) {
				gameStatus = GameStatus.playing;
			}
		} else if (Time.timeScale > 0) {
			if (gameStatus != GameStatus.gameOver && gameStatus != GameStatus.levelCompleted 
				&& gameStatus != GameStatus.pause && gameStatus != GameStatus.noMoreMove) {
				gameStatus = GameStatus.moving;
			}
			
			// On its first frame at the head, an item only stamps the start time. It runs on a
			// later frame once its delay has passed, so even a zero delay waits one frame.
			if (!processList[0].isInvoked) {
				// Game time is used, so queued delays stop while Time.timeScale is 0, as the tweens
				// they wait for do.
				startInvokeTime = Time.time;
				processList[0].isInvoked = true;
			} else {
			
				if (Time.time - startInvokeTime >= processList[0].invokeTime) {
					// Unrecognised names fall through and are removed without running.
					switch (processList[0].methodName) {
						case "processMatch":
							gamePlay.processMatch();
							break;
						case "initNextLevel":
							gamePlay.buildShapes(true);
							break;
						case "buildShapes":
							gamePlay.buildShapes(false);
							break;
						case "activateSpecialShape":
							gamePlay.activateSpecialShape();
							break;
						case "gameOverBlowAll":
							gamePlay.gameOverBlowAll();
							break;
						case "gameOver":
							gamePlay.gameOver();
							break;
						case "goToNextLevel":
							switchLevel();
							break;
						case "closeGamePanel":
							closeGamePanel();
							break;
					}
					
					// Removed after running, so any steps the call itself queues land behind the
					// remaining items.
					processList.RemoveAt(0);
				}
			
			}
			
		}
		
		// Back button on Android
    	if (Input.GetKeyDown(KeyCode.Escape)) {
			// Escape pauses without the pause screen and asks for confirmation. YES resumes time,
			// saves and leaves for Home; NO resumes where the game was.
			if (backButtonPauseGame()) {
				SoundManager.instance.PlaySound(23, false);
				
				PopupController.instance.showConfirm("The game will be saved!\nDo you want to proceed?", (PopupController.PopupButtons buttons) => {
					if (buttons == PopupController.PopupButtons.YES) {
						// YES
						SoundManager.instance.PlaySound(17, false);
						backButtonResumeGame();
							
						this.saveGame();
							
						MainController.SwitchScene("Home");
					}
					
					if (buttons == PopupController.PopupButtons.NO) {
						// NO
						SoundManager.instance.PlaySound(24, false);
						backButtonResumeGame();
					}
				});
			}
		}
	}

	#endregion

	#region control button
	
	/// <summary>
	/// Ignored when already paused or when the session has ended.
	/// </summary>
	public void pauseClick () {
		if (gameStatus == GameStatus.gameOver || gameStatus == GameStatus.levelCompleted || gameStatus == GameStatus.noMoreMove || gameStatus == GameStatus.pause) {
			return;
		}
		
		SoundManager.instance.PlaySound(17, false);
		this.pauseGame();
	}
	
	/// <summary>
	/// Needs an undo charge and canUndo. A pending bomb or swap is cancelled first. The status then
	/// stays triggerUndo for 0.8 s, which also blocks the bomb and swap buttons.
	/// </summary>
	public void undoClick () {
		if (gameInfo.itemUndo <= 0 || 
				gameInfo.canUndo == false || gameStatus == GameStatus.gameOver || gameStatus == GameStatus.levelCompleted || gameStatus == GameStatus.pause || gameStatus == GameStatus.noMoreMove) {
			return;
		}
		
		this.cancelItemAction();
		
		gameStatus = GameStatus.triggerUndo;
		
		gamePlay.processUndo();
		
		itemIndicator = gameBoard.transform.FindChild("Items").FindChild("Undo").FindChild("ItemIndicator").gameObject.GetComponent<EffectManager>();
		itemIndicator.markedItemIndicator();
		itemIndicator.disappearWithDelay(0.8f);
		// Released so a later stopItemIndicator does not touch the undo indicator, which hides
		// itself after 0.8 s.
		itemIndicator = null;
		Invoke ("setPlayingStatus", 0.8f);
	}
	
	/// <summary>
	/// The click sound plays before the checks, so refused presses are heard too. A second press in
	/// bomb mode cancels it.
	/// </summary>
	public void bombClick () {
		SoundManager.instance.PlaySound(16, false);
		
		if (gameInfo.itemBomb <= 0 
				|| gameStatus == GameStatus.triggerUndo || gameStatus == GameStatus.gameOver || gameStatus == GameStatus.levelCompleted || gameStatus == GameStatus.pause || gameStatus == GameStatus.noMoreMove) {
			return;
		}
		
		if (gameStatus == GameStatus.triggerBomb) {
			this.cancelItemAction();
			return;
		}
		
		// Stops a swipe already in progress from turning into a move once the item mode ends; only
		// a new touch sets canMove again.
		this.canMove = false;
		
		// Coming from swap mode, the swap selection and indicator are cleared before bomb mode
		// takes over.
		if (gameStatus == GameStatus.triggerSwap) {
			this.cancelItemAction();
		}
		
		gameStatus = GameStatus.triggerBomb;
		gamePlay.processBomb();
		
		itemIndicator = gameBoard.transform.FindChild("Items").FindChild("Bomb").FindChild("ItemIndicator").gameObject.GetComponent<EffectManager>();
		itemIndicator.markedItemIndicator();
	}
	
	/// <summary>
	/// Mirrors bombClick for the swap item, whose indicator sits under the Move node.
	/// </summary>
	public void swapClick () {
		SoundManager.instance.PlaySound(16, false);
		
		if (gameInfo.itemSwap <= 0 
				|| gameStatus == GameStatus.triggerUndo || gameStatus == GameStatus.gameOver || gameStatus == GameStatus.levelCompleted || gameStatus == GameStatus.pause || gameStatus == GameStatus.noMoreMove) {
			return;
		}
		
		if (gameStatus == GameStatus.triggerSwap) {
			this.cancelItemAction();
			return;
		}
		
		this.canMove = false;
		
		if (gameStatus == GameStatus.triggerBomb) {
			this.cancelItemAction();
		}
		
		gameStatus = GameStatus.triggerSwap;
		gamePlay.processSwap();
		
		itemIndicator = gameBoard.transform.FindChild("Items").FindChild("Move").FindChild("ItemIndicator").gameObject.GetComponent<EffectManager>();
		itemIndicator.markedItemIndicator();
	}
	
	public void setGameStatus(GameStatus status) {
		this.gameStatus = status;
	}
	
	public void setPlayingStatus() {
		this.gameStatus = GameStatus.playing;
	}
	
	/// <summary>
	/// Acts only in an item mode. A swap also drops its chosen source shape and selection markers.
	/// Afterwards play resumes and the shape colliders are turned off.
	/// </summary>
	public void cancelItemAction () {
		if (gameStatus != GameStatus.triggerBomb && gameStatus != GameStatus.triggerSwap) {	
			return;
		}
		
		if (gameStatus == GameStatus.triggerSwap) {
			SelectedManager.hideAll(0f);
			
			gamePlay.swapFromShape = null;
		}
		
		stopItemIndicator();
		gameStatus = GameStatus.playing;
		gamePlay.setColliderStatusForCurrentShapes(false);
	}
	
	/// <summary>
	/// A delay of 0 hides the indicator at once; otherwise it hides after the delay. Does nothing
	/// when no indicator is held.
	/// </summary>
	public void stopItemIndicator(float delayTime = 0.0f) {
		if (itemIndicator == null) {
			return;
		}
		
		if (delayTime == 0f) {
			itemIndicator.disappear();
		} else {
			itemIndicator.disappearWithDelay(delayTime);
		}
	}
	#endregion
	
	#region Leaderboard
	
	public void showSpecificLeaderboard () {
	}
	
	#endregion
	
	#region back Button on Android

	/// <summary>
	/// Unlike pauseGame, this keeps the panel visible and skips the pause screen. It returns false
	/// when pausing is not allowed, so the caller shows no popup.
	/// </summary>
	public bool backButtonPauseGame () {
		bool canPause = (this.gameObject.activeSelf && gameStatus != GameStatus.gameOver && gameStatus != GameStatus.levelCompleted
			&& gameStatus != GameStatus.noMoreMove && gameStatus != GameStatus.pause);
		
		if (canPause) {
			this.prevGameStatus = gameStatus;
			gameStatus = GameStatus.pause;
			// Setting timeScale to 0 halts timed tweens, Invoke calls and the queued steps.
			Time.timeScale = 0;
			
			Utils.SetColliderStatus(this.gameObject.transform.FindChild("PauseSprite").gameObject, false);
		}
		
		return canPause;
	}
	
	public void backButtonResumeGame () {
		gameStatus = this.prevGameStatus;
		Time.timeScale = 1;
		
		Utils.SetColliderStatus(this.gameObject.transform.FindChild("PauseSprite").gameObject, true);
	}
	
	#endregion

	#region Common
	
	/// <summary>
	/// Saves the status for resumeGame, freezes time, hides this panel and shows the pause screen.
	/// The pause button's collider is turned off so it cannot be pressed again meanwhile.
	/// </summary>
	public void pauseGame () {
		this.prevGameStatus = gameStatus;
		gameStatus = GameStatus.pause;
		Time.timeScale = 0;
		
		panel.alpha = 0;
		
		PauseManager.instance.show();
		
		Utils.SetColliderStatus(this.gameObject.transform.FindChild("PauseSprite").gameObject, false);
	}
	
	/// <summary>
	/// Restores the status saved by the last pause and undoes each change pauseGame made.
	/// </summary>
	public void resumeGame () {
		gameStatus = this.prevGameStatus;
		Time.timeScale = 1;
		
		panel.alpha = 1;
		
		Utils.SetColliderStatus(this.gameObject.transform.FindChild("PauseSprite").gameObject, true);
	}
	
	#endregion
	
	#region update Information
	/// <summary>
	/// Tweens the number over 0.25 s, calling updateScoreInterval by name every frame.
	/// </summary>
	public void updateScore(int previousScore, int currentScore) {
		iTween.ValueTo(this.gameObject, iTween.Hash(
			"from", 		previousScore * 1f,
			"to", 			currentScore * 1f,
			"time", 		0.25f,
			"onupdate",		"updateScoreInterval",
			"onupdatetarget", this.gameObject
		));
	}
	
	private void updateScoreInterval(float score) {
		// Rounded and grouped, so 12345.6 shows as 12,346 where the culture groups digits with
		// commas.
		scoreLabel.text = Mathf.RoundToInt(score).ToString("#,##0");
	}
	
	public void updateComboLabel() {
		UILabel comboLabel = comboGameObject.GetComponent<UILabel>();
		
		comboLabel.text = "x " + gameInfo.combo.ToString();
		
		// Combos 1 to 7 each have a color; every other value uses red.
		switch(gameInfo.combo) {
			case 1:
				comboLabel.color = new Color32(255, 255, 255, 255);
				break;
			case 2:
				comboLabel.color = new Color32(246, 251, 155, 255);
				break;
			case 3:
				comboLabel.color = new Color32(150, 255, 255, 255);
				break;
			case 4:
				comboLabel.color = new Color32(116, 255, 105, 255);
				break;
			case 5:
				comboLabel.color = new Color32(255, 165, 114, 255);
				break;
			case 6:
				comboLabel.color = new Color32(251, 137, 229, 255);
				break;
			case 7:
				comboLabel.color = new Color32(196, 139, 255, 255);
				break;
			default:
				comboLabel.color = new Color32(253, 54, 54, 255);
				break;
		}
		
		// The label punches in scale only from combo 2 upward.
		if (gameInfo.combo >= 2) {
			Hashtable comboPunchScale = iTween.Hash(
				"x", 		0.7f,
				"y", 		0.7f,
				"time", 	0.5f
			);
		
			iTween.PunchScale(comboGameObject, comboPunchScale);
		}
	}
	
	/// <summary>
	/// Skips the tween when the bar already shows the target value. Otherwise it fills over 0.5 s
	/// from the current fill.
	/// </summary>
	public void updateProgressTo(float toValue) {
		float currentValue = progressBar.fillAmount;
		
		if (currentValue == toValue) {
			return;
		}
		
		iTween.ValueTo(this.gameObject, iTween.Hash(
			"from", 		currentValue,
			"to", 			toValue,
			"time", 		0.5f,
			"onupdate",		"updateProgressInterval",
			"onupdatetarget", this.gameObject
		));
	}
	
	public void updateProgressInterval(float amount) {
		progressBar.fillAmount = amount;
	}
	
	/// <summary>
	/// Each item button is enabled only with a positive count, and undo also needs canUndo. Labels
	/// show the count as "x 3".
	/// </summary>
	public void updateItemInfo () {
		Transform itemContainer = gameBoard.transform.FindChild("Items");
		
		// if can use undo
		GameObject undoLabel = itemContainer.FindChild("Undo").FindChild("UndoLabel").gameObject;
		if (gameInfo.itemUndo > 0 && gameInfo.canUndo) {
			undoButton.isEnabled = true;
		} else {
			undoButton.isEnabled = false;
		}
		Utils.SetText(undoLabel, "x " + gameInfo.itemUndo, null);
		
		GameObject bombLabel = itemContainer.FindChild("Bomb").FindChild("BombLabel").gameObject;
		UIButton bombButton = itemContainer.FindChild("Bomb").FindChild("BombSprite").gameObject.GetComponent<UIButton>();
		if (gameInfo.itemBomb > 0) {
			bombButton.isEnabled = true;
		} else {
			bombButton.isEnabled = false;
		}
		Utils.SetText(bombLabel, "x " + gameInfo.itemBomb, null);
		
		GameObject moveLabel = itemContainer.FindChild("Move").FindChild("MoveLabel").gameObject;
		UIButton moveButton = itemContainer.FindChild("Move").FindChild("MoveSprite").gameObject.GetComponent<UIButton>();
		if (gameInfo.itemSwap > 0) {
			moveButton.isEnabled = true;
		} else {
			moveButton.isEnabled = false;
		}
		Utils.SetText(moveLabel, "x " + gameInfo.itemSwap, null);
	}
	
	/// <summary>
	/// Applies the same undo rule as updateItemInfo, without touching the labels or the other
	/// buttons.
	/// </summary>
	public void updateUndoItemInfo () {
		if (gameInfo.itemUndo > 0 && gameInfo.canUndo) {
			undoButton.isEnabled = true;
		} else {
			undoButton.isEnabled = false;
		}
	}
	
	#endregion
	
	#region processing save game data
	public void saveGame () {
		SettingManager.instance.saveGame(gameInfo);
	}
	#endregion
	
	private void setDeactive(GameObject _object) {
		_object.SetActive(false);
	}
	
	public void processGameOver () {
		SoundManager.instance.PlaySound(31, false);
		GameOverController.instance.show(gameInfo);
	}
	
	#region Game Over Function
	/// <summary>
	/// Fades this panel out over 0.4 s, then disables it and lets the game-over screen show the
	/// rest of its content.
	/// </summary>
	public void closeGamePanel () {
		Utils.FadeOut(this.gameObject, 0.4f, 0f, 0f);
		
		Invoke("deactiveGamePanel", 0.4f);
	}
	
	private void deactiveGamePanel() {
		this.gameObject.SetActive(false);
		GameOverController.instance.showRemainings();
	}
	#endregion
}
