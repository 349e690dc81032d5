/*
 * Runs the username entry dialog in both the Menu and Game scenes. Start finds both controllers,
 * loads a comma-separated word list from resources and fades the panel in. TextSubmit and
 * ConfirmButtonPressed reject names that are too short or contain a listed word, showing error
 * labels that FadeOutErrors and then HideErrors clear. A successful confirm stores the name in
 * PlayerPrefs, sends it through the network manager, opens the leaderboard panel and destroys this
 * dialog.
 */
using UnityEngine;

public class UsernameController : MonoBehaviour {

	private MenuController controller;
	private SummaryController scontroller;

	public UIInput inputLabel;
	public UISprite confirmButton;
	public GameObject backButton;
	public UILabel usernameLabel;
	public UILabel errorLabel1;
	public UILabel errorLabel2;
	
	/// <summary>
	/// Gates ConfirmButtonPressed. Update sets it from the input length, and the validation checks
	/// set it too.
	/// </summary>
	private bool enabled;
	private bool enteringText;
	private string[] badWords = {""};
	
	/// <summary>
	/// Blocks confirm and close until Fix runs 0.5 s after Start.
	/// </summary>
	private bool menuMoving = true;

	private void Start () {
		controller = FindObjectOfType(typeof(MenuController)) as MenuController;
		scontroller = FindObjectOfType(typeof(SummaryController)) as SummaryController;
		
		confirmButton.alpha = 0.4f;
		badWords = new string[500];
		ProfanityLoad();
		
		// The button row sits at y 80 when ads are not shown and at y 150 otherwise, the same rule
		// the trophy screen uses.
		if(PlayerPrefs.GetInt("TutorialFinished", 0) == 0 || PlayerPrefs.GetInt("RemoveAds", 0) == 1 || !NetworkManager.ShowAds) {
			backButton.transform.localPosition = new Vector3(110, 80, 0);
			confirmButton.transform.localPosition = new Vector3(-110, 80, 0);
		} else {
			backButton.transform.localPosition = new Vector3(110, 150, 0);
			confirmButton.transform.localPosition = new Vector3(-110, 150, 0);
		}
		if(GoogleAnalytics.instance != null) {
			GoogleAnalytics.LogScreen("UsernameCreation");
		}
		
		menuMoving = true;
		Invoke("Fix", 0.5f);
		
		Invoke("DelayFade", 0.3f);
	}
	
	private void Fix () {
		menuMoving = false;
	}
	
	private void DelayFade() {
		TweenAlpha.Begin(gameObject, 0.2f, 1);
	}
	
	/// <summary>
	/// Checks only the length, every frame, so confirm lights up as soon as five or more characters
	/// are typed.
	/// </summary>
	private void Update () {
		if(inputLabel.value.Length >= 5) {
			enabled = true;
			confirmButton.alpha = 1;
		} else {
			confirmButton.alpha = 0.4f;
			enabled = false;
		}
		
		if(Input.GetKeyDown(KeyCode.Escape)){
			ClosePressed();
		}
	}

	/// <summary>
	/// Validates the usernameLabel text rather than the input value. Fewer than five characters
	/// gives Warning3, and containing a listed word gives Warning1; either one clears the input and
	/// fades both error labels to 0.4 for 2 s.
	/// </summary>
	public void TextSubmit () {
		enteringText = false;
		
		if(usernameLabel.text.Length < 5){
			errorLabel1.gameObject.SetActive(true);
			errorLabel2.gameObject.SetActive(true);
			errorLabel1.text = LocalizationController.Instance().LocalizedString("LOC_KEY_LB_Username_Warning3");
			TweenAlpha.Begin(errorLabel1.gameObject, 0.5f, 0.4f);
			TweenAlpha.Begin(errorLabel2.gameObject, 0.5f, 0.4f);
			Invoke("FadeOutErrors", 2.0f);
			inputLabel.value = "";
			confirmButton.alpha = 0.4f;
			enabled = false;
			return;
		}
		
		// Matching is a case-sensitive substring test, so a listed word anywhere inside the name
		// rejects it.
		foreach (string target in badWords) {
			if (usernameLabel.text.Contains(target)) {
				errorLabel1.gameObject.SetActive(true);
				errorLabel2.gameObject.SetActive(true);
				errorLabel1.text = LocalizationController.Instance().LocalizedString("LOC_KEY_LB_Username_Warning1");
				TweenAlpha.Begin(errorLabel1.gameObject, 0.5f, 0.4f);
				TweenAlpha.Begin(errorLabel2.gameObject, 0.5f, 0.4f);
				Invoke("FadeOutErrors", 2.0f);
				inputLabel.value = "";
				confirmButton.alpha = 0.4f;
				enabled = false;
				return;
            }
        }
		
		confirmButton.alpha = 1;
		enabled = true;
	}
	
