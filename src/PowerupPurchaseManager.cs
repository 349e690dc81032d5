/*
 * Runs a powerup bundle store panel with four options: small and large shield bundles and small
 * and large time bundles. Each option maps to a fixed index in Unibiller.AllPurchasableItems. The
 * panel also has a rewarded-video button capped by a persisted view count, and a close path that
 * restores the summary screen around it. Start reads PlayerPrefs and SDK state to lay out the
 * buttons and labels, then schedules Fade, which clears menuMoving; every selection, purchase and
 * close handler checks that lock first. PurchasePressed subscribes the three Unibiller purchase
 * events and starts a purchase for optionSelected, and the complete, failed and cancelled handlers
 * each remove all three again. Rewards are written to PlayerPrefs counters and mirrored into
 * labels owned by the SummaryController's puManager.
 */
using System;
using UnityEngine;


public class PowerupPurchaseManager : MonoBehaviour
{
			/// <summary>
			/// Input lock, true until Fade runs 0.3 s after Start; while it is set, the selection
			/// handlers, PurchasePressed and ClosePressed return without doing anything.
			/// </summary>
			private bool menuMoving = true;
			/// <summary>
			/// Found once in Start and then used without a null check by almost every handler, so
			/// the scene must contain a SummaryController when this panel opens.
			/// </summary>
			private SummaryController controller;
			public UILabel priceLabel;
			public UILabel purchaseLabel;
			public UILabel shieldPercLabel;
			public UILabel timePercLabel;
			public GameObject selector;
			/// <summary>
			/// Chosen option: 0 is the small shield bundle (item 3), 1 the large shield bundle
			/// (item 45), 2 the small time bundle (item 4) and 3 the large time bundle (item 46).
			/// PurchasePressed buys the item for this value, and each selection handler ignores a
			/// tap on the option already chosen.
			/// </summary>
			private int optionSelected;
			
			public GameObject purchaseButton;
			public GameObject closeButton;
			/// <summary>
			/// Set from outside before the fade ends; when true, Fade preselects the small time
			/// bundle. ShieldSmallPressed, ShieldLargePressed and TimeLargePressed clear it, and
			/// TimeSmallPressed uses it to skip its click sound.
			/// </summary>
			public bool timeSelected;
			public UILabel adLabel;
			public GameObject selectPanel;
			private MusicManager musicPlayer;
			/// <summary>
			/// Whether a rewarded video can be shown right now; Start sets the first value, Update
			/// keeps it in step with the ad button's dimming, and AdPressed does nothing while it
			/// is false.
			/// </summary>
			private bool adReady;
			/// <summary>
			/// Set from the device-model check in Start; chooses which of the two zone strings
			/// Start and Update poll for rewarded-video availability.
			/// </summary>
			private bool isAmazonDevice;

			// Use this for initialization
			void Start ()
			{
					// Can be null when no MusicManager exists, which is why AdPressed and
					// OnV4VCResult test it before use.
					musicPlayer = FindObjectOfType (typeof(MusicManager)) as MusicManager;
	
	
					optionSelected = 0;
					// Selector positions are x 270 with y 135 for option 0, 35 for option 1, -125
					// for option 2 and -225 for option 3, so this starts on option 0 to match
					// optionSelected.
					selector.transform.localPosition = new Vector3 (270, 135, 0);
					// PowerupAdViewedToday counts successful rewarded views: 0 shows the plural
					// prompt, 1 the singular prompt, and 2 or more hides the ad button's parent
					// entirely. For example, after one successful view the stored count is 1 and
					// the next opening shows the singular text.
					if (PlayerPrefs.GetInt ("PowerupAdViewedToday", 0) == 0) {
							adLabel.text = LocalizationController.Instance ().LocalizedString ("LOC_KEY_Life_Ads");
					} else if (PlayerPrefs.GetInt ("PowerupAdViewedToday", 0) == 1) {
							adLabel.text = LocalizationController.Instance ().LocalizedString ("LOC_KEY_Life_Ad");
					} else {
							adLabel.transform.parent.gameObject.SetActive (false);
					}
		
					// The purchase and close buttons sit at y 80 if the tutorial is unfinished,
					// ads were removed, or NetworkManager.ShowAds is false; otherwise they sit
					// higher, at y 150.
					if (PlayerPrefs.GetInt ("TutorialFinished", 0) == 0 || PlayerPrefs.GetInt ("RemoveAds", 0) == 1 || !NetworkManager.ShowAds) {
							purchaseButton.transform.localPosition = new Vector3 (-110, 80, 0);
							closeButton.transform.localPosition = new Vector3 (110, 80, 0);
					} else {
							purchaseButton.transform.localPosition = new Vector3 (-110, 150, 0);
							closeButton.transform.localPosition = new Vector3 (110, 150, 0);
					}
		
					// String.Contains is ordinal and case-sensitive, so only a model string
					// holding that exact text sets the flag.
					if (SystemInfo.deviceModel.Contains ("Amazon")) {
							isAmazonDevice = true;
					} else {
							isAmazonDevice = false;
					}
		
					controller = FindObjectOfType (typeof(SummaryController)) as SummaryController;
					// The analytics call is skipped when no GoogleAnalytics instance exists; every
					// later analytics call in this class uses the same guard.
					if (GoogleAnalytics.instance != null)
							GoogleAnalytics.LogScreen ("PowerupStore");
	
					// This only seeds the flag; Update re-polls the same zone every frame
					// afterwards.
					if (isAmazonDevice) {
							if (AdColony.IsV4VCAvailable ("YOUR_ADCOLONY_AMAZON_ZONE_ID")) {
									adReady = true;
							} else {
									adReady = false;
							}
					} else {
							if (AdColony.IsV4VCAvailable ("YOUR_ADCOLONY_ZONE_ID")) {
									adReady = true;
							} else {
									adReady = false;
							}
					}
		
					// Item index 3 is shown here because option 0 is preselected. When IAP is not
					// ready, the price reads "???" and PurchasePressed refuses to start a
					// purchase.
					if (NetworkManager.IAPReady) {
							purchaseLabel.text = LocalizationController.Instance ().LocalizedString ("LOC_KEY_Menu_Purchase");
							priceLabel.text = "" + Unibiller.AllPurchasableItems [3].localizedPriceString;
					} else {
							purchaseLabel.text = LocalizationController.Instance ().LocalizedString ("LOC_KEY_Menu_Unavailable2");
							priceLabel.text = "???";
					}
					// Both percentage labels are fixed text, the literal "16% " followed by the
					// same localized string, and nothing in this class updates them later.
					shieldPercLabel.text = "16% " + LocalizationController.Instance ().LocalizedString ("LOC_KEY_Game_ZoomOff");
					timePercLabel.text = "16% " + LocalizationController.Instance ().LocalizedString ("LOC_KEY_Game_ZoomOff");
		
		
					// Invoke looks the method up by name, so renaming Fade without changing this
					// string silently stops the panel from ever unlocking.
					Invoke ("Fade", 0.3f);
			}
		
