/*
 * Drives a life-bundle purchase panel. PressedBundle subscribes three purchase events and starts a
 * purchase, then IAPPurchaseComplete or one of the string-result callbacks grants lives by writing
 * the "Lives" key in PlayerPrefs and refreshes the life label. What a bundle grants depends on
 * whether the player is below Constants.MaxLives. Below the cap, a tiny bundle is only counted in
 * "DelayedTinyBundle" and a warning view is shown, while larger bundles set lives to the cap plus
 * their amount and pay out each counted tiny bundle at 40 lives. The two largest bundles also
 * raise the cap itself through coroutines, and OnEnable and Update keep the panel's layout and
 * indicator dot in place.
 */
using UnityEngine;

public class BundlePanelController : MonoBehaviour
{
	/// <summary>
	/// Found by scene search in Start, not assigned in the Inspector; the toggles, the sound checks
	/// and the callbacks all dereference it, so they need a MenuController present in the scene.
	/// </summary>
	private MenuController controller;
	public GameObject mainDot;
	/// <summary>
	/// Dots that are shown and hidden together with mainDot; OnEnable changes only their y to dotY
	/// and keeps the x and z they already have.
	/// </summary>
	public GameObject[] otherDots;
	public UIScrollView scrollView;
	/// <summary>
	/// Warning view that ShowWarning shows in place of the scroll view.
	/// </summary>
	public GameObject warn;
	/// <summary>
	/// Button that dismisses the warning; it is visible only while the warning is.
	/// </summary>
	public GameObject warnConfirm;
	/// <summary>
	/// Shows the saved life count; it is refreshed in OnEnable and after every purchase outcome.
	/// </summary>
	public UILabel life;
	/// <summary>
	/// Shared y coordinate: OnEnable sets it to 100 or 160, and Update places mainDot at it every
	/// frame, so the main dot always follows the layout chosen at the last enable.
	/// </summary>
	private int dotY = 100;

	private void Start()
	{
		// Runs once before the first Update; if the scene has no MenuController, the search
		// returns null and controller stays null.
		controller = (FindObjectOfType(typeof(MenuController)) as MenuController);
	}

	private void OnEnable()
	{
		// Fade runs 0.3 seconds later, after this method has repositioned every element below.
		Invoke("Fade", 0.3f);
		// The label joins two localized strings, a space, ": " and the saved life count; a missing
		// "Lives" key shows Constants.MaxLives instead. The same expression is repeated after
		// every purchase outcome so the label stays in step with PlayerPrefs.
		life.text = string.Concat(LocalizationController.Instance().LocalizedString("LOC_KEY_Life_Current"), " ", LocalizationController.Instance().LocalizedString("LOC_KEY_Life_Title"), ": ", PlayerPrefs.GetInt("Lives", Constants.MaxLives));
		// The compact layout is used when "TutorialFinished" is still 0, when "RemoveAds" is 1, or
		// when NetworkManager.ShowAds is false; otherwise the else branch lifts every element.
		if (PlayerPrefs.GetInt("TutorialFinished", 0) == 0 || PlayerPrefs.GetInt("RemoveAds", 0) == 1 || !NetworkManager.ShowAds)
		{
			dotY = 100;
			warnConfirm.transform.localPosition = new Vector3(-110f, 80f, 0f);
			life.transform.localPosition = new Vector3(-30f, 85f, 0f);
			warn.transform.localPosition = new Vector3(0f, 40f, 0f);
			base.transform.localPosition = new Vector3(0f, 60f, 0f);
			foreach (GameObject dot in otherDots)
			{
				dot.transform.localPosition = new Vector3(dot.transform.localPosition.x, dotY, dot.transform.localPosition.z);
			}
		}
		else
		{
			// Raised layout: the dots sit 60 units higher than in the compact branch, the confirm
			// button and label 70 higher, and the warning and the panel itself 50 higher; Update
			// also uses the new dotY for mainDot.
			dotY = 160;
			warnConfirm.transform.localPosition = new Vector3(-110f, 150f, 0f);
			life.transform.localPosition = new Vector3(-30f, 155f, 0f);
			warn.transform.localPosition = new Vector3(0f, 90f, 0f);
			base.transform.localPosition = new Vector3(0f, 110f, 0f);
			foreach (GameObject dot in otherDots)
			{
				dot.transform.localPosition = new Vector3(dot.transform.localPosition.x, dotY, dot.transform.localPosition.z);
			}
		}
	}

	private void Fade()
	{
		// Tweens this panel's alpha to fully opaque over 0.2 seconds.
		TweenAlpha.Begin(base.gameObject, 0.2f, 1f);
	}

	/// <summary>
	/// Restores the normal view that ShowWarning hides: the first bottom button, all dots, the life
	/// label and the scroll view come back, and the warning with its confirm button goes away. The
	/// two methods set opposite states on the same objects.
	/// </summary>
	public void ConfirmPressed()
	{
		controller.chapterSelectBottomButtons[0].SetActive(true);
		mainDot.SetActive(true);
		foreach (GameObject dot in otherDots)
		{
			dot.SetActive(true);
		}
		life.gameObject.SetActive(true);
		warn.SetActive(false);
		scrollView.gameObject.SetActive(true);
		warnConfirm.SetActive(false);
	}

