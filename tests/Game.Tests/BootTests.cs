/*
 * Checks the launch path from the splash's loading bar to the menu, that the name picked on first
 * run is kept across boots, and that leaving the app short of lives schedules the come-back
 * notification while returning cancels it.
 */
using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
	[Fact]
	public void LaunchShowsTheSplashThenLoadsTheMenuAndKeepsTheName()
	{
		Boot();
		UISprite bar = GameObject.Find("LoadingBar").GetComponent<UISprite>();
		Input("wait 1");
		Assert.InRange(bar.width, 151, 537);
		Input("wait 1");
		// The bar is only part filled after one second and at 538 after two.
		Assert.Equal(538, bar.width);
		string name = PlayerPrefs.GetString("RandomName");
		Assert.StartsWith("Player-", name);
		Assert.Equal(120, GetLevelMedal.levelGoldSeconds.Count);
		Input("wait 2.5");
		Assert.Equal("Launch", Application.loadedLevelName);
		Input("wait 2.5");
		Assert.Equal("Menu", Application.loadedLevelName);
		Input("quit");

		// The second boot uses this instance's save folder, so the saved name has to come back
		// unchanged.
		Boot();
		Assert.Equal(name, PlayerPrefs.GetString("RandomName"));
	}

	[Fact]
	public void LeavingTheGameShortOfLivesSchedulesTheComeBackNotificationAndReturningCancelsIt()
	{
		BootToMenu();
		// Level 1, where the finger is lifted midway (a life lost), then quit back to the menu.
		Input("tap MenuController.PlayPressed", "wait 3.5", "touch 288 456", "tap StartPress.NowPress", "wait 0.1", "touch 320 456", "touch 352 456", "release", "wait 2",
			"tap SummaryController.PauseButtonPressed", "wait 1", "tap PauseManager.QuitButtonPressed", "wait 2");
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Single(Object.FindObjectsOfType<LocalNotificationController>());
		int lives = PlayerPrefs.GetInt("Lives");
		Assert.True(lives < Constants.MaxLives);

		Input("background");
		ELANNotification n = Assert.Single(ELANManager.Scheduled);
		// The delay is one recharge period per missing life: with Boot's 40 max lives and 39 left,
		// it is one period.
		Assert.Equal((Constants.MaxLives - lives) * Constants.LifeRechargeInSeconds, n.delay);
		Input("foreground");
		Assert.Empty(ELANManager.Scheduled);
	}
}
