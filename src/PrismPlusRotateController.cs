/*
 * Builds a plus-shaped cross of pooled prisms and spins it about z at 40 degrees per second while
 * each prism stays upright. Start picks the spin direction at random, replacing any value set in
 * the inspector, and clamps the arm length to 2–10. Update turns the parent each frame, then
 * resets the world rotation of every child.
 */
using UnityEngine;
using PathologicalGames;

public class PrismPlusRotateController : MonoBehaviour 
{
	public int size;
	public bool clockwise;
	float angle;

	// Use this for initialization
	void Start () 
	{
		int random = NGUITools.RandomRange (0, 1);

		if (random == 0)
			clockwise = true;
		else
			clockwise = false;

		if (size < 2)
			size = 2;
		else if (size > 10)
			size = 10;
		
		// All four arms start at i = 0, but only the right arm spawns the centre prism; size 3 gives 9 spawns
		// in 9 places.
		for (int i = 0; i < size; i++) 
		{ 
			// RIGHT
			Transform blueBoxR = PoolManager.Pools ["Pool"].Spawn ("PrismSingle");
			blueBoxR.transform.parent = this.transform;
			blueBoxR.transform.localPosition = new Vector3 (i * 64, 0, 0);
			blueBoxR.transform.localScale = new Vector3(0.6f, 0.7f, 1f);

			// Each arm tip ends up (size − 1) × 64 units from the centre, so size 10 reaches 576.
			if (i == 0)
				continue;

			// UP
			Transform blueBoxU = PoolManager.Pools ["Pool"].Spawn ("PrismSingle");
			blueBoxU.transform.parent = this.transform;
			blueBoxU.transform.localPosition = new Vector3 (0, i * 64, 0);
			blueBoxU.transform.localScale = new Vector3(0.6f, 0.7f, 1f);

			// DOWN
			Transform blueBoxD = PoolManager.Pools ["Pool"].Spawn ("PrismSingle");
			blueBoxD.transform.parent = this.transform;
			blueBoxD.transform.localPosition = new Vector3 (0, i * -64, 0);
			blueBoxD.transform.localScale = new Vector3(0.6f, 0.7f, 1f);

			// LEFT
			Transform blueBoxL = PoolManager.Pools ["Pool"].Spawn ("PrismSingle");
			blueBoxL.transform.parent = this.transform;
			blueBoxL.transform.localPosition = new Vector3 (i * -64, 0, 0);
			blueBoxL.transform.localScale = new Vector3(0.6f, 0.7f, 1f);
		}
	}

	void Update()
	{
		// Both branches lower angle the same way; the flag only flips the sign given to Euler,
		// negative z when clockwise and positive otherwise.
		if (clockwise)
		{
			angle -= 40f * Time.deltaTime;
			transform.localRotation = Quaternion.Euler (0f, 0f, angle);
		}
		else
		{
			angle -= 40f * Time.deltaTime;
			transform.localRotation = Quaternion.Euler (0f, 0f, -angle);
		}

		// Rotate the children the opposite way to that
		foreach (Transform child in this.transform) 
		{
			// This sets world rotation, not local, so it cancels the parent's spin and the prisms
			// orbit the centre without tilting.
			child.rotation = Quaternion.Euler (0f, 0f, 0f);
		}
	}
}
