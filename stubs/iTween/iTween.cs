// Stand-in for the iTween asset-store plug-in: each tween is an iTween component on the object it moves.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { linear, easeOutExpo, easeOutQuad, easeInOutCubic, easeInBack, easeOutBack }
	public enum LoopType { none, loop, pingPong }

	enum Kind { move, scale, rotate, value, punch }

	public string tweenName;
	Kind kind;
	Hashtable args;
	EaseType easeType = EaseType.easeOutExpo;
	LoopType loopType = LoopType.none;
	float time = 1f;
	float delay;
	float elapsed;
	bool started;
	bool stopped;
	bool isLocal;
	Vector3 from;
	Vector3 to;
	Vector3[] path;

	public static Hashtable Hash(params object[] args) {
		Hashtable table = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < args.Length; i += 2) {
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) { launch(target, args, Kind.move); }
	public static void ScaleTo(GameObject target, Hashtable args) { launch(target, args, Kind.scale); }
	public static void RotateAdd(GameObject target, Hashtable args) { launch(target, args, Kind.rotate); }
	public static void ValueTo(GameObject target, Hashtable args) { launch(target, args, Kind.value); }
	public static void PunchScale(GameObject target, Hashtable args) { launch(target, args, Kind.punch); }

	public static void Stop(GameObject target) {
		StopByName(target, null);
	}

	public static void StopByName(GameObject target, string name) {
		foreach (iTween tween in target.GetComponents<iTween>()) {
			if (name == null || tween.tweenName == name) {
				tween.stopped = true;
				DestroyImmediate(tween);
			}
		}
	}

	static void launch(GameObject target, Hashtable args, Kind kind) {
		iTween tween = target.AddComponent<iTween>();
		// A copy, so keys added by the caller afterwards do not reach this tween.
		tween.args = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
		tween.kind = kind;
		tween.tweenName = args["name"] as string;
		if (args.Contains("time")) tween.time = number(args["time"]);
		if (args.Contains("delay")) tween.delay = number(args["delay"]);
		if (args.Contains("easetype")) tween.easeType = (EaseType)args["easetype"];
		if (args.Contains("looptype")) tween.loopType = (LoopType)args["looptype"];
		tween.isLocal = args.Contains("islocal") && (bool)args["islocal"];
	}

	static float number(object value) {
		return Convert.ToSingle(value);
	}

	void Update() {
		if (stopped) {
			return;
		}
		elapsed += Time.deltaTime;
		if (elapsed < delay) {
			return;
		}
		if (!started) {
			started = true;
			begin();
			send("onstart", null);
			if (stopped) {
				return;
			}
		}
		float t = time > 0f ? (elapsed - delay) / time : 1f;
		if (loopType == LoopType.loop) {
			t = t % 1f;
		} else if (loopType == LoopType.pingPong) {
			t = t % 2f;
			if (t > 1f) t = 2f - t;
		} else if (t > 1f) {
			t = 1f;
		}
		apply(t);
		if (t >= 1f && loopType == LoopType.none) {
			stopped = true;
			send("oncomplete", null);
			if (this) {
				Destroy(this);
			}
		}
	}

	void begin() {
		Transform tr = transform;
		switch (kind) {
			case Kind.move:
				from = isLocal ? tr.localPosition : tr.position;
				path = args["path"] as Vector3[];
				to = target(from);
				break;
			case Kind.scale:
				from = tr.localScale;
				to = target(from);
				break;
			case Kind.rotate:
				from = tr.localEulerAngles;
				float amount = args.Contains("z") ? number(args["z"]) : 0f;
				to = from + new Vector3(0f, 0f, amount);
				if (args.Contains("speed")) time = Mathf.Abs(amount) / number(args["speed"]);
				break;
			case Kind.value:
				from = new Vector3(number(args["from"]), 0f);
				to = new Vector3(number(args["to"]), 0f);
				break;
			case Kind.punch:
				from = tr.localScale;
				to = new Vector3(args.Contains("x") ? number(args["x"]) : 0f, args.Contains("y") ? number(args["y"]) : 0f);
				break;
		}
	}

	Vector3 target(Vector3 current) {
		if (args.Contains("x")) current.x = number(args["x"]);
		if (args.Contains("y")) current.y = number(args["y"]);
		return current;
	}

	void apply(float t) {
		if (kind == Kind.punch) {
			// A shake that dies away, back at the original scale at the end.
			transform.localScale = from + to * (Mathf.Sin(t * Mathf.PI * 4f) * (1f - t));
			return;
		}
		float e = ease(t);
		Vector3 value = path != null ? pointOnPath(e) : from + (to - from) * e;
		switch (kind) {
			case Kind.move:
				if (isLocal) transform.localPosition = value;
				else transform.position = value;
				break;
			case Kind.scale:
				transform.localScale = value;
				break;
			case Kind.rotate:
				transform.localEulerAngles = value;
				break;
			case Kind.value:
				send("onupdate", value.x);
				break;
		}
	}

	Vector3 pointOnPath(float e) {
		float total = 0f;
		for (int i = 1; i < path.Length; i++) total += (path[i] - path[i - 1]).magnitude;
		float left = e * total;
		for (int i = 1; i < path.Length; i++) {
			float piece = (path[i] - path[i - 1]).magnitude;
			if (left <= piece && piece > 0f) {
				return path[i - 1] + (path[i] - path[i - 1]) * (left / piece);
			}
			left -= piece;
		}
		return path[path.Length - 1];
	}

	float ease(float t) {
		const float s = 1.70158f;
		switch (easeType) {
			case EaseType.easeOutExpo:
				return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
			case EaseType.easeOutQuad:
				return t * (2f - t);
			case EaseType.easeInOutCubic:
				return t < 0.5f ? 4f * t * t * t : 1f - Mathf.Pow(2f - 2f * t, 3f) / 2f;
			case EaseType.easeInBack:
				return t * t * ((s + 1f) * t - s);
			case EaseType.easeOutBack:
				t -= 1f;
				return t * t * ((s + 1f) * t + s) + 1f;
		}
		return t;
	}

	void send(string key, object value) {
		string method = args[key] as string;
		if (method == null) {
			return;
		}
		GameObject receiver = args[key + "target"] as GameObject;
		if (receiver == null) {
			receiver = gameObject;
		}
		receiver.SendMessage(method, value);
	}
}
