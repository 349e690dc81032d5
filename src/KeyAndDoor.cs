/*
 * Opens a door the first time a "Char"-tagged object collides with this key after
 * StartLeave.hasLeft is set. The key sprite, colliderGuy and door are hidden, and the platform
 * slides 64 units down in local space over 0.5 s. fireOnce limits this to one run per instance.
 */
using System;
using System.Collections;
using UnityEngine;

public class KeyAndDoor : MonoBehaviour
{
    public GameObject platform;

    public GameObject door;

    public GameObject colliderGuy;

    public GameObject keySprite;

    private bool fireOnce;

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Char")
        {
            if (StartLeave.hasLeft)
            {
                if (!this.fireOnce)
                {
                    this.fireOnce = true;
                    base.StartCoroutine(this.DoorOpen());
                }
            }
        }
    }

    /// <summary>
    /// Started as a coroutine, but it never waits: all work happens on the first step and the
    /// iTween tween carries the motion.
    /// </summary>
    private IEnumerator DoorOpen()
    {
        this.keySprite.SetActive(false);
        this.colliderGuy.SetActive(false);
        this.door.SetActive(false);
        iTween.MoveTo(this.platform, iTween.Hash(new object[]
        {
            "position",
            new Vector3(this.platform.transform.localPosition.x, this.platform.transform.localPosition.y - 64f, this.platform.transform.localPosition.z),
            "easetype",
            iTween.EaseType.easeOutExpo,
            "islocal",
            true,
            "time",
            0.5f
        }));
        yield break;
    }
}
