/*
 * Fills the trophy detail view and runs its share menu. Init copies the title, icon, tint,
 * description, reward flag and percent progress from the shared trophy JSON entry whose id
 * matches. A finished trophy shows the share button instead of a progress line. SharePressed
 * slides the share panel open or shut by tweening its clip offset through updateChargeAmount. The
 * Facebook and Twitter handlers post a text built from the title label, so they depend on Init
 * having run first.
 */
using UnityEngine;

public class TrophyDetailController : MonoBehaviour {

	public int trophyID;
	public int progress;
	public UISprite logoSprite;
	public UILabel titleLabel;
	public UILabel descLabel;
	public UILabel progressLabel;
	public GameObject rewardObject;
	public GameObject shareButton;
	public UIPanel openShare;
	public GameObject fbIcon;
	public GameObject twIcon;
	/// <summary>
	/// open tracks whether the share panel is shown. opening is true while its slide tween runs and
	/// blocks further presses until Fix or Hide clears it.
	/// </summary>
	private bool open;
	private bool opening;
	public UISprite fbButton;

	public void Init(int id){
		trophyID = id;
		for(int j = 0; j < TrophyPanelController.trophyJSON["data"]["trophies"].Count; j++){
			if(TrophyPanelController.trophyJSON["data"]["trophies"][j]["id"].AsInt == trophyID){
				// Uses the same percent rule as the tile: saved tracker count over trackAmount,
				// times 100, rounded. For example, 20 of 20 gives 100 and unlocks sharing.
				progress = Mathf.RoundToInt((float)PlayerPrefs.GetInt(TrophyPanelController.trophyJSON["data"]["trophies"][j]["tracker"].Value,0)/(float)TrophyPanelController.trophyJSON["data"]["trophies"][j]["trackAmount"].AsInt*100);
				titleLabel.text = LocalizationController.Instance().LocalizedString(TrophyPanelController.trophyJSON["data"]["trophies"][j]["name"].Value);
				logoSprite.spriteName = TrophyPanelController.trophyJSON["data"]["trophies"][j]["imgfile"].Value;
				// Ids 41 to 46 are tinted a darker grey than on the tile.
				if(trophyID >= 41 && trophyID <= 46){
					logoSprite.color = new Color(0.6f,0.6f,0.6f);
				}else{
					logoSprite.color = Color.white;
				}
				TrophyDesc(j);
				if(TrophyPanelController.trophyJSON["data"]["trophies"][j]["reward"].AsInt > 0){
					rewardObject.SetActive( true );
				}else{
					rewardObject.SetActive( false );
				}
				if(progress < 100){
					shareButton.SetActive(false);
					// The progress label gets the localized prefix, a colour tag and the percent,
					// for example 35%.
					progressLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Trophy_Progress")+": [999999]"+progress+"%";
				}else{
					shareButton.SetActive(true);
					// The button sits at y 80 when the tutorial is unfinished, ads were removed,
					// or ads are off, and at y 150 otherwise.
					if(PlayerPrefs.GetInt("TutorialFinished",0) == 0 || PlayerPrefs.GetInt("RemoveAds",0) == 1 || !NetworkManager.ShowAds){
						shareButton.transform.localPosition = new Vector3(-110,80,0);
					}else{
						shareButton.transform.localPosition = new Vector3(-110,150,0);
					}
					progressLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Trophy_Unlocked");
				}
			}
		}
	}
	
	public void FBSharePressed(){
		// Does nothing unless a Facebook session exists; SharePressed greys the Facebook button in
		// that case.
		if(FB.IsLoggedIn){
            // A saved Sound value of 0 means the click is played, using the AudioSource held by
            // the parent panel's controller.
            if (PlayerPrefs.GetInt("Sound", 0) == 0)
            {
				transform.parent.GetComponent<TrophyPanelController>().controller.buttonClick.pitch = 1.5f;
				transform.parent.GetComponent<TrophyPanelController>().controller.buttonClick.Play();
            }
			if(GoogleAnalytics.instance != null)
			{
				GoogleAnalytics.LogSocial("Facebook","TrophyShare","Menu");
				
				GoogleAnalytics.LogEvent("TrophyShare","Facebook",titleLabel.text);
			}
			FlurryAgent.Instance.logEvent("Facebook | TrophyShare");
			// The shared text embeds the localized title set by Init.
			string share = "I unlocked the "+titleLabel.text+" trophy in Fast Finger™! Can you top that? #FastFinger";
			FB.Feed (
				string.Empty,
            "http://apps.facebook.com/" + FB.AppId,
				share,
				"Fast Finger™",
				"Fast Finger™",
				string.Empty,
				string.Empty,
				string.Empty,
				string.Empty,
				string.Empty,
				null,
				ShareCallback
			);
		}
	}
	void ShareCallback(FBResult result){
		// The ScoreShared event fires only when the feed result has no error and its text does not
		// contain cancel.
		if(result.Error == null && !result.Text.Contains("cancel")){
			Kochava.FireEvent("ScoreShared","Facebook");
		}
	}
	
