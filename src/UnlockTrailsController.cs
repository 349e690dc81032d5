/*
 * Runs the panel for buying the unlock of all trails. Start finds the TrailPanelController and
 * sets the purchase and price labels based on connectivity and IAP readiness, starting IAP setup
 * when it is not ready. Update fills in the real price once IAP becomes ready and closes the panel
 * on Escape. PurchasePressed subscribes three Unibiller handlers and buys the item at index 5.
 * Whichever handler fires removes all three, so each press is paired with one outcome. A completed
 * purchase of the trails product logs analytics according to the receipt check, sets the unlock
 * flags and closes the panel.
 */
using UnityEngine;

public class UnlockTrailsController : MonoBehaviour {
	
	public UILabel purchaseLabel;
	public UILabel priceLabel;
	public UILabel descLabel;
	
	public GameObject purchaseButton;
	
	private TrailPanelController controller;
	/// <summary>
	/// Becomes true once the real price is shown, so Update fills the labels only once.
	/// </summary>
	private bool updateText = false;
	
	// Use this for initialization
	void Start () {
		controller = (TrailPanelController)FindObjectOfType(typeof(TrailPanelController));
		
		if(Application.internetReachability != NetworkReachability.NotReachable)
		{
			if(NetworkManager.IAPReady) {
				updateText = true;
				purchaseLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Purchase");
				// Index 5 of AllPurchasableItems is the item priced here, in Update and in
				// PurchasePressed; reordering the catalog changes all three.
				priceLabel.text = "" + Unibiller.AllPurchasableItems[5].localizedPriceString;	
			} else {
				updateText = false;
				if(NetworkManager.IAPReady == false && NetworkManager.Instance != null)
					NetworkManager.Instance.InitIAP();		
				purchaseLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Loading");
				priceLabel.text = "...";
			}
		}
		else {
			purchaseLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Unavailable");	
			priceLabel.text = "???";
		}
	}
	
	public void OnEnable()
	{
		// The button sits lower, at y 80, when the tutorial is unfinished, ads are removed or ads
		// are off; otherwise it sits at y 150.
		if(PlayerPrefs.GetInt("TutorialFinished", 0) == 0 || PlayerPrefs.GetInt("RemoveAds", 0) == 1 || !NetworkManager.ShowAds)
		{
			purchaseButton.transform.localPosition = new Vector3(-130, 80, 0);
		}
		else
		{
			purchaseButton.transform.localPosition = new Vector3(-130, 150, 0);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
		if(Input.GetKeyDown(KeyCode.Escape)) {
			controller.UnlockClosed();
		}
		
		if(NetworkManager.IAPReady && updateText == false) {
			updateText = true;
			purchaseLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Purchase");
			priceLabel.text = "" + Unibiller.AllPurchasableItems[5].localizedPriceString;	
		}
	}
	
	void IAPPurchaseFailed(PurchasableItem item)
	{
		// On failure the handlers are only unsubscribed; the panel stays open.
		Unibiller.onPurchaseCompleteEvent -= IAPPurchaseComplete;
		Unibiller.onPurchaseFailed -= IAPPurchaseFailed;
		Unibiller.onPurchaseCancelled -= IAPPurchaseCancelled;
	}
	
	void IAPPurchaseCancelled(PurchasableItem item)
	{
		switch(item.Id)
		{
		// Both product ids are handled the same way.
		case "gp_unlocktrails":
		case "unlocktrails":
			if (GoogleAnalytics.instance != null)
				GoogleAnalytics.LogEvent("Cancelled","IAP","UnlockAllTrails");
			break;
		default:
			break;
		}
		Unibiller.onPurchaseCompleteEvent -= IAPPurchaseComplete;
		Unibiller.onPurchaseFailed -= IAPPurchaseFailed;
		Unibiller.onPurchaseCancelled -=IAPPurchaseCancelled;
	}
	
	void IAPPurchaseComplete(PurchaseEvent purchase)
	{		
		switch(purchase.PurchasedItem.Id)
		{
		case "gp_unlocktrails":
		case "unlocktrails":
			if(PlayerPrefs.GetInt("Sound", 0) == 0)
				controller.controller.menuTrans.Play();
			
			// The receipt check only chooses which analytics events are sent; the unlock flags
			// below are set either way.
			if(OBJCPlugin.IsIAPLegit(purchase.Receipt)) {
				if (GoogleAnalytics.instance != null) {
					GoogleAnalytics.LogEvent("Purchased","IAP","UnlockAllTrails");
					GoogleAnalytics.LogTransaction("UnlockAllTrails", 14.99f, "$", "Trails", "unlocktrails", 1);
				}
				FlurryAgent.Instance.logEvent("IAP | UnlockAllTrails | Purchased");
			}
			else {
				if (GoogleAnalytics.instance != null)
					GoogleAnalytics.LogEvent("Pirated","IAP","UnlockAllTrails");
			}
			controller.controller.HideUBack();
			
			PlayerPrefs.SetInt("MadeAnyPurchase", 1);
			PlayerPrefs.SetInt("AllTrailsUnlocked", 1);
			
			controller.UnlockClosed();
			break;
		default:
			break;
		}
		Unibiller.onPurchaseCompleteEvent -= IAPPurchaseComplete;
		Unibiller.onPurchaseFailed -= IAPPurchaseFailed;
		Unibiller.onPurchaseCancelled -=IAPPurchaseCancelled;
	}
	
	void CompleteCallback(string confirm)
	{
		// Only the exact string "approved" unlocks; any other value is logged, and the panel is
		// still closed below.
		if(confirm == "approved")
		{			
			if(PlayerPrefs.GetInt("Sound", 0) == 0)
				controller.controller.menuTrans.Play();
			
			if(GoogleAnalytics.instance != null) {
				GoogleAnalytics.LogEvent("Purchased","IAP","UnlockAllTrails");
				GoogleAnalytics.LogTransaction("UnlockAllTrails", 14.99f, "$", "Trails", "unlocktrails", 1);
			}
			FlurryAgent.Instance.logEvent("IAP | UnlockAllTrails | Purchased");
			
			PlayerPrefs.SetInt("MadeAnyPurchase", 1);
			PlayerPrefs.SetInt("AllTrailsUnlocked", 1);
		}
		else {
			if(GoogleAnalytics.instance != null)
				GoogleAnalytics.LogEvent("PirateAttempt","IAP","UnlockAllTrails");
		}
		
		controller.controller.workingPanel.SetActive(false);
		controller.controller.HideUBack();
		
		controller.UnlockClosed();
	}
	
	public void PurchasePressed()
	{
		// If IAP is not ready, the press does nothing.
		if(NetworkManager.IAPReady) {
			if (GoogleAnalytics.instance != null)
				GoogleAnalytics.LogEvent("Presented","IAP","UnlockAllTrails");
			
			// Handlers are added on each press and removed in whichever handler fires.
			Unibiller.onPurchaseCompleteEvent += IAPPurchaseComplete;
			Unibiller.onPurchaseFailed += IAPPurchaseFailed;
			Unibiller.onPurchaseCancelled += IAPPurchaseCancelled;
			
			Unibiller.initiatePurchase(Unibiller.AllPurchasableItems[5]);
		}
	}
}
