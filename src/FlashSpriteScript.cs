/*
 * Cycles a sprite through seven colors, tweening to the next one every speed seconds.
 */
using UnityEngine;
using System.Collections;

public class FlashSpriteScript : MonoBehaviour {
	UISprite sprite;
	public float speed = 0.5f;
	Color[] colors;
	int count;

	void Start () {
		sprite = gameObject.GetComponent<UISprite>();
		count = 0;
		colors = new Color[10];
		colors[0] = new Color(0.0f, 0.42352942f, 0.65882355f);
		colors[1] = new Color(0.1254902f, 0.5882353f, 0.33333334f);
		colors[2] = new Color(0.37254903f, 0.28235295f, 0.5764706f);
		colors[3] = new Color(0.83137256f, 0.7176471f, 0.16078432f);
		colors[4] = new Color(0.8784314f, 0.5254902f, 0.101960786f);
		colors[5] = new Color(0.8509804f, 0.27450982f, 0.21960784f);
		colors[6] = new Color(0.85490197f, 0.40784314f, 0.6156863f);
		sprite.color = colors[0];
	}

	public void OnEnable()
	{
		StartCoroutine(changeColor());
	}

	/// <summary>
	/// Each pass steps count through 0–6, waits speed seconds and tweens to that color over the
	/// same time. It then starts a new pass, so the cycle repeats.
	/// </summary>
	IEnumerator changeColor()
	{
		count++;
		// Wraps after index 6, matching the seven filled slots.
		if(count == 7)
		{
			count = 0;
		}
		yield return new WaitForSeconds(speed);
		TweenColor.Begin(sprite.gameObject, speed, colors[count]);
		StartCoroutine(changeColor());
	}
}
