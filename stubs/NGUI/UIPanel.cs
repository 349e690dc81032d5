// Stand-in for NGUI's UIPanel, UIScrollView and SpringPanel: the panel keeps its alpha and clip
// offset; the scroll view follows a dragging finger along its axis and can go back to where it
// started; SpringPanel springs a panel's localPosition to a target over real time, shifting the
// clip offset the opposite way.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] Vector2 mClipOffset;

	public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }
}

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted }
	public Movement movement = Movement.Horizontal;

	Vector3 mStartPos;
	Vector2 mStartClip;
	bool mRecorded;

	void Awake() { Record(); }

	void Record()
	{
		mRecorded = true;
		mStartPos = transform.localPosition;
		UIPanel panel = NGUITools.FindOn<UIPanel>(gameObject);
		if (panel != null) mStartClip = panel.clipOffset;
	}

	// Scrolls back to the start: the position and clip offset the view had when it came alive.
	public void ResetPosition()
	{
		if (!mRecorded) Record();
		SpringPanel sp = NGUITools.FindOn<SpringPanel>(gameObject);
		if (sp != null) sp.enabled = false;
		transform.localPosition = mStartPos;
		UIPanel panel = NGUITools.FindOn<UIPanel>(gameObject);
		if (panel != null) panel.clipOffset = mStartClip;
	}

	// A finger dragged from one world point to another moves the view as far, along its axis, in its
	// parent's units; the clip offset moves the other way, so what is shown follows the finger.
	internal void Drag(Vector3 from, Vector3 to)
	{
		Vector3 d = transform.parent.InverseTransformPoint(to) - transform.parent.InverseTransformPoint(from);
		if (movement == Movement.Horizontal) d.y = 0;
		if (movement == Movement.Vertical) d.x = 0;
		d.z = 0;
		MoveTo(gameObject, transform.localPosition + d);
	}

	// Puts a view at a local position and moves its panel's clip offset the other way.
	internal static void MoveTo(GameObject view, Vector3 pos)
	{
		Vector3 d = pos - view.transform.localPosition;
		view.transform.localPosition = pos;
		UIPanel panel = NGUITools.FindOn<UIPanel>(view);
		if (panel != null) panel.clipOffset = new Vector2(panel.clipOffset.x - d.x, panel.clipOffset.y - d.y);
	}
}

public class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = NGUITools.FindOn<SpringPanel>(go);
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		float delta = Time.unscaledDeltaTime;
		Vector3 before = transform.localPosition;
		Vector3 after = Vector3.Lerp(before, target, 1f - Mathf.Exp(-strength * delta));
		bool done = (after - target).sqrMagnitude < 0.01f;
		if (done) after = target;
		UIScrollView.MoveTo(gameObject, after);
		if (done) enabled = false;
	}
}
