/*
 * Tints a UI sprite by the band the current LevelLoader level number falls in. Awake and Start run
 * the same mapping and both write sprite.color, so the level colour is applied again at Start even
 * if the sprite changed in between.
 */
using UnityEngine;

public class SetBackgroundColor : MonoBehaviour 
{
	public UISprite sprite;
	Color origColor;

	void Awake()
	{
		int level = LevelLoader.LevelName;

		// Numbers above 3000 are shifted down by 3000, so 3021 becomes 21 and takes the 21–40
		// colour; 3000 itself is not shifted and falls to the default.
		if (level > 3000)
			level -= 3000;

		// Bands of 20 cover up to 140, with 0 and negatives in the first band. 1000–2999 get dark
		// grey. Anything else, such as 141–999, gets the first band's colour.
		if (level <= 20)
			origColor = new Color (0f, 0.42352942f, 0.65882355f);
		else if (level >= 21 && level <= 40)
			origColor = new Color (0.1254902f, 0.5882353f, 0.33333334f);
		else if (level >= 41 && level <= 60)
			origColor = new Color (0.37254903f, 0.28235295f, 0.5764706f);
		else if (level >= 61 && level <= 80)
			origColor = new Color (0.83137256f, 0.7176471f, 0.16078432f);
		else if (level >= 81 && level <= 100)
			origColor = new Color (0.8784314f, 0.5254902f, 0.101960786f);
		else if (level >= 101 && level <= 120)
			origColor = new Color (0.8509804f, 0.27450982f, 0.21960784f);
		else if (level >= 121 && level <= 140)
			origColor = new Color (0.85490197f, 0.40784314f, 0.6156863f);
		else if (level >= 1000 && level < 3000)
			origColor = new Color (0.2f, 0.2f, 0.2f);
		else
			origColor = new Color (0f, 0.42352942f, 0.65882355f);

		sprite.color = origColor;
	}

	// Use this for initialization
	void Start () 
	{
		int level = LevelLoader.LevelName;

		if (level > 3000)
			level -= 3000;

		if (level <= 20)
			origColor = new Color (0f, 0.42352942f, 0.65882355f);
		else if (level >= 21 && level <= 40)
			origColor = new Color (0.1254902f, 0.5882353f, 0.33333334f);
		else if (level >= 41 && level <= 60)
			origColor = new Color (0.37254903f, 0.28235295f, 0.5764706f);
		else if (level >= 61 && level <= 80)
			origColor = new Color (0.83137256f, 0.7176471f, 0.16078432f);
		else if (level >= 81 && level <= 100)
			origColor = new Color (0.8784314f, 0.5254902f, 0.101960786f);
		else if (level >= 101 && level <= 120)
			origColor = new Color (0.8509804f, 0.27450982f, 0.21960784f);
		else if (level >= 121 && level <= 140)
			origColor = new Color (0.85490197f, 0.40784314f, 0.6156863f);
		else if (level >= 1000 && level < 3000)
			origColor = new Color (0.2f, 0.2f, 0.2f);
		else
			origColor = new Color (0f, 0.42352942f, 0.65882355f);

		sprite.color = origColor;
	}
}