			void Update ()
			{
					// Escape closes the panel only while PowerupManager.powerupBundleOpen is true
					// and DeathCollide.deathFinal is false; ClosePressed clears the open flag, so
					// a second Escape press does nothing.
					if (Input.GetKeyDown (KeyCode.Escape) && !DeathCollide.deathFinal && PowerupManager.powerupBundleOpen) {
							ClosePressed ();
					}

					if (isAmazonDevice) {
							// The alpha test works as a change detector. The sprite goes to full
							// alpha only when it was dimmer and an ad has become available, and to
							// 0.5 only when it was brighter and none is available, so adReady
							// changes only on those transitions. For example, at alpha 0.5 with an
							// ad now ready, alpha becomes 1 and adReady becomes true; on the next
							// frame neither branch fires.
							if (adLabel.transform.parent.GetComponent<UISprite> ().alpha < 1.0f && AdColony.IsV4VCAvailable ("YOUR_ADCOLONY_AMAZON_ZONE_ID")) {
									adLabel.transform.parent.GetComponent<UISprite> ().alpha = 1.0f;
									adReady = true;
							} else if (adLabel.transform.parent.GetComponent<UISprite> ().alpha > 0.5f && !AdColony.IsV4VCAvailable ("YOUR_ADCOLONY_AMAZON_ZONE_ID")) {
									adLabel.transform.parent.GetComponent<UISprite> ().alpha = 0.5f;
									adReady = false;
							}
					} else {
							if (adLabel.transform.parent.GetComponent<UISprite> ().alpha < 1.0f && AdColony.IsV4VCAvailable ("YOUR_ADCOLONY_ZONE_ID")) {
									adLabel.transform.parent.GetComponent<UISprite> ().alpha = 1.0f;
									adReady = true;
							} else if (adLabel.transform.parent.GetComponent<UISprite> ().alpha > 0.5f && !AdColony.IsV4VCAvailable ("YOUR_ADCOLONY_ZONE_ID")) {
									adLabel.transform.parent.GetComponent<UISprite> ().alpha = 0.5f;
									adReady = false;
							}
					}
			}
		
			/// <summary>
			/// Starts a 0.2 s tween of the panel's alpha to 1 and unlocks input at the start of
			/// that tween, not at its end.
			/// </summary>
			private void Fade ()
			{
					TweenAlpha.Begin (gameObject, 0.2f, 1);
					menuMoving = false;
			
					// Must come after menuMoving is cleared, because TimeSmallPressed returns
					// early while the lock is set.
					if (timeSelected) {
							TimeSmallPressed ();
					}
			}
		
