/*
 * Shows a short timer-bonus label: PlayAnimation resets it to y −100 at alpha 0.27 and slides it
 * to −150 over 0.5 s, while Update fades it by 0.03 per frame.
 */
using UnityEngine;
using System.Collections;


public class TimerAdditionController : MonoBehaviour {

	public UILabel label;

	void Update () {
	
		if(label.alpha > 0 && gameObject.activeInHierarchy)
			label.alpha -= 0.03f;
	}

	public IEnumerator PlayAnimation()
	{
		transform.localPosition = new Vector3(0, -100, 0);
		label.alpha = 0.27f;		
		
		iTween.MoveTo(gameObject,iTween.Hash("position", new Vector3(0, -150, 0), "islocal", true, "easetype", iTween.EaseType.easeOutExpo, "time", 0.5f));
		yield return new WaitForSeconds(0.5f);
		label.alpha = 0;
	}
}
