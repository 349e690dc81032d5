/*
 * Shows a short praise word that floats up, grows, and returns itself to the pool one second after
 * Init. Init picks the text and sets the label colours for bronze, silver and gold; any other
 * medal name leaves the colours as they were. Update moves and scales the word each frame and
 * hides it when a medal-bar skip happens.
 */
using UnityEngine;
using PathologicalGames;

public class WinWordsController : MonoBehaviour 
{
	public UILabel label;
	float pos;
	bool gold;
	float scale = 1;

	public void Init (string medal)
	{
		// Localization...
		label.text = GetText ();

		//------ DEFAULT -----
		gold = false;
		// Growth starts from the object's scale as read here, not from 1.
		scale = this.transform.localScale.x;

		switch (medal)
		{
			// Colors for the bronze medal
			case "bronze":

				label.color = new Color (0.70980394f, 0.52941179f, 0.22745098f);
				label.effectColor = new Color (0.38823530f, 0.29019610f, 0.08627451f);

				break;
			
			// Colors for the silver medal
			case "silver":
				
				label.color = new Color (0.77254903f, 0.77254903f, 0.77254903f);
				label.effectColor = new Color (0.45882353f, 0.45882353f, 0.45882353f);
				
				break;
			
			// Colors for the gold medal
			case "gold":
				gold = true;

				label.color = new Color (0.91764706f, 0.78823531f, 0.3254902f);
				label.effectColor = new Color (0.50588238f, 0.43921569f, 0.16470589f);
				
				break;
		}

		// Each label gets a small random tilt of a few degrees either way.
		label.transform.localRotation = Quaternion.Euler (0, 0, NGUITools.RandomRange (-3, 3));

		pos = this.gameObject.transform.localPosition.y;
		Invoke ("RemoveSelf", 1);
	}

	void Update()
	{
		if (MedalBarController.skipHappened)
		{
			gameObject.SetActive (false);
		}

		if (!this.gameObject.activeInHierarchy)
			return;

		// Steps are per frame, not per second: at 60 frames per second the word rises 30 units and
		// its scale grows by 0.6 over its one second.
		pos += 0.5f;
		scale += 0.01f;
		gameObject.transform.localScale = new Vector3 (scale, scale, scale);
		this.gameObject.transform.localPosition = new Vector3 (this.transform.localPosition.x, pos, this.transform.localPosition.z);
	}

	void RemoveSelf()
	{
		PoolManager.Pools ["Pool"].Despawn (this.transform);
	}

	string GetText()
	{
		int number = 0;

		// The gold range ends one higher, so the top case reachable below can only be drawn for
		// gold.
		if (gold)
			number = NGUITools.RandomRange (0, 12);
		else
			number = NGUITools.RandomRange (0, 11);

		switch (number)
		{
			case 0:
				return LocalizationController.Instance().LocalizedString("LOC_KEY_Words_Good1");
			
			case 1:
				return ":)";
		
			case 2:
				return LocalizationController.Instance().LocalizedString("LOC_KEY_Words_Good2");

			case 3:
				return LocalizationController.Instance().LocalizedString("LOC_KEY_Words_Good3");

			case 4:
				return LocalizationController.Instance().LocalizedString("LOC_KEY_Words_Good4");

			case 5:
				return LocalizationController.Instance().LocalizedString("LOC_KEY_Words_Good5");

			case 6:
				return LocalizationController.Instance().LocalizedString("LOC_KEY_Words_Good6");

			case 7:
				return LocalizationController.Instance().LocalizedString("LOC_KEY_Words_Good7");

			case 8:
				return LocalizationController.Instance().LocalizedString("LOC_KEY_Words_Good8");

			case 9:
				return LocalizationController.Instance().LocalizedString("LOC_KEY_Words_Good9");

			case 10:
				return LocalizationController.Instance().LocalizedString("LOC_KEY_Words_Good12");

			case 11:
				return LocalizationController.Instance().LocalizedString("LOC_KEY_Words_Good11");

			case 12:
				return LocalizationController.Instance().LocalizedString("LOC_KEY_Words_Good10");
		}
		// Fallback for any number that matches none of the cases.
		return LocalizationController.Instance().LocalizedString("LOC_KEY_Words_Good1");
	}
}
