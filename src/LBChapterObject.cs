// The game's own class: one entry of the leaderboard picker's chapter list (LeaderboardSelectController
// spawns a light and a dark entry for the whole game, chapter 0, and for each chapter). It shows its
// name and, when tapped, hands its choice to the picker.
using UnityEngine;

public class LBChapterObject : MonoBehaviour {

	public int chapter;
	public bool isdark;
	public UILabel label;

	void Start ()
	{
		if (chapter > 0) {
			label.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Chapter").Replace("<CHAPTER_NUMBER>", chapter.ToString());
		} else {
			label.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Overall");
		}
		if (isdark) {
			label.text = label.text + "-X";
		}
	}

	public void OnClick ()
	{
		LeaderboardSelectController picker = FindObjectOfType(typeof(LeaderboardSelectController)) as LeaderboardSelectController;
		if (picker != null) {
			picker.ChapterSelected(chapter, isdark);
		}
	}
}
