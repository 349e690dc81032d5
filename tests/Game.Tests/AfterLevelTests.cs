// After and around a level: the summary (medal, time, best, posting, next, restart), the pause menu, the
// power-ups and the tutorial. Levels are rooms of three rows, the middle one along screen y 456, start
// at x 288, finish at x 992 (see GameTests); level 4 has a moving saw that reaches x 608.
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using Xunit;

public class AfterLevelTests : GameTest
{
	SummaryController summary;

	// Boots the game from its start and plays on from the menu: a fresh player goes straight to level 1.
	void FromStart()
	{
		Boot();
		PlayerPrefs.SetInt("Lives", Constants.MaxLives);
		Input("wait 5.5", "tap MenuController.PlayPressed", "wait 3");
		Assert.Equal(1, LevelLoader.LevelName);
		summary = Object.FindObjectOfType<SummaryController>();
	}

	// Opens a level as the menu does, with full lives and the given saved progress, waiting out the start delay.
	void Open(int level, params (string key, int value)[] prefs)
	{
		BootLevel(level);
		PlayerPrefs.SetInt("TutorialFinished", 1);
		foreach (var p in prefs) PlayerPrefs.SetInt(p.key, p.value);
		Input("wait 2");
		summary = Object.FindObjectOfType<SummaryController>();
	}

	// Finger on the start, the run starts, and the finger drags along the middle row to x `to` (a step a
	// frame, or slower: a run much faster than the gold time counts as a cheat past level 1).
	static void Run(int to, string step = "wait 0")
	{
		Input("touch 288 456", "tap StartPress.NowPress", "wait 0.1");
		for (int x = 320; x <= to; x += 32) Input("touch " + x + " 456", step);
	}

	// Signed in to Facebook, with the profile and friends the menu's sign-in would have loaded.
	static void SignIn(params object[] friends)
	{
		FB.Login();
		MenuController.profile = new Dictionary<string, string> { { "first_name", "Player" } };
		MenuController.friends = new List<object>(friends);
		Input("wait 0.1");
	}

	// To the finish, through the medal bar, to the score screen.
	static void FinishToSummary()
	{
		Run(992);
		Input("release", "wait 3", "tap MedalBarController.SkipPressed", "wait 1");
	}

	[Fact]
	public void AFinishedLevelShowsTheSummaryWithMedalTimeAndBest()
	{
		FromStart();
		FinishToSummary();
		Assert.True(summary.mainPanel.activeInHierarchy);
		string time = summary.timeFinal.text;
		Assert.Matches(@"^00\.\d\d$", time);
		Assert.Equal("goldmedal", summary.medal.spriteName);
		Assert.Equal("New Best: " + time, summary.bestFinal.text);
		Assert.Contains("TimeFinal: \"" + time + "\"", Show());
		Assert.True(summary.nextButton.activeInHierarchy);
		Input("wait 1.1");
		Assert.NotNull(GameObject.FindGameObjectWithTag("FinishReplayChar"));
	}

	[Fact]
	public void AFasterFinishIsANewBestAndPostedToTheServer()
	{
		FromStart();
		SignIn();
		PlayerPrefs.SetInt("Level1BestSeconds", 9);
		PlayerPrefs.SetInt("Level1BestMSeconds", 99);
		FinishToSummary();
		string time = summary.timeFinal.text;
		Assert.Equal("New Best: " + time, summary.bestFinal.text);
		Assert.Equal(time, ServerUserData("FB" + FB.UserId)["level1time"].Value);
	}

	[Fact]
	public void TheLastLevelOfADarkChapterPostsTheDarkChapterTotal()
	{
		FromStart();
		SignIn();
		for (int i = 1; i <= 20; i++) PlayerPrefs.SetInt("Level" + i + "BestSeconds", 3);
		for (int i = 1001; i <= 1019; i++) PlayerPrefs.SetInt("Level" + i + "BestSeconds", 5);
		LevelLoader.LevelName = 1020;
		Application.LoadLevel("Game");
		Input("wait 3");
		Run(992, "wait 0.05");
		Input("release", "wait 3", "tap MedalBarController.SkipPressed", "wait 1");
		string total = GetLevelMedal.GetDarkChapterTotalTime(1).ToString("00.00");
		Assert.Equal(total, ServerUserData("FB" + FB.UserId)["darkchapter1time"].Value);
	}

	[Fact]
	public void NextLoadsTheNextLevel()
	{
		Open(1);
		FinishToSummary();
		Input("tap SummaryController.NextButtonPressed", "wait 3");
		Assert.Equal(2, LevelLoader.LevelName);
		Assert.False(Finish.finished);
		SummaryController next = Object.FindObjectOfType<SummaryController>();
		Assert.NotSame(summary, next);
		Assert.Equal(620, next.GoldSecond * 100 + next.GoldMSecond);
	}

	[Fact]
	public void RestartRebuildsTheLevelForAnotherRun()
	{
		Open(1);
		FinishToSummary();
		Input("tap SummaryController.RestartButtonPressed", "wait 2");
		Assert.False(Finish.finished);
		Assert.False(summary.mainPanel.activeSelf);
		Assert.Equal(0f, Timer.totalSeconds + Timer.totalMSeconds);
		Run(992);
		Assert.True(Finish.finished);
	}

