/*
 * Shrinks a trail piece from full size to nothing at 5 scale units per second, about 0.2 seconds,
 * then destroys it; at the end of its first frame it moves to Moving.currentPos.
 */
using UnityEngine;
using System.Collections;

public class TrailController : MonoBehaviour 
{
	float scale = 1;

	void Awake()
	{
		StartCoroutine (MoveTo());
	}

	void Update()
	{
		scale -= Time.deltaTime * 5;

		this.transform.localScale = new Vector3 (scale, scale, 1);

		if (scale <= 0)
			Destroy (this.gameObject);
	}

	IEnumerator MoveTo()
	{
		yield return new WaitForEndOfFrame ();

		// This resets only the transform; the scale field keeps falling, so the next Update
		// overwrites it.
		this.transform.localScale = Vector3.one;
		this.transform.position = Moving.currentPos;
	}
}
