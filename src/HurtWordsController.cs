/*
 * Shows a short floating label: on spawn it picks a random text, tints the outline by
 * LevelLoader.difficulty and tilts it slightly. Each frame after that it drifts upward and grows,
 * and after 0.75 s it returns itself to the pool.
 */
using UnityEngine;
using PathologicalGames;

public class HurtWordsController : MonoBehaviour {
	
	public UILabel label;
	private float pos;
	/// <summary>
	/// Starting scale, grown by 0.008 each frame in Update.
	/// </summary>
	private float scale = 0.3f;
	
	// Use this for initialization
	void Start () {
		label.text = GetText();

		switch (LevelLoader.difficulty)
		{
			case "Very Easy":				
				label.effectColor = new Color(0f, 108f / 255, 168f / 255);
				break;
			case "Easy":
				label.effectColor = new Color(32f / 255, 150f / 255, 85f / 255);
				break;
			case "Moderate":
				label.effectColor = new Color(95f / 255, 72f / 255, 147f / 255);
				break;
			case "Hard":
				label.effectColor = new Color(212f / 255, 183f / 255, 41f / 255);
				break;
			case "Very Hard":
				label.effectColor = new Color(224f / 255, 134f / 255, 26f / 255);
				break;
			case "Super Hard":
				label.effectColor = new Color(217f / 255, 70f / 255, 56f / 255);
				break;
			case "Gems":
				label.effectColor = new Color(218f / 255, 104f / 255, 157f / 255);
				break;
			// An unknown difficulty falls back to the Very Easy colour.
			default:
				label.effectColor = new Color(0f, 108f / 255, 168f / 255);
				break;
		}
		
		// Random tilt between -5 and 10 degrees.
		label.transform.localRotation = Quaternion.Euler(0, 0, NGUITools.RandomRange(-5, 10));
		pos = gameObject.transform.localPosition.y;
		Invoke("RemoveSelf", 0.75f);
	}
	
	// Update is called once per frame
	void Update () {
		// Movement is per frame, not per second: at 60 fps the 0.75 s lifetime is about 45 frames,
		// rising about 27 units and growing from 0.3 to about 0.66.
		pos += 0.6f;
		scale += 0.008f;
		label.transform.localScale = new Vector3(scale, scale, scale);
		gameObject.transform.localPosition = new Vector3(transform.localPosition.x, pos, transform.localPosition.z);
	}

	void RemoveSelf() {
		PoolManager.Pools["Pool"].Despawn(transform);
	}
	
	string GetText() {
		// Case 0 and the default both give ":(", and cases 1 to 9 each give a localized word.
		int randomWord = NGUITools.RandomRange(0, 9);
		switch (randomWord) {
			case 0:
				return ":(";
			case 1:
				return LocalizationController.Instance().LocalizedString("LOC_KEY_Words_Bad1");
			case 2:
				return LocalizationController.Instance().LocalizedString("LOC_KEY_Words_Bad2");
			case 3:
				return LocalizationController.Instance().LocalizedString("LOC_KEY_Words_Bad3");
			case 4:
				return LocalizationController.Instance().LocalizedString("LOC_KEY_Words_Bad4");
			case 5:
				return LocalizationController.Instance().LocalizedString("LOC_KEY_Words_Bad5");
			case 6:
				return LocalizationController.Instance().LocalizedString("LOC_KEY_Words_Bad6");
			case 7:
				return LocalizationController.Instance().LocalizedString("LOC_KEY_Words_Bad7");
			case 8:
				return LocalizationController.Instance().LocalizedString("LOC_KEY_Words_Bad8");
			case 9:
				return LocalizationController.Instance().LocalizedString("LOC_KEY_Words_Bad9");
			default:
				return ":(";
		}
	}
}
