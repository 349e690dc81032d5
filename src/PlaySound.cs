using UnityEngine;

public class PlaySound : MonoBehaviour {
	public AudioSource sound;

	// Use this for initialization
	void Start () {
		// A stored value of 0, or no stored value, means sound is on.
		if (PlayerPrefs.GetInt ("Sound", 0) == 0) {
			sound.Play();
		}
	}
}
