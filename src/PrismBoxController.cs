/*
 * At start, spawns a square grid of pooled prisms under this object, 64 units apart.
 */
using UnityEngine;
using PathologicalGames;

public class PrismBoxController : MonoBehaviour 
{
	public int size;

	// Use this for initialization
	void Start () 
	{
		// Size is held to 2–10; size 3 gives nine prisms from (0,0) to (128,128) in local space.
		if (size < 2)
			size = 2;
		else if (size > 10)
			size = 10;

		for (int i = 0; i < size; i++) 
		{
			for (int j = 0; j < size; j++) 
			{
				Transform blueBox = PoolManager.Pools ["Pool"].Spawn ("PrismSingle");
				blueBox.transform.parent = this.transform;
				blueBox.transform.localPosition = new Vector3 (i * 64, j * 64, 0);
				blueBox.transform.localScale = new Vector3(0.6f, 0.7f, 1f);
			}
		}
	}
}