			/// <summary>
			/// Selects option 0. Like the other selection handlers, it ignores taps while locked or
			/// when the option is already chosen, calls controller.FadeRGB, clears timeSelected,
			/// plays the click, moves the selector and refreshes the labels from item 3.
			/// </summary>
			public void ShieldSmallPressed ()
			{
					if (optionSelected != 0 && !menuMoving) {
							optionSelected = 0;
							controller.FadeRGB ();
				
							if (timeSelected)
									timeSelected = false;
				
							// A stored Sound value of 0, which is also the default when the key is
							// unset, means the click plays; any other value silences it.
							if (PlayerPrefs.GetInt ("Sound", 0) == 0) {
									controller.buttonClick.pitch = 1.5f;
									controller.buttonClick.Play ();
							}
				
							selector.transform.localPosition = new Vector3 (270, 135, 0);
				
							if (NetworkManager.IAPReady) {
									purchaseLabel.text = LocalizationController.Instance ().LocalizedString ("LOC_KEY_Menu_Purchase");
									priceLabel.text = "" + Unibiller.AllPurchasableItems [3].localizedPriceString;
							} else {
									purchaseLabel.text = LocalizationController.Instance ().LocalizedString ("LOC_KEY_Menu_Unavailable2");
									priceLabel.text = "???";
							}
					}
			}
		
			/// <summary>
			/// Selects option 1, the large shield bundle, whose price comes from item index 45;
			/// otherwise the steps match ShieldSmallPressed.
			/// </summary>
			public void ShieldLargePressed ()
			{
					if (optionSelected != 1 && !menuMoving) {
							optionSelected = 1;
							controller.FadeRGB ();
							
							if (timeSelected)
									timeSelected = false;
							
							if (PlayerPrefs.GetInt ("Sound", 0) == 0) {
									controller.buttonClick.pitch = 1.5f;
									controller.buttonClick.Play ();
							}
							
							selector.transform.localPosition = new Vector3 (270, 35, 0);
							
							if (NetworkManager.IAPReady) {
									purchaseLabel.text = LocalizationController.Instance ().LocalizedString ("LOC_KEY_Menu_Purchase");
									priceLabel.text = "" + Unibiller.AllPurchasableItems [45].localizedPriceString;
							} else {
									purchaseLabel.text = LocalizationController.Instance ().LocalizedString ("LOC_KEY_Menu_Unavailable2");
									priceLabel.text = "???";
							}
					}
			}
		
			/// <summary>
			/// Plays a rewarded video only when adReady is true. Music stops first, and
			/// OnV4VCResult restarts it when the result arrives.
			/// </summary>
			public void AdPressed ()
			{
					if (adReady) {
			
							if (musicPlayer != null)
									musicPlayer.StopMusic ();
				
							// Plain assignment replaces any earlier result delegate, so only this
							// instance's handler receives the result. It is set before ShowV4VC so
							// the result cannot arrive unhandled.
							AdColony.OnV4VCResult = new AdColony.V4VCResultDelegate (OnV4VCResult);
							// Repeats the same device-model test as Start instead of reading the
							// stored flag, so the zone shown matches the zone that was polled.
							if (SystemInfo.deviceModel.Contains ("Amazon")) {
									AdColony.ShowV4VC (false, "YOUR_ADCOLONY_AMAZON_ZONE_ID");	
							} else {
									AdColony.ShowV4VC (false, "YOUR_ADCOLONY_ZONE_ID");
							}
					}
			}
		
			/// <summary>
			/// Restarts chapter music whenever music is not already playing, whether or not the
			/// video succeeded. Chapters 1 to 6 map to "ch1" to "ch6", and any other chapter number
			/// falls back to "ch1".
			/// </summary>
			private void OnV4VCResult (bool success, string name, int amount)
			{
					if (musicPlayer != null && !OBJCPlugin.IsMusicPlaying ()) {
							switch (GetLevelMedal.GetChapterForLevel (LevelLoader.LevelName)) {
							case 1:
									musicPlayer.FadeInMusic ("ch1", false);
									break;
							case 2:
									musicPlayer.FadeInMusic ("ch2", false);
									break;
							case 3:
									musicPlayer.FadeInMusic ("ch3", false);
									break;
							case 4:
									musicPlayer.FadeInMusic ("ch4", false);
									break;
							case 5:
									musicPlayer.FadeInMusic ("ch5", false);
									break;
							case 6:
									musicPlayer.FadeInMusic ("ch6", false);
									break;
							default:
									musicPlayer.FadeInMusic ("ch1", false);
									break;
							}
					}
		
					if (success) {
							// Only the day of the month (1 to 31) is stored, not the full date.
							PlayerPrefs.SetInt ("LastPowerupAdWatchedDay", DateTime.Today.Day);
							// The count is read back with a default of 0, so the first success
							// stores 1.
							PlayerPrefs.SetInt ("PowerupAdViewedToday", PlayerPrefs.GetInt ("PowerupAdViewedToday", 0) + 1);
			
							if (GoogleAnalytics.instance != null)
									GoogleAnalytics.LogEvent ("V4VCWatched", "Powerups", "Level" + LevelLoader.LevelName);
			
							// A second success raises the count to 2, which hides the ad button
							// and opens selectPanel to choose a free powerup. A first success
							// raises it to 1 and only switches the prompt to the singular text.
							if (PlayerPrefs.GetInt ("PowerupAdViewedToday", 0) >= 2) {
									adLabel.transform.parent.gameObject.SetActive (false);
									selectPanel.SetActive (true);
							} else {
									adLabel.text = LocalizationController.Instance ().LocalizedString ("LOC_KEY_Life_Ad");
							}
					}
			}
		
