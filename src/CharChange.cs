/*
 * Tints the child UISprite by LevelLoader.difficulty. Finished greys it and stops its animation,
 * and Unfinished restores both. Finished stores the animation speed in origFrames and Unfinished
 * writes it back, so Unfinished relies on an earlier Finished call; without one it sets the speed
 * to 0, the field's default. Objects whose name contains Laser are left untouched by both calls.
 */
using UnityEngine;

public class CharChange : MonoBehaviour {

	private UISprite sprite;
	private int origFrames;
	private Color origColor;
	public UISpriteAnimation anim;
	// Use this for initialization
	void Start () {
		sprite = GetComponentInChildren<UISprite>();
		
		switch (LevelLoader.difficulty)
		{
		case "Very Easy":
			origColor = new Color(0f,108f/255f,168f/255f, 1f);
			break;
		case "Easy":
			origColor = new Color(32f/255f,150f/255f,85f/255f, 1f);
			break;
		case "Moderate":
			origColor = new Color(95f/255f,72f/255f,147f/255f, 1f);
			break;
		case "Hard":
			origColor = new Color(212f/255f,183f/255f,41f/255f, 1f);
			break;
		case "Very Hard":
			origColor = new Color(224f/255f,134f/255f,26f/255f, 1f);
			break;
		case "Super Hard":
			origColor = new Color(217f/255f,70f/255f,56f/255f, 1f);
			break;
		case "Gems":
			origColor = new Color(218f/255f,104f/255f,157f/255f, 1f);
			break;
		default:
			origColor = new Color(0f,109f/255f,169f/255f, 1f);
			break;
		}
		sprite.color = origColor;
	}

	public void Finished()
	{
		if (transform.name.Contains("Laser")) {
			return;
		}
		// The speed is saved before it is zeroed. A second Finished before Unfinished would
		// therefore record 0.
		if (anim != null) {
			origFrames = anim.framesPerSecond;
		}

			sprite.color = new Color(0.6f,0.6f,0.6f, 1f);
		if (anim != null) {
			anim.framesPerSecond = 0;
		}
	}

	public void Unfinished()
	{
		if (transform.name.Contains("Laser")) {
			return;
		}

		// Rebuilds the tint from the same difficulty table as Start instead of reusing the stored
		// color.
		switch (LevelLoader.difficulty)
		{
		case "Very Easy":
			origColor = new Color(0f,108f/255f,168f/255f, 1f);
			break;
		case "Easy":
			origColor = new Color(32f/255f,150f/255f,85f/255f, 1f);
			break;
		case "Moderate":
			origColor = new Color(95f/255f,72f/255f,147f/255f, 1f);
			break;
		case "Hard":
			origColor = new Color(212f/255f,183f/255f,41f/255f, 1f);
			break;
		case "Very Hard":
			origColor = new Color(224f/255f,134f/255f,26f/255f, 1f);
			break;
		case "Super Hard":
			origColor = new Color(217f/255f,70f/255f,56f/255f, 1f);
			break;
		case "Gems":
			origColor = new Color(218f/255f,104f/255f,157f/255f, 1f);
			break;
		default:
			origColor = new Color(0f,109f/255f,169f/255f, 1f);
			break;
		}
		sprite.color = origColor;
		
		if (anim != null) {
			anim.framesPerSecond = origFrames;
		}
	}
}
