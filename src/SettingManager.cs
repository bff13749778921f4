/*
 * Sound and music flags and per-mode game saves are kept in PlayerPrefs, and Save runs after each
 * write. Flags are stored as 1 or 0, and a missing key reads back as the caller's default.
 */
using UnityEngine;
using System.Collections;

public class SettingManager : MonoBehaviour {

	const string SOUND_KEY = "sound";
	const string MUSIC_KEY = "music";
	const string SAVE_GAME_KEY = "saveGame_";
	const string HIGH_SCORE_KEY = "highScore_";

	public static SettingManager instance;

	void Awake() {
		instance = this;
	}

	public bool getSound(bool defaultValue) {
		return getFlag(SOUND_KEY, defaultValue);
	}

	public bool getMusic(bool defaultValue) {
		return getFlag(MUSIC_KEY, defaultValue);
	}

	public void setSound(bool status) {
		setFlag(SOUND_KEY, status);
	}

	public void setMusic(bool status) {
		setFlag(MUSIC_KEY, status);
	}

	bool getFlag(string key, bool defaultValue) {
		if (!PlayerPrefs.HasKey(key)) {
			return defaultValue;
		}
		// Any stored number other than 1 reads as false.
		return PlayerPrefs.GetInt(key) == 1;
	}

	void setFlag(string key, bool status) {
		PlayerPrefs.SetInt(key, status ? 1 : 0);
		PlayerPrefs.Save();
	}

	// Saved games and high scores are kept per game mode.

	public void saveGame(GameInfo gameInfo) {
		// The key adds the mode's enum name, so each mode keeps its own save.
		PlayerPrefs.SetString(SAVE_GAME_KEY + gameInfo.gameMode, JsonUtility.ToJson(gameInfo));
		// The high score has its own key, so clearSaveGame leaves it in place and loadGame can
		// still fill it in.
		PlayerPrefs.SetInt(HIGH_SCORE_KEY + gameInfo.gameMode, gameInfo.highScore);
		PlayerPrefs.Save();
	}

	public bool hasSaveGame(GameManager.GameMode mode) {
		return PlayerPrefs.HasKey(SAVE_GAME_KEY + mode);
	}

	public GameInfo loadGame(GameManager.GameMode mode) {
		if (hasSaveGame(mode)) {
			return JsonUtility.FromJson<GameInfo>(PlayerPrefs.GetString(SAVE_GAME_KEY + mode));
		}
		GameInfo gameInfo = new GameInfo();
		gameInfo.gameMode = mode;
		gameInfo.highScore = PlayerPrefs.GetInt(HIGH_SCORE_KEY + mode);
		return gameInfo;
	}

	public void clearSaveGame(GameManager.GameMode mode) {
		PlayerPrefs.DeleteKey(SAVE_GAME_KEY + mode);
		PlayerPrefs.Save();
	}
}