	[Fact]
	public void PauseHoldsTheRunWithFriendsTimesAndResumeLetsItGo()
	{
		Open(1, ("Level1BestSeconds", 3), ("Level1BestMSeconds", 25));
		SignIn(new Dictionary<string, object> { { "id", "42" }, { "first_name", "Ann" }, { "installed", true } });
		SaveServerUserData("FB42", "level1time", "04.20");
		Input("tap SummaryController.PauseButtonPressed", "wait 1");
		PauseManager pause = Object.FindObjectOfType<PauseManager>();
		Assert.True(PauseManager.pauseIsUp);
		Assert.Equal("Level 1", pause.levelLabel.text);
		Assert.Equal("3.25", pause.bestTimeLabel.text);
		Assert.Equal("goldmedal", pause.medal.spriteName);
		Assert.Contains(pause.lbGrid.GetComponentsInChildren<LevelFriendLBObject>(), r => r.nameLabel.text == "Ann" && r.timeLabel.text == "04.20");
		Input("touch 288 456", "tap StartPress.NowPress", "wait 0.5");
		Assert.False(StartPress.pressed);
		Assert.Equal(0f, Timer.totalMSeconds);
		Input("tap PauseManager.CloseButtonPressed", "wait 0.5");
		Assert.False(PauseManager.pauseIsUp);
		Assert.False(summary.pausePanel.activeSelf);
		Input("tap StartPress.NowPress", "wait 0.5");
		Assert.True(Timer.totalMSeconds > 0f);
	}

	[Fact]
	public void QuitFromThePauseMenuReturnsToTheMenu()
	{
		FromStart();
		Input("tap SummaryController.PauseButtonPressed", "wait 1", "tap PauseManager.QuitButtonPressed", "wait 1");
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Equal(1, MenuController.cameFromLevel);
		Assert.False(PauseManager.pauseIsUp);
	}

	[Fact]
	public void AShieldTakenBeforeTheRunSurvivesOneHitAndIsUsedUp()
	{
		Open(4);
		Assert.Equal("1", Object.FindObjectOfType<PowerupManager>().shieldAmountLabel.text);
		Input("tap PowerupManager.ShieldButtonPressed", "wait 0.5", "tap PowerupManager.ConfirmPressed", "wait 0.5");
		Assert.True(PowerupManager.shieldActive);
		Assert.Equal(0, PlayerPrefs.GetInt("ShieldPowerups"));
		Run(608);
		Input("wait 0.3");
		Assert.True(Moving.shieldHurt);
		Input("touch 576 456", "touch 544 456", "touch 512 456", "wait 1");
		Assert.False(DeathCollide.died);
		Assert.True(Moving.shieldGone);
		Input("touch 512 488", "touch 512 520", "touch 512 552", "touch 512 584", "wait 0.5");
		Assert.True(DeathCollide.died);
	}

	[Fact]
	public void SlowTimeSlowsTheSaws()
	{
		Open(4);
		Input("tap PowerupManager.TimeButtonPressed", "wait 0.5", "tap PowerupManager.ConfirmPressed", "wait 0.5");
		Assert.True(PowerupManager.timeActive);
		Assert.Equal(0, PlayerPrefs.GetInt("TimePowerups"));
		Run(608);
		Input("wait 0.4");
		Assert.False(DeathCollide.died);
		Input("wait 1");
		Assert.True(DeathCollide.died);
	}

	[Fact]
	public void TheFirstLevelsTutorialShowsAndEndsAtTheFinish()
	{
		Open(1, ("TutorialFinished", 0));
		Transform board = summary.boardPanel.transform.GetChild(0);
		GameObject[] tuts = System.Array.ConvertAll(board.GetComponentsInChildren<TutProperties>(), t => t.gameObject);
		Assert.Equal(2, tuts.Length);
		Assert.All(tuts, t => Assert.True(t.activeSelf));
		Assert.NotNull(Object.FindObjectOfType<TutLabelDeleteSelf>());
		Run(992);
		Input("wait 1");
		Assert.All(tuts, t => Assert.False(t.activeSelf));
	}

	[Fact]
	public void TheAdsLevelShowsThePowerupHintAndFinishingItEndsTheTutorial()
	{
		Open(5, ("TutorialFinished", 0));
		PowerupManager pm = Object.FindObjectOfType<PowerupManager>();
		Assert.True(pm.tutPanel.activeSelf);
		Assert.Null(Object.FindObjectOfType<TutLabelDeleteSelf>());
		Input("tap PowerupInfoPanelController.ClosePressed", "wait 0.1");
		Assert.True(pm.tutPanel == null);
		Assert.Equal(new Vector3(10, 0, 0), pm.transform.localPosition);
		Run(992, "wait 0.05");
		Input("wait 2");
		Assert.Equal(1, PlayerPrefs.GetInt("TutorialFinished"));
	}

	static JSONNode ServerUserData(string user)
	{
		WWWForm form = new WWWForm();
		form.AddField("type", "getuserdata");
		form.AddField("token", Constants.serverToken);
		form.AddField("username", user);
		return JSON.Parse(new WWW(Constants.serverURL, form).text)["data"][0];
	}
}
