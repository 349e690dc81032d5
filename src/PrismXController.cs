/*
 * Spawns five pooled prisms under this object in an X pattern: one at the centre and one at each
 * diagonal corner, 64 units out on both axes. Each uses the same local scale as the prisms from
 * the box, line and cross controllers, so all the pieces match in size.
 */
using UnityEngine;
using PathologicalGames;

public class PrismXController : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		// Mother
		Transform blueBoxM = PoolManager.Pools ["Pool"].Spawn ("PrismSingle");
		blueBoxM.transform.parent = this.transform;
		// Parenting happens before the local position is set, so every offset is measured from
		// this object.
		blueBoxM.transform.localPosition = new Vector3 (0, 0, 0);
		blueBoxM.transform.localScale = new Vector3(0.6f, 0.7f, 1f);

		// TR
		Transform blueBoxTR = PoolManager.Pools ["Pool"].Spawn ("PrismSingle");
		blueBoxTR.transform.parent = this.transform;
		blueBoxTR.transform.localPosition = new Vector3 (64, 64, 0);
		blueBoxTR.transform.localScale = new Vector3(0.6f, 0.7f, 1f);

		// BR
		Transform blueBoxBR = PoolManager.Pools ["Pool"].Spawn ("PrismSingle");
		blueBoxBR.transform.parent = this.transform;
		blueBoxBR.transform.localPosition = new Vector3 (64, -64, 0);
		blueBoxBR.transform.localScale = new Vector3(0.6f, 0.7f, 1f);

		// BL
		Transform blueBoxBL = PoolManager.Pools ["Pool"].Spawn ("PrismSingle");
		blueBoxBL.transform.parent = this.transform;
		blueBoxBL.transform.localPosition = new Vector3 (-64, -64, 0);
		blueBoxBL.transform.localScale = new Vector3(0.6f, 0.7f, 1f);

		// TL
		Transform blueBoxTL = PoolManager.Pools ["Pool"].Spawn ("PrismSingle");
		blueBoxTL.transform.parent = this.transform;
		blueBoxTL.transform.localPosition = new Vector3 (-64, 64, 0);
		blueBoxTL.transform.localScale = new Vector3(0.6f, 0.7f, 1f);
	}
}
