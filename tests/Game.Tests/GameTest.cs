// Starts the game as the host does, in a fresh save folder, and feeds it the player's input lines.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
	protected readonly string saveFolder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

	/// <summary>A new run from a scene of the host's list (the game's first scene by default).</summary>
	protected void Boot(string scene = "Launch")
	{
		Engine.Reset();
		Application.persistentDataPath = saveFolder;
		Program.Start(scene);
	}

	protected static void Input(params string[] lines) { foreach (string line in lines) Program.Command(line); }

	protected static string Show() { return Program.Show(); }
}
