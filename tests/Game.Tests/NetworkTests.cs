/*
 * Exercises NetworkManager's server calls against the game's server: saving user data and reading
 * it back through the progress sync, posting a level time and finding it on the leaderboard,
 * loading the challenge and settings at boot, getting billing ready, and running with the server
 * stopped. The coroutines are started by hand, and Input waits let them finish.
 */
using System;
using SimpleJSON;
using UnityEngine;
using Xunit;

public class NetworkTests : GameTest
{
	NetworkManager BootNetwork()
	{
		// Boot does not put these statics back, and the tests share one process, so they are
		// cleared here before booting.
		NetworkManager.dateLoaded = false;
		NetworkManager.ChallengeLevel = 0;
		Boot();
		Input("wait 0.1");
		return NetworkManager.Instance;
	}

	[Fact]
	public void SavedUserDataComesBackInTheSync()
	{
		NetworkManager net = BootNetwork();
		// Saving the time alone leaves the local best unset; only the sync writes "07.50" into
		// PlayerPrefs as 7 seconds and 50 hundredths.
		net.StartCoroutine(net.SaveUserInfo("level3time", "07.50"));
		Input("wait 0.1");
		Assert.Equal(0, PlayerPrefs.GetInt("Level3BestSeconds"));
		net.StartCoroutine(net.SyncAllProgress(null, null, false));
		Input("wait 0.1");
		Assert.Equal(7, PlayerPrefs.GetInt("Level3BestSeconds"));
		Assert.Equal(50, PlayerPrefs.GetInt("Level3BestMSeconds"));
	}

	[Fact]
	public void PostedLevelTimeShowsInTheLeaderboard()
	{
		NetworkManager net = BootNetwork();
		FB.Login("public_profile", null);
		Input("wait 0.1");
		net.StartCoroutine(net.UpdateLevelLeaderboard(77, 5.25f));
		Input("wait 0.1");
		WWWForm form = new WWWForm();
		form.AddField("type", "leaderboard");
		form.AddField("token", Constants.serverToken);
		form.AddField("query", "selectaround level77 fields score where user=FB" + FB.UserId);
		JSONNode board = JSON.Parse(new WWW(Constants.serverURL, form).text)["leaderboard"];
		Assert.Equal("FB" + FB.UserId, board[0]["user"].Value);
		Assert.Equal("5.25", board[0]["score"].Value);
	}

	[Fact]
	public void ChallengeAndSettingsComeFromTheServer()
	{
		BootNetwork();
		Assert.True(NetworkManager.dateLoaded);
		Assert.Equal(25, NetworkManager.ChallengeLevel);
		Assert.Equal("challenge1", NetworkManager.ChallengeLBName);
		Assert.True(NetworkManager.ChallengeTimeLeft > TimeSpan.Zero);
	}

	[Fact]
	public void InitIAPMakesBillingReady()
	{
		NetworkManager net = BootNetwork();
		Assert.False(NetworkManager.IAPReady);
		net.InitIAP();
		Input("wait 0.1");
		Assert.True(NetworkManager.IAPReady);
	}

	[Fact]
	public void WithTheServerDownCallsEndInTheirErrorPaths()
	{
		NetworkManager net = BootNetwork();
		// The finally block starts the game from Launch again, whether or not the assertions pass.
		GameServerStub.GameServer.Stop();
		try
		{
			// Errors logged earlier are cleared so the check below covers only these three calls,
			// which must log nothing and leave the scene on Launch.
			Debug.Errors.Clear();
			net.StartCoroutine(net.SaveUserInfo("vip", "false"));
			net.StartCoroutine(net.SyncAllProgress(null, null, true));
			net.StartCoroutine(net.UpdateOverallLeaderboard(90f));
			Input("wait 0.1");
			Assert.Empty(Debug.Errors);
			Assert.Equal("Launch", Application.loadedLevelName);
		}
		finally { Program.Start("Launch"); }
	}
}
