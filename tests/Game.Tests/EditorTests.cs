/*
 * Drives the level editor with input lines and checks what it saves and what the game builds from
 * it. The first test paints tiles, places a tall start and a short finish, saves, and compares the
 * saved tile list. It then loads that save as level 1 from a copy of the resources and checks the
 * spawned tiles.
 */
using System.IO;
using System.Linq;
using SimpleJSON;
using UnityEngine;
using Xunit;

public class EditorTests : GameTest
{
	// Cell (x, y) of the editor's grid is at screen pixel (640 + x, 360 + y).
	[Fact]
	public void BrushesPaintPlaceStartAndFinishAndSaveTheLevel()
	{
		Boot("LevelEditor");
		// Cells are 64 px apart: touch 608 392 is cell (-32, 32), where the tall start goes, and
		// touch 800 328 is cell (160, -32), the finish.
		Input("wait 0.5", "tap BrushPanelController.AddBrush", "wait 0.5",
			"touch 672 392", "touch 736 392", "touch 736 328", "release", "wait 0.2",
			"tap BrushPanelController.StartLargeBrush", "wait 0.5", "touch 608 392", "release", "wait 0.2",
			"tap LevelEditorController.FinishSmallBrush", "wait 0.6", "touch 800 328", "release", "wait 0.2",
			"tap BrushPanelController.RotateBrush", "wait 0.5", "tap StartEditorController.Clicked", "wait 0.5",
			"tap LevelEditorController.MenuPressed");

		// MenuPressed saves test.txt into this test's fresh save folder; Assert.Equal below
		// compares the tiles in order.
		JSONNode tiles = JSON.Parse(File.ReadAllText(Path.Combine(saveFolder, "test.txt")))["data"]["tiles"];
		Assert.Equal(new[] { "light -32 -32", "dark -32 32", "light 32 32", "light 96 -32", "dark 96 32", "dark 160 -32",
			"Gold Time 0 0", "Silver Time 0 0", "Bronze Time 0 0", "Start Tall Facing Down -32 32", "Finish Short 160 -32" },
			Enumerable.Range(0, tiles.Count).Select(i => tiles[i]["name"].Value + " " + tiles[i]["x"].AsInt + " " + tiles[i]["y"].AsInt));

		// The same text as level 1's data builds that level in the game scene.
		string root = Resources.Root, copy = Path.Combine(saveFolder, "Resources");
		// The whole tree is copied so that overwriting level 1's data leaves the real resources
		// unchanged.
		foreach (string f in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
		{
			string to = Path.Combine(copy, Path.GetRelativePath(root, f));
			Directory.CreateDirectory(Path.GetDirectoryName(to));
			File.Copy(f, to);
		}
		File.Copy(Path.Combine(saveFolder, "test.txt"), Path.Combine(copy, "Data", "Levels", "1"), true);
		// The finally puts Resources.Root back so later tests in this process load the real
		// resources.
		try
		{
			Resources.Root = copy;
			LevelLoader.LevelName = 1;
			Boot("Game");
			PlayerPrefs.SetInt("TutorialFinished", 1); // no tutorial overlays over level 1
			Input("wait 2");
			// Border children are left out and each name loses its (Clone) suffix before
			// comparing.
			Assert.Equal(new[] { "LightTop -32 -32", "DarkCorner -32 32", "Light 32 32", "LightCorner 96 -32", "DarkCorner 96 32", "DarkTop 160 -32",
				"StartTall -32 32", "FinishShort 160 -32" },
				GameObject.Find("LevelPanel(Clone)").transform.Cast<Transform>().Where(t => !t.name.StartsWith("Border"))
					.Select(t => t.name.Replace("(Clone)", "") + " " + t.localPosition.x + " " + t.localPosition.y));
			Assert.True(LevelLoader.startDown);
		}
		finally { Resources.Root = root; }
	}

	[Fact]
	public void TheBrushButtonClosesThePanelItOpenedAndATallStartFloorsTheCellBelow()
	{
		Boot("LevelEditor");
		Transform panel = Object.FindObjectOfType<BrushPanelController>().transform;
		Input("wait 0.5", "tap BrushPanelController.BrushTapped", "wait 1");
		// The first tap raises the panel to 350, the second lowers it back to -290.
		Assert.Equal(350f, panel.localPosition.y);
		Input("tap BrushPanelController.BrushTapped", "wait 1");
		Assert.Equal(-290f, panel.localPosition.y);
		Assert.False(LevelEditorController.anyMenuOpen);

		// A tall start on a painted cell: the empty cell below gets its floor and belongs to the start.
		Input("tap BrushPanelController.AddBrush", "wait 0.5", "touch 672 392", "release", "wait 0.2",
			"tap BrushPanelController.StartLargeBrush", "wait 0.5", "touch 672 392", "release", "wait 0.2");
		// The start sits on cell (32, 32), so the cell below is at local (32, -32); Single fails
		// unless exactly one tile is there.
		TileEditorManager below = LevelEditorController.tiles.Single(t => t.transform.localPosition == new Vector3(32, -32, 0));
		Assert.True(below.spawned && below.startHere);
	}
}
