using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SocialTests : GameTest
{
	// Boots from Launch with the given saved progress, signed in to Facebook or not, and waits for the menu.
	void BootToMenu(bool signedIn, params (string key, int value)[] prefs)
	{
		Boot();
		if (signedIn) FB.Login();
		WaitForMenu(prefs);
	}

	// A leaderboard query to the server, as the game sends them.
	static SimpleJSON.JSONNode Query(string query)
	{
		WWWForm form = new WWWForm();
		form.AddField("type", "leaderboard");
		form.AddField("token", Constants.serverToken);
		form.AddField("query", query);
		return SimpleJSON.JSON.Parse(new WWW(Constants.serverURL, form).text);
	}

	// Another player's time, posted as the game posts its own.
	static void PostRival(string board, float time) { Query("update " + board + " set score=" + time.ToString("0.00") + " where user=FB7"); }

	// The player's time kept on a board from earlier runs (the server keeps the best), or a large number.
	static float Kept(string board)
	{
		SimpleJSON.JSONNode rows = Query("selectaround " + board + " fields score where user=FB" + FB.UserId)["leaderboard"];
		for (int i = 0; i < rows.Count; i++) if (rows[i]["user"].Value == "FB" + FB.UserId) return rows[i]["score"].AsFloat;
		return 9999;
	}

	// From the level's start pad to the finish along the middle row (level point (x, 96)), through the
	// prism at (160, 32) when asked; slow enough not to look like cheating.
	static void PlayToFinish(bool upperPrism = false)
	{
		Input("wait 2", "touch 288 456", "tap StartPress.NowPress", "wait 0.1");
		for (int x = 320; x <= 800; x += 32) Input("touch " + x + " 456", "wait 0.05");
		if (upperPrism) Input("touch 800 424", "touch 800 392", "wait 0.05", "touch 800 424", "touch 800 456");
		for (int x = 832; x <= 992; x += 32) Input("touch " + x + " 456", "wait 0.05");
		Input("wait 3");
	}

	// The rows of the open board, top down, as "rank name time".
	static string[] Rows()
	{
		return Object.FindObjectOfType<LeaderboardController>().lbGrid.transform.Cast<Transform>()
			.OrderByDescending(t => t.localPosition.y).Select(t => t.GetComponent<LBPersonObject>()).Where(r => r != null)
			.Select(r => r.rankLabel.text + " " + r.playerName.text + " " + r.timeLabel.text).ToArray();
	}

	// Two friends who play, Ann at 10.50 and Bob at 9.25 on the given key of their data.
	static void SaveFriendTimes(string key)
	{
		MenuController.friends = new List<object> {
			new Dictionary<string, object> { { "id", "42" }, { "first_name", "Ann" }, { "installed", true } },
			new Dictionary<string, object> { { "id", "43" }, { "first_name", "Bob" }, { "installed", true } } };
		SaveServerUserData("FB42", key, "10.50");
		SaveServerUserData("FB43", key, "09.25");
	}

	// The player's best time on a level, as the summary saved it.
	static float Best(int level) { return PlayerPrefs.GetInt("Level" + level + "BestSeconds") + PlayerPrefs.GetInt("Level" + level + "BestMSeconds") * 0.01f; }

	// The finger on a row of the picker's open list (rows 80 px apart, the first in the middle of the screen).
	static void Row(int index) { Input("touch 640 " + (360 - 80 * index), "release", "wait 1"); }

	[Fact]
	public void FinishedLevelsShowTheirTimesAndRanksOnTheLightAndDarkBoards()
	{
		// Every light and dark level finished in 5 s.
		var prefs = Enumerable.Range(1, 120).Concat(Enumerable.Range(1001, 120)).Select(n => ("Level" + n + "BestSeconds", 5))
			.Concat(Enumerable.Range(1, 6).SelectMany(c => new[] { ("Chapter" + c + "Finished", 1), ("Chapter" + c + "XFinished", 1) }))
			.Concat(new[] { ("UsernameSet", 1), ("Lives", Constants.MaxLives) }).ToArray();
		BootToMenu(true, prefs);
		PlayerPrefs.SetString("Username", "Fingers");
		string[] boards = { "overall", "chapter1", "level1", "darkoverall", "darkchapter1" };
		foreach (string board in boards) PostRival(board, 0.1f);
		float[] kept = boards.Select(Kept).ToArray();
		Input("tap MenuController.PlayPressed", "wait 1", "tap ChapterObjectController.OnClick", "wait 1.5",
			"tap LevelObjectController@Level1.OnClick", "wait 1.5", "tap LevelSelectedController.PlayPressed", "wait 1.5");
		Assert.Equal("Game", Application.loadedLevelName);
		PlayToFinish();
		Assert.True(Best(1) < 5);
		// Back to chapter 1's levels, its dark side, and level 1-X.
		Input("release", "tap SummaryController.BackPressed", "wait 2", "tap LevelSelectController.DarkPressed", "wait 1",
			"tap LevelObjectController@Level1.OnClick", "wait 1.5", "tap LevelSelectedController.PlayPressed", "wait 1.5");
		Assert.Equal(1001, LevelLoader.LevelName);
		PlayToFinish();
		Assert.True(Best(1001) < 5);
		// The row shows the better of the time posted now (overall, chapter 1 and level 1, light and dark) and the one kept.
		string[] shown = new[] { 595 + Best(1), 95 + Best(1), Best(1), 595 + Best(1001), 95 + Best(1001) }
			.Select((t, i) => "--> Fingers " + Mathf.Min(t, kept[i]).ToString("00.00")).ToArray();

		Input("quit");
		BootToMenu(true);
		// The picker's chapter list: Overall, Overall-X, Chapter 1, Chapter 1-X, ...; a chapter's level list: Overall, Level 1, ...
		Input("tap MenuController.LeaderboardsPressed", "wait 1", "tap LeaderboardSelectController.ChapterButtonPressed", "wait 0.5");
		Row(0);
		Assert.Equal(new[] { "1", "-->" }, Rows().Select(r => r.Split(' ')[0]));
		Assert.Equal(shown[0], Rows()[1]);

		Input("tap LeaderboardController.BackPressed", "wait 1", "tap LeaderboardSelectController.ChapterButtonPressed", "wait 0.5");
		Row(1);
		Assert.Equal(new[] { "1", "-->" }, Rows().Select(r => r.Split(' ')[0]));
		Assert.Equal(shown[3], Rows()[1]);

		Input("tap LeaderboardController.BackPressed", "wait 1", "tap LeaderboardSelectController.ChapterButtonPressed", "wait 0.5");
		Row(3);
		Input("tap LeaderboardSelectController.LevelButtonPressed", "wait 0.5");
		Row(0);
		Assert.Equal(shown[4], Rows()[1]);

		Input("tap LeaderboardController.BackPressed", "wait 1", "tap LeaderboardSelectController.ChapterButtonPressed", "wait 0.5");
		Row(2);
		Input("tap LeaderboardSelectController.LevelButtonPressed", "wait 0.5");
		Row(0);
		Assert.Equal(shown[1], Rows()[1]);

		Input("tap LeaderboardController.BackPressed", "wait 1", "tap LeaderboardSelectController.LevelButtonPressed", "wait 0.5");
		Row(1);
		Assert.Equal("Level 1", Object.FindObjectOfType<LeaderboardController>().titleLabel.text);
		Assert.Equal(shown[2], Rows()[1]);
		Assert.Equal(1, PlayerPrefs.GetInt("Top1000LB"));

		// A chapter confirmed before any of its levels is picked opens the chapter's board.
		Input("tap LeaderboardController.BackPressed", "wait 1", "tap LeaderboardSelectController.ChapterButtonPressed", "wait 0.5");
		Row(3);
		Input("tap LeaderboardSelectController.ConfirmButtonPressed", "wait 1");
		Assert.Equal(shown[4], Rows()[1]);

		// Its friends' board ranks the friends' chapter totals and the player's own by time.
		SaveFriendTimes("darkchapter1time");
		Input("tap LeaderboardController.RightButtonPressed", "wait 1");
		Assert.Equal(new[] { " Bob 09.25", " Ann 10.50", "--> " + MenuController.profile["first_name"] + " " + (95 + Best(1001)).ToString("00.00") }, Rows());
	}

	[Fact]
	public void SignedInTheBoardSwitchesToFriendsAndToTheWorld()
	{
		BootToMenu(true, ("Level1BestSeconds", 2), ("Level1BestMSeconds", 50), ("Level2BestSeconds", 3), ("Level2BestMSeconds", 25), ("HighestLevelBeat", 2), ("UsernameSet", 1));
		PostRival("level2", 0.1f);
		Input("tap MenuController.PlayPressed", "wait 1", "tap ChapterObjectController.OnClick", "wait 1.5",
			"tap LevelObjectController@Level2.OnClick", "wait 1.5", "tap MenuController.LeaderboardsPressed", "wait 1");
		LeaderboardController board = Object.FindObjectOfType<LeaderboardController>();
		Assert.Equal("You", board.filterLabel.text);

		// The friends' rows rank by time with the player's, whatever the times' number of digits.
		SaveFriendTimes("level2time");
		Input("tap LeaderboardController.RightButtonPressed", "wait 1");
		Assert.Equal("Friends", board.filterLabel.text);
		Assert.Equal(new[] { "--> " + MenuController.profile["first_name"] + " 03.25", " Bob 09.25", " Ann 10.50" }, Rows());
		Transform invite = board.lbGrid.transform.Cast<Transform>().Last();
		Assert.NotNull(invite.GetComponent<LBInviteObject>());
		Assert.Equal(-3 * board.lbGrid.cellHeight, invite.localPosition.y);
		Input("tap LeaderboardController.NoFriendsPressed", "wait 0.1");
		Assert.Equal(1, PlayerPrefs.GetInt("InvitedFriend"));

		Input("tap LeaderboardController.RightButtonPressed", "wait 1");
		Assert.Equal("Top", board.filterLabel.text);
		Assert.EndsWith(" 00.10", Rows()[0]);
		Assert.StartsWith("1 ", Rows()[0]);

		// With the server gone the board stops loading, and the filter buttons still answer.
		GameServerStub.GameServer.Stop();
		Input("tap LeaderboardController.RightButtonPressed", "wait 1");
		Assert.Equal("You", board.filterLabel.text);
		Assert.False(board.loading.activeSelf);
		Input("tap LeaderboardController.RightButtonPressed", "wait 1");
		Assert.Equal("Friends", board.filterLabel.text);

		Input("tap LeaderboardController.BackPressed", "wait 1");
		Assert.Null(Object.FindObjectOfType<LeaderboardController>());
		Assert.Equal("LevelSelected", menu.currentMenuShowing);
	}

	[Fact]
	public void SignedOutTheLeaderboardsAskToSignIn()
	{
		BootToMenu(false);
		Assert.Equal("newfb", menu.leaderboardPanel.GetComponent<UISprite>().spriteName);
		Input("tap MenuController.LeaderboardsPressed", "wait 1");
		Assert.Null(Object.FindObjectOfType<LeaderboardController>());
		FacebookNoticeManager notice = Object.FindObjectOfType<FacebookNoticeManager>();
		Assert.Equal("Log in", notice.buttonLabel.text);
		Input("tap FacebookNoticeManager.ClosePressed", "wait 1");
		Assert.Null(Object.FindObjectOfType<FacebookNoticeManager>());
		Assert.False(FB.IsLoggedIn);
	}

	[Fact]
	public void SigningInAndOutChangesTheMenusLabel()
	{
		BootToMenu(false);
		Input("tap MenuController.SettingsPressed", "wait 1");
		Assert.Equal("Log in", menu.loginoutButtonLabel.text);
		Input("tap MenuController.LoginoutButtonPressed", "wait 1", "tap FacebookNoticeManager.LoginPressed", "wait 1");
		Assert.True(FB.IsLoggedIn);
		Assert.Equal("Log out", menu.loginoutButtonLabel.text);
		Assert.Equal(1, PlayerPrefs.GetInt("FacebookSignedIn"));
		Assert.Equal("leaderboardsbutton", menu.leaderboardPanel.GetComponent<UISprite>().spriteName);
		Input("tap MenuController.LoginoutButtonPressed", "wait 0.1");
		Assert.False(FB.IsLoggedIn);
		Assert.Equal("Log in", menu.loginoutButtonLabel.text);
	}

	[Fact]
	public void ChallengeShowsTimeLeftAndPlayingItsLevelPostsTheTime()
	{
		BootToMenu(true, ("UsernameSet", 1));
		Input("tap MenuController.ChallengePressed", "wait 1");
		ChallengePanelController panel = Object.FindObjectOfType<ChallengePanelController>();
		Assert.Matches(@"^\d+:\d\d:\d\d$", panel.timeLeft.text);
		Assert.NotEqual("00:00:00", panel.timeLeft.text);
		Assert.Equal("3", panel.rewardLabel.text);
		Assert.True(panel.shieldReward.activeSelf);
		Assert.True(panel.warning.activeSelf);

		float kept = Kept(NetworkManager.ChallengeLBName);
		Input("tap ChallengePanelController.PlayPressed", "wait 1");
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Equal(NetworkManager.ChallengeLevel, LevelLoader.LevelName);
		PlayToFinish(true);
		Assert.True(Finish.finished);
		float mine = PlayerPrefs.GetInt("challenge1BestSeconds") + PlayerPrefs.GetInt("challenge1BestMSeconds") * 0.01f;

		Input("tap SummaryController.BackPressed", "wait 2");
		Assert.Equal("Menu", Application.loadedLevelName);
		panel = Object.FindObjectOfType<ChallengePanelController>();
		Assert.False(panel.warning.activeSelf);
		LBPersonObjectSmall me = panel.lbGrid.GetComponentsInChildren<LBPersonObjectSmall>().Single(r => r.rankLabel.text == "-->");
		Assert.Equal(Mathf.Min(mine, kept).ToString("00.00"), me.timeLabel.text);

		// The friends' rows rank by time, whatever the times' number of digits.
		SaveFriendTimes(NetworkManager.ChallengeLBName + "time");
		Input("tap ChallengePanelController.RightButtonPressed", "wait 1");
		Assert.Equal(new[] { MenuController.profile["first_name"], "Bob", "Ann" }, panel.lbGrid.GetComponentsInChildren<LBPersonObjectSmall>()
			.OrderByDescending(r => r.transform.localPosition.y).Select(r => r.playerName.text));
	}

	[Fact]
	public void ChallengeRewardIsGivenOnce()
	{
		BootToMenu(true);
		NetworkManager.ChallengeWinners = new[] { "FB" + FB.UserId };
		int shields = PlayerPrefs.GetInt("ShieldPowerups");
		Input("tap MenuController.ChallengePressed", "wait 1");
		Assert.Equal(shields + 3, PlayerPrefs.GetInt("ShieldPowerups"));
		Assert.Equal(1, PlayerPrefs.GetInt("challenge1Rewarded"));
		Input("tap ChallengePanelController.BackPressed", "wait 1.5", "tap MenuController.ChallengePressed", "wait 1");
		Assert.NotNull(Object.FindObjectOfType<ChallengePanelController>());
		Assert.Equal(shields + 3, PlayerPrefs.GetInt("ShieldPowerups"));
	}
}
