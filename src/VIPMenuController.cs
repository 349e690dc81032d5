/*
 * Runs the VIP package popup, which in the "Game" scene works with a SummaryController and
 * elsewhere with a MenuController. Start fills reward and price labels, places the buttons, fades
 * the popup in and keeps closing blocked through menuMoving until MenuFix runs; Update swaps the
 * loading text for the store price once the store is ready. ConfirmPressed subscribes to the
 * Unibiller purchase events and starts the purchase, the handlers store the rewards in
 * PlayerPrefs, refresh the scene's panels and log analytics, and ClosePressed fades the popup out
 * and destroys it.
 */
using UnityEngine;
using System;
using Facebook;

public class VIPMenuController : MonoBehaviour 
{
	public UILabel purchaseLabel;
	public UILabel priceLabel;

	private MenuController controller;
	private SummaryController scontroller;
	/// <summary>
	/// True once the purchase label shows the store price, so Update writes it only once.
	/// </summary>
	private bool updateText;
	
	public static bool cameFromLife = false;
	
	public GameObject freeLives;
	public GameObject purchaseButton;
	public GameObject backButton;
	
	public UILabel shieldLabel;
	public UILabel timeLabel;
	
	public GameObject adObject;
	
	/// <summary>
	/// While true, ClosePressed does nothing; MenuFix clears it after the fade-in, and the purchase
	/// handlers clear it just before closing.
	/// </summary>
	private bool menuMoving = true;

	private void Start()
	{
		if (Application.loadedLevelName == "Game")
		{
			freeLives.SetActive(false);
			scontroller = FindObjectOfType (typeof (SummaryController)) as SummaryController;
		}
		else
		{
			freeLives.SetActive(false);
			controller = FindObjectOfType (typeof (MenuController)) as MenuController;
		}
		
		shieldLabel.text = "+" + NetworkManager.ShieldsInVIP + " " + LocalizationController.Instance().LocalizedString("LOC_KEY_Powerups_Shield") + " " + LocalizationController.Instance().LocalizedString("LOC_KEY_Tutorial_Powerup_Title");
		timeLabel.text = "+" + NetworkManager.TimeInVIP + " " + LocalizationController.Instance().LocalizedString("LOC_KEY_Powerups_Time") + " " + LocalizationController.Instance().LocalizedString("LOC_KEY_Tutorial_Powerup_Title");
		
		// Buttons sit lower (Y 80 and 90) when the tutorial is unfinished, ads were removed or ads
		// are off, and higher (Y 150 and 160) otherwise.
		if(PlayerPrefs.GetInt ("TutorialFinished", 0) == 0 || PlayerPrefs.GetInt("RemoveAds", 0) == 1 || !NetworkManager.ShowAds)
		{
			backButton.transform.localPosition = new Vector3(110,80,0);
			purchaseButton.transform.localPosition = new Vector3(-120,90,0);
		}
		else
		{
			backButton.transform.localPosition = new Vector3(110,150,0);
			purchaseButton.transform.localPosition = new Vector3(-120,160,0);
		}
		
		menuMoving = true;
		
		if(NetworkManager.NoAdsInVIP)
		{
			adObject.SetActive(true);
		}
		else
		{
			adObject.SetActive(false);
		}
		
		// Fade at 0.2 s shows the popup; MenuFix at 0.6 s allows it to be closed.
		Invoke ("Fade", 0.2f);
		
		Invoke ("MenuFix", 0.6f);

		//assign the cost if possible
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			purchaseLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Unavailable");
			priceLabel.text = "???";
		}
		else
		{
			//check if the items are loaded
			if(NetworkManager.IAPReady)
			{
				updateText = true;
				purchaseLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Purchase");
				// Index 6 is the same store item that ConfirmPressed purchases.
				priceLabel.text = "" + Unibiller.AllPurchasableItems[6].localizedPriceString;
			}
			else
			{
				// Store not ready: NetworkManager is asked to initialise it if an instance exists,
				// and a loading label shows until Update sees IAPReady turn true.
				updateText = false;
				if(!NetworkManager.IAPReady)
				{
					if(NetworkManager.Instance != null)
					{
						NetworkManager.Instance.InitIAP();
					}
				}
				purchaseLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Loading");
				priceLabel.text = "...";			
			}
		}
		
