/*
 * Spawns the player's saved trail from the pool by its number and tunes its particle systems. Size
 * and emission rate are read from the prefab, and emission is halved in low-memory mode. On phones
 * with zoom on, the parent system and each child system are resized and thinned. The trail is then
 * scaled, placed at this object's origin, rotated, and activated after a short delay.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class TrailLoader : MonoBehaviour 
{
	public int trail;
	float startSize;
	float startRate;
	int zoomAmount;

	// Use this for initialization
	void Start () 
	{
		trail = PlayerPrefs.GetInt ("TrailSaved", 0);
		zoomAmount = PlayerPrefs.GetInt ("ZoomOn");
		
		Transform newTrail = PoolManager.Pools ["Pool"].Spawn (trail.ToString ());
		newTrail.parent = this.transform;

		startSize = newTrail.GetComponent<ParticleSystem> ().startSize;
		startRate = newTrail.GetComponent<ParticleSystem> ().emissionRate;

		// The halving is kept in startRate, so it also applies in the else branch; children are
		// halved only on the zoomed path.
		if (MenuController.lowMemory)
			startRate *= 0.5f;

		if (!Util.isTablet () && zoomAmount >= 1)
		{
			if (zoomAmount == 2)
				newTrail.GetComponent<ParticleSystem> ().startSize = startSize * 1.7f;
			else
				newTrail.GetComponent<ParticleSystem> ().startSize = startSize * LevelLoader.scaleAmount;
			
			// Example: a rate of 20 in low-memory mode becomes 10, then 6, and with zoom 2 a size
			// of 1 becomes 1.7.
			newTrail.GetComponent<ParticleSystem> ().emissionRate = startRate * 0.6f;

			foreach(Transform child in newTrail.transform)
			{
				float childSize = child.GetComponent<ParticleSystem> ().startSize;
				float childRate = child.GetComponent<ParticleSystem> ().emissionRate;

				if (MenuController.lowMemory)
					childRate *= 0.5f;

				if (zoomAmount == 2)
					child.GetComponent<ParticleSystem> ().startSize = childSize * 1.7f;
				else
					child.GetComponent<ParticleSystem> ().startSize = childSize * LevelLoader.scaleAmount;
				
				child.GetComponent<ParticleSystem> ().emissionRate = childRate * 0.6f;
			}
		}
		else
		{
			newTrail.GetComponent<ParticleSystem> ().startSize = startSize;			
			newTrail.GetComponent<ParticleSystem> ().emissionRate = startRate;
		}

		// Get it's scale correct
		newTrail.localScale = new Vector3 (400, 400, 400);
		newTrail.localPosition = Vector3.zero;
		// Some trails are different rotations ... trail index -1 !!!!
		if (trail == 26)
			newTrail.localRotation = Quaternion.Euler (0, 0, 0);
		else
			newTrail.localRotation = Quaternion.Euler (270, 0, 0);
		StartCoroutine (UnHide (newTrail.gameObject));
	}

	// Just a fix for those stupid magenta trail bugs
	IEnumerator UnHide(GameObject go)
	{
		yield return new WaitForSeconds (0.01f);
		go.SetActive (true);
	}
}
