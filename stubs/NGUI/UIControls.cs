// Stand-in for NGUI's small controls: UIButton (isEnabled), UIInput (value, shown on its label), UIPopupList
// (items, value, onChange), UIAnchor (side), UISpriteAnimation (framesPerSecond) and UIFont
// (dynamic font, material, size). They keep their values and draw nothing.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	// Like NGUI, enabling or disabling a button switches its collider (or itself, without one).
	public bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider col = NGUITools.FindOn<Collider>(gameObject);
			return col == null || col.enabled;
		}
		set
		{
			Collider col = NGUITools.FindOn<Collider>(gameObject);
			if (col != null) col.enabled = value;
			else enabled = value;
		}
	}
}

public class UIInput : MonoBehaviour
{
	[SerializeField] string mValue = "";
	// The label that shows the typed text, as NGUI's input updates it.
	public UILabel label;

	public string value { get { return mValue; } set { mValue = value ?? ""; if (label != null) label.text = mValue; } }
}

public class UIPopupList : MonoBehaviour
{
	// The list whose onChange callbacks are running.
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] string mSelectedItem;

	// Choosing a new item runs onChange with `current` set to this list.
	public string value
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem == value) return;
			mSelectedItem = value;
			if (value == null) return;
			UIPopupList before = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = before;
		}
	}
}

public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

	public Side side = Side.Center;
}

public class UISpriteAnimation : MonoBehaviour
{
	[SerializeField] int mFPS = 30;

	public int framesPerSecond { get { return mFPS; } set { mFPS = value; } }
}

public class UIFont : MonoBehaviour
{
	[SerializeField] Font mDynamicFont;
	[SerializeField] Material mMat;
	[SerializeField] int mDefaultSize = 16;

	public Font dynamicFont { get { return mDynamicFont; } set { mDynamicFont = value; } }
	public Material material { get { return mMat; } set { mMat = value; } }
	public int defaultSize { get { return mDefaultSize; } set { mDefaultSize = value; } }
}
