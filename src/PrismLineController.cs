/*
 * Spawns a straight row of pooled prisms under this object, along local x when horizontal is set
 * and along y otherwise.
 */
using UnityEngine;
using PathologicalGames;

public class PrismLineController : MonoBehaviour 
{
	public int size;
	public bool horizontal;

	// Use this for initialization
	void Start () 
	{
		if (size < 2)
			size = 2;
		else if (size > 10)
			size = 10;

		// After clamping to 2–10, size 4 places prisms at 0, 64, 128 and 192.
		for (int i = 0; i < size; i++) 
		{
			Transform blueBox = PoolManager.Pools ["Pool"].Spawn ("PrismSingle");
			blueBox.transform.parent = this.transform;

			if (horizontal)
				blueBox.transform.localPosition = new Vector3 (i * 64, 0, 0);
			else
				blueBox.transform.localPosition = new Vector3 (0, i * 64, 0);

			blueBox.transform.localScale = new Vector3(0.6f, 0.7f, 1f);
		}
	}
}
