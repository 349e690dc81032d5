// The game's own class: the start pad's colour change. Like CharChange for the level's pieces, it
// greys the pad when the level is finished (SummaryController) and restores it when the level is
// played again.
using UnityEngine;

public class StartColorChange : MonoBehaviour {

	private UISprite sprite;
	private Color origColor;
	private bool greyed;

	void Start () {
		FindSprite();
	}

	private void FindSprite()
	{
		if (sprite == null) {
			sprite = GetComponentInChildren<UISprite>();
		}
	}

	public void Finished()
	{
		FindSprite();
		if (sprite == null || greyed) {
			return;
		}
		// Keep the pad's own colour so Unfinished can put it back.
		origColor = sprite.color;
		greyed = true;
		sprite.color = new Color(0.6f, 0.6f, 0.6f, 1f);
	}

	public void Unfinished()
	{
		if (sprite == null || !greyed) {
			return;
		}
		greyed = false;
		sprite.color = origColor;
	}
}
