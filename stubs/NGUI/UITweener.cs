// Stand-in for NGUI's tweeners (UITweener, TweenAlpha, TweenScale, TweenColor): an enabled tweener plays by itself.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour {
	public enum Method { Linear, EaseIn }
	public enum Style { Once }

	public static UITweener current;

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mWaited;
	float mFactor;

	public void AddOnFinished(EventDelegate del) {
		EventDelegate.Add(onFinished, del);
	}

	public void ResetToBeginning() {
		mWaited = 0f;
		mFactor = 0f;
		sample(0f);
	}

	public void PlayForward() {
		enabled = true;
	}

	void Update() {
		// As NGUI's default, UI tweens ignore the time scale, so they run while the game is paused.
		float delta = Time.unscaledDeltaTime;
		if (mWaited < delay) {
			mWaited += delta;
			return;
		}
		mFactor = Mathf.Clamp01(mFactor + (duration > 0f ? delta / duration : 1f));
		sample(mFactor);
		if (mFactor >= 1f) {
			// Like NGUI, a finished tween disables itself; enabling it again replays it from the start.
			mWaited = 0f;
			mFactor = 0f;
			enabled = false;
			current = this;
			EventDelegate.Execute(onFinished);
			current = null;
		}
	}

	void sample(float factor) {
		OnUpdate(method == Method.EaseIn ? 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - factor)) : factor);
	}

	abstract protected void OnUpdate(float factor);
}

public class TweenAlpha : UITweener {
	public float from = 1f;
	public float to = 1f;

	// The alpha of the widget on this object, else of its panel.
	public float value {
		get {
			UIWidget widget = GetComponent<UIWidget>();
			if (widget != null) return widget.alpha;
			UIPanel panel = GetComponent<UIPanel>();
			return panel != null ? panel.alpha : 1f;
		}
		set {
			UIWidget widget = GetComponent<UIWidget>();
			if (widget != null) {
				widget.alpha = value;
				return;
			}
			UIPanel panel = GetComponent<UIPanel>();
			if (panel != null) panel.alpha = value;
		}
	}

	protected override void OnUpdate(float factor) {
		value = from + (to - from) * factor;
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha) {
		TweenAlpha comp = go.GetComponent<TweenAlpha>();
		if (comp == null) {
			comp = go.AddComponent<TweenAlpha>();
		}
		comp.from = comp.value;
		comp.to = alpha;
		comp.duration = duration;
		comp.delay = 0f;
		comp.ResetToBeginning();
		comp.PlayForward();
		return comp;
	}
}

public class TweenScale : UITweener {
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor) {
		transform.localScale = from + (to - from) * factor;
	}
}

public class TweenColor : UITweener {
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float factor) {
		GetComponent<UIWidget>().color = Color.Lerp(from, to, factor);
	}
}
