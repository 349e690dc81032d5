// Trails and trophies: the trail prefabs (the menu's previews load "Trails/N", the game's pool spawns
// "N"), the pages of trail and trophy tiles, and the two panels of scene "Menu" (placed by MenuScene.cs)
// with their detail popups. A tile sits four levels below its panel: panel, scroll, grid, page, tile.
using UnityEngine;

public static partial class Scenes
{
	static partial void TrailTrophyPanels()
	{
		// The trails: a particle system, and a faint "sub" layer, that GlowTrail colours in the game.
		for (int i = 0; i <= 28; i++)
		{
			string n = i.ToString();
			System.Func<GameObject> trail = () =>
			{
				GameObject g = Obj(n, typeof(ParticleSystem), typeof(GlowTrail));
				Child(g, "sub", typeof(ParticleSystem), typeof(GlowTrail));
				return g;
			};
			Engine.Prefabs[n] = trail;
			Engine.Prefabs["Trails/" + n] = trail;
		}
		// Two pages of trail tiles, four pages of trophy tiles (progression, challenges, deaths, general).
		Engine.Prefabs["Prefabs/TrailPage1"] = () => TrailPage("TrailPage1", 0, 14);
		Engine.Prefabs["Prefabs/TrailPage2"] = () => TrailPage("TrailPage2", 15, 28);
		Engine.Prefabs["Prefabs/TrophyPage1"] = () => TrophyPage("TrophyPage1", 1, 2, 3, 6, 4, 5, 7, 8, 9, 12, 10, 11, 13, 14, 15, 16, 17, 18, 41, 42, 43, 44, 45, 46);
		Engine.Prefabs["Prefabs/TrophyPage2"] = () => TrophyPage("TrophyPage2", 19, 20, 29, 30, 33, 38, 39);
		Engine.Prefabs["Prefabs/TrophyPage3"] = () => TrophyPage("TrophyPage3", 21, 22, 23, 24, 25, 26, 28, 34);
		Engine.Prefabs["Prefabs/TrophyPage4"] = () => TrophyPage("TrophyPage4", 27, 31, 32, 35, 36, 37, 40);
	}

	// Tile i of a page, under the finger: rows of the given number of tiles from the top row's y, 200 px across and 150 down.
	static GameObject Tile(GameObject page, string name, System.Type component, int i, int perRow, float top)
	{
		GameObject t = Box(Child(page, name, typeof(UISprite), component), 160, 130, 10);
		t.transform.localPosition = new Vector3(-100 * (perRow - 1) + 200 * (i % perRow), top - 150 * (i / perRow), 0);
		return t;
	}

	// The tiles of a page in rows of five.
	static GameObject TrailPage(string name, int from, int to)
	{
		GameObject g = Obj(name);
		for (int id = from; id <= to; id++) Tile(g, "Trail" + id, typeof(TrailObject), id - from, 5, 150).GetComponent<TrailObject>().ID = id;
		return g;
	}

	// The tiles of a page in rows of six; the check shows only once the trophy is complete.
	static GameObject TrophyPage(string name, params int[] ids)
	{
		GameObject g = Obj(name);
		for (int i = 0; i < ids.Length; i++)
		{
			int id = ids[i];
			TrophyController t = Tile(g, "Trophy" + id, typeof(TrophyController), i, 6, 225).GetComponent<TrophyController>();
			t.trophyID = id;
			t.checkSprite = Child(t.gameObject, "Check", typeof(UISprite));
			t.checkSprite.SetActive(false);
		}
		return g;
	}

	/// <summary>The trails panel: the pages, the dots, the drag preview and the detail popup (the unlock-all popup: StorePanels.cs).</summary>
	static GameObject TrailsPanel(GameObject center)
	{
		GameObject g = Child(center, "TrailsPanel", typeof(UIPanel), typeof(TrailPanelController));
		TrailPanelController t = g.GetComponent<TrailPanelController>();
		t.grid = Child(Child(g, "Scroll", typeof(UIPanel), typeof(UIScrollView)), "Grid", typeof(UIGrid)).GetComponent<UIGrid>();
		t.grid.cellWidth = 900;
		t.panel1 = Engine.Prefab("Prefabs/TrailPage1");
		t.panel2 = Engine.Prefab("Prefabs/TrailPage2");
		t.otherDots = new[] { Child(g, "Dot1", typeof(UISprite)), Child(g, "Dot2", typeof(UISprite)) };
		t.trailDetailPanel = Child(g, "TrailDetail", typeof(UIPanel), typeof(TrailDetailController));
		t.trailDetailPanel.SetActive(false);
		return g;
	}

	/// <summary>The trophy panel: the pages and the detail popup (a direct child: its share buttons reach the panel).</summary>
	static GameObject TrophyPanel(GameObject center)
	{
		GameObject g = Child(center, "TrophyPanel", typeof(UIPanel), typeof(TrophyPanelController));
		TrophyPanelController t = g.GetComponent<TrophyPanelController>();
		t.grid = Child(Child(g, "Scroll", typeof(UIPanel), typeof(UIScrollView)), "Grid", typeof(UIGrid)).GetComponent<UIGrid>();
		t.grid.cellWidth = 1200;
		t.panel1 = Engine.Prefab("Prefabs/TrophyPage1");
		t.panel2 = Engine.Prefab("Prefabs/TrophyPage2");
		t.panel3 = Engine.Prefab("Prefabs/TrophyPage3");
		t.panel4 = Engine.Prefab("Prefabs/TrophyPage4");
		TrophyDetailController d = Child(g, "TrophyDetail", typeof(UIPanel), typeof(TrophyDetailController)).GetComponent<TrophyDetailController>();
		d.openShare = Child(d.gameObject, "OpenShare", typeof(UIPanel)).GetComponent<UIPanel>();
		d.openShare.gameObject.SetActive(false);
		t.trophyDetailPanel = d.gameObject;
		t.trophyDetailPanel.SetActive(false);
		return g;
	}
}
