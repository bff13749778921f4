// Stand-in for NGUI's tweeners (UITweener, TweenAlpha, TweenScale, TweenColor): an enabled tweener plays by itself.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour {
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
	public enum Style { Once, Loop, PingPong }

	public static UITweener current;

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool mStarted;
	float mWaited;
	float mFactor;
	float mDirection = 1f;

	public float tweenFactor {
		get { return mFactor; }
		set { mFactor = Mathf.Clamp01(value); }
	}

	public void AddOnFinished(EventDelegate del) {
		EventDelegate.Add(onFinished, del);
	}

	public void AddOnFinished(EventDelegate.Callback callback) {
		EventDelegate.Add(onFinished, callback);
	}

	public void ResetToBeginning() {
		mStarted = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		sample(mFactor, false);
	}

	public void PlayForward() {
		Play(true);
	}

	public void Play(bool forward) {
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	void Update() {
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!mStarted) {
			mStarted = true;
			mWaited = 0f;
		}
		if (mWaited < delay) {
			mWaited += delta;
			return;
		}
		mFactor += (duration > 0f ? delta / duration : 1f) * mDirection;
		if (style == Style.Loop && mFactor > 1f) {
			mFactor -= Mathf.Floor(mFactor);
		} else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f)) {
			mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
			mDirection = -mDirection;
		}
		if (style == Style.Once && (mDirection > 0f ? mFactor >= 1f : mFactor <= 0f)) {
			mFactor = Mathf.Clamp01(mFactor);
			sample(mFactor, true);
			enabled = false;
			current = this;
			EventDelegate.Execute(onFinished);
			current = null;
		} else {
			sample(mFactor, false);
		}
	}

	void sample(float factor, bool isFinished) {
		float value = factor;
		switch (method) {
			case Method.EaseIn:
				value = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - factor));
				break;
			case Method.EaseOut:
				value = Mathf.Sin(0.5f * Mathf.PI * factor);
				break;
			case Method.EaseInOut:
				value = factor - Mathf.Sin(2f * Mathf.PI * factor) / (2f * Mathf.PI);
				break;
			case Method.BounceIn:
				value = 1f - bounce(1f - factor);
				break;
			case Method.BounceOut:
				value = bounce(factor);
				break;
		}
		OnUpdate(value, isFinished);
	}

	static float bounce(float x) {
		if (x < 1f / 2.75f) return 7.5625f * x * x;
		if (x < 2f / 2.75f) { x -= 1.5f / 2.75f; return 7.5625f * x * x + 0.75f; }
		if (x < 2.5f / 2.75f) { x -= 2.25f / 2.75f; return 7.5625f * x * x + 0.9375f; }
		x -= 2.625f / 2.75f;
		return 7.5625f * x * x + 0.984375f;
	}

	abstract protected void OnUpdate(float factor, bool isFinished);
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

	protected override void OnUpdate(float factor, bool isFinished) {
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
		comp.style = Style.Once;
		comp.PlayForward();
		comp.ResetToBeginning();
		return comp;
	}
}

public class TweenScale : UITweener {
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor, bool isFinished) {
		transform.localScale = from + (to - from) * factor;
	}
}

public class TweenColor : UITweener {
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float factor, bool isFinished) {
		GetComponent<UIWidget>().color = Color.Lerp(from, to, factor);
	}
}
