// Stand-in for NGUI's SpringPosition and tweens (TweenPosition, TweenScale, TweenAlpha), run over
// the driver's simulated time.
using System;
using UnityEngine;

/// <summary>Moves toward the target a little each frame, then calls onFinished once.</summary>
public class SpringPosition : MonoBehaviour
{
	public delegate void OnFinished(SpringPosition spring);

	public Vector3 target;
	public float strength;
	public OnFinished onFinished;

	public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPosition sp = go.GetComponent<SpringPosition>() ?? go.AddComponent<SpringPosition>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		sp.onFinished = null;
		return sp;
	}

	void Update()
	{
		Vector3 p = Vector3.Lerp(transform.localPosition, target, 1f - (float)Math.Exp(-strength * Driver.deltaTime));
		if ((target - p).magnitude > 0.5f)
		{
			transform.localPosition = p;
			return;
		}
		transform.localPosition = target;
		enabled = false;
		if (onFinished != null) onFinished(this);
	}
}

public abstract class UITweener : MonoBehaviour
{
	/// <summary>
	/// This stub has only the Once and Loop styles and the Linear and BounceIn methods; NGUI's
	/// UITweener also offers PingPong and eased methods such as EaseIn and EaseOut.
	/// </summary>
	public enum Style { Once, Loop }
	public enum Method { Linear, BounceIn }

	public Style style;
	public Method method;
	public float duration;
	double startTime;

	protected static T Begin<T>(GameObject go, float duration) where T : UITweener, new()
	{
		T tween = go.GetComponent<T>() ?? go.AddComponent<T>();
		tween.duration = duration;
		tween.startTime = Driver.time;
		tween.style = Style.Once;
		tween.method = Method.Linear;
		tween.enabled = true;
		return tween;
	}

	protected abstract void Sample(float factor);

	void Update()
	{
		double end = startTime + duration;
		if (Driver.time >= end && style == Style.Loop) startTime = Driver.time;
		float f = Driver.time >= end ? 1f : (float)((Driver.time - startTime) / duration);
		Sample(method == Method.BounceIn ? 1f - BounceOut(1f - f) : f);
		if (Driver.time >= end && style == Style.Once) enabled = false;
	}

	static float BounceOut(float x)
	{
		if (x < 1 / 2.75f) return 7.5625f * x * x;
		if (x < 2 / 2.75f) { x -= 1.5f / 2.75f; return 7.5625f * x * x + 0.75f; }
		if (x < 2.5f / 2.75f) { x -= 2.25f / 2.75f; return 7.5625f * x * x + 0.9375f; }
		x -= 2.625f / 2.75f;
		return 7.5625f * x * x + 0.984375f;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition t = Begin<TweenPosition>(go, duration);
		t.from = go.transform.localPosition;
		t.to = pos;
		return t;
	}

	protected override void Sample(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }
}

public class TweenScale : UITweener
{
	public Vector3 from, to;

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale t = Begin<TweenScale>(go, duration);
		t.from = go.transform.localScale;
		t.to = scale;
		return t;
	}

	protected override void Sample(float f) { transform.localScale = Vector3.Lerp(from, to, f); }
}

public class TweenAlpha : UITweener
{
	public float from, to;

	/// <summary>
	/// This stub fades only the object's own UIWidget, while NGUI's TweenAlpha can also fade a
	/// UIPanel.
	/// </summary>
	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha t = Begin<TweenAlpha>(go, duration);
		UIWidget w = go.GetComponent<UIWidget>();
		t.from = w.alpha;
		t.to = alpha;
		return t;
	}

	protected override void Sample(float f) { GetComponent<UIWidget>().alpha = from + (to - from) * f; }
}
