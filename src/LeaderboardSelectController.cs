/*
 * Drives a two-step leaderboard picker. The player opens a chapter drop-down, picks a normal or
 * dark chapter, then may open a level drop-down, and confirming passes the choice to a
 * LeaderboardController and hides the picker. A drop-down is hidden by parking it at x=-3000 and
 * shown by moving it to the origin and fading its alpha in. chapterOut and levelOut record which
 * drop-down is open and gate the other buttons. The selection fields build up across calls, and
 * ConfirmButtonPressed reads them to choose which board to load.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using Holoville.HOTween;

public class LeaderboardSelectController : MonoBehaviour {
	
    private MenuController controller;

    public UILabel chapterSelectLabel;
    public UILabel levelSelectLabel;
    public UIPanel chapterPanel;
    public UIPanel levelPanel;
    public UIGrid chapterGrid;
    public UIGrid levelGrid;
    /// <summary>
    /// True while the chapter drop-down is shown; it blocks reopening it, opening the level
    /// drop-down and confirming.
    /// </summary>
    bool chapterOut = false;
    bool levelOut = false;
    /// <summary>
    /// 0 means the whole-game overall board (and is the value before any pick); positive values are
    /// chapter numbers.
    /// </summary>
    public int chapterSelected = 0;
    int levelSelected = 0;
    /// <summary>
    /// Set when a chapter or its overall row is picked and cleared when a single level is picked;
    /// gameOverall takes precedence over it in ConfirmButtonPressed.
    /// </summary>
    bool chapterOverall = false;
    bool gameOverall = false;
	bool dark = false;
    public GameObject LBChapterObject;
    public GameObject LBLevelObject;
    public GameObject lbPanel;
    public GameObject backButton;
    public UISprite socialSprite;

	// Use this for initialization
	void Start () {
        controller = (MenuController)FindObjectOfType(typeof(MenuController));

        //RESET POSITIONS
        chapterPanel.transform.localPosition = new Vector3(-3000, 0, 0);
        levelPanel.transform.localPosition = new Vector3(-3000, 0, 0);

        chapterGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();

        // The loop is inclusive and index 0 is the overall entry, so each index gets two rows, one
        // normal and one dark; with 5 chapters that makes 12 rows.
        for (int i = 0; i <= Constants.totalChapters; i++) {

            GameObject LBObj1 = (GameObject)GameObject.Instantiate(LBChapterObject);
            LBObj1.transform.parent = chapterGrid.transform;
            LBObj1.transform.localScale = Vector3.one;
            LBObj1.GetComponent<LBChapterObject>().chapter = i;
            LBObj1.GetComponent<LBChapterObject>().isdark = false;

			GameObject LBObj2 = (GameObject)GameObject.Instantiate(LBChapterObject);
            LBObj2.transform.parent = chapterGrid.transform;
            LBObj2.transform.localScale = Vector3.one;
            LBObj2.GetComponent<LBChapterObject>().chapter = i;
            LBObj2.GetComponent<LBChapterObject>().isdark = true;
			
			chapterGrid.Reposition();
        }

		dark = false;

        // The same device-model test in OtherLBPressed picks GameCircle or Google Play, so the
        // icon matches the service that opens.
        if (SystemInfo.deviceModel.Contains("Amazon")) {
            socialSprite.spriteName = "gamecircleicon";
        } else {
            socialSprite.spriteName = "gplayicon";
        }

        // Lays the grid out again and resets the scroll view 0.5 s later.
        Invoke("DelaySortChapter", 0.5f);

        if (PlayerPrefs.GetInt("TutorialFinished", 0) == 0 || PlayerPrefs.GetInt("RemoveAds", 0) == 1 || !NetworkManager.ShowAds)
            backButton.transform.localPosition = new Vector3(110, 80, 0);
        else
            backButton.transform.localPosition = new Vector3(110, 150, 0);
    }

    void DelaySortChapter() {
        chapterGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
        chapterGrid.Reposition();
        chapterGrid.repositionNow = true;
    }

    /// <summary>
    /// Restores the social icon, which LevelButtonPressed hides.
    /// </summary>
    void OnEnable() {
        socialSprite.gameObject.SetActive(true);
    }

    public void ChapterButtonPressed() {
        if (!chapterOut) {
            chapterOut = true;

            // A stored Sound value of 0 means sound is on; every click in this class uses the same
            // check.
            if (PlayerPrefs.GetInt("Sound", 0) == 0) {
                controller.buttonClick.pitch = 1.5f;
                controller.buttonClick.Play();
            }

            // Only one drop-down is open at a time, so opening chapters closes the level list and
            // clears levelOut.
            if (levelOut) {
                levelOut = false;
                levelPanel.transform.localPosition = new Vector3(-3000, 0, 0);
                levelPanel.alpha = 0;
            }

            controller.FadeRGB();

            chapterPanel.transform.localPosition = Vector3.zero;
            TweenAlpha.Begin(chapterPanel.gameObject, 0.2f, 1);
        }
    }

    public void ChapterSelected(int chapter, bool isdark) {

        if (PlayerPrefs.GetInt("Sound", 0) == 0) {
            controller.buttonClick.pitch = 1.5f;
            controller.buttonClick.Play();
        }

        chapterSelected = chapter;
        dark = isdark;
        levelSelectLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_LB_SelectLe");

        // Clearing chapterOut before the overall branch lets ConfirmButtonPressed's guard pass
        // when chapter 0 is picked.
        chapterOut = false;
        if (chapter > 0) {
            chapterSelectLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Chapter");
            chapterSelectLabel.text = chapterSelectLabel.text.Replace("<CHAPTER_NUMBER>", chapterSelected.ToString());
            gameOverall = false;
            chapterOverall = true;
        }
        else {
            chapterSelectLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Overall");
            gameOverall = true;
            ConfirmButtonPressed();
        }
		
		// Dark picks get an "-X" suffix on the chapter label.
		if (dark)
			chapterSelectLabel.text = chapterSelectLabel.text + "-X";
        
        chapterPanel.transform.localPosition = new Vector3(-3000, 0, 0);
        chapterPanel.alpha = 0;

        //DESTROY OLD ONES
        foreach (Transform child in levelGrid.transform) {
            GameObject.Destroy(child.gameObject);
        }

        levelGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();

        // Each chapter owns 20 level numbers, and dark levels are offset by 1000. For example,
        // chapter 3 gives 40..60 and dark chapter 3 gives 1040..1060.
        int startNumber = (chapterSelected - 1) * 20;
		
		if(dark)
			startNumber += 1000;
		
        int endNumber = startNumber + 20;

        // The inclusive range makes 21 rows. The first row, numbered startNumber, is the
        // chapter-overall row, and the rest are levels startNumber+1..endNumber (41..60 for
        // chapter 3).
        for (int i = startNumber; i <= endNumber; i++) {
            GameObject LBObj1 = (GameObject)GameObject.Instantiate(LBLevelObject);
            LBObj1.transform.parent = levelGrid.transform;
            LBObj1.transform.localScale = Vector3.one;
            LBObj1.GetComponent<LBLevelObject>().level = i;
            if (i == startNumber)
                LBObj1.GetComponent<LBLevelObject>().shouldBeOverall = true;
            else
                LBObj1.GetComponent<LBLevelObject>().shouldBeOverall = false;
			LBObj1.GetComponent<LBLevelObject>().isdark = dark;
            levelGrid.Reposition();
        }


        levelGrid.Reposition();
        // Same delayed relayout as the chapter grid, done once the new level rows exist.
        Invoke("DelaySort", 0.5f);
    }

    void DelaySort() {
        levelGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
        levelGrid.Reposition();
        levelGrid.repositionNow = true;
    }

    public void LevelSelected(int level, bool overall, bool isdark) {

        if (PlayerPrefs.GetInt("Sound", 0) == 0) {
            controller.buttonClick.pitch = 1.5f;
            controller.buttonClick.Play();
        }

		dark = isdark;
        levelSelected = level;

        levelOut = false;
        // A single level clears chapterOverall so that Confirm loads that level. The overall row
        // keeps chapterOverall set, so Confirm loads the chapter board for chapterSelected.
        if (!overall) {
            levelSelectLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Level");
            // Dark level numbers carry the +1000 offset, which is removed for display; for
            // example, 1045 shows as 45.
            if(dark)
				levelSelectLabel.text = levelSelectLabel.text.Replace("<LEVEL_NUMBER>", (levelSelected - 1000).ToString());
			else
				levelSelectLabel.text = levelSelectLabel.text.Replace("<LEVEL_NUMBER>", levelSelected.ToString());
            chapterOverall = false;
        }
        else {
            chapterOverall = true;
            levelSelectLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Overall");
        }

        levelPanel.transform.localPosition = new Vector3(-3000, 0, 0);
        levelPanel.alpha = 0;
        // levelOut was just cleared, and chapterOut is already false because the level list only
        // opens with the chapter list closed, so Confirm proceeds.
        ConfirmButtonPressed();
    }

	// Update is called once per frame
	void Update () {

        // Unity reports the Android back key as Escape, so back behaves like the close button.
        if (Input.GetKeyDown(KeyCode.Escape))
            CloseButtonPressed();
	}

    public void CloseButtonPressed() {
        controller.LBBackPressed();
        // The parent fades over 0.15 s and is destroyed at 0.2 s, after the fade has finished.
        TweenAlpha.Begin(transform.parent.gameObject, 0.15f, 0);
        Invoke("DestroySelf", 0.2f);
    }

	void DestroySelf(){
		GameObject.Destroy(transform.parent.gameObject);
	}
	
    public void LevelButtonPressed() {

        // Chapter 0 (overall, or nothing picked yet) has no level list to open.
        if (chapterSelected == 0)
            return;

        if (!levelOut && !chapterOut) {
            levelOut = true;

            // The social icon is hidden while the level list is open and comes back on re-enable.
            socialSprite.gameObject.SetActive(false);

            if (PlayerPrefs.GetInt("Sound", 0) == 0) {
                controller.buttonClick.pitch = 1.5f;
                controller.buttonClick.Play();
            }

            controller.FadeRGB();

            levelPanel.transform.localPosition = Vector3.zero;
            TweenAlpha.Begin(levelPanel.gameObject, 0.2f, 1);
        }
    }

    public void OtherLBPressed() {

        // Sound and fade run only in the "Menu" scene; the analytics event and platform UI run in
        // any scene.
        if (Application.loadedLevelName == "Menu") {
            controller.FadeRGB();

            if (PlayerPrefs.GetInt("Sound", 0) == 0) {
                controller.buttonClick.pitch = 1.5f;
                controller.buttonClick.Play();
            }
        }

        Kochava.FireEvent("OtherLBViewed", "Android");

        if (SystemInfo.deviceModel.Contains("Amazon")) {

            // The analytics call happens only when a GoogleAnalytics instance exists.
            if (GoogleAnalytics.instance != null) {
                GoogleAnalytics.LogEvent("OtherLBViewed", "Leaderboards", "GameCircle");
            }

            AGSLeaderboardsClient.ShowLeaderboardsOverlay();
        } else {

            if (GoogleAnalytics.instance != null) {
                GoogleAnalytics.LogEvent("OtherLBViewed", "Leaderboards", "GooglePlay");
            }

            PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
        }
    }

    public void ConfirmButtonPressed() {
		// Confirming is refused while either drop-down is open.
		if (!chapterOut && !levelOut)
		{
	        if (PlayerPrefs.GetInt("Sound", 0) == 0) {
	            controller.buttonClick.pitch = 1.5f;
	            controller.buttonClick.Play();
	        }
	
	        controller.FadeRGB();
	
	        //move background box
	        iTween.ScaleTo(controller.menuBacker,
	                       iTween.Hash("scale", new Vector3(1.165f, 1f, 1), "time", 0.3f, "easetype", iTween.EaseType.easeInOutExpo));
	
	        lbPanel.SetActive(true);
	
	        // The picker fades out over 0.1 s and is deactivated at 0.3 s, matching the 0.3 s
	        // background scale tween.
	        TweenAlpha.Begin(gameObject, 0.1f, 0);
	
	        backButton.SetActive(false);

            // Unlike the preload path, a board opened from the picker never deletes itself.
            lbPanel.GetComponent<LeaderboardController>().deleteSelf = false;

	        // gameOverall is tested first, so it wins even if chapterOverall is still set from an
	        // earlier pick. The option passed is 0 for the game, the chapter number for a chapter,
	        // or the level number (with its dark +1000 offset) for a level; dark picks add a
	        // fourth true argument.
	        if (gameOverall) {
				if(dark)
	            	lbPanel.GetComponent<LeaderboardController>().Init(0, false, true, true);
				else
					lbPanel.GetComponent<LeaderboardController>().Init(0, false, true);
	        }
	        else if (chapterOverall) {
				if(dark)
	            	lbPanel.GetComponent<LeaderboardController>().Init(chapterSelected, true, false, true);
				else
					lbPanel.GetComponent<LeaderboardController>().Init(chapterSelected, true, false);
	        }
	        else {
				if(dark)
					lbPanel.GetComponent<LeaderboardController>().Init(levelSelected, false, false, true);
				else
					lbPanel.GetComponent<LeaderboardController>().Init(levelSelected, false, false);
			}
	
	        Invoke("Hide", 0.3f);
		}
    }

    void Hide() {
        gameObject.SetActive(false);
    }
}
