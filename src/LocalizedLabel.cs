/*
 * Replaces the attached UILabel's text with its translation at Start, using either the label's own
 * authored text or StringKey as the lookup key. DelayedLocalize does the same after a 0.2-second
 * wait when it is run as a coroutine.
 */
using UnityEngine;
using System.Collections;

public class LocalizedLabel : MonoBehaviour {
	
	public string StringKey;
	
	public bool enteredTextIsKey=false;

	
	// Use this for initialization
	void Start () {
		
		if(enteredTextIsKey)
		{
			this.GetComponent<UILabel>().text=GetLocalizedString(this.GetComponent<UILabel>().text);
		}
		else
		{
			this.GetComponent<UILabel>().text=GetLocalizedString(StringKey);
		}
	}
	
	public string GetLocalizedString(string StringKey)
	{
		return LocalizationController.Instance().LocalizedString((StringKey));
	}
	
	IEnumerator DelayedLocalize() 
	{
		yield return new WaitForSeconds(0.2f);
		
		if(enteredTextIsKey)
		{
			this.GetComponent<UILabel>().text=GetLocalizedString(this.GetComponent<UILabel>().text);
		}
		else
		{
			this.GetComponent<UILabel>().text=GetLocalizedString(StringKey);
		}
	}
}
