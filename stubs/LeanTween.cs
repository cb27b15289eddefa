// Stand-in for the LeanTween tweening library: delayed calls, value tweens and local X moves,
// advanced by EngineHost each frame with scaled time.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeInOutCubic }

public class LTDescr
{
	internal GameObject target;
	internal float from, to, time, passed;
	internal Action<float> onUpdate;
	internal Action onComplete;
	internal LeanTweenType ease = LeanTweenType.linear;
	internal AnimationCurve curve;
	internal int repeat = 1;
	internal bool pingPong, forward = true;

	public LTDescr setEase(LeanTweenType type) { ease = type; return this; }
	public LTDescr setEase(AnimationCurve animationCurve) { curve = animationCurve; return this; }
	public LTDescr setOnComplete(Action action) { onComplete = action; return this; }
	public LTDescr setRepeat(int count) { repeat = count; return this; }
	public LTDescr setLoopPingPong() { pingPong = true; repeat = -1; return this; }

	internal float Eased(float t)
	{
		if (curve != null) return curve.Evaluate(t);
		if (ease == LeanTweenType.easeInOutCubic) return t < 0.5f ? 4 * t * t * t : 1 - (float)Math.Pow(-2 * t + 2, 3) / 2;
		return t;
	}
}

public static class LeanTween
{
	private static readonly List<LTDescr> _tweens = new List<LTDescr>();

	public static LTDescr delayedCall(float delay, Action callback) { return delayedCall(null, delay, callback); }

	public static LTDescr delayedCall(GameObject gameObject, float delay, Action callback)
	{
		return Add(new LTDescr { target = gameObject, time = delay, onComplete = callback });
	}

	public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
	{
		return Add(new LTDescr { target = gameObject, from = from, to = to, time = time, onUpdate = callOnUpdate });
	}

	public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
	{
		Transform t = gameObject.transform;
		return Add(new LTDescr
		{
			target = gameObject, from = t.localPosition.x, to = to, time = time,
			onUpdate = x => t.localPosition = new Vector3(x, t.localPosition.y, t.localPosition.z)
		});
	}

	public static void cancel(GameObject gameObject) { _tweens.RemoveAll(t => (object)t.target == gameObject); }

	private static LTDescr Add(LTDescr tween)
	{
		_tweens.Add(tween);
		return tween;
	}

	internal static void Clear() { _tweens.Clear(); }

	/// <summary>Tweens whose object was destroyed end without their callbacks.</summary>
	internal static void Advance(float dt)
	{
		foreach (LTDescr t in _tweens.ToArray())
		{
			if (!_tweens.Contains(t)) continue;
			if ((object)t.target != null && t.target == null)
			{
				_tweens.Remove(t);
				continue;
			}
			t.passed += dt;
			float k = t.time <= 0 ? 1f : Math.Min(1f, t.passed / t.time);
			float e = t.Eased(t.forward ? k : 1 - k);
			if (t.onUpdate != null) t.onUpdate(t.from + (t.to - t.from) * e);
			if (k < 1f) continue;
			t.passed = 0;
			if (t.pingPong) t.forward = !t.forward;
			if (t.repeat > 0 && --t.repeat == 0)
			{
				_tweens.Remove(t);
				if (t.onComplete != null) t.onComplete();
			}
		}
	}
}
