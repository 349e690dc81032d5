// Lives, the store and ads. Billing answers unpaid unless a test sets Unibiller.TestPurchasesSucceed;
// the receipt check (OBJCPlugin.IsIAPLegit) always refuses, and each handler does what it does then.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

public class StoreTests : GameTest
{
	// The last life was counted the given seconds ago (as the game writes it, in UTC).
	static void LastLifeAgo(int seconds)
	{
		// The invariant culture keeps this format the same on every device locale. The negative
		// offset dates the stamp in the past, so seconds 30 stores now minus 30 s.
		PlayerPrefs.SetString("LastLifeIncreasedTime", DateTime.UtcNow.AddSeconds(-seconds).ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture));
	}

	// From the menu into a level: a player without a medal on level 1 goes straight to it; others pick it.
	void Play(int level = 1)
	{
		// For level 1 this one tap is enough; the level check below then proves that the game
		// skipped the picker.
		Input("tap MenuController.PlayPressed", "wait 3");
		// For a later level the chapter, the level's tile and its play button are tapped in turn,
		// each after a wait so that its panel is up.
		if (level > 1) Input("tap ChapterObjectController.OnClick", "wait 1.5", "tap LevelObjectController@Level" + level + ".OnClick", "wait 1.5", "tap LevelSelectedController.PlayPressed", "wait 3");
		// The scene and LevelLoader.LevelName must both match, so a tap that lands on a wrong tile
		// fails here and not later.
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Equal(level, LevelLoader.LevelName);
	}

	/// <summary>
	/// Null when no notice is in the scene, so a test can assert that nothing was announced.
	/// </summary>
	static string Notice() { NotificationInitializer n = UnityEngine.Object.FindObjectOfType<NotificationInitializer>(); return n == null ? null : n.label.text; }

	// The buy of the catalogue item is answered unpaid; then, with billing made to succeed, the game's own handler runs.
	static void BuyUnpaidThenPaid(string tap, string item, Action unpaid, Action paid)
	{
		// Every debug line is kept in log and still passed to the former output, which is saved so
		// it can be restored.
		List<string> log = new List<string>();
		Action<string> output = Debug.Output;
		Debug.Output = line => { log.Add(line); output(line); };
		try
		{
			// This tap still runs with TestPurchasesSucceed false, so billing answers unpaid and
			// unpaid() checks that nothing was granted.
			Input(tap, "wait 0.5");
			unpaid();
			// The finally block resets this static and restores Debug.Output even when an
			// assertion throws, so the next test starts unpaid.
			Unibiller.TestPurchasesSucceed = true;
			Input(tap, "wait 0.5");
		}
		finally { Unibiller.TestPurchasesSucceed = false; Debug.Output = output; }
		// Both lines must name the item, which proves that each tap reached billing; paid() runs
		// only after output is restored.
		Assert.Contains("Unibill: purchase of " + item + " failed (no store here)", log);
		Assert.Contains("Unibill: test purchase of " + item + " completes", log);
		paid();
	}

	[Fact]
	public void AFreshPlayerGetsFullLivesThenOneComesBackPerRechargeAndTheMeterCountsDown()
	{
		BootToMenu();
		Assert.Equal(Constants.MaxLives, PlayerPrefs.GetInt("Lives"));
		LifeLabelUpdater meter = menu.lifePanel.GetComponent<LifeLabelUpdater>();
		// The countdown label stays hidden while lives are full.
		Assert.False(meter.timeLifeLabel.gameObject.activeSelf);

		// The clock is the device's: the recharge time has passed since the last life was counted.
		PlayerPrefs.SetInt("Lives", 37);
		// Five seconds past one recharge: within the wait one life is added, so 37 becomes 38.
		LastLifeAgo(Constants.LifeRechargeInSeconds + 5);
		Input("wait 1.5");
		Assert.Equal(38, PlayerPrefs.GetInt("Lives"));
		// Only 30 s have passed now, so no second life is due and the meter counts down instead.
		LastLifeAgo(30);
		Input("wait 2");
		Assert.Equal(38, PlayerPrefs.GetInt("Lives"));
		Assert.Equal("38", meter.lifeLabel.text);
		// Two values are accepted for the second that may tick while the label is read.
		Assert.Contains(meter.timeLifeLabel.text, new[] { "1:30", "1:29" });
	}

	[Fact]
	public void DyingWithTheLastLifeOffersTheLifePanel()
	{
		BootToMenu();
		PlayerPrefs.SetInt("Lives", 1);
		// A stamp of now means that no life comes back during the level.
		LastLifeAgo(0);
		Play();
		// Once started, the short drag ends the run unfinished and takes the last life.
		Input("touch 288 456", "tap StartPress.NowPress", "wait 0.1", "touch 320 456", "touch 352 456", "release", "wait 2");
		Assert.Equal(0, PlayerPrefs.GetInt("Lives"));
		Assert.True(SummaryController.DNF);
		LifeMenuController panel = UnityEngine.Object.FindObjectOfType<LifeMenuController>();
		// The clone's name shows which life panel was spawned in the game scene.
		Assert.Equal("LifeMenuGame2(Clone)", panel.name);
		Assert.Equal("$0.99", panel.refillPrice.text);
	}

	[Fact]
	public void ARewardedVideoGivesAFreeLife()
	{
		BootToMenu();
		PlayerPrefs.SetInt("Lives", 0);
		// From zero lives, the V4VC button adds exactly one life.
		Input("tap MenuController.LifeButtonPressed", "wait 1", "tap LifeMenuController.V4VCPressed", "wait 0.5");
		Assert.Equal(1, PlayerPrefs.GetInt("Lives"));
		Assert.Equal("+1 Earned!", Notice());
	}

	[Fact]
	public void MaxLivesAreRaisedOnlyWhenPaidAndTheLifeMenuComesBack()
	{
		BootToMenu();
		// The paid handler raises the static Constants.MaxLives, so the finally sets it back to 40
		// for the other tests.
		try
		{
			Input("tap MenuController.LifeButtonPressed", "wait 1", "tap LifeMenuController.IncreaseMaxLivesPressed", "wait 1");
			Assert.Equal("MaxLives", menu.currentMenuShowing);
			// The game's handler raises the max before its receipt check, which only picks the analytics.
			BuyUnpaidThenPaid("tap MaxLifePanelController.PurchasePressed", "increasemaxlives",
				() => Assert.Equal(40, Constants.MaxLives),
				() => { Assert.Equal(50, PlayerPrefs.GetInt("MaxLives")); Assert.Equal(50, Constants.MaxLives); Assert.Equal("Max lives raised!", Notice()); });
			// Closing the max-life panel returns to the life menu and shows its noti.
			Input("tap MaxLifePanelController.CloseMaxLifePressed", "wait 1");
			Assert.Equal("Life", menu.currentMenuShowing);
			Assert.True(menu.lifeMenuPanel.GetComponent<LifeMenuController>().noti.activeSelf);
		}
		finally { Constants.MaxLives = 40; }
	}

	[Fact]
	public void ALifeBundleIsRefusedUnpaidAndByTheReceiptCheck()
	{
		BootToMenu();
		Input("tap MenuController.LifeButtonPressed", "wait 1", "tap LifeMenuController.BundlesPressed", "wait 1");
		Assert.Equal("LifeBundles", menu.currentMenuShowing);
		// The game's handler grants a bundle only after the receipt check, which refuses here.
		BuyUnpaidThenPaid("tap BundleObjectController@Bundle2.Pressed", "lifebundlemedium",
			() => Assert.Equal(Constants.MaxLives, PlayerPrefs.GetInt("Lives")),
			() => { Assert.Equal(Constants.MaxLives, PlayerPrefs.GetInt("Lives")); Assert.Null(Notice()); });
	}

	[Fact]
	public void VIPBoughtGrantsItsGoodsAndHidesTheBanner()
	{
		// With TutorialFinished set, the banner is already loaded at the menu, as the next
		// assertion checks.
		BootToMenu(("TutorialFinished", 1));
		try
		{
			Assert.True(AdMobManager.adLoaded);
			Input("tap MenuController.VIPPressed", "wait 1");
			Assert.Equal("$4.99", UnityEngine.Object.FindObjectOfType<VIPMenuController>().priceLabel.text);
			// Paid, the package sets VIP, UnlimitedLives and RemoveAds, raises the max to 60,
			// unloads the banner and closes its panel.
			BuyUnpaidThenPaid("tap VIPMenuController.ConfirmPressed", "vippackage",
				() => { Assert.Equal(0, PlayerPrefs.GetInt("VIP")); Assert.True(AdMobManager.adLoaded); },
				() =>
				{
					Assert.Equal(1, PlayerPrefs.GetInt("VIP"));
					Assert.Equal(1, PlayerPrefs.GetInt("UnlimitedLives"));
					Assert.Equal(60, Constants.MaxLives);
					Assert.Equal(1, PlayerPrefs.GetInt("RemoveAds"));
					Assert.False(AdMobManager.adLoaded);
					Assert.Null(UnityEngine.Object.FindObjectOfType<VIPMenuController>());
				});
		}
		finally { Constants.MaxLives = 40; NetworkManager.UseLiveSystem = true; }
	}

	[Fact]
	public void TheBannerIsAskedForOnceTheAdsLevelIsBeaten()
	{
		// Medals on levels 1 and 4 leave the ads level open for Play.
		BootToMenu(("Level1BestSeconds", 3), ("Level1BestMSeconds", 1), ("Level4BestSeconds", 3), ("Level4BestMSeconds", 1)); // the ads level (5) is open
		Play(NetworkManager.AdsLevel);
		Assert.False(AdMobManager.adLoaded);
		Input("touch 288 456", "tap StartPress.NowPress", "wait 0.1");
		// The finger moves in 32 px steps from 320 to 992, which is 22 touches with a short wait
		// after each.
		for (int x = 320; x <= 992; x += 32) Input("touch " + x + " 456", "wait 0.05");
		Input("release", "wait 3", "tap MedalBarController.SkipPressed", "wait 1");
		Assert.True(Finish.finished);
		Assert.Equal(1, PlayerPrefs.GetInt("TutorialFinished"));
		// At the finish the banner is still not loaded; it is asked for only once the menu is
		// back.
		Assert.False(AdMobManager.adLoaded);
		Input("tap SummaryController.BackPressed", "wait 3");
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.True(AdMobManager.adLoaded);
	}

	[Fact]
	public void APowerupPackIsGrantedOnlyWhenPaid()
	{
		BootToMenu(("GivenFreePUs", 1), ("TutorialFinished", 1));
		Play();
		Input("tap PowerupManager.ShieldButtonPressed", "wait 1");
		Assert.Equal("$0.99", UnityEngine.Object.FindObjectOfType<PowerupPurchaseManager>().priceLabel.text);
		// Unpaid, the shield count stays at 0; paid, the pack adds 2.
		BuyUnpaidThenPaid("tap PowerupPurchaseManager.PurchasePressed", "shieldbundlex2",
			() => Assert.Equal(0, PlayerPrefs.GetInt("ShieldPowerups")),
			() => Assert.Equal(2, PlayerPrefs.GetInt("ShieldPowerups")));
		Input("tap PowerupPurchaseManager.ClosePressed", "wait 0.5");
		// Closing clears PowerupManager.powerupBundleOpen and removes the purchase panel.
		Assert.False(PowerupManager.powerupBundleOpen);
		Assert.Null(UnityEngine.Object.FindObjectOfType<PowerupPurchaseManager>());
	}

	[Fact]
	public void AllTrailsAreUnlockedOnlyWhenPaid()
	{
		BootToMenu();
		Input("tap MenuController.TrailsPressed", "wait 1", "tap TrailPanelController.UnlockAllPressed", "wait 1");
		Assert.Equal("$4.99", UnityEngine.Object.FindObjectOfType<UnlockTrailsController>().priceLabel.text);
		BuyUnpaidThenPaid("tap UnlockTrailsController.PurchasePressed", "unlocktrails",
			() => Assert.Equal(0, PlayerPrefs.GetInt("AllTrailsUnlocked")),
			() => Assert.Equal(1, PlayerPrefs.GetInt("AllTrailsUnlocked")));
	}

	[Fact]
	public void PriceLabelsShowTheCataloguePrices()
	{
		BootToMenu();
		Input("tap MenuController.SettingsPressed", "wait 1");
		Assert.Equal("$1.99", menu.removeAdsButton.GetComponentInChildren<IAPPriceLabel>().GetComponent<UILabel>().text);
		// Escape leaves the settings before the bundles are opened.
		Input("key Escape", "wait 1", "tap MenuController.LifeButtonPressed", "wait 1", "tap LifeMenuController.BundlesPressed", "wait 1");
		string[] prices = Array.ConvertAll(UnityEngine.Object.FindObjectsOfType<BundleObjectController>(), b => b.id + " " + b.priceLabel.text);
		// Sorting removes any dependence on the order of FindObjectsOfType; with single-digit ids,
		// the text sort follows the id.
		Array.Sort(prices);
		// Six bundles, ids 0 to 5, each paired with its catalogue price.
		Assert.Equal(new[] { "0 $0.99", "1 $0.99", "2 $0.99", "3 $1.99", "4 $2.99", "5 $4.99" }, prices);
	}
}
