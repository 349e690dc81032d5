// Stand-in for NGUI's UICamera: marks the camera that draws the UI. currentCamera and mainCamera
// answer the camera of the first live UICamera (the one that would handle events).
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	static readonly List<UICamera> list = new List<UICamera>();

	public static Camera currentCamera { get { return FirstCamera(); } }
	public static Camera mainCamera { get { return FirstCamera(); } }

	static Camera FirstCamera()
	{
		foreach (UICamera cam in list)
			if (cam != null && cam.enabled && cam.gameObject.activeInHierarchy)
				return NGUITools.FindOn<Camera>(cam.gameObject);
		return null;
	}

	void Awake() { list.Add(this); }

	void OnDestroy() { list.Remove(this); }
}
