/*
 * Shrinks the object as it moves away from x = 0; at x = ±2 the scale is 0.5.
 */
using UnityEngine;

public class ComingSoonContents : MonoBehaviour {
	void Update () 
	{
		float scaleAmt = 1 - Mathf.Abs(transform.position.x) * 0.25f;
		transform.localScale = new Vector3(scaleAmt,scaleAmt,scaleAmt);
	}
}
