// Scene "Game": the level is built from Resources/Data/Levels/<LevelLoader.LevelName> out of the pool
// "Pool" prefabs below (registered under their bare names, which the pool loads), then played.
// Units: the UI Root scales the level's pixels to the world (1/360, as NGUI's root does for a 720 px
// high screen); the UI camera (orthographic size 1) at its centre maps screen pixel (640 + x, 360 + y)
// onto level point (x, y). Colliders' depth (z) orders what the finger's ray meets first: borders,
// enemies, start and finish, then floor, then the Backer; the player's thin box at z 0 lies behind them
// all, and the floor's box sits in front of z 0 so that cannons see the player across the floor.
using UnityEngine;

public static partial class Scenes
{
	static partial void Game()
	{
		Engine.Scenes["Game"] = () =>
		{
			GameObject main = Obj("Main Camera", typeof(Camera), typeof(CameraChange));
			main.tag = "MainCamera";
			GameObject root = Obj("UI Root");
			root.transform.localScale = Vector3.one / 360f;
			GameObject cam = Child(root, "Camera", typeof(Camera), typeof(UICamera));
			cam.transform.localPosition = new Vector3(0, 0, -1000);
			// The board: its child 0 is the level panel that the summary shakes; the zoom controls sit beside it.
			GameObject level = Child(root, "Level", typeof(UIPanel), typeof(LevelLoader), typeof(LevelZoomMover));
			LevelZoomMover zoom = level.GetComponent<LevelZoomMover>();
			zoom.zoomButton = Child(root, "ZoomButton");
			zoom.zoomLabel = Child(zoom.zoomButton, "ZoomLabel", typeof(UILabel)).GetComponent<UILabel>();
			zoom.zoomTut = Child(root, "ZoomTut");
			GameObject backer = Child(root, "Backer");
			backer.tag = "Backer";
			backer.transform.localPosition = new Vector3(0, 0, -6);
			Box(backer, 4000, 4000, 6);
			Child(root, "Timer", typeof(Timer));
			Engine.ArraySizes["SummaryController.shareButtons"] = 3;
			SummaryController summary = Child(root, "Summary", typeof(SummaryController)).GetComponent<SummaryController>();
			summary.boardPanel = level;
			summary.zoomButton = zoom.zoomButton;
			summary.medalStuff = Child(summary.gameObject, "MedalBar", typeof(MedalBarController)).GetComponent<MedalBarController>();
			summary.medalStuff.highlighter = Child(summary.medalStuff.gameObject, "Highlighter", typeof(ButtonNoticeMe));
			Child(root, "ChallengeTimer", typeof(UILabel), typeof(ChallengeCountdown));
			Child(root, "TimerAddition", typeof(UILabel), typeof(TimerAdditionController));
			Child(root, "Background", typeof(MeshRenderer), typeof(MatChange));
			Child(root, "BackgroundParticles", typeof(ParticleSystem), typeof(ParticleColorChange));
			Obj("MiniMap Camera", typeof(Camera), typeof(MiniMapCameraFollow));
		};

		Prefab("LevelPanel", typeof(UIPanel));
		foreach (string n in new[] { "Dark", "DarkTop", "DarkCorner", "Light", "LightTop", "LightCorner" })
			Prefab(n, () => Box(Obj(n, typeof(UISprite), typeof(CharChange)), 64, 64, 10, -15));
		foreach (string n in new[] { "Border", "BorderCorner", "BorderCornerSmallTop", "BorderCornerSmallBot", "BorderCornerSmallAll" })
			Prefab(n, () => Tag(Box(Obj(n, typeof(UISprite), typeof(CharChange), typeof(DeathCollide)), 64, 64, 40), "Wall"));
		Prefab("BorderRoundDark", typeof(UISprite), typeof(BorderRoundController));
		Prefab("BorderRoundLight", typeof(UISprite), typeof(BorderRoundController));
		foreach (string n in new[] { "StartShort", "StartTall" })
			Prefab(n, () =>
			{
				GameObject g = Tag(Box(Obj(n, typeof(UISprite), typeof(StartPress), typeof(StartLeave), typeof(StartColorChange)), 64, n == "StartTall" ? 128 : 64, 40), "Start");
				StartPress s = g.GetComponent<StartPress>();
				s.glow = Child(g, "Glow");
				Child(s.glow, "GlowSprite", typeof(UISprite));
				return g;
			});
		Prefab("FinishShort", () => Tag(Box(Obj("FinishShort", typeof(UISprite), typeof(Finish)), 64, 64, 40), "FinishLine"));
		Prefab("FinishTall", () => Tag(Box(Obj("FinishTall", typeof(UISprite), typeof(Finish)), 64, 128, 40), "FinishLine"));
		Prefab("Player", () =>
		{
			GameObject g = Tag(Box(Obj("Player", typeof(UISprite), typeof(Moving), typeof(Death), typeof(Rigidbody)), 0.05f, 0.05f, 0.001f), "Char");
			Child(g, "Trail", typeof(TrailLoader));
			return g;
		});
		Prefab("StationaryEnemy", () => Box(Obj("StationaryEnemy", typeof(UISprite), typeof(StationaryEnemy)), 40, 40, 40));
		Prefab("MovingEnemy", () =>
		{
			GameObject g = Box(Obj("MovingEnemy", typeof(UISprite), typeof(MovingEnemy), typeof(Rigidbody)), 40, 40, 40);
			g.GetComponent<Rigidbody>().isKinematic = true;
			return g;
		});
		Prefab("PingPongEnemy", () =>
		{
			GameObject g = Obj("PingPongEnemy", typeof(PingPongEnemy));
			g.GetComponent<PingPongEnemy>().saw = Box(Child(g, "Saw", typeof(UISprite), typeof(StationaryEnemy)), 40, 40, 40);
			return g;
		});
		Prefab("RotatingLongEnemy", () => Rotating("RotatingLongEnemy", 128));
		Prefab("RotatingSmallEnemy", () => Rotating("RotatingSmallEnemy", 64));
		Prefab("LaserEnemy", () => Box(Obj("LaserEnemy", typeof(UISprite), typeof(LaserCannonEnemy)), 48, 48, 40));
		Prefab("Laser", () =>
		{
			GameObject g = Box(Obj("Laser", typeof(LaserEnemy)), 48, 48, 40);
			Child(g, "Beam", typeof(UISprite));
			return g;
		});
		Prefab("CannonEnemy", () =>
		{
			GameObject g = Obj("CannonEnemy", typeof(CannonEnemy), typeof(AudioSource));
			GameObject origin = Child(g, "MissileOrigin");
			origin.transform.localPosition = new Vector3(0, 0, 40);
			g.GetComponent<CannonEnemy>().missileOrigin = origin;
			return g;
		});
		Engine.EmptyFields.Add("MissileEnemy.target");
		Prefab("MissileEnemy", () =>
		{
			GameObject g = Box(Obj("MissileEnemy", typeof(MissileEnemy), typeof(Rigidbody)), 16, 16, 2);
			g.GetComponent<MissileEnemy>().smoke = Child(g, "Smoke", typeof(ParticleSystem));
			g.GetComponent<MissileEnemy>().smoke.SetActive(false);
			return g;
		});
		Prefab("PrismSingle", () => Box(Obj("PrismSingle", typeof(UISprite), typeof(PrismController)), 40, 40, 40));
		foreach (string n in new[] { "ExplosionEffect", "ShieldExplosionEffect", "WinEffect", "SawDeath", "SmokeExplosion", "PrismExplosion" })
			Prefab(n, typeof(ParticleSystem));
		Prefab("HurtWords", typeof(UILabel), typeof(HurtWordsController));
		Prefab("WinWords", typeof(UILabel), typeof(WinWordsController));
		// The trails: a particle system, and a faint "sub" layer, that GlowTrail colours.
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
	}

	static void Prefab(string name, System.Func<GameObject> make) { Engine.Prefabs[name] = make; }
	static void Prefab(string name, params System.Type[] components) { Engine.Prefabs[name] = () => Obj(name, components); }

	/// <summary>A box collider of the given size (and depth offset) on the object.</summary>
	static GameObject Box(GameObject g, float x, float y, float z, float centerZ = 0)
	{
		BoxCollider b = g.AddComponent<BoxCollider>();
		b.size = new Vector3(x, y, z);
		b.center = new Vector3(0, 0, centerZ);
		return g;
	}

	static GameObject Tag(GameObject g, string tag) { g.tag = tag; return g; }

	// The level turns the root for the arm's first direction; the arm spins, its saw at the tip.
	static GameObject Rotating(string name, float length)
	{
		GameObject g = Obj(name);
		GameObject arm = Box(Child(g, "Arm", typeof(UISprite), typeof(RotatingEnemy)), 40, 40, 44);
		arm.GetComponent<BoxCollider>().center = new Vector3(length, 0, 0);
		return g;
	}
}