			/// <summary>
			/// Grants one shield powerup from selectPanel and saves at once. It has no menuMoving
			/// check and no sound, and it closes selectPanel after updating the puManager shield
			/// count label.
			/// </summary>
			public void FreeShieldPressed ()
			{
					PlayerPrefs.SetInt ("ShieldPowerups", PlayerPrefs.GetInt ("ShieldPowerups", 0) + 1);
					PlayerPrefs.Save ();
					NotificationManager.Create ("+1 " + LocalizationController.Instance ().LocalizedString ("LOC_KEY_Menu_Earned"), "shieldpu", false);
					controller.puManager.shieldAmountLabel.gameObject.SetActive (true);
					// The label is refreshed from the just-written PlayerPrefs value, so it shows
					// the stored total rather than a separately tracked count.
					controller.puManager.shieldAmountLabel.text = "" + PlayerPrefs.GetInt ("ShieldPowerups");
					controller.puManager.shieldPlusLabel.SetActive (false);
					selectPanel.SetActive (false);
			}
		
			/// <summary>
			/// Same as FreeShieldPressed, but for the TimePowerups counter, the time icon and the
			/// time labels.
			/// </summary>
			public void FreeTimePressed ()
			{
					PlayerPrefs.SetInt ("TimePowerups", PlayerPrefs.GetInt ("TimePowerups", 0) + 1);
					PlayerPrefs.Save ();
					NotificationManager.Create ("+1 " + LocalizationController.Instance ().LocalizedString ("LOC_KEY_Menu_Earned"), "slowpu", false);
					controller.puManager.timeAmountLabel.gameObject.SetActive (true);
					controller.puManager.timeAmountLabel.text = "" + PlayerPrefs.GetInt ("TimePowerups");
					controller.puManager.timePlusLabel.SetActive (false);
					selectPanel.SetActive (false);
			}
		
			/// <summary>
			/// Selects option 2, the small time bundle (item 4). Unlike the other selection
			/// handlers it leaves timeSelected untouched, and it plays no click while timeSelected
			/// is true.
			/// </summary>
			public void TimeSmallPressed ()
			{
					if (optionSelected != 2 && !menuMoving) {
							optionSelected = 2;
							controller.FadeRGB ();
				
							// When Fade makes the automatic selection, timeSelected is still true,
							// so that selection is silent. Once the player picks another option
							// the flag is cleared, and returning to this option clicks normally.
							if (PlayerPrefs.GetInt ("Sound", 0) == 0 && !timeSelected) {
									controller.buttonClick.pitch = 1.5f;
									controller.buttonClick.Play ();
							}

							selector.transform.localPosition = new Vector3 (270, -125, 0);
				
							if (NetworkManager.IAPReady) {
									purchaseLabel.text = LocalizationController.Instance ().LocalizedString ("LOC_KEY_Menu_Purchase");
									priceLabel.text = "" + Unibiller.AllPurchasableItems [4].localizedPriceString;
							} else {
									purchaseLabel.text = LocalizationController.Instance ().LocalizedString ("LOC_KEY_Menu_Unavailable2");
									priceLabel.text = "???";
							}
					}
			}
		
			/// <summary>
			/// Selects option 3, the large time bundle, whose price comes from item index 46;
			/// otherwise the steps match ShieldSmallPressed.
			/// </summary>
			public void TimeLargePressed ()
			{
					if (optionSelected != 3 && !menuMoving) {
							optionSelected = 3;
							controller.FadeRGB ();
							
							if (timeSelected)
									timeSelected = false;
							
							if (PlayerPrefs.GetInt ("Sound", 0) == 0) {
									controller.buttonClick.pitch = 1.5f;
									controller.buttonClick.Play ();
							}
							
							selector.transform.localPosition = new Vector3 (270, -225, 0);
							
							if (NetworkManager.IAPReady) {
									purchaseLabel.text = LocalizationController.Instance ().LocalizedString ("LOC_KEY_Menu_Purchase");
									priceLabel.text = "" + Unibiller.AllPurchasableItems [46].localizedPriceString;
							} else {
									purchaseLabel.text = LocalizationController.Instance ().LocalizedString ("LOC_KEY_Menu_Unavailable2");
									priceLabel.text = "???";
							}
					}
			}
		
