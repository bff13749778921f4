using UnityEngine;
using System.Collections;

// Confirm popup with a "Message" label and YES/NO buttons wired to onYesClick/onNoClick.
// It uses no Invoke or iTween, so it works while Time.timeScale is 0.
public class PopupController : MonoBehaviour {

	public enum PopupButtons {YES, NO}

	public delegate void PopupCallback(PopupButtons buttons);

	public static PopupController instance;

	PopupCallback callback;

	void Awake() {
		instance = this;
	}

	void Start() {
		gameObject.SetActive(false);
	}

	public void showConfirm(string message, PopupCallback callback) {
		this.callback = callback;
		gameObject.SetActive(true);
		Utils.SetText(gameObject, message, "Message");
	}

	public void onYesClick() {
		close(PopupButtons.YES);
	}

	public void onNoClick() {
		close(PopupButtons.NO);
	}

	void close(PopupButtons buttons) {
		gameObject.SetActive(false);
		callback(buttons);
	}
}
