using UnityEngine;
public class LifeMenuController : MonoBehaviour {
	public GameObject refillButton;
	public GameObject maxLivesPanel;
	public UISprite lifeSprite;
	public GameObject V4VCButton;
	public GameObject maxButton;
	public UILabel maxLabel;
	bool menuMoving;
	/// <summary>
	/// Only used on Menu-scene branches; the purchase handlers null-check it before reading
	/// currentMenuShowing, since FindObjectOfType returns null when no MenuController exists.
	/// </summary>
	MenuController controller;
	/// <summary>
	/// Game-scene counterpart of controller, used whenever the loaded level is not Menu, and by
	/// ClosePressed and Fade in every case.
	/// </summary>
	SummaryController scontroller;
	/// <summary>
	/// Set in Start from the device model string; it picks which AdColony zone Update polls.
	/// </summary>
	bool isAmazonDevice;
	/// <summary>
	/// Cached video availability that V4VCPressed checks before showing an ad; Update only rewrites
	/// it when the button's alpha has to change.
	/// </summary>
	bool adReady;
	
	public UISprite notiButton;
	public UILabel notiLabel;
	
	public GameObject noti;
	
	public GameObject backButton;
	
	MusicManager musicPlayer;
	
	public GameObject lifeBundlePanel;
	
	public UILabel refillPrice;
	
