// Trails and trophies: the trails panel of the menu (unlocks by progress, select, details, buying) with
// the chosen trail in the next level, and trophies counted in the game and shown in the menu.
using System.Linq;
using UnityEngine;
using Xunit;

public class TrailTrophyTests : GameTest
{
	static TrailObject Tile(int id) { return Object.FindObjectsOfType<TrailObject>().Single(t => t.ID == id); }

	static TrailDetailController OpenLockedTrail(int id)
	{
		Input("tap MenuController.TrailsPressed", "wait 1.5", "tap TrailObject@Trail" + id + ".Clicked", "wait 1");
		return Object.FindObjectOfType<TrailDetailController>();
	}

	[Fact]
	public void TrailsPanelShowsWhichTrailsProgressUnlocked()
	{
		BootToMenu(("Chapter1Finished", 1), ("WallDeaths", 250));
		Input("tap MenuController.TrailsPressed", "wait 1.5");
		Assert.Equal(29, Object.FindObjectsOfType<TrailObject>().Length);
		Assert.All(new[] { 0, 3, 19 }, id => Assert.True(Tile(id).unlocked && !Tile(id).locked.activeSelf));
		Assert.All(new[] { 2, 20, 28 }, id => Assert.True(!Tile(id).unlocked && Tile(id).locked.activeSelf));
		Assert.Equal(1, PlayerPrefs.GetInt("Trail3Unlocked"));
		Assert.Equal(3, PlayerPrefs.GetInt("TrailsOwned"));
	}

	[Fact]
	public void AnEarnedTrailSelectedFollowsTheFingerInTheNextLevel()
	{
		BootToMenu(("Chapter1Finished", 1), ("Lives", Constants.MaxLives));
		Input("tap MenuController.TrailsPressed", "wait 1.5", "tap TrailObject@Trail3.Clicked", "wait 0.5");
		Assert.Equal(3, PlayerPrefs.GetInt("TrailSaved"));
		Input("tap MenuController.BackPressed", "wait 1.5", "tap MenuController.PlayPressed", "wait 3");
		Assert.Equal("Game", Application.loadedLevelName);
		Input("touch 288 456", "tap StartPress.NowPress", "wait 0.1", "touch 320 456");
		Assert.Contains("Player(Clone)\n  Trail\n    3(Clone)\n", Show());
	}

	[Fact]
	public void ALockedTrailTellsHowToUnlockIt()
	{
		BootToMenu(("WallDeaths", 100));
		TrailDetailController detail = OpenLockedTrail(19);
		Assert.Equal("TrailDetail", Object.FindObjectOfType<MenuController>().currentMenuShowing);
		Assert.Equal("Confetti", detail.titleLabel.text);
		Assert.Equal("Die on walls 250 times. [fff151](40%)[-]", detail.descLabel.text);
		Assert.True(detail.purchaseButton.activeSelf);
	}

	[Fact]
	public void BuyingATrailAnswersUnpaidAndLeavesItLocked()
	{
		BootToMenu();
		TrailDetailController detail = OpenLockedTrail(14);
		Assert.Equal("$0.99", detail.priceLabel.text);
		Input("tap TrailDetailController.ButtonPressed", "wait 1");
		Assert.Equal(0, PlayerPrefs.GetInt("Trail14Unlocked"));
		Assert.Equal(0, PlayerPrefs.GetInt("MadeAnyPurchase"));
		Assert.False(Tile(14).unlocked);
	}

	[Fact]
	public void DyingOnWallsEnoughTimesUnlocksTheTrophyWithANotice()
	{
		BootLevel(1);
		PlayerPrefs.SetInt("WallDeaths", 249);
		Input("wait 2", "touch 288 456", "tap StartPress.NowPress", "wait 0.1");
		for (int x = 320; x <= 640; x += 32) Input("touch " + x + " 456");
		Input("touch 640 488", "touch 640 520", "touch 640 552", "touch 640 584", "wait 0.5");
		Assert.Equal(250, PlayerPrefs.GetInt("WallDeaths"));
		NotificationInitializer notice = Object.FindObjectOfType<NotificationInitializer>();
		Assert.Equal("crashtestdummy", notice.sprite.spriteName);
		Assert.Equal("Trophy unlocked!", notice.label.text);
	}

	[Fact]
	public void TrophyPanelAndDetailShowProgressAndTheUnlockedState()
	{
		// Chapter 1 finished (trophy 1); five gold medals of the 20 that trophy 13 asks; ten deaths on level 1 (trophy 21).
		BootToMenu(Enumerable.Range(1, 5).Select(n => ("Level" + n + "BestSeconds", 2)).Append(("Chapter1Finished", 1)).Append(("Level1Deaths", 10)).ToArray());
		Input("tap MenuController.TrophyPressed", "wait 1.5");
		TrophyController[] tiles = Object.FindObjectsOfType<TrophyController>();
		Assert.Equal(46, tiles.Length);
		Assert.True(tiles.Single(t => t.trophyID == 1).checkSprite.activeSelf);
		TrophyController gold = tiles.Single(t => t.trophyID == 13);
		Assert.False(gold.checkSprite.activeSelf);
		Assert.Equal(0.25f, gold.progressSprite.fillAmount, 2);

		// The finger on a tile of the first page (rows of six): trophy 1 first in the top row, trophy 13 first in the third.
		Input("touch 140 585", "release", "wait 1");
		TrophyDetailController detail = Object.FindObjectOfType<TrophyDetailController>();
		Assert.Equal("Breaking Blue", detail.titleLabel.text);
		Assert.Equal("Unlocked!", detail.progressLabel.text);
		Input("key Escape", "wait 1");
		Assert.True(Object.FindObjectOfType<TrophyPanelController>().rightArrow.activeSelf);
		Input("touch 140 285", "release", "wait 1");
		Assert.Equal("Progress: [999999]25%", detail.progressLabel.text);

		// Dragging a page to the left, from a tile, opens no detail and shows the next category; a second drag
		// brings the deaths, False Start first.
		string[] drag = { "touch 1200 585", "touch 600 585", "touch 0 585", "release", "wait 1" };
		Input("key Escape", "wait 1");
		Input(drag);
		Assert.False(detail.gameObject.activeSelf);
		Assert.Equal("Challenges", Object.FindObjectOfType<TrophyPanelController>().categoryLabel.text);
		Input(drag);
		Input("touch 140 585", "release", "wait 1");
		Assert.Equal("False Start", detail.titleLabel.text);
		Assert.Equal("Unlocked!", detail.progressLabel.text);
	}
}
