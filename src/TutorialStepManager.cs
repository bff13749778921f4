using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// A tutorial step with an "Image" sprite child and a "Title" label child, found by object name.
public class TutorialStepManager : MonoBehaviour {

	static List<TutorialStepManager> stepList;

	// A step shown before its deferred Start ran must not be hidden by it.
	bool isSpawned = false;

	public static TutorialStepManager Spawn(string gameObjectName) {
		foreach (TutorialStepManager step in stepList) {
			if (step.gameObject.name == gameObjectName) {
				step.isSpawned = true;
				step.gameObject.SetActive(true);
				return step;
			}
		}
		return null;
	}

	public static void hideAll() {
		foreach (TutorialStepManager step in stepList) {
			step.gameObject.SetActive(false);
		}
	}

	void Awake() {
		if (stepList == null) {
			stepList = new List<TutorialStepManager>();
		}
		stepList.Add(this);
	}

	void OnDestroy() {
		stepList.Remove(this);
		if (stepList.Count == 0) {
			stepList = null;
		}
	}

	void Start() {
		if (!isSpawned) {
			gameObject.SetActive(false);
		}
	}

	public void setData(string spriteName, string title) {
		transform.FindChild("Image").gameObject.GetComponent<UISprite>().spriteName = spriteName;
		Utils.SetText(gameObject, title, "Title");
	}
}
