// Starts the game as the host does, in a fresh save folder, and feeds it the player's input lines.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
	protected readonly string saveFolder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
	protected MenuController menu;

	/// <summary>A new run from a scene of the host's list (the game's first scene by default). The tests share
	/// one process, so the game's run statics are put back as a new process has them.</summary>
	protected void Boot(string scene = "Launch")
	{
		Finish.finished = DeathCollide.died = DeathCollide.deathFinal = SummaryController.menuMoving = SummaryController.DNF = false;
		SummaryController.isChallenge = false;
		MenuController.cameFromLevel = 0;
		Timer.totalSeconds = Timer.totalMSeconds = 0;
		Constants.MaxLives = 40;
		Unibiller.TestPurchasesSucceed = false;
		FB.Logout();
		Engine.Reset();
		Application.persistentDataPath = saveFolder;
		Program.Start(scene);
	}

	/// <summary>Boots from Launch with the given saved progress and waits for the menu.</summary>
	protected void BootToMenu(params (string key, int value)[] prefs)
	{
		Boot();
		WaitForMenu(prefs);
	}

	/// <summary>Saves the given progress and waits out the boot until the menu is up (billing is ready by then).</summary>
	protected void WaitForMenu(params (string key, int value)[] prefs)
	{
		foreach (var p in prefs) PlayerPrefs.SetInt(p.key, p.value);
		Input("wait 5.5");
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.True(NetworkManager.IAPReady);
		menu = UnityEngine.Object.FindObjectOfType<MenuController>();
	}

	/// <summary>Opens a level as the menu does, with full lives.</summary>
	protected void BootLevel(int level)
	{
		SummaryController.fromMenu = true;
		LevelLoader.LevelName = level;
		Boot("Game");
		PlayerPrefs.SetInt("Lives", Constants.MaxLives);
	}

	protected static void Input(params string[] lines) { foreach (string line in lines) Program.Command(line); }

	protected static string Show() { return Program.Show(); }

	/// <summary>Saves a key of a player's data on the game's server, as the game does.</summary>
	protected static void SaveServerUserData(string user, string key, string value)
	{
		WWWForm form = new WWWForm();
		form.AddField("type", "saveuserdata");
		form.AddField("token", Constants.serverToken);
		form.AddField("username", user);
		form.AddField("key", key);
		form.AddField("value", value);
		Assert.Contains("true", new WWW(Constants.serverURL, form).text);
	}
}
