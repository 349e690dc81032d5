// The host's scene and prefab lists: by name, the objects of each scene and prefab with the game's
// components on them, their tags and colliders, the sizes of inspector arrays and the prefab fields.
// The engine stand-in fills every other inspector field with blanks when it builds them.
using System;
using UnityEngine;

public static class Scenes
{
	static GameObject Obj(string name, params Type[] components) { return new GameObject(name, components); }
	static GameObject Child(GameObject parent, string name, params Type[] components)
	{
		GameObject g = Obj(name, components);
		g.transform.SetParent(parent.transform, false);
		return g;
	}

	public static void Register()
	{
		Engine.Scenes["Launch"] = () =>
		{
			Obj("NetworkManager", typeof(NetworkManager));
			Obj("Music", typeof(MusicManager));
			Obj("LaunchManager", typeof(LaunchManager));
			Obj("LoadingBar", typeof(UISprite), typeof(SplashLoading));
			Child(Obj("LoadingSpin", typeof(LoadingSpin)), "Particles", typeof(ParticleSystem)).SetActive(false);
		};
		Engine.Scenes["Menu"] = () =>
		{
			Obj("Main Camera", typeof(Camera)).tag = "MainCamera";
		};
	}
}
