// Stand-in for NGUI's tweens (UITweener, TweenAlpha, TweenPosition, TweenColor): Begin adds or
// reuses the tween on the object, and each frame moves the value from -> to over `duration`
// seconds of game time (real time when ignoreTimeScale), then disables itself and fires onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float delay = 0f;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool mStarted;
	float mStartTime;
	float mFactor;

	// Sets the tweened value at factor 0..1 between from and to.
	protected abstract void OnUpdate(float factor);

	protected void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		float time = ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;
		if (!mStarted)
		{
			mStarted = true;
			mStartTime = time + delay;
		}
		if (time < mStartTime) return;

		mFactor += duration > 0f ? delta / duration : 1f;
		if (mFactor >= 1f)
		{
			mFactor = 1f;
			OnUpdate(1f);
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
		else OnUpdate(mFactor);
	}

	// Finds or adds the tween of type T on go and restarts it for `duration` seconds.
	protected static T Prepare<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = NGUITools.FindOn<T>(go);
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.duration = duration;
		comp.enabled = true;
		return comp;
	}

	// A zero duration jumps straight to the end value.
	protected void EndIfInstant()
	{
		if (duration > 0f) return;
		mFactor = 1f;
		OnUpdate(1f);
		enabled = false;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	// The alpha of the widget on this object, else of its panel.
	float Alpha
	{
		get
		{
			UIWidget w = NGUITools.FindOn<UIWidget>(gameObject);
			if (w != null) return w.alpha;
			UIPanel p = NGUITools.FindOn<UIPanel>(gameObject);
			return p != null ? p.alpha : to;
		}
		set
		{
			UIWidget w = NGUITools.FindOn<UIWidget>(gameObject);
			if (w != null) { w.alpha = value; return; }
			UIPanel p = NGUITools.FindOn<UIPanel>(gameObject);
			if (p != null) p.alpha = value;
		}
	}

	protected override void OnUpdate(float factor) { Alpha = Mathf.Lerp(from, to, factor); }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Prepare<TweenAlpha>(go, duration);
		comp.from = comp.Alpha;
		comp.to = alpha;
		comp.EndIfInstant();
		return comp;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor) { transform.localPosition = Vector3.Lerp(from, to, factor); }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = Prepare<TweenPosition>(go, duration);
		comp.from = go.transform.localPosition;
		comp.to = pos;
		comp.EndIfInstant();
		return comp;
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float factor)
	{
		UIWidget w = NGUITools.FindOn<UIWidget>(gameObject);
		if (w != null) w.color = Color.Lerp(from, to, factor);
	}

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = Prepare<TweenColor>(go, duration);
		UIWidget w = NGUITools.FindOn<UIWidget>(go);
		comp.from = w != null ? w.color : color;
		comp.to = color;
		comp.EndIfInstant();
		return comp;
	}
}
