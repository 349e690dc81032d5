// Stand-in for NGUI's UICamera: marks the camera that draws the UI. currentCamera and mainCamera
// answer the camera of the first live UICamera (the one that would handle events); that one sends OnClick.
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

	GameObject pressed;

	// Like NGUI's event camera: a finger lifted on the collider it went down on sends OnClick there.
	void Update()
	{
		if (currentCamera != NGUITools.FindOn<Camera>(gameObject)) return;
		if (Input.GetMouseButtonDown(0)) pressed = Hovered();
		else if (Input.GetMouseButtonUp(0))
		{
			GameObject g = Hovered();
			if (g != null && g == pressed) g.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			pressed = null;
		}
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
