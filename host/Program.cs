// The example that plays Unity's part: it starts the game's server stand-in, lists the scenes and prefabs
// (Scenes.cs), starts the first scene and runs the frames, turning typed lines into the player's input.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		int i = Array.IndexOf(args, "--scene");
		Start(i >= 0 && i + 1 < args.Length ? args[i + 1] : "Launch");
		if (Console.IsInputRedirected)
		{
			string line;
			while (!Engine.QuitRequested && (line = Console.ReadLine()) != null) Command(line);
		}
		else
		{
			// Typed by hand: the frames run in real time between lines.
			var lines = new System.Collections.Concurrent.BlockingCollection<string>();
			new System.Threading.Thread(() => { string l; while ((l = Console.ReadLine()) != null) lines.Add(l); lines.CompleteAdding(); }) { IsBackground = true }.Start();
			while (!Engine.QuitRequested && !lines.IsCompleted)
			{
				string l;
				if (lines.TryTake(out l, (int)(Engine.FrameTime * 1000))) Command(l); else Engine.Frame();
			}
		}
		if (!Engine.QuitRequested) Engine.Quit();
		GameServerStub.GameServer.Stop();
		return 0;
	}

	/// <summary>Starts the server stand-in, points the game at it and loads the first scene.</summary>
	public static void Start(string scene)
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		string url = GameServerStub.GameServer.Start();
		Constants.serverURL = url + "api.php";
		Constants.receiptURL = url + "arv.php";
		Scenes.Register();
		Engine.LoadScene(scene);
	}

	/// <summary>One line of player input; returns what `show` prints, or a message.</summary>
	public static void Command(string line)
	{
		string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		switch (w[0])
		{
			case "tap":
				string[] cm = w[1].Split('.');
				string[] on = cm[0].Split('@');
				Component c = Engine.FindActive(on[0], on.Length > 1 ? on[1] : null);
				if (c == null) Console.WriteLine("no active " + cm[0]);
				else if (!Engine.Invoke(c, cm[1], w.Length > 2 ? string.Join(" ", w.Skip(2)) : null)) Console.WriteLine("no public method " + w[1]);
				Engine.Frame();
				break;
			case "touch": Input.SetTouch(float.Parse(w[1]), float.Parse(w[2])); Engine.Frame(); break;
			case "release": Input.Release(); Engine.Frame(); break;
			case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); Engine.Frame(); break;
			case "wait": Engine.Run(float.Parse(w[1])); break;
			case "show": Console.Write(Show()); break;
			case "background": Engine.Pause(true); Engine.Frame(); break;
			case "foreground": Engine.Pause(false); Engine.Frame(); break;
			case "quit": Engine.Quit(); break;
			default: Console.WriteLine("unknown input: " + line); break;
		}
	}

	/// <summary>What the player would see: the scene's active objects, with their labels' text.</summary>
	public static string Show()
	{
		StringBuilder sb = new StringBuilder("scene " + Application.loadedLevelName + "\n");
		foreach (GameObject g in Engine.ActiveObjects())
		{
			int depth = 0;
			for (Transform t = g.transform.parent; t != null; t = t.parent) depth++;
			UILabel label = g.GetComponents<UILabel>().FirstOrDefault();
			sb.Append(new string(' ', depth * 2)).Append(g.name);
			if (label != null && label.enabled) sb.Append(": \"").Append(label.text).Append('"');
			sb.Append('\n');
		}
		return sb.ToString();
	}
}
