using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Pool of board shapes. Spawn hands out an inactive instance; updateStatus plays what the status
/// asks for, and a shape goes back to the pool when it is disabled.
/// </summary>
public class ShapeController : MonoBehaviour {

	// Tween times
	public const float MOVE_TIME = 0.1f;
	public const float SPAWN_MOVE_TIME = 0.15f;
	public const float SHOW_TIME = 0.2f;
	public const float HIDE_TIME = 0.2f;
	public const float MERGE_MOVE_TIME = 0.25f;
	public const float TRANSFORM_TIME = 0.4f;
	public const float FADE_TIME = 0.4f;
	public const float BLOW_TIME = 0.5f;
	public const float HURRICAN_TIME = 1.5f;

	// Sprite depths: background tiles use 1, effects 4.
	const int DEPTH = 2;
	const int DEPTH_ON_TOP = 3;

	public enum ShapeStatus {none, hide, hideDelay, merge, transform, blowMarked, hurricanMarked, blow, hurricanBlow, sweep}

	public static GameInfo gameInfo;
	public static GameObject boardPanel;
	static List<ShapeController> shapeList;

	public ShapeStatus status = ShapeStatus.none;
	public int value;
	public int index;
	public int currentBoardIndex;
	public int hideValue;
	public float hideDelayTime;
	public int mergeIndex;
	public int transformValue;
	public int sweepIndex;

	// static method

	public static ShapeController Spawn(int boardIndex, BaseGamePlay.MoveDirection direction, float delay) {
		ShapeController instance = getInstance();
		if (instance == null) {
			return null;
		}

		// Clears the tweens, scale and rotation left from the instance's previous use.
		iTween.Stop(instance.gameObject);
		instance.gameObject.SetActive(true);

		instance.status = ShapeStatus.none;
		instance.currentBoardIndex = boardIndex;

		UISprite sprite = instance.gameObject.GetComponent<UISprite>();
		sprite.depth = DEPTH;
		instance.setValue(gameInfo.boards[boardIndex]);

		// Shows after the delay, e.g. once the old board has faded out on undo. Fading in also
		// takes over a fade left from the instance's previous use.
		sprite.color = new Color32(255, 255, 255, 0);
		Utils.FadeIn(instance.gameObject, SHOW_TIME, 1f, delay);

		Transform shape = instance.gameObject.transform;
		shape.localEulerAngles = Vector3.zero;
		shape.localScale = Utils.GetScale(gameInfo.rowLength, gameInfo.colLength);

		float cellWidth = Utils.GetCellWidth(gameInfo.rowLength, gameInfo.colLength);
		Vector3 offset = Vector3.zero;

		// A new shape slides in from one cell beyond the edge it enters by. An up move pushes
		// shapes toward row 0, so new ones come from below.
		switch (direction) {
			case BaseGamePlay.MoveDirection.up:
				offset = new Vector3(0f, -cellWidth);
				break;
			case BaseGamePlay.MoveDirection.down:
				offset = new Vector3(0f, cellWidth);
				break;
			case BaseGamePlay.MoveDirection.left:
				offset = new Vector3(cellWidth, 0f);
				break;
			case BaseGamePlay.MoveDirection.right:
				offset = new Vector3(-cellWidth, 0f);
				break;
		}

		shape.localPosition = Utils.GetPosition(boardIndex, gameInfo.rowLength, gameInfo.colLength) + offset;
		if (direction != BaseGamePlay.MoveDirection.none) {
			instance.moveTween(boardIndex, SPAWN_MOVE_TIME, delay);
		}
		return instance;
	}

	static ShapeController getInstance() {
		foreach (ShapeController shape in shapeList) {
			if (!shape.gameObject.activeSelf) {
				return shape;
			}
		}
		return null;
	}

	// Called by Unity API

	protected void Awake() {
		if (shapeList == null) {
			shapeList = new List<ShapeController>();
		}
		shapeList.Add(this);
	}

	protected void OnDestroy() {
		shapeList.Remove(this);
		if (shapeList.Count == 0) {
			shapeList = null;
		}
	}

	protected void OnDisable() {
		// Disabling the shape, or its container, returns it to the pool for good.
		CancelInvoke();
		iTween.Stop(gameObject);
		status = ShapeStatus.none;
		gameObject.SetActive(false);
	}

	protected void Start() {
		gameObject.SetActive(false);
	}

	// Object SetActive deactivate

	protected void deactiveObject() {
		gameObject.SetActive(false);
	}

