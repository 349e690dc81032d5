/*
 * Runs the trail selection menu. Start loads the trail data and turns the unlock-all cheat into a
 * saved flag. Init sets the layout for the ad or no-ad case, spawns a preview of the saved trail
 * and builds the two grid pages. Each frame, Update moves the page dot and arrows from the grid's
 * scroll position, runs ResetTrails once each time opened turns true, and, while the Trails menu
 * shows, makes the preview follow a single moving touch. TrailClicked and UnlockAllPressed hide
 * the grid and slide in a detail or unlock-all panel, and DetailClosed and UnlockClosed reverse
 * this through timed Invoke calls, with menuMoving blocking new transitions until those timers
 * clear it. ResetTrails calls UnlockCheck, which writes each trail's unlock flag to PlayerPrefs,
 * counts the owned trails, reports the 50 and 100 percent achievements and re-inits every tile.
 */
using System.Collections;
using SimpleJSON;
using UnityEngine;

public class TrailPanelController : MonoBehaviour
{
	/// <summary>
	/// Shown by TrailClicked. Its TrailDetailController is given the clicked id, and DetailClosed
	/// destroys that controller's trailObject.
	/// </summary>
	public GameObject trailDetailPanel;

	public GameObject unlockAllPanel;

	/// <summary>
	/// Update compares this with resetOnce, so ResetTrails runs once each time this turns true
	/// rather than every frame.
	/// </summary>
	public bool opened;

	public GameObject mainDot;

	public GameObject panel1;

	public GameObject panel2;

	/// <summary>
	/// Holds page1 and page2. Update reads the local x of the grid's parent to tell which page is
	/// in view.
	/// </summary>
	public UIGrid grid;

	private GameObject page1;

	private GameObject page2;

	/// <summary>
	/// Static, so it is shared by every instance. Start fills it from the Data/trails text
	/// resource.
	/// </summary>
	public static JSONNode trailJSON;

	/// <summary>
	/// Guard against overlapping transitions. It is set when a panel opens or closes and cleared by
	/// MenuFix or at the end of UnlockTimed.
	/// </summary>
	private bool menuMoving;

	/// <summary>
	/// Y used for mainDot and otherDots: 200 in the ad layout and 150 in the compact one. Init and
	/// ResetTrails set it before Update uses it.
	/// </summary>
	private int mainDotY = 200;

	public MenuController controller;

	public GameObject[] bottomButtons;

	public GameObject unlockButton;

	public GameObject backButton;

	public bool detailOpen;

	/// <summary>
	/// Edge detector paired with opened. DelayFix also clears it, to force one more ResetTrails.
	/// </summary>
	private bool resetOnce;

	public GameObject dragTexture;

	/// <summary>
	/// Parent of the preview trail instance. It is parked at 2000,2000 while nothing touches the
	/// screen.
	/// </summary>
	public GameObject trailObject;

	public GameObject previewObject;

	public GameObject leftArrow;

	public GameObject rightArrow;

	/// <summary>
	/// Entries 0 and 1 are switched on and off by index, so the array needs at least two.
	/// </summary>
	public GameObject[] otherDots;

	public GameObject checkMark;

	private void Start()
	{
		TextAsset textAsset = (TextAsset)Resources.Load("Data/trails", typeof(TextAsset));
		trailJSON = JSON.Parse(textAsset.text);
		// Saves the cheat as AllTrailsUnlocked, so every later check only needs to read that
		// PlayerPrefs key.
		if (Cheats.EverythingUnlocked && PlayerPrefs.GetInt("AllTrailsUnlocked", 0) != 1)
		{
			PlayerPrefs.SetInt("AllTrailsUnlocked", 1);
		}
		if (PlayerPrefs.GetInt("AllTrailsUnlocked", 0) == 1)
		{
			unlockButton.SetActive(false);
		}
	}

