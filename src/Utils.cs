/*
 * Helpers for NGUI labels and objects, int arrays and board geometry. The geometry methods size
 * each cell by the board's larger dimension and place cell centres around the board's centre.
 * Shapes, selection marks and effects all use them, so they line up.
 */
using UnityEngine;
using System.Collections;

public static class Utils {

	// The board is 560 units wide and a shape sprite is 140 units.
	const float BOARD_WIDTH = 560f;
	const float SHAPE_SIZE = 140f;

	// Fades tween the alpha of the object's widget or panel from its current alpha.
	public static void FadeOut(GameObject obj, float time, float alpha, float delay) {
		TweenAlpha tween = TweenAlpha.Begin(obj, time, alpha);
		tween.delay = delay;
	}

	public static void FadeIn(GameObject obj, float time, float alpha, float delay = 0) {
		TweenAlpha tween = TweenAlpha.Begin(obj, time, alpha);
		tween.delay = delay;
	}

	public static void SetText(GameObject obj, string text, string childName = null) {
		getTarget(obj, childName).GetComponent<UILabel>().text = text;
	}

	public static void SetColliderStatus(GameObject obj, bool status, string childName = null) {
		getTarget(obj, childName).GetComponent<Collider>().enabled = status;
	}

	public static void SetStatus(GameObject obj, bool active, string childName = null) {
		getTarget(obj, childName).SetActive(active);
	}

	static GameObject getTarget(GameObject obj, string childName) {
		if (childName == null) {
			return obj;
		}
		// FindChild returns null for a missing child, so this line throws.
		return obj.transform.FindChild(childName).gameObject;
	}

	public static int CountValid(int[] array) {
		int count = 0;
		for (int i = 0; i < array.Length; i++) {
			// Only positive entries count, so 0 and negative values count as empty.
			if (array[i] > 0) {
				count++;
			}
		}
		return count;
	}

	public static void LogIntArray(int[] array) {
		Debug.Log(string.Join(",", array));
	}

	public static void Shuffle(int[] array) {
		for (int i = array.Length - 1; i > 0; i--) {
			// Random.Range with ints excludes its maximum, so j runs from 0 to i, which makes
			// every order equally likely.
			int j = Random.Range(0, i + 1);
			int temp = array[i];
			array[i] = array[j];
			array[j] = temp;
		}
	}

	// Board geometry

	public static float GetCellWidth(int rows, int cols) {
		// For example, 4x4 gives 140 units per cell, and 5 rows by 4 columns gives 112.
		return BOARD_WIDTH / Mathf.Max(rows, cols);
	}

	public static Vector3 GetScale(int rows, int cols) {
		float scale = GetCellWidth(rows, cols) / SHAPE_SIZE;
		return new Vector3(scale, scale, 1f);
	}

	// Cell centre with the board centred on (0,0); row 0 is at the top.
	public static Vector3 GetPosition(int index, int rows, int cols) {
		float cellWidth = GetCellWidth(rows, cols);
		int row = index / cols;
		int col = index % cols;
		// For example, index 5 on a 4x4 board is row 1, col 1, which gives x = -0.5 * 140 = -70
		// and y = 70.
		return new Vector3((col - (cols - 1) / 2f) * cellWidth, ((rows - 1) / 2f - row) * cellWidth, 0f);
	}
}
