/*
 * Once the death flag is set, writes this run's completed-level count to the label, only once.
 */
using UnityEngine;

public class StatController : MonoBehaviour {

	public UILabel levelsCompleted;

	bool updated;
	void Update () {

		if(DeathCollide.deathFinal && !updated){

			updated = true;

			levelsCompleted.text = string.Empty + GameLabelController.levelsCompletedThisRun;
		}
	
	}
}
