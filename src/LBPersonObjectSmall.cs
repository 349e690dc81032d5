/*
 * Fills one compact leaderboard row from a player's rank, name, Facebook id and time, with no
 * replay support. Init sets the tint, the rank or arrow, the name, the time and the VIP marker,
 * and requests the profile picture through the Facebook Graph API. FriendPictureCallback applies
 * the picture when it arrives, or logs the error. SetRank can later renumber the row.
 */
using UnityEngine;
using Facebook;

public class LBPersonObjectSmall : MonoBehaviour{
	
	public UILabel playerName;
	public UILabel rankLabel;
	public UILabel timeLabel;
	public UISprite bgColor;
	public UITexture profilePic;
	public GameObject vipSprite;
	
	public void Init(long rank, string name, string FBID, float time, bool showPictures, bool VIP)
	{
		if(rank % 2 == 0)
		{
			bgColor.color = new Color(0f,0f,0f,0.1f);
		}
		else
		{
			bgColor.color = new Color(1f,1f,1f,0.1f);
		}
		
		if(FBID == FB.UserId)
		{
			playerName.color = Color.yellow;
			rankLabel.text = "-->";
		}
		
		if(VIP)
		{
			vipSprite.SetActive(true);
		}
		else
		{
			vipSprite.SetActive(false);  
		}
		
		
		// Other players' rows show the rank with separators, or stay blank when the rank is 0 or
		// less, while the local player's row keeps the arrow.
		if(FBID != FB.UserId)
		{
			if(rank > 0)
			{
				rankLabel.text = string.Empty + rank.ToString("n0");
			}
			else
			{
				rankLabel.text = string.Empty;
			}
		}
		
		playerName.text = string.Empty + name;
		timeLabel.text = string.Empty + time.ToString("00.00");
		
		
		if(showPictures)
		{
			profilePic.gameObject.SetActive(true);
			playerName.transform.localPosition = new Vector3(-117f, playerName.transform.localPosition.y, playerName.transform.localPosition.z);
			
            // The request is asynchronous, so the texture can arrive after the row is already
            // shown.
            FB.API(Util.GetPictureURL(FBID, 40, 40), HttpMethod.GET, FriendPictureCallback); 
		}
		else
		{
			profilePic.gameObject.SetActive(false);
		}
	}
	
	
	
	
	public void SetRank(int rank)
	{
		if(rank % 2 == 0)
		{
			bgColor.color = new Color(1f,1f,1f,0.1f);
		}
		else
		{
			bgColor.color = new Color(0f,0f,0f,0.1f);
		}
		
		rankLabel.text = string.Empty + rank.ToString("n0");
		
	}
	
	
	public void FriendPictureCallback(FBResult result)
	{
		if (result.Error != null)
		{
			Debug.LogError(result.Error);
			return;
		}
		profilePic.mainTexture = result.Texture;
	}

	
	
}
