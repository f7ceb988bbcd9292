// Stand-in for iTween (the project's modified iTween with OnUpdateTween/OnCompleteTween delegates): ValueTo as a
// per-frame value tween component driven by Time.deltaTime, with iTween's 33 easing curves and loop types.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	public delegate void OnUpdateTween(object value);
	public delegate void OnCompleteTween();

	// Same members in the same order as ZennoVik.Tweens.EaseType/LoopType, which are cast to these.
	public enum EaseType {
		easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic,
		easeInQuart, easeOutQuart, easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint,
		easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo,
		easeInCirc, easeOutCirc, easeInOutCirc, linear, spring, easeInBounce, easeOutBounce, easeInOutBounce,
		easeInBack, easeOutBack, easeInOutBack, easeInElastic, easeOutElastic, easeInOutElastic, punch
	}

	public enum LoopType { none, loop, pingPong }

	string tweenName;
	float time = 1f, delay, runningTime;
	EaseType easeType = EaseType.easeOutExpo;
	LoopType loopType = LoopType.none;
	object from, to, onUpdate, onComplete;
	bool reverse, stopped;

	// Options: time, delay, easetype, looptype, onupdate/oncomplete (a delegate above or a method name sent
	// to the GameObject), name, from/to (float, Color, Vector2 or Vector3).
	public static void ValueTo(GameObject target, Hashtable args) {
		// iTween also logs an error and returns when 'onupdate' is missing; here a tween with no
		// callbacks is still added.
		if (args["from"] == null || args["to"] == null || args["from"].GetType() != args["to"].GetType()) {
			Debug.LogError("iTween Error: ValueTo() requires 'from' and 'to' values of the same type.");
			return;
		}
		var t = target.AddComponent<iTween>();
		if (args.Contains("time")) t.time = Convert.ToSingle(args["time"]);
		if (args.Contains("delay")) t.delay = Convert.ToSingle(args["delay"]);
		if (args.Contains("easetype")) t.easeType = args["easetype"] is string e ? (EaseType)Enum.Parse(typeof(EaseType), e, true) : (EaseType)args["easetype"];
		if (args.Contains("looptype")) t.loopType = args["looptype"] is string l ? (LoopType)Enum.Parse(typeof(LoopType), l, true) : (LoopType)args["looptype"];
		t.tweenName = args["name"] as string;
		t.from = args["from"];
		t.to = args["to"];
		// Keys that iTween also reads, such as onstart, onupdatetarget, oncompletetarget and
		// ignoretimescale, are ignored here, so string callbacks always go to this GameObject and
		// time always scales.
		t.onUpdate = args["onupdate"];
		t.onComplete = args["oncomplete"];
	}

	public static void StopByName(GameObject target, string name) {
		foreach (var t in target.GetComponents<iTween>()) {
			if (t.tweenName == name) {
				t.stopped = true;
				Destroy(t);
			}
		}
	}

	void Update() {
		if (stopped) return;
		if (from == null) { // a copy made by Instantiate: the tween's state is not copied
			stopped = true;
			Destroy(this);
			return;
		}
		if (delay > 0f) {
			delay -= Time.deltaTime;
			return;
		}
		float percentage = time > 0f ? runningTime / time : 1f;
		if (percentage < 1f) {
			Apply(percentage);
			runningTime += Time.deltaTime;
			return;
		}
		Apply(1f);
		if (loopType == LoopType.none) {
			stopped = true;
			Destroy(this);
		} else {
			runningTime = 0f;
			if (loopType == LoopType.pingPong) reverse = !reverse;
		}
		Call(onComplete, null);
	}

	void Apply(float percentage) {
		float p = Ease(easeType, reverse ? 1f - percentage : percentage);
		object value;
		// Rect values, which iTween's ValueTo interpolates, pass the type check in ValueTo but
		// throw NotSupportedException on the first Apply here.
		if (from is float f) value = f + ((float)to - f) * p;
		else if (from is Vector3 v3) value = v3 + ((Vector3)to - v3) * p;
		else if (from is Vector2 v2) value = v2 + ((Vector2)to - v2) * p;
		else if (from is Color c) { var d = (Color)to; value = new Color(c.r + (d.r - c.r) * p, c.g + (d.g - c.g) * p, c.b + (d.b - c.b) * p, c.a + (d.a - c.a) * p); }
		else throw new NotSupportedException("iTween.ValueTo: " + from.GetType());
		Call(onUpdate, value);
	}

	void Call(object callback, object value) {
		if (callback is OnUpdateTween u) u(value);
		else if (callback is OnCompleteTween c) c();
		else if (callback is string name && name.Length > 0) gameObject.SendMessage(name, value, SendMessageOptions.DontRequireReceiver);
	}

	// Progress along the curve at t in [0,1] (0 at the start, 1 at the end; spring, back, elastic overshoot,
	// punch returns to 0), from Robert Penner's easing equations.
	static float Ease(EaseType type, float t) {
		const float s = 1.70158f, period = 0.3f;
		switch (type) {
		case EaseType.easeInQuad: return t * t;
		case EaseType.easeOutQuad: return -t * (t - 2f);
		case EaseType.easeInOutQuad: t *= 2f; return t < 1f ? 0.5f * t * t : -0.5f * ((t - 1f) * (t - 3f) - 1f);
		case EaseType.easeInCubic: return t * t * t;
		case EaseType.easeOutCubic: t -= 1f; return t * t * t + 1f;
		case EaseType.easeInOutCubic: t *= 2f; if (t < 1f) return 0.5f * t * t * t; t -= 2f; return 0.5f * (t * t * t + 2f);
		case EaseType.easeInQuart: return t * t * t * t;
		case EaseType.easeOutQuart: t -= 1f; return 1f - t * t * t * t;
		case EaseType.easeInOutQuart: t *= 2f; if (t < 1f) return 0.5f * t * t * t * t; t -= 2f; return 1f - 0.5f * t * t * t * t;
		case EaseType.easeInQuint: return t * t * t * t * t;
		case EaseType.easeOutQuint: t -= 1f; return t * t * t * t * t + 1f;
		case EaseType.easeInOutQuint: t *= 2f; if (t < 1f) return 0.5f * t * t * t * t * t; t -= 2f; return 0.5f * (t * t * t * t * t + 2f);
		case EaseType.easeInSine: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
		case EaseType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2f);
		case EaseType.easeInOutSine: return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1f);
		case EaseType.easeInExpo: return t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
		case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
		case EaseType.easeInOutExpo:
			if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
			t *= 2f; return t < 1f ? 0.5f * Mathf.Pow(2f, 10f * (t - 1f)) : 0.5f * (2f - Mathf.Pow(2f, -10f * (t - 1f)));
		case EaseType.easeInCirc: return 1f - Mathf.Sqrt(1f - t * t);
		case EaseType.easeOutCirc: t -= 1f; return Mathf.Sqrt(1f - t * t);
		case EaseType.easeInOutCirc: t *= 2f; if (t < 1f) return -0.5f * (Mathf.Sqrt(1f - t * t) - 1f); t -= 2f; return 0.5f * (Mathf.Sqrt(1f - t * t) + 1f);
		case EaseType.linear: return t;
		case EaseType.spring:
			t = Mathf.Clamp01(t);
			return (Mathf.Sin(t * Mathf.PI * (0.2f + 2.5f * t * t * t)) * Mathf.Pow(1f - t, 2.2f) + t) * (1f + 1.2f * (1f - t));
		case EaseType.easeInBounce: return 1f - Bounce(1f - t);
		case EaseType.easeOutBounce: return Bounce(t);
		case EaseType.easeInOutBounce: return t < 0.5f ? (1f - Bounce(1f - 2f * t)) * 0.5f : Bounce(2f * t - 1f) * 0.5f + 0.5f;
		case EaseType.easeInBack: return t * t * ((s + 1f) * t - s);
		case EaseType.easeOutBack: t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
		case EaseType.easeInOutBack: {
			const float s2 = s * 1.525f;
			t *= 2f;
			if (t < 1f) return 0.5f * (t * t * ((s2 + 1f) * t - s2));
			t -= 2f; return 0.5f * (t * t * ((s2 + 1f) * t + s2) + 2f);
		}
		case EaseType.easeInElastic:
			if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
			t -= 1f; return -Mathf.Pow(2f, 10f * t) * Mathf.Sin((t - period / 4f) * (2f * Mathf.PI) / period);
		case EaseType.easeOutElastic:
			if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
			return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - period / 4f) * (2f * Mathf.PI) / period) + 1f;
		case EaseType.easeInOutElastic: {
			if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
			const float p2 = period * 1.5f;
			t = t * 2f - 1f;
			if (t < 0f) return -0.5f * Mathf.Pow(2f, 10f * t) * Mathf.Sin((t - p2 / 4f) * (2f * Mathf.PI) / p2);
			return 0.5f * Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - p2 / 4f) * (2f * Mathf.PI) / p2) + 1f;
		}
		case EaseType.punch:
			if (t <= 0f || t >= 1f) return 0f;
			return Mathf.Pow(2f, -10f * t) * Mathf.Sin(t * (2f * Mathf.PI) / period);
		default: return t;
		}
	}

	static float Bounce(float t) {
		if (t < 1f / 2.75f) return 7.5625f * t * t;
		if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
		if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
		t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
	}
}
