// Stand-in for NGUI's UIButton, UIPopupList and EventDelegate: clicks and choices run their delegate lists.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate {
	public delegate void Callback();

	Callback mCallback;

	public EventDelegate(Callback call) {
		mCallback = call;
	}

	public EventDelegate(MonoBehaviour target, string methodName) {
		MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		mCallback = (Callback)Delegate.CreateDelegate(typeof(Callback), target, method);
	}

	public void Execute() {
		mCallback();
	}

	public static void Add(List<EventDelegate> list, Callback callback) {
		Add(list, new EventDelegate(callback));
	}

	// Like NGUI, the same target and method are added only once.
	public static void Add(List<EventDelegate> list, EventDelegate del) {
		foreach (EventDelegate item in list) {
			if (item.mCallback == del.mCallback) {
				return;
			}
		}
		list.Add(del);
	}

	public static void Execute(List<EventDelegate> list) {
		foreach (EventDelegate del in new List<EventDelegate>(list)) {
			del.Execute();
		}
	}
}

public class UIButton : MonoBehaviour {
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	public bool isEnabled {
		// Only a 3D collider counts here; NGUI's getter also needs the button component to be
		// enabled and accepts an enabled Collider2D.
		get {
			Collider col = GetComponent<Collider>();
			return col != null && col.enabled;
		}
		set {
			GetComponent<Collider>().enabled = value;
		}
	}

	public string normalSprite {
		get { return GetComponent<UISprite>().spriteName; }
		set { GetComponent<UISprite>().spriteName = value; }
	}

	// The player calls this for a click.
	public void OnClick() {
		if (isEnabled) {
			current = this;
			EventDelegate.Execute(onClick);
			current = null;
		}
	}
}

public class UIPopupList : MonoBehaviour {
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	string mValue;

	public string value {
		get { return mValue; }
		set {
			if (mValue != value) {
				mValue = value;
				current = this;
				EventDelegate.Execute(onChange);
				current = null;
			}
		}
	}
}
