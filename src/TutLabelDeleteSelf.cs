/*
 * Destroys a tutorial label at start beyond level 1 or after the tutorial, else later on menu
 * press or, with removeOnDNF, DNF.
 */
using UnityEngine;

public class TutLabelDeleteSelf : MonoBehaviour {
	
	private bool delete;
	public bool removeOnDNF;
	
	private void Start () {
		if(LevelLoader.LevelName > 1 || PlayerPrefs.GetInt("TutorialFinished", 0) == 1)
			Destroy(gameObject);
	}
	
	private void Update () {
		if(SummaryController.menuButtonPressed || (SummaryController.DNF && removeOnDNF)) {
			if(!delete) {
				delete = true;
				Destroy(gameObject);
			}
		}
	}
}
