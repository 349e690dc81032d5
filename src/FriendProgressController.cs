/*
 * Loads a friend's 50x50 Facebook picture and fades its sprite in once the picture arrives.
 */
using UnityEngine;

public class FriendProgressController : MonoBehaviour {
	public UITexture profilePic;
	public UISprite sprite;
	float count;
	bool picLoaded;
	
	public void Init(string fbID)
	{
		count = 0;
		picLoaded = false;
		if (FB.IsLoggedIn) 
		{
			FB.API(Util.GetPictureURL(fbID, 50, 50), Facebook.HttpMethod.GET, this.FriendPictureCallback);
		}
	}

	void Update()
	{
		if(picLoaded && count < 1)
		{
			// This runs per frame, so full opacity takes 20 frames; on a request error picLoaded
			// stays false and nothing fades.
			count += 0.05f;
			sprite.alpha = count;
		}
	}
	
	public void FriendPictureCallback(FBResult result)
	{
		if(result.Error != null)
		{
			Debug.LogError(result.Error);
			return;
		}
		profilePic.mainTexture = result.Texture;
		picLoaded = true;
	}
}
