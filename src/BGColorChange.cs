/*
 * Tints the attached UISprite by level type: dark levels get an opaque dark grey, and other levels
 * get a colour chosen from LevelLoader.difficulty. Awake and Start apply the same choice, so a
 * difficulty or dark flag that changes between the two calls is still picked up.
 */
using UnityEngine;

public class BGColorChange : MonoBehaviour {
	
	private UISprite sprite;

	void Awake () {
		
		sprite = GetComponent<UISprite>();
		
		if(LevelLoader.isDarkLevel)
			sprite.color = new Color(0.2F,0.2F,0.2F);
		else {
			// Unrecognised difficulty strings fall through to the same opaque blue as "Very Easy";
			// every other named difficulty is drawn at 0.9 alpha.
			switch (LevelLoader.difficulty)
			{
				case "Very Easy":
					// The F suffix forces float division, turning 0–255 channel values into
					// Unity's 0–1 range (109/255F ≈ 0.43); without it, 109/255 would be integer 0.
					sprite.color = new Color(0F,109/255F,169/255F);
					break;
				case "Easy":
					sprite.color = new Color(32/255F,150/255F,85/255F,0.9F);
					break;
				case "Moderate":
					sprite.color = new Color(95/255F,72/255F,147/255F,0.9F);
					break;
				case "Hard":
					sprite.color = new Color(212/255F,183/255F,41/255F,0.9F);
					break;
				case "Very Hard":
					sprite.color = new Color(224/255F,134/255F,26/255F,0.9F);
					break;
				case "Super Hard":
					sprite.color = new Color(217/255F,70/255F,56/255F,0.9F);
					break;
				default:
					sprite.color = new Color(0F,109/255F,169/255F);
					break;
			}
		}
	}

	// Use this for initialization
	void Start () {
		// Guards against a sprite that Awake left unassigned.
		if(sprite == null)
			sprite = GetComponent<UISprite>();
		
		if(LevelLoader.isDarkLevel)
			sprite.color = new Color(0.2F,0.2F,0.2F);
		else {
			switch (LevelLoader.difficulty)
			{
				case "Very Easy":
					sprite.color = new Color(0F,109/255F,169/255F);
					break;
				case "Easy":
					sprite.color = new Color(32/255F,150/255F,85/255F,0.9F);
					break;
				case "Moderate":
					sprite.color = new Color(95/255F,72/255F,147/255F,0.9F);
					break;
				case "Hard":
					sprite.color = new Color(212/255F,183/255F,41/255F,0.9F);
					break;
				case "Very Hard":
					sprite.color = new Color(224/255F,134/255F,26/255F,0.9F);
					break;
				case "Super Hard":
					sprite.color = new Color(217/255F,70/255F,56/255F,0.9F);
					break;
				default:
					sprite.color = new Color(0F,109/255F,169/255F);
					break;
			}
		}
	}
}
