// Working replacement for the LeanTween tweening library, written from the calls the game's scripts
// make: delayed calls, moves, scales and values over time with eases, driven by the engine's
// frames. A tween whose object was destroyed is dropped.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only five eases exist in this stub, unlike LeanTween, which offers many more types, such as the
/// quad, cubic and back families.
/// </summary>
public enum LeanTweenType { linear, easeOutBounce, easeOutSine, easeInSine, easeOutElastic }

public class LTDescr
{
	internal GameObject owner;
	internal bool bOwned;
	internal float fTime, fDelay, fElapsed;
	internal bool bStarted, bDone;
	internal LeanTweenType ease = LeanTweenType.linear;
	internal Func<Action<float>> begin;
	Action<float> apply;
	internal Action onComplete;

	public LTDescr setEase(LeanTweenType type) { ease = type; return this; }
	public LTDescr setOnComplete(Action action) { onComplete = action; return this; }
	public LTDescr setDelay(float delay) { fDelay = delay; return this; }

	/// <summary>Advances by one frame; true once finished.</summary>
	internal bool Step(float dt)
	{
		fElapsed += dt;
		if (fElapsed < fDelay) return false;
		if (!bStarted) { bStarted = true; apply = begin?.Invoke(); }
		float t = fTime <= 0 ? 1 : Math.Min(1, (fElapsed - fDelay) / fTime);
		apply?.Invoke(LeanTween.Ease(ease, t));
		return t >= 1;
	}
}

public static class LeanTween
{
	static List<LTDescr> tweens = new List<LTDescr>();

	static LTDescr Add(GameObject owner, bool owned, float time, Func<Action<float>> begin)
	{
		if (!Engine.frameHooks.Contains(Update)) { tweens.Clear(); Engine.frameHooks.Add(Update); }
		LTDescr d = new LTDescr { owner = owner, bOwned = owned, fTime = time, begin = begin };
		tweens.Add(d);
		return d;
	}

	static void Update()
	{
		foreach (LTDescr d in tweens.ToArray())
		{
			if (d.bDone) continue;
			if (d.bOwned && !d.owner) { d.bDone = true; continue; }
			if (d.Step(Time.deltaTime)) { d.bDone = true; if (d.onComplete != null) Engine.Guard("LeanTween onComplete", d.onComplete); }
		}
		tweens.RemoveAll(d => d.bDone);
	}

	public static LTDescr delayedCall(float delayTime, Action callback) { return delayedCall(null, delayTime, callback); }

	public static LTDescr delayedCall(GameObject gameObject, float delayTime, Action callback)
	{
		return Add(gameObject, gameObject != null, delayTime, null).setOnComplete(callback);
	}

	static LTDescr Position(GameObject go, float time, Func<Vector3, float, Vector3> to)
	{
		Transform tr = go.transform;
		return Add(go, true, time, () => { Vector3 from = tr.position; return e => tr.position = to(from, e); });
	}

	public static LTDescr move(GameObject gameObject, Vector3 to, float time)
	{
		return Position(gameObject, time, (f, e) => f + (to - f) * e);
	}

	public static LTDescr moveX(GameObject gameObject, float to, float time)
	{
		return Position(gameObject, time, (f, e) => new Vector3(f.x + (to - f.x) * e, f.y, f.z));
	}

	public static LTDescr moveY(GameObject gameObject, float to, float time)
	{
		return Position(gameObject, time, (f, e) => new Vector3(f.x, f.y + (to - f.y) * e, f.z));
	}

	/// <summary>The options: ease, onComplete (a method name sent to onCompleteTarget), useEstimatedTime.</summary>
	public static LTDescr moveX(GameObject gameObject, float to, float time, Hashtable optional)
	{
		LTDescr d = moveX(gameObject, to, time);
		// The useEstimatedTime option is ignored in this stub, so this tween advances by
		// Time.deltaTime like every other one, while LeanTween then times it in real seconds that
		// ignore the time scale.
		if (optional["ease"] is LeanTweenType ease) d.setEase(ease);
		if (optional["onComplete"] is string method)
		{
			GameObject target = optional["onCompleteTarget"] as GameObject ?? gameObject;
			d.setOnComplete(() => { if (target) target.SendMessage(method); });
		}
		return d;
	}

	public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
	{
		Transform tr = gameObject.transform;
		return Add(gameObject, true, time, () => { Vector3 from = tr.localScale; return e => tr.localScale = from + (to - from) * e; });
	}

	public static LTDescr value(GameObject gameObject, Action<float, object> callOnUpdate, float from, float to, float time)
	{
		return Add(gameObject, true, time, () => e => callOnUpdate(from + (to - from) * e, null));
	}

	public static void cancel(GameObject gameObject)
	{
		foreach (LTDescr d in tweens) if (d.bOwned && ReferenceEquals(d.owner, gameObject)) d.bDone = true;
	}

	internal static float Ease(LeanTweenType type, float t)
	{
		switch (type)
		{
			case LeanTweenType.easeOutSine: return (float)Math.Sin(t * Math.PI / 2);
			case LeanTweenType.easeInSine: return 1 - (float)Math.Cos(t * Math.PI / 2);
			case LeanTweenType.easeOutElastic:
				if (t <= 0 || t >= 1) return t;
				return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - 0.075) * 2 * Math.PI / 0.3) + 1);
			case LeanTweenType.easeOutBounce:
				if (t < 1 / 2.75f) return 7.5625f * t * t;
				if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
				if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
				t -= 2.625f / 2.75f;
				return 7.5625f * t * t + 0.984375f;
			default: return t;
		}
	}
}
