// Scene "Menu": the menu, chapter and level select, settings and the menu's panels.
using UnityEngine;

public static partial class Scenes
{
	static partial void Menu()
	{
		Engine.Scenes["Menu"] = () =>
		{
			Obj("Main Camera", typeof(Camera)).tag = "MainCamera";
		};
	}
}
