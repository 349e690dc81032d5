/*
 * Makes one prism collectable. Touching an object tagged "Char" while play runs counts a prism,
 * pulses the prism label, plays a sound, spawns an explosion and moves the prism far off screen.
 * Update returns it to its start position, ready to collect again, whenever play is stopped or the
 * end replay runs.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class PrismController : MonoBehaviour 
{
	bool once;
	Vector3 startPos;
	public AudioSource sound;
	Finish finish;

	// Use this for initialization
	void Start () 
	{
		startPos = this.transform.localPosition;
		finish = FindObjectOfType (typeof(Finish)) as Finish;
	}

	void OnCollisionEnter (Collision collision)
	{
		if (collision.gameObject.tag == "Char" && StartPress.pressed)
			StartCoroutine (AddPrism());
	}

	void OnCollisionStay (Collision collision)
	{
		if (collision.gameObject.tag == "Char" && StartPress.pressed)
			StartCoroutine (AddPrism());
	}

	void OnCollisionExit (Collision collision)
	{
		if (collision.gameObject.tag == "Char" && StartPress.pressed)
			StartCoroutine (AddPrism());
	}

	void Update()
	{
		if ((!StartPress.pressed && !Finish.finished) || (Finish.finished && SummaryController.finishEnemyReplay))
		{
			if (this.transform.localPosition != startPos)
			{
				once = false;
				this.transform.localPosition = startPos;
			}
		}        
	}

	IEnumerator AddPrism()
	{
		// Enter, stay and exit all start this coroutine, so once keeps a prism from being counted
		// more than once per run.
		if (!once)
		{
			once = true;
			SummaryController.PrismCount ++;
			iTween.PunchScale (finish.prismLabel.gameObject, new Vector3 (0.1f, 0.1f, 0.1f), 0.5f);
			SummaryController.bgPrismAlpha = 0.9f;
			
			// A saved Sound value of 0 plays the sound, and a missing key also reads as 0.
			if (PlayerPrefs.GetInt ("Sound") == 0 && sound != null)
			{
				sound.pitch = 1.5f;
				sound.Play ();
			}

			Transform explosion = PoolManager.Pools ["Pool"].Spawn ("PrismExplosion");
			explosion.transform.position = new Vector3 (this.transform.position.x, this.transform.position.y, -1);

			this.transform.localPosition = new Vector3 (5000, 5000, 1);
		}

		yield break;
	}
}
