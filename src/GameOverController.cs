/*
 * Shows the end-of-game screen in stages. It starts hidden; show stores the GameInfo and plays the
 * title 0.5 s later. showRemainings, reached after the game panel closes, moves the title up,
 * fades in the body and fills each stat label a second later. The buttons slide in 1.5 s after
 * that, with a new-record banner and score submission when isNewHighScore is set; otherwise fail
 * music plays. The button handlers switch scenes, open the store page or show the mode's
 * leaderboard.
 */
using UnityEngine;
using System.Collections;

public class GameOverController : MonoBehaviour {
	public GameObject bodyPanel;
	
	protected OtherShapeManager gameOverTitle;
	
	protected GameObject buttonsPanel;
	
	protected GameInfo gameInfo;
	
	public static GameOverController instance;
	
	void Awake() {
		instance = this;
		
		buttonsPanel = bodyPanel.transform.Find("Buttons").gameObject;
	}
	
	// Use this for initialization
	void Start () {
		// The leaderboard button is hidden when GPG is off, and the screen then deactivates itself
		// until show is called.
		if (!GameCenterManager.instance.isEnableGPG) {
			transform.FindChild("Components").FindChild("Buttons").FindChild("LeaderboardButton").gameObject.SetActive(false);
		}
		
		this.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	#region Show
	public void show (GameInfo gameInfo) {
		this.gameObject.SetActive(true);
		
		// The body stays hidden until showRemainings.
		bodyPanel.SetActive(false);
		
		this.gameInfo = gameInfo;
		
		Invoke("processShow", 0.5f);
	}
	
	private void processShow () {
		// The title is spawned once and reused on later shows.
		if (gameOverTitle == null) {
			gameOverTitle = OtherShapeManager.Spawn("GameOverTitle", true);
		}
		gameOverTitle.showGameOver(0f);
	}
	
	/// <summary>
	/// Expects processShow to have spawned gameOverTitle already.
	/// </summary>
	public void showRemainings() {
		gameOverTitle.gameOverMoveUp(0f);
		
		bodyPanel.SetActive(true);
		Invoke("fadeInBody", .5f);
		Invoke ("showScore", 1);
	}
	
	void fadeInBody() {
		Utils.FadeIn(bodyPanel, 0.5f, 1f);
	}
	
	void showScore () {
		// Bomb Score
		SoundManager.instance.PlaySound(32, false);
		PointManager p = PointManager.Spawn("BombLabel", true);
		p.displayScore(gameInfo.bombShapes);
		
		// Hurricane Score
		PointManager h = PointManager.Spawn("HurricanLabel", true);
		h.displayScore(gameInfo.hurricanShapes);
		
		// Match All Score
		PointManager a = PointManager.Spawn("MatchAllLabel", true);
		a.displayScore(gameInfo.matchAllShapes);
		
		// Highest Combo Score
		PointManager hc = PointManager.Spawn("MultiplierScore", true);
		hc.displayScore(gameInfo.highestCombo);
		
		// Shape Destroyed
		PointManager sd = PointManager.Spawn("ShapeDestroyerScore", true);
		PointManager destroyTitle = PointManager.Spawn("ShapeDestoryedTitle", true);
		// CRUSH reports blocks destroyed; the other modes report shapes.
		if (this.gameInfo.gameMode == GameManager.GameMode.CRUSH) {
			Utils.SetText(destroyTitle.gameObject, "BLOCKS DESTORYED");
			sd.displayScore(gameInfo.blockDestoryed);
		} else {
			Utils.SetText(destroyTitle.gameObject, "SHAPES DESTORYED");
			sd.displayScore(gameInfo.shapeDestroyed);
		}
		
		// Best Move Score
		PointManager bm = PointManager.Spawn("BestMoveScore", true);
		bm.displayScore(gameInfo.bestMove);
		
		// Time Taken Score
		PointManager t = PointManager.Spawn("TimeScore", true);
		t.displayScore(gameInfo.time);
		
		// Level Score Score
		PointManager f = PointManager.Spawn("FinalScoreUnit", true);
		f.displayScore(gameInfo.score);
		
		// High Score Score
		PointManager hs = PointManager.Spawn("HighScoreUnit", true);
		hs.displayScore(gameInfo.highScore);
		
		
		Invoke ("showButtons", 1.5f);
	}
	
	protected void showButtons () {
		AdmobAd.instance.showInterstitial();

		if (gameInfo.isNewHighScore) {
			SoundManager.instance.PlaySound(34, false);
			OtherShapeManager os = OtherShapeManager.Spawn("NewRecord", false);
			os.showNewScoreRecord(0f);
			
			GameCenterManager.instance.submitScore(gameInfo.highScore, gameInfo.gameMode);
		}
		
		// Slides the buttons to x -210 over 0.5 s, then calls playFailMusic by name.
		Hashtable iTweenParams = iTween.Hash(
			"time", 		0.5f,
			"islocal", 		true,
			"x", 			-210.0f,
			"easetype",		iTween.EaseType.easeOutQuad
		);
		iTweenParams.Add("oncomplete", "playFailMusic");
		iTweenParams.Add("oncompletetarget", this.gameObject);
		
		iTween.MoveTo(this.buttonsPanel, iTweenParams);
	}
	
	protected void playFailMusic () {
		if (!gameInfo.isNewHighScore) {
			SoundManager.instance.PlayMusic(1, 1f);
		}
	}
	
	#endregion
	
	#region Click Button
	public void onMenuClick () {
		SoundManager.instance.PlaySound(17, false);
		MainController.SwitchScene("Home");
	}
	
	public void onRateClick () {
		SoundManager.instance.PlaySound(17, false);
		Application.OpenURL("market://details?id=com.example.moove.blitz");
	}
	
	public void onLeaderBoardClick () {
		SoundManager.instance.PlaySound(17, false);
		GameCenterManager.instance.showSpecificLeaderBoard(gameInfo.gameMode, gameInfo.score);
	}
	
	public void onRestartClick () {
		SoundManager.instance.PlaySound(17, false);
		MainController.SwitchScene("GamePlay");
	}
	#endregion
}