	public void ShowWarning()
	{
		// Called when a tiny bundle is deferred; it replaces the panel with the warning until
		// ConfirmPressed reverses each of these changes.
		controller.chapterSelectBottomButtons[0].SetActive(false);
		mainDot.SetActive(false);
		foreach (GameObject dot in otherDots)
		{
			dot.SetActive(false);
		}
		life.gameObject.SetActive(false);
		warn.SetActive(true);
		scrollView.gameObject.SetActive(false);
		warnConfirm.SetActive(true);
	}

	private void IAPPurchaseFailed(PurchasableItem item)
	{
		// Only removes the handlers that PressedBundle added, so the next press starts with one
		// subscription per event; no lives change and nothing is logged.
		Unibiller.onPurchaseCompleteEvent -= IAPPurchaseComplete;
		Unibiller.onPurchaseFailed -= IAPPurchaseFailed;
		Unibiller.onPurchaseCancelled -= IAPPurchaseCancelled;
	}

	private void IAPPurchaseCancelled(PurchasableItem item)
	{
		// Only logs a cancellation per bundle. Each bundle accepts two IDs, with and without the
		// "gp_" prefix, and both map to the same event label. An unknown ID logs nothing but is
		// still unsubscribed below.
		switch (item.Id)
		{
		case "gp_lifebundletiny":
		case "lifebundletiny":
			if (GoogleAnalytics.instance != null)
			{
				GoogleAnalytics.LogEvent("Cancelled", "IAP", "TinyLifeBundle");
			}
			break;
		case "gp_lifebundlesmall":
		case "lifebundlesmall":
			if (GoogleAnalytics.instance != null)
			{
				GoogleAnalytics.LogEvent("Cancelled", "IAP", "SmallLifeBundle");
			}
			break;
		case "gp_lifebundlemedium":
		case "lifebundlemedium":
			if (GoogleAnalytics.instance != null)
			{
				GoogleAnalytics.LogEvent("Cancelled", "IAP", "MediumLifeBundle");
			}
			break;
		case "gp_lifebundlelarge":
		case "lifebundlelarge":
			if (GoogleAnalytics.instance != null)
			{
				GoogleAnalytics.LogEvent("Cancelled", "IAP", "LargeLifeBundle");
			}
			break;
		case "gp_lifebundlehuge":
		case "lifebundlehuge":
			if (GoogleAnalytics.instance != null)
			{
				GoogleAnalytics.LogEvent("Cancelled", "IAP", "HugeLifeBundle");
			}
			break;
		case "gp_lifebundlemega":
		case "lifebundlemega":
			if (GoogleAnalytics.instance != null)
			{
				GoogleAnalytics.LogEvent("Cancelled", "IAP", "MegaLifeBundle");
			}
			break;
		}
		// Pairs with the three additions in PressedBundle; C# events keep one entry per +=, so
		// without removal a later purchase would call these handlers once for every earlier press.
		Unibiller.onPurchaseCompleteEvent -= IAPPurchaseComplete;
		Unibiller.onPurchaseFailed -= IAPPurchaseFailed;
		Unibiller.onPurchaseCancelled -= IAPPurchaseCancelled;
	}

	/// <summary>
	/// String-result form of the tiny grant. "approved" runs the same steps as the tiny case of
	/// IAPPurchaseComplete, and any other value only logs an event. Both paths refresh the label
	/// and hide controller.workingPanel. There is no receipt check here; the string alone decides.
	/// </summary>
	private void TinyCallback(string confirm)
	{
		if (confirm == "approved")
		{
			// The menu sound plays only when "Sound" is 0, the loaded scene is "Menu" and
			// menuTrans is set.
			if (PlayerPrefs.GetInt("Sound", 0) == 0 && Application.loadedLevelName == "Menu" && controller.menuTrans != null)
			{
				controller.menuTrans.Play();
			}
			if (GoogleAnalytics.instance != null)
			{
				GoogleAnalytics.LogEvent("Purchased", "IAP", "TinyLifeBundle");
			}
			FlurryAgent.Instance.logEvent("IAP | TinyLifeBundle | Purchased");
			// Below the cap the 40 lives are not added: the purchase is counted in
			// "DelayedTinyBundle" and the warning view replaces the panel. At or above the cap 40
			// are added at once, so with a cap of 5 and 5 lives the count becomes 45.
			if (PlayerPrefs.GetInt("Lives", Constants.MaxLives) < Constants.MaxLives)
			{
				PlayerPrefs.SetInt("DelayedTinyBundle", PlayerPrefs.GetInt("DelayedTinyBundle", 0) + 1);
				ShowWarning();
			}
			else
			{
				PlayerPrefs.SetInt("Lives", PlayerPrefs.GetInt("Lives", Constants.MaxLives) + 40);
			}
			// Writes the life and counter keys to disk before the notification is created.
			PlayerPrefs.Save();
			// The notification uses the shared BundleWarn1 text with its "<BUNDLE_NAME>"
			// placeholder replaced by this bundle's localized name.
			string text = LocalizationController.Instance().LocalizedString("LOC_KEY_Life_BundleWarn1");
			text = text.Replace("<BUNDLE_NAME>", LocalizationController.Instance().LocalizedString("LOC_KEY_Life_Tiny"));
			NotificationManager.Create(text, "life", toolbar: false);
		}
		else if (GoogleAnalytics.instance != null)
		{
			GoogleAnalytics.LogEvent("PirateAttempt", "IAP", "TinyLifeBundle");
		}
		life.text = string.Concat(LocalizationController.Instance().LocalizedString("LOC_KEY_Life_Current"), " ", LocalizationController.Instance().LocalizedString("LOC_KEY_Life_Title"), ": ", PlayerPrefs.GetInt("Lives", Constants.MaxLives));
		// Hidden on both outcomes, so the working panel does not stay up after a result arrives.
		controller.workingPanel.SetActive(false);
	}

