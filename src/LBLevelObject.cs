// The game's own class: one entry of the leaderboard picker's level list (LeaderboardSelectController
// spawns the chapter's overall entry and its 20 levels, dark ids +1000). It shows its name and, when
// tapped, hands its choice to the picker.
using UnityEngine;

public class LBLevelObject : MonoBehaviour {

	public int level;
	public bool shouldBeOverall;
	public bool isdark;
	public UILabel label;

	void Start ()
	{
		if (shouldBeOverall) {
			label.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Overall");
		} else {
			// Dark ids carry the 1000 offset; the name shows the number without it.
			int shown = isdark ? level - 1000 : level;
			label.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Level").Replace("<LEVEL_NUMBER>", shown.ToString());
		}
		if (isdark) {
			label.text = label.text + "-X";
		}
	}

	public void OnClick ()
	{
		LeaderboardSelectController picker = FindObjectOfType(typeof(LeaderboardSelectController)) as LeaderboardSelectController;
		if (picker != null) {
			picker.LevelSelected(level, shouldBeOverall, isdark);
		}
	}
}
