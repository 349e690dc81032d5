/*
 * Drives the trophy screen. Start loads the trophy definitions JSON into a shared static, builds
 * four category pages inside a scrolling grid, and then hides the panel. Update reads the x offset
 * of the grid's parent to decide which category title, arrows and page dot to show. OnEnable
 * recounts unlocked trophies from PlayerPrefs progress counters. TrophyClicked, DetailClosed,
 * StatsPressed and StatsClosed animate the moves to and from the detail and stats views. Each of
 * them checks and sets menuMoving, and Invoke-delayed callbacks (MenuFix, TrophyFix, FadeDelay)
 * clear it once the tweens finish; the controller's currentMenuShowing string is the shared state
 * that routes Update and Escape.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;
using System.Collections.Generic;

public class TrophyPanelController : MonoBehaviour {
	
	public string category;
	public UILabel categoryLabel;
	public GameObject trophyDetailPanel;
	public GameObject trophyObjectPrefab;
	public GameObject dot;
	public GameObject botStuff;
	public GameObject panel1;
	public GameObject panel2;
	public GameObject panel3;
	public GameObject panel4;
	public UIGrid grid;
	public GameObject drag;
	public GameObject rightArrow;
	public GameObject leftArrow;

	/// <summary>
	/// Input lock, set while a transition animates so that repeated taps are ignored. Only MenuFix
	/// or TrophyFix clear it, after their Invoke delays.
	/// </summary>
	private bool menuMoving;
	public MenuController controller;
	
	/// <summary>
	/// Static, so every instance shares the parsed data. OnEnable skips the unlock count while it
	/// is still null.
	/// </summary>
	public static JSONNode trophyJSON;
	
	/// <summary>
	/// Cached localized category titles. Update compares the label against these so it relayouts
	/// only when the page changes.
	/// </summary>
	private string progressionText = string.Empty;
	private string challengesText = string.Empty;
	private string deathText = string.Empty;
	private string generalText = string.Empty;
	
	private int trophyUnlockedCount;
	
	public UISprite socialSprite;

	/// <summary>
	/// menuMoving starts true and MenuFix releases it after 0.5 s, blocking taps while the panel
	/// builds. Hide deactivates the panel after the same delay, so it appears only once the menu
	/// re-enables it.
	/// </summary>
	private void Start () {
		trophyUnlockedCount = 0;
		
		progressionText = LocalizationController.Instance().LocalizedString("LOC_KEY_Trophy_Prog");
		challengesText = LocalizationController.Instance().LocalizedString("LOC_KEY_Trophy_Chall");
		deathText = LocalizationController.Instance().LocalizedString("LOC_KEY_Stats_Deaths");
		generalText = LocalizationController.Instance().LocalizedString("LOC_KEY_Trophy_General");
		
		// The social icon is chosen by whether the device model contains the checked string. The
		// same test later picks the AGS achievements client over Google Play Games.
		if(SystemInfo.deviceModel.Contains("Amazon"))
			socialSprite.spriteName = "gamecircleicon";
		else
			socialSprite.spriteName = "gplayicon";
		
		menuMoving = true;
		Invoke("MenuFix", 0.5f);

		TextAsset jsonFile =  (TextAsset)Resources.Load("Data/trophies", typeof(TextAsset));
		trophyJSON = JSON.Parse(jsonFile.text);

		// Each page is parented to the grid and reset to unit scale and zero position so that
		// grid.Reposition lays the four out in order. That order matches the x ranges tested in
		// Update.
		GameObject temp1 = (GameObject)Instantiate(panel1);
		temp1.transform.parent = grid.transform;
		temp1.transform.localScale = Vector3.one;
		temp1.transform.localPosition = Vector3.zero;
		
		
		GameObject temp2 = (GameObject)Instantiate(panel2);
		temp2.transform.parent = grid.transform;
		temp2.transform.localScale = Vector3.one;
		temp2.transform.localPosition = Vector3.zero;
		
		
		GameObject temp3 = (GameObject)Instantiate(panel3);
		temp3.transform.parent = grid.transform;
		temp3.transform.localScale = Vector3.one;
		temp3.transform.localPosition = Vector3.zero;
		
		GameObject temp4 = (GameObject)Instantiate(panel4);
		temp4.transform.parent = grid.transform;
		temp4.transform.localScale = Vector3.one;
		temp4.transform.localPosition = Vector3.zero;
		
		grid.Reposition();
		
		// Once deactivated here, the object runs OnEnable again every time the menu reactivates
		// it, which refreshes the unlock count.
		Invoke("Hide", 0.5f);
	}


	/// <summary>
	/// On first activation this runs before Start, so trophyJSON may still be null and the count is
	/// guarded. Percent is the tracker value over trackAmount, rounded: 7 of 10 gives 70 and is not
	/// counted, while 12 of 10 gives 120 and is counted.
	/// </summary>
	private void OnEnable () {
		if(controller.currentMenuShowing == "Trophies" ) {
			// Replay trophies are granted outright when video recording is unsupported or the
			// device model matches the checked string.
			if(!Everyplay.IsRecordingSupported() || SystemInfo.deviceModel.Contains("Amazon")) {
				UnlockReplayTrophies();
			}
		}
		
		if(trophyJSON != null) {
			trophyUnlockedCount = 0;
			for(int i = 0; i < trophyJSON["data"]["trophies"].Count; i++) {
				float percent = Mathf.RoundToInt(((float)PlayerPrefs.GetInt(trophyJSON["data"]["trophies"][i]["tracker"].Value, 0)/(float)trophyJSON["data"]["trophies"][i]["trackAmount"].AsInt)*100f);
				if(percent >= 100f)
					trophyUnlockedCount++;
			}
			PlayerPrefs.SetInt("TrophiesEarned", trophyUnlockedCount);
		}
	}
	
	private void Hide () {
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Maps the scroll offset to a page: x ≥ -600 is page one, -600 to -1800 is page two, -1800 to
	/// -3000 is page three, and below -3000 is page four. For example, x = -2000 selects the deaths
	/// page with both arrows shown.
	/// </summary>
	private void Update () {
		if(controller.currentMenuShowing == "Trophies") {
			if(grid.transform.parent.transform.localPosition.x >= -600) {
				if(categoryLabel.text != progressionText) {
					categoryLabel.text = progressionText;
					leftArrow.SetActive(false);
					rightArrow.SetActive(true);
					foreach(Transform tr in botStuff.transform) {
						// The page dot and bottom row sit at y 200 when ads are not shown
						// (tutorial unfinished, ads removed, or ads off) and at y 250 otherwise.
						// The dot's x steps through -75, -25, 25 and 75 across the four pages.
						if(PlayerPrefs.GetInt("TutorialFinished", 0) == 0 || PlayerPrefs.GetInt("RemoveAds", 0) == 1 || !NetworkManager.ShowAds){
							dot.transform.localPosition = new Vector3(-75, 200, 0);
							tr.localPosition = new Vector3(tr.localPosition.x, 200f, tr.localPosition.z);
						} else {
							dot.transform.localPosition = new Vector3(-75, 250, 0);
							tr.localPosition = new Vector3(tr.localPosition.x, 250f, tr.localPosition.z);
						}
					}
				}
			} else if(grid.transform.parent.transform.localPosition.x < -600 &&  grid.transform.parent.transform.localPosition.x >= -1800) {
				if(categoryLabel.text != challengesText) {
					categoryLabel.text = challengesText;
					leftArrow.SetActive(true);
					rightArrow.SetActive(true);
					foreach(Transform tr in botStuff.transform) {
						if(PlayerPrefs.GetInt("TutorialFinished", 0) == 0 || PlayerPrefs.GetInt("RemoveAds", 0) == 1 || !NetworkManager.ShowAds){
							dot.transform.localPosition = new Vector3(-25, 200, 0);
							tr.localPosition = new Vector3(tr.localPosition.x, 200, tr.localPosition.z);
						} else {
							dot.transform.localPosition = new Vector3(-25, 250, 0);
							tr.localPosition = new Vector3(tr.localPosition.x, 250, tr.localPosition.z);
						}
					}
				}
			} else if (grid.transform.parent.transform.localPosition.x < -1800 && grid.transform.parent.transform.localPosition.x >= -3000) {
				if(categoryLabel.text != deathText) {
					categoryLabel.text = deathText;
					leftArrow.SetActive(true);
					rightArrow.SetActive(true);
					foreach(Transform tr in botStuff.transform) {
						if(PlayerPrefs.GetInt("TutorialFinished", 0) == 0 || PlayerPrefs.GetInt("RemoveAds", 0) == 1 || !NetworkManager.ShowAds){
							dot.transform.localPosition = new Vector3(25, 200, 0);
							tr.localPosition = new Vector3(tr.localPosition.x, 200, tr.localPosition.z);
						} else {
							dot.transform.localPosition = new Vector3(25, 250, 0);
							tr.localPosition = new Vector3(tr.localPosition.x, 250, tr.localPosition.z);
						}
					}
				}
			} else if(grid.transform.parent.transform.localPosition.x < -3000) {
				if(categoryLabel.text != generalText) {
					categoryLabel.text = generalText;
					leftArrow.SetActive(true);
					rightArrow.SetActive(false);
					foreach(Transform tr in botStuff.transform) {
						if(PlayerPrefs.GetInt("TutorialFinished", 0) == 0 || PlayerPrefs.GetInt("RemoveAds", 0) == 1 || !NetworkManager.ShowAds){
							dot.transform.localPosition = new Vector3(75, 200, 0);
							tr.localPosition = new Vector3(tr.localPosition.x, 200, tr.localPosition.z);
						} else {
							dot.transform.localPosition = new Vector3(75, 250, 0);
							tr.localPosition = new Vector3(tr.localPosition.x, 250, tr.localPosition.z);
						}
					}
				}
			}
		} else {
			// This runs every frame outside the trophy menu. Clearing the label guarantees that
			// the first page's layout reapplies when the menu returns, because the text then
			// differs from progressionText.
			leftArrow.SetActive(false);
			rightArrow.SetActive(false);
			categoryLabel.text = string.Empty;
		}
		
		// Escape closes the detail view only while it is the menu showing.
		if(Input.GetKeyDown(KeyCode.Escape) && controller.currentMenuShowing == "TrophyDetail"){
			DetailClosed();
		}
	}
	
	/// <summary>
	/// Reports both replay achievements to Google Play Games when the user is signed in, otherwise
	/// the AGS equivalent if its service is ready. PlayerPrefs flags make the analytics events,
	/// trail unlock and notification fire only the first time, and WatchedReplays is set to 10.
	/// </summary>
	private void UnlockReplayTrophies() {
		if(Social.localUser.authenticated) {
			GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_TAKING_NOTES", 100, null);
			GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_SHOWOFF", 100, null);
		} else {
			if(AGSClient.IsServiceReady())
				AGSAchievementsClient.UpdateAchievementProgress("sharereplay", 100, 0);
		}
		
		if(PlayerPrefs.GetInt("WatchedReplaysDone", 0) != 1 && !SystemInfo.deviceModel.Contains("Amazon")) {
			PlayerPrefs.SetInt("WatchedReplaysDone", 1);
			if(GoogleAnalytics.instance != null)
				GoogleAnalytics.LogEvent("TrophyUnlocked", "Trophies", "Taking_Notes");	
			
			PlayerPrefs.SetInt("WatchedReplays", 10);
		}
		
		if(PlayerPrefs.GetInt("SharedVideoReplay", 0) != 1) {
			if(PlayerPrefs.GetInt("Trail27Unlocked", 0) != 1) {
				PlayerPrefs.SetInt("Trail27Unlocked", 1);
			}
			
			PlayerPrefs.SetInt("SharedVideoReplay", 1);
			if(GoogleAnalytics.instance != null)
				GoogleAnalytics.LogEvent("TrophyUnlocked", "Trophies", "Showoff");	
			NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_TrophyUnlocked"), "showoff", false);
		}
	}
	
	/// <summary>
	/// This is a coroutine, so its body runs only when started with StartCoroutine. It switches
	/// currentMenuShowing to TrophyDetail, fades the grid out, drops the menu backer from y 1500 to
	/// 0 and slides non-Back bottom buttons to y -80. DelayDetail fades the initialised detail
	/// panel in at 0.3 s, and the lock lifts after 0.6 s.
	/// </summary>
	public IEnumerator TrophyClicked(int id) {
		if(!menuMoving){
			menuMoving = true;
			controller.currentMenuShowing = "TrophyDetail";
			categoryLabel.gameObject.SetActive(false);
			botStuff.SetActive(false);
			
			controller.FadeRGB();
			
			if(PlayerPrefs.GetInt("Sound", 0) == 0){ 
				controller.buttonClick.pitch = 1.5f;
				controller.buttonClick.Play();
			}
			
			TweenAlpha.Begin(grid.transform.parent.gameObject, 0.1f, 0);
			
			// Running tweens are stopped first so an earlier animation does not fight the reset
			// position set below.
			iTween.Stop(controller.menuBacker);
			
			controller.menuBacker.transform.localRotation = Quaternion.Euler(0,0,0);
			controller.menuBacker.transform.localPosition = new Vector3(0, 1500, 0);
			controller.menuBacker.SetActive(true);
			
			iTween.MoveTo(controller.menuBacker, iTween.Hash("islocal", true, "position", Vector3.zero, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
			
			foreach (GameObject target in controller.trophyBottomButtons) {
				if(!target.transform.name.Contains("Back"))
				iTween.MoveTo(target, iTween.Hash(
				"time", 0.2f,
				"position", new Vector3(target.transform.localPosition.x, -80, target.transform.localPosition.z),
				"islocal", true));
			}
	
			trophyDetailPanel.SetActive(true);
			
			trophyDetailPanel.GetComponent<TrophyDetailController>().Init(id);
			
			Invoke("DelayDetail", 0.3f);
			
			yield return new WaitForSeconds (0.6f);
			menuMoving = false;
		}
	}
	
	private void DelayDetail() {
		TweenAlpha.Begin(trophyDetailPanel, 0.2f, 1);
	}
	
	/// <summary>
	/// Fades out the detail panel and the first chapter-select bottom button. TrophyFix at 0.25 s
	/// restores Trophies and deactivates the panel, and FadeDelay at 0.3 s restores the grid and
	/// buttons and then schedules MenuFix.
	/// </summary>
	public void DetailClosed () {
		if(!menuMoving){
			menuMoving = true;
			if(PlayerPrefs.GetInt("Sound", 0) == 0){ 
				controller.buttonClick.pitch = 1.2f;
				controller.buttonClick.Play();
			}
			
			TweenAlpha.Begin(controller.chapterSelectBottomButtons[0], 0.1f, 0);
			TweenAlpha.Begin(trophyDetailPanel, 0.1f, 0);
			
			controller.FadeRGB();
			
			Invoke("FadeDelay", 0.3f);
			Invoke("TrophyFix", 0.25f);
		}
		
	}
	
	private void TrophyFix() {
		menuMoving = false;
		controller.currentMenuShowing = "Trophies";
		trophyDetailPanel.SetActive(false);
	}

	/// <summary>
	/// Also sets the static MenuController.menuMoving so the main menu ignores input. It
	/// instantiates the StatsPanel prefab under the current UI camera at z 600, and MenuFix clears
	/// both locks after 0.6 s.
	/// </summary>
	public void StatsPressed () {
		if(!menuMoving){
			menuMoving = true;
			
			controller.currentMenuShowing = "Stats";
			MenuController.menuMoving = true;
			
			botStuff.SetActive(false);
			
			drag.SetActive(false);
			categoryLabel.gameObject.SetActive(false);
			
			controller.FadeRGB();
			
			iTween.Stop(controller.menuBacker);
			
			controller.menuBacker.transform.localRotation = Quaternion.Euler(0,0,0);
			controller.menuBacker.transform.localPosition = new Vector3(0, 1500, 0);
			controller.menuBacker.transform.localScale = new Vector3(1.165f, 1f, 1f);
			controller.menuBacker.SetActive(true);
			
			iTween.MoveTo(controller.menuBacker, iTween.Hash("islocal", true, "position", Vector3.zero, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
			
			if(GoogleAnalytics.instance != null) {
				GoogleAnalytics.LogScreen("Stats");
			}
			if(PlayerPrefs.GetInt("Sound", 0) == 0){ 
				controller.buttonClick.pitch = 1.5f;
				controller.buttonClick.Play();
			}
	
			TweenAlpha.Begin(grid.transform.parent.gameObject, 0.1f, 0);

			foreach (GameObject target in controller.trophyBottomButtons) {
				if(!target.transform.name.Contains("Back"))
				iTween.MoveTo(target, iTween.Hash(
				"time", 0.2f,
				"position", new Vector3(target.transform.localPosition.x, -80, target.transform.localPosition.z),
				"islocal", true));
			}
			
			GameObject temp = (GameObject)Instantiate(Resources.Load("Prefabs/StatsPanel"));
			temp.transform.parent = UICamera.currentCamera.transform;
			temp.transform.localScale = Vector3.one;
			temp.transform.localPosition = new Vector3(0,0,600);
			Invoke("MenuFix", 0.6f);
		}
	}
	
	private void MenuFix() {
		menuMoving = false;
		MenuController.menuMoving = false;
	}
	
	/// <summary>
	/// Finds the scene's StatsManager and calls its ClosePressed, then restores this screen through
	/// FadeDelay after 0.3 s. The local lock stays on until the MenuFix that FadeDelay schedules.
	/// </summary>
	public void StatsClosed() {
		if(!menuMoving){
			menuMoving = true;
			
			controller.currentMenuShowing = "Trophies";
			
			if(PlayerPrefs.GetInt("Sound", 0) == 0){ 
				controller.buttonClick.pitch = 1.2f;
				controller.buttonClick.Play();
			}
			
			TweenAlpha.Begin(controller.chapterSelectBottomButtons[0], 0.1f, 0);
			
			StatsManager temp = FindObjectOfType(typeof(StatsManager)) as StatsManager;
			temp.ClosePressed();
			controller.FadeRGB();
			
			Invoke("FadeDelay", 0.3f);
		}
	}
	
	/// <summary>
	/// Shared return path for both detail and stats: it reactivates what the open methods hid and
	/// fades alpha back to 1. Bottom buttons return to y 80 without ads or y 150 with ads. The
	/// static menu lock is released at once, and the local lock 0.3 s later.
	/// </summary>
	private void FadeDelay () {
		drag.SetActive(true);
		botStuff.SetActive(true);
		categoryLabel.gameObject.SetActive(true);
		TweenAlpha.Begin(grid.transform.parent.gameObject, 0.25f, 1);
		TweenAlpha.Begin(controller.chapterSelectBottomButtons[0], 0.25f, 1);
		
		foreach (GameObject target in controller.trophyBottomButtons) {
			if(PlayerPrefs.GetInt("TutorialFinished", 0) == 0 || PlayerPrefs.GetInt("RemoveAds", 0) == 1 || !NetworkManager.ShowAds){
				iTween.MoveTo(target, iTween.Hash(
				"time", 0.2f,
				"position", new Vector3(target.transform.localPosition.x, 80, target.transform.localPosition.z),
				"islocal", true));
			} else {
				iTween.MoveTo(target, iTween.Hash(
				"time", 0.2f,
				"position", new Vector3(target.transform.localPosition.x, 150, target.transform.localPosition.z),
				"islocal", true));
			}
		}
		
		Invoke("MenuFix", 0.3f);
		
		MenuController.menuMoving = false;
	}
	
	/// <summary>
	/// Opens the platform's achievements overlay; on Google Play Games it authenticates first if
	/// needed and shows the UI only on success. This method does not check menuMoving.
	/// </summary>
	public void OtherTrophyPressed() {
		controller.FadeRGB();
		if(SystemInfo.deviceModel.Contains("Amazon")) {
			AGSAchievementsClient.ShowAchievementsOverlay();
		} else {
		// authenticate user:
		if(Social.localUser.authenticated) {
			GooglePlayGames.PlayGamesPlatform.Instance.ShowAchievementsUI();
		}  else {
				Social.localUser.Authenticate((bool success) => {
					if (success) {
						Debug.Log("Authentication successful");
						string userInfo = "Username: " + Social.localUser.userName + 
									"\nUser ID: " + Social.localUser.id;
						Debug.Log(userInfo);
						GooglePlayGames.PlayGamesPlatform.Instance.ShowAchievementsUI();
					}
					else{
						Debug.Log("Authentication failed");
					}
				});
			}
		}
   }
}
