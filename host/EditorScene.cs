// Scene "LevelEditor": the level editor (opened with --scene LevelEditor; the game never loads it): a grid
// of 64-unit cells to paint, the brush panels, the finger's follower and the editor's pool pieces.
using PathologicalGames;
using UnityEngine;

public static partial class Scenes
{
	static partial void LevelEditor()
	{
		// The editor's pool pieces (its own "Dark" and "Light": painted floor, no collider).
		foreach (string n in new[] { "Dark", "Light" }) Engine.Prefabs["Editor/" + n] = () => Obj(n, typeof(UISprite));
		foreach (string n in new[] { "StartShortEditor", "StartTallEditor" })
			Engine.Prefabs["Editor/" + n] = () => { GameObject g = Obj(n, typeof(UISprite), typeof(StartEditorController)); g.tag = "Start"; return g; };
		foreach (string n in new[] { "FinishShortEditor", "FinishTallEditor" })
			Engine.Prefabs["Editor/" + n] = () => { GameObject g = Obj(n, typeof(UISprite), typeof(FinishEditorController)); g.tag = "FinishLine"; return g; };

		Engine.Scenes["LevelEditor"] = () =>
		{
			foreach (string n in new[] { "Dark", "Light", "StartShortEditor", "StartTallEditor", "FinishShortEditor", "FinishTallEditor" })
				PoolManager.Pools["Pool"].AddPrefab(n, Engine.Prefab("Editor/" + n));

			// NGUI's root: local units are screen pixels (720 high), the camera looks down +z from in front.
			GameObject root = Obj("UI Root");
			root.transform.localScale = Vector3.one / 360f;
			GameObject cam = Child(root, "Camera", typeof(Camera), typeof(UICamera));
			UIClipPlanes(cam);
			cam.tag = "MainCamera";
			cam.transform.localPosition = new Vector3(0, 0, -1000);

			// The cells: 20 x 10 at odd multiples of 32 (as in the levels' data), checkered, bottom row at
			// y -288. Their boxes reach nearer the camera than the follower's, so a touch lands on the cell.
			GameObject grid = Child(root, "Grid", typeof(UIPanel));
			for (int x = -10; x < 10; x++)
				for (int y = 0; y < 10; y++)
				{
					GameObject cell = Child(grid, "Cell " + (x * 64 + 32) + "," + (y * 64 - 288), typeof(TileEditorManager), typeof(BoxCollider));
					cell.transform.localPosition = new Vector3(x * 64 + 32, y * 64 - 288, 0);
					cell.GetComponent<BoxCollider>().size = new Vector3(64, 64, 2);
					cell.GetComponent<TileEditorManager>().dark = (x + y) % 2 == 0;
				}

			// The finger's follower: it touches one cell at a time.
			GameObject mouse = Child(grid, "MouseFollower", typeof(MouseFollower), typeof(BoxCollider), typeof(Rigidbody));
			mouse.tag = "Mouse";
			mouse.GetComponent<BoxCollider>().size = new Vector3(8, 8, 2);
			mouse.GetComponent<BoxCollider>().center = new Vector3(0, 0, 1);
			Child(root, "Cursor", typeof(UISprite), typeof(FollowMouse));

			Child(root, "LevelEditor", typeof(LevelEditorController)).GetComponent<LevelEditorController>().gridPanel = grid;
			GameObject panel = Child(root, "BrushPanel", typeof(BrushPanelController));
			panel.transform.localPosition = new Vector3(0, -290, 0);
			panel.GetComponent<BrushPanelController>().gridPanel = grid;
		};
	}
}
