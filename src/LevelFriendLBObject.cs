/*
 * Fills one friend row of a leaderboard: it shows the name and time, highlights the local player
 * in yellow, and, when Facebook is logged in, fetches a 50x50 picture asynchronously.
 */
using UnityEngine;

public class LevelFriendLBObject : MonoBehaviour {
	
	public UISprite bgSprite;
    public UILabel nameLabel;
    public UILabel timeLabel;
    public UITexture profilePic;

    public void Init(long rank, string name, string FBID, float time) {
        nameLabel.text = "" + name;
        // The format pads to two digits on each side, so 5.5 shows as "05.50".
        timeLabel.text = "" + time.ToString("00.00");

        // && binds tighter than ||, so the row highlights on a Facebook first-name match while
        // logged in, or on a stored Username match regardless of login.
        if (FB.IsLoggedIn && name == MenuController.profile["first_name"].ToString() || name == PlayerPrefs.GetString("Username"))
            nameLabel.color = Color.yellow;

        if (FB.IsLoggedIn) {
            FB.API(Util.GetPictureURL(FBID, 50, 50), Facebook.HttpMethod.GET, FriendPictureCallback);
        }
    }

    public void SetRank(int rank) {
    }

    public void FriendPictureCallback(FBResult result) {
        if (result.Error != null) {
            Debug.LogError(result.Error);
            return;
        }

        profilePic.mainTexture = result.Texture;
    }
}
