/*
 * Shows the current life cap and sells two cap upgrades through Unibiller. Start and Update set
 * the purchase and price labels from network reachability and IAP readiness; selected10 picks
 * which of two store items PurchasePressed buys. PurchasePressed subscribes three Unibiller
 * handlers just before starting a purchase, and each handler removes all three, so there is one
 * subscription per purchase. A completed purchase, or an "approved" string passed to LargeCallback
 * or SmallCallback, raises the cap by 60 or 10, stores it under "MaxLives", refreshes the label,
 * shows a notification and saves the value through NetworkManager.
 */
using UnityEngine;

public class MaxLifePanelController : MonoBehaviour {

	public GameObject lifePanel;
	public UILabel currentMaxLabel;
	public UILabel purchaseLabel;
	public UILabel priceLabel;
	public GameObject purchaseButton;
	/// <summary>
	/// Used in the "Menu" scene, while scontroller is used in other scenes; FindObjectOfType leaves
	/// either null when the scene has no such object.
	/// </summary>
	MenuController controller;
	SummaryController scontroller;

	/// <summary>
	/// Set once the purchase text and a price are shown, so Update stops rewriting the labels every
	/// frame.
	/// </summary>
	bool updateText = false;


	public GameObject closeButton;

	/// <summary>
	/// True makes PurchasePressed buy AllPurchasableItems[0]; false makes it buy
	/// AllPurchasableItems[38]. Pressed10 and Pressed60 switch it.
	/// </summary>
	public bool selected10  = true;
	public GameObject selectionObject;

	void Start () {
		controller = (MenuController)FindObjectOfType (typeof(MenuController));
		scontroller = (SummaryController)FindObjectOfType (typeof(SummaryController));
		currentMaxLabel.text = Constants.MaxLives.ToString("N0");
		// Without internet the panel shows an unavailable label. When IAP is ready it shows item
		// 0's price. Otherwise it starts IAP setup and shows a loading label, which Update
		// replaces once IAPReady turns true.
		if( Application.internetReachability == NetworkReachability.NotReachable )
		{
			purchaseLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Unavailable");
			priceLabel.text = "???";
		} 
		else if (NetworkManager.IAPReady) 
		{
           		updateText = true;
				purchaseLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Purchase");
				priceLabel.text = "" + Unibiller.AllPurchasableItems[0].localizedPriceString;
		} 
		else 
		{
			updateText = false;
			if(!NetworkManager.IAPReady && NetworkManager.Instance != null)
				NetworkManager.Instance.InitIAP();
			purchaseLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Loading");
			priceLabel.text = "...";
		}
	}
	
	void OnEnable () {
		currentMaxLabel.text = Constants.MaxLives.ToString("N0");	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if((Input.GetKeyDown(KeyCode.Escape))) 
		{
			CloseMaxLifePressed();
		}
		// The price filled in here is always item 0's, whatever selected10 holds.
		if (NetworkManager.IAPReady && !updateText) {
			updateText = true;
			purchaseLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Purchase");
			priceLabel.text = "" + Unibiller.AllPurchasableItems[0].localizedPriceString;
		}
	}

	/// <summary>
	/// Only removes the handlers, with no analytics event and no label change.
	/// </summary>
	void IAPPurchaseFailed(PurchasableItem item) 
	{
		Unibiller.onPurchaseCompleteEvent -= IAPPurchaseComplete;
		Unibiller.onPurchaseFailed -= IAPPurchaseFailed;
		Unibiller.onPurchaseCancelled -= IAPPurchaseCancelled;
	}

