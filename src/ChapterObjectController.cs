// The game's own class: one chapter panel of the menu's chapter select (MenuController.ChapterInit
// spawns one a chapter). It shows the chapter's state from the saved progress, tells the menu when it
// becomes the centred panel (background colour, dots, the unlock-chapter button) and turns the
// player's tap into the menu's MoveTo or ChapterSelected.
using UnityEngine;

public class ChapterObjectController : MonoBehaviour {

	public int chapter;

	public UILabel chapterLabel;
	public UILabel goldLabel;
	public UILabel silverLabel;
	public UILabel bronzeLabel;
	public GameObject lockSprite;
	public GameObject finishedSprite;
	public GameObject darkFinishedSprite;

	// Width of one panel in the chapter scroll view, as MenuController's SpringPanel targets use it.
	private const float panelWidth = 450f;

	private MenuController menu;
	private bool locked;
	private bool centred;
	private string menuShown;

	void Start ()
	{
		menu = FindObjectOfType(typeof(MenuController)) as MenuController;
		ChapterPanelInit();
	}

	/// <summary>
	/// Reads the chapter's state again. A chapter is open when it is the first, when it was bought
	/// (ChapterNUnlocked), when the previous chapter's last level has a time, or with the unlock
	/// cheat; the same rule LevelObjectController applies to the chapter's first level.
	/// </summary>
	public void ChapterPanelInit ()
	{
		int first = (chapter - 1) * 20 + 1;
		locked = chapter > 1
			&& PlayerPrefs.GetInt("Chapter" + chapter + "Unlocked", 0) != 1
			&& GetLevelMedal.GetMedalOnLevel(first - 1) <= 0
			&& !Cheats.EverythingUnlocked;

		int gold = 0;
		int silver = 0;
		int bronze = 0;
		for (int level = first; level < first + 20; level++) {
			switch (GetLevelMedal.GetMedalOnLevel(level)) {
			case 4:
				gold++;
				break;
			case 3:
				silver++;
				break;
			case 2:
				bronze++;
				break;
			}
		}

		chapterLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Chapter").Replace("<CHAPTER_NUMBER>", chapter.ToString());
		goldLabel.text = string.Empty + gold;
		silverLabel.text = string.Empty + silver;
		bronzeLabel.text = string.Empty + bronze;
		lockSprite.SetActive(locked);
		finishedSprite.SetActive(GetLevelMedal.IsChapterFinished(chapter));
		darkFinishedSprite.SetActive(PlayerPrefs.GetInt("Chapter" + chapter + "XFinished", 0) == 1);

		if (centred) {
			UpdateUnlockButton();
		}
	}

	void Update ()
	{
		if (menu == null) {
			return;
		}
		// Centred once the scroll view has come to rest on this panel; told again when the menu
		// changes screen (FadeToColor itself skips a chapter it already shows).
		float target = (chapter - 1) * -panelWidth;
		if (Mathf.Abs(menu.chapterSelectScrollview.transform.localPosition.x - target) >= 10f) {
			centred = false;
			return;
		}
		if (!centred || menuShown != menu.currentMenuShowing) {
			centred = true;
			menuShown = menu.currentMenuShowing;
			menu.StartCoroutine(menu.FadeToColor(chapter - 1));
			UpdateUnlockButton();
		}
	}

	/// <summary>
	/// While the chapter select shows, the unlock-chapter button (chapterSelectBottomButtons[1])
	/// offers the centred chapter when it is locked, and MenuController.chapterToBuy names it.
	/// </summary>
	private void UpdateUnlockButton ()
	{
		if (menu.currentMenuShowing != "ChapterSelect" || menu.chapterSelectBottomButtons.Length < 2) {
			return;
		}
		GameObject unlockButton = menu.chapterSelectBottomButtons[1];
		if (locked) {
			MenuController.chapterToBuy = chapter;
			unlockButton.SetActive(true);
			// Same row as the back button, which sits higher when a banner ad shows.
			float y = 80;
			if (PlayerPrefs.GetInt("TutorialFinished", 0) != 0 && PlayerPrefs.GetInt("RemoveAds", 0) != 1 && NetworkManager.ShowAds) {
				y = 150;
			}
			unlockButton.transform.localPosition = new Vector3(unlockButton.transform.localPosition.x, y, unlockButton.transform.localPosition.z);
		} else {
			MenuController.chapterToBuy = 0;
			unlockButton.SetActive(false);
		}
	}

	public void OnClick ()
	{
		if (menu == null) {
			return;
		}
		if (!centred) {
			menu.MoveTo(chapter);
		} else if (!locked) {
			menu.StartCoroutine(menu.ChapterSelected(chapter));
		}
	}
}