		if(GoogleAnalytics.instance != null)
		{
			GoogleAnalytics.LogScreen("VIP");
		}
	}
	
	private void Fade()
	{
		TweenAlpha.Begin(gameObject,0.1f,1);
	}
	
	private void MenuFix()
	{
		menuMoving = false;
	}
	
	private void Update()
	{
		// Escape goes through the same guarded close as the back button.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			ClosePressed();
		}
		
		if(NetworkManager.IAPReady && !updateText)
		{
			updateText = true;
			purchaseLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Purchase");
			priceLabel.text = "" + Unibiller.AllPurchasableItems[6].localizedPriceString;
		}
	}

	public void ClosePressed()
	{
		// Setting menuMoving first makes further presses do nothing during the 0.2 s fade-out
		// before the object is destroyed. Scenes other than Menu notify the SummaryController
		// instead.
		if(!menuMoving){
			menuMoving = true;
			if(Application.loadedLevelName == "Menu")
			{
				if(controller.currentMenuShowing=="TrailDetail")
				{
					controller.trailsPanel.GetComponent<TrailPanelController>().DetailClosed();
				}
				else
				{
					MenuController.menuMoving = false;
					controller.BackPressed();	
				}
				controller.vipOpen = false;
			}
			else
			{
				scontroller.VIPClosed();
			}
			
			TweenAlpha.Begin(gameObject,0.1f,0);
			Invoke ("DestroyThisThing", 0.2f);
		}
	}
	
	private void DestroyThisThing()
	{
		Destroy(this.gameObject);
	}
	
	private void HideBacker(){
		controller.menuBacker.transform.localPosition = new Vector3(0,1500,0);
		controller.menuBacker.transform.localRotation = Quaternion.Euler(0,0,0);
		controller.menuBacker.transform.localScale = Vector3.one;
		controller.menuBacker.SetActive(false);
	}

	/// <summary>
	/// Only the exact string "approved" grants the package; anything else only logs a PirateAttempt
	/// event. Powerups are added only while VIP is still 0, e.g. unset ShieldPowerups (read as 1)
	/// plus ShieldsInVIP 3 stores 4; VIP becomes 1 right after, so a repeat call adds nothing.
	/// </summary>
	private void VIPCallback(string confirm)
	{
		if(confirm=="approved"){
			if(PlayerPrefs.GetInt("Sound", 0) == 0)
			{
				if(Application.loadedLevelName == "Menu" && controller.menuTrans != null)
				{
					controller.menuTrans.Play();		
				}
				else if(scontroller.puManager.boughtSound != null)
				{
					scontroller.puManager.boughtSound.Play();
				}
			}
			if(PlayerPrefs.GetInt("VIP",0) == 0)
			{
				PlayerPrefs.SetInt("ShieldPowerups", (PlayerPrefs.GetInt("ShieldPowerups",1)+NetworkManager.ShieldsInVIP));
				PlayerPrefs.SetInt("TimePowerups", (PlayerPrefs.GetInt("TimePowerups",1)+NetworkManager.TimeInVIP));
			}
			PlayerPrefs.SetInt("VIP",1);
			PlayerPrefs.SetInt("MadeAnyPurchase",1);
			// Unlike IAPPurchaseComplete, which always sets RemoveAds, this sets it only when the
			// package includes ad removal.
			if(NetworkManager.NoAdsInVIP)
			{
				PlayerPrefs.SetInt("RemoveAds", 1);
			}
			NetworkManager.UseLiveSystem = false;
			PlayerPrefs.SetInt("UnlimitedLives", 1);
			PlayerPrefs.SetInt("VIPLivesAwarded",1);
			if(FB.IsLoggedIn)
			{
				StartCoroutine(NetworkManager.Instance.SaveUserInfo("vip", "true"));
			}
			
			if(Application.loadedLevelName == "Menu")
			{
				controller.settingsFade[8].SetActive(true);
				controller.settingsFade[8].transform.localPosition = new Vector3(110, -80, 0);		
				controller.vipPanel.SetActive(false);
				controller.vipPanel.transform.localPosition = new Vector3(110, -80, 0);
				
				iTween.MoveTo(controller.lifePanel,iTween.Hash("position",new Vector3(-110, 80, 0),"islocal",true,"easetype",iTween.EaseType.easeInExpo,"time",0.5f));
				
				foreach(GameObject obj in controller.menuIntroButtons)
				{
					if(obj.activeInHierarchy)
					{
						obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, 80, 0);
					}
				}
				
				// No notification or purchase analytics are sent while controller.justRestored is
				// set.
				if(!controller.justRestored)
				{
					NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_VIP_Title"), "vip",false);
					
					if(GoogleAnalytics.instance != null)
					{
						GoogleAnalytics.LogEvent("Purchased", "IAP", "VIPPackageMenu");
						GoogleAnalytics.LogTransaction("VIPPackage",4.99f,"$","MainMenu","vippackage",1);
					}
					
					FlurryAgent.Instance.logEvent("IAP | VIPPackage | Purchased");
				}
			}
			else
			{
				scontroller.puManager.shieldAmountLabel.gameObject.SetActive(true);
				scontroller.puManager.shieldAmountLabel.text = "" + PlayerPrefs.GetInt("ShieldPowerups");
				scontroller.puManager.shieldPlusLabel.SetActive(false);
				scontroller.puManager.timeAmountLabel.gameObject.SetActive(true);
				scontroller.puManager.timeAmountLabel.text = "" + PlayerPrefs.GetInt("TimePowerups");
				scontroller.puManager.timePlusLabel.SetActive(false);
				
				scontroller.vipButton.SetActive(false);
				scontroller.pausePanel.GetComponent<PauseManager>().vipButton.SetActive(false);
				
				//up the lifes
				if(PlayerPrefs.GetInt("Lives", Constants.MaxLives)<Constants.MaxLives)
				{
					PlayerPrefs.SetInt("Lives", Constants.MaxLives);
				}
				
				NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_VIP_Title"), "vip",false);
				
				if(GoogleAnalytics.instance != null)
				{
					GoogleAnalytics.LogEvent("Purchased", "IAP", "VIPPackageGame");
					GoogleAnalytics.LogTransaction("VIPPackage",4.99f,"$","Game","vippackage",1);
				}
				
				FlurryAgent.Instance.logEvent("IAP | VIPPackage | Purchased");
			}
			
		}
		else
		{
			if(Application.loadedLevelName == "Menu")
			{
				if(!controller.justRestored && GoogleAnalytics.instance != null)
				{
					GoogleAnalytics.LogEvent("PirateAttempt", "IAP", "VIPPackageMenu");
				}
			}
			else
			{
				if(GoogleAnalytics.instance != null)
				{
					GoogleAnalytics.LogEvent("PirateAttempt", "IAP", "VIPPackageGame");
				}
			}
		}
		
		if(Application.loadedLevelName == "Menu")
		{
			controller.workingPanel.SetActive(false);
		}
		else
		{
			scontroller.workingPanel.SetActive(false);
		}
		
		// Cleared before ClosePressed, whose guard would otherwise ignore the call; the popup
		// closes only once VIP is stored as 1.
		menuMoving = false;
		
		if(PlayerPrefs.GetInt("VIP",0)==1){
			ClosePressed();
		}
	}
	
	/// <summary>
	/// Handles only the two VIP item ids; any other item goes straight to the unsubscribe. A first
	/// VIP purchase adds one shield and one time powerup and stores the maximum lives plus 20, then
	/// reloads Constants.MaxLives from it, e.g. 5 becomes 25; later purchases skip this but still
	/// set the VIP, ad-removal and unlimited-lives keys.
	/// </summary>
	private void IAPPurchaseComplete(PurchaseEvent purchase)
	{
		var item = purchase.PurchasedItem;
		
		switch(item.Id)
		{
			case "gp_vippackage":
			case "vippackage":
				if(PlayerPrefs.GetInt("Sound", 0) == 0)
				{
					if(Application.loadedLevelName == "Menu" && controller.menuTrans != null)
					{
						controller.menuTrans.Play();		
					}
					else if(scontroller.puManager.boughtSound != null)
					{
						scontroller.puManager.boughtSound.Play();
					}
				}
				if(PlayerPrefs.GetInt("VIP",0) == 0)
				{
					PlayerPrefs.SetInt("ShieldPowerups", (PlayerPrefs.GetInt("ShieldPowerups",1)+1));
					PlayerPrefs.SetInt("TimePowerups", (PlayerPrefs.GetInt("TimePowerups",1)+1));
					
					PlayerPrefs.SetInt("MaxLives", Constants.MaxLives+20);
					Constants.MaxLives = PlayerPrefs.GetInt("MaxLives");
				}
				PlayerPrefs.SetInt("MadeAnyPurchase",1);
				PlayerPrefs.SetInt("VIP",1);
				PlayerPrefs.SetInt("RemoveAds", 1);
				NetworkManager.UseLiveSystem = false;
				PlayerPrefs.SetInt("VIPLivesAwarded",1);
				PlayerPrefs.SetInt("UnlimitedLives", 1);
				
				// Device models containing "Amazon" use the Amazon ad manager; all others use
				// AdMob.
				if(SystemInfo.deviceModel.Contains("Amazon"))
				{
					AmazonAdsManager.noAds = true;
				}
				else
				{
					AdMobManager.noAds = true;
				}
				if(FB.IsLoggedIn)
				{
					StartCoroutine(NetworkManager.Instance.SaveUserInfo("vip", "true"));
				}
				
				// In the Menu scene the menu layout is rearranged for a VIP player; elsewhere the
				// summary screen's powerup counts and VIP buttons are refreshed.
				if(Application.loadedLevelName == "Menu")
				{
					controller.settingsFade[8].SetActive(true);
					controller.settingsFade[8].transform.localPosition = new Vector3(110, -80, 0);		
					controller.vipPanel.SetActive(false);
					controller.vipPanel.transform.localPosition = new Vector3(110, -80, 0);
					
					iTween.MoveTo(controller.lifePanel,iTween.Hash("position",new Vector3(-110, 80, 0),"islocal",true,"easetype",iTween.EaseType.easeInExpo,"time",0.5f));
					
					foreach(GameObject obj in controller.menuIntroButtons)
					{
						if(obj.activeInHierarchy)
						{
							obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, 80, 0);
						}
					}
					
					if(!controller.justRestored)
					{
						NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_VIP_Title"), "vip",false);
						// The rewards are stored either way; the receipt check only picks between
						// Purchased and Pirated analytics.
						if(OBJCPlugin.IsIAPLegit(purchase.Receipt))
						{
							if(GoogleAnalytics.instance != null)
							{
								GoogleAnalytics.LogEvent("Purchased", "IAP", "VIPPackageMenu");
								GoogleAnalytics.LogTransaction("VIPPackage",4.99f,"$","MainMenu","vippackage",1);
							}
							
							FlurryAgent.Instance.logEvent("IAP | VIPPackage | Purchased");
						}
						else
						{
							if(GoogleAnalytics.instance != null)
							{
								GoogleAnalytics.LogEvent("Pirated", "IAP", "VIPPackageMenu");
							}
						}
					}
				}
				else
				{
					scontroller.puManager.shieldAmountLabel.gameObject.SetActive(true);
					scontroller.puManager.shieldAmountLabel.text = "" + PlayerPrefs.GetInt("ShieldPowerups");
					scontroller.puManager.shieldPlusLabel.SetActive(false);
					scontroller.puManager.timeAmountLabel.gameObject.SetActive(true);
					scontroller.puManager.timeAmountLabel.text = "" + PlayerPrefs.GetInt("TimePowerups");
					scontroller.puManager.timePlusLabel.SetActive(false);

					scontroller.vipButton.SetActive(false);
					scontroller.pausePanel.GetComponent<PauseManager>().vipButton.SetActive(false);
					
					//up the lifes
					if(PlayerPrefs.GetInt("Lives", Constants.MaxLives)<Constants.MaxLives)
					{
						PlayerPrefs.SetInt("Lives", Constants.MaxLives);
					}					
					
					NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_VIP_Title"), "vip",false);
					
					if(OBJCPlugin.IsIAPLegit(purchase.Receipt))
					{
						if(GoogleAnalytics.instance != null)
						{
							GoogleAnalytics.LogEvent("Purchased", "IAP", "VIPPackageGame");
							GoogleAnalytics.LogTransaction("VIPPackage",4.99f,"$","Game","vippackage",1);
						}
						
						FlurryAgent.Instance.logEvent("IAP | VIPPackage | Purchased");
					}
					else
					{
						if(GoogleAnalytics.instance != null)
						{
							GoogleAnalytics.LogEvent("Pirated", "IAP", "VIPPackageGame");
						}
					}
				}
				// Cleared so the ClosePressed that follows is not ignored.
				menuMoving = false;
				ClosePressed();
				
			break;
		}
		
		// Removes only this handler; IAPPurchaseFailed and IAPPurchaseCancelled each remove all
		// three.
		Unibiller.onPurchaseCompleteEvent -= IAPPurchaseComplete;
	}
	
	private void IAPPurchaseFailed(PurchasableItem item)
	{
		Unibiller.onPurchaseCompleteEvent -= IAPPurchaseComplete;
		Unibiller.onPurchaseFailed -= IAPPurchaseFailed;
		Unibiller.onPurchaseCancelled -= IAPPurchaseCancelled;
	}
	
	/// <summary>
	/// Logs a Cancelled event only for the VIP ids, then removes all three handlers whatever the
	/// item.
	/// </summary>
	private void IAPPurchaseCancelled(PurchasableItem item)
	{
		switch(item.Id)
		{
		case "gp_vippackage":
		case "vippackage":
			if(Application.loadedLevelName == "Menu")
			{
				if(GoogleAnalytics.instance != null)
				{
					GoogleAnalytics.LogEvent("Cancelled", "IAP", "VIPPackageMenu");
				}
			}
			else
			{
				if(GoogleAnalytics.instance != null)
				{
					GoogleAnalytics.LogEvent("Cancelled", "IAP", "VIPPackageGame");
				}
			}
			break;
		}
		
		Unibiller.onPurchaseCompleteEvent -= IAPPurchaseComplete;
		Unibiller.onPurchaseFailed -= IAPPurchaseFailed;
		Unibiller.onPurchaseCancelled -= IAPPurchaseCancelled;
	}

	/// <summary>
	/// The fade runs on every press, and nothing else happens while the store is not ready. When it
	/// is ready, the three handlers are subscribed before the purchase of item 6 starts.
	/// </summary>
	public void ConfirmPressed()
	{
		if(Application.loadedLevelName == "Menu")
		{
			controller.FadeRGB();
		}
		else
		{
			scontroller.FadeRGB();
		}
		
		if(NetworkManager.IAPReady)
		{
			if(Application.loadedLevelName == "Menu")
			{
				if(GoogleAnalytics.instance != null)
				{
					GoogleAnalytics.LogEvent("Presented", "IAP", "VIPPackageMenu");
				}
			}
			else
			{
				if(GoogleAnalytics.instance != null)
				{
					GoogleAnalytics.LogEvent("Presented", "IAP", "VIPPackageGame");
				}
			}
			Unibiller.onPurchaseCompleteEvent += IAPPurchaseComplete;
			Unibiller.onPurchaseCancelled += IAPPurchaseCancelled;
			Unibiller.onPurchaseFailed += IAPPurchaseFailed;
			Unibiller.initiatePurchase(Unibiller.AllPurchasableItems[6]);
		}
	}
}
