// Lives, the store and ads: the VIP and power-up store prefabs, the game's life menus (LifeMenuGame, and
// LifeMenuGame2 after a death at zero lives), and what the scenes hold for them: the ad managers that
// the launch keeps for the session, life regeneration and the life meters in the menu and the game, the
// menu's life menu with its max-lives and life-bundle panels, a price label and the unlock-all-trails panel.
using UnityEngine;

public static partial class Scenes
{
	static partial void StorePanels()
	{
		Engine.Prefabs["Prefabs/VIPPanel"] = () => Obj("VIPPanel", typeof(UIPanel), typeof(VIPMenuController));
		Engine.Prefabs["Prefabs/PowerupPurchase"] = () =>
		{
			GameObject g = Obj("PowerupPurchase", typeof(UIPanel), typeof(PowerupPurchaseManager));
			PowerupPurchaseManager p = g.GetComponent<PowerupPurchaseManager>();
			p.adLabel = Child(Child(g, "AdButton", typeof(UISprite), typeof(BoxCollider)), "AdLabel", typeof(UILabel)).GetComponent<UILabel>();
			p.selectPanel = Child(g, "SelectPanel");
			p.selectPanel.SetActive(false);
			return g;
		};
		foreach (string n in new[] { "LifeMenuGame", "LifeMenuGame2" })
			Engine.Prefabs["Prefabs/" + n] = () => { GameObject g = Obj(n, typeof(UIPanel), typeof(LifeMenuController)); LifeMenu(g, g); return g; };
	}

	/// <summary>Launch: the ad managers (each keeps itself for the session; the one for the other kind of device, and iAd, remove themselves).</summary>
	public static void StoreInLaunch()
	{
		Obj("AdMob", typeof(AdMobManager));
		Obj("AmazonAds", typeof(AmazonAdsManager));
		Obj("iAd", typeof(iAdManager));
	}

	/// <summary>Menu: lives regenerate, the life button's meter, the life menu's panels, the remove-ads price, the unlock-all-trails panel.</summary>
	public static void StoreInMenu(MenuController mc, GameObject center)
	{
		Obj("LifeRegeneration", typeof(LifeRegeneration));
		LifeMeter(mc.lifePanel);
		LifeMenuController life = LifeMenu(mc.lifeMenuPanel, center);
		// Six life bundles in a scroll view, with page dots and the notice for a tiny bundle bought below the max.
		life.lifeBundlePanel = Child(center, "LifeBundles", typeof(UIPanel), typeof(BundlePanelController));
		BundlePanelController b = life.lifeBundlePanel.GetComponent<BundlePanelController>();
		b.scrollView = Child(life.lifeBundlePanel, "Scroll", typeof(UIPanel), typeof(UIScrollView)).GetComponent<UIScrollView>();
		for (int i = 0; i < 6; i++)
		{
			GameObject card = Child(b.scrollView.gameObject, "Bundle" + i, typeof(UISprite), typeof(BoxCollider), typeof(BundleObjectController));
			card.transform.localPosition = new Vector3(i * 400, 0, 0);
			card.GetComponent<BundleObjectController>().id = i;
		}
		Engine.ArraySizes["BundlePanelController.otherDots"] = 5;
		b.life = Child(life.lifeBundlePanel, "LifeLabel", typeof(UILabel)).GetComponent<UILabel>();
		b.warn = Child(life.lifeBundlePanel, "Warn");
		b.warnConfirm = Child(life.lifeBundlePanel, "WarnConfirm", typeof(UISprite), typeof(BoxCollider));
		b.warn.SetActive(false);
		b.warnConfirm.SetActive(false);
		life.lifeBundlePanel.SetActive(false);
		Child(mc.removeAdsButton, "Price", typeof(UILabel), typeof(IAPPriceLabel)).GetComponent<IAPPriceLabel>().IAPReferenceNumber = 2;
		GameObject unlockAll = mc.trailsPanel.GetComponent<TrailPanelController>().unlockAllPanel = Child(mc.trailsPanel, "UnlockAllPanel", typeof(UIPanel), typeof(UnlockTrailsController));
		unlockAll.SetActive(false);
	}

	/// <summary>Game: lives regenerate, and the meter on the summary's life panel (its name lacks "Game": it slides in and out).</summary>
	public static void StoreInGame(GameObject root, SummaryController summary)
	{
		Obj("LifeRegeneration", typeof(LifeRegeneration));
		LifeMeter(summary.lifePanel);
	}

	static void LifeMeter(GameObject g)
	{
		LifeLabelUpdater m = g.AddComponent<LifeLabelUpdater>();
		m.lifeLabel = Child(g, "LifeLabel", typeof(UILabel)).GetComponent<UILabel>();
		m.timeLifeLabel = Child(g, "TimeLabel", typeof(UILabel)).GetComponent<UILabel>();
	}

	// A life menu: refill (its label is child 0, the price sits under its own holder), free life by
	// video, VIP, notifications, and the max-lives panel (beside the menu in the menu scene, inside it in the game).
	static LifeMenuController LifeMenu(GameObject g, GameObject maxParent)
	{
		LifeMenuController life = g.GetComponent<LifeMenuController>();
		if (life.refillButton == null)
		{
			life.refillButton = Child(g, "RefillButton", typeof(UISprite), typeof(BoxCollider));
			Child(life.refillButton, "RefillLabel", typeof(UILabel));
			life.refillPrice = Child(Child(life.refillButton, "Price"), "PriceLabel", typeof(UILabel)).GetComponent<UILabel>();
		}
		life.V4VCButton = Child(g, "V4VCButton", typeof(UISprite), typeof(BoxCollider));
		life.vipButton = Child(g, "VIPButton", typeof(UISprite), typeof(BoxCollider));
		life.noti = Child(g, "NotiButton", typeof(UISprite), typeof(BoxCollider));
		life.notiButton = life.noti.GetComponent<UISprite>();
		life.notiLabel = Child(life.noti, "NotiLabel", typeof(UILabel)).GetComponent<UILabel>();
		life.maxLivesPanel = Child(maxParent, "MaxLivesPanel", typeof(UIPanel), typeof(MaxLifePanelController));
		MaxLifePanelController max = life.maxLivesPanel.GetComponent<MaxLifePanelController>();
		max.lifePanel = g;
		max.currentMaxLabel = Child(Child(life.maxLivesPanel, "CurrentMax"), "CurrentMaxLabel", typeof(UILabel)).GetComponent<UILabel>();
		life.maxLivesPanel.SetActive(false);
		return life;
	}
}
