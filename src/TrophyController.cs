/*
 * Draws one trophy tile: on each enable it finds its entry in the trophy JSON shared through
 * TrophyPanelController, turns a saved counter into percent progress, and picks a complete,
 * untouched or partial look. Partial progress is tweened into the fill sprite through
 * updateChargeAmount, and a click passes the id to the panel's TrophyClicked coroutine.
 */
using UnityEngine;

public class TrophyController : MonoBehaviour {

	public int trophyID;
	private int progress;
	public UISprite logoSprite;
	public UISprite progressSprite;
	public GameObject checkSprite;
	private TrophyPanelController controller;
	public GameObject lockedOutline;
	public GameObject lockedSprite;
	
	/// <summary>
	/// Runs on every enable, so the fill restarts at 0 and all state is rebuilt from the saved
	/// values.
	/// </summary>
	void OnEnable(){
		progressSprite.fillAmount = 0;
		if(controller == null)
			controller = FindObjectOfType(typeof(TrophyPanelController)) as TrophyPanelController;
		for(int j = 0; j < TrophyPanelController.trophyJSON["data"]["trophies"].Count; j++){
			if(TrophyPanelController.trophyJSON["data"]["trophies"][j]["id"].AsInt == trophyID){
				progressSprite.gameObject.SetActive(true);
				// Divides the saved counter under the entry's tracker key by trackAmount,
				// multiplies by 100 and rounds: 7 of 20 gives 35.
				progress = Mathf.RoundToInt((float)PlayerPrefs.GetInt(TrophyPanelController.trophyJSON["data"]["trophies"][j]["tracker"].Value,0)/(float)TrophyPanelController.trophyJSON["data"]["trophies"][j]["trackAmount"].AsInt*100);
				logoSprite.spriteName = TrophyPanelController.trophyJSON["data"]["trophies"][j]["imgfile"].Value;
				logoSprite.gameObject.SetActive(true);
				lockedSprite.SetActive(false);
				if(progress >= 100){
					checkSprite.SetActive(true);
					progressSprite.gameObject.SetActive(false);
					logoSprite.alpha = 1;
					logoSprite.transform.localScale = new Vector3(1.25f,1.25f,1);
					lockedOutline.SetActive(false);
				}else if(progress <= 0){
					logoSprite.alpha = 0.6f;
					progressSprite.gameObject.SetActive(false);
					logoSprite.transform.localScale = new Vector3(1.05f,1.05f,1);
					lockedOutline.SetActive(true);
				}else{
					progressSprite.gameObject.SetActive(true);
					lockedOutline.SetActive(false);
					logoSprite.alpha = 1;
					logoSprite.transform.localScale = new Vector3(1.05f,1.05f,1);
					// Fills from 0 to progress/100 in half a second, for example 0.35, and iTween
					// calls updateChargeAmount by name for each value.
					iTween.ValueTo( gameObject, iTween.Hash("from", 0, "to", progress*0.01f, "time", 0.5f, "onupdate", "updateChargeAmount", "easetype", iTween.EaseType.easeOutSine ) );
				}
				if(trophyID >= 41 && trophyID <= 46){
					logoSprite.color = new Color(0.8f,0.8f,0.8f);
				}else{
					logoSprite.color = Color.white;
				}
			}
		}
	}
	
	void updateChargeAmount(float newValue) {
		if(this.gameObject != null)
			progressSprite.fillAmount = newValue;
	}
	
	void OnClick(){
		StartCoroutine(controller.TrophyClicked(trophyID));
	}
}
