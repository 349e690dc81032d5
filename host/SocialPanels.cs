// The leaderboard, challenge and Facebook panels that both scenes load, and the leaderboard rows that
// their inspector fields (and the level panel's, the summary's and the pause menu's) hold.
using UnityEngine;

public static partial class Scenes
{
	static partial void SocialPanels()
	{
		// Rows: the labels, sprites and buttons they set are blanks named after their fields.
		Engine.Prefabs["Prefabs/LBPersonObject"] = () => Obj("LBPersonObject", typeof(UISprite), typeof(LBPersonObject));
		Engine.Prefabs["Prefabs/LBPersonObjectSmall"] = () => Obj("LBPersonObjectSmall", typeof(UISprite), typeof(LBPersonObjectSmall));
		Engine.Prefabs["Prefabs/LevelFRLBObject"] = () => Obj("LevelFRLBObject", typeof(UISprite), typeof(LevelFriendLBObject));
		Engine.Prefabs["Prefabs/InviteFriendsObject"] = () => Obj("InviteFriendsObject", typeof(UISprite), typeof(BoxCollider), typeof(LBInviteObject));
		// The picker's rows: the finger chooses them (a collider of the row's size).
		Engine.Prefabs["Prefabs/LBChapterObject"] = () => Box(Obj("LBChapterObject", typeof(UISprite), typeof(LBChapterObject)), 400, 70, 10);
		Engine.Prefabs["Prefabs/LBLevelObject"] = () => Box(Obj("LBLevelObject", typeof(UISprite), typeof(LBLevelObject)), 400, 70, 10);
		Engine.Prefabs["Prefabs/FriendProgressObject"] = () => Obj("FriendProgressObject", typeof(UISprite), typeof(FriendProgressController));

		// The picker (chapter and level lists) and the board, side by side under the preloader; the board
		// starts hidden and the picker opens it. Each closes by destroying their common parent.
		Engine.ArraySizes["LeaderboardController.bottomButtons"] = 3;
		Engine.Prefabs["Prefabs/LeaderboardPanel"] = () =>
		{
			GameObject g = Obj("LeaderboardPanel", typeof(UIPanel), typeof(LeaderboardPreloadController));
			GameObject select = Child(g, "SelectPanel", typeof(UIPanel), typeof(LeaderboardSelectController));
			GameObject board = Child(g, "BoardPanel", typeof(UIPanel), typeof(LeaderboardController));
			board.SetActive(false);
			LeaderboardSelectController s = select.GetComponent<LeaderboardSelectController>();
			s.chapterPanel = Child(select, "ChapterPanel", typeof(UIPanel)).GetComponent<UIPanel>();
			s.chapterGrid = Child(VerticalScroll(s.chapterPanel.gameObject, "ChapterScroll"), "ChapterGrid", typeof(UIGrid)).GetComponent<UIGrid>();
			s.levelPanel = Child(select, "LevelPanel", typeof(UIPanel)).GetComponent<UIPanel>();
			s.levelGrid = Child(VerticalScroll(s.levelPanel.gameObject, "LevelScroll"), "LevelGrid", typeof(UIGrid)).GetComponent<UIGrid>();
			s.chapterGrid.arrangement = s.levelGrid.arrangement = UIGrid.Arrangement.Vertical;
			s.chapterGrid.cellHeight = s.levelGrid.cellHeight = 80;
			s.LBChapterObject = Engine.Prefab("Prefabs/LBChapterObject");
			s.LBLevelObject = Engine.Prefab("Prefabs/LBLevelObject");
			s.lbPanel = board;
			LeaderboardController lb = board.GetComponent<LeaderboardController>();
			lb.lbSelectPanel = select;
			lb.lbView = VerticalScroll(board, "Scroll").GetComponent<UIScrollView>();
			lb.lbGrid = Child(lb.lbView.gameObject, "Grid", typeof(UIGrid)).GetComponent<UIGrid>();
			lb.lbGrid.arrangement = UIGrid.Arrangement.Vertical;
			lb.lbGrid.cellHeight = 60;
			lb.lbPrefab = Engine.Prefab("Prefabs/LBPersonObject");
			lb.fbInvitePrefab = Engine.Prefab("Prefabs/InviteFriendsObject");
			g.GetComponent<LeaderboardPreloadController>().LBPanel = lb;
			g.GetComponent<LeaderboardPreloadController>().selectPanel = s;
			return g;
		};

		// The daily challenge: signed in, the reward, the time left, last winner and the board; signed out, a log in button.
		Engine.Prefabs["Prefabs/ChallengePanel"] = () =>
		{
			GameObject g = Obj("ChallengePanel", typeof(UIPanel), typeof(ChallengePanelController));
			ChallengePanelController c = g.GetComponent<ChallengePanelController>();
			c.signedInPanel = Child(g, "SignedIn");
			c.signedOutPanel = Child(g, "SignedOut");
			c.timeLeft = Child(g, "TimeLeft", typeof(UILabel), typeof(ChallengeCountdown)).GetComponent<UILabel>();
			c.logInButton = Child(c.signedOutPanel, "LogInButton", typeof(UISprite), typeof(BoxCollider));
			c.playButton = Child(c.signedInPanel, "PlayButton", typeof(UISprite), typeof(BoxCollider));
			c.lbView = VerticalScroll(c.signedInPanel, "Scroll").GetComponent<UIScrollView>();
			c.lbGrid = Child(c.lbView.gameObject, "Grid", typeof(UIGrid)).GetComponent<UIGrid>();
			c.lbGrid.arrangement = UIGrid.Arrangement.Vertical;
			c.lbGrid.cellHeight = 50;
			c.lbPrefab = Engine.Prefab("Prefabs/LBPersonObjectSmall");
			c.fbInvitePrefab = Engine.Prefab("Prefabs/InviteFriendsObject");
			return g;
		};

		Engine.Prefabs["Prefabs/FacebookSignInPanel"] = () =>
		{
			GameObject g = Obj("FacebookSignInPanel", typeof(UIPanel), typeof(FacebookNoticeManager));
			FacebookNoticeManager f = g.GetComponent<FacebookNoticeManager>();
			f.loginButton = Child(g, "LoginButton", typeof(UISprite), typeof(BoxCollider));
			f.buttonLabel = Child(f.loginButton, "LoginLabel", typeof(UILabel)).GetComponent<UILabel>();
			return g;
		};
	}
}
