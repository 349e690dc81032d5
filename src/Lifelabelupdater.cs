/*
 * Drives a lives display. It shows the current lives, a countdown to the next life, a low-lives
 * warning and a button sized by digit count, and in game scenes it slides the meter on and off
 * screen according to game-state flags. UpdateTime reschedules itself about once a second with
 * Invoke. The static animating flag stays true while a show or hide is running, and FixAnim clears
 * it after a fixed delay.
 */
using UnityEngine;

public class LifeLabelUpdater : MonoBehaviour {

	public UILabel lifeLabel;
	public UILabel timeLifeLabel;
	public UILabel titleLabel;
	private bool gameScene = false;
	private bool finish = false;
	public GameObject warn;
	public GameObject smallButton;
	public GameObject medButton;
	public GameObject largeButton;
	private bool menuGame = false;

	/// <summary>
	/// Target local y for the normal show animation. On a non-tablet in a game scene it is -60.
	/// </summary>
	public float animYCord = -55;
	/// <summary>
	/// Tracks whether the meter counts as shown, so Update triggers each show or hide only once.
	/// </summary>
	public bool showLifeMeter = true;

	public static bool animating = false;

	private string updateText = string.Empty;
	
	// Use this for initialization
	void Start () {

		if(Application.loadedLevelName.Contains("Game")){
			gameScene = true;
		} else {
			gameScene = false;
		}

		// In a game scene, a meter whose name lacks "Game" is shrunk and moved on phones. Any
		// other object, including every meter in a menu scene, is flagged menuGame, and Update
		// then ignores it.
		if(gameScene && !this.gameObject.name.Contains("Game")){
			menuGame = false;
			if(!Util.isTablet()){
				this.transform.localScale = new Vector3(0.8f,0.8f,0.8f);
				this.transform.localPosition = new Vector3(-55f, this.transform.localPosition.y,0);
				animYCord = -60;
			}
		} else {
			menuGame = true;
		}

		if(gameScene && NetworkManager.UseLiveSystem){
			ShowLifeMeter();
		}

		updateText = LocalizationController.Instance().LocalizedString("LOC_KEY_Life_Current");

		UpdateTime();

	}

	
	void UpdateTime () {

		// A missing Lives key counts as full. At full lives the countdown is hidden, and the label
		// is refreshed only at the moment the countdown is hidden.
		if(PlayerPrefs.GetInt("Lives",Constants.MaxLives) >= Constants.MaxLives){
			if(timeLifeLabel.gameObject.activeInHierarchy){
				timeLifeLabel.gameObject.SetActive(false);
				lifeLabel.text = "" + PlayerPrefs.GetInt("Lives").ToString("N0");
			}
			if(warn != null){ warn.SetActive(false); }
		} else {
			timeLifeLabel.gameObject.SetActive(true);
			// Remaining recharge time as m:ss. For example, 125 seconds gives m=2 and s=5, shown
			// as "2:05".
			int secs = Constants.LifeRechargeInSeconds - PlayerPrefs.GetInt("SecondsCountdown");
			int s = secs%60;
			int m = secs/60;
			string time = ""+m+":"+s.ToString("00");
			timeLifeLabel.text = "" + time;
			lifeLabel.text = "" + PlayerPrefs.GetInt("Lives").ToString("N0");
			// The warning shows at 5 lives or fewer.
			if(warn != null && PlayerPrefs.GetInt("Lives") <= 5){ warn.SetActive(true); } else if(warn != null){ warn.SetActive(false); }
			// Only objects with "2" in their name update the title, which shows the life count, or
			// the DNF text at 0 lives.
			if(transform.name.Contains("2") && titleLabel != null){
				if(PlayerPrefs.GetInt("Lives",Constants.MaxLives) > 0){
					titleLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Life_Title") + ": " + PlayerPrefs.GetInt("Lives");
				} else {
					titleLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Game_DNF");
				}
			} 
		}

		if(lifeLabel.text != PlayerPrefs.GetInt("Lives").ToString("N0")){ lifeLabel.text = "" + PlayerPrefs.GetInt("Lives").ToString("N0"); }

		if(smallButton != null && medButton != null && largeButton != null){
			// The length counts the N0-formatted text, including group separators. "9" picks the
			// small button, "100" the medium one and "1,000" the large one.
			if(lifeLabel.text.Length <= 2){
				smallButton.SetActive(true);
				medButton.SetActive(false);
				largeButton.SetActive(false);
			} else if(lifeLabel.text.Length == 3){
				smallButton.SetActive(false);
				medButton.SetActive(true);
				largeButton.SetActive(false);
			} else {
				smallButton.SetActive(false);
				medButton.SetActive(false);
				largeButton.SetActive(true);
			}
		}
		// Reschedules this method one second later, which keeps the display ticking.
		Invoke("UpdateTime",1f);
	}
	
