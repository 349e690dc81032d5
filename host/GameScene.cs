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
			UIClipPlanes(cam);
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
			Timer timer = Child(root, "Timer", typeof(Timer)).GetComponent<Timer>();
			timer.timerSec = Child(root, "TimerSec", typeof(UILabel)).GetComponent<UILabel>();
			timer.timerMil = Child(root, "TimerMil", typeof(UILabel)).GetComponent<UILabel>();
			// The summary: the HUD around the board (pause, timer, power-ups, lives), the medal bar, the score
			// screen (mainPanel, hidden after the start delay), the pause menu and the covers that slide in.
			SummaryController summary = Child(root, "Summary", typeof(SummaryController)).GetComponent<SummaryController>();
			summary.boardPanel = level;
			summary.zoomButton = zoom.zoomButton;
			summary.timerSec = timer.timerSec.gameObject;
			summary.timerMil = timer.timerMil.gameObject;
			summary.pauseButton = Child(root, "PauseButton", typeof(UISprite), typeof(BoxCollider));
			summary.pauseSprite = Child(root, "PauseSprite", typeof(UISprite)).GetComponent<UISprite>();
			summary.lifePanel = Child(root, "LifePanel");
			summary.challengeSprite = Child(root, "ChallengeSprite", typeof(UISprite));
			// The background: its colour by chapter (the table the summary returns to), and the chapter's art
			// loaded under the panel that shakes on a death.
			summary.backgroundColor = Child(root, "BackgroundColor", typeof(UISprite), typeof(SetBackgroundColor));
			summary.backgroundColor.GetComponent<SetBackgroundColor>().sprite = summary.backgroundColor.GetComponent<UISprite>();
			summary.backgroundPanel = Child(root, "BackgroundPanel", typeof(BackgroundLoader));
			summary.medalStuff = Child(root, "MedalBar", typeof(MedalBarController)).GetComponent<MedalBarController>();
			summary.medalStuff.highlighter = Child(summary.medalStuff.gameObject, "Highlighter", typeof(ButtonNoticeMe));
			summary.medalStuff.gameObject.SetActive(false);
			GameObject mp = summary.mainPanel = Child(root, "MainPanel", typeof(UIPanel));
			summary.medalSprite = Child(mp, "Medal", typeof(UISprite));
			summary.medal = summary.medalSprite.GetComponent<UISprite>();
			summary.medalBG = Child(mp, "MedalBG", typeof(UISprite));
			summary.timeFinal = Child(mp, "TimeFinal", typeof(UILabel)).GetComponent<UILabel>();
			summary.bestFinal = Child(mp, "BestFinal", typeof(UILabel)).GetComponent<UILabel>();
			summary.nextButton = Child(mp, "NextButton", typeof(UISprite), typeof(BoxCollider));
			summary.vipButton = Child(mp, "VIPButton", typeof(UISprite), typeof(BoxCollider));
			summary.shieldButton = Child(mp, "ShieldBuyButton", typeof(UISprite), typeof(BoxCollider));
			summary.timeButton = Child(mp, "TimeBuyButton", typeof(UISprite), typeof(BoxCollider));
			summary.bottomButtons = new[] { Child(mp, "BackButton", typeof(UISprite), typeof(BoxCollider)), Child(mp, "RestartButton", typeof(UISprite), typeof(BoxCollider)), Child(mp, "InfoButton", typeof(UISprite), typeof(BoxCollider)) };
			summary.shareLabel = Child(mp, "ShareLabel", typeof(UILabel));
			summary.shareButtons = new[] { Child(mp, "ShareButton", typeof(UISprite)), Child(mp, "LeaderboardButton", typeof(UISprite)), Child(mp, "ReplayButton", typeof(UISprite)) };
			summary.everyplayButton = Child(mp, "EveryplayButton", typeof(UISprite));
			summary.sharePanel = Child(mp, "SharePanel");
			summary.fbButton = Child(summary.sharePanel, "FacebookButton", typeof(UISprite), typeof(BoxCollider)).GetComponent<UISprite>();
			summary.replayText = Child(root, "ReplayText", typeof(UILabel));
			// The friends' times beside the score.
			summary.leaderboardPanel = Child(mp, "FriendBoard", typeof(UIPanel));
			summary.lbView = VerticalScroll(summary.leaderboardPanel, "Scroll").GetComponent<UIScrollView>();
			summary.lbGrid = Child(summary.lbView.gameObject, "Grid", typeof(UIGrid)).GetComponent<UIGrid>();
			summary.lbGrid.arrangement = UIGrid.Arrangement.Vertical;
			summary.lbGrid.cellHeight = 60;
			summary.connectObject = Child(summary.leaderboardPanel, "Connect", typeof(UISprite), typeof(BoxCollider));
			summary.noFriends = Child(summary.leaderboardPanel, "NoFriends", typeof(UISprite), typeof(BoxCollider));
			summary.LevelFRLBObject = Engine.Prefab("Prefabs/LevelFRLBObject");
			summary.InviteFriendsObject = Engine.Prefab("Prefabs/InviteFriendsObject");
			foreach (GameObject g in new[] { summary.sharePanel, summary.replayText, summary.leaderboardPanel, summary.connectObject, summary.noFriends }) g.SetActive(false);
			// The pause menu: best time, medal targets and the friends' times of the level.
			summary.pausePanel = Child(root, "PausePanel", typeof(UIPanel), typeof(PauseManager));
			PauseManager pause = summary.pausePanel.GetComponent<PauseManager>();
			pause.leaderboardPanel = Child(summary.pausePanel, "FriendBoard", typeof(UIPanel));
			pause.lbView = VerticalScroll(pause.leaderboardPanel, "Scroll").GetComponent<UIScrollView>();
			pause.lbGrid = Child(pause.lbView.gameObject, "Grid", typeof(UIGrid)).GetComponent<UIGrid>();
			pause.lbGrid.arrangement = UIGrid.Arrangement.Vertical;
			pause.lbGrid.cellHeight = 60;
			pause.LevelFRLBObject = summary.LevelFRLBObject;
			pause.InviteFriendsObject = summary.InviteFriendsObject;
			summary.pausePanel.SetActive(false);
			// The power-ups before a run: shield and slow time (logo, count, "+" when none, button), the confirm
			// dialog, the slide-in info and the first power-up hint (closed by its own button).
			GameObject pu = summary.powerupPanel = Child(root, "Powerups", typeof(UIPanel), typeof(PowerupManager));
			PowerupManager pm = pu.GetComponent<PowerupManager>();
			pm.shieldPanel = Child(pu, "ShieldPanel");
			Child(pm.shieldPanel, "ShieldLogo", typeof(UISprite));
			pm.shieldAmountLabel = Child(pm.shieldPanel, "ShieldAmount", typeof(UILabel)).GetComponent<UILabel>();
			pm.shieldPlusLabel = Child(pm.shieldPanel, "ShieldPlus", typeof(UILabel));
			pm.shieldButton = Child(pm.shieldPanel, "ShieldButton", typeof(UIButton), typeof(BoxCollider)).GetComponent<UIButton>();
			pm.timePanel = Child(pu, "TimePanel");
			Child(pm.timePanel, "TimeLogo", typeof(UISprite));
			pm.timeAmountLabel = Child(pm.timePanel, "TimeAmount", typeof(UILabel)).GetComponent<UILabel>();
			pm.timePlusLabel = Child(pm.timePanel, "TimePlus", typeof(UILabel));
			pm.timeButton = Child(pm.timePanel, "TimeButton", typeof(UIButton), typeof(BoxCollider)).GetComponent<UIButton>();
			pm.confirmPanel = Child(pu, "ConfirmPanel");
			pm.confirmInfoLabel = Child(pm.confirmPanel, "ConfirmInfo", typeof(UILabel)).GetComponent<UILabel>();
			pm.confirmItemCount = Child(pm.confirmPanel, "ConfirmCount", typeof(UILabel)).GetComponent<UILabel>();
			pm.confirmItemSprite = Child(pm.confirmPanel, "ConfirmItem", typeof(UISprite)).GetComponent<UISprite>();
			pm.powerupPanel = Child(root, "PowerupInfo", typeof(UIPanel));
			pm.powerupLabel = Child(pm.powerupPanel, "PowerupLabel", typeof(UILabel)).GetComponent<UILabel>();
			pm.tutPanel = Child(root, "PowerupTut", typeof(UIPanel), typeof(PowerupInfoPanelController));
			foreach (GameObject g in new[] { pm.confirmPanel, pm.powerupPanel, pm.tutPanel }) g.SetActive(false);
			// The covers: the backer behind the menus, the loading label, the transition to the menu.
			summary.menuBacker = Child(root, "MenuBacker", typeof(UISprite));
			summary.loadingLabel = Child(root, "LoadingLabel", typeof(UIPanel), typeof(UILabel));
			summary.transitionPanel = Child(root, "TransitionPanel", typeof(UIPanel));
			summary.workingPanel = Child(root, "WorkingPanel", typeof(UIPanel));
			foreach (GameObject g in new[] { summary.menuBacker, summary.loadingLabel, summary.transitionPanel, summary.workingPanel }) g.SetActive(false);
			// The tutorial: overlays for levels 1-5 and 121 over the board, and the first level's hint label.
			TutorialManager tut = Child(root, "Tutorial", typeof(TutorialManager)).GetComponent<TutorialManager>();
			tut.boardPanel = level.transform;
			tut.tut1Prefab = Engine.Prefab("Tutorial/Tut1");
			tut.tut1Prefab2 = Engine.Prefab("Tutorial/Tut1b");
			tut.tut2Prefab = Engine.Prefab("Tutorial/Tut2");
			tut.tut2Prefab2 = Engine.Prefab("Tutorial/Tut2b");
			tut.tut3Prefab = Engine.Prefab("Tutorial/Tut3");
			tut.tut4Prefab = Engine.Prefab("Tutorial/Tut4");
			tut.tut5Prefab = Engine.Prefab("Tutorial/Tut5");
			tut.tut121Prefab = Engine.Prefab("Tutorial/Tut121");
			Child(root, "TutLabel", typeof(UILabel), typeof(TutLabelDeleteSelf)).GetComponent<TutLabelDeleteSelf>().removeOnDNF = true;
			Child(root, "ChallengeTimer", typeof(UILabel), typeof(ChallengeCountdown));
			Child(root, "TimerAddition", typeof(UILabel), typeof(TimerAdditionController));
			Child(root, "Background", typeof(MeshRenderer), typeof(MatChange), typeof(BGChange));
			Child(root, "BackgroundParticles", typeof(ParticleSystem), typeof(ParticleColorChange));
			Obj("MiniMap Camera", typeof(Camera), typeof(MiniMapCameraFollow));
			StoreInGame(root, summary); // lives and the life meter (StorePanels.cs)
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
		// The prism counter starts hidden: Finish shows it ("0/N") on a prism level.
		foreach (string n in new[] { "FinishShort", "FinishTall" })
			Prefab(n, () =>
			{
				GameObject g = Tag(Box(Obj(n, typeof(UISprite), typeof(Finish)), 64, n == "FinishTall" ? 128 : 64, 40), "FinishLine");
				g.GetComponent<Finish>().prismLabel = Child(g, "PrismLabel", typeof(UILabel)).GetComponent<UILabel>();
				g.GetComponent<Finish>().prismLabel.gameObject.SetActive(false);
				return g;
			});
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
		// The trails "0".."28" of the pool are in TrailTrophyPanels.cs.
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