	public GameObject vipButton;
	public GameObject maxLifeStuff, maxLifeButton;
	void Start () {
		controller = (MenuController)FindObjectOfType(typeof(MenuController));
		scontroller = (SummaryController)FindObjectOfType(typeof(SummaryController));
		musicPlayer = (MusicManager)FindObjectOfType(typeof(MusicManager));
		// With unlimited lives already stored, the Game-scene panel closes at once. Destroy takes
		// effect at the end of the frame, so the rest of Start still runs.
		if(Application.loadedLevelName == "Game" && PlayerPrefs.GetInt("UnlimitedLives", 0) == 1){
			ClosePressed();
		}
		if(vipButton != null && PlayerPrefs.GetInt("VIP", 0) == 1){
			vipButton.SetActive(false);
		}
		if(Application.loadedLevelName == "Game"){
			// A name containing "2" marks the variant that Fade, ClosePressed and the purchase
			// handlers treat differently; it fades in after 0.7 s instead of 0.1 s.
			if(transform.name.Contains("2")){
				Invoke("Fade", 0.7f);
			}else{
				Invoke("Fade", 0.1f);
			}
		}
		// NotificationsOn defaults to 1, so a fresh install shows the on state. The tint and
		// localized label here must match the pair NotiPressed writes for the same state.
		if(PlayerPrefs.GetInt("NotificationsOn", 1) == 1){
			notiButton.color = new Color(0.286274517f, 0.7176471f, 0.286274523f, 1f);
			notiLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Game_ZoomOn");
		}else{
			notiButton.color = new Color(0.917647064f, 0.1254902f, 0.16862746f, 1f);
			notiLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Game_ZoomOff");
		}
		// Amazon devices use their own AdColony zone; V4VCPressed repeats the same Contains test
		// when choosing which zone to show.
		if(SystemInfo.deviceModel.Contains("Amazon")){
			isAmazonDevice = true;
		}else{
			isAmazonDevice = false;
		}
		if(isAmazonDevice){
			if(AdColony.IsV4VCAvailable("YOUR_ADCOLONY_AMAZON_ZONE_ID")){
				adReady = true;
			}else{
				adReady = false;
			}
		}else{
			if(AdColony.IsV4VCAvailable("YOUR_ADCOLONY_ZONE_ID")){
				adReady = true;
			}else{
				adReady = false;
			}
		}
	}
	/// <summary>
	/// Invoked from Start in the Game scene. For the "2" variant it first dims the summary board
	/// panel to alpha 0.1, then tweens this panel to full opacity over 0.2 s.
	/// </summary>
	void Fade(){
		if(transform.name.Contains("2")){
			scontroller.boardPanel.GetComponent<UIPanel>().alpha = 0.1f;
		}
		TweenAlpha.Begin(gameObject, 0.2f, 1f);
	}
	/// <summary>
	/// Runs on every activation, so the price and button layout follow the current IAP and ad state
	/// rather than only the state at Start.
	/// </summary>
	public void OnEnable(){
		if(NetworkManager.IAPReady){
			// Shows the store's localized price of purchasable item index 1, the same index
			// FullyRechargePressed buys; until IAP is ready "..." is shown.
			refillPrice.text = "" + Unibiller.AllPurchasableItems[1].localizedPriceString;
		}else{
			refillPrice.text = "...";
		}
		if(vipButton != null && PlayerPrefs.GetInt("VIP", 0) == 1){
			vipButton.SetActive(false);
		}
		// While the tutorial is unfinished, ads are removed or ads are off, the bottom buttons sit
		// at y 80; otherwise at y 150. BundlesPressed and SwitchButtons use the same three-way
		// test for their layouts.
		if(PlayerPrefs.GetInt("TutorialFinished", 0) == 0 || PlayerPrefs.GetInt("RemoveAds", 0) == 1 || !NetworkManager.ShowAds){
			if(Application.loadedLevelName == "Game"){
				backButton.transform.localPosition = new Vector3(110f, 80f, 0f);
			}
			noti.transform.localPosition = new Vector3(-130f, 80f, 0f);
		}else{
			if(Application.loadedLevelName == "Game"){
				backButton.transform.localPosition = new Vector3(110f, 150f, 0f);
			}
			noti.transform.localPosition = new Vector3(-130f, 150f, 0f);
		}
	}
	/// <summary>
	/// Flips the stored NotificationsOn value between 1 and 0 and repaints the button to match;
	/// unlike most buttons it is not gated by menuMoving.
	/// </summary>
	public void NotiPressed(){
		if(Application.loadedLevelName == "Menu"){
			controller.FadeRGB();
			// The click plays only when Sound is 0, which is also the value used when the key is
			// missing.
			if(PlayerPrefs.GetInt("Sound", 0) == 0){
				controller.buttonClick.pitch = 1.5f;
				controller.buttonClick.Play();
			}
		}else{
			scontroller.FadeRGB();
			if(PlayerPrefs.GetInt("Sound", 0) == 0){
				scontroller.buttonClick.pitch = 1.5f;
				scontroller.buttonClick.Play();
			}
		}
		if(PlayerPrefs.GetInt("NotificationsOn", 1) == 1){
			PlayerPrefs.SetInt("NotificationsOn", 0);
			notiButton.color = new Color(0.917647064f, 0.1254902f, 0.16862746f, 1f);
			notiLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Game_ZoomOff");
		}else{
			PlayerPrefs.SetInt("NotificationsOn", 1);
			notiButton.color = new Color(0.286274517f, 0.7176471f, 0.286274523f, 1f);
			notiLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Game_ZoomOn");
		}
	}
	/// <summary>
	/// Polls every frame, so life counts changed by purchases or rewarded videos show on the
	/// buttons without any event wiring.
	/// </summary>
	void Update(){
		// The alpha checks make each branch fire only on a transition. With lives below max and
		// label alpha 0.3, the first branch sets alpha 1 and shows the price; next frame alpha is
		// 1, so nothing runs until lives reach the maximum. A missing Lives key counts as full.
		if(refillButton.transform.GetChild(0).GetComponent<UILabel>().alpha < 1f
		   && PlayerPrefs.GetInt("Lives", Constants.MaxLives) < Constants.MaxLives){
			refillButton.transform.GetChild(0).GetComponent<UILabel>().alpha = 1f;
			refillPrice.transform.parent.gameObject.SetActive(true);
		}else if(refillButton.transform.GetChild(0).GetComponent<UILabel>().alpha > .3f
		         && PlayerPrefs.GetInt("Lives", Constants.MaxLives) >= Constants.MaxLives){
			refillButton.transform.GetChild(0).GetComponent<UILabel>().alpha = 0.3f;
			refillPrice.transform.parent.gameObject.SetActive(false);
		}
		// Escape acts as back and is ignored while the static MenuController.menuMoving is set. In
		// the Menu it only acts while the Life menu is current; in other scenes the panel closes.
		if(Input.GetKeyDown(KeyCode.Escape) && !MenuController.menuMoving){
			if(Application.loadedLevelName == "Menu"){
				if(controller.currentMenuShowing == "Life"){
					controller.BackPressed();
				}
			}else{
				ClosePressed();
			}
		}
		// Same transition pattern as the refill button, with 1 and 0.5 as the two alpha states,
		// and it keeps adReady in step with the zone's availability.
		if(isAmazonDevice){
			if(V4VCButton.GetComponent<UISprite>().alpha < 1f && AdColony.IsV4VCAvailable("YOUR_ADCOLONY_AMAZON_ZONE_ID")){
				V4VCButton.GetComponent<UISprite>().alpha = 1f;
				adReady = true;
			}else if(V4VCButton.GetComponent<UISprite>().alpha > .5f && !AdColony.IsV4VCAvailable("YOUR_ADCOLONY_AMAZON_ZONE_ID")){
				V4VCButton.GetComponent<UISprite>().alpha = 0.5f;
				adReady = false;
			}
		}else{
			if(V4VCButton.GetComponent<UISprite>().alpha < 1f && AdColony.IsV4VCAvailable("YOUR_ADCOLONY_ZONE_ID")){
				V4VCButton.GetComponent<UISprite>().alpha = 1f;
				adReady = true;
			}else if(V4VCButton.GetComponent<UISprite>().alpha > .5f && !AdColony.IsV4VCAvailable("YOUR_ADCOLONY_ZONE_ID")){
				V4VCButton.GetComponent<UISprite>().alpha = 0.5f;
				adReady = false;
			}
		}
	}
	/// <summary>
	/// Widens maxButton to 480 units, sets its collider to 480 by 100 to match, and forces its
	/// label onto one line at 0.45 scale; nothing happens when maxButton is null.
	/// </summary>
	void FixLifeButton(){
		if(maxButton != null){
			maxButton.transform.localPosition = new Vector3(0f, -230f, 0f);
			maxButton.GetComponent<UISprite>().width = 480;
			maxButton.GetComponent<BoxCollider>().size = new Vector3(480f, 100f, 0f);
			maxLabel.width = 1000;
			maxLabel.maxLineCount = 1;
			maxLabel.transform.localScale = new Vector3(0.45f, 0.45f, 0f);
		}
	}
	/// <summary>
	/// Starts the purchase of item index 47 when IAP is ready, logging that the offer was
	/// presented.
	/// </summary>
	public void UnlimitedPressed(){
		if(!menuMoving){
			menuMoving = true;
			if(Application.loadedLevelName == "Menu"){
				controller.FadeRGB();
				if(PlayerPrefs.GetInt("Sound", 0) == 0){
					controller.buttonClick.pitch = 1.5f;
					controller.buttonClick.Play();
				}
			}else{
				scontroller.FadeRGB();
				if(PlayerPrefs.GetInt("Sound", 0) == 0){
					scontroller.buttonClick.pitch = 1.5f;
					scontroller.buttonClick.Play();
				}
			}
			if(NetworkManager.IAPReady){
				if(Application.loadedLevelName == "Menu"){
					if(GoogleAnalytics.instance != null){
						GoogleAnalytics.LogEvent("Presented", "IAP", "UnlimitedLives");
					}
				}else{
					if(GoogleAnalytics.instance != null){
						GoogleAnalytics.LogEvent("Presented", "IAP", "UnlimitedLives");
					}
				}
				// Handlers are added per attempt, and each of the three outcome handlers removes
				// all three, so repeated presses do not stack subscriptions once an outcome
				// arrives.
				Unibiller.onPurchaseCompleteEvent += IAPPurchaseComplete;
				Unibiller.onPurchaseFailed += IAPPurchaseFailed;
				Unibiller.onPurchaseCancelled += IAPPurchaseCancelled;
				Unibiller.initiatePurchase(Unibiller.AllPurchasableItems[47]);
				// Releases menuMoving after 0.5 s so the buttons respond again.
				Invoke("FixMenu", 0.5f);
			}
		}
	}
	/// <summary>
	/// Uses controller with no scene check. It slides the vertical backer down to y -1500 and
	/// brings the horizontal backer in from x -2500 while this panel fades out over 0.15 s.
	/// </summary>
	public void BundlesPressed(){
		if(!menuMoving){
			menuMoving = true;
			controller.currentMenuShowing = "LifeBundles";
			controller.FadeRGB();
			if(PlayerPrefs.GetInt("Sound", 0) == 0){
				controller.buttonClick.pitch = 1.5f;
				controller.buttonClick.Play();
			}
			if(lifeBundlePanel != null){
				lifeBundlePanel.SetActive(true);
			}
			if(GoogleAnalytics.instance != null){
				GoogleAnalytics.LogScreen("LifeBundles");
			}
			TweenAlpha.Begin (gameObject, 0.15f, 0f);
			// Stopping running tweens first keeps a half-finished tween from fighting the new
			// MoveTo.
			iTween.Stop(controller.menuBacker);
			iTween.MoveTo(controller.menuBacker, iTween.Hash("islocal", true, "position", new Vector3(0f, -1500f, 0f), "time", 0.2f, "easetype", iTween.EaseType.linear));
			// HideBacker runs 0.5 s later, after the 0.2 s slide has finished, and parks the
			// backer for its next use.
			Invoke("HideBacker", 0.5f);
			controller.menuBackerHoriz.SetActive(true);
			if(PlayerPrefs.GetInt("TutorialFinished", 0) == 0 || PlayerPrefs.GetInt("RemoveAds", 0) == 1 || !NetworkManager.ShowAds){
				// The start position is set before the tween, so the slide always begins
				// off-screen at x -2500 at the height the ad test picks.
				controller.menuBackerHoriz.transform.localPosition = new Vector3(-2500f, 40f, 0f);
				iTween.MoveTo(controller.menuBackerHoriz, iTween.Hash("islocal", true, "position", new Vector3(0f, 40f, 0f), "time", 0.3f, "easetype", iTween.EaseType.linear));
				
			}else{					
				controller.menuBackerHoriz.transform.localPosition = new Vector3(-2500f, 90f, 0f);
				iTween.MoveTo(controller.menuBackerHoriz, iTween.Hash("islocal", true, "position", new Vector3(0f, 90f, 0f), "time", 0.3f, "easetype", iTween.EaseType.linear));
			}
			Invoke("FixMenu", 0.5f);
		}
	}
	/// <summary>
	/// Parks the vertical backer at y 1500 with identity rotation and unit scale, then deactivates
	/// it.
	/// </summary>
	void HideBacker(){
		controller.menuBacker.transform.localPosition = new Vector3(0f, 1500f, 0f);
		controller.menuBacker.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
		controller.menuBacker.transform.localScale = Vector3.one;
		controller.menuBacker.SetActive(false);
	}
	/// <summary>
	/// Parks the horizontal backer at x -2500 with a 90-degree z rotation and unit scale, then
	/// deactivates it.
	/// </summary>
	void HideBackerHoriz(){
		controller.menuBackerHoriz.transform.localPosition = new Vector3(-2500f, 0f, 0f);
		controller.menuBackerHoriz.transform.localRotation = Quaternion.Euler(0f, 0f, 90f);
		controller.menuBackerHoriz.transform.localScale = Vector3.one;
		controller.menuBackerHoriz.SetActive(false);
	}
	/// <summary>
	/// Hands control back to the summary controller, using LifeReturnDNF for panels whose name
	/// contains "2", then destroys the panel. Both branches dereference scontroller.
	/// </summary>
	public void ClosePressed(){
		if(transform.name.Contains("2")){
			scontroller.LifeReturnDNF();
		}else{
			scontroller.LifeReturn();
		}
		Destroy(gameObject);
	}
	/// <summary>
	/// Acts only when stored lives are below Constants.MaxLives, so at full lives the press does
	/// nothing, matching the dimmed button that Update shows.
	/// </summary>
	public void FullyRechargePressed(){
		if(!menuMoving && PlayerPrefs.GetInt("Lives", Constants.MaxLives) < Constants.MaxLives){
			menuMoving = true;
			if(Application.loadedLevelName == "Menu"){
				controller.FadeRGB();
				if(PlayerPrefs.GetInt("Sound", 0) == 0){
					controller.buttonClick.pitch = 1.5f;
					controller.buttonClick.Play();
				}
			}else{
				scontroller.FadeRGB();
				if(PlayerPrefs.GetInt("Sound", 0) == 0){
					scontroller.buttonClick.pitch = 1.5f;
					scontroller.buttonClick.Play();
				}
			}
			if(NetworkManager.IAPReady){
				if(Application.loadedLevelName == "Menu"){
					if(GoogleAnalytics.instance != null){
						GoogleAnalytics.LogEvent("Presented", "IAP", "RefillLives");
					}
				}else{
					if(GoogleAnalytics.instance != null){
						GoogleAnalytics.LogEvent("Presented", "IAP", "RefillLives");
					}
				}
				Unibiller.onPurchaseCompleteEvent += IAPPurchaseComplete;
				Unibiller.onPurchaseFailed += IAPPurchaseFailed;
				Unibiller.onPurchaseCancelled += IAPPurchaseCancelled;
				// Buys item index 1, the same item whose price OnEnable shows.
				Unibiller.initiatePurchase(Unibiller.AllPurchasableItems[1]);
				Invoke("FixMenu", 0.5f);
			}
			// This Kochava event fires on every accepted press, whether or not IAP is ready.
			Kochava.FireEvent("FullLivesRecharge", "Pressed");
		}
	}
	/// <summary>
	/// Only unsubscribes; no life count, flag or UI is changed on failure.
	/// </summary>
	void IAPPurchaseFailed(PurchasableItem item){
		Unibiller.onPurchaseCompleteEvent -= IAPPurchaseComplete;
		Unibiller.onPurchaseFailed -= IAPPurchaseFailed;
		Unibiller.onPurchaseCancelled -= IAPPurchaseCancelled;
	}
	/// <summary>
	/// Logs which product was cancelled and in which scene, matching both the plain and
	/// gp_-prefixed IDs. Any other ID is not logged but still unsubscribes.
	/// </summary>
	void IAPPurchaseCancelled(PurchasableItem item){
		switch(item.Id){
		case "gp_refilllives":
		case "refilllives":
			if(Application.loadedLevelName == "Game"){
				if(GoogleAnalytics.instance != null){
					GoogleAnalytics.LogEvent("Cancelled", "IAP", "RefillLivesGame");
				}
			}else{
				if(GoogleAnalytics.instance != null){
					GoogleAnalytics.LogEvent("Cancelled", "IAP", "RefillLivesMenu");
				}
			}
			break;
		case "gp_unlimitedlives":
		case "unlimitedlives":
			if(Application.loadedLevelName == "Game"){
				if(GoogleAnalytics.instance != null){
					GoogleAnalytics.LogEvent("Cancelled", "IAP", "UnlimitedLivesGame");
				}
			}else{
				if(GoogleAnalytics.instance != null){
					GoogleAnalytics.LogEvent("Cancelled", "IAP", "UnlimitedLivesMenu");
				}
			}
			break;
		}
		Unibiller.onPurchaseCompleteEvent -= IAPPurchaseComplete;
		Unibiller.onPurchaseFailed -= IAPPurchaseFailed;
		Unibiller.onPurchaseCancelled -= IAPPurchaseCancelled;
	}
	/// <summary>
	/// String-result form of the refill completion. "approved" grants full lives and logs the
	/// purchase; any other value logs a PirateAttempt event. Either way the scene's working panel
	/// is hidden, and the "2" variant closes.
	/// </summary>
	void RefillCallback(string confirm){
		if(confirm == "approved"){
			if(PlayerPrefs.GetInt("Sound", 0) == 0){
				// The menu transition sound plays while the Life menu is showing; otherwise the
				// win sound comes from scontroller.
				if(controller != null && controller.currentMenuShowing == "Life"){
					controller.menuTrans.Play();
				}else{
					scontroller.winSound.Play();
				}
			}
			// A refill sets lives to the maximum rather than adding to the current count.
			PlayerPrefs.SetInt("Lives", Constants.MaxLives);
			PlayerPrefs.SetInt("MadeAnyPurchase", 1);
			// Save writes the prefs to disk at once, so the grant is kept even if the app quits
			// right after.
			PlayerPrefs.Save();
			if(Application.loadedLevelName == "Game"){
				if(GoogleAnalytics.instance != null){
					GoogleAnalytics.LogEvent("Purchased", "IAP", "RefillLivesGame");
					// Transaction amount and currency are fixed values here, not the store's
					// localized price.
					GoogleAnalytics.LogTransaction("RefillLives", 0.99f, "$", "Level"+LevelLoader.LevelName,
					                               "refilllives", 1);
				}
				FlurryAgent.Instance.logEvent("IAP | RefillLives | Purchased");
			}else{
				if(GoogleAnalytics.instance != null){
					GoogleAnalytics.LogEvent("Purchased", "IAP", "RefillLivesMenu");
					GoogleAnalytics.LogTransaction("RefillLives", 0.99f, "$", "Menu",
					                               "refilllives", 1);
				}
				FlurryAgent.Instance.logEvent("IAP | RefillLives | Purchased");
			}
			if(controller != null){
				// Both branches create the same notification, so the controller check does not
				// change the output.
				NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Life_Refill")+" "+LocalizationController.Instance().LocalizedString("LOC_KEY_Life_Title"), "life", false);
			}else{
				NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Life_Refill")+" "+LocalizationController.Instance().LocalizedString("LOC_KEY_Life_Title"), "life", false);
			}
		}else{
			if(Application.loadedLevelName == "Game"){
				if(GoogleAnalytics.instance != null){
					GoogleAnalytics.LogEvent("PirateAttempt", "IAP", "RefillLivesGame");
				}
			}else{
				if(GoogleAnalytics.instance != null){
					GoogleAnalytics.LogEvent("PirateAttempt", "IAP", "RefillLivesMenu");
				}
			}
		}
		if(Application.loadedLevelName == "Menu"){
			controller.workingPanel.SetActive(false);
		}else{
			scontroller.workingPanel.SetActive(false);
		}
		if(transform.name.Contains("2")){
			ClosePressed();
		}
	}
	/// <summary>
	/// Grants the purchased product before checking the receipt: lives or the unlimited flag are
	/// saved first, and OBJCPlugin.IsIAPLegit only decides whether Purchased or Pirated analytics
	/// are logged.
	/// </summary>
	void IAPPurchaseComplete(PurchaseEvent purchase){
		switch(purchase.PurchasedItem.Id){
		case "gp_refilllives":
		case "refilllives":
			if(PlayerPrefs.GetInt("Sound", 0) == 0){
				if(controller != null && controller.currentMenuShowing == "Life"){
					controller.menuTrans.Play();
				}else{
					scontroller.winSound.Play();
				}
			}
			PlayerPrefs.SetInt("MadeAnyPurchase", 1);
			PlayerPrefs.SetInt("Lives", Constants.MaxLives);
			PlayerPrefs.Save();
			if(Application.loadedLevelName == "Game"){
				if(OBJCPlugin.IsIAPLegit(purchase.Receipt)){
					if(GoogleAnalytics.instance != null){
						GoogleAnalytics.LogEvent("Purchased", "IAP", "RefillLivesGame");
						GoogleAnalytics.LogTransaction("RefillLives", 0.99f, "$", "Level"+LevelLoader.LevelName,
						                               "refilllives", 1);
					}
					FlurryAgent.Instance.logEvent("IAP | RefillLives | Purchased");
				}else{
					if(GoogleAnalytics.instance != null){
						GoogleAnalytics.LogEvent("Pirated", "IAP", "RefillLivesGame");
					}
				}
			}else{
				if(OBJCPlugin.IsIAPLegit(purchase.Receipt)){
					if(GoogleAnalytics.instance != null){
						GoogleAnalytics.LogEvent("Purchased", "IAP", "RefillLivesMenu");
						GoogleAnalytics.LogTransaction("RefillLives", 0.99f, "$", "Menu",
						                               "refilllives", 1);
					}
					FlurryAgent.Instance.logEvent("IAP | RefillLives | Purchased");
				}else{
					if(GoogleAnalytics.instance != null){
						GoogleAnalytics.LogEvent("Pirated", "IAP", "RefillLivesMenu");
					}
				}
			}
			// Both branches create the same notification, whether or not controller exists.
			if(controller != null){
				NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Life_Refill")+" "+LocalizationController.Instance().LocalizedString("LOC_KEY_Life_Title"), "life", false);
			}else{
				NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Life_Refill")+" "+LocalizationController.Instance().LocalizedString("LOC_KEY_Life_Title"), "life", false);
			}
			// After a refill only the "2" variant closes; other panels stay open.
			if(transform.name.Contains("2")){
				ClosePressed();
			}
			break;
		case "gp_unlimitedlives":
		case "unlimitedlives":
			if(PlayerPrefs.GetInt("Sound", 0) == 0){
				if(controller != null && controller.currentMenuShowing == "Life"){
					controller.menuTrans.Play();
				}else{
					scontroller.winSound.Play();
				}
			}
			PlayerPrefs.SetInt("MadeAnyPurchase", 1);
			// UseLiveSystem is switched off for this session, and UnlimitedLives is stored so that
			// Start closes the Game-scene panel on later loads.
			NetworkManager.UseLiveSystem = false;
			PlayerPrefs.SetInt("UnlimitedLives", 1);
			PlayerPrefs.Save();
			if(Application.loadedLevelName == "Game"){
				if(OBJCPlugin.IsIAPLegit(purchase.Receipt)){
					if(GoogleAnalytics.instance != null){
						GoogleAnalytics.LogEvent("Purchased", "IAP", "UnlimitedLivesGame");
						GoogleAnalytics.LogTransaction("UnlimitedLivesGame", 3.99f, "$", "Level"+LevelLoader.LevelName,
						                               "unlimitedlives", 1);
					}
					FlurryAgent.Instance.logEvent("IAP | UnlimitedLives | Purchased");
				}else{
					if(GoogleAnalytics.instance != null){
						GoogleAnalytics.LogEvent("Pirated", "IAP", "UnlimitedLivesGame");
					}
				}
			}else{
				if(OBJCPlugin.IsIAPLegit(purchase.Receipt)){
					if(GoogleAnalytics.instance != null){
						GoogleAnalytics.LogEvent("Purchased", "IAP", "UnlimitedLivesMenu");
						GoogleAnalytics.LogTransaction("UnlimitedLivesMenu", 3.99f, "$", "Menu",
						                               "unlimitedlives", 1);
					}
					FlurryAgent.Instance.logEvent("IAP | UnlimitedLives | Purchased");
				}else{
					if(GoogleAnalytics.instance != null){
						GoogleAnalytics.LogEvent("Pirated", "IAP", "UnlimitedLivesMenu");
					}
				}
			}
			NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_VIP_Unlim"), "life", false);
			// After unlimited lives the panel always leaves: the "2" variant and Game scene close
			// through scontroller, and the Menu goes back through controller.
			if(transform.name.Contains("2")){
				ClosePressed();
			}else if(Application.loadedLevelName == "Menu"){
				controller.BackPressed();
			}else{
				ClosePressed();
			}
			break;
		}
		// Unsubscribing happens after the switch, so an unlisted product ID still removes all
		// three handlers.
		Unibiller.onPurchaseCompleteEvent -= IAPPurchaseComplete;
		Unibiller.onPurchaseFailed -= IAPPurchaseFailed;
		Unibiller.onPurchaseCancelled -= IAPPurchaseCancelled;
	}
	/// <summary>
	/// String-result counterpart of the unlimited branch of IAPPurchaseComplete. A result other
	/// than "approved" logs a Pirated event and grants nothing, yet the working panel is hidden and
	/// the panel still closes or backs out.
	/// </summary>
	void UnlimitedCallback(string confirm){
		if(confirm == "approved"){
			if(PlayerPrefs.GetInt("Sound", 0) == 0){
				if(controller != null && controller.currentMenuShowing == "Life"){
					controller.menuTrans.Play();
				}else{
					scontroller.winSound.Play();
				}
			}
			PlayerPrefs.SetInt("MadeAnyPurchase", 1);
			NetworkManager.UseLiveSystem = false;
			PlayerPrefs.SetInt("UnlimitedLives", 1);
			PlayerPrefs.Save();
			if(Application.loadedLevelName == "Game"){
				if(GoogleAnalytics.instance != null){
					GoogleAnalytics.LogEvent("Purchased", "IAP", "UnlimitedLivesGame");
					GoogleAnalytics.LogTransaction("UnlimitedLivesGame", 3.99f, "$", "Level"+LevelLoader.LevelName,
					                               "unlimitedlives", 1);
				}
				FlurryAgent.Instance.logEvent("IAP | UnlimitedLives | Purchased");
			}else{
				if(GoogleAnalytics.instance != null){
					GoogleAnalytics.LogEvent("Purchased", "IAP", "UnlimitedLivesMenu");
					GoogleAnalytics.LogTransaction("UnlimitedLivesMenu", 3.99f, "$", "Menu",
					                               "unlimitedlives", 1);
				}
				FlurryAgent.Instance.logEvent("IAP | UnlimitedLives | Purchased");
			}
			NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_VIP_Unlim"), "life", false);
		}else{
			if(Application.loadedLevelName == "Game"){
				if(GoogleAnalytics.instance != null){
					GoogleAnalytics.LogEvent("Pirated", "IAP", "UnlimitedLivesGame");
				}
			}else{
				if(GoogleAnalytics.instance != null){
					GoogleAnalytics.LogEvent("Pirated", "IAP", "UnlimitedLivesMenu");
				}
			}
		}
		if(Application.loadedLevelName == "Menu"){
			controller.workingPanel.SetActive(false);
		}else{
			scontroller.workingPanel.SetActive(false);
		}
		if(transform.name.Contains("2")){
			ClosePressed();
		}else if(Application.loadedLevelName == "Menu"){
			controller.BackPressed();
		}else{
			ClosePressed();
		}
	}
	/// <summary>
	/// Sets VIPMenuController.cameFromLife before building the VIP panel. In the Menu this panel is
	/// hidden instantly and its guard released; in the Game scene it is destroyed, but Destroy
	/// waits for the end of the frame, so the prefab below is still created.
	/// </summary>
	public void VIPButtonPressed(){
		if(!menuMoving){
			menuMoving = true;
			VIPMenuController.cameFromLife = true;
			if(Application.loadedLevelName == "Menu"){
				TweenAlpha.Begin(gameObject, 0f, 0f);
				menuMoving = false;
				controller.FadeRGB();
				controller.currentMenuShowing = "VIP";
				iTween.Stop(controller.menuBacker);
				iTween.MoveTo(controller.menuBacker, iTween.Hash("islocal", true, "position", new Vector3(0f, -1500f, 0f), "time", 0.2f, "easetype", iTween.EaseType.linear));				
				if(PlayerPrefs.GetInt("Sound", 0) == 0){
					controller.buttonClick.pitch = 1.5f;
					controller.buttonClick.Play();
				}
			}else{
				scontroller.FadeRGB();
				iTween.Stop(scontroller.menuBacker);
				iTween.MoveTo(scontroller.menuBacker, iTween.Hash("islocal", true, "position", new Vector3(0f, -1500f, 0f), "time", 0.2f, "easetype", iTween.EaseType.linear));
				if(PlayerPrefs.GetInt("Sound", 0) == 0){
					scontroller.buttonClick.pitch = 1.5f;
					scontroller.buttonClick.Play();
				}
				Destroy(gameObject);
			}
			// The VIP panel is loaded from Resources/Prefabs/VIPPanel and parented to the UI
			// camera; scale and position are set after parenting so they apply in that camera's
			// local space, at z 600.
			GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/VIPPanel"));
			go.transform.parent = UICamera.currentCamera.transform;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = new Vector3(0f, 0f, 600f);
		}
	}
	/// <summary>
	/// In the Menu it also sets the static MenuController.menuMoving, hides the notification, video
	/// and VIP buttons, and slides this panel to y -1300 while the max-lives panel slides to the
	/// origin, both with easeOutExpo over 0.8 s. In other scenes it only swaps maxLifeStuff in for
	/// maxLifeButton.
	/// </summary>
	public void IncreaseMaxLivesPressed(){
		if(!menuMoving){
			menuMoving = true;
			if(Application.loadedLevelName == "Menu"){
				controller.FadeRGB();
				MenuController.menuMoving = true;
				if(PlayerPrefs.GetInt("Sound", 0) == 0){
					controller.buttonClick.pitch = 1.5f;
					controller.buttonClick.Play();
				}
			}else{
				scontroller.FadeRGB();
				if(PlayerPrefs.GetInt("Sound", 0) == 0){
					scontroller.buttonClick.pitch = 1.5f;
					scontroller.buttonClick.Play();
				}
			}
			if(GoogleAnalytics.instance != null){
				GoogleAnalytics.LogScreen("MaxLives");
			}
			Kochava.FireEvent("IncreaseMaxLives", "Pressed");
			if(Application.loadedLevelName == "Menu"){
				noti.SetActive(false);
				V4VCButton.SetActive(false);
				vipButton.SetActive(false);
				controller.currentMenuShowing = "MaxLives";
				iTween.Stop(gameObject);
				iTween.Stop(maxLivesPanel);
				iTween.MoveTo(gameObject, iTween.Hash("islocal", true, "position", new Vector3(0f, -1300f, 0f), "easetype", iTween.EaseType.easeOutExpo, "time", 0.8f));
				maxLivesPanel.SetActive(true);
				iTween.MoveTo(maxLivesPanel, iTween.Hash("islocal", true, "position", new Vector3(0f, 0f, 0f), "easetype", iTween.EaseType.easeOutExpo, "time", 0.8f));
				Invoke("FixMenu", 0.8f);
				Invoke("SwitchButtons", 0.8f);
			}else{
				if(maxLifeStuff != null && maxLifeButton != null){
					maxLifeStuff.SetActive(true);
					maxLifeButton.SetActive(false);
				}
			}
		}
	}
	public void Max10Pressed(){
		maxLivesPanel.SetActive(true);
		maxLivesPanel.GetComponent<MaxLifePanelController>().selected10 = true;
		maxLivesPanel.GetComponent<MaxLifePanelController>().PurchasePressed();
		menuMoving = false;
	}
	public void Max60Pressed(){
		maxLivesPanel.SetActive(true);
		maxLivesPanel.GetComponent<MaxLifePanelController>().selected10 = false;
		maxLivesPanel.GetComponent<MaxLifePanelController>().PurchasePressed();
		menuMoving = false;
	}
	/// <summary>
	/// Shows a rewarded AdColony video when adReady is set, stopping the music first; OnV4VCResult
	/// restarts the music and grants the reward. With no ad ready the guard is released at once and
	/// nothing else runs.
	/// </summary>
	public void V4VCPressed(){
		if(!menuMoving){
			menuMoving = true;
			if(adReady){
				if(Application.loadedLevelName == "Menu"){
					controller.FadeRGB();
					if(PlayerPrefs.GetInt("Sound", 0) == 0){
						controller.buttonClick.pitch = 1.5f;
						controller.buttonClick.Play();
					}
				}else{
					scontroller.FadeRGB();
					if(PlayerPrefs.GetInt("Sound", 0) == 0){
						scontroller.buttonClick.pitch = 1.5f;
						scontroller.buttonClick.Play();
					}
				}
				if(musicPlayer != null){
					musicPlayer.StopMusic();
				}
			}else{
				menuMoving = false;
				return;
			}
			// The result delegate is assigned, not added, so only this panel's handler receives
			// the next video result.
			AdColony.OnV4VCResult = new AdColony.V4VCResultDelegate(OnV4VCResult);
			if(SystemInfo.deviceModel.Contains("Amazon")){
				AdColony.ShowV4VC(false, "YOUR_ADCOLONY_AMAZON_ZONE_ID");
			}else{
				AdColony.ShowV4VC(false, "YOUR_ADCOLONY_ZONE_ID");
			}
			// The guard is released after 0.5 s, whether or not the video has ended.
			Invoke("FixMenu", 0.5f);
		}
	}
	/// <summary>
	/// Restarts music only when OBJCPlugin reports none playing: the menu track in the Menu,
	/// otherwise the track for the level's chapter. Chapters outside 1 to 6 fall back to the
	/// chapter 1 track.
	/// </summary>
	void OnV4VCResult(bool success, string name, int amount){
		if(Application.loadedLevelName == "Menu"){
			if(musicPlayer != null && !OBJCPlugin.IsMusicPlaying()){
				musicPlayer.FadeInMusic("menu", false);
			}
		}else{
			if(musicPlayer != null && !OBJCPlugin.IsMusicPlaying()){
				switch(GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName)){
				case 1:
					musicPlayer.FadeInMusic("ch1", false);
					break;
				case 2:
					musicPlayer.FadeInMusic("ch2", false);
					break;
				case 3:
					musicPlayer.FadeInMusic("ch3", false);
					break;
				case 4:
					musicPlayer.FadeInMusic("ch4", false);
					break;
				case 5:
					musicPlayer.FadeInMusic("ch5", false);
					break;
				case 6:
					musicPlayer.FadeInMusic("ch6", false);
					break;
				default:
					musicPlayer.FadeInMusic("ch1", false);
					break;
				}
			}
		}
		if(success){
			// Adds one life to the stored count without comparing it to Constants.MaxLives; a
			// missing Lives key reads as 0, giving 1. The name and amount arguments are not read.
			int lives = PlayerPrefs.GetInt("Lives");
			PlayerPrefs.SetInt("Lives", lives+1);
			if(Application.loadedLevelName == "Menu"){
				if(GoogleAnalytics.instance != null){
					GoogleAnalytics.LogEvent("V4VCWatched", "Lives", "Menu");
				}
			}else{
				if(GoogleAnalytics.instance != null){
					GoogleAnalytics.LogEvent("V4VCWatched", "Lives", "Level"+LevelLoader.LevelName);
				}
			}
			FlurryAgent.Instance.logEvent("Lives | V4VCWatched");
			NotificationManager.Create("+1 "+LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Earned"), "life", false);
			Kochava.FireEvent("AdForFreeLife", "Given");
		}
	}
	/// <summary>
	/// Runs 0.8 s after IncreaseMaxLivesPressed. It hides the first chapter-select bottom button in
	/// the Menu, places the close and purchase buttons at y 80 or y 150 by the same ad test as
	/// OnEnable, then shows them with the current-max label.
	/// </summary>
	void SwitchButtons(){
		if(Application.loadedLevelName == "Menu"){
			controller.chapterSelectBottomButtons[0].SetActive(false);
		}
		if(PlayerPrefs.GetInt("TutorialFinished", 0) == 0 ||
		   PlayerPrefs.GetInt("RemoveAds", 0) == 1 ||
		   !NetworkManager.ShowAds){
			maxLivesPanel.GetComponent<MaxLifePanelController>().closeButton.transform.localPosition = new Vector3(110f, 80f, 0f);
			maxLivesPanel.GetComponent<MaxLifePanelController>().purchaseButton.transform.localPosition = new Vector3(-130f, 80f, 0f);
		}else{
			maxLivesPanel.GetComponent<MaxLifePanelController>().closeButton.transform.localPosition = new Vector3(110f, 150f, 0f);
			maxLivesPanel.GetComponent<MaxLifePanelController>().purchaseButton.transform.localPosition = new Vector3(-130f, 150f, 0f);
		}
		maxLivesPanel.GetComponent<MaxLifePanelController>().currentMaxLabel.transform.parent.gameObject.SetActive(true);
		maxLivesPanel.GetComponent<MaxLifePanelController>().purchaseButton.SetActive(true);
		maxLivesPanel.GetComponent<MaxLifePanelController>().closeButton.SetActive(true);
	}
	/// <summary>
	/// Clears both this panel's guard and the static MenuController one; it is scheduled through
	/// Invoke after each transition or purchase start.
	/// </summary>
	void FixMenu(){
		menuMoving = false;
		MenuController.menuMoving = false;
	}
}
