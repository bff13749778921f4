// Stand-in for the sign-in, leaderboard and achievement service: it calls no service, it only logs what it is asked.
using UnityEngine;

public class GameCenterManager {
	public static GameCenterManager instance = new GameCenterManager();

	// Stands for a signed-in player.
	public bool isEnableGPG = true;

	public void unlockAchivement(int level, GameManager.GameMode mode) {
		Debug.Log("GameCenterManager: unlockAchivement(" + level + ", " + mode + ")");
	}

	public void submitScore(int score, GameManager.GameMode mode) {
		Debug.Log("GameCenterManager: submitScore(" + score + ", " + mode + ")");
	}

	public void showSpecificLeaderBoard(GameManager.GameMode mode, int score) {
		Debug.Log("GameCenterManager: showSpecificLeaderBoard(" + mode + ", " + score + ")");
	}

	public void showAllLeaderboards() {
		Debug.Log("GameCenterManager: showAllLeaderboards()");
	}

	public void showAchivement() {
		Debug.Log("GameCenterManager: showAchivement()");
	}
}
