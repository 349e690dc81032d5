/*
 * Sets shared hasLeft once a Char-tagged object stops touching this.
 */
using UnityEngine;

public class StartLeave : MonoBehaviour {

	public static bool hasLeft = false;
	
	private void OnCollisionExit(Collision collision) {
		if(collision.gameObject.tag == "Char" && !hasLeft){
			hasLeft = true;
		}
	}
}
