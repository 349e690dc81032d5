// The game's own class: the "invite friends" row put last in a friends leaderboard (pause menu,
// summary, level detail, leaderboard and challenge panels) after the grid was laid out; its button is
// wired to the panel's NoFriendsPressed invite.
using UnityEngine;

public class LBInviteObject : MonoBehaviour {

	/// <summary>
	/// count is the grid's child count with this row already in it: the row takes the last cell of
	/// the grid's column.
	/// </summary>
	public void Init (int count)
	{
		UIGrid grid = transform.parent.GetComponent<UIGrid>();
		transform.localPosition = new Vector3(0, -grid.cellHeight * (count - 1), 0);
	}
}
