// The prefabs around a level: the tutorial overlays, and the pool's replay runners and their small
// explosion. The panels that the summary opens come from StorePanels.cs (lives, power-up purchase, VIP)
// and SocialPanels.cs (leaderboards, Facebook sign-in, the friends' rows).
using UnityEngine;

public static partial class Scenes
{
	static partial void AfterLevelPanels()
	{
		// Tutorial overlays, saved inactive (TutorialManager switches them on after their slide); level 3's
		// (tut4) hides its child 1, the finger, when the run starts.
		foreach (string n in new[] { "Tut1", "Tut1b", "Tut2", "Tut2b", "Tut3", "Tut4", "Tut5", "Tut121" })
			Engine.Prefabs["Tutorial/" + n] = () =>
			{
				GameObject g = Obj(n, typeof(UIPanel), typeof(TutProperties));
				Child(g, "Arrow", typeof(UISprite));
				Child(g, "Finger", typeof(UISprite));
				g.SetActive(false);
				return g;
			};

		Prefab("ReplayCharacter", typeof(UISprite));
		Prefab("ReplayCharacterFinal", typeof(UISprite));
		Prefab("ExplosionEffectSmall", typeof(ParticleSystem));
	}
}
