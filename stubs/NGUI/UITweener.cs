// Stand-in for NGUI's tweens (UITweener, TweenPosition, TweenScale, TweenAlpha) and EventDelegate: they run over simulated time and then call their finish delegates.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs from 0 to 1 (forward) or back (reverse) over duration seconds, after delay, once a frame
/// while enabled; at the end it disables itself and calls its finish delegates.
/// </summary>
public abstract class UITweener : MonoBehaviour {
	public enum Method { Linear, EaseInOut }
	public enum Style { Once }

	public Method method;
	public Style style;
	public float delay;
	public float duration = 1f;
	public bool ignoreTimeScale = true;	// NGUI's default: UI tweens run in real time

	List<EventDelegate> onFinished = new List<EventDelegate>();
	float factor;
	float sign = 1f;	// +1 forward, -1 reverse
	bool begun;		// false until the first update after a (re)start, which sets off the delay
	float waitLeft;

	/// <summary>Applies the tween at t (0 = from, 1 = to).</summary>
	protected abstract void Sample(float t);

	void Update() {
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!begun) {
			begun = true;
			waitLeft = delay;
			delta = 0f;
		}
		if (waitLeft > 0f) {
			waitLeft -= delta;
			if (waitLeft > 0f) return;
		}
		factor += duration == 0f ? sign : sign * delta / duration;
		if (duration == 0f || factor > 1f || factor < 0f) {
			factor = factor < 0f ? 0f : factor > 1f ? 1f : factor;
			Apply();
			enabled = false;
			// Callbacks may add or remove delegates: run a copy, skipping any removed meanwhile.
			foreach (EventDelegate del in onFinished.ToArray()) {
				if (onFinished.Contains(del)) del.Execute();
			}
		}
		else Apply();
	}

	void Apply() {
		float t = factor;
		if (method == Method.EaseInOut) t = t - (float)Math.Sin(t * 2.0 * Math.PI) / (float)(2.0 * Math.PI);
		Sample(t);
	}

	public void PlayForward() { Play(1f); }
	public void PlayReverse() { Play(-1f); }

	/// <summary>A tween that was stopped starts again, delay included; a running one turns round.</summary>
	void Play(float direction) {
		sign = direction;
		if (!enabled) {
			enabled = true;
			begun = false;
		}
	}

	/// <summary>Back to the start of the current direction (from, or to when playing in reverse), applied at once.</summary>
	public void ResetToBeginning() {
		begun = false;
		factor = sign < 0f ? 1f : 0f;
		Apply();
	}

	public void SetOnFinished(EventDelegate del) {
		onFinished.Clear();
		onFinished.Add(del);
	}

	/// <summary>Adds the delegate unless an equal one is there.</summary>
	public void AddOnFinished(EventDelegate del) {
		if (!onFinished.Contains(del)) onFinished.Add(del);
	}

	/// <summary>Removes an equal delegate (same target and method name); none is fine.</summary>
	public void RemoveOnFinished(EventDelegate del) {
		onFinished.Remove(del);
	}

	/// <summary>The tween of type T on go (added if missing), restarted forward from 0 over duration.</summary>
	public static T Begin<T>(GameObject go, float duration) where T : UITweener {
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.begun = false;
		comp.duration = duration;
		comp.factor = 0f;
		comp.sign = 1f;
		comp.style = Style.Once;
		comp.enabled = true;
		return comp;
	}
}

/// <summary>Tweens transform.localPosition.</summary>
public class TweenPosition : UITweener {
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float t) {
		transform.localPosition = new Vector3(from.x + (to.x - from.x) * t, from.y + (to.y - from.y) * t, from.z + (to.z - from.z) * t);
	}

	/// <summary>Moves go from where it is to pos; a duration of 0 puts it there at once.</summary>
	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos) {
		TweenPosition comp = UITweener.Begin<TweenPosition>(go, duration);
		comp.from = go.transform.localPosition;
		comp.to = pos;
		if (duration <= 0f) {
			comp.Sample(1f);
			comp.enabled = false;
		}
		return comp;
	}
}

/// <summary>Tweens transform.localScale; from and to start at (1,1,1), as NGUI's do.</summary>
public class TweenScale : UITweener {
	public Vector3 from = new Vector3(1f, 1f, 1f);
	public Vector3 to = new Vector3(1f, 1f, 1f);

	protected override void Sample(float t) {
		transform.localScale = new Vector3(from.x + (to.x - from.x) * t, from.y + (to.y - from.y) * t, from.z + (to.z - from.z) * t);
	}
}

/// <summary>Tweens an alpha that it keeps itself (value); from and to start at 1, as NGUI's do.</summary>
public class TweenAlpha : UITweener {
	public float from = 1f;
	public float to = 1f;

	public float value { get; private set; } = 1f;

	protected override void Sample(float t) {
		value = from + (to - from) * t;
	}
}

/// <summary>
/// A call of a method by name on a script, private methods too; two are equal when they name the
/// same target and method.
/// </summary>
public class EventDelegate {
	readonly MonoBehaviour target;
	readonly string methodName;

	public EventDelegate(MonoBehaviour target, string methodName) {
		this.target = target;
		this.methodName = methodName;
	}

	/// <summary>Calls the method unless the target is destroyed or has no such method.</summary>
	internal void Execute() {
		if (target != null) Engine.Call(target, methodName);
	}

	public override bool Equals(object obj) {
		EventDelegate other = obj as EventDelegate;
		return other != null && ReferenceEquals(target, other.target) && methodName == other.methodName;
	}

	public override int GetHashCode() {
		return ((object)target == null ? 0 : target.GetHashCode()) ^ (methodName ?? "").GetHashCode();
	}
}
