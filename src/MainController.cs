using UnityEngine;
using System.Collections;

public class MainController : MonoBehaviour {

	// The one instance that survives scene loads; it carries the chosen mode from Home to GamePlay.
	public static MainController mainController;

	public GameManager.GameMode gameMode;

	void Awake() {
		if (mainController == null) {
			mainController = this;
			DontDestroyOnLoad(gameObject);
		} else if (mainController != this) {
			Destroy(gameObject);
		}
	}

	public static void SwitchScene(string name) {
		Application.LoadLevel(name);
	}
}