			/// <summary>
			/// Closes the panel. It clears powerupBundleOpen, restores the summary controls, fades
			/// this panel out over 0.1 s, slides menuBacker away over 0.2 s, then schedules Remove.
			/// </summary>
			public void ClosePressed ()
			{
					if (!menuMoving) {
							PowerupManager.powerupBundleOpen = false;
							controller.FadeRGB ();
							if (PlayerPrefs.GetInt ("Sound", 0) == 0) {
									controller.buttonClick.pitch = 1.5f;
									controller.buttonClick.Play ();
							}
				
							// The challenge sprite is shown or hidden from the static
							// SummaryController.isChallenge, so it always matches that flag after
							// closing.
							if (SummaryController.isChallenge)
									controller.challengeSprite.SetActive (true);
							else
									controller.challengeSprite.SetActive (false);
				
							controller.pauseSprite.gameObject.SetActive (true);
							controller.pauseButton.SetActive (true);
							controller.boardPanel.GetComponent<UIPanel> ().alpha = 1.0f;
							controller.lifePanel.SetActive (true);
							// The zoom button is restored only on non-tablet devices.
							if (!Util.isTablet ()) {
									controller.zoomButton.SetActive (true);
							}
				
							TweenAlpha.Begin (gameObject, 0.1f, 0);
							// Stopping first keeps any earlier iTween on menuBacker from competing
							// with the new move.
							iTween.Stop (controller.menuBacker);
							iTween.MoveTo (controller.menuBacker, iTween.Hash ("islocal", true, "position", new Vector3 (0, -1500, 0), "time", 0.2f, "easetype", iTween.EaseType.linear));
							// The 0.25 s delay is longer than the 0.2 s slide, so Remove resets
							// menuBacker only after it has left the screen.
							Invoke ("Remove", 0.25f);
					}
			}
		
			/// <summary>
			/// Parks menuBacker at y 1500 with zero rotation and unit scale, hides it, and then
			/// destroys this panel's GameObject.
			/// </summary>
			private void Remove ()
			{
					controller.menuBacker.transform.localPosition = new Vector3 (0, 1500, 0);
					controller.menuBacker.transform.localRotation = Quaternion.Euler (0, 0, 0);
					controller.menuBacker.transform.localScale = Vector3.one;
					controller.menuBacker.SetActive (false);
					Destroy (gameObject);
			}
		
			/// <summary>
			/// Starts a purchase only when unlocked and when NetworkManager.IAPReady is true. Each
			/// attempt adds the three Unibiller handlers, and whichever of complete, failed or
			/// cancelled arrives removes all three.
			/// </summary>
			public void PurchasePressed ()
			{
					if (!menuMoving && NetworkManager.IAPReady) {
							controller.FadeRGB ();
							if (PlayerPrefs.GetInt ("Sound", 0) == 0) {
									controller.buttonClick.pitch = 1.5f;
									controller.buttonClick.Play ();
							}
				
							// Option-to-item mapping is 0 to index 3, 1 to index 45, 2 to index 4
							// and 3 to index 46, matching the price labels. Any other value
							// matches no case and starts nothing, though the click has already
							// played.
							switch (optionSelected) {
							case 0:
									if (GoogleAnalytics.instance != null)
											GoogleAnalytics.LogEvent ("Presented", "IAP", "ShieldBundle");
					
									Unibiller.onPurchaseCompleteEvent += IAPPurchaseComplete;
									Unibiller.onPurchaseFailed += IAPPurchaseFailed;
									Unibiller.onPurchaseCancelled += IAPPurchaseCancelled;
					
									Unibiller.initiatePurchase (Unibiller.AllPurchasableItems [3]);
									break;
							case 1:
									if (GoogleAnalytics.instance != null)
											GoogleAnalytics.LogEvent ("Presented", "IAP", "ShieldBundleLarge");
									
									Unibiller.onPurchaseCompleteEvent += IAPPurchaseComplete;
									Unibiller.onPurchaseFailed += IAPPurchaseFailed;
									Unibiller.onPurchaseCancelled += IAPPurchaseCancelled;
									
									Unibiller.initiatePurchase (Unibiller.AllPurchasableItems [45]);
									break;
							case 2:
									if (GoogleAnalytics.instance != null)
											GoogleAnalytics.LogEvent ("Presented", "IAP", "TimeBundle");
					
									Unibiller.onPurchaseCompleteEvent += IAPPurchaseComplete;
									Unibiller.onPurchaseFailed += IAPPurchaseFailed;
									Unibiller.onPurchaseCancelled += IAPPurchaseCancelled;
					
									Unibiller.initiatePurchase (Unibiller.AllPurchasableItems [4]);
									break;
							case 3:
									if (GoogleAnalytics.instance != null)
											GoogleAnalytics.LogEvent ("Presented", "IAP", "TimeBundleLarge");
									
									Unibiller.onPurchaseCompleteEvent += IAPPurchaseComplete;
									Unibiller.onPurchaseFailed += IAPPurchaseFailed;
									Unibiller.onPurchaseCancelled += IAPPurchaseCancelled;
									
									Unibiller.initiatePurchase (Unibiller.AllPurchasableItems [46]);
									break;
							default:
									break;
							}
					}
			}
		
			/// <summary>
			/// A failed purchase only detaches the three handlers; it shows nothing, grants nothing
			/// and logs nothing.
			/// </summary>
			private void IAPPurchaseFailed (PurchasableItem item)
			{
					Unibiller.onPurchaseCompleteEvent -= IAPPurchaseComplete;
					Unibiller.onPurchaseFailed -= IAPPurchaseFailed;
					Unibiller.onPurchaseCancelled -= IAPPurchaseCancelled;
			}
		
