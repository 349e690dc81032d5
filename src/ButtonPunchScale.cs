/*
 * On click, briefly punches the object's scale inward by 0.2 over half a second.
 */
using UnityEngine;

public class ButtonPunchScale : MonoBehaviour {

	void OnClick()
	{
		iTween.PunchScale(gameObject, new Vector3(-0.2f, -0.2f, -0.2f), 0.5f);
	}
}
