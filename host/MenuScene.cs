// Scene "Menu": the menu, chapter and level select, settings and the menu's panels; with the prefabs the
// menu loads (chapter panel, rate me, stats, username, notice, the chapter backgrounds).
using UnityEngine;

public static partial class Scenes
{
	static partial void Menu()
	{
		// A label that shows the text of a key of Txt/masterText.
		System.Func<GameObject, string, string, GameObject> text = (parent, name, key) =>
		{
			GameObject g = Child(parent, name, typeof(UILabel), typeof(LocalizedLabel));
			g.GetComponent<LocalizedLabel>().StringKey = key;
			return g;
		};

		// Chapter tiles are tappable sprites: the BoxCollider takes the touch and ButtonPunchScale
		// sits on the same object.
		Engine.Prefabs["Prefabs/ChapterObject"] = () => Obj("ChapterObject", typeof(UISprite), typeof(BoxCollider), typeof(ChapterObjectController), typeof(ButtonPunchScale));
		Engine.Prefabs["Prefabs/MoreLevels"] = () =>
		{
			GameObject g = Obj("MoreLevels");
			Child(g, "Contents", typeof(UISprite), typeof(ComingSoonContents));
			return g;
		};
		for (int i = 1; i <= 6; i++)
		{
			// n is declared inside the loop, so each builder captures its own name, "CH1Panel" to
			// "CH6Panel" under "Prefabs/BGs/"; a lambda capturing i would see its final value, 7.
			string n = "CH" + i + "Panel";
			Engine.Prefabs["Prefabs/BGs/" + n] = () => Obj(n, typeof(UIPanel), typeof(BGChapterObject));
		}
		Engine.Prefabs["Prefabs/RateMePanel"] = () =>
		{
			GameObject g = Obj("RateMePanel", typeof(UIPanel), typeof(RateMeController));
			text(g, "Title", "LOC_KEY_Menu_RateTitle");
			// The controller keeps a reference to its share panel, which is hidden as soon as the
			// panel is built.
			g.GetComponent<RateMeController>().sharePanel = Child(g, "SharePanel");
			g.GetComponent<RateMeController>().sharePanel.SetActive(false);
			return g;
		};
		Engine.Prefabs["Prefabs/StatsPanel"] = () =>
		{
			GameObject g = Obj("StatsPanel", typeof(UIPanel), typeof(StatsManager));
			StatsManager s = g.GetComponent<StatsManager>();
			// VerticalScroll returns the scroll object, and the grid is made its child so that the
			// rows scroll; rows stack vertically, 60 units apart.
			s.grid = Child(VerticalScroll(g, "Scroll"), "Grid", typeof(UIGrid)).GetComponent<UIGrid>();
			s.grid.arrangement = UIGrid.Arrangement.Vertical;
			s.grid.cellHeight = 60;
			// This lookup runs only when a StatsPanel is built, after Menu has already registered
			// "Prefabs/StatObject" below, so the order of these registrations does not matter.
			s.statPrefab = Engine.Prefab("Prefabs/StatObject");
			return g;
		};
		Engine.Prefabs["Prefabs/StatObject"] = () => Obj("StatObject", typeof(StatObjectManager));
		Engine.Prefabs["Prefabs/UsernamePanel"] = () =>
		{
			GameObject g = Obj("UsernamePanel", typeof(UIPanel), typeof(UsernameController));
			UsernameController u = g.GetComponent<UsernameController>();
			// The input owns a Label child. UIInput.label and the controller's usernameLabel point
			// at the same UILabel, so typed text and the controller's reads meet in one place.
			u.inputLabel = Child(g, "Input", typeof(UIInput), typeof(BoxCollider)).GetComponent<UIInput>();
			u.usernameLabel = Child(u.inputLabel.gameObject, "Label", typeof(UILabel)).GetComponent<UILabel>();
			u.inputLabel.label = u.usernameLabel;
			// Error1 gets no localization key, unlike Error2; both start hidden.
			u.errorLabel1 = Child(g, "Error1", typeof(UILabel)).GetComponent<UILabel>();
			u.errorLabel2 = text(g, "Error2", "LOC_KEY_LB_Username_Warning2").GetComponent<UILabel>();
			u.errorLabel1.gameObject.SetActive(false);
			u.errorLabel2.gameObject.SetActive(false);
			return g;
		};
		Engine.Prefabs["Prefabs/NotificationPanel"] = () =>
		{
			GameObject g = Obj("NotificationPanel", typeof(UIPanel), typeof(NotificationInitializer), typeof(PopupAnimation));
			// coll holds the child GameObject, not its BoxCollider component.
			g.GetComponent<NotificationInitializer>().coll = Child(g, "Collider", typeof(BoxCollider));
			// The pop-up (its name makes it wait by Invoke until Init's drop ends): stays at the notice's x,
			// grows its backer and fades the title in.
			PopupAnimation p = g.GetComponent<PopupAnimation>();
			// The chained assignment gives one UILabel to both the pop-up and the initializer.
			p.label = g.GetComponent<NotificationInitializer>().label = Child(g, "Title", typeof(UILabel)).GetComponent<UILabel>();
			p.xCordOrig = p.xCordTo = 185;
			p.delay = 0.5f;
			p.backerEndWidth = 160;
			return g;
		};

		Engine.Scenes["Menu"] = () =>
		{
			// NGUI's root and its camera; the anchors hold the notices (Top in the menu) and the panels.
			GameObject root = Obj("UI Root");
			// A scale of 1/360 maps 360 local units to one world unit, so a 720-pixel-high layout
			// spans two units, as in the Game scene.
			root.transform.localScale = Vector3.one / 360f;
			GameObject cam = Child(root, "Camera", typeof(Camera), typeof(UICamera), typeof(ChromaticAbberation));
			UIClipPlanes(cam);
			cam.tag = "MainCamera";
			// The anchors are children of the camera. Top and Bottom set their side; Center keeps
			// UIAnchor's default side, and most menu content hangs from it.
			Child(cam, "Top", typeof(UIAnchor)).GetComponent<UIAnchor>().side = UIAnchor.Side.Top;
			Child(cam, "Bottom", typeof(UIAnchor)).GetComponent<UIAnchor>().side = UIAnchor.Side.Bottom;
			GameObject center = Child(cam, "Center", typeof(UIAnchor));
			Child(cam, "FPS", typeof(UILabel), typeof(fpscounter));
			Child(cam, "Cheats", typeof(Cheats));
			// The languages array holds one entry, the en-US master text loaded from Resources.
			Child(root, "Localization", typeof(Localization)).GetComponent<Localization>().languages = new[] { (TextAsset)Resources.Load("Txt/masterText_en-US") };

			GameObject menu = Child(root, "Menu", typeof(MenuController));
			MenuController mc = menu.GetComponent<MenuController>();
			mc.centerAnchor = center.transform;
			mc.backgroundColor = Child(center, "Background", typeof(UISprite)).GetComponent<UISprite>();
			mc.backgroundArrowPanel = Child(center, "BackgroundArrows", typeof(UIPanel));
			for (int i = 0; i < 3; i++) Child(mc.backgroundArrowPanel, "Arrow" + i, typeof(UISprite), typeof(MenuArrow));
			// MakeSpriteSameColor copies the colour of the Background sprite, so the backer
			// follows the menu's background colour.
			mc.menuBacker = Child(center, "MenuBacker", typeof(UISprite), typeof(MakeSpriteSameColor));
			mc.menuBacker.GetComponent<MakeSpriteSameColor>().colorFromThisObject = mc.backgroundColor;
			mc.menuBacker.SetActive(false);
			mc.menuBackerHoriz = Child(center, "MenuBackerHoriz", typeof(UISprite));
			mc.menuBackerHoriz.SetActive(false);

			// The title panel and the main buttons (settingsFade fade out when a screen opens; [7] replays, [8] share).
			mc.titlePanel = Child(center, "Title", typeof(UIPanel));
			mc.playPanel = Child(center, "PlayPanel", typeof(UIPanel));
			GameObject play = Child(mc.playPanel, "PlayButton", typeof(UISprite), typeof(BoxCollider), typeof(ButtonPunchScale));
			text(play, "PlayLabel", "LOC_KEY_Menu_Play");
			Child(play, "Ring", typeof(UISprite), typeof(ButtonNoticeMe));
			string[] fade = { "SettingsButton", "TrophiesButton", "TrailsButton", "LeaderboardsButton", "LifeButton", "VIPButton", "ShareButton", "ReplaysButton", "RateButton" };
			mc.settingsFade = new GameObject[fade.Length];
			// The order of fade fixes the indexes used below: 0 settings, 1 trophies, 2 trails, 3
			// leaderboards (gets LBFBSwitch), 4 life, 5 VIP, 6 share (FB/TW icons and the
			// OpenShare group), 7 replays, 8 rate.
			for (int i = 0; i < fade.Length; i++) mc.settingsFade[i] = Child(center, fade[i], typeof(UISprite), typeof(BoxCollider));
			mc.settingsFade[3].AddComponent<LBFBSwitch>();
			mc.lifePanel = mc.settingsFade[4];
			mc.vipPanel = mc.settingsFade[5];
			mc.leaderboardPanel = mc.settingsFade[3];
			mc.fbIcon = Child(mc.settingsFade[6], "FBIcon", typeof(UISprite));
			mc.twIcon = Child(mc.settingsFade[6], "TWIcon", typeof(UISprite));
			mc.openShare = Child(mc.settingsFade[6], "OpenShare");
			mc.openShare.SetActive(false);
			mc.fbButton = Child(mc.openShare, "FBButton", typeof(UISprite)).GetComponent<UISprite>();
			// The intro buttons are the first three fade entries: settings, trophies and trails.
			mc.menuIntroButtons = new[] { mc.settingsFade[0], mc.settingsFade[1], mc.settingsFade[2] };
			mc.challengeButton = Child(center, "ChallengeButton", typeof(UISprite), typeof(FlashSpriteScript));
			// Positions are in the center anchor's local pixels, so (-110, 80) is left of and
			// above its centre.
			mc.challengeButton.transform.localPosition = new Vector3(-110, 80, 0);
			mc.transitionPanel = Child(center, "TransitionPanel", typeof(UIPanel));
			mc.transitionPanel.SetActive(false);
			mc.loadingLabel = text(center, "LoadingLabel", "LOC_KEY_Menu_Loading");
			mc.loadingLabel.SetActive(false);
			mc.workingPanel = Child(center, "WorkingPanel", typeof(UIPanel));
			mc.workingPanel.SetActive(false);

			// Settings and credits.
			mc.settingsPanel = Child(center, "SettingsPanel", typeof(UIPanel));
			// Each settings entry is a collider-only button with its sprite or label as a child.
			// The field keeps the inner component, while a tap lands on the parent's box.
			mc.musicSprite = Child(Child(mc.settingsPanel, "MusicButton", typeof(BoxCollider)), "MusicSprite", typeof(UISprite)).GetComponent<UISprite>();
			mc.soundSprite = Child(Child(mc.settingsPanel, "SoundButton", typeof(BoxCollider)), "SoundSprite", typeof(UISprite)).GetComponent<UISprite>();
			mc.loginoutButtonLabel = Child(Child(mc.settingsPanel, "LoginButton", typeof(BoxCollider)), "LoginLabel", typeof(UILabel)).GetComponent<UILabel>();
			mc.profilePicture = Child(mc.settingsPanel, "ProfilePicture", typeof(UITexture)).GetComponent<UITexture>();
			mc.removeAdsButton = Child(mc.settingsPanel, "RemoveAdsButton", typeof(BoxCollider));
			text(Child(mc.settingsPanel, "CreditsButton", typeof(BoxCollider)), "CreditsLabel", "LOC_KEY_Menu_Credits");
			Child(mc.settingsPanel, "Language", typeof(UIPopupList), typeof(LanguageSelection));
			mc.versionNumber = Child(mc.settingsPanel, "Version", typeof(UILabel)).GetComponent<UILabel>();
			mc.idNumber = Child(mc.settingsPanel, "ID", typeof(UILabel)).GetComponent<UILabel>();
			mc.settingsPanel.SetActive(false);
			mc.credits = Child(center, "Credits", typeof(UIPanel), typeof(CreditsManager));
			text(mc.credits, "CreditsText", "LOC_KEY_Menu_CreditsText");
			mc.credits.SetActive(false);

			// Chapter select: the scroll view springs 450 a chapter; the grid holds the chapter panels.
			mc.chapterSelectPanel = Child(center, "ChapterSelect", typeof(UIPanel));
			mc.chapterSelectScrollview = Child(mc.chapterSelectPanel, "ChapterScroll", typeof(UIPanel), typeof(UIScrollView));
			mc.chapterObjectGrid = Child(mc.chapterSelectScrollview, "ChapterGrid", typeof(UIGrid)).GetComponent<UIGrid>();
			// A cell width of 450 puts each chapter panel one spring step apart in the scroll
			// view.
			mc.chapterObjectGrid.cellWidth = 450;
			mc.chapterObjectPrefab = Engine.Prefab("Prefabs/ChapterObject");
			mc.moreLevelsPrefab = Engine.Prefab("Prefabs/MoreLevels");
			// The dot array holds a single dot here.
			mc.chapterBottomDots = new[] { Child(mc.chapterSelectPanel, "Dot", typeof(UISprite)) };
			// These bottom buttons are children of center, not of the chapter panel, so hiding
			// that panel leaves them alone; they are hidden on their own on the next line.
			mc.chapterSelectBottomButtons = new[] { Child(center, "BackButton", typeof(UISprite), typeof(BoxCollider)), Child(center, "UnlockChapterButton", typeof(UISprite), typeof(BoxCollider)) };
			foreach (GameObject b in mc.chapterSelectBottomButtons) b.SetActive(false);

			// Level select: 20 level buttons under the controller, and the selected level's panel.
			mc.levelSelectPanel = Child(center, "LevelSelect", typeof(UIPanel), typeof(LevelSelectController));
			LevelSelectController ls = mc.levelSelectPanel.GetComponent<LevelSelectController>();
			// The array length matches the loop's 20 buttons; slot i holds level i + 1.
			ls.levelObjects = new LevelObjectController[20];
			for (int i = 0; i < 20; i++)
			{
				GameObject lv = Child(mc.levelSelectPanel, "Level" + (i + 1), typeof(UISprite), typeof(BoxCollider), typeof(LevelObjectController));
				// Four columns at x -165, -55, 55, 165 and five rows from y 250 down by 110. For
				// example, i = 6 gives x = 2*110-165 = 55 and y = 250-110 = 140, which is Level7,
				// second row, third column.
				lv.transform.localPosition = new Vector3(i % 4 * 110 - 165, 250 - i / 4 * 110, 0);
				ls.levelObjects[i] = lv.GetComponent<LevelObjectController>();
			}
			ls.darkButton = Child(mc.levelSelectPanel, "DarkButton", typeof(UISprite), typeof(BoxCollider));
			ls.darkLabel = Child(ls.darkButton, "DarkLabel", typeof(UILabel)).GetComponent<UILabel>();
			mc.levelSelector = ls;
			mc.levelSelectPanel.SetActive(false);
			mc.levelSelectedPanel = Child(center, "LevelSelected", typeof(UIPanel), typeof(LevelSelectedController));
			LevelSelectedController sel = mc.levelSelectedPanel.GetComponent<LevelSelectedController>();
			// This friends' grid gets no arrangement or cellHeight here, unlike the stats grid, so
			// it keeps UIGrid's defaults.
			sel.leaderboardPanel = Child(mc.levelSelectedPanel, "FriendBoard", typeof(UIPanel));
			sel.lbView = VerticalScroll(sel.leaderboardPanel, "Scroll").GetComponent<UIScrollView>();
			sel.lbGrid = Child(sel.lbView.gameObject, "Grid", typeof(UIGrid)).GetComponent<UIGrid>();
			sel.LevelFRLBObject = Engine.Prefab("Prefabs/LevelFRLBObject");
			sel.InviteFriendsObject = Engine.Prefab("Prefabs/InviteFriendsObject");
			mc.levelSelectedPanel.SetActive(false);

			// The panels of the other screens (trails, trophies, lives), wired by their own scripts.
			mc.trailsPanel = TrailsPanel(center); // TrailTrophyPanels.cs
			mc.trophyPanel = TrophyPanel(center);
			// The stats label is placed inside the trophy panel that TrophyPanel returned.
			mc.statsButtonLabel = text(mc.trophyPanel, "StatsLabel", "LOC_KEY_Menu_Stats");
			mc.trophyBottomButtons = new[] { Child(center, "TrophyStatsButton", typeof(UISprite), typeof(BoxCollider)), Child(center, "TrophyOtherButton", typeof(UISprite), typeof(BoxCollider)) };
			foreach (GameObject b in mc.trophyBottomButtons) b.SetActive(false);
			mc.lifeMenuPanel = Child(center, "LifeMenu", typeof(UIPanel), typeof(LifeMenuController));
			LifeMenuController life = mc.lifeMenuPanel.GetComponent<LifeMenuController>();
			life.refillButton = Child(mc.lifeMenuPanel, "RefillButton", typeof(UISprite), typeof(BoxCollider));
			Child(life.refillButton, "RefillLabel", typeof(UILabel));
			// The price label sits two levels down, RefillButton/Price/PriceLabel, and only its
			// UILabel is kept.
			life.refillPrice = Child(Child(life.refillButton, "Price"), "PriceLabel", typeof(UILabel)).GetComponent<UILabel>();
			mc.lifeMenuPanel.SetActive(false);
			StoreInMenu(mc, center); // lives, bundles, price label, unlock-all trails (StorePanels.cs)
		};
	}
}
