using UnityEngine;

public class NotificationInitializer : MonoBehaviour
{

	public UILabel label;
	public UISprite sprite;
	public GameObject coll;
	
	public AudioSource cheerSound;
	public AudioSource yaySound;
	
	private float waitTime = 4f;  //how long the notification stays before it hides


	//title is the text label name of the notification, sprite name is they image of the notification, darkened or not

	public void Init(string title, string spriteName, bool dark)
	{
		// A trophy is recognised by comparing the title with the localized text, so changing that
		// localization entry changes which notices cheer.
		if(title==LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_TrophyUnlocked"))
		{
			// The sound plays only while the "Sound" pref is 0, which is also the value when it
			// was never set.
			if (cheerSound!=null&&PlayerPrefs.GetInt("Sound",0)==0)
			{
				cheerSound.volume=0.4f;
				cheerSound.Play();
			}
			if (yaySound!=null&&PlayerPrefs.GetInt("Sound",0)==0)
			{
				yaySound.volume=0.5f;
				yaySound.Play();
			}
		}
		coll.SetActive(false); //make sure that the collider is deactivated

		// Reset on every call so a reused panel does not keep the 1 or 6 seconds from a previous
		// Init.
		waitTime = 4f;


        



		label.text = "" + title; //set the text equal to given parameter
		sprite.spriteName = spriteName; //set sprites name equal to given parameter
		//if it's not an original trophy size it to 140 percent
        if (spriteName != "sync" && spriteName != "life" && spriteName != "maxlife" && spriteName != "noads" && spriteName != "shieldpu" && spriteName != "slowpu" && spriteName != "trail" && spriteName != "unlock" && spriteName != "vip")
       {
           // Scale is only ever set here and for "notice", so any other sprite keeps the prefab's
           // own scale.
           sprite.transform.localScale = new Vector3(1.4f,1.4f,1.4f);
        }
		//to make the sprite darker
		if(dark)
			sprite.color = new Color(0.6f,0.6f,0.6f);
		else
			sprite.color = Color.white;

		//if its a sync panel activate the collider
		if (spriteName=="sync")
        {
 			coll.SetActive(true);
        }

		//if the type is slowpu give it less wait time in the menu
		if(spriteName=="slowpu" && Application.loadedLevelName=="Menu")
			waitTime = 1f;
		else if(spriteName=="notice")
		{
			waitTime = 6f;
			// Set after the 1.4 scaling above, so "notice" ends up at 0.3 by 1 by 1, not 1.4.
			sprite.transform.localScale = new Vector3(0.3f,1f,1f);
		}
		
		//pick the height of the panel depending on whether ads are shown
		float y = 0f;
		// The lower height of 80 applies whenever any one of the three conditions says no ad is
		// shown; otherwise 150 leaves room for an ad.
		if(PlayerPrefs.GetInt("RemoveAds",0)==1||PlayerPrefs.GetInt("TutorialFinished",0)==0||!NetworkManager.ShowAds)
		{
			y = 80f;
		}
		else
			y = 150f;
		//animate the panel and move
		TweenAlpha.Begin(this.gameObject, 0.35f,1f);
		// In the Menu the target y is fixed at -80 and the ad-dependent y is not used.
		if(Application.loadedLevelName=="Menu")
			iTween.MoveTo(gameObject, iTween.Hash("islocal", true,"position", new Vector3(185,-80f,-1f),"time", 0.5f,"easetype", iTween.EaseType.easeOutElastic));
		else
			iTween.MoveTo(gameObject, iTween.Hash("islocal", true, "position", new Vector3(185,y,-1f),"time", 0.5f,"easetype", iTween.EaseType.easeOutExpo));
		//hide the panel after waiting for a time
		Invoke("Hide",waitTime);
	}

	void Hide()
	{
       //animate disappearing
		TweenAlpha.Begin(this.gameObject, 0.2f,1f);
		if(Application.loadedLevelName=="Menu")
			iTween.MoveTo(gameObject, iTween.Hash("islocal", true,"position", new Vector3(0,100f,-1f),"time", 0.5f,"easetype", iTween.EaseType.easeInExpo));
		else 
			iTween.MoveTo(gameObject, iTween.Hash("islocal", true,"position", new Vector3(0,-100f,-1f),"time", 0.5f,"easetype", iTween.EaseType.easeInExpo));
		// Matches the 0.5 second move, so the object is destroyed as the slide-out ends.
		Invoke("Delete",0.5f);
	}

	void Delete()
	{
		Destroy(this.gameObject);
	}
	
}