	public void TwitterSharePressed(){
        if (PlayerPrefs.GetInt("Sound", 0) == 0)
        {
			transform.parent.GetComponent<TrophyPanelController>().controller.buttonClick.pitch = 1.5f;
			transform.parent.GetComponent<TrophyPanelController>().controller.buttonClick.Play();
        }
		if(GoogleAnalytics.instance != null)
		{
			GoogleAnalytics.LogSocial("Twitter","TrophyShare","Menu");
			GoogleAnalytics.LogEvent("TrophyShare","Twitter",titleLabel.text);
		}
		FlurryAgent.Instance.logEvent("Twitter | TrophyShare");
		string playStoreLink = string.Empty;
		// The store link is chosen by a substring test on the device model.
		if(SystemInfo.deviceModel.Contains("Amazon"))
		{
			playStoreLink = "http://store.example/fastfinger-amazon";
		}else
		{
			playStoreLink = "http://store.example/fastfinger-googleplay";
		}
		string share = "I unlocked the "+titleLabel.text+" trophy in Fast Finger™! Can you top that? "+playStoreLink+" #FastFinger";
		// The text and language are URL-escaped before the tweet intent URL is opened externally.
		Application.OpenURL("http://twitter.com/intent/tweet?text="+WWW.EscapeURL(share)+"&lang="+WWW.EscapeURL("en"));
	}

	public void SharePressed(){
		// Presses during the 0.30 s slide are ignored; Fix or Hide clears opening when it ends.
		if(!opening){
			opening = true;
			if(open){
				open = false;
				fbIcon.SetActive(true);
				twIcon.SetActive(true);
				iTween.Stop(gameObject);
				// When closing, clip offset y runs from 400 to -200, then Hide deactivates the
				// panel once the tween time has passed.
				iTween.ValueTo( gameObject, iTween.Hash("from", 400f, "to", -200f, "time", 0.30f, "onupdate", "updateChargeAmount", "easetype", iTween.EaseType.easeOutExpo ) );
				Invoke("Hide",0.30f);
			}else{
                if (PlayerPrefs.GetInt("Sound", 0) == 0)
                {
					transform.parent.GetComponent<TrophyPanelController>().controller.buttonClick.pitch = 1.5f;
					transform.parent.GetComponent<TrophyPanelController>().controller.buttonClick.Play();
                }
				open = true;
				if(FB.IsLoggedIn){
					fbButton.color = Color.white;
					fbButton.alpha = 1;
				}else
				{
					fbButton.color = Color.grey;
					fbButton.alpha = 0.5f;
				}
				fbIcon.SetActive(false);
				twIcon.SetActive(false);
				openShare.gameObject.SetActive(true);
				iTween.Stop(gameObject);
				// When opening, the panel is activated first, then its clip offset y runs from
				// -200 to 400; Fix only re-enables presses.
				iTween.ValueTo( gameObject, iTween.Hash("from", -200f, "to", 400f, "time", 0.30f, "onupdate", "updateChargeAmount", "easetype", iTween.EaseType.easeOutExpo ) );
				Invoke("Fix",0.30f);
			}
		}
	}
	
	void Fix () {
		opening = false;
	}
	
	void Hide () {
		openShare.gameObject.SetActive(false);
		opening = false;
	}
	
	/// <summary>
	/// This is the iTween onupdate target; it moves the share panel's clip region vertically, which
	/// slides its contents in or out of view.
	/// </summary>
	void updateChargeAmount(float newValue) {
		openShare.clipOffset = new Vector2(0,newValue);
	}
	
