/*
 * Each instance is one editable grid cell that holds a pooled floor tile and can hold a start or
 * finish piece. In Add and Remove modes, collisions with objects tagged Mouse paint or erase
 * floor, unless a menu is open. OnClick places start and finish pieces in their modes. A placement
 * clears the flag on every cell in LevelEditorController.tiles, reactivates hidden cells and
 * despawns the active object carrying the piece's tag. It then spawns floor if none is there,
 * records the piece in LevelEditorController and deactivates this cell; tall pieces also claim the
 * cell 64 units below.
 */
using UnityEngine;
using PathologicalGames;


public class TileEditorManager : MonoBehaviour 
{
	/// <summary>
	/// spawned means a pooled floor tile is held in tile; dark picks the Dark or Light prefab.
	/// </summary>
	public bool spawned = false;
	public bool dark = false;
	public Transform tile;

	/// <summary>
	/// Set on the cell holding a start or finish piece, and for tall pieces on the cell below as
	/// well. A cell marked for one kind of piece refuses the other.
	/// </summary>
	public bool startHere = false;
	public bool finishHere = false;

	void OnCollisionEnter(Collision collision)
	{
		if(LevelEditorController.anyMenuOpen == false)
		{
			if(collision.gameObject.tag == "Mouse")
			{
				if(spawned == false && MouseFollower.mode == "Add")
				{
					Spawn();
				}
				else if(spawned == true && MouseFollower.mode == "Remove")
				{
					Despawn();
				}
			}
		}
	}

	void Spawn()
	{
		if(spawned == false)
		{
			spawned = true;
			tile = null;
			if(dark == true)
			{
				tile = PoolManager.Pools["Pool"].Spawn("Dark");
			}
			else
			{
				tile = PoolManager.Pools["Pool"].Spawn("Light");
			}
			// The tile is parented to this cell's parent at this cell's local x and y with z 0, so
			// it shares the grid's space.
			tile.parent = this.transform.parent;
			tile.localScale = Vector3.one;
			tile.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
		}
	}

	void OnClick()
	{
		if(MouseFollower.mode == "StartSmall")
		{
			StartSmallSpawn();
		}
		else if(MouseFollower.mode == "StartTall")
		{
			StartTallSpawn();
		}
		else if(MouseFollower.mode == "FinishTall")
		{
			FinishTallSpawn();
		}
		else if(MouseFollower.mode == "FinishSmall")
		{
			FinishSmallSpawn();
		}
	}

	void Despawn()
	{

		if(spawned == true)
		{
			spawned = false;
			// The tile reference is kept, but setting spawned to false lets a later Spawn replace
			// it.
			PoolManager.Pools["Pool"].Despawn(tile);
		}


	}

	void StartSmallSpawn()
	{
		if(finishHere == true)
			return;

		// Clearing startHere on all cells and reactivating hidden ones undoes the previous start
		// placement, including the cell it deactivated.
		foreach(TileEditorManager one in LevelEditorController.tiles)
		{
			one.startHere = false;
			if(one.gameObject.activeInHierarchy == false)
			{
				one.gameObject.SetActive(true);
			}
		}

		// Despawns one active object tagged Start, if any is found.
		GameObject start = GameObject.FindGameObjectWithTag("Start");
		if(start != null)
		{
			PoolManager.Pools["Pool"].Despawn (start.transform);
		}
		
		if(spawned == false)
		{
			spawned = true;
			tile = null;
			if(dark == true)
			{
				tile = PoolManager.Pools["Pool"].Spawn("Dark");
			}
			else
			{
				tile = PoolManager.Pools["Pool"].Spawn("Light");
			}
			tile.parent = this.transform.parent;
			tile.localScale = Vector3.one;
			tile.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
		}
		
		Transform newStart = PoolManager.Pools["Pool"].Spawn("StartShortEditor");
		newStart.parent = this.transform.parent;
		newStart.localScale = Vector3.one;
		// The piece is set at z -50, off the floor tiles' z 0 plane.
		newStart.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -50);

		LevelEditorController.start = newStart.gameObject;

		startHere = true;