	// Update is called once per frame
	void Update () {
		if(menuGame){ return; }
		if(gameScene){
			// Shows the meter after death, DNF or pause, unless the leaderboard or the powerup
			// bundle is open or the meter is already shown.
			if((DeathCollide.died || SummaryController.DNF || PauseManager.pauseIsUp) && !PauseManager.LBisUp && NetworkManager.UseLiveSystem && !PowerupManager.powerupBundleOpen && !showLifeMeter){
					showLifeMeter = true;
					ShowLifeMeter();
			}
		} 
		if(gameScene && SummaryController.menuButtonPressed && !SummaryController.menuMoving && NetworkManager.UseLiveSystem && !showLifeMeter){
				showLifeMeter = true;
				ShowLifeMeter();
		}
		if(gameScene && !NetworkManager.UseLiveSystem && showLifeMeter){ showLifeMeter = false; HideLifeMeterNow(); }
		// Pressing start snaps the meter off screen to y 150 at once, with no tween.
		if(gameScene && StartPress.pressed){ 
			finish = false;
			if(showLifeMeter){ showLifeMeter = false; animating = false; iTween.Stop(this.gameObject); this.transform.localPosition = new Vector3(this.transform.localPosition.x,150f,0); }
		}
		// The finish flag makes this snap happen once per run. It is reset when start is pressed.
		if(gameScene && Finish.finished && !finish){ 
			finish = true;
			showLifeMeter = false; animating = false; iTween.Stop(this.gameObject); this.transform.localPosition = new Vector3(this.transform.localPosition.x,150f,0);
		}
		if(gameScene && PauseManager.LBisUp && showLifeMeter){ showLifeMeter = false; HideLifeMeterNow(); }
		if(gameScene && PowerupManager.powerupBundleOpen && showLifeMeter){ showLifeMeter = false; HideLifeMeterNow(); }
	}

	public void ShowLifeMeter () {
		// Objects named "Game", and any meter while the live system is off, never animate.
		if(this.gameObject.name.Contains("Game") || !NetworkManager.UseLiveSystem){ return; }
		animating = true;
		iTween.Stop(this.gameObject);


		// When out of lives after a DNF, the meter shows at full scale and further left, then
		// drops to y -80.
		if(SummaryController.DNF && PlayerPrefs.GetInt("Lives",Constants.MaxLives) <= 0){
			//OUT OF LIFE
			transform.localScale = Vector3.one;
			transform.localPosition = new Vector3(-110f, 80f, 0);
			iTween.MoveTo (this.gameObject, iTween.Hash("islocal", true, "position", new Vector3(this.transform.localPosition.x, -80, 0), "time", 0.5f, "easetype", iTween.EaseType.easeOutExpo, "delay", 0.5f));
		} else {
			//NORMAL ANIMATION
			transform.localPosition = new Vector3(-60f, 80f, 0);
			transform.localScale = new Vector3(0.75f, 0.75f, 1);
			iTween.MoveTo (this.gameObject, iTween.Hash("islocal", true, "position", new Vector3(this.transform.localPosition.x, animYCord, 0), "time", 0.5f, "easetype", iTween.EaseType.easeOutExpo, "delay", 0.5f));
		}
		// The 1.5 s delay covers the 0.5 s tween delay plus the 0.5 s move, with margin.
		Invoke("FixAnim",1.5f);
	}

	public void HideLifeMeter () {
		if(this.gameObject.name.Contains("Game")){ return; }
		animating = true;
		iTween.Stop(this.gameObject);

		// Snaps off screen at once, but keeps animating true for 5.5 s.
		this.transform.localPosition = new Vector3(this.transform.localPosition.x,150f,0);

		Invoke("FixAnim",5.5f);
	}

	public void HideLifeMeterNow () {
		if(this.gameObject.name.Contains("Game")){ return; }
		animating = true;
		iTween.Stop(this.gameObject);
		
		// Tweens up to y 150 over 0.5 s, and animating clears when the tween ends.
		iTween.MoveTo (this.gameObject, iTween.Hash ("islocal", true, "position", new Vector3 (this.transform.localPosition.x, 150f, 0), "time", 0.5f, "easetype", iTween.EaseType.easeInExpo));

		Invoke("FixAnim",0.5f);
	}

	private void FixAnim () {
		animating = false;
	}
}
