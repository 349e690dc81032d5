// The game's own class: the "invite friends" row put last in a friends leaderboard (pause menu,
// summary, level detail, leaderboard and challenge panels). Tapping it sends the same Facebook
// invite as those panels' no-friends button.
using UnityEngine;

public class LBInviteObject : MonoBehaviour {

	/// <summary>
	/// count is the grid's child count with this row already in it. The rows are named by their
	/// score, so the "ZZZ" name sorts this row after them.
	/// </summary>
	public void Init (int count)
	{
		transform.name = "ZZZ" + count;
	}

	public void OnClick ()
	{
		if (FB.IsLoggedIn) {
			FB.AppRequest("Come play Fast Finger™ and try to beat my times!", null, null, null, null, "invite", "Fast Finger™", AppRequestCallback);
		}
	}

	void AppRequestCallback (FBResult result)
	{
		if (result.Error != null) {
			Debug.Log("Invite Error: " + result.Text);
		} else if (!result.Text.Contains("cancelled")) {
			PlayerPrefs.SetInt("InvitedFriend", 1);
		}
	}
}