	protected void resetStatus() {
		status = ShapeStatus.none;
	}

	void setValue(int newValue) {
		value = newValue;
		gameObject.GetComponent<UISprite>().spriteName = "shape_" + value;
	}

	// For moving

	void moveTween(int boardIndex, float time, float delay) {
		Vector3 position = Utils.GetPosition(boardIndex, gameInfo.rowLength, gameInfo.colLength);

		Hashtable iTweenValue = iTween.Hash("name", "shapeMoveTween"
		, "x", position.x
		, "y", position.y
		, "time", time
		, "delay", delay
		, "easetype", iTween.EaseType.linear
		, "islocal", true
		);

		iTween.MoveTo(gameObject, iTweenValue);
	}

	public void moveTo(int index, float delay) {
		currentBoardIndex = index;
		moveTween(index, MOVE_TIME, delay);
	}

	// Swap item: currentBoardIndex is left alone, the caller still reads it after both moves.
	public void moveTo(int index, bool onTop, float time) {
		gameObject.GetComponent<UISprite>().depth = onTop ? DEPTH_ON_TOP : DEPTH;
		moveTween(index, time, 0f);
	}

	// For undo

	public void fadeAndHide() {
		Utils.FadeOut(gameObject, FADE_TIME, 0f, 0f);
		Invoke("deactiveObject", FADE_TIME);
	}

	// For status animation

	public void updateStatusWithDelay(float delay) {
		// The caller reads the new value right away, so a transform takes it now.
		if (status == ShapeStatus.transform) {
			setValue(transformValue);
		}
		Invoke("updateStatus", delay);
	}

	// The status stays as it is until the animation ends, the caller reads it after this call.
	public void updateStatus() {
		switch (status) {
			case ShapeStatus.hide:
				hideAction(0f);
				break;
			case ShapeStatus.hideDelay:
				hideAction(hideDelayTime);
				break;
			case ShapeStatus.merge:
				moveTween(mergeIndex, MERGE_MOVE_TIME, 0f);
				hideAction(MERGE_MOVE_TIME);
				break;
			case ShapeStatus.sweep:
				moveTween(sweepIndex, MERGE_MOVE_TIME, 0f);
				hideAction(MERGE_MOVE_TIME);
				break;
			case ShapeStatus.transform:
				// The shape stays on the board as a special shape.
				setValue(transformValue);
				EffectManager.Spawn(currentBoardIndex, EffectManager.Type.transform);
				Invoke("resetStatus", TRANSFORM_TIME);
				break;
			case ShapeStatus.blow:
				blowAction();
				break;
			case ShapeStatus.hurricanBlow:
				hurricanAction();
				break;
		}
	}

	void hideAction(float delay) {
		Hashtable iTweenValue = iTween.Hash("name", "shapeHideTween"
		, "x", 0f
		, "y", 0f
		, "time", HIDE_TIME
		, "delay", delay
		, "easetype", iTween.EaseType.easeInBack
		, "islocal", true
		);

		iTween.ScaleTo(gameObject, iTweenValue);
		Invoke("deactiveObject", delay + HIDE_TIME);
	}

	void blowAction() {
		// Swells to twice its size while fading out.
		Vector3 itemScale = Utils.GetScale(gameInfo.rowLength, gameInfo.colLength);

		Hashtable iTweenValue = iTween.Hash("name", "shapeBlowTween"
		, "x", itemScale.x * 2f
		, "y", itemScale.y * 2f
		, "time", BLOW_TIME
		, "easetype", iTween.EaseType.easeOutExpo
		, "islocal", true
		);

		iTween.ScaleTo(gameObject, iTweenValue);
		Utils.FadeOut(gameObject, BLOW_TIME, 0f, 0f);
		Invoke("deactiveObject", BLOW_TIME);
	}

	void hurricanAction() {
		// Spins twice while shrinking away.
		Hashtable iTweenValue = iTween.Hash("name", "shapeHurricanRotate"
		, "z", 720f
		, "time", HURRICAN_TIME
		, "easetype", iTween.EaseType.linear
		, "islocal", true
		);

		iTween.RotateAdd(gameObject, iTweenValue);

		iTweenValue = iTween.Hash("name", "shapeHurricanScale"
		, "x", 0f
		, "y", 0f
		, "time", HURRICAN_TIME
		, "easetype", iTween.EaseType.linear
		, "islocal", true
		);

		iTween.ScaleTo(gameObject, iTweenValue);
		Invoke("deactiveObject", HURRICAN_TIME);
	}
}