	private void Update()
	{
		if (!detailOpen)
		{
			Transform parent = grid.transform.parent;
			// At -900 or further left the second page is in view: the dot moves to x 25 and only
			// the left arrow shows. Otherwise the dot sits at -25 and only the right arrow shows.
			if (parent.transform.localPosition.x <= -900f)
			{
				mainDot.transform.localPosition = new Vector3(25f, mainDotY);
				rightArrow.SetActive(false);
				leftArrow.SetActive(true);
			}
			else
			{
				mainDot.transform.localPosition = new Vector3(-25f, mainDotY);
				rightArrow.SetActive(true);
				leftArrow.SetActive(false);
			}
		}
		else
		{
			// While the detail view is open, every preview child is destroyed each frame, so the
			// preview stays empty. TrailUpdated, called from DelayBack, builds it again.
			foreach (Transform child in trailObject.transform)
			{
				Object.Destroy(child.gameObject);
			}
			rightArrow.SetActive(false);
			leftArrow.SetActive(false);
		}
		// Runs ResetTrails only on the frame where opened is true and resetOnce is still false,
		// then latches.
		if (opened && !resetOnce)
		{
			resetOnce = true;
			ResetTrails();
		}
		else if (!opened && resetOnce)
		{
			resetOnce = false;
		}
		// The touch handling below runs only while currentMenuShowing is exactly "Trails".
		if (!(controller.currentMenuShowing == "Trails"))
		{
			return;
		}
		if (Input.touchCount <= 0)
		{
			// With no touch, the preview is moved to world position 2000,2000, out of view, unless
			// it is already there.
			if (trailObject.transform.position.x < 2000f)
			{
				trailObject.transform.position = new Vector3(2000f, 2000f, 0f);
			}
		}
		else if (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Moved)
		{
			// Converts the pointer position to world space through the current UI camera and
			// places the preview there at z 0.1.
			Vector3 finger = UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition);
			trailObject.transform.position = new Vector3(finger.x, finger.y, 0.1f);
		}
	}

	public void Init()
	{
		if (PlayerPrefs.GetInt("AllTrailsUnlocked", 0) == 1)
		{
			unlockButton.SetActive(false);
		}
		// Compact layout when the tutorial is unfinished, ads are removed or ads are off. Buttons
		// go to y 80, dots to 150 and the preview to 75. The other branch uses 150, 200 and 150.
		if (PlayerPrefs.GetInt("TutorialFinished", 0) == 0 || PlayerPrefs.GetInt("RemoveAds", 0) == 1 || !NetworkManager.ShowAds)
		{
			backButton.transform.localPosition = new Vector3(110f, 80f, -100f);
			unlockButton.transform.localPosition = new Vector3(-110f, 80f, -100f);
			mainDotY = 150;
			previewObject.transform.localPosition = new Vector3(0f, 75f, 0f);
			foreach (GameObject dot in otherDots)
			{
				// Only y changes. Each dot keeps its own x and z.
				dot.transform.localPosition = new Vector3(dot.transform.localPosition.x, mainDotY, dot.transform.localPosition.z);
			}
		}
		else
		{
			mainDotY = 200;
			backButton.transform.localPosition = new Vector3(110f, 150f, -100f);
			unlockButton.transform.localPosition = new Vector3(-110f, 150f, -100f);
			previewObject.transform.localPosition = new Vector3(0f, 150f, 0f);
			foreach (GameObject dot in otherDots)
			{
				dot.transform.localPosition = new Vector3(dot.transform.localPosition.x, mainDotY, dot.transform.localPosition.z);
			}
		}
		// Loads the prefab named by the saved id, so id 3 loads "Trails/3".
		GameObject trail = (GameObject)Object.Instantiate(Resources.Load("Trails/" + PlayerPrefs.GetInt("TrailSaved", 0)));
		trail.transform.parent = trailObject.transform;
		trailObject.transform.localPosition = new Vector3(2000f, 2000f, 0f);
		// A start colour with alpha 0 is replaced with white on the root and on each direct child.
		// Each of those must carry a ParticleSystem for these lines to work.
		if (trail.GetComponent<ParticleSystem>().startColor.a == 0f)
		{
			trail.GetComponent<ParticleSystem>().startColor = Color.white;
		}
		foreach (Transform child in trail.transform)
		{
			if (child.gameObject.GetComponent<ParticleSystem>().startColor.a == 0f)
			{
				child.gameObject.GetComponent<ParticleSystem>().startColor = Color.white;
			}
		}
		// Ids 0, 7, 9, 10, 11, 12, 21, 23 and 25 get scale 400, and all other ids get scale 1.
		switch (PlayerPrefs.GetInt("TrailSaved", 0))
		{
		case 7:
		case 9:
		case 10:
		case 11:
		case 12:
		case 21:
		case 23:
		case 25:
		case 0:
			trail.transform.localScale = new Vector3(400f, 400f, 400f);
			break;
		default:
			trail.transform.localScale = new Vector3(1f, 1f, 1f);
			break;
		}
		trail.transform.localPosition = new Vector3(0f, 0f, 0f);
		trail.transform.localRotation = Quaternion.Euler(270f, 0f, 0f);
		trail.SetActive(true);
		// Both pages are cloned under the grid and then laid out by Reposition. UnlockCheck later
		// walks their children, so this must run before any ResetTrails.
		page1 = (GameObject)Object.Instantiate(panel1);
		page1.transform.parent = grid.transform;
		page1.transform.localScale = Vector3.one;
		page1.transform.localPosition = Vector3.zero;
		page2 = (GameObject)Object.Instantiate(panel2);
		page2.transform.parent = grid.transform;
		page2.transform.localScale = Vector3.one;
		page2.transform.localPosition = Vector3.zero;
		grid.Reposition();
		// The menu is deactivated only after everything is built, so the pages exist even when
		// another menu is showing.
		if (controller.currentMenuShowing != "Trails")
		{
			base.gameObject.SetActive(false);
		}
	}

	private void ColorTo()
	{
		// Tweens the menu background to grey 0.4 over 0.2 seconds.
		TweenColor.Begin(controller.backgroundColor.gameObject, 0.2f, new Color(0.4f, 0.4f, 0.4f));
	}

	private void ResetTrails()
	{
		// Same layout choice as Init. It is repeated here because the ad conditions can change
		// between openings.
		if (PlayerPrefs.GetInt("TutorialFinished", 0) == 0 || PlayerPrefs.GetInt("RemoveAds", 0) == 1 || !NetworkManager.ShowAds)
		{
			backButton.transform.localPosition = new Vector3(110f, 80f, -100f);
			unlockButton.transform.localPosition = new Vector3(-110f, 80f, -100f);
			mainDotY = 150;
			previewObject.transform.localPosition = new Vector3(0f, 75f, 0f);
			foreach (GameObject dot in otherDots)
			{
				dot.transform.localPosition = new Vector3(dot.transform.localPosition.x, mainDotY, dot.transform.localPosition.z);
			}
		}
		else
		{
			mainDotY = 200;
			backButton.transform.localPosition = new Vector3(110f, 150f, -100f);
			unlockButton.transform.localPosition = new Vector3(-110f, 150f, -100f);
			previewObject.transform.localPosition = new Vector3(0f, 150f, 0f);
			foreach (GameObject dot in otherDots)
			{
				dot.transform.localPosition = new Vector3(dot.transform.localPosition.x, mainDotY, dot.transform.localPosition.z);
			}
		}
		// Unlock flags and tiles are refreshed before the unlock button is hidden or the buttons
		// fade in.
		UnlockCheck();
		if (PlayerPrefs.GetInt("AllTrailsUnlocked", 0) == 1)
		{
			unlockButton.SetActive(false);
		}
		// Waits 0.2 seconds, then FadeButtons fades the buttons in and greys the background.
		Invoke("FadeButtons", 0.2f);
	}

	private void FadeButtons()
	{
		// The unlock button is faded in only while not everything is unlocked. The back button
		// always fades in.
		if (PlayerPrefs.GetInt("AllTrailsUnlocked", 0) != 1)
		{
			TweenAlpha.Begin(unlockButton, 0.2f, 1f);
		}
		TweenAlpha.Begin(backButton, 0.2f, 1f);
		ColorTo();
	}

	public void TrailUpdated()
	{
		// Clears the old preview, then repeats Init's preview steps without building pages.
		// Object.Destroy is deferred to the end of the frame, so the old children still exist
		// while the new one is added.
		foreach (Transform child in trailObject.transform)
		{
			Object.Destroy(child.gameObject);
		}
		GameObject trail = (GameObject)Object.Instantiate(Resources.Load("Trails/" + PlayerPrefs.GetInt("TrailSaved", 0)));
		trail.transform.parent = trailObject.transform;
		trailObject.transform.localPosition = new Vector3(2000f, 2000f, 0f);
		if (trail.GetComponent<ParticleSystem>().startColor.a == 0f)
		{
			trail.GetComponent<ParticleSystem>().startColor = Color.white;
		}
		foreach (Transform child in trail.transform)
		{
			if (child.gameObject.GetComponent<ParticleSystem>().startColor.a == 0f)
			{
				child.gameObject.GetComponent<ParticleSystem>().startColor = Color.white;
			}
		}
		switch (PlayerPrefs.GetInt("TrailSaved", 0))
		{
		case 7:
		case 9:
		case 10:
		case 11:
		case 12:
		case 21:
		case 23:
		case 25:
		case 0:
			trail.transform.localScale = new Vector3(400f, 400f, 400f);
			break;
		default:
			trail.transform.localScale = new Vector3(1f, 1f, 1f);
			break;
		}
		trail.transform.localPosition = new Vector3(0f, 0f, 0f);
		trail.transform.localRotation = Quaternion.Euler(270f, 0f, 0f);
		trail.SetActive(true);
	}

	public void TrailClicked(int id)
	{
		// Ignored while another transition runs.
		if (!menuMoving)
		{
			menuMoving = true;
			controller.currentMenuShowing = "TrailDetail";
			if (PlayerPrefs.GetInt("Sound", 0) == 0)
			{
				controller.buttonClick.pitch = 1.5f;
				controller.buttonClick.Play();
			}
			detailOpen = true;
			dragTexture.SetActive(false);
			controller.FadeRGB();
			// Stops any running tween on the backer, resets it to 1500 above its rest point and
			// slides it to zero linearly over 0.3 seconds.
			iTween.Stop(controller.menuBacker);
			controller.menuBacker.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
			controller.menuBacker.transform.localPosition = new Vector3(0f, 1500f, 0f);
			controller.menuBacker.transform.localScale = Vector3.one;
			controller.menuBacker.SetActive(true);
			iTween.MoveTo(controller.menuBacker, iTween.Hash("islocal", true, "position", Vector3.zero, "time", 0.3f, "easetype", iTween.EaseType.linear));
			otherDots[0].SetActive(false);
			otherDots[1].SetActive(false);
			mainDot.SetActive(false);
			foreach (Transform child in grid.transform)
			{
				// Fades every grid page to alpha 0 in 0.1 seconds, which hides the tiles without
				// deactivating them.
				TweenAlpha.Begin(child.gameObject, 0.1f, 0f);
			}
			unlockButton.SetActive(false);
			trailDetailPanel.SetActive(true);
			// The detail panel gets the id before it becomes visible.
			trailDetailPanel.GetComponent<TrailDetailController>().Init(id);
			// Timeline: the panel fades in at 0.3 seconds over 0.2 seconds, and MenuFix clears
			// menuMoving at 0.5.
			Invoke("TrailDelay", 0.3f);
		}
	}

	private void TrailDelay()
	{
		TweenAlpha.Begin(trailDetailPanel, 0.2f, 1f);
		Invoke("MenuFix", 0.2f);
	}

	private void MenuFix()
	{
		menuMoving = false;
	}

	public void UnlockAllPressed()
	{
		if (PlayerPrefs.GetInt("Sound", 0) == 0)
		{
			controller.buttonClick.pitch = 1.5f;
			controller.buttonClick.Play();
		}
		controller.FadeRGB();
		// The button is hidden before the coroutine starts, whether or not the coroutine's
		// menuMoving guard lets it run.
		unlockButton.SetActive(false);
		if (GoogleAnalytics.instance != null)
		{
			GoogleAnalytics.LogScreen("UnlockAllTrails");
		}
		StartCoroutine(UnlockTimed());
	}

	/// <summary>
	/// Does nothing if menuMoving is already set. Otherwise it opens the unlock-all panel with the
	/// same backer slide as TrailClicked.
	/// </summary>
	private IEnumerator UnlockTimed()
	{
		if (!menuMoving)
		{
			menuMoving = true;
			detailOpen = true;
			controller.currentMenuShowing = "TrailDetailU";
			previewObject.SetActive(false);
			iTween.Stop(controller.menuBacker);
			controller.menuBacker.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
			controller.menuBacker.transform.localPosition = new Vector3(0f, 1500f, 0f);
			controller.menuBacker.SetActive(true);
			iTween.MoveTo(controller.menuBacker, iTween.Hash("islocal", true, "position", Vector3.zero, "time", 0.3f, "easetype", iTween.EaseType.linear));
			otherDots[0].SetActive(false);
			otherDots[1].SetActive(false);
			mainDot.SetActive(false);
			foreach (Transform child in grid.transform)
			{
				TweenAlpha.Begin(child.gameObject, 0.1f, 0f);
			}
			unlockAllPanel.SetActive(true);
			// The panel is active at 0 seconds, fades in from 0.3, and menuMoving clears at 0.6.
			yield return new WaitForSeconds(0.3f);
			TweenAlpha.Begin(unlockAllPanel, 0.2f, 1f);
			yield return new WaitForSeconds(0.3f);
			menuMoving = false;
		}
	}

	public void UnlockClosed()
	{
		// Sets menuMoving without checking it first. DelayFix runs at 0.2 seconds, DelayBack at
		// 0.3, and MenuFix clears the flag at 0.6.
		menuMoving = true;
		controller.currentMenuShowing = "Trails";
		if (PlayerPrefs.GetInt("Sound", 0) == 0)
		{
			controller.buttonClick.pitch = 1.2f;
			controller.buttonClick.Play();
		}
		Invoke("DelayFix", 0.2f);
		Invoke("DelayBack", 0.3f);
		controller.FadeRGB();
		TweenAlpha.Begin(unlockAllPanel, 0.1f, 0f);
	}

	public void DetailClosed()
	{
		if (!menuMoving)
		{
			menuMoving = true;
			if (PlayerPrefs.GetInt("Sound", 0) == 0)
			{
				controller.buttonClick.pitch = 1.2f;
				controller.buttonClick.Play();
			}
			controller.FadeRGB();
			backButton.SetActive(true);
			// Removes the trail instance held by the detail controller, which this object's own
			// Update does not clear.
			if (trailDetailPanel.GetComponent<TrailDetailController>().trailObject != null)
			{
				Object.Destroy(trailDetailPanel.GetComponent<TrailDetailController>().trailObject);
			}
			// Same close timeline as UnlockClosed. The panel fades out in 0.1 seconds before
			// DelayBack deactivates it.
			Invoke("DelayFix", 0.2f);
			Invoke("DelayBack", 0.3f);
			TweenAlpha.Begin(trailDetailPanel, 0.1f, 0f);
		}
	}

	private void DelayFix()
	{
		// Clearing resetOnce while opened is still true makes the next Update run ResetTrails
		// again. That redoes the layout and rechecks unlocks after the panel closes.
		detailOpen = false;
		resetOnce = false;
	}

	private void DelayBack()
	{
		controller.currentMenuShowing = "Trails";
		// Clears the static MenuController.menuMoving, which is a different flag from this class's
		// menuMoving field.
		MenuController.menuMoving = false;
		dragTexture.SetActive(true);
		previewObject.SetActive(true);
		otherDots[0].SetActive(true);
		otherDots[1].SetActive(true);
		mainDot.SetActive(true);
		unlockButton.SetActive(true);
		// Rebuilds the preview from TrailSaved as it stands now.
		TrailUpdated();
		foreach (Transform child in grid.transform)
		{
			TweenAlpha.Begin(child.gameObject, 0.2f, 1f);
		}
		// This object's menuMoving clears 0.3 seconds after the grid starts fading back in.
		Invoke("MenuFix", 0.3f);
		trailDetailPanel.SetActive(false);
		unlockAllPanel.SetActive(false);
	}

	private void UnlockCheck()
	{
		// Trail 0 is always owned, so the count starts at 1.
		int owned = 1;
		if (PlayerPrefs.GetInt("Trail0Unlocked", 0) != 1)
		{
			PlayerPrefs.SetInt("Trail0Unlocked", 1);
		}
		// Most blocks count a trail when its condition or AllTrailsUnlocked holds now, not when
		// its stored flag is set. A trail flagged earlier whose condition no longer holds is not
		// counted.
		if (PlayerPrefs.GetInt("VIP", 0) == 1 || PlayerPrefs.GetInt("AllTrailsUnlocked", 0) == 1)
		{
			owned++;
			if (PlayerPrefs.GetInt("Trail1Unlocked", 0) != 1)
			{
				PlayerPrefs.SetInt("Trail1Unlocked", 1);
			}
		}
		if (GetLevelMedal.IsChapterFinished(2) || PlayerPrefs.GetInt("AllTrailsUnlocked", 0) == 1)
		{
			owned++;
			if (PlayerPrefs.GetInt("Trail2Unlocked", 0) != 1)
			{
				PlayerPrefs.SetInt("Trail2Unlocked", 1);
			}
		}
		if (GetLevelMedal.IsChapterFinished(1) || PlayerPrefs.GetInt("AllTrailsUnlocked", 0) == 1)
		{
			owned++;
			if (PlayerPrefs.GetInt("Trail3Unlocked", 0) != 1)
			{
				PlayerPrefs.SetInt("Trail3Unlocked", 1);
			}
		}
		if (GetLevelMedal.IsChapterFinished(3) || PlayerPrefs.GetInt("AllTrailsUnlocked", 0) == 1)
		{
			owned++;
			if (PlayerPrefs.GetInt("Trail4Unlocked", 0) != 1)
			{
				PlayerPrefs.SetInt("Trail4Unlocked", 1);
			}
		}
		if (GetLevelMedal.IsChapterFinished(5) || PlayerPrefs.GetInt("AllTrailsUnlocked", 0) == 1)
		{
			owned++;
			if (PlayerPrefs.GetInt("Trail5Unlocked", 0) != 1)
			{
				PlayerPrefs.SetInt("Trail5Unlocked", 1);
			}
		}
		if (PlayerPrefs.GetInt("Level10MSeconds", 0) == 1 || PlayerPrefs.GetInt("AllTrailsUnlocked", 0) == 1)
		{
			owned++;
			if (PlayerPrefs.GetInt("Trail6Unlocked", 0) != 1)
			{
				PlayerPrefs.SetInt("Trail6Unlocked", 1);
			}
		}
		if (GetLevelMedal.IsChapterFinished(4) || PlayerPrefs.GetInt("AllTrailsUnlocked", 0) == 1)
		{
			owned++;
			if (PlayerPrefs.GetInt("Trail7Unlocked", 0) != 1)
			{
				PlayerPrefs.SetInt("Trail7Unlocked", 1);
			}
		}
		if (PlayerPrefs.GetInt("Level60Seconds", 0) == 1 || PlayerPrefs.GetInt("AllTrailsUnlocked", 0) == 1)
		{
			owned++;
			if (PlayerPrefs.GetInt("Trail8Unlocked", 0) != 1)
			{
				PlayerPrefs.SetInt("Trail8Unlocked", 1);
			}
		}
		if (PlayerPrefs.GetInt("Trail9Unlocked", 0) != 1)
		{
			// Trails 9 to 11 are counted by their stored flag once set, so they stay counted even
			// if medal totals drop. Here bronze, silver and gold together must reach 120.
			int medals = PlayerPrefs.GetInt("TotalBronze", 0) + PlayerPrefs.GetInt("TotalSilver", 0) + PlayerPrefs.GetInt("TotalGold", 0);
			if (medals >= 120 || PlayerPrefs.GetInt("AllTrailsUnlocked", 0) == 1)
			{
				owned++;
				PlayerPrefs.SetInt("Trail9Unlocked", 1);
			}
		}
		else
		{
			owned++;
		}
		if (PlayerPrefs.GetInt("Trail10Unlocked", 0) != 1)
		{
			// Silver and gold together must reach 120.
			int silversAndGolds = PlayerPrefs.GetInt("TotalSilver", 0) + PlayerPrefs.GetInt("TotalGold", 0);
			if (silversAndGolds >= 120 || PlayerPrefs.GetInt("AllTrailsUnlocked", 0) == 1)
			{
				owned++;
				PlayerPrefs.SetInt("Trail10Unlocked", 1);
			}
		}
		else
		{
			owned++;
		}
		if (PlayerPrefs.GetInt("Trail11Unlocked", 0) != 1)
		{
			// Gold alone must reach 120.
			int golds = PlayerPrefs.GetInt("TotalGold", 0);
			if (golds >= 120 || PlayerPrefs.GetInt("AllTrailsUnlocked", 0) == 1)
			{
				owned++;
				PlayerPrefs.SetInt("Trail11Unlocked", 1);
			}
		}
		else
		{
			owned++;
		}
		if (PlayerPrefs.GetInt("Chapter6SingleDone", 0) == 1 || PlayerPrefs.GetInt("AllTrailsUnlocked", 0) == 1)
		{
			owned++;
			if (PlayerPrefs.GetInt("Trail12Unlocked", 0) != 1)
			{
				PlayerPrefs.SetInt("Trail12Unlocked", 1);
			}
		}
		if (PlayerPrefs.GetInt("Chapter2SingleDone", 0) == 1 || PlayerPrefs.GetInt("AllTrailsUnlocked", 0) == 1)
		{
			owned++;
			if (PlayerPrefs.GetInt("Trail13Unlocked", 0) != 1)
			{
				PlayerPrefs.SetInt("Trail13Unlocked", 1);
			}
		}
		if (PlayerPrefs.GetInt("Missile5Seconds", 0) == 1 || PlayerPrefs.GetInt("AllTrailsUnlocked", 0) == 1)
		{
			owned++;
			if (PlayerPrefs.GetInt("Trail14Unlocked", 0) != 1)
			{
				PlayerPrefs.SetInt("Trail14Unlocked", 1);
			}
		}
		if (PlayerPrefs.GetInt("MissileChase4", 0) == 1 || PlayerPrefs.GetInt("AllTrailsUnlocked", 0) == 1)
		{
			owned++;
			if (PlayerPrefs.GetInt("Trail15Unlocked", 0) != 1)
			{
				PlayerPrefs.SetInt("Trail15Unlocked", 1);
			}
		}
		if (PlayerPrefs.GetInt("Top1000LB", 0) == 1 || PlayerPrefs.GetInt("AllTrailsUnlocked", 0) == 1)
		{
			owned++;
			if (PlayerPrefs.GetInt("Trail16Unlocked", 0) != 1)
			{
				PlayerPrefs.SetInt("Trail16Unlocked", 1);
			}
		}
		if (PlayerPrefs.GetInt("Chapter1SingleDone", 0) == 1 || PlayerPrefs.GetInt("AllTrailsUnlocked", 0) == 1)
		{
			owned++;
			if (PlayerPrefs.GetInt("Trail17Unlocked", 0) != 1)
			{
				PlayerPrefs.SetInt("Trail17Unlocked", 1);
			}
		}
		if (PlayerPrefs.GetInt("Chapter5SingleDone", 0) == 1 || PlayerPrefs.GetInt("AllTrailsUnlocked", 0) == 1)
		{
			owned++;
			if (PlayerPrefs.GetInt("Trail18Unlocked", 0) != 1)
			{
				PlayerPrefs.SetInt("Trail18Unlocked", 1);
			}
		}
		if (PlayerPrefs.GetInt("WallDeaths", 0) >= 250 || PlayerPrefs.GetInt("AllTrailsUnlocked", 0) == 1)
		{
			owned++;
			if (PlayerPrefs.GetInt("Trail19Unlocked", 0) != 1)
			{
				PlayerPrefs.SetInt("Trail19Unlocked", 1);
			}
		}
		if (PlayerPrefs.GetInt("Deaths", 0) >= 1000 || PlayerPrefs.GetInt("AllTrailsUnlocked", 0) == 1)
		{
			owned++;
			if (PlayerPrefs.GetInt("Trail20Unlocked", 0) != 1)
			{
				PlayerPrefs.SetInt("Trail20Unlocked", 1);
			}
		}
		if (PlayerPrefs.GetInt("PlayTime", 0) >= 18000 || PlayerPrefs.GetInt("AllTrailsUnlocked", 0) == 1)
		{
			owned++;
			if (PlayerPrefs.GetInt("Trail21Unlocked", 0) != 1)
			{
				PlayerPrefs.SetInt("Trail21Unlocked", 1);
			}
		}
		if (PlayerPrefs.GetInt("Chapter3SingleDone", 0) == 1 || PlayerPrefs.GetInt("AllTrailsUnlocked", 0) == 1)
		{
			owned++;
			if (PlayerPrefs.GetInt("Trail22Unlocked", 0) != 1)
			{
				PlayerPrefs.SetInt("Trail22Unlocked", 1);
			}
		}
		if (FB.IsLoggedIn || PlayerPrefs.GetInt("AllTrailsUnlocked", 0) == 1)
		{
			owned++;
			if (PlayerPrefs.GetInt("Trail23Unlocked", 0) != 1 || PlayerPrefs.GetInt("AllTrailsUnlocked", 0) == 1)
			{
				PlayerPrefs.SetInt("Trail23Unlocked", 1);
			}
		}
		if (PlayerPrefs.GetInt("TotalAttempts", 0) >= 1000 || PlayerPrefs.GetInt("AllTrailsUnlocked", 0) == 1)
		{
			owned++;
			if (PlayerPrefs.GetInt("Trail24Unlocked", 0) != 1)
			{
				PlayerPrefs.SetInt("Trail24Unlocked", 1);
			}
		}
		if (PlayerPrefs.GetInt("Chapter4SingleDone", 0) == 1 || PlayerPrefs.GetInt("AllTrailsUnlocked", 0) == 1)
		{
			owned++;
			if (PlayerPrefs.GetInt("Trail25Unlocked", 0) != 1)
			{
				PlayerPrefs.SetInt("Trail25Unlocked", 1);
			}
		}
		if (GetLevelMedal.IsChapterFinished(6) || PlayerPrefs.GetInt("AllTrailsUnlocked", 0) == 1)
		{
			owned++;
			if (PlayerPrefs.GetInt("Trail26Unlocked", 0) != 1)
			{
				PlayerPrefs.SetInt("Trail26Unlocked", 1);
			}
		}
		if (PlayerPrefs.GetInt("SharedVideoReplay", 0) == 1 || PlayerPrefs.GetInt("AllTrailsUnlocked", 0) == 1)
		{
			owned++;
			if (PlayerPrefs.GetInt("Trail27Unlocked", 0) != 1)
			{
				PlayerPrefs.SetInt("Trail27Unlocked", 1);
			}
		}
		if (PlayerPrefs.GetInt("CreditsViewed", 0) == 1 || PlayerPrefs.GetInt("AllTrailsUnlocked", 0) == 1)
		{
			owned++;
			if (PlayerPrefs.GetInt("Trail28Unlocked", 0) != 1)
			{
				PlayerPrefs.SetInt("Trail28Unlocked", 1);
			}
		}
		// Percentage of trails owned, against Constants.totalTrails minus 2. owned starts at 1 for
		// trail 0, which is always granted, and gains one per satisfied condition. With
		// totalTrails at 31, for example, 14 owned gives round(100 * 14 / 29) = 48, just under the
		// 50 milestone. The ratio can go past 100 when every condition holds, and the count is not
		// capped.
		int ownedPercent = Mathf.RoundToInt(100f * ((float)owned / (float)(Constants.totalTrails - 2)));
		PlayerPrefs.SetInt("TrailsOwnedPerc", ownedPercent);
		PlayerPrefs.SetInt("TrailsOwned", owned);
		// Reports to Play Games when the user is authenticated, otherwise to AGSClient if it is
		// ready, and repeats the report on every call. Analytics and the notification fire only
		// once, guarded by Trails50Done.
		if (ownedPercent >= 50 || PlayerPrefs.GetInt("AllTrailsUnlocked", 0) == 1)
		{
			if (Social.localUser.authenticated)
			{
				GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("PLAY_GAMES_ACHIEVEMENT_ID_TRAILS_50", 100.0, null);
			}
			else if (AGSClient.IsServiceReady())
			{
				AGSAchievementsClient.UpdateAchievementProgress("trails50", 100f);
			}
			if (PlayerPrefs.GetInt("Trails50Done", 0) != 1)
			{
				PlayerPrefs.SetInt("Trails50Done", 1);
				if (GoogleAnalytics.instance != null)
				{
					GoogleAnalytics.LogEvent("TrophyUnlocked", "Trophies", "Too_Many_Options");
				}
				// Shows no 50 percent notification when everything was unlocked at once. The 100
				// percent notification below has no such check.
				if (PlayerPrefs.GetInt("AllTrailsUnlocked", 0) != 1)
				{
					NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_TrophyUnlocked"), "toomanyoptions");
				}
			}
		}
		if (ownedPercent >= 100 || PlayerPrefs.GetInt("AllTrailsUnlocked", 0) == 1)
		{
			if (Social.localUser.authenticated)
			{
				GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("PLAY_GAMES_ACHIEVEMENT_ID_TRAILS_100", 100.0, null);
			}
			else if (AGSClient.IsServiceReady())
			{
				AGSAchievementsClient.UpdateAchievementProgress("trails100", 100f);
			}
			if (PlayerPrefs.GetInt("Trails100Done", 0) != 1)
			{
				PlayerPrefs.SetInt("Trails100Done", 1);
				if (GoogleAnalytics.instance != null)
				{
					GoogleAnalytics.LogEvent("TrophyUnlocked", "Trophies", "Bling_Bling");
				}
				NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_TrophyUnlocked"), "blingbling");
			}
		}
		// Refreshes every tile after the flags above are written, so the tiles read the newly
		// granted unlocks. page1 and page2 must already exist from Init, or this line fails.
		foreach (Transform item in page1.transform)
		{
			item.GetComponent<TrailObject>().Init();
		}
		foreach (Transform item2 in page2.transform)
		{
			item2.GetComponent<TrailObject>().Init();
		}
	}
}