	private void SmallCallback(string confirm)
	{
		if (confirm == "approved")
		{
			if (PlayerPrefs.GetInt("Sound", 0) == 0 && Application.loadedLevelName == "Menu" && controller.menuTrans != null)
			{
				controller.menuTrans.Play();
			}
			if (GoogleAnalytics.instance != null)
			{
				GoogleAnalytics.LogEvent("Purchased", "IAP", "SmallLifeBundle");
			}
			FlurryAgent.Instance.logEvent("IAP | SmallLifeBundle | Purchased");
			// Below the cap, lives are set, not added. With a cap of 5, both 3 lives and 5 lives
			// end at 105, while 20 lives end at 120.
			if (PlayerPrefs.GetInt("Lives", Constants.MaxLives) < Constants.MaxLives)
			{
				PlayerPrefs.SetInt("Lives", Constants.MaxLives + 100);
			}
			else
			{
				PlayerPrefs.SetInt("Lives", PlayerPrefs.GetInt("Lives", Constants.MaxLives) + 100);
			}
			// Pays out every deferred tiny bundle at 40 lives each and clears the counter. With 2
			// deferred, a player set to 105 ends at 185.
			if (PlayerPrefs.GetInt("DelayedTinyBundle", 0) > 0)
			{
				PlayerPrefs.SetInt("Lives", PlayerPrefs.GetInt("Lives", Constants.MaxLives) + PlayerPrefs.GetInt("DelayedTinyBundle", 0) * 40);
				PlayerPrefs.SetInt("DelayedTinyBundle", 0);
			}
			PlayerPrefs.Save();
			string text = LocalizationController.Instance().LocalizedString("LOC_KEY_Life_BundleWarn1");
			text = text.Replace("<BUNDLE_NAME>", LocalizationController.Instance().LocalizedString("LOC_KEY_Life_Small"));
			NotificationManager.Create(text, "life", toolbar: false);
		}
		else if (GoogleAnalytics.instance != null)
		{
			GoogleAnalytics.LogEvent("PirateAttempt", "IAP", "SmallLifeBundle");
		}
		life.text = string.Concat(LocalizationController.Instance().LocalizedString("LOC_KEY_Life_Current"), " ", LocalizationController.Instance().LocalizedString("LOC_KEY_Life_Title"), ": ", PlayerPrefs.GetInt("Lives", Constants.MaxLives));
		controller.workingPanel.SetActive(false);
	}

	/// <summary>
	/// Same flow as SmallCallback, but it grants 200 lives and names the bundle with the "Med" key.
	/// </summary>
	private void MedCallback(string confirm)
	{
		if (confirm == "approved")
		{
			if (PlayerPrefs.GetInt("Sound", 0) == 0 && Application.loadedLevelName == "Menu" && controller.menuTrans != null)
			{
				controller.menuTrans.Play();
			}
			if (GoogleAnalytics.instance != null)
			{
				GoogleAnalytics.LogEvent("Purchased", "IAP", "MediumLifeBundle");
			}
			FlurryAgent.Instance.logEvent("IAP | MediumLifeBundle | Purchased");
			if (PlayerPrefs.GetInt("Lives", Constants.MaxLives) < Constants.MaxLives)
			{
				PlayerPrefs.SetInt("Lives", Constants.MaxLives + 200);
			}
			else
			{
				PlayerPrefs.SetInt("Lives", PlayerPrefs.GetInt("Lives", Constants.MaxLives) + 200);
			}
			if (PlayerPrefs.GetInt("DelayedTinyBundle", 0) > 0)
			{
				PlayerPrefs.SetInt("Lives", PlayerPrefs.GetInt("Lives", Constants.MaxLives) + PlayerPrefs.GetInt("DelayedTinyBundle", 0) * 40);
				PlayerPrefs.SetInt("DelayedTinyBundle", 0);
			}
			PlayerPrefs.Save();
			string text = LocalizationController.Instance().LocalizedString("LOC_KEY_Life_BundleWarn1");
			text = text.Replace("<BUNDLE_NAME>", LocalizationController.Instance().LocalizedString("LOC_KEY_Life_Med"));
			NotificationManager.Create(text, "life", toolbar: false);
		}
		else if (GoogleAnalytics.instance != null)
		{
			GoogleAnalytics.LogEvent("PirateAttempt", "IAP", "MediumLifeBundle");
		}
		life.text = string.Concat(LocalizationController.Instance().LocalizedString("LOC_KEY_Life_Current"), " ", LocalizationController.Instance().LocalizedString("LOC_KEY_Life_Title"), ": ", PlayerPrefs.GetInt("Lives", Constants.MaxLives));
		controller.workingPanel.SetActive(false);
	}