			/// <summary>
			/// Each bundle has two item Ids, one with a "gp_" prefix and one without, and both are
			/// logged under the same cancel label. Unknown Ids log nothing but still detach the
			/// handlers.
			/// </summary>
			private void IAPPurchaseCancelled (PurchasableItem item)
			{
					switch (item.Id) {
					case "gp_shieldbundlex2":
					case "shieldbundlex2":
							if (GoogleAnalytics.instance != null)
									GoogleAnalytics.LogEvent ("Cancelled", "IAP", "ShieldBundle");
							break;
					case "gp_shieldbundlex12":
					case "shieldbundlex12":
							if (GoogleAnalytics.instance != null)
									GoogleAnalytics.LogEvent ("Cancelled", "IAP", "ShieldBundleLarge");
							break;
					case "gp_timebundlex2":
					case "timebundlex2":
							if (GoogleAnalytics.instance != null)
									GoogleAnalytics.LogEvent ("Cancelled", "IAP", "TimeBundle");
							break;
					case "gp_timebundlex12":
					case "timebundlex12":
							if (GoogleAnalytics.instance != null)
									GoogleAnalytics.LogEvent ("Cancelled", "IAP", "TimeBundleLarge");
							break;
					default:
							break;
					}
			
					Unibiller.onPurchaseCompleteEvent -= IAPPurchaseComplete;
					Unibiller.onPurchaseFailed -= IAPPurchaseFailed;
					Unibiller.onPurchaseCancelled -= IAPPurchaseCancelled;
			}
		
			/// <summary>
			/// Grants the small shield bundle only when confirm is exactly "approved"
			/// (case-sensitive): +2 shield powerups, MadeAnyPurchase set to 1, and purchase
			/// analytics. Any other string logs a "PirateAttempt" event instead, and workingPanel
			/// is hidden in both cases.
			/// </summary>
			private void SmallShieldCallback (string confirm)
			{
					if (confirm == "approved") {
							if (PlayerPrefs.GetInt ("Sound", 0) == 0 && controller.puManager.boughtSound != null) {
									controller.puManager.boughtSound.Play ();
							}
							
							NotificationManager.Create (LocalizationController.Instance ().LocalizedString ("LOC_KEY_Menu_Purchased"), "shieldpu", false);
							PlayerPrefs.SetInt ("ShieldPowerups", PlayerPrefs.GetInt ("ShieldPowerups", 0) + 2);
							PlayerPrefs.SetInt ("MadeAnyPurchase", 1);
							
							if (GoogleAnalytics.instance != null) {
									GoogleAnalytics.LogEvent ("Purchased", "IAP", "ShieldBundle");
									GoogleAnalytics.LogTransaction ("ShieldPUBundle", 0.99f, "$", "In-Game", "shieldbundlex2", 1);
							}
							FlurryAgent.Instance.logEvent ("IAP | ShieldBundle | Purchased");
							
							controller.puManager.shieldAmountLabel.gameObject.SetActive (true);
							controller.puManager.shieldAmountLabel.text = "" + PlayerPrefs.GetInt ("ShieldPowerups");
							controller.puManager.shieldPlusLabel.SetActive (false);
					} else {
							if (GoogleAnalytics.instance != null)
									GoogleAnalytics.LogEvent ("PirateAttempt", "IAP", "ShieldBundle");
					}
					
					controller.workingPanel.SetActive (false);
			}
			
			/// <summary>
			/// Same flow as SmallShieldCallback for the large shield bundle, which adds 10 shield
			/// powerups on "approved".
			/// </summary>
			private void LargeShieldCallback (string confirm)
			{
					if (confirm == "approved") {
							if (PlayerPrefs.GetInt ("Sound", 0) == 0 && controller.puManager.boughtSound != null) {
									controller.puManager.boughtSound.Play ();
							}
							
							NotificationManager.Create (LocalizationController.Instance ().LocalizedString ("LOC_KEY_Menu_Purchased"), "shieldpu", false);
							PlayerPrefs.SetInt ("ShieldPowerups", PlayerPrefs.GetInt ("ShieldPowerups", 0) + 10);
							PlayerPrefs.SetInt ("MadeAnyPurchase", 1);
							
							if (GoogleAnalytics.instance != null) {
									GoogleAnalytics.LogEvent ("Purchased", "IAP", "ShieldBundleLarge");
									GoogleAnalytics.LogTransaction ("ShieldPUBundleLarge", 4.99f, "$", "In-Game", "shieldbundlex12", 1);
							}
							FlurryAgent.Instance.logEvent ("IAP | ShieldBundleLarge | Presented");
							
							controller.puManager.shieldAmountLabel.gameObject.SetActive (true);
							controller.puManager.shieldAmountLabel.text = "" + PlayerPrefs.GetInt ("ShieldPowerups");
							controller.puManager.shieldPlusLabel.SetActive (false);
					} else {
							if (GoogleAnalytics.instance != null)
									GoogleAnalytics.LogEvent ("PirateAttempt", "IAP", "ShieldBundleLarge");
					}
					
					controller.workingPanel.SetActive (false);
			}
			
