/*
 * Labels add themselves to a shared list on Awake and leave it on destroy. Spawn finds one by
 * object name, sets it active or inactive and returns it, or returns null.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// A result label (UILabel on the object itself), found by object name.
public class PointManager : MonoBehaviour {

	static List<PointManager> pointList;

	public static PointManager Spawn(string gameObjectName, bool isActive) {
		foreach (PointManager point in pointList) {
			if (point.gameObject.name == gameObjectName) {
				point.gameObject.SetActive(isActive);
				return point;
			}
		}
		return null;
	}

	void Awake() {
		if (pointList == null) {
			pointList = new List<PointManager>();
		}
		pointList.Add(this);
	}

	void OnDestroy() {
		pointList.Remove(this);
		if (pointList.Count == 0) {
			pointList = null;
		}
	}

	public void displayScore(int score) {
		// Groups thousands, so under an English culture 1234567 shows as 1,234,567.
		Utils.SetText(gameObject, score.ToString("#,##0"));
	}

	// Time as m:ss, e.g. 75.4 seconds gives "1:15".
	public void displayScore(float seconds) {
		int total = Mathf.FloorToInt(seconds);
		Utils.SetText(gameObject, (total / 60) + ":" + (total % 60).ToString("00"));
	}
}