	/// <summary>
	/// Same flow as SmallCallback, but it grants 400 lives.
	/// </summary>
	private void LargeCallback(string confirm)
	{
		if (confirm == "approved")
		{
			if (PlayerPrefs.GetInt("Sound", 0) == 0 && Application.loadedLevelName == "Menu" && controller.menuTrans != null)
			{
				controller.menuTrans.Play();
			}
			if (GoogleAnalytics.instance != null)
			{
				GoogleAnalytics.LogEvent("Purchased", "IAP", "LargeLifeBundle");
			}
			FlurryAgent.Instance.logEvent("IAP | LargeLifeBundle | Purchased");
			if (PlayerPrefs.GetInt("Lives", Constants.MaxLives) < Constants.MaxLives)
			{
				PlayerPrefs.SetInt("Lives", Constants.MaxLives + 400);
			}
			else
			{
				PlayerPrefs.SetInt("Lives", PlayerPrefs.GetInt("Lives", Constants.MaxLives) + 400);
			}
			if (PlayerPrefs.GetInt("DelayedTinyBundle", 0) > 0)
			{
				PlayerPrefs.SetInt("Lives", PlayerPrefs.GetInt("Lives", Constants.MaxLives) + PlayerPrefs.GetInt("DelayedTinyBundle", 0) * 40);
				PlayerPrefs.SetInt("DelayedTinyBundle", 0);
			}
			PlayerPrefs.Save();
			string text = LocalizationController.Instance().LocalizedString("LOC_KEY_Life_BundleWarn1");
			text = text.Replace("<BUNDLE_NAME>", LocalizationController.Instance().LocalizedString("LOC_KEY_Life_Large"));
			NotificationManager.Create(text, "life", toolbar: false);
		}
		else if (GoogleAnalytics.instance != null)
		{
			GoogleAnalytics.LogEvent("PirateAttempt", "IAP", "LargeLifeBundle");
		}
		life.text = string.Concat(LocalizationController.Instance().LocalizedString("LOC_KEY_Life_Current"), " ", LocalizationController.Instance().LocalizedString("LOC_KEY_Life_Title"), ": ", PlayerPrefs.GetInt("Lives", Constants.MaxLives));
		controller.workingPanel.SetActive(false);
	}

	/// <summary>
	/// Grants through the MegaBundle coroutine, which raises the cap by 100 and adds 1000 lives. A
	/// result other than "approved" logs a "Pirated" event here, where the other callbacks log
	/// "PirateAttempt".
	/// </summary>
	private void HugeCallback(string confirm)
	{
		if (confirm == "approved")
		{
			if (PlayerPrefs.GetInt("Sound", 0) == 0 && Application.loadedLevelName == "Menu" && controller.menuTrans != null)
			{
				controller.menuTrans.Play();
			}
			if (GoogleAnalytics.instance != null)
			{
				GoogleAnalytics.LogEvent("Purchased", "IAP", "HugeLifeBundle");
			}
			FlurryAgent.Instance.logEvent("IAP | HugeLifeBundle | Purchased");
			// StartCoroutine runs MegaBundle only up to its first yield, so the label refreshed
			// below still shows the life count from before the 1000 are added.
			StartCoroutine(MegaBundle());
			string text = LocalizationController.Instance().LocalizedString("LOC_KEY_Life_BundleWarn1");
			text = text.Replace("<BUNDLE_NAME>", LocalizationController.Instance().LocalizedString("LOC_KEY_Life_Huge"));
			NotificationManager.Create(text, "life", toolbar: false);
		}
		else if (GoogleAnalytics.instance != null)
		{
			GoogleAnalytics.LogEvent("Pirated", "IAP", "HugeLifeBundle");
		}
		life.text = string.Concat(LocalizationController.Instance().LocalizedString("LOC_KEY_Life_Current"), " ", LocalizationController.Instance().LocalizedString("LOC_KEY_Life_Title"), ": ", PlayerPrefs.GetInt("Lives", Constants.MaxLives));
		controller.workingPanel.SetActive(false);
	}