			/// <summary>
			/// Same flow as SmallShieldCallback for the small time bundle, which adds 2 to
			/// TimePowerups and uses the time labels.
			/// </summary>
			private void SmallTimeCallback (string confirm)
			{
					if (confirm == "approved") {
							if (PlayerPrefs.GetInt ("Sound", 0) == 0 && controller.puManager.boughtSound != null) {
									controller.puManager.boughtSound.Play ();
							}

							NotificationManager.Create (LocalizationController.Instance ().LocalizedString ("LOC_KEY_Menu_Purchased"), "slowpu", false);
							PlayerPrefs.SetInt ("TimePowerups", PlayerPrefs.GetInt ("TimePowerups", 0) + 2);
							PlayerPrefs.SetInt ("MadeAnyPurchase", 1);

							if (GoogleAnalytics.instance != null) {
									GoogleAnalytics.LogEvent ("Purchased", "IAP", "TimeBundle");
									GoogleAnalytics.LogTransaction ("TimePUBundle", 0.99f, "$", "In-Game", "timebundlex2", 1);
							}
							FlurryAgent.Instance.logEvent ("IAP | TimeBundle | Purchased");

							controller.puManager.timeAmountLabel.gameObject.SetActive (true);
							controller.puManager.timeAmountLabel.text = "" + PlayerPrefs.GetInt ("TimePowerups");
							controller.puManager.timePlusLabel.SetActive (false);
					} else {
							if (GoogleAnalytics.instance != null)
									GoogleAnalytics.LogEvent ("PirateAttempt", "IAP", "TimeBundle");
					}
					
					controller.workingPanel.SetActive (false);
			}
			
			/// <summary>
			/// Same flow as SmallShieldCallback for the large time bundle, which adds 10 to
			/// TimePowerups.
			/// </summary>
			private void LargeTimeCallback (string confirm)
			{
					if (confirm == "approved") {
							if (PlayerPrefs.GetInt ("Sound", 0) == 0 && controller.puManager.boughtSound != null) {
									controller.puManager.boughtSound.Play ();
							}
							
							NotificationManager.Create (LocalizationController.Instance ().LocalizedString ("LOC_KEY_Menu_Purchased"), "slowpu", false);
							PlayerPrefs.SetInt ("TimePowerups", PlayerPrefs.GetInt ("TimePowerups", 0) + 10);
							PlayerPrefs.SetInt ("MadeAnyPurchase", 1);
							
							if (GoogleAnalytics.instance != null) {
									GoogleAnalytics.LogEvent ("Purchased", "IAP", "TimeBundleLarge");
									GoogleAnalytics.LogTransaction ("TimePUBundleLarge", 4.99f, "$", "In-Game", "timebundlex12", 1);
							}
							FlurryAgent.Instance.logEvent ("IAP | TimeBundleLarge | Purchased");
							
							controller.puManager.timeAmountLabel.gameObject.SetActive (true);
							controller.puManager.timeAmountLabel.text = "" + PlayerPrefs.GetInt ("TimePowerups");
							controller.puManager.timePlusLabel.SetActive (false);
					} else {
							if (GoogleAnalytics.instance != null)
									GoogleAnalytics.LogEvent ("PirateAttempt", "IAP", "TimeBundleLarge");
					}
					
					controller.workingPanel.SetActive (false);
			}
		