	void TrophyDesc (int j) {
		// Loads the localized description, then fills one placeholder chosen by id; ids without a
		// case keep the text as loaded.
		descLabel.text = LocalizationController.Instance().LocalizedString(TrophyPanelController.trophyJSON["data"]["trophies"][j]["desc"].Value);
		switch(trophyID)
		{
		// Ids 1 to 18 fill the chapter number in blocks of six, with chapters 1, 2, 3, 5, 6, 4 in
		// turn.
		case 1://1
			descLabel.text = descLabel.text.Replace("<CHAPTER_NUMBER>", "1");
			break;
		case 2://2
			descLabel.text = descLabel.text.Replace("<CHAPTER_NUMBER>", "2");
			break;
		case 3://3
			descLabel.text = descLabel.text.Replace("<CHAPTER_NUMBER>", "3");
			break;
		case 4://4
			descLabel.text = descLabel.text.Replace("<CHAPTER_NUMBER>", "5");
			break;
		case 5://5
			descLabel.text = descLabel.text.Replace("<CHAPTER_NUMBER>", "6");
			break;
		case 6://6
			descLabel.text = descLabel.text.Replace("<CHAPTER_NUMBER>", "4");
			break;
		case 7://7
			descLabel.text = descLabel.text.Replace("<CHAPTER_NUMBER>", "1");
			break;
		case 8://8
			descLabel.text = descLabel.text.Replace("<CHAPTER_NUMBER>", "2");
			break;
		case 9://9
			descLabel.text = descLabel.text.Replace("<CHAPTER_NUMBER>", "3");
			break;
		case 10://10
			descLabel.text = descLabel.text.Replace("<CHAPTER_NUMBER>", "5");
			break;
		case 11://11
			descLabel.text = descLabel.text.Replace("<CHAPTER_NUMBER>", "6");
			break;
		case 12://12
			descLabel.text = descLabel.text.Replace("<CHAPTER_NUMBER>", "4");
			break;
		case 13://13
			descLabel.text = descLabel.text.Replace("<CHAPTER_NUMBER>", "1");
			break;
		case 14://14
			descLabel.text = descLabel.text.Replace("<CHAPTER_NUMBER>", "2");
			break;
		case 15://15
			descLabel.text = descLabel.text.Replace("<CHAPTER_NUMBER>", "3");
			break;
		case 16://16
			descLabel.text = descLabel.text.Replace("<CHAPTER_NUMBER>", "5");
			break;
		case 17://17
			descLabel.text = descLabel.text.Replace("<CHAPTER_NUMBER>", "6");
			break;
		case 18://18
			descLabel.text = descLabel.text.Replace("<CHAPTER_NUMBER>", "4");
			break;
		// Ids 22 to 26 use 100, id 28 uses 250 and id 34 uses 1,000 for the death count.
		case 22://22
			descLabel.text = descLabel.text.Replace("<DEATH_AMOUNT>", "100");
			break;
		case 23://23
			descLabel.text = descLabel.text.Replace("<DEATH_AMOUNT>", "100");
			break;
		case 24://24
			descLabel.text = descLabel.text.Replace("<DEATH_AMOUNT>", "100");
			break;
		case 25://25
			descLabel.text = descLabel.text.Replace("<DEATH_AMOUNT>", "100");
			break;
		case 26://26
			descLabel.text = descLabel.text.Replace("<DEATH_AMOUNT>", "100");
			break;
		case 27://27
			descLabel.text = descLabel.text.Replace("<HOUR_AMOUNT>", "5");
			break;
		case 28://28
			descLabel.text = descLabel.text.Replace("<DEATH_AMOUNT>", "250");
			break;
		case 31://31
			descLabel.text = descLabel.text.Replace("<WATCH_AMOUNT>", "10");
			break;
		case 34://34
			descLabel.text = descLabel.text.Replace("<DEATH_AMOUNT>", "1,000");
			break;
		case 36://36
			descLabel.text = descLabel.text.Replace("<TOTAL_AMOUNT>", "1,000");
			break;
		// Ids 41 to 46 map straight to chapters 1 to 6.
		case 41://41
			descLabel.text = descLabel.text.Replace("<CHAPTER_NUMBER>", "1");
			break;
		case 42://42
			descLabel.text = descLabel.text.Replace("<CHAPTER_NUMBER>", "2");
			break;
		case 43://43
			descLabel.text = descLabel.text.Replace("<CHAPTER_NUMBER>", "3");
			break;
		case 44://44
			descLabel.text = descLabel.text.Replace("<CHAPTER_NUMBER>", "4");
			break;
		case 45://45
			descLabel.text = descLabel.text.Replace("<CHAPTER_NUMBER>", "5");
			break;
		case 46://46
			descLabel.text = descLabel.text.Replace("<CHAPTER_NUMBER>", "6");
			break;
		}
	}
}
