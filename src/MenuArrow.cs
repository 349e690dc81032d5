/*
 * Drifts the object slowly along its local down axis, resetting it to x -1300 once x reaches 1100.
 */
using UnityEngine;

public class MenuArrow : MonoBehaviour {

    // Update is called once per frame
    void Update()
    {
        transform.Translate(Vector3.down * Time.deltaTime * 0.07f);
        if (transform.localPosition.x >= 1100)
        {
            transform.localPosition = new Vector3(-1300, 0, -300);
        }
    }
}