		// While inactive, this cell gets no clicks or collisions until another placement, or a
		// Remove on the start piece, reactivates it.
		this.gameObject.SetActive(false);
	}


	void StartTallSpawn()
	{
		// A tall piece also takes the cell 64 units lower, so cells at y -288 or below are
		// refused. Cells holding the finish are refused too, as are cells with the finish directly
		// below.
		if(transform.localPosition.y <= -288)
			return;

		if(finishHere == true)
			return;

		if(SpecialBelow(true, this.transform.localPosition) == true)
			return;

		foreach(TileEditorManager one in LevelEditorController.tiles)
		{
			one.startHere = false;
			if(one.gameObject.activeInHierarchy == false)
			{
				one.gameObject.SetActive(true);
			}
		}

		GameObject start = GameObject.FindGameObjectWithTag("Start");
		if(start != null)
		{
			PoolManager.Pools["Pool"].Despawn (start.transform);
		}
		
		if(spawned == false)
		{
			spawned = true;
			tile = null;
			if(dark == true)
			{
				tile = PoolManager.Pools["Pool"].Spawn("Dark");
			}
			else
			{
				tile = PoolManager.Pools["Pool"].Spawn("Light");
			}
			tile.parent = this.transform.parent;
			tile.localScale = Vector3.one;
			tile.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
		}

		foreach(TileEditorManager one in LevelEditorController.tiles)
		{
			// Matches the cell directly below: the same x exactly and a rounded y equal to this y
			// minus 64, so a cell at y 0 matches one at y -64. If that cell already has floor, it
			// is left as it is and not marked startHere.
			if(one.transform.localPosition.x == this.transform.localPosition.x)
			{
				if(Mathf.RoundToInt(one.transform.localPosition.y) == Mathf.RoundToInt(this.transform.localPosition.y - 64))
				{
					if(one.spawned == false)
					{
						one.spawned = true;
						one.startHere = true;
						Transform newTile = null;
						// The lower floor takes the shade opposite to this cell's dark flag.
						if(dark == true)
						{
							newTile = PoolManager.Pools["Pool"].Spawn("Light");		
						}
						else
						{
							newTile = PoolManager.Pools["Pool"].Spawn("Dark");
						}
						newTile.parent = this.transform.parent;
						newTile.localScale = Vector3.one;
						newTile.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - 64, 0);
						one.tile = newTile;
					}
				}
			}
		}


		
		Transform newStart = PoolManager.Pools["Pool"].Spawn("StartTallEditor");
		newStart.parent = this.transform.parent;
		newStart.localScale = Vector3.one;
		newStart.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -50);

		LevelEditorController.start = null;
		LevelEditorController.start = newStart.gameObject;

		startHere = true;
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Mirror of StartSmallSpawn for finish pieces, using finishHere, the FinishLine tag and
	/// LevelEditorController.finish.
	/// </summary>
	void FinishSmallSpawn()
	{
		if(startHere == true)
			return;

		foreach(TileEditorManager one in LevelEditorController.tiles)
		{
			one.finishHere = false;
			if(one.gameObject.activeInHierarchy == false)
			{
				one.gameObject.SetActive(true);
			}
		}

		GameObject finish = GameObject.FindGameObjectWithTag("FinishLine");
		if(finish != null)
		{
			PoolManager.Pools["Pool"].Despawn (finish.transform);
		}
		
		if(spawned == false)
		{
			spawned = true;
			tile = null;
			if(dark == true)
			{
				tile = PoolManager.Pools["Pool"].Spawn("Dark");
			}
			else
			{
				tile = PoolManager.Pools["Pool"].Spawn("Light");
			}
			tile.parent = this.transform.parent;
			tile.localScale = Vector3.one;
			tile.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
		}
		
		Transform newFinish = PoolManager.Pools["Pool"].Spawn("FinishShortEditor");
		newFinish.parent = this.transform.parent;
		newFinish.localScale = Vector3.one;
		newFinish.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -50);

		LevelEditorController.finish = newFinish.gameObject;
		
		finishHere = true;
		
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Mirror of StartTallSpawn for the finish. It applies the same y -288 limit, refuses start
	/// cells and cells with a start piece directly below, and marks the lower cell finishHere.
	/// </summary>
	void FinishTallSpawn()
	{
		if(transform.localPosition.y <= -288)
			return;

		if(startHere == true)
			return;

		if(SpecialBelow(false, this.transform.localPosition) == true)
			return;

		foreach(TileEditorManager one in LevelEditorController.tiles)
		{
			one.finishHere = false;
			if(one.gameObject.activeInHierarchy == false)
			{
				one.gameObject.SetActive(true);
			}
		}

		GameObject finish = GameObject.FindGameObjectWithTag("FinishLine");
		if(finish != null)
		{
			PoolManager.Pools["Pool"].Despawn (finish.transform);
		}
		
		if(spawned == false)
		{
			spawned = true;
			tile = null;
			if(dark == true)
			{
				tile = PoolManager.Pools["Pool"].Spawn("Dark");
			}
			else
			{
				tile = PoolManager.Pools["Pool"].Spawn("Light");
			}
			tile.parent = this.transform.parent;
			tile.localScale = Vector3.one;
			tile.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
		}


		foreach(TileEditorManager one in LevelEditorController.tiles)
		{
			if(one.transform.localPosition.x == this.transform.localPosition.x)
			{
				if(Mathf.RoundToInt(one.transform.localPosition.y) == Mathf.RoundToInt(this.transform.localPosition.y - 64))
				{
					if(one.spawned == false)
					{
						one.spawned = true;
						one.finishHere = true;
						Transform newTile = null;
						if(dark == true)
						{
							newTile = PoolManager.Pools["Pool"].Spawn("Light");		
						}
						else
						{
							newTile = PoolManager.Pools["Pool"].Spawn("Dark");
						}
						newTile.parent = this.transform.parent;
						newTile.localScale = Vector3.one;
						newTile.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y-64, 0);
						one.tile = newTile;
					}
				}
			}
		}


		
		Transform newFinish = PoolManager.Pools["Pool"].Spawn("FinishTallEditor");
		newFinish.parent = this.transform.parent;
		newFinish.localScale = Vector3.one;
		newFinish.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -50);
		LevelEditorController.finish = null;
		LevelEditorController.finish = newFinish.gameObject;


		finishHere = true;
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Returns true only when an active object found by tag sits 64 units below pos: the same
	/// rounded x, with pos.y equal to its rounded y plus 64. A finish value of true looks for
	/// FinishLine, false looks for Start. Example: pos (128, 0) with that object at (128, -64)
	/// gives -64 + 64 = 0, so the result is true.
	/// </summary>
	bool SpecialBelow(bool finish, Vector3 pos)
	{
		int x = Mathf.RoundToInt(pos.x);
		int y = Mathf.RoundToInt(pos.y);

		GameObject sor = null;

		if(finish == true)
		{
			sor = GameObject.FindGameObjectWithTag("FinishLine");
		}
		else
		{
			sor = GameObject.FindGameObjectWithTag("Start");
		}

		if(sor != null)
		{
			if(x == Mathf.RoundToInt(sor.transform.localPosition.x))
			{
				if(y == Mathf.RoundToInt(sor.transform.localPosition.y + 64))
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			else
			{
				return false;
			}
		}
		return false;
	}
}
