/*
 * Grows the attached UISprite's width from 150 to 538 through updateChargeAmount.
 */
using UnityEngine;

public class SplashLoading : MonoBehaviour {



	// Use this for initialization
	void Start () {
	
		iTween.ValueTo(gameObject, iTween.Hash("from",150,"to",538, "time",1.7f, "onupdate","updateChargeAmount","delay",0.2f));

		// At 1.85s, before the tween ends at 0.2 + 1.7 = 1.9s, Full stops it and sets 538.
		Invoke("Full", 1.85f);

	}
	
	void Full()
	{
		iTween.Stop(gameObject);
		gameObject.GetComponent<UISprite>().width = 538;

	}

	void updateChargeAmount(float newValue) {
		
		GetComponent<UISprite>().width = Mathf.RoundToInt(newValue);
	}

}