	/// <summary>
	/// Repeats TextSubmit's checks because confirm can be pressed without submitting first. Sound
	/// plays through whichever controller belongs to the loaded scene.
	/// </summary>
	public void ConfirmButtonPressed () {
		if(enabled && !menuMoving) {
			if(PlayerPrefs.GetInt("Sound", 0) == 0){ 
				if(Application.loadedLevelName == "Menu") {
					controller.buttonClick.pitch = 1.5f;
					controller.buttonClick.Play();
				} else {
					scontroller.buttonClick.pitch = 1.5f;
					scontroller.buttonClick.Play();
				}
			}
			
			if(Application.loadedLevelName == "Menu")
				controller.FadeRGB();
			
			
			if(usernameLabel.text.Length < 5){
				errorLabel1.gameObject.SetActive(true);
				errorLabel2.gameObject.SetActive(true);
				errorLabel1.text = LocalizationController.Instance().LocalizedString("LOC_KEY_LB_Username_Warning3");
				TweenAlpha.Begin(errorLabel1.gameObject, 0.5f, 0.4f);
				TweenAlpha.Begin(errorLabel2.gameObject, 0.5f, 0.4f);
				Invoke("FadeOutErrors", 2.0f);
				inputLabel.value = "";
				confirmButton.alpha = 0.4f;
				enabled = false;
				return;
			}
			
			foreach (string target in badWords) {
				if (usernameLabel.text.Contains(target)) {
					errorLabel1.gameObject.SetActive(true);
					errorLabel2.gameObject.SetActive(true);
					errorLabel1.text = LocalizationController.Instance().LocalizedString("LOC_KEY_LB_Username_Warning1");
					TweenAlpha.Begin(errorLabel1.gameObject, 0.5f, 0.4f);
					TweenAlpha.Begin(errorLabel2.gameObject, 0.5f, 0.4f);
					Invoke("FadeOutErrors", 2.0f);
					inputLabel.value = "";
					confirmButton.alpha = 0.4f;
					enabled = false;
					return;
	            }
	        }
			
			PlayerPrefs.SetString("Username", usernameLabel.text);
			PlayerPrefs.SetInt("UsernameSet", 1);
			if(GoogleAnalytics.instance != null) {
				GoogleAnalytics.LogEvent("UsernameCreated", "Leaderboards", "Menu");
			}
			FlurryAgent.Instance.logEvent("Leaderboards | UsernameCreated");
			StartCoroutine(NetworkManager.Instance.SaveUserInfo("userMadeName", PlayerPrefs.GetString("Username")));
			
			GameObject temp = (GameObject)Instantiate(Resources.Load("Prefabs/LeaderboardPanel"));
			temp.transform.parent = UICamera.currentCamera.transform;
			temp.transform.localScale = Vector3.one;
			temp.transform.localPosition = new Vector3(0,0,600);
			
			// Only in the Game scene is the leaderboard initialised for the current level; a level
			// above 1000 passes true as the last flag.
			if(Application.loadedLevelName == "Game"){
				if(LevelLoader.LevelName > 1000)
					temp.GetComponent<LeaderboardPreloadController>().Init(LevelLoader.LevelName, false, false, true);
				else
					temp.GetComponent<LeaderboardPreloadController>().Init(LevelLoader.LevelName, false, false, false);
			}
			
			Invoke("DestroySelf", 0.1f);
		}
    }
	
	/// <summary>
	/// In Menu it clears the static menu lock and returns via LBBackPressed. In Game it reshows
	/// pause if that is up, otherwise it goes back through the summary controller. It then fades
	/// out over 0.15 s and destroys itself at 0.2 s.
	/// </summary>
	public void ClosePressed () {
		if(!menuMoving){
			if(PlayerPrefs.GetInt("Sound", 0) == 0){ 
				if(Application.loadedLevelName == "Menu") {
					controller.buttonClick.pitch = 1.2f;
					controller.buttonClick.Play();
				} else {
					scontroller.buttonClick.pitch = 1.2f;
					scontroller.buttonClick.Play();
				}
			}
			if(Application.loadedLevelName == "Menu") {
				MenuController.menuMoving = false;
				controller.LBBackPressed();
			} else {
				if(PauseManager.pauseIsUp) {
					scontroller.PauseShowAgain();
				} else {
					scontroller.LBBackPressed();
				}
			}
			
			TweenAlpha.Begin(gameObject, 0.15f, 0);
			Invoke("DestroySelf", 0.2f);
		}
	}
	
	private void DestroySelf () {
		Destroy(gameObject);
	}
	
	private void FadeOutErrors () {
		TweenAlpha.Begin(errorLabel1.gameObject, 0.2f, 0);
		TweenAlpha.Begin(errorLabel2.gameObject, 0.2f, 0);
		Invoke("HideErrors", 0.5f);
	}
	
	private void HideErrors () {
		errorLabel1.gameObject.SetActive(false);
		errorLabel2.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Empty entries are dropped, so consecutive or trailing commas add no extra words to the list.
	/// </summary>
	private void ProfanityLoad () {
		TextAsset file =  (TextAsset)Resources.Load("Data/profanityfilter", typeof(TextAsset));
		badWords = file.text.Split(new char [] {',' }, System.StringSplitOptions.RemoveEmptyEntries);
	}
}
