/*
 * Plays combo notifications from a pool of sprites and one-shot match effects on an NGUI board.
 * createList builds a pool once, holding numbered copies of each configured effect. It reuses
 * container children with a matching name or instantiates new copies, and new "notification"
 * copies get staggered tweens. playNotification sets every pooled sprite to the combo image but
 * starts only copy 0; its finish starts the rest, and copy 2's finish hides the whole pool.
 * playAtPos instead instantiates fresh copies of the first two effect prefabs on each call, sizes
 * them by the board set through setData, and destroys each when its tween ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class SelectedEffectCollection : MonoBehaviour
{
	[Serializable]
	public class EffectObject
	{
		public GameObject effect;
		public int number;
	}
	
	public List<EffectObject> effects = new List<EffectObject>();
	public GameObject container;
	protected List<GameObject> lists;
	
	private int mRowLength;
	private int mColLength;
	
	public void createList() {
		// The null check means the pool is built once, whether Start or an earlier caller runs it
		// first.
		if (lists == null) {
			lists = new List<GameObject>();
			foreach (EffectObject item in effects) {
				for (int i = 0; i < item.number; i++) {
					GameObject obj;
					if (container != null) {
						// Reuses a child named prefab name plus index, such as "notification0";
						// reused objects skip the setup below.
						Transform tempTransform = container.transform.FindChild(item.effect.name + i.ToString());
						if (tempTransform != null) {
							obj = tempTransform.gameObject;
						}
						else {
							obj = (GameObject)Instantiate(item.effect);
							obj.name = item.effect.name + i.ToString();
							obj.transform.parent = container.transform;
							if (item.effect.name == "notification")
							{
								obj.transform.localPosition = new Vector3(0, 100);
								UISprite sprite = obj.GetComponent<UISprite>();
								// Lower indices get higher depth, so copy 0 draws on top.
								sprite.depth = 10-i;
								TweenScale tscale = obj.GetComponent<TweenScale>();
								// Copy 0 is the main pop: its alpha tween is disabled so it stays
								// opaque, and its finish starts the other copies.
								if (i == 0) {
									tscale.method = UITweener.Method.EaseIn;
									tscale.AddOnFinished(new EventDelegate(this, "onFinishedNotificationMainTween"));
									
									TweenAlpha alpha = obj.GetComponent<TweenAlpha>();
									alpha.enabled = false;
								}
								if (i == 1) {
									tscale.from = new Vector3(1.3f, 1.3f);
									tscale.to = new Vector3(1.7f, 1.7f);
									tscale.duration = 1.0f;
								}
								// Copy 2 grows the most and, when done, hides every pooled object.
								if (i == 2) {
									tscale.from = new Vector3(1.3f, 1.3f);
									tscale.to = new Vector3(2.5f, 2.5f);
									tscale.duration = 1.0f;
									tscale.AddOnFinished(new EventDelegate(this, "onFinishedNotificationSubTween"));
								}
							}
							else {
								obj.transform.localPosition = Vector3.zero;
							}
							obj.transform.localScale = Vector3.one;
							// New pooled copies start hidden until a notification shows them.
							Utils.SetStatus(obj, false, null);
						}
					}
					else {
						// Without a container, copies are made unparented and are not hidden.
						obj = (GameObject)Instantiate(item.effect);
						obj.transform.localScale = new Vector3(1.0f, 1.0f);
						obj.name = item.effect.name + i.ToString();
					}
					lists.Add(obj);
				}
			}
		}
	}
	void Start()
	{
		createList();
	}
	public void setContainer(GameObject container)
	{
		this.container = container;
	}
	public void setData(int rowLength, int colLength) {
		mRowLength = rowLength; 
		mColLength = colLength;
	}
	public void playAtPos(Vector3 position, bool isMerged, int activityCount)
	{
		// The first effect is only shown when activityCount is positive.
		if (activityCount > 0) {
			GameObject obj = (GameObject)Instantiate(effects[0].effect);
			obj.transform.parent = this.container.transform;
			obj.transform.localPosition = position;
			UISprite sprite = obj.GetComponent<UISprite>();
			sprite.depth = 4;
			TweenScale tscale = obj.GetComponent<TweenScale>();
			// Tween sizes change only for 5x5 and 6x6 boards; other sizes keep the prefab's
			// values.
			if (mRowLength == 5 && mColLength == 5) {
				tscale.from = new Vector3(0.8f, 0.8f);
				tscale.to = new Vector3(1.35f, 1.35f);
			}
			else if (mRowLength == 6 && mColLength == 6) {
				tscale.from = new Vector3(0.6f, 0.6f);
				tscale.to = new Vector3(1.0f, 1.0f);
			}
			tscale.AddOnFinished(new EventDelegate(this, "onFinishedTween"));
		}
		
		Debug.Log("isMerge = " + isMerged);
		// Merged cells skip the second effect entirely.
		if (isMerged == true) {
			return;
		}
		
		GameObject obj2 = (GameObject)Instantiate(effects[1].effect);
		obj2.transform.parent = this.container.transform;
		obj2.transform.localPosition = position;
		if (mRowLength == 4 && mColLength == 4) {
			obj2.transform.localScale = Vector3.one;
		}
		else if (mRowLength == 5 && mColLength == 5) {
			obj2.transform.localScale = new Vector3(0.8f, 0.8f);
		}
		else if (mRowLength == 6 && mColLength == 6) {
			obj2.transform.localScale = new Vector3(0.7f, 0.7f);
		}
		UISprite sprite2 = obj2.GetComponent<UISprite>();
		if (activityCount == 0) {
			// Zero activity tints the second effect reddish.
			sprite2.color = new Color32(255, 128, 128, 255);
		}
		sprite2.depth = 3;
		TweenAlpha alpha = obj2.GetComponent<TweenAlpha>();
		alpha.AddOnFinished(new EventDelegate(this, "onFinishedTween"));
	}
	void onFinishedTween()
	{
		// UITweener.current is the tween that just finished, so this destroys the effect that owns
		// it.
		Destroy(UITweener.current.gameObject);
	}
	public void playNotification(int mergeCount)
	{
		int i = 0;
		for ( ; i < lists.Count; i++) {
			UISprite mysprite = lists[i].GetComponent<UISprite>();
			// Every pooled object gets the combo image, e.g. mergeCount 3 gives
			// "bg_title_combo_3"; only index 0 is shown and started here.
			mysprite.spriteName = "bg_title_combo_" + mergeCount.ToString();
			mysprite.MakePixelPerfect();
			TweenScale tscale = lists[i].GetComponent<TweenScale>();
			if (i == 0) {
				NGUITools.SetActiveSelf(lists[i], true);
				tscale.ResetToBeginning();
				tscale.PlayForward();
			}	
		}
	}
	void onFinishedNotificationMainTween()
	{
		// Starts at 1 because copy 0 has just finished its own tween.
		for (var i = 1; i < lists.Count; i++) {
			NGUITools.SetActiveSelf(lists[i], true);
			TweenScale tscale = lists[i].GetComponent<TweenScale>();
			tscale.ResetToBeginning();
			tscale.PlayForward();
			
			TweenAlpha alpha = lists[i].GetComponent<TweenAlpha>();
			alpha.ResetToBeginning();
			alpha.PlayForward();
		}
	}
	void onFinishedNotificationSubTween()
	{
		for (int i = 0; i < lists.Count; i++) {
			NGUITools.SetActiveSelf(lists[i], false);
		}
	}
}
