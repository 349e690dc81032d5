// The game's own class: the in-game label controller. Its only member that the code uses is the
// count of levels completed in the current run, which the run's stats label (StatController) shows.
using UnityEngine;

public class GameLabelController : MonoBehaviour {

	public static int levelsCompletedThisRun = 0;
}
