/*
 * Drives one trail button in a selection panel. Init reads unlock and selection state from
 * PlayerPrefs to set the button's look and sprite. Clicked either saves an unlocked trail as the
 * selection or passes a locked one to the TrailPanelController four parents up.
 */
using UnityEngine;

public class TrailObject : MonoBehaviour {

	public int ID;
	public bool unlocked;
	public GameObject locked;
	public UISprite texture;
	public UISprite outline;
	// Use this for initialization
	void Start () {
		Init();
	}

	public void Init(){
		if(PlayerPrefs.GetInt("Trail" + ID + "Unlocked", 0) == 1){
			unlocked = true;
			// Moving the panel's check mark onto this button shows it as the saved trail; with
			// nothing saved, trail 0 is selected.
			if(ID == PlayerPrefs.GetInt("TrailSaved", 0)){
				transform.parent.parent.parent.parent.GetComponent<TrailPanelController>().checkMark.transform.position = this.transform.position;
				transform.parent.parent.parent.parent.GetComponent<TrailPanelController>().checkMark.transform.parent = this.transform;
			}
			outline.spriteName = "whitecircleoutline";
			locked.SetActive(false);
			texture.transform.localScale = Vector3.one;
        }else if(ID <= 0){
			// IDs of zero or below count as unlocked without any saved flag.
			unlocked = true;
			if(ID == PlayerPrefs.GetInt("TrailSaved", 0)){
                transform.parent.parent.parent.parent.GetComponent<TrailPanelController>().checkMark.transform.position = this.transform.position;
                transform.parent.parent.parent.parent.GetComponent<TrailPanelController>().checkMark.transform.parent = this.transform;
            }
			locked.SetActive(false);
			outline.spriteName = "whitecircleoutline";
			texture.transform.localScale = Vector3.one;
        }else{
			locked.SetActive(true);
			outline.spriteName = "whitecircleoutlinedash";
			unlocked = false;
			// Locked buttons get a dashed outline and a sprite shrunk to 90%.
			texture.transform.localScale = new Vector3(0.9f, 0.9f, 1.0f);
        }

		// If several entries share this ID, the last filename wins; with none, the sprite stays
		// unchanged.
		for(int i = 0; i < TrailPanelController.trailJSON["data"]["trails"].Count; i++){
			if(TrailPanelController.trailJSON["data"]["trails"][i]["id"].AsInt == ID){
				texture.spriteName = TrailPanelController.trailJSON["data"]["trails"][i]["filename"].Value;
			}
		}
	}

	public void Clicked(){
		if(unlocked){
			if(GoogleAnalytics.instance != null){
				GoogleAnalytics.LogEvent("TrailSelected", "Trails", "TrailID: " + ID);
			}
			transform.parent.parent.parent.parent.GetComponent<TrailPanelController>().checkMark.transform.position = this.transform.position;
			transform.parent.parent.parent.parent.GetComponent<TrailPanelController>().checkMark.transform.parent = this.transform;

			PlayerPrefs.SetInt("TrailSaved", ID);
			// TrailSaved is written before the controller is notified.
			transform.parent.parent.parent.parent.GetComponent<TrailPanelController>().TrailUpdated();
		} else {
			// Locked trails are handed to the controller by ID.
			transform.parent.parent.parent.parent.GetComponent<TrailPanelController>().TrailClicked(ID);
		}
	}
}