	void IAPPurchaseCancelled(PurchasableItem item) 
	{
		// The prefixed and plain item IDs are handled alike; unknown IDs log nothing.
		switch(item.Id) 
		{          
        	case "gp_increasemaxlives":
			case "increasemaxlives":			
				if(Application.loadedLevelName == "Menu")
				{
					if(GoogleAnalytics.instance != null)
						GoogleAnalytics.LogEvent("Cancelled", "IAP", "IncreaseMaxLivesMenu");
				}
				else
				{
					if(GoogleAnalytics.instance != null)
						GoogleAnalytics.LogEvent("Cancelled", "IAP", "IncreaseMaxLivesGame");
				}
           		break;
			case "gp_increasemaxliveslarge":
			case "increasemaxliveslarge":			
				if(GoogleAnalytics.instance != null)
					GoogleAnalytics.LogEvent("Cancelled", "IAP", "IncreaseMaxLivesLarge");
           		break;
        	default:
           		break;
		}
		// The handlers are removed after every outcome so the next PurchasePressed adds them
		// exactly once; if they stayed attached, a later purchase would run each handler twice.
		Unibiller.onPurchaseCompleteEvent -= IAPPurchaseComplete;
		Unibiller.onPurchaseFailed -= IAPPurchaseFailed;
		Unibiller.onPurchaseCancelled -= IAPPurchaseCancelled;
	}
	
	void IAPPurchaseComplete(PurchaseEvent purchase) 
	{
		switch(purchase.PurchasedItem.Id) 
		{          
        	case "gp_increasemaxlives":
			case "increasemaxlives":
				// The transition sound plays only when the "Sound" pref is 0, in the Menu scene,
				// while the MaxLives menu is showing.
				if(PlayerPrefs.GetInt("Sound", 0) == 0 && Application.loadedLevelName == "Menu" && controller.menuTrans != null && controller.currentMenuShowing == "MaxLives")
				{
					controller.menuTrans.Play();
				}
				// The new cap is written to PlayerPrefs first and then read back, so the pref and
				// Constants.MaxLives hold the same value; for example a cap of 5 becomes 15.
				PlayerPrefs.SetInt("MaxLives", Constants.MaxLives + 10);
				Constants.MaxLives = PlayerPrefs.GetInt("MaxLives");
				// The receipt check only chooses which analytics events are sent; the cap was
				// already raised above in both branches.
				if(OBJCPlugin.IsIAPLegit(purchase.Receipt))
				{			
					if(Application.loadedLevelName == "Menu")
					{
						if(GoogleAnalytics.instance != null)
						{
							GoogleAnalytics.LogEvent("Purchased", "IAP", "IncreaseMaxLivesMenu");
							GoogleAnalytics.LogTransaction("IncreaseMaxLives", (float)1.99, "$", "Menu", "increasemaxlives", 1);
						}
					}
					else
					{
						if(GoogleAnalytics.instance != null)
						{
							GoogleAnalytics.LogEvent("Purchased", "IAP", "IncreaseMaxLivesGame");
							GoogleAnalytics.LogTransaction("IncreaseMaxLives", (float)1.99, "$", "Game", "increasemaxlives", 1);
						}
					}
					FlurryAgent.Instance.logEvent("IAP | IncreaseMaxLives | Purchased");		
				}
				else
				{
					if(Application.loadedLevelName == "Menu")
					{
						if(GoogleAnalytics.instance != null)
							GoogleAnalytics.LogEvent("Pirated", "IAP", "IncreaseMaxLivesMenu");
					}
					else
					{
						if(GoogleAnalytics.instance != null)
							GoogleAnalytics.LogEvent("Pirated", "IAP", "IncreaseMaxLivesGame");
					}
				}
				currentMaxLabel.text = Constants.MaxLives.ToString("N0");	
				NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Life_Max"), "maxlife", false);	
				// Sends the stored cap, not Constants.MaxLives directly, to the server save
				// coroutine.
				StartCoroutine(NetworkManager.Instance.SaveUserInfo("maxLives", PlayerPrefs.GetInt("MaxLives", Constants.MaxLives).ToString()));
           		break;
			case "gp_increasemaxliveslarge":
			case "increasemaxliveslarge":
				if(PlayerPrefs.GetInt("Sound", 0) == 0 && Application.loadedLevelName == "Menu" && controller.menuTrans != null && controller.currentMenuShowing == "MaxLives")
				{
					controller.menuTrans.Play();
				}
				// The large item adds 60, so a cap of 15 becomes 75.
				PlayerPrefs.SetInt("MaxLives", Constants.MaxLives + 60);
				Constants.MaxLives = PlayerPrefs.GetInt("MaxLives");
				if(OBJCPlugin.IsIAPLegit(purchase.Receipt))
				{			
					if(Application.loadedLevelName == "Menu")
					{
						if(GoogleAnalytics.instance != null)
						{
							GoogleAnalytics.LogEvent("Purchased", "IAP", "IncreaseMaxLivesLargeMenu");
							GoogleAnalytics.LogTransaction("IncreaseMaxLivesLarge", (float)9.99, "$", "Menu", "increasemaxliveslarge", 1);
						}
					}
					else
					{
						if(GoogleAnalytics.instance != null)
						{
							GoogleAnalytics.LogEvent("Purchased", "IAP", "IncreaseMaxLivesLargeGame");
							GoogleAnalytics.LogTransaction("IncreaseMaxLivesLarge", (float)9.99, "$", "Game", "increasemaxliveslarge", 1);
						}
					}
					FlurryAgent.Instance.logEvent("IAP | IncreaseMaxLivesLarge | Purchased");									
				}
				else
				{
					if(Application.loadedLevelName == "Menu")
					{
						if(GoogleAnalytics.instance != null)
							GoogleAnalytics.LogEvent("Pirated", "IAP", "IncreaseMaxLivesLargeMenu");
					}
					else
					{
						if(GoogleAnalytics.instance != null)
							GoogleAnalytics.LogEvent("Pirated", "IAP", "IncreaseMaxLivesLargeGame");
					}
				}
				currentMaxLabel.text = Constants.MaxLives.ToString("N0");		
				NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Life_Max"), "maxlife", false);	
				StartCoroutine(NetworkManager.Instance.SaveUserInfo("maxLives", PlayerPrefs.GetInt("MaxLives", Constants.MaxLives).ToString()));
           		break;
        	default:
           		break;
		}
		
		Unibiller.onPurchaseCompleteEvent -= IAPPurchaseComplete;
		Unibiller.onPurchaseFailed -= IAPPurchaseFailed;
		Unibiller.onPurchaseCancelled -= IAPPurchaseCancelled;
	}