			/// <summary>
			/// Grants by item Id. Both Id forms of a bundle add the same amount: 2 for the x2
			/// bundles and 10 for the x12 bundles. For example, a completed "timebundlex12" with 3
			/// stored time powerups leaves 13, and the time label shows 13.
			/// </summary>
			private void IAPPurchaseComplete (PurchaseEvent purchase)
			{
					switch (purchase.PurchasedItem.Id) {
					case "gp_shieldbundlex2":
					case "shieldbundlex2":
							if (PlayerPrefs.GetInt ("Sound", 0) == 0 && controller.puManager.boughtSound != null) {
									controller.puManager.boughtSound.Play ();
							}
							NotificationManager.Create (LocalizationController.Instance ().LocalizedString ("LOC_KEY_Menu_Purchased"), "shieldpu", false);
							PlayerPrefs.SetInt ("ShieldPowerups", PlayerPrefs.GetInt ("ShieldPowerups", 0) + 2);
							PlayerPrefs.SetInt ("MadeAnyPurchase", 1);
				
							// The counters and MadeAnyPurchase are written before this receipt
							// check. Its result only decides whether "Purchased" analytics with a
							// transaction record are sent, or a "Pirated" event.
							if (OBJCPlugin.IsIAPLegit (purchase.Receipt)) {
									if (GoogleAnalytics.instance != null) {
											GoogleAnalytics.LogEvent ("Purchased", "IAP", "ShieldBundle");
											GoogleAnalytics.LogTransaction ("ShieldPUBundle", 0.99f, "$", "In-Game", "shieldbundlex2", 1);
									}
									FlurryAgent.Instance.logEvent ("IAP | ShieldBundle | Purchased");
							} else {
									if (GoogleAnalytics.instance != null) {
											GoogleAnalytics.LogEvent ("Pirated", "IAP", "ShieldBundle");
									}
							}
				
							controller.puManager.shieldAmountLabel.gameObject.SetActive (true);
							controller.puManager.shieldAmountLabel.text = "" + PlayerPrefs.GetInt ("ShieldPowerups");
							controller.puManager.shieldPlusLabel.SetActive (false);
							break;
					case "gp_shieldbundlex12":
					case "shieldbundlex12":
							if (PlayerPrefs.GetInt ("Sound", 0) == 0 && controller.puManager.boughtSound != null) {
									controller.puManager.boughtSound.Play ();
							}
							NotificationManager.Create (LocalizationController.Instance ().LocalizedString ("LOC_KEY_Menu_Purchased"), "shieldpu", false);
							PlayerPrefs.SetInt ("ShieldPowerups", PlayerPrefs.GetInt ("ShieldPowerups", 0) + 10);
							PlayerPrefs.SetInt ("MadeAnyPurchase", 1);
				
							if (OBJCPlugin.IsIAPLegit (purchase.Receipt)) {
									if (GoogleAnalytics.instance != null) {
											GoogleAnalytics.LogEvent ("Purchased", "IAP", "ShieldBundleLarge");
											GoogleAnalytics.LogTransaction ("ShieldPUBundleLarge", 2.99f, "$", "In-Game", "shieldbundlex12", 1);
									}
									FlurryAgent.Instance.logEvent ("IAP | ShieldBundleLarge | Presented");
							} else {
									if (GoogleAnalytics.instance != null) {
											GoogleAnalytics.LogEvent ("Pirated", "IAP", "ShieldBundleLarge");
									}
							}
				
							controller.puManager.shieldAmountLabel.gameObject.SetActive (true);
							controller.puManager.shieldAmountLabel.text = "" + PlayerPrefs.GetInt ("ShieldPowerups");
							controller.puManager.shieldPlusLabel.SetActive (false);
							break;
					case "gp_timebundlex2":
					case "timebundlex2":
							if (PlayerPrefs.GetInt ("Sound", 0) == 0 && controller.puManager.boughtSound != null) {
									controller.puManager.boughtSound.Play ();
							}
							NotificationManager.Create (LocalizationController.Instance ().LocalizedString ("LOC_KEY_Menu_Purchased"), "slowpu", false);
							PlayerPrefs.SetInt ("TimePowerups", PlayerPrefs.GetInt ("TimePowerups", 0) + 2);
							PlayerPrefs.SetInt ("MadeAnyPurchase", 1);
				
							if (OBJCPlugin.IsIAPLegit (purchase.Receipt)) {
									if (GoogleAnalytics.instance != null) {
											GoogleAnalytics.LogEvent ("Purchased", "IAP", "TimeBundle");
											GoogleAnalytics.LogTransaction ("TimePUBundle", 0.99f, "$", "In-Game", "timebundlex2", 1);
									}
									FlurryAgent.Instance.logEvent ("IAP | TimeBundle | Purchased");
							} else {
									if (GoogleAnalytics.instance != null) {
											GoogleAnalytics.LogEvent ("Pirated", "IAP", "TimeBundle");
									}
							}

							controller.puManager.timeAmountLabel.gameObject.SetActive (true);
							controller.puManager.timeAmountLabel.text = "" + PlayerPrefs.GetInt ("TimePowerups");
							controller.puManager.timePlusLabel.SetActive (false);
							break;
					case "gp_timebundlex12":
					case "timebundlex12":
							if (PlayerPrefs.GetInt ("Sound", 0) == 0 && controller.puManager.boughtSound != null) {
									controller.puManager.boughtSound.Play ();
							}
							NotificationManager.Create (LocalizationController.Instance ().LocalizedString ("LOC_KEY_Menu_Purchased"), "slowpu", false);
							PlayerPrefs.SetInt ("TimePowerups", PlayerPrefs.GetInt ("TimePowerups", 0) + 10);
							PlayerPrefs.SetInt ("MadeAnyPurchase", 1);
				
							if (OBJCPlugin.IsIAPLegit (purchase.Receipt)) {
									if (GoogleAnalytics.instance != null) {
											GoogleAnalytics.LogEvent ("Purchased", "IAP", "TimeBundleLarge");
											GoogleAnalytics.LogTransaction ("TimePUBundleLarge", 2.99f, "$", "In-Game", "timebundlex12", 1);
									}
									FlurryAgent.Instance.logEvent ("IAP | TimeBundleLarge | Purchased");
							} else {
									if (GoogleAnalytics.instance != null) {
											GoogleAnalytics.LogEvent ("Pirated", "IAP", "TimeBundleLarge");
									}
							}
				
							controller.puManager.timeAmountLabel.gameObject.SetActive (true);
							controller.puManager.timeAmountLabel.text = "" + PlayerPrefs.GetInt ("TimePowerups");
							controller.puManager.timePlusLabel.SetActive (false);
							break;
					default:
							break;
					}
					// Saving after the switch persists the new counter and MadeAnyPurchase; an
					// unknown Id changes nothing but still saves and detaches. Removing all three
					// handlers here balances the subscription added by PurchasePressed.
					PlayerPrefs.Save ();
					Unibiller.onPurchaseCompleteEvent -= IAPPurchaseComplete;
					Unibiller.onPurchaseFailed -= IAPPurchaseFailed;
					Unibiller.onPurchaseCancelled -= IAPPurchaseCancelled;
			}
}
