using UnityEngine;

public class PowerupInfoPanelController : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Any scale above 1 is clamped back to 0.9.
		if(transform.localScale.x > 1f)
			transform.localScale = new Vector3(0.9f,0.9f,0.9f);	
	}
	
	public void ClosePressed(){
		
		// Static flag telling PowerupManager the info panel was dismissed.
		PowerupManager.powerupInfoClosed = true;
		
		Destroy(gameObject);
	}
}
