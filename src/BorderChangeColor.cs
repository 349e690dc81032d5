/*
 * Recolors a border sprite once, when the object starts, to match the current difficulty. Start
 * finds the UISprite on this object or a child and reads the static LevelLoader.difficulty string.
 * It then swaps the sprite name for the same shape in that difficulty's color set. The shape is
 * found by substring tests on the current name, so the sprite must already use one of the shared
 * forms (corner, end, nub, Round, Short or the plain border) when the scene loads.
 */
using UnityEngine;

public class BorderChangeColor : MonoBehaviour {
	/// <summary>
	/// Set in Start from this object or a child; if no UISprite is found, the first read of
	/// spriteName throws.
	/// </summary>
	UISprite sprite;

	void Start () {
		sprite = GetComponentInChildren<UISprite>();
		// Cases are exact, case-sensitive string matches; any other value, including null, goes to
		// the default branch.
		switch(LevelLoader.difficulty)
		{
		// Very Easy uses the Blue set, the same as the default.
		case "Very Easy":
			// Shape tests run in this order and the first match wins. Contains is case-sensitive,
			// so "Round" and "Short" need capitals while the other markers are lowercase. A name
			// with no marker becomes the plain color; for example, "borderPurpleShort" under Very
			// Easy becomes "borderBlueShort".
			if(sprite.spriteName.Contains("corner"))
				sprite.spriteName = "borderBluecorner";
			else if(sprite.spriteName.Contains("end"))
				sprite.spriteName = "borderBlueend";
			else if(sprite.spriteName.Contains("nub"))
				sprite.spriteName = "borderBluenub";
			else if(sprite.spriteName.Contains("Round"))
				sprite.spriteName = "borderBlueRound";
			else if(sprite.spriteName.Contains("Short"))
				sprite.spriteName = "borderBlueShort";
			else sprite.spriteName = "borderBlue";
			break;
		// Easy uses the Green set, so "borderBluecorner" becomes "borderGreencorner".
		case "Easy":
			if(sprite.spriteName.Contains("corner"))
				sprite.spriteName = "borderGreencorner";
			else if(sprite.spriteName.Contains("end"))
				sprite.spriteName = "borderGreenend";
			else if(sprite.spriteName.Contains("nub"))
				sprite.spriteName = "borderGreennub";
			else if(sprite.spriteName.Contains("Round"))
				sprite.spriteName = "borderGreenRound";
			else if(sprite.spriteName.Contains("Short"))
				sprite.spriteName = "borderGreenShort";
			else sprite.spriteName = "borderGreen";
			break;
		// Moderate uses the Purple set.
		case "Moderate":
			if(sprite.spriteName.Contains("corner"))
				sprite.spriteName = "borderPurplecorner";
			else if(sprite.spriteName.Contains("end"))
				sprite.spriteName = "borderPurpleend";
			else if(sprite.spriteName.Contains("nub"))
				sprite.spriteName = "borderPurplenub";
			else if(sprite.spriteName.Contains("Round"))
				sprite.spriteName = "borderPurpleRound";
			else if(sprite.spriteName.Contains("Short"))
				sprite.spriteName = "borderPurpleShort";
			else sprite.spriteName = "borderPurple";
			break;
		// Hard uses the Yellow set.
		case "Hard":
			if(sprite.spriteName.Contains("corner"))
				sprite.spriteName = "borderYellowcorner";
			else if(sprite.spriteName.Contains("end"))
				sprite.spriteName = "borderYellowend";
			else if(sprite.spriteName.Contains("nub"))
				sprite.spriteName = "borderYellownub";
			else if(sprite.spriteName.Contains("Round"))
				sprite.spriteName = "borderYellowRound";
			else if(sprite.spriteName.Contains("Short"))
				sprite.spriteName = "borderYellowShort";
			else sprite.spriteName = "borderYellow";
			break;
		// Very Hard uses the Orange set.
		case "Very Hard":
			if(sprite.spriteName.Contains("corner"))
				sprite.spriteName = "borderOrangecorner";
			else if(sprite.spriteName.Contains("end"))
				sprite.spriteName = "borderOrangeend";
			else if(sprite.spriteName.Contains("nub"))
				sprite.spriteName = "borderOrangenub";
			else if(sprite.spriteName.Contains("Round"))
				sprite.spriteName = "borderOrangeRound";
			else if(sprite.spriteName.Contains("Short"))
				sprite.spriteName = "borderOrangeShort";
			else sprite.spriteName = "borderOrange";
			break;
		// Super Hard uses the Red set.
		case "Super Hard":
			if(sprite.spriteName.Contains("corner"))
				sprite.spriteName = "borderRedcorner";
			else if(sprite.spriteName.Contains("end"))
				sprite.spriteName = "borderRedend";
			else if(sprite.spriteName.Contains("nub"))
				sprite.spriteName = "borderRednub";
			else if(sprite.spriteName.Contains("Round"))
				sprite.spriteName = "borderRedRound";
			else if(sprite.spriteName.Contains("Short"))
				sprite.spriteName = "borderRedShort";
			else sprite.spriteName = "borderRed";
			break;
		// Gems uses the Pink set.
		case "Gems":
			if(sprite.spriteName.Contains("corner"))
				sprite.spriteName = "borderPinkcorner";
			else if(sprite.spriteName.Contains("end"))
				sprite.spriteName = "borderPinkend";
			else if(sprite.spriteName.Contains("nub"))
				sprite.spriteName = "borderPinknub";
			else if(sprite.spriteName.Contains("Round"))
				sprite.spriteName = "borderPinkRound";
			else if(sprite.spriteName.Contains("Short"))
				sprite.spriteName = "borderPinkShort";
			else sprite.spriteName = "borderPink";
			break;
		default: //setup: blue
			if(sprite.spriteName.Contains("corner"))
				sprite.spriteName = "borderBluecorner";
			else if(sprite.spriteName.Contains("end"))
				sprite.spriteName = "borderBlueend";
			else if(sprite.spriteName.Contains("nub"))
				sprite.spriteName = "borderBluenub";
			else if(sprite.spriteName.Contains("Round"))
				sprite.spriteName = "borderBlueRound";
			else if(sprite.spriteName.Contains("Short"))
				sprite.spriteName = "borderBlueShort";
			else sprite.spriteName = "borderBlue";
			break;
		}
	}

}