	/// <summary>
	/// Same as HugeCallback but through EpicBundle, which raises the cap by 400 and adds 4000
	/// lives.
	/// </summary>
	private void MegaCallback(string confirm)
	{
		if (confirm == "approved")
		{
			if (PlayerPrefs.GetInt("Sound", 0) == 0 && Application.loadedLevelName == "Menu" && controller.menuTrans != null)
			{
				controller.menuTrans.Play();
			}
			if (GoogleAnalytics.instance != null)
			{
				GoogleAnalytics.LogEvent("Purchased", "IAP", "MegaLifeBundle");
			}
			FlurryAgent.Instance.logEvent("IAP | MegaLifeBundle | Purchased");
			// As in HugeCallback, the life grant happens after the first 0.1 second wait, so the
			// label refreshed below shows the earlier count.
			StartCoroutine(EpicBundle());
			string text = LocalizationController.Instance().LocalizedString("LOC_KEY_Life_BundleWarn1");
			text = text.Replace("<BUNDLE_NAME>", LocalizationController.Instance().LocalizedString("LOC_KEY_Life_Mega"));
			NotificationManager.Create(text, "life", toolbar: false);
		}
		else if (GoogleAnalytics.instance != null)
		{
			GoogleAnalytics.LogEvent("PirateAttempt", "IAP", "MegaLifeBundle");
		}
		life.text = string.Concat(LocalizationController.Instance().LocalizedString("LOC_KEY_Life_Current"), " ", LocalizationController.Instance().LocalizedString("LOC_KEY_Life_Title"), ": ", PlayerPrefs.GetInt("Lives", Constants.MaxLives));
		controller.workingPanel.SetActive(false);
	}