	/// <summary>
	/// Grants the large upgrade only when confirm is exactly "approved"; any other string logs a
	/// different analytics label and changes nothing else. The working panel is hidden in both
	/// cases.
	/// </summary>
	void LargeCallback(string confirm)
	{
		if(confirm == "approved")
		{
			if(PlayerPrefs.GetInt("Sound", 0) == 0 && Application.loadedLevelName == "Menu" && controller.menuTrans != null && controller.currentMenuShowing == "MaxLives")
			{
				controller.menuTrans.Play();
			}
			PlayerPrefs.SetInt("MaxLives", Constants.MaxLives + 60);
			Constants.MaxLives = PlayerPrefs.GetInt("MaxLives");

			if(Application.loadedLevelName == "Menu")
			{
				if(GoogleAnalytics.instance != null)
				{
					GoogleAnalytics.LogEvent("Purchased", "IAP", "IncreaseMaxLivesLargeMenu");
					GoogleAnalytics.LogTransaction("IncreaseMaxLivesLarge", (float)9.99, "$", "Menu", "increasemaxliveslarge", 1);
				}
			}
			else
			{
				if(GoogleAnalytics.instance != null)
				{
					GoogleAnalytics.LogEvent("Purchased", "IAP", "IncreaseMaxLivesLargeGame");
					GoogleAnalytics.LogTransaction("IncreaseMaxLivesLarge", (float)9.99, "$", "Game", "increasemaxliveslarge", 1);
				}
			}
			FlurryAgent.Instance.logEvent("IAP | IncreaseMaxLivesLarge | Purchased");		
				
			currentMaxLabel.text = Constants.MaxLives.ToString("N0");		
			NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Life_Max"), "maxlife", false);	
			StartCoroutine(NetworkManager.Instance.SaveUserInfo("maxLives", PlayerPrefs.GetInt("MaxLives", Constants.MaxLives).ToString()));
		}
		else
		{
			if(Application.loadedLevelName == "Menu")
			{
				if(GoogleAnalytics.instance != null)
					GoogleAnalytics.LogEvent("PirateAttempt", "IAP", "IncreaseMaxLivesLargeMenu");
			}
			else
			{
				if(GoogleAnalytics.instance != null)
					GoogleAnalytics.LogEvent("PirateAttempt", "IAP", "IncreaseMaxLivesLargeGame");
			}
		}
		// Picks the working panel by scene: the menu controller's in "Menu", the summary
		// controller's everywhere else.
		if(Application.loadedLevelName == "Menu")
		{
			controller.workingPanel.SetActive(false);
		}
		else
		{
			scontroller.workingPanel.SetActive(false);
		}
	}

