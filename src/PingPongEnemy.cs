/*
 * Drives a saw back and forth between two endpoints while a run is active and returns it to its
 * starting endpoint when the run stops. Start sizes the track from size, and Update watches the
 * shared start, replay and time-powerup flags. MoveNow or ResetNow fires once per state change,
 * guarded by startOnce and reset. atMax makes endPoint2 the starting end instead of endPoint1.
 */
using UnityEngine;

public class PingPongEnemy : MonoBehaviour
{
    public GameObject endPoint1;
    public GameObject endPoint2;
    public GameObject midPoint;
    public GameObject saw;

    public int size = 2;

    public bool atMax;

    private float amount = 0.25f;

    private bool fireOnce;
    private bool reset;

    private bool startOnce;

    // Use this for initialization
    void Start()
    {
        // size is clamped to 2..10; the second endpoint sits (size - 1) * 64 units right of the
        // first, e.g. size 4 gives 192, and the middle bar's x scale becomes size - 1.1, here 2.9.
        if (size < 2)
        {
            size = 2;
        }
        else if (size > 10)
        {
            size = 10;
        }

        endPoint2.transform.localPosition = new Vector3(endPoint1.transform.localPosition.x + ((size - 1) * 2 * 32), endPoint2.transform.localPosition.y, endPoint2.transform.localPosition.z);
        midPoint.transform.localScale = new Vector3((size - 1.1f), 0.3f, 1);

        if (atMax)
        {
            saw.transform.localPosition = endPoint2.transform.localPosition;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (PowerupManager.timeActive)
        {
            if (!fireOnce)
            {
                fireOnce = true;
                // Doubling amount doubles the tween time while the time powerup is on; it is read
                // only when MoveNow builds the tween, so a change mid-run does not retime a tween
                // already playing.
                amount = 0.5f;
            }
        }
        else if (amount > 0.25f)
        {
            amount = 0.25f;
            fireOnce = false;
        }

        if (StartPress.pressed || SummaryController.finishEnemyReplay)
        {
            reset = false;

            if (!startOnce)
            {
                startOnce = true;

                MoveNow();
            }
        }
        else if (!StartPress.pressed && !reset)
        {
            reset = true;
            startOnce = false;

            ResetNow();
        }
    }

    private void ResetNow()
    {
        // Stopping the saw's tween first cancels the running pingPong before the 0.3 s move back
        // to the starting end.
        iTween.Stop(saw);

        StopCoroutine("MoveNow");
        StopCoroutine("MoveLoop");
        StopCoroutine("MoveLoopMax");

        if (atMax)
        {
            iTween.MoveTo(saw, iTween.Hash("islocal", true, "position", new Vector3(endPoint2.transform.localPosition.x, endPoint2.transform.localPosition.y, saw.transform.localPosition.z), "time", 0.3f, "easetype", iTween.EaseType.easeInOutExpo));
        }
        else
        {
            iTween.MoveTo(saw, iTween.Hash("islocal", true, "position", new Vector3(endPoint1.transform.localPosition.x, endPoint1.transform.localPosition.y, saw.transform.localPosition.z), "time", 0.3f, "easetype", iTween.EaseType.easeInOutExpo));
        }
    }

    private void MoveNow()
    {
        if (atMax)
        {
            // A leg lasts size * amount seconds, e.g. size 4 takes 1 s per leg normally and 2 s
            // with the time powerup; pingPong repeats it until ResetNow stops it.
            iTween.MoveTo(saw, iTween.Hash("islocal", true, "time", size * (amount), "easetype", iTween.EaseType.easeInOutSine, "looptype", iTween.LoopType.pingPong, "position", new Vector3(endPoint1.transform.localPosition.x, endPoint1.transform.localPosition.y, saw.transform.localPosition.z)));
        }
        else
        {
            iTween.MoveTo(saw, iTween.Hash("islocal", true, "time", size * (amount), "easetype", iTween.EaseType.easeInOutSine, "looptype", iTween.LoopType.pingPong, "position", new Vector3(endPoint2.transform.localPosition.x, endPoint2.transform.localPosition.y, saw.transform.localPosition.z)));
        }
    }
}
