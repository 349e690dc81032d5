/*
 * Destroys its own GameObject, with everything attached, as soon as Start runs.
 */
using UnityEngine;

public class iAdManager : MonoBehaviour
{
	private void Start()
	{
		Destroy(this.gameObject);
	}
}
