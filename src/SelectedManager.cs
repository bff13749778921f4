/*
 * Marks join a shared list on Awake and hide themselves in Start. Spawn hands out the first hidden
 * one, and displayAt shows it at a cell. A timed Invoke or hideAll hides it again, which frees it
 * for reuse.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// Pool of cell selection marks. Being active marks an instance as in use.
public class SelectedManager : MonoBehaviour {

	public static GameInfo gameInfo;
	static List<SelectedManager> selectedList;

	/// <summary>
	/// The instance stays hidden until displayAt runs, so two calls made before that return the
	/// same one; gives null while every mark is showing.
	/// </summary>
	public static SelectedManager Spawn() {
		foreach (SelectedManager selected in selectedList) {
			if (!selected.gameObject.activeSelf) {
				return selected;
			}
		}
		return null;
	}

	public static void hideAll(float delay) {
		foreach (SelectedManager selected in selectedList) {
			if (!selected.gameObject.activeSelf) {
				continue;
			}
			if (delay > 0f) {
				selected.Invoke("deactiveObject", delay);
			} else {
				selected.deactiveObject();
			}
		}
	}

	void Awake() {
		if (selectedList == null) {
			selectedList = new List<SelectedManager>();
		}
		selectedList.Add(this);
	}

	void OnDestroy() {
		selectedList.Remove(this);
		if (selectedList.Count == 0) {
			selectedList = null;
		}
	}

	void Start() {
		gameObject.SetActive(false);
	}

	// Marks the cell for time seconds, or until hideAll when time is 0.
	public void displayAt(int index, float time) {
		// Without this, a hide still pending from an earlier display would cut this one short.
		CancelInvoke("deactiveObject");
		transform.localPosition = Utils.GetPosition(index, gameInfo.rowLength, gameInfo.colLength);
		transform.localScale = Utils.GetScale(gameInfo.rowLength, gameInfo.colLength);
		gameObject.SetActive(true);
		if (time > 0f) {
			Invoke("deactiveObject", time);
		}
	}

	void deactiveObject() {
		gameObject.SetActive(false);
	}
}