	/// <summary>
	/// Main purchase handler, subscribed by PressedBundle. For each known bundle ID it may play the
	/// menu sound and then checks the receipt with OBJCPlugin.IsIAPLegit. Only after a passing
	/// check does it log the purchase and grant lives by the same rules as the string callbacks.
	/// Whatever the outcome, it refreshes the label and removes all three handlers.
	/// </summary>
	private void IAPPurchaseComplete(PurchaseEvent purchase)
	{
		switch (purchase.PurchasedItem.Id)
		{
		case "gp_lifebundletiny":
		case "lifebundletiny":
			// The sound is played before the receipt check, so it also plays for a receipt that
			// fails the check.
			if (PlayerPrefs.GetInt("Sound", 0) == 0 && Application.loadedLevelName == "Menu" && controller.menuTrans != null)
			{
				controller.menuTrans.Play();
			}
			// A failing receipt logs a "Pirated" event and leaves the switch with no lives or
			// counters changed; the label refresh and unsubscribing after the switch still run.
			if (!OBJCPlugin.IsIAPLegit(purchase.Receipt))
			{
				if (GoogleAnalytics.instance != null)
				{
					GoogleAnalytics.LogEvent("Pirated", "IAP", "TinyLifeBundle");
				}
				break;
			}
			if (GoogleAnalytics.instance != null)
			{
				GoogleAnalytics.LogEvent("Purchased", "IAP", "TinyLifeBundle");
			}
			FlurryAgent.Instance.logEvent("IAP | TinyLifeBundle | Purchased");
			// Same deferral rule as TinyCallback: below the cap the purchase only increments
			// "DelayedTinyBundle" and shows the warning.
			if (PlayerPrefs.GetInt("Lives", Constants.MaxLives) < Constants.MaxLives)
			{
				PlayerPrefs.SetInt("DelayedTinyBundle", PlayerPrefs.GetInt("DelayedTinyBundle", 0) + 1);
				ShowWarning();
			}
			else
			{
				PlayerPrefs.SetInt("Lives", PlayerPrefs.GetInt("Lives", Constants.MaxLives) + 40);
			}
			PlayerPrefs.Save();
			NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Life_BundleWarn1").Replace("<BUNDLE_NAME>", LocalizationController.Instance().LocalizedString("LOC_KEY_Life_Tiny")), "life", toolbar: false);
			break;
		case "gp_lifebundlesmall":
		case "lifebundlesmall":
			if (PlayerPrefs.GetInt("Sound", 0) == 0 && Application.loadedLevelName == "Menu" && controller.menuTrans != null)
			{
				controller.menuTrans.Play();
			}
			if (!OBJCPlugin.IsIAPLegit(purchase.Receipt))
			{
				if (GoogleAnalytics.instance != null)
				{
					GoogleAnalytics.LogEvent("Pirated", "IAP", "SmallLifeBundle");
				}
				break;
			}
			if (GoogleAnalytics.instance != null)
			{
				GoogleAnalytics.LogEvent("Purchased", "IAP", "SmallLifeBundle");
			}
			FlurryAgent.Instance.logEvent("IAP | SmallLifeBundle | Purchased");
			// Below the cap lives become cap + 100; otherwise 100 are added to the saved count.
			if (PlayerPrefs.GetInt("Lives", Constants.MaxLives) < Constants.MaxLives)
			{
				PlayerPrefs.SetInt("Lives", Constants.MaxLives + 100);
			}
			else
			{
				PlayerPrefs.SetInt("Lives", PlayerPrefs.GetInt("Lives", Constants.MaxLives) + 100);
			}
			// Deferred tiny bundles are paid out only when one of the larger bundles is bought, at
			// 40 lives each.
			if (PlayerPrefs.GetInt("DelayedTinyBundle", 0) > 0)
			{
				PlayerPrefs.SetInt("Lives", PlayerPrefs.GetInt("Lives", Constants.MaxLives) + PlayerPrefs.GetInt("DelayedTinyBundle", 0) * 40);
				PlayerPrefs.SetInt("DelayedTinyBundle", 0);
			}
			PlayerPrefs.Save();
			NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Life_BundleWarn1").Replace("<BUNDLE_NAME>", LocalizationController.Instance().LocalizedString("LOC_KEY_Life_Small")), "life", toolbar: false);
			break;
		case "gp_lifebundlemedium":
		case "lifebundlemedium":
			if (PlayerPrefs.GetInt("Sound", 0) == 0 && Application.loadedLevelName == "Menu" && controller.menuTrans != null)
			{
				controller.menuTrans.Play();
			}
			if (!OBJCPlugin.IsIAPLegit(purchase.Receipt))
			{
				if (GoogleAnalytics.instance != null)
				{
					GoogleAnalytics.LogEvent("Pirated", "IAP", "MediumLifeBundle");
				}
				break;
			}
			if (GoogleAnalytics.instance != null)
			{
				GoogleAnalytics.LogEvent("Purchased", "IAP", "MediumLifeBundle");
			}
			FlurryAgent.Instance.logEvent("IAP | MediumLifeBundle | Purchased");
			// Same rule with 200: below the cap lives become cap + 200.
			if (PlayerPrefs.GetInt("Lives", Constants.MaxLives) < Constants.MaxLives)
			{
				PlayerPrefs.SetInt("Lives", Constants.MaxLives + 200);
			}
			else
			{
				PlayerPrefs.SetInt("Lives", PlayerPrefs.GetInt("Lives", Constants.MaxLives) + 200);
			}
			if (PlayerPrefs.GetInt("DelayedTinyBundle", 0) > 0)
			{
				PlayerPrefs.SetInt("Lives", PlayerPrefs.GetInt("Lives", Constants.MaxLives) + PlayerPrefs.GetInt("DelayedTinyBundle", 0) * 40);
				PlayerPrefs.SetInt("DelayedTinyBundle", 0);
			}
			PlayerPrefs.Save();
			NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Life_BundleWarn1").Replace("<BUNDLE_NAME>", LocalizationController.Instance().LocalizedString("LOC_KEY_Life_Med")), "life", toolbar: false);
			break;
		case "gp_lifebundlelarge":
		case "lifebundlelarge":
			if (PlayerPrefs.GetInt("Sound", 0) == 0 && Application.loadedLevelName == "Menu" && controller.menuTrans != null)
			{
				controller.menuTrans.Play();
			}
			if (!OBJCPlugin.IsIAPLegit(purchase.Receipt))
			{
				if (GoogleAnalytics.instance != null)
				{
					GoogleAnalytics.LogEvent("Pirated", "IAP", "LargeLifeBundle");
				}
				break;
			}
			if (GoogleAnalytics.instance != null)
			{
				GoogleAnalytics.LogEvent("Purchased", "IAP", "LargeLifeBundle");
			}
			FlurryAgent.Instance.logEvent("IAP | LargeLifeBundle | Purchased");
			// Same rule with 400: below the cap lives become cap + 400.
			if (PlayerPrefs.GetInt("Lives", Constants.MaxLives) < Constants.MaxLives)
			{
				PlayerPrefs.SetInt("Lives", Constants.MaxLives + 400);
			}
			else
			{
				PlayerPrefs.SetInt("Lives", PlayerPrefs.GetInt("Lives", Constants.MaxLives) + 400);
			}
			if (PlayerPrefs.GetInt("DelayedTinyBundle", 0) > 0)
			{
				PlayerPrefs.SetInt("Lives", PlayerPrefs.GetInt("Lives", Constants.MaxLives) + PlayerPrefs.GetInt("DelayedTinyBundle", 0) * 40);
				PlayerPrefs.SetInt("DelayedTinyBundle", 0);
			}
			PlayerPrefs.Save();
			NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Life_BundleWarn1").Replace("<BUNDLE_NAME>", LocalizationController.Instance().LocalizedString("LOC_KEY_Life_Large")), "life", toolbar: false);
			break;
		case "gp_lifebundlehuge":
		case "lifebundlehuge":
			if (PlayerPrefs.GetInt("Sound", 0) == 0 && Application.loadedLevelName == "Menu" && controller.menuTrans != null)
			{
				controller.menuTrans.Play();
			}
			if (!OBJCPlugin.IsIAPLegit(purchase.Receipt))
			{
				if (GoogleAnalytics.instance != null)
				{
					GoogleAnalytics.LogEvent("Pirated", "IAP", "HugeLifeBundle");
				}
				break;
			}
			if (GoogleAnalytics.instance != null)
			{
				GoogleAnalytics.LogEvent("Purchased", "IAP", "HugeLifeBundle");
			}
			FlurryAgent.Instance.logEvent("IAP | HugeLifeBundle | Purchased");
			// The cap and lives change inside MegaBundle over its next two 0.1 second waits, after
			// this handler has already refreshed the label and unsubscribed.
			StartCoroutine(MegaBundle());
			NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Life_BundleWarn1").Replace("<BUNDLE_NAME>", LocalizationController.Instance().LocalizedString("LOC_KEY_Life_Huge")), "life", toolbar: false);
			break;
		case "gp_lifebundlemega":
		case "lifebundlemega":
			if (PlayerPrefs.GetInt("Sound", 0) == 0 && Application.loadedLevelName == "Menu" && controller.menuTrans != null)
			{
				controller.menuTrans.Play();
			}
			if (!OBJCPlugin.IsIAPLegit(purchase.Receipt))
			{
				if (GoogleAnalytics.instance != null)
				{
					GoogleAnalytics.LogEvent("Pirated", "IAP", "MegaLifeBundle");
				}
				break;
			}
			if (GoogleAnalytics.instance != null)
			{
				GoogleAnalytics.LogEvent("Purchased", "IAP", "MegaLifeBundle");
			}
			FlurryAgent.Instance.logEvent("IAP | MegaLifeBundle | Purchased");
			// EpicBundle raises the cap by 400 and adds 4000 lives in the same delayed way.
			StartCoroutine(EpicBundle());
			NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Life_BundleWarn1").Replace("<BUNDLE_NAME>", LocalizationController.Instance().LocalizedString("LOC_KEY_Life_Mega")), "life", toolbar: false);
			break;
		}
		// Runs for every ID, including IDs the switch does not match and receipts that failed the
		// check.
		life.text = string.Concat(LocalizationController.Instance().LocalizedString("LOC_KEY_Life_Current"), " ", LocalizationController.Instance().LocalizedString("LOC_KEY_Life_Title"), ": ", PlayerPrefs.GetInt("Lives", Constants.MaxLives));
		// Removes the subscriptions that PressedBundle added for this purchase.
		Unibiller.onPurchaseCompleteEvent -= IAPPurchaseComplete;
		Unibiller.onPurchaseFailed -= IAPPurchaseFailed;
		Unibiller.onPurchaseCancelled -= IAPPurchaseCancelled;
	}

