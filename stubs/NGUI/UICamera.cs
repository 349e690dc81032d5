// Stand-in for NGUI's UICamera: marks the camera that draws the UI. currentCamera and mainCamera
// answer the camera of the first live UICamera (the one that would handle events); that one sends OnClick
// and drags the scroll view that holds what the finger went down on.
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

	// NGUI's click threshold: a press that moved farther than this, in pixels, is a drag and sends no OnClick.
	const float clickThreshold = 10f;

	GameObject pressed;
	UIScrollView dragged;
	Vector3 pressPos, lastPos;

	// Like NGUI's event camera: a finger lifted on the collider it went down on sends OnClick there,
	// unless it moved on the way; a finger that moves drags the scroll view above what it went down on.
	void Update()
	{
		Camera cam = NGUITools.FindOn<Camera>(gameObject);
		if (currentCamera != cam) return;
		Vector3 pos = Input.mousePosition;
		if (Input.GetMouseButtonDown(0))
		{
			pressed = Hovered();
			dragged = pressed == null ? null : pressed.GetComponentInParent<UIScrollView>();
			pressPos = pos;
		}
		else if (Input.GetMouseButtonUp(0))
		{
			GameObject g = Hovered();
			if (g != null && g == pressed && (pos - pressPos).magnitude <= clickThreshold) g.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			pressed = null;
			dragged = null;
		}
		else if (dragged != null && pos != lastPos) dragged.Drag(cam.ScreenToWorldPoint(lastPos), cam.ScreenToWorldPoint(pos));
		lastPos = pos;
	}

	GameObject Hovered()
	{
		RaycastHit hit;
		Camera cam = currentCamera;
		Ray ray = cam.ScreenPointToRay(Input.mousePosition);
		return Physics.Raycast(ray.origin, ray.direction, out hit, cam.farClipPlane - cam.nearClipPlane) ? hit.collider.gameObject : null;
	}

	void OnDestroy() { list.Remove(this); }
}
