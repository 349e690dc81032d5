/*
 * For each false flag, Init hides that full piece and shows its small version; a true flag changes
 * nothing.
 */
using UnityEngine;

public class BorderRoundController : MonoBehaviour {
	public GameObject top;
	public GameObject bot;
	public GameObject topSmall;
	public GameObject botSmall;

	public void Init(bool topper, bool bottom)
	{
		if(!topper)
		{
			top.SetActive(false);
			topSmall.SetActive(true);
		}
		if(!bottom)
		{
			bot.SetActive(false);
			botSmall.SetActive(true);
		}
	}
}
