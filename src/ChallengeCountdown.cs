/*
 * Shows the challenge time left as hours:minutes:seconds, refreshed every second, and keeps the
 * label hidden until NetworkManager reports the date loaded.
 */
using UnityEngine;

public class ChallengeCountdown : MonoBehaviour {
	private UILabel label;

	void Start () {
		label = gameObject.GetComponent<UILabel>();
		UpdateText();
	}

	void Update () {
		if(NetworkManager.dateLoaded == true && label.alpha < 0.6f)
			label.alpha = 0.6f;
		else if(NetworkManager.dateLoaded == false && label.alpha > 0)
			label.alpha = 0;
	}

	void UpdateText()
	{
		if(NetworkManager.dateLoaded == true)
		{
			if(NetworkManager.ChallengeTimeLeft.Hours <= 0 && 
			   NetworkManager.ChallengeTimeLeft.Minutes <= 0 &&
			   NetworkManager.ChallengeTimeLeft.Seconds <= 0)
			{
				label.text = "00:00:00";
			}
			else
			{
				// Days fold into hours, so 1 day, 3 h, 5 min, 9 s shows as 27:05:09.
				label.text = (NetworkManager.ChallengeTimeLeft.Days*24 + NetworkManager.ChallengeTimeLeft.Hours) + ":" +
					NetworkManager.ChallengeTimeLeft.Minutes.ToString("00") + ":" + NetworkManager.ChallengeTimeLeft.Seconds.ToString("00");
			}
		}
		
		// Reschedules itself every second, whether or not the date has loaded.
		Invoke("UpdateText",1.0f);
	}
}
