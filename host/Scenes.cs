// The host's scene and prefab lists: by name, the objects of each scene and prefab with the game's
// components on them, their tags and colliders, the sizes of inspector arrays and the prefab fields.
// The engine stand-in fills every other inspector field with blanks when it builds them. Each scene has
// its own file (LaunchScene.cs, MenuScene.cs, GameScene.cs, EditorScene.cs), and so do the panels' prefabs.
using System;
using UnityEngine;

public static partial class Scenes
{
	public static void Register()
	{
		Launch();
		Menu();
		Game();
		LevelEditor();
		AfterLevelPanels();
		StorePanels();
		TrailTrophyPanels();
		SocialPanels();
	}

	static partial void Launch();
	static partial void Menu();
	static partial void Game();
	static partial void LevelEditor();
	// The prefabs of the panels that both scenes load: summary and pause, store and lives, trails and
	// trophies, leaderboards, challenge and Facebook.
	static partial void AfterLevelPanels();
	static partial void StorePanels();
	static partial void TrailTrophyPanels();
	static partial void SocialPanels();

	/// <summary>A scene or prefab object with the given components.</summary>
	public static GameObject Obj(string name, params Type[] components) { return new GameObject(name, components); }

	/// <summary>NGUI's clip planes for a UI camera: from 10 behind it to 10 ahead.</summary>
	public static void UIClipPlanes(GameObject cam)
	{
		Camera c = cam.GetComponent<Camera>();
		c.nearClipPlane = -10;
		c.farClipPlane = 10;
	}

	/// <summary>A child object with the given components.</summary>
	public static GameObject Child(GameObject parent, string name, params Type[] components)
	{
		GameObject g = Obj(name, components);
		g.transform.SetParent(parent.transform, false);
		return g;
	}

	/// <summary>A scroll view of a vertical list: the finger drags it up and down.</summary>
	static GameObject VerticalScroll(GameObject parent, string name)
	{
		GameObject g = Child(parent, name, typeof(UIPanel), typeof(UIScrollView));
		g.GetComponent<UIScrollView>().movement = UIScrollView.Movement.Vertical;
		return g;
	}
}