	/// <summary>
	/// Same flow as LargeCallback, but for the +10 upgrade and its analytics labels.
	/// </summary>
	void SmallCallback(string confirm)
	{
		if(confirm == "approved")
		{
			if(PlayerPrefs.GetInt("Sound", 0) == 0 && Application.loadedLevelName == "Menu" && controller.menuTrans != null && controller.currentMenuShowing == "MaxLives")
			{
				controller.menuTrans.Play();
			}
			PlayerPrefs.SetInt("MaxLives", Constants.MaxLives + 10);
			Constants.MaxLives = PlayerPrefs.GetInt("MaxLives");

			if(Application.loadedLevelName == "Menu")
			{
				if(GoogleAnalytics.instance != null)
				{
					GoogleAnalytics.LogEvent("Purchased", "IAP", "IncreaseMaxLivesMenu");
					GoogleAnalytics.LogTransaction("IncreaseMaxLives", (float)1.99, "$", "Menu", "increasemaxlives", 1);
				}
			}
			else
			{
				if(GoogleAnalytics.instance != null)
				{
					GoogleAnalytics.LogEvent("Purchased", "IAP", "IncreaseMaxLivesGame");
					GoogleAnalytics.LogTransaction("IncreaseMaxLives", (float)1.99, "$", "Game", "increasemaxlives", 1);
				}
			}
			FlurryAgent.Instance.logEvent("IAP | IncreaseMaxLives | Purchased");		
				
			currentMaxLabel.text = Constants.MaxLives.ToString("N0");		
			NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Life_Max"), "maxlife", false);	
			StartCoroutine(NetworkManager.Instance.SaveUserInfo("maxLives", PlayerPrefs.GetInt("MaxLives", Constants.MaxLives).ToString()));
		}
		else
		{
			if(Application.loadedLevelName == "Menu")
			{
				if(GoogleAnalytics.instance != null)
					GoogleAnalytics.LogEvent("PirateAttempt", "IAP", "IncreaseMaxLivesMenu");
			}
			else
			{
				if(GoogleAnalytics.instance != null)
					GoogleAnalytics.LogEvent("PirateAttempt", "IAP", "IncreaseMaxLivesGame");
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
	}

	
	/// <summary>
	/// In the Menu scene this uses the static menuMoving flag to ignore presses during the slide
	/// animation. Outside Menu it hands the close to LifeMenuController.
	/// </summary>
	public void CloseMaxLifePressed()
	{	
		if(Application.loadedLevelName == "Menu")
		{
			if(!MenuController.menuMoving)
			{
				MenuController.menuMoving = true;
				controller.currentMenuShowing = "Life";
				if(PlayerPrefs.GetInt("Sound", 0) == 0)
				{
					controller.buttonClick.pitch = 1.2f;
					controller.buttonClick.Play();
				}
				purchaseButton.SetActive(false);
				currentMaxLabel.transform.parent.gameObject.SetActive(false);
				if(GoogleAnalytics.instance != null)
				{
					GoogleAnalytics.LogScreen("LifeMenu");
				}
				// Each tween is stopped first so a running one does not pull the panel toward an
				// old position. This panel moves up to y 1000 while lifePanel moves to the origin,
				// both over 0.8 s.
				iTween.Stop(gameObject);
				iTween.MoveTo(gameObject, iTween.Hash("islocal", true, "position", new Vector3(0f, 1000f, 0f), "easetype", iTween.EaseType.easeOutExpo, "time", 0.8f));
				iTween.Stop(lifePanel);
				iTween.MoveTo(lifePanel, iTween.Hash("islocal", true, "position", Vector3.zero, "easetype", iTween.EaseType.easeOutExpo, "time", 0.8f));
				// Runs after the same 0.8 s the tweens take, so the buttons change and menuMoving
				// clears only once the slide ends.
				Invoke("SwitchButtons", 0.8f);
			}
		}
		else
		{
			lifePanel.GetComponent<LifeMenuController>().ClosePressed();
		}
	}

	/// <summary>
	/// Ignored when the option is already selected or a menu is moving. The highlight moves to y
	/// -90 and the price switches to item 0.
	/// </summary>
	public void Pressed10()
	{
		if(!selected10 && !MenuController.menuMoving)
		{
			selected10 = true;
			selectionObject.transform.localPosition = new Vector3(0f, -90f, 0f);
			if(NetworkManager.IAPReady) 
			{
            	updateText = true;
				purchaseLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Purchase");
				priceLabel.text = "" + Unibiller.AllPurchasableItems[0].localizedPriceString;
			}
		}
	}

	/// <summary>
	/// Same as Pressed10, but it moves the highlight to y -190 and shows item 38's price.
	/// </summary>
	public void Pressed60()
	{
		if(selected10 && !MenuController.menuMoving)
		{
			selected10 = false;
			selectionObject.transform.localPosition = new Vector3(0f, -190f, 0f);
			if(NetworkManager.IAPReady) 
			{
            	updateText = true;
				purchaseLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Purchase");
				priceLabel.text = "" + Unibiller.AllPurchasableItems[38].localizedPriceString;
			}
		}
	}

	/// <summary>
	/// Clears menuMoving and shows the life menu's buttons again. The VIP button is shown only when
	/// the "VIP" pref is 0, and this panel's close button is hidden.
	/// </summary>
	void SwitchButtons()
	{
		MenuController.menuMoving = false;
		controller.chapterSelectBottomButtons[0].SetActive(true);
		lifePanel.GetComponent<LifeMenuController>().noti.SetActive(true);
		lifePanel.GetComponent<LifeMenuController>().V4VCButton.SetActive(true);
		if(PlayerPrefs.GetInt("VIP", 0) == 0) {
			lifePanel.GetComponent<LifeMenuController>().vipButton.SetActive(true);
		}
		closeButton.SetActive(false);
	}

	/// <summary>
	/// When IAP is not ready this only plays the click sound; no purchase starts and no handler is
	/// added.
	/// </summary>
	public void PurchasePressed()
	{
		if(PlayerPrefs.GetInt("Sound", 0) == 0 && Application.loadedLevelName == "Menu")
		{
			controller.buttonClick.pitch = 1.5f;
			controller.buttonClick.Play();
		}
		if(NetworkManager.IAPReady) 
		{
			if(Application.loadedLevelName == "Menu")
			{
				if(GoogleAnalytics.instance != null)
					GoogleAnalytics.LogEvent("Presented", "IAP", "IncreaseMaxLivesMenu");
			}
			else
			{
				if(GoogleAnalytics.instance != null)
					GoogleAnalytics.LogEvent("Presented", "IAP", "IncreaseMaxLivesGame");
			}
			
			Unibiller.onPurchaseCompleteEvent += IAPPurchaseComplete;
			Unibiller.onPurchaseFailed += IAPPurchaseFailed;
			Unibiller.onPurchaseCancelled += IAPPurchaseCancelled;
			if(selected10)
				Unibiller.initiatePurchase(Unibiller.AllPurchasableItems[0]);
			else
				Unibiller.initiatePurchase(Unibiller.AllPurchasableItems[38]);
		}
	}

}