	/// <summary>
	/// Raises the cap by 100 and stores it under "MaxLives" before granting 1000 lives. Since the
	/// cap has just risen, a player who was at the old cap is now below it and is set to the new
	/// cap + 1000: with a cap of 5 and 5 lives, the cap becomes 105 and lives 1105. A player still
	/// above the new cap gets 1000 added instead.
	/// </summary>
	private System.Collections.IEnumerator MegaBundle()
	{
		PlayerPrefs.SetInt("MaxLives", Constants.MaxLives + 100);
		// The static is read back from the stored key so that the checks below and the saved value
		// agree.
		Constants.MaxLives = PlayerPrefs.GetInt("MaxLives");
		// Each wait resumes the grant 0.1 seconds later; every later step reads its values fresh
		// from PlayerPrefs.
		yield return new WaitForSeconds(0.1f);
		if (PlayerPrefs.GetInt("Lives", Constants.MaxLives) < Constants.MaxLives)
		{
			PlayerPrefs.SetInt("Lives", Constants.MaxLives + 1000);
		}
		else
		{
			PlayerPrefs.SetInt("Lives", PlayerPrefs.GetInt("Lives", Constants.MaxLives) + 1000);
		}
		yield return new WaitForSeconds(0.1f);
		// Pays out deferred tiny bundles at 40 each on top of the 1000 and clears the counter.
		if (PlayerPrefs.GetInt("DelayedTinyBundle", 0) > 0)
		{
			PlayerPrefs.SetInt("Lives", PlayerPrefs.GetInt("Lives", Constants.MaxLives) + PlayerPrefs.GetInt("DelayedTinyBundle", 0) * 40);
			PlayerPrefs.SetInt("DelayedTinyBundle", 0);
		}
		// Nothing is written to disk until here, after both waits have passed.
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Same sequence as MegaBundle with a cap rise of 400 and 4000 lives: a cap of 5 with 5 lives
	/// ends at a cap of 405 and 4405 lives.
	/// </summary>
	private System.Collections.IEnumerator EpicBundle()
	{
		PlayerPrefs.SetInt("MaxLives", Constants.MaxLives + 400);
		Constants.MaxLives = PlayerPrefs.GetInt("MaxLives");
		yield return new WaitForSeconds(0.1f);
		if (PlayerPrefs.GetInt("Lives", Constants.MaxLives) < Constants.MaxLives)
		{
			PlayerPrefs.SetInt("Lives", Constants.MaxLives + 4000);
		}
		else
		{
			PlayerPrefs.SetInt("Lives", PlayerPrefs.GetInt("Lives", Constants.MaxLives) + 4000);
		}
		yield return new WaitForSeconds(0.1f);
		if (PlayerPrefs.GetInt("DelayedTinyBundle", 0) > 0)
		{
			PlayerPrefs.SetInt("Lives", PlayerPrefs.GetInt("Lives", Constants.MaxLives) + PlayerPrefs.GetInt("DelayedTinyBundle", 0) * 40);
			PlayerPrefs.SetInt("DelayedTinyBundle", 0);
		}
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Maps button ids 0 to 5 onto indices 39 to 44 of Unibiller.AllPurchasableItems, in the order
	/// of the tiny-to-mega analytics labels. When NetworkManager.IAPReady is true, each press logs
	/// a "Presented" event, adds the three handlers and starts the purchase. When it is false, or
	/// for any other id, nothing is logged or subscribed.
	/// </summary>
	public void PressedBundle(int id)
	{
		switch (id)
		{
		case 0:
			if (NetworkManager.IAPReady)
			{
				if (GoogleAnalytics.instance != null)
				{
					GoogleAnalytics.LogEvent("Presented", "IAP", "TinyLifeBundle");
				}
				// The handlers are added before initiatePurchase so that a result raised during
				// that call still reaches them; each outcome handler removes all three again.
				Unibiller.onPurchaseCompleteEvent += IAPPurchaseComplete;
				Unibiller.onPurchaseFailed += IAPPurchaseFailed;
				Unibiller.onPurchaseCancelled += IAPPurchaseCancelled;
				Unibiller.initiatePurchase(Unibiller.AllPurchasableItems[39]);
			}
			break;
		case 1:
			if (NetworkManager.IAPReady)
			{
				if (GoogleAnalytics.instance != null)
				{
					GoogleAnalytics.LogEvent("Presented", "IAP", "SmallLifeBundle");
				}
				Unibiller.onPurchaseCompleteEvent += IAPPurchaseComplete;
				Unibiller.onPurchaseFailed += IAPPurchaseFailed;
				Unibiller.onPurchaseCancelled += IAPPurchaseCancelled;
				Unibiller.initiatePurchase(Unibiller.AllPurchasableItems[40]);
			}
			break;
		case 2:
			if (NetworkManager.IAPReady)
			{
				if (GoogleAnalytics.instance != null)
				{
					GoogleAnalytics.LogEvent("Presented", "IAP", "MediumLifeBundle");
				}
				Unibiller.onPurchaseCompleteEvent += IAPPurchaseComplete;
				Unibiller.onPurchaseFailed += IAPPurchaseFailed;
				Unibiller.onPurchaseCancelled += IAPPurchaseCancelled;
				Unibiller.initiatePurchase(Unibiller.AllPurchasableItems[41]);
			}
			break;
		case 3:
			if (NetworkManager.IAPReady)
			{
				if (GoogleAnalytics.instance != null)
				{
					GoogleAnalytics.LogEvent("Presented", "IAP", "LargeLifeBundle");
				}
				Unibiller.onPurchaseCompleteEvent += IAPPurchaseComplete;
				Unibiller.onPurchaseFailed += IAPPurchaseFailed;
				Unibiller.onPurchaseCancelled += IAPPurchaseCancelled;
				Unibiller.initiatePurchase(Unibiller.AllPurchasableItems[42]);
			}
			break;
		case 4:
			if (NetworkManager.IAPReady)
			{
				if (GoogleAnalytics.instance != null)
				{
					GoogleAnalytics.LogEvent("Presented", "IAP", "HugeLifeBundle");
				}
				Unibiller.onPurchaseCompleteEvent += IAPPurchaseComplete;
				Unibiller.onPurchaseFailed += IAPPurchaseFailed;
				Unibiller.onPurchaseCancelled += IAPPurchaseCancelled;
				Unibiller.initiatePurchase(Unibiller.AllPurchasableItems[43]);
			}
			break;
		case 5:
			if (NetworkManager.IAPReady)
			{
				if (GoogleAnalytics.instance != null)
				{
					GoogleAnalytics.LogEvent("Presented", "IAP", "MegaLifeBundle");
				}
				Unibiller.onPurchaseCompleteEvent += IAPPurchaseComplete;
				Unibiller.onPurchaseFailed += IAPPurchaseFailed;
				Unibiller.onPurchaseCancelled += IAPPurchaseCancelled;
				Unibiller.initiatePurchase(Unibiller.AllPurchasableItems[44]);
			}
			break;
		}
	}

	/// <summary>
	/// Maps the scroll view's x to one of six dot slots 50 units apart, using 400-unit bands. An x
	/// at or above -200 puts mainDot at -125, and each further 400 units to the left moves it 50 to
	/// the right. For example, x = -750 falls in [-1000, -600) and places the dot at -25.
	/// </summary>
	private void Update()
	{
		if (scrollView.transform.localPosition.x >= -200f)
		{
			// The y comes from dotY, so the main dot sits level with the other dots in either
			// layout.
			mainDot.transform.localPosition = new Vector3(-125f, dotY, 0f);
		}
		else if (scrollView.transform.localPosition.x < -200f && scrollView.transform.localPosition.x >= -600f)
		{
			mainDot.transform.localPosition = new Vector3(-75f, dotY, 0f);
		}
		else if (scrollView.transform.localPosition.x < -600f && scrollView.transform.localPosition.x >= -1000f)
		{
			mainDot.transform.localPosition = new Vector3(-25f, dotY, 0f);
		}
		else if (scrollView.transform.localPosition.x < -1000f && scrollView.transform.localPosition.x >= -1400f)
		{
			mainDot.transform.localPosition = new Vector3(25f, dotY, 0f);
		}
		else if (scrollView.transform.localPosition.x < -1400f && scrollView.transform.localPosition.x >= -1800f)
		{
			mainDot.transform.localPosition = new Vector3(75f, dotY, 0f);
		}
		else
		{
			// Every x below -1800 shares the last slot at 125, however far the view is dragged.
			mainDot.transform.localPosition = new Vector3(125f, dotY, 0f);
		}
	}
}
