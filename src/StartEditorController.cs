/*
 * Handles taps on a placed start piece. In Rotate mode it tweens the piece through four rotations;
 * in Remove mode it despawns the piece and the cells under it.
 */
using UnityEngine;
using PathologicalGames;

public class StartEditorController : MonoBehaviour 
{

	float doubleTapTime = 0;
	bool rotating = false;
	public int rot = 1; 
	
	public void Clicked()
	{
		if(MouseFollower.mode == "Rotate")
		{
			if(rotating == false)
			{
				rotating = true;
				Invoke("FixRotate", 0.3f);

				// rot 1 to 4 tracks the current step, and each tap goes 0 to 270 to 180 to 90 to 0
				// degrees. The rotating flag blocks taps for 0.3 seconds, which covers the
				// 0.2-second tween.
				switch (rot) 
				{
				case 1:
					rot = 2;
					iTween.RotateTo (this.gameObject, iTween.Hash ("islocal", true, "rotation", new Vector3 (0, 0, 270), "time", 0.2f));
					break;
				case 2:
					rot = 3;
					iTween.RotateTo (this.gameObject, iTween.Hash ("islocal", true, "rotation", new Vector3 (0, 0, 180), "time", 0.2f));
					break;
				case 3:
					rot = 4;
					iTween.RotateTo (this.gameObject, iTween.Hash ("islocal", true, "rotation", new Vector3 (0, 0, 90), "time", 0.2f));
					break;
				default:
					rot = 1;
					iTween.RotateTo (this.gameObject, iTween.Hash ("islocal", true, "rotation", new Vector3 (0, 0, 0), "time", 0.2f));
					break;
				}
			}

		}
		else if(MouseFollower.mode == "Remove")
		{
			PoolManager.Pools["Pool"].Despawn (this.transform);
			// Every tile with startHere, including the cell below for a tall start, loses its
			// floor, and all hidden tiles are shown again.
			foreach(TileEditorManager one in LevelEditorController.tiles)
			{
				if(one.startHere == true)
				{
					PoolManager.Pools["Pool"].Despawn(one.tile);
					one.startHere = false;
					one.spawned = false;
				}

				if(one.gameObject.activeInHierarchy == false)
				{
					one.gameObject.SetActive(true);
				}
			}
		}
	}

	void FixRotate()
	{
		rotating = false;
	}

	public void DoubleTapped()
	{
		if (MouseFollower.mode != "Rotate") 
		{
			Debug.Log("EDIT");
		}
	}
}
