/*
 * Skips the picker: it hides the select panel, then shows and initialises the leaderboard panel,
 * which is told to delete itself unless it shows the game-overall board.
 */
using UnityEngine;
using Holoville.HOTween;

public class LeaderboardPreloadController : MonoBehaviour {

    public LeaderboardController LBPanel;

    public LeaderboardSelectController selectPanel;

    public void Init(int option, bool chapterOverall, bool gameOverall, bool dark) {
        selectPanel.gameObject.SetActive(false);
        LBPanel.gameObject.SetActive(true);

        LBPanel.Init(option, chapterOverall, gameOverall, dark);

        if(!gameOverall)
            LBPanel.deleteSelf = true;
    }
}
