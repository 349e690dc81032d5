/*
 * Reacts to taps on a finish marker in the level editor according to the shared
 * MouseFollower.mode. In Rotate mode it toggles rot between 1 (0°) and 2 (270° about z). A
 * rotating flag, cleared by FixRotate 0.3 s later, drops taps during the 0.2 s turn. In Remove
 * mode it returns itself to the "Pool" pool and clears the finish from the editor tiles.
 */
using UnityEngine;

public class FinishEditorController : MonoBehaviour
{
    private float doubleTapTime;

    private bool rotating;

    public bool canBeEdited;

    /// <summary>
    /// 1 means unrotated and 2 means turned 270°. Any value other than 1 is reset to 1 on the next
    /// rotate tap.
    /// </summary>
    public int rot = 1;

    public void Clicked()
    {
        if (MouseFollower.mode == "Rotate")
        {
            if (!this.rotating)
            {
                this.rotating = true;
                base.Invoke("FixRotate", 0.3f);
                if (this.rot != 1)
                {
                    this.rot = 1;
                    iTween.RotateTo(base.gameObject, iTween.Hash(new object[]
                    {
                        "islocal",
                        true,
                        "rotation",
                        new Vector3(0f, 0f, 0f),
                        "time",
                        0.2f
                    }));
                }
                else
                {
                    this.rot = 2;
                    iTween.RotateTo(base.gameObject, iTween.Hash(new object[]
                    {
                        "islocal",
                        true,
                        "rotation",
                        new Vector3(0f, 0f, 270f),
                        "time",
                        0.2f
                    }));
                }
            }
        }
        else if (MouseFollower.mode == "Remove")
        {
            PathologicalGames.PoolManager.Pools["Pool"].Despawn(base.transform);
            // Tiles flagged as holding a finish get their tile object despawned and both flags
            // reset. Any tile that is inactive in the hierarchy is switched back on, whether or
            // not it held the finish.
            foreach (TileEditorManager tileEditorManager in LevelEditorController.tiles)
            {
                if (tileEditorManager.finishHere)
                {
                    PathologicalGames.PoolManager.Pools["Pool"].Despawn(tileEditorManager.tile);
                    tileEditorManager.finishHere = false;
                    tileEditorManager.spawned = false;
                }
                if (!tileEditorManager.gameObject.activeInHierarchy)
                {
                    tileEditorManager.gameObject.SetActive(true);
                }
            }
        }
    }

    private void FixRotate()
    {
        this.rotating = false;
    }

    /// <summary>
    /// Acts only outside Rotate mode and only when canBeEdited is set, and then it just writes a
    /// log line.
    /// </summary>
    public void DoubleTapped()
    {
        if (MouseFollower.mode != "Rotate")
        {
            if (this.canBeEdited)
            {
                Debug.Log("EDIT");
            }
        }
    }
}
