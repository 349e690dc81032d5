// Stand-in for NGUI's EventDelegate: a callback kept in a list (a popup's onChange, a tween's
// onFinished) and called when the list is executed.
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();

	readonly Callback mCallback;

	public EventDelegate(Callback callback) { mCallback = callback; }

	// Adds the callback to the list unless it is already there.
	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null || callback == null) return null;
		foreach (EventDelegate del in list)
			if (del.mCallback == callback) return del;
		EventDelegate added = new EventDelegate(callback);
		list.Add(added);
		return added;
	}

	// Calls every callback whose target object is still alive.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate del in list.ToArray())
		{
			UnityEngine.Object target = del.mCallback.Target as UnityEngine.Object;
			if (!ReferenceEquals(target, null) && target == null) continue;
			del.mCallback();
		}
	}
}
