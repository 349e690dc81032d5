/*
 * Drives one trail's detail panel. Init looks the trail up in the shared
 * TrailPanelController.trailJSON, fills the title, description and purchase button, and spawns a
 * particle preview parked at (2000, 2000, 0). Update lets a one-finger drag move that preview to
 * wherever the UICamera ray hits, hides it again when the finger lifts, and fills in store prices
 * once NetworkManager.IAPReady turns true. ButtonPressed hands trails 1 and 23 to the VIP or login
 * flow; for any other trail it attaches the three Unibiller handlers and starts a purchase, and
 * whichever handler runs removes all three. Unlock state lives in PlayerPrefs keys
 * Trail<N>Unlocked and AllTrailsUnlocked: Init reads them and the purchase handlers write them.
 */
using UnityEngine;

/// <summary>
/// The public UI fields must be wired in the scene. Init, Update and the purchase handlers use them
/// without null checks, so a missing reference throws on first use.
/// </summary>
public class TrailDetailController : MonoBehaviour {
    /// <summary>
    /// Scene MenuController found in Start. It supplies the confirmation sound (menuTrans),
    /// workingPanel, HideUBack and the VIP and login hand-offs used by ButtonPressed.
    /// </summary>
    MenuController controller;
    /// <summary>
    /// Scene TrailPanelController found in Start. It owns previewObject and backButton, and its
    /// DetailClosed is called whenever this panel should close.
    /// </summary>
    TrailPanelController tcontroller;

    /// <summary>
    /// Id of the trail shown. The same number is the id field in trailJSON, the N in the
    /// Trail&lt;N&gt;Unlocked key and the Resources path Trails/&lt;N&gt;, and the input to
    /// GetTrailIAPNumber. Ids 1 and 23 are not sold here; their button opens the VIP or login flow
    /// instead.
    /// </summary>
    public int trailID;

    public UILabel titleLabel;
    public UILabel descLabel;
    /// <summary>
    /// Hidden by Init when the trail's unlock key is 1; otherwise shown and placed at one of two
    /// heights.
    /// </summary>
    public GameObject purchaseButton;
    public UILabel purchaseLabel;
    /// <summary>
    /// Active only for sold trails. It shows the store's localized price for
    /// GetTrailIAPNumber(trailID), or ??? offline, or ... while IAP is loading.
    /// </summary>
    public UILabel priceLabel;
    public UISprite purchaseSprite;
    public GameObject vipLogo;
    public GameObject fbLogo;

    /// <summary>
    /// Preview instance spawned by Init from Trails/&lt;trailID&gt; and destroyed by ButtonPressed.
    /// While its x is 2000 it is parked; Update treats any x below 2000 as a preview that has been
    /// dragged.
    /// </summary>
    public GameObject trailObject;

    /// <summary>
    /// True once the price labels hold real store prices. Init sets it true when IAP is ready and
    /// false while it waits. Update fills the labels once when it is false and IAP has become
    /// ready, then sets it true so the store lookup is not repeated every frame. The offline branch
    /// of Init leaves it unchanged, so the ??? labels are also replaced if IAP becomes ready while
    /// the flag is still false.
    /// </summary>
    bool updateText;

    /// <summary>
    /// Price label for the unlock-all item, always store item index 5, the same item
    /// UnlockAllPressed buys.
    /// </summary>
    public UILabel allPrice;

	/// <summary>
	/// Caches the two scene controllers. The as casts yield null when no such object exists, and
	/// Update's Escape handling and the purchase handlers would then throw on first use. Init
	/// itself does not touch either controller.
	/// </summary>
	void Start () {
        controller = FindObjectOfType(typeof(MenuController)) as MenuController;
        tcontroller = FindObjectOfType(typeof(TrailPanelController)) as TrailPanelController;
	}
    /// <summary>
    /// Rebuilds the panel for one trail id. The steps run in order: the JSON pass sets title and
    /// description, the id branch sets button text, tint, logos and prices, the unlock check
    /// decides button visibility and height, and only then is the preview spawned and parked. Each
    /// call spawns a new preview and overwrites trailObject.
    /// </summary>
    public void Init(int id) {
        trailID = id;

        // Linear scan of every trail entry. An id that matches no entry leaves the title and
        // description from the previous call and logs no TrailViewed event. If several entries
        // share the id, each is applied and logged in turn and the last one wins.
        for (int i = 0; i < TrailPanelController.trailJSON["data"]["trails"].Count; i++) {
            if (TrailPanelController.trailJSON["data"]["trails"][i]["id"].AsInt == trailID) {
                // Trail 6's name is shown exactly as stored; every other name is passed through
                // LocalizedString as a key.
                if (trailID != 6) {
                    titleLabel.text = LocalizationController.Instance().LocalizedString((string)TrailPanelController.trailJSON["data"]["trails"][i]["name"]);
                }
                else {
                    titleLabel.text = "" + (string)TrailPanelController.trailJSON["data"]["trails"][i]["name"];
                }
                // Passes the array index i, not the id: TrailDesc reads the JSON entry by index
                // but chooses its wording by trailID.
                TrailDesc(i);

                // The event label is the title just set, so for most trails it is the localized
                // text and differs between languages.
                if (GoogleAnalytics.instance != null) {
                    GoogleAnalytics.LogEvent("TrailViewed", "Trails", titleLabel.text);
                }
            }
        }

        // Assign button text 
        if (trailID == 1) {
            // Trail 1: the button leads to VIP, so it shows the VIP title and logo, no price and
            // no fb logo.
            purchaseLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_VIP_Title");
            purchaseSprite.color = new Color(0, 152 / 255.0f, 80 / 255.0f);
            vipLogo.SetActive(true);
            priceLabel.gameObject.SetActive(false);
            fbLogo.SetActive(false);
        }
        else if (trailID == 23) {
            // Trail 23: the button leads to login, so it shows the login text, the fb logo and a
            // tint of its own, and hides the price.
            purchaseLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Login");
            purchaseSprite.color = new Color(59 / 255.0f, 89 / 255.0f, 153 / 255.0f);
            fbLogo.SetActive(true);
            vipLogo.SetActive(false);
            priceLabel.gameObject.SetActive(false);
        }
        else {
            // Every other id is treated as a store item and gets the same tint as trail 1.
            purchaseSprite.color = new Color(0, 152/255.0f, 80/255.0f);
            fbLogo.SetActive(false);
            vipLogo.SetActive(false);
            priceLabel.gameObject.SetActive(true);
            // The offline check comes before the IAP check, so with no connection the labels show
            // ??? even if IAP was initialized earlier.
            if (Application.internetReachability == NetworkReachability.NotReachable) {
                purchaseLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Unavailable");
                priceLabel.text = "???";
                allPrice.text = "???";
            }
            else {
                // IAPReady means the store catalogue can be indexed; prices are read straight from
                // AllPurchasableItems by position.
                if (NetworkManager.IAPReady) {
                    updateText = true;
                    purchaseLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Trails_UnlockOne");
                    // Example: trail 2 maps to index 8 and trail 6 to index 34, so the label shows
                    // those items' localized price strings.
                    priceLabel.text = "" + Unibiller.AllPurchasableItems[GetTrailIAPNumber(trailID)].localizedPriceString;
                    allPrice.text = "" + Unibiller.AllPurchasableItems[5].localizedPriceString;
                }
                else {
                    updateText = false;
                    // Inside this else IAPReady is already false, so only the Instance null check
                    // decides. InitIAP starts the store setup so that a later Update can fill in
                    // the prices.
                    if (!NetworkManager.IAPReady && NetworkManager.Instance != null) {
                        NetworkManager.Instance.InitIAP();
                    }
                    // Placeholder text until Update sees IAPReady and swaps in the real prices.
                    purchaseLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Loading");
                    priceLabel.text = "...";
                    allPrice.text = "...";
                }
            }
        }

        // Assign button state and location
        if (PlayerPrefs.GetInt("Trail" + trailID + "Unlocked", 0) == 1) {
            // The key Trail<N>Unlocked is 1 once a purchase handler has written it, so the button
            // is hidden. AllTrailsUnlocked is not checked here.
            purchaseButton.SetActive(false);
        }
        else {
            purchaseButton.SetActive(true);
            // The button sits at y 80 if the tutorial is unfinished, ads were removed, or
            // NetworkManager.ShowAds is false. Only when none of the three holds does it move up
            // to y 150.
            if (PlayerPrefs.GetInt("TutorialFinished", 0) == 0 || PlayerPrefs.GetInt("RemoveAds", 0) == 1 || !NetworkManager.ShowAds) {
                purchaseButton.transform.localPosition = new Vector3(-130, 80, 0);
            }
            else {
                purchaseButton.transform.localPosition = new Vector3(-130, 150, 0);
            }
        }

        //Instantiate trail
        trailObject = (GameObject)Instantiate(Resources.Load("Trails/" + trailID));

        // Resources.Load returns null for a missing prefab and the Instantiate cast then fails, so
        // a prefab must exist at Trails/<id> for every id passed to Init. The root must carry a
        // ParticleSystem; a fully transparent start color is replaced with white so the preview
        // can be seen.
        if (trailObject.GetComponent<ParticleSystem>().startColor.a == 0) {
            trailObject.GetComponent<ParticleSystem>().startColor = Color.white;
        }

        // Iterating a Transform visits direct children only, not grandchildren. Each direct child
        // must also have a ParticleSystem, or GetComponent returns null and the property access
        // throws.
        foreach (Transform child in trailObject.transform) {
            if (child.gameObject.GetComponent<ParticleSystem>().startColor.a == 0) {
                child.gameObject.GetComponent<ParticleSystem>().startColor = Color.white;
            }
        }

        // Listed ids are scaled to 400 on every axis and all others to 1. Adding a trail means
        // deciding which of the two groups its prefab belongs to.
        switch (trailID) {
            case 7:
            case 9:
            case 10:
            case 11:
            case 12:
            case 21:
            case 23:
            case 25:
            case 0:
                trailObject.transform.localScale = new Vector3(400, 400, 400);
            break;
            default:
                trailObject.transform.localScale = new Vector3(1, 1, 1);
            break;
        }

        // Parks the preview at (2000, 2000, 0). Update only hides and resets a preview whose x is
        // below 2000, so this x marks it as parked. It is active here but sits at the parking spot
        // until a drag moves it.
        trailObject.transform.position = new Vector3(2000, 2000, 0);
        // Euler(270, 0, 0) is a fixed 270 degree turn about x, applied to every trail regardless
        // of id.
        trailObject.transform.localRotation = Quaternion.Euler(270, 0, 0);
        trailObject.SetActive(true);
    }

    /// <summary>
    /// Maps a trail id to its position in Unibiller.AllPurchasableItems. The positions are not in
    /// id order: trail 2 gives 8, trail 3 gives 7, trail 6 gives 34, and trails 9 to 11 give 35 to
    /// 37. Ids without a case, such as 0, 1, 23 or anything above 28, fall to the default 7, the
    /// same position trail 3 uses. Position 5 is never returned; that is the unlock-all item.
    /// </summary>
    int GetTrailIAPNumber(int number) {
        switch (number) {
            case 2://square
                return 8;
            case 3:
                return 7;
            case 4://triple threat
                return 9;
            case 5://sparkle
                return 10;
            case 6://heart
                return 34;
            case 7://ripple
                return 11;
            case 8://snowflake
                return 12;
            case 9://bronze
                return 35;
            case 10://silver
                return 36;
            case 11://gold
                return 37;
            case 12://rainbow
                return 13;
            case 13://cashflow
                return 14;
            case 14://bubble
                return 15;
            case 15://xo
                return 16;
            case 16://superhex
                return 17;
            case 17://h2o
                return 18;
            case 18://magma
                return 19;
            case 19://confetti
                return 20;
            case 20://saw
                return 21;
            case 21://blackandwhite
                return 22;
            case 22://3d
                return 23;
            case 24://smokey
                return 24;
            case 25://inked
                return 25;
            case 26://pixel
                return 26;
            case 27://binary
                return 27;
            case 28://butterfly
                return 28;
            default:
                return 7;
        }
    }

    /// <summary>
    /// Sets descLabel from the lockeddesc key of the entry at array index j, via LocalizedString,
    /// then fills a token or appends a progress percentage chosen by trailID. Ids without a case
    /// get the plain localized text, and any token in it is left as it is.
    /// </summary>
    void TrailDesc(int j) {
        switch (trailID) {
            case 2:
                // Chapter trails: the <CHAPTER_NUMBER> token is replaced with a number fixed per
                // id, here trail 2 gets 2, trail 3 gets 1 and trail 4 gets 3.
                descLabel.text = LocalizationController.Instance().LocalizedString((string)TrailPanelController.trailJSON["data"]["trails"][j]["lockeddesc"]);
                descLabel.text = descLabel.text.Replace("<CHAPTER_NUMBER>", "2");
            break;
            case 3:
                descLabel.text = LocalizationController.Instance().LocalizedString((string)TrailPanelController.trailJSON["data"]["trails"][j]["lockeddesc"]);
                descLabel.text = descLabel.text.Replace("<CHAPTER_NUMBER>", "1");
            break;
            case 4:
                descLabel.text = LocalizationController.Instance().LocalizedString((string)TrailPanelController.trailJSON["data"]["trails"][j]["lockeddesc"]);
                descLabel.text = descLabel.text.Replace("<CHAPTER_NUMBER>", "3");
            break;
            case 5:
                descLabel.text = LocalizationController.Instance().LocalizedString((string)TrailPanelController.trailJSON["data"]["trails"][j]["lockeddesc"]);
                descLabel.text = descLabel.text.Replace("<CHAPTER_NUMBER>", "5");
            break;
            case 7:
                descLabel.text = LocalizationController.Instance().LocalizedString((string)TrailPanelController.trailJSON["data"]["trails"][j]["lockeddesc"]);
                descLabel.text = descLabel.text.Replace("<CHAPTER_NUMBER>", "4");
            break;
            case 9:
                // Medal progress counts every medal against a fixed total of 120. Example: 30
                // bronze, 20 silver and 10 gold give 60 / 120 = 0.5, shown as 50%. The int sum is
                // divided by the float 120f, so nothing is truncated, and nothing caps the result
                // at 100.
                float f = (PlayerPrefs.GetInt("TotalBronze", 0) + PlayerPrefs.GetInt("TotalSilver", 0) + PlayerPrefs.GetInt("TotalGold", 0)) / 120f;
                int i = Mathf.RoundToInt(f * 100);
                // The percentage is wrapped in NGUI color markup: [fff151] switches the color for
                // the bracketed text and [-] restores the previous one.
                descLabel.text = LocalizationController.Instance().LocalizedString((string)TrailPanelController.trailJSON["data"]["trails"][j]["lockeddesc"]) + " [fff151](" + i + "%)[-]";
            break;
            case 10:
                // Counts only silver and gold; e.g. 40 silver and 20 gold give 60 / 120 = 0.5,
                // shown as 50%.
                float f1 = (PlayerPrefs.GetInt("TotalSilver", 0) + PlayerPrefs.GetInt("TotalGold", 0)) / 120f;
                int i1 = Mathf.RoundToInt(f1 * 100);
                descLabel.text = LocalizationController.Instance().LocalizedString((string)TrailPanelController.trailJSON["data"]["trails"][j]["lockeddesc"]) + " [fff151](" + i1 + "%)[-]";
            break;
            case 11:
                // Gold only; 90 gold gives 90 / 120 = 0.75, shown as 75%.
                float f2 = PlayerPrefs.GetInt("TotalGold", 0) / 120f;
                int i2 = Mathf.RoundToInt(f2 * 100);
                descLabel.text = LocalizationController.Instance().LocalizedString((string)TrailPanelController.trailJSON["data"]["trails"][j]["lockeddesc"]) + " [fff151](" + i2 + "%)[-]";
            break;
            case 12:
                descLabel.text = LocalizationController.Instance().LocalizedString((string)TrailPanelController.trailJSON["data"]["trails"][j]["lockeddesc"]);
                descLabel.text = descLabel.text.Replace("<CHAPTER_NUMBER>", "6");
            break;
            case 13:
                descLabel.text = LocalizationController.Instance().LocalizedString((string)TrailPanelController.trailJSON["data"]["trails"][j]["lockeddesc"]);
                descLabel.text = descLabel.text.Replace("<CHAPTER_NUMBER>", "2");
            break;
            case 17:
                descLabel.text = LocalizationController.Instance().LocalizedString((string)TrailPanelController.trailJSON["data"]["trails"][j]["lockeddesc"]);
                descLabel.text = descLabel.text.Replace("<CHAPTER_NUMBER>", "1");
            break;
            case 18:
                descLabel.text = LocalizationController.Instance().LocalizedString((string)TrailPanelController.trailJSON["data"]["trails"][j]["lockeddesc"]);
                descLabel.text = descLabel.text.Replace("<CHAPTER_NUMBER>", "5");
            break;
            case 19:
				// Wall-death progress against 250: 100 wall deaths give 0.4, shown as 40%. The
				// percentage is appended first, then <DEATH_AMOUNT> is replaced in the whole
				// string; the digits in the appended part contain no token, so they are untouched.
				float f19 = (float)PlayerPrefs.GetInt("WallDeaths", 0) / 250f;
                int i19 = Mathf.RoundToInt(f19 * 100);
                descLabel.text = LocalizationController.Instance().LocalizedString((string)TrailPanelController.trailJSON["data"]["trails"][j]["lockeddesc"]) + " [fff151](" + i19 + "%)[-]";
                descLabel.text = descLabel.text.Replace("<DEATH_AMOUNT>", "250");
            break;
            case 20:
                // All deaths against 1000; 250 deaths give 0.25, shown as 25%. The token gets the
                // formatted text 1,000 while the divisor is the plain number.
                float f20 = (float)PlayerPrefs.GetInt("Deaths", 0) / 1000f;
                int i20 = Mathf.RoundToInt(f20 * 100);
                descLabel.text = LocalizationController.Instance().LocalizedString((string)TrailPanelController.trailJSON["data"]["trails"][j]["lockeddesc"]) + " [fff151](" + i20 + "%)[-]";
                descLabel.text = descLabel.text.Replace("<DEATH_AMOUNT>", "1,000");
                break;
            case 21:
                // PlayTime is divided by 60 * 60 * 5 = 18000, so it is read as seconds against
                // five hours; 9000 seconds give 0.5, shown as 50%, in line with the <HOUR_AMOUNT>
                // of 5.
                float f21 = (float)PlayerPrefs.GetInt("PlayTime", 0) / (60.0f * 60.0f * 5f);
                int i21 = Mathf.RoundToInt(f21 * 100);
                descLabel.text = LocalizationController.Instance().LocalizedString((string)TrailPanelController.trailJSON["data"]["trails"][j]["lockeddesc"]) + " [fff151](" + i21 + "%)[-]";
                descLabel.text = descLabel.text.Replace("<HOUR_AMOUNT>", "5");
                break;
            case 22:
                descLabel.text = LocalizationController.Instance().LocalizedString((string)TrailPanelController.trailJSON["data"]["trails"][j]["lockeddesc"]);
                descLabel.text = descLabel.text.Replace("<CHAPTER_NUMBER>", "3");
            break;
            case 24:
                // Total attempts against 1000; 150 attempts give 0.15, shown as 15%. The token is
                // filled with 1,000 to match.
                float f24 = (float)PlayerPrefs.GetInt("TotalAttempts", 0) / 1000.0f;
                int i24 = Mathf.RoundToInt(f24 * 100);
                descLabel.text = LocalizationController.Instance().LocalizedString((string)TrailPanelController.trailJSON["data"]["trails"][j]["lockeddesc"]) + " [fff151](" + i24 + "%)[-]";
                descLabel.text = descLabel.text.Replace("<TOTAL_AMOUNT>", "1,000");
            break;
            case 25:
                descLabel.text = LocalizationController.Instance().LocalizedString((string)TrailPanelController.trailJSON["data"]["trails"][j]["lockeddesc"]);
                descLabel.text = descLabel.text.Replace("<CHAPTER_NUMBER>", "4");
            break;
            case 26:
                descLabel.text = LocalizationController.Instance().LocalizedString((string)TrailPanelController.trailJSON["data"]["trails"][j]["lockeddesc"]);
                descLabel.text = descLabel.text.Replace("<CHAPTER_NUMBER>", "6");
            break;
            default:
                // Trails with no chapter or progress text end up here, for example 1, 6, 8, 14 to
                // 16, 23, 27 and 28.
                descLabel.text = LocalizationController.Instance().LocalizedString((string)TrailPanelController.trailJSON["data"]["trails"][j]["lockeddesc"]);
            break;
        }
    }

    /// <summary>
    /// Runs every frame with three jobs: Escape closes the detail, touch input drives the preview,
    /// and a one-time price refresh happens once the store is ready.
    /// </summary>
    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            // Escape asks TrailPanelController to close the detail; the preview is not destroyed
            // here.
            tcontroller.DetailClosed();
        }

        if (trailObject != null) {
            // With no finger down, a preview that was dragged (x below 2000) is hidden and sent
            // back to the parking spot, so lifting the finger always clears it.
            if (Input.touchCount <= 0) {
                if (trailObject.transform.position.x < 2000) {
                    trailObject.SetActive(false);
                    trailObject.transform.position = new Vector3(2000, 2000, 0);
                }
            }

            // Casts a ray from the UI camera through the mouse position every frame. Something
            // with a collider must be under the point for a hit, and hit.point's z is dropped so
            // the preview stays on the z = 0 plane.
            Ray ray = UICamera.currentCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit = new RaycastHit();
            // Only a single touch in the Moved phase repositions the preview; a finger held still
            // leaves it where it was, and two or more fingers do nothing.
            if (Physics.Raycast(ray, out hit) && Input.touchCount == 1) {
                if (Input.GetTouch(0).phase == TouchPhase.Moved) {
                    if (!trailObject.activeInHierarchy) {
                        trailObject.SetActive(true);
                    }
                    trailObject.transform.position = new Vector3(hit.point.x, hit.point.y, 0);
                }
            }
        }

        // Repeats Init's IAP-ready branch for sold trails. Ids 1 and 23 are left out because Init
        // hides their price. Once updateText is true this block is skipped on every later frame.
        if (NetworkManager.IAPReady && trailID != 1 && trailID != 23 && !updateText) {
            updateText = true;
            purchaseLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Trails_UnlockOne");
            priceLabel.text = "" + Unibiller.AllPurchasableItems[GetTrailIAPNumber(trailID)].localizedPriceString;
            allPrice.text = "" + Unibiller.AllPurchasableItems[5].localizedPriceString;
        }
    }

    /// <summary>
    /// Starts buying the unlock-all item, store index 5, but only when IAP is ready; otherwise the
    /// press does nothing. The handlers are attached before initiatePurchase so the outcome reaches
    /// them, and whichever handler runs detaches all three.
    /// </summary>
    public void UnlockAllPressed() {
        if (NetworkManager.IAPReady) {
            if (GoogleAnalytics.instance != null) {
                GoogleAnalytics.LogEvent("Presented", "IAP", "UnlockAllTrails");
            }
            Unibiller.onPurchaseCompleteEvent += IAPPurchaseComplete;
            Unibiller.onPurchaseFailed += IAPPurchaseFailed;
            Unibiller.onPurchaseCancelled += IAPPurchaseCancelled;
            Unibiller.initiatePurchase(Unibiller.AllPurchasableItems[5]);
        }
    }

    /// <summary>
    /// Takes the product id without its gp_ prefix, plus the receipt. For each known trail it sets
    /// that trail's unlock key again, then, if IsIAPLegit accepts the receipt, sends a Purchased
    /// event, a 0.99 transaction and a Flurry event; otherwise it sends only a Pirated event. An id
    /// with no case does nothing.
    /// </summary>
    void PostAnalytic(string purchase, string receipt) {
        switch (purchase) {
            case "triangletrail":
                // Product ids do not follow the trail numbers: triangletrail unlocks trail 3 while
                // squaretrail unlocks trail 2. The key written must be exactly the one Init reads.
                PlayerPrefs.SetInt("Trail3Unlocked", 1);
                if (OBJCPlugin.IsIAPLegit(receipt)) {
                    if (GoogleAnalytics.instance != null) {
                        GoogleAnalytics.LogEvent("Purchased", "IAP", "TriangleTrail");
                        GoogleAnalytics.LogTransaction("TriangleTrail", 0.99f, "$", "Trails", "triangletrail", 1);
                    }
                    // The Flurry event is only sent on the accepted-receipt branch; a rejected
                    // receipt reaches Google Analytics alone.
                    FlurryAgent.Instance.logEvent("IAP | TriangleTrail | Purchased");
                }
                else {
                    if (GoogleAnalytics.instance != null) {
                        GoogleAnalytics.LogEvent("Pirated", "IAP", "TriangleTrail");
                    }
                }
                break;
            case "squaretrail":
                PlayerPrefs.SetInt("Trail2Unlocked", 1);
                if (OBJCPlugin.IsIAPLegit(receipt)) {
                    if (GoogleAnalytics.instance != null) {
                        GoogleAnalytics.LogEvent("Purchased", "IAP", "SquareTrail");
                        GoogleAnalytics.LogTransaction("SquareTrail", 0.99f, "$", "Trails", "squaretrail", 1);
                    }
                    FlurryAgent.Instance.logEvent("IAP | SquareTrail | Purchased");
                }
                else {
                    if (GoogleAnalytics.instance != null) {
                        GoogleAnalytics.LogEvent("Pirated", "IAP", "SquareTrail");
                    }
                }
                break;
            case "tripletrail":
                PlayerPrefs.SetInt("Trail4Unlocked", 1);
                if (OBJCPlugin.IsIAPLegit(receipt)) {
                    if (GoogleAnalytics.instance != null) {
                        GoogleAnalytics.LogEvent("Purchased", "IAP", "TripleThreatTrail");
                        GoogleAnalytics.LogTransaction("TripleThreatTrail", 0.99f, "$", "Trails", "tripletrail", 1);
                    }
                    FlurryAgent.Instance.logEvent("IAP | TripleThreatTrail | Purchased");
                }
                else {
                    if (GoogleAnalytics.instance != null) {
                        GoogleAnalytics.LogEvent("Pirated", "IAP", "TripleThreatTrail");
                    }
                }
                break;
            // The product id is spelled sparketrail; the switch compares exact strings, so it must
            // match the store item's id as given.
            case "sparketrail":
                PlayerPrefs.SetInt("Trail5Unlocked", 1);
                if (OBJCPlugin.IsIAPLegit(receipt)) {
                    if (GoogleAnalytics.instance != null) {
                        GoogleAnalytics.LogEvent("Purchased", "IAP", "SparkleTrail");
                        GoogleAnalytics.LogTransaction("SparkleTrail", 0.99f, "$", "Trails", "sparketrail", 1);
                    }
                    FlurryAgent.Instance.logEvent("IAP | SparkleTrail | Purchased");
                }
                else {
                    if (GoogleAnalytics.instance != null) {
                        GoogleAnalytics.LogEvent("Pirated", "IAP", "SparkleTrail");
                    }
                }
                break;
            case "hearttrail":
                PlayerPrefs.SetInt("Trail6Unlocked", 1);
                if (OBJCPlugin.IsIAPLegit(receipt)) {
                    if (GoogleAnalytics.instance != null) {
                        GoogleAnalytics.LogEvent("Purchased", "IAP", "HeartTrail");
                        GoogleAnalytics.LogTransaction("HeartTrail", 0.99f, "$", "Trails", "hearttrail", 1);
                    }
                    FlurryAgent.Instance.logEvent("IAP | HeartTrail | Purchased");
                }
                else {
                    if (GoogleAnalytics.instance != null) {
                        GoogleAnalytics.LogEvent("Pirated", "IAP", "HeartTrail");
                    }
                }
                break;
            case "rippletrail":
                PlayerPrefs.SetInt("Trail7Unlocked", 1);
                if (OBJCPlugin.IsIAPLegit(receipt)) {
                    if (GoogleAnalytics.instance != null) {
                        GoogleAnalytics.LogEvent("Purchased", "IAP", "RippleTrail");
                        GoogleAnalytics.LogTransaction("RippleTrail", 0.99f, "$", "Trails", "rippletrail", 1);
                    }
                    FlurryAgent.Instance.logEvent("IAP | RippleTrail | Purchased");
                }
                else {
                    if (GoogleAnalytics.instance != null) {
                        GoogleAnalytics.LogEvent("Pirated", "IAP", "RippleTrail");
                    }
                }
                break;
            case "snowflaketrail":
                PlayerPrefs.SetInt("Trail8Unlocked", 1);
                if (OBJCPlugin.IsIAPLegit(receipt)) {
                    if (GoogleAnalytics.instance != null) {
                        GoogleAnalytics.LogEvent("Purchased", "IAP", "SnowflakeTrail");
                        GoogleAnalytics.LogTransaction("SnowflakeTrail", 0.99f, "$", "Trails", "snowflaketrail", 1);
                    }
                    FlurryAgent.Instance.logEvent("IAP | SnowflakeTrail | Purchased");
                }
                else {
                    if (GoogleAnalytics.instance != null) {
                        GoogleAnalytics.LogEvent("Pirated", "IAP", "SnowflakeTrail");
                    }
                }
                break;
            // bronzetrail, silvertrail and goldtrail unlock trails 9, 10 and 11, the ids whose
            // descriptions show medal progress.
            case "bronzetrail":
                PlayerPrefs.SetInt("Trail9Unlocked", 1);
                if (OBJCPlugin.IsIAPLegit(receipt)) {
                    if (GoogleAnalytics.instance != null) {
                        GoogleAnalytics.LogEvent("Purchased", "IAP", "BronzeTrail");
                        GoogleAnalytics.LogTransaction("BronzeTrail", 0.99f, "$", "Trails", "bronzetrail", 1);
                    }
                    FlurryAgent.Instance.logEvent("IAP | BronzeTrail | Purchased");
                }
                else {
                    if (GoogleAnalytics.instance != null) {
                        GoogleAnalytics.LogEvent("Pirated", "IAP", "BronzeTrail");
                    }
                }
                break;
            case "silvertrail":
                PlayerPrefs.SetInt("Trail10Unlocked", 1);
                if (OBJCPlugin.IsIAPLegit(receipt)) {
                    if (GoogleAnalytics.instance != null) {
                        GoogleAnalytics.LogEvent("Purchased", "IAP", "SilverTrail");
                        GoogleAnalytics.LogTransaction("SilverTrail", 0.99f, "$", "Trails", "silvertrail", 1);
                    }
                    FlurryAgent.Instance.logEvent("IAP | SilverTrail | Purchased");
                }
                else {
                    if (GoogleAnalytics.instance != null) {
                        GoogleAnalytics.LogEvent("Pirated", "IAP", "SilverTrail");
                    }
                }
                break;
            case "goldtrail":
                PlayerPrefs.SetInt("Trail11Unlocked", 1);
                if (OBJCPlugin.IsIAPLegit(receipt)) {
                    if (GoogleAnalytics.instance != null) {
                        GoogleAnalytics.LogEvent("Purchased", "IAP", "GoldTrail");
                        GoogleAnalytics.LogTransaction("GoldTrail", 0.99f, "$", "Trails", "goldtrail", 1);
                    }
                    FlurryAgent.Instance.logEvent("IAP | GoldTrail | Purchased");
                }
                else {
                    if (GoogleAnalytics.instance != null) {
                        GoogleAnalytics.LogEvent("Pirated", "IAP", "GoldTrail");
                    }
                }
                break;
            case "rainbowtrail":
                PlayerPrefs.SetInt("Trail12Unlocked", 1);
                if (OBJCPlugin.IsIAPLegit(receipt)) {
                    if (GoogleAnalytics.instance != null) {
                        GoogleAnalytics.LogEvent("Purchased", "IAP", "RainbowTrail");
                        GoogleAnalytics.LogTransaction("RainbowTrail", 0.99f, "$", "Trails", "rainbowtrail", 1);
                    }
                    FlurryAgent.Instance.logEvent("IAP | RainbowTrail | Purchased");
                }
                else {
                    if (GoogleAnalytics.instance != null) {
                        GoogleAnalytics.LogEvent("Pirated", "IAP", "RainbowTrail");
                    }
                }
                break;
            case "cashtrail":
                PlayerPrefs.SetInt("Trail13Unlocked", 1);
                if (OBJCPlugin.IsIAPLegit(receipt)) {
                    if (GoogleAnalytics.instance != null) {
                        GoogleAnalytics.LogEvent("Purchased", "IAP", "CashFlowTrail");
                        GoogleAnalytics.LogTransaction("CashFlowTrail", 0.99f, "$", "Trails", "cashtrail", 1);
                    }
                    FlurryAgent.Instance.logEvent("IAP | CashFlowTrail | Purchased");
                }
                else {
                    if (GoogleAnalytics.instance != null) {
                        GoogleAnalytics.LogEvent("Pirated", "IAP", "CashFlowTrail");
                    }
                }
                break;
            case "bubbletrail":
                PlayerPrefs.SetInt("Trail14Unlocked", 1);
                if (OBJCPlugin.IsIAPLegit(receipt)) {
                    if (GoogleAnalytics.instance != null) {
                        GoogleAnalytics.LogEvent("Purchased", "IAP", "BubbleTrail");
                        GoogleAnalytics.LogTransaction("BubbleTrail", 0.99f, "$", "Trails", "bubbletrail", 1);
                    }
                    FlurryAgent.Instance.logEvent("IAP | BubbleTrail | Purchased");
                }
                else {
                    if (GoogleAnalytics.instance != null) {
                        GoogleAnalytics.LogEvent("Pirated", "IAP", "BubbleTrail");
                    }
                }
                break;
            case "xotrail":
                PlayerPrefs.SetInt("Trail15Unlocked", 1);
                if (OBJCPlugin.IsIAPLegit(receipt)) {
                    if (GoogleAnalytics.instance != null) {
                        GoogleAnalytics.LogEvent("Purchased", "IAP", "XOTrail");
                        GoogleAnalytics.LogTransaction("XOTrail", 0.99f, "$", "Trails", "xotrail", 1);
                    }
                    FlurryAgent.Instance.logEvent("IAP | XOTrail | Purchased");
                }
                else {
                    if (GoogleAnalytics.instance != null) {
                        GoogleAnalytics.LogEvent("Pirated", "IAP", "XOTrail");
                    }
                }
                break;
            case "hextrail":
                PlayerPrefs.SetInt("Trail16Unlocked", 1);
                if (OBJCPlugin.IsIAPLegit(receipt)) {
                    if (GoogleAnalytics.instance != null) {
                        GoogleAnalytics.LogEvent("Purchased", "IAP", "SuperHexTrail");
                        GoogleAnalytics.LogTransaction("SuperHexTrail", 0.99f, "$", "Trails", "hextrail", 1);
                    }
                    FlurryAgent.Instance.logEvent("IAP | SuperHexTrail | Purchased");
                }
                else {
                    if (GoogleAnalytics.instance != null) {
                        GoogleAnalytics.LogEvent("Pirated", "IAP", "SuperHexTrail");
                    }
                }
                break;
            case "h2otrail":
                PlayerPrefs.SetInt("Trail17Unlocked", 1);
                if (OBJCPlugin.IsIAPLegit(receipt)) {
                    if (GoogleAnalytics.instance != null) {
                        GoogleAnalytics.LogEvent("Purchased", "IAP", "H2OTrail");
                        GoogleAnalytics.LogTransaction("H2OTrail", 0.99f, "$", "Trails", "h2otrail", 1);
                    }
                    FlurryAgent.Instance.logEvent("IAP | H2OTrail | Purchased");
                }
                else {
                    if (GoogleAnalytics.instance != null) {
                        GoogleAnalytics.LogEvent("Pirated", "IAP", "H2OTrail");
                    }
                }
                break;
            case "magmatrail":
                PlayerPrefs.SetInt("Trail18Unlocked", 1);
                if (OBJCPlugin.IsIAPLegit(receipt)) {
                    if (GoogleAnalytics.instance != null) {
                        GoogleAnalytics.LogEvent("Purchased", "IAP", "MagmaTrail");
                        GoogleAnalytics.LogTransaction("MagmaTrail", 0.99f, "$", "Trails", "magmatrail", 1);
                    }
                    FlurryAgent.Instance.logEvent("IAP | MagmaTrail | Purchased");
                }
                else {
                    if (GoogleAnalytics.instance != null) {
                        GoogleAnalytics.LogEvent("Pirated", "IAP", "MagmaTrail");
                    }
                }
                break;
            case "confettitrail":
                PlayerPrefs.SetInt("Trail19Unlocked", 1);
                if (OBJCPlugin.IsIAPLegit(receipt)) {
                    if (GoogleAnalytics.instance != null) {
                        GoogleAnalytics.LogEvent("Purchased", "IAP", "ConfettiTrail");
                        GoogleAnalytics.LogTransaction("ConfettiTrail", 0.99f, "$", "Trails", "confettitrail", 1);
                    }
                    FlurryAgent.Instance.logEvent("IAP | ConfettiTrail | Purchased");
                }
                else {
                    if (GoogleAnalytics.instance != null) {
                        GoogleAnalytics.LogEvent("Pirated", "IAP", "ConfettiTrail");
                    }
                }
                break;
            case "sawtrail":
                PlayerPrefs.SetInt("Trail20Unlocked", 1);
                if (OBJCPlugin.IsIAPLegit(receipt)) {
                    if (GoogleAnalytics.instance != null) {
                        GoogleAnalytics.LogEvent("Purchased", "IAP", "SawTrail");
                        GoogleAnalytics.LogTransaction("SawTrail", 0.99f, "$", "Trails", "sawtrail", 1);
                    }
                    FlurryAgent.Instance.logEvent("IAP | SawTrail | Purchased");
                }
                else {
                    if (GoogleAnalytics.instance != null) {
                        GoogleAnalytics.LogEvent("Pirated", "IAP", "SawTrail");
                    }
                }
                break;
            case "bwtrail":
                PlayerPrefs.SetInt("Trail21Unlocked", 1);
                if (OBJCPlugin.IsIAPLegit(receipt)) {
                    if (GoogleAnalytics.instance != null) {
                        GoogleAnalytics.LogEvent("Purchased", "IAP", "BlackAndWhiteTrail");
                        GoogleAnalytics.LogTransaction("BlackAndWhiteTrail", 0.99f, "$", "Trails", "bwtrail", 1);
                    }
                    FlurryAgent.Instance.logEvent("IAP | BlackAndWhiteTrail | Purchased");
                }
                else {
                    if (GoogleAnalytics.instance != null) {
                        GoogleAnalytics.LogEvent("Pirated", "IAP", "BlackAndWhiteTrail");
                    }
                }
                break;
            case "3dtrail":
                PlayerPrefs.SetInt("Trail22Unlocked", 1);
                if (OBJCPlugin.IsIAPLegit(receipt)) {
                    if (GoogleAnalytics.instance != null) {
                        GoogleAnalytics.LogEvent("Purchased", "IAP", "3DTrail");
                        GoogleAnalytics.LogTransaction("3DTrail", 0.99f, "$", "Trails", "3dtrail", 1);
                    }
                    FlurryAgent.Instance.logEvent("IAP | 3DTrail | Purchased");
                }
                else {
                    if (GoogleAnalytics.instance != null) {
                        GoogleAnalytics.LogEvent("Pirated", "IAP", "3DTrail");
                    }
                }
                break;
            // No product unlocks trail 23; the keys jump from Trail22Unlocked (3dtrail) to
            // Trail24Unlocked (smoketrail).
            case "smoketrail":
                PlayerPrefs.SetInt("Trail24Unlocked", 1);
                if (OBJCPlugin.IsIAPLegit(receipt)) {
                    if (GoogleAnalytics.instance != null) {
                        GoogleAnalytics.LogEvent("Purchased", "IAP", "SmokeyTrail");
                        GoogleAnalytics.LogTransaction("SmokeyTrail", 0.99f, "$", "Trails", "smoketrail", 1);
                    }
                    FlurryAgent.Instance.logEvent("IAP | SmokeyTrail | Purchased");
                }
                else {
                    if (GoogleAnalytics.instance != null) {
                        GoogleAnalytics.LogEvent("Pirated", "IAP", "SmokeyTrail");
                    }
                }
                break;
            case "inktrail":
                PlayerPrefs.SetInt("Trail25Unlocked", 1);
                if (OBJCPlugin.IsIAPLegit(receipt)) {
                    if (GoogleAnalytics.instance != null) {
                        GoogleAnalytics.LogEvent("Purchased", "IAP", "InkedTrail");
                        GoogleAnalytics.LogTransaction("InkedTrail", 0.99f, "$", "Trails", "inktrail", 1);
                    }
                    FlurryAgent.Instance.logEvent("IAP | InkedTrail | Purchased");
                }
                else {
                    if (GoogleAnalytics.instance != null) {
                        GoogleAnalytics.LogEvent("Pirated", "IAP", "InkedTrail");
                    }
                }
                break;
            case "pixeltrail":
                PlayerPrefs.SetInt("Trail26Unlocked", 1);
                if (OBJCPlugin.IsIAPLegit(receipt)) {
                    if (GoogleAnalytics.instance != null) {
                        GoogleAnalytics.LogEvent("Purchased", "IAP", "PixelTrail");
                        GoogleAnalytics.LogTransaction("PixelTrail", 0.99f, "$", "Trails", "pixeltrail", 1);
                    }
                    FlurryAgent.Instance.logEvent("IAP | PixelTrail | Purchased");
                }
                else {
                    if (GoogleAnalytics.instance != null) {
                        GoogleAnalytics.LogEvent("Pirated", "IAP", "PixelTrail");
                    }
                }
                break;
            case "binarytrail":
                PlayerPrefs.SetInt("Trail27Unlocked", 1);
                if (OBJCPlugin.IsIAPLegit(receipt)) {
                    if (GoogleAnalytics.instance != null) {
                        GoogleAnalytics.LogEvent("Purchased", "IAP", "BinaryTrail");
                        GoogleAnalytics.LogTransaction("BinaryTrail", 0.99f, "$", "Trails", "binarytrail", 1);
                    }
                    FlurryAgent.Instance.logEvent("IAP | BinaryTrail | Purchased");
                }
                else {
                    if (GoogleAnalytics.instance != null) {
                        GoogleAnalytics.LogEvent("Pirated", "IAP", "BinaryTrail");
                    }
                }
                break;
            case "bftrail":
                PlayerPrefs.SetInt("Trail28Unlocked", 1);
                if (OBJCPlugin.IsIAPLegit(receipt)) {
                    if (GoogleAnalytics.instance != null) {
                        GoogleAnalytics.LogEvent("Purchased", "IAP", "ButterflyTrail");
                        GoogleAnalytics.LogTransaction("ButterflyTrail", 0.99f, "$", "Trails", "bftrail", 1);
                    }
                    FlurryAgent.Instance.logEvent("IAP | ButterflyTrail | Purchased");
                }
                else {
                    if (GoogleAnalytics.instance != null) {
                        GoogleAnalytics.LogEvent("Pirated", "IAP", "ButterflyTrail");
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Takes a confirmation string for the unlock-all item. Only exactly "approved" plays the
    /// sound, logs a 14.99 transaction and sets AllTrailsUnlocked; any other value, null included,
    /// logs a PirateAttempt event. Either way the working panel is hidden. It sets no
    /// MadeAnyPurchase and does not call PlayerPrefs.Save, both of which IAPPurchaseComplete does.
    /// </summary>
    void UnlockAllCallback(string confirm) {
        if (confirm == "approved") {
            // The sound plays when the Sound preference is 0, its default, so 0 means sound on;
            // the same test appears in every handler below.
            if (PlayerPrefs.GetInt("Sound", 0) == 0) {
                controller.menuTrans.Play();
            }
            if (GoogleAnalytics.instance != null) {
                GoogleAnalytics.LogEvent("Purchased", "IAP", "UnlockAllTrails");
                GoogleAnalytics.LogTransaction("UnlockAllTrails", 14.99f, "$", "Trails", "unlocktrails", 1);
            }
            PlayerPrefs.SetInt("AllTrailsUnlocked", 1);
        }
        else {
            if (GoogleAnalytics.instance != null) {
                GoogleAnalytics.LogEvent("PirateAttempt", "IAP", "UnlockAllTrails");
            }
        }
        controller.workingPanel.SetActive(false);
    }

    /// <summary>
    /// Unibiller callback for a finished purchase. It plays the sound, switches on the item id
    /// (each product is listed with and without a gp_ prefix, and both take the same path), writes
    /// the unlock keys, saves, posts a notification, detaches the three handlers and closes the
    /// detail.
    /// </summary>
    void IAPPurchaseComplete(PurchaseEvent purchase) {
        if (PlayerPrefs.GetInt("Sound", 0) == 0) {
            controller.menuTrans.Play();
        }
        switch (purchase.PurchasedItem.Id) {
            case "gp_unlocktrails":
            case "unlocktrails":
                // For unlock-all the receipt check only decides which analytics event is sent;
                // AllTrailsUnlocked and MadeAnyPurchase are set on both branches.
                if (OBJCPlugin.IsIAPLegit(purchase.Receipt)) {
                    if (GoogleAnalytics.instance != null) {
                        GoogleAnalytics.LogEvent("Purchased", "IAP", "UnlockAllTrails");
                        GoogleAnalytics.LogTransaction("UnlockAllTrails", 14.99f, "$", "Trails", "unlocktrails", 1);
                    }
                }
                else {
                    if (GoogleAnalytics.instance != null) {
                        GoogleAnalytics.LogEvent("Pirated", "IAP", "UnlockAllTrails");
                    }
                }
                // MadeAnyPurchase is set here for unlock-all just as in every single-trail case.
                PlayerPrefs.SetInt("MadeAnyPurchase", 1);
                PlayerPrefs.SetInt("AllTrailsUnlocked", 1);
                break;
            case "gp_triangletrail":
            case "triangletrail":
                // Single-trail cases set the unlock key and MadeAnyPurchase before PostAnalytic,
                // which sets the same key again and does the receipt-dependent reporting. The
                // unlock itself does not depend on the receipt check.
                PlayerPrefs.SetInt("Trail3Unlocked", 1);
                PlayerPrefs.SetInt("MadeAnyPurchase", 1);
                PostAnalytic("triangletrail", purchase.Receipt);
                break;
            case "gp_squaretrail":
            case "squaretrail":
                PlayerPrefs.SetInt("Trail2Unlocked", 1);
                PlayerPrefs.SetInt("MadeAnyPurchase", 1);
                PostAnalytic("squaretrail", purchase.Receipt);
                break;
            case "gp_tripletrail":
            case "tripletrail":
                PlayerPrefs.SetInt("Trail4Unlocked", 1);
                PlayerPrefs.SetInt("MadeAnyPurchase", 1);
                PostAnalytic("tripletrail", purchase.Receipt);
                break;
            case "gp_sparketrail":
            case "sparketrail":
                PlayerPrefs.SetInt("Trail5Unlocked", 1);
                PlayerPrefs.SetInt("MadeAnyPurchase", 1);
                PostAnalytic("sparketrail", purchase.Receipt);
                break;
            case "gp_hearttrail":
            case "hearttrail":
                PlayerPrefs.SetInt("Trail6Unlocked", 1);
                PlayerPrefs.SetInt("MadeAnyPurchase", 1);
                PostAnalytic("hearttrail", purchase.Receipt);
                break;
            case "gp_rippletrail":
            case "rippletrail":
                PlayerPrefs.SetInt("Trail7Unlocked", 1);
                PlayerPrefs.SetInt("MadeAnyPurchase", 1);
                PostAnalytic("rippletrail", purchase.Receipt);
                break;
            case "gp_snowflaketrail":
            case "snowflaketrail":
                PlayerPrefs.SetInt("Trail8Unlocked", 1);
                PlayerPrefs.SetInt("MadeAnyPurchase", 1);
                PostAnalytic("snowflaketrail", purchase.Receipt);
                break;
            case "gp_bronzetrail":
            case "bronzetrail":
                PlayerPrefs.SetInt("Trail9Unlocked", 1);
                PlayerPrefs.SetInt("MadeAnyPurchase", 1);
                PostAnalytic("bronzetrail", purchase.Receipt);
                break;
            case "gp_silvertrail":
            case "silvertrail":
                PlayerPrefs.SetInt("Trail10Unlocked", 1);
                PlayerPrefs.SetInt("MadeAnyPurchase", 1);
                PostAnalytic("silvertrail", purchase.Receipt);
                break;
            case "gp_goldtrail":
            case "goldtrail":
                PlayerPrefs.SetInt("Trail11Unlocked", 1);
                PlayerPrefs.SetInt("MadeAnyPurchase", 1);
                PostAnalytic("goldtrail", purchase.Receipt);
                break;
            case "gp_rainbowtrail":
            case "rainbowtrail":
                PlayerPrefs.SetInt("Trail12Unlocked", 1);
                PlayerPrefs.SetInt("MadeAnyPurchase", 1);
                PostAnalytic("rainbowtrail", purchase.Receipt);
                break;
            case "gp_cashtrail":
            case "cashtrail":
                PlayerPrefs.SetInt("Trail13Unlocked", 1);
                PlayerPrefs.SetInt("MadeAnyPurchase", 1);
                PostAnalytic("cashtrail", purchase.Receipt);
                break;
            case "gp_bubbletrail":
            case "bubbletrail":
                PlayerPrefs.SetInt("Trail14Unlocked", 1);
                PlayerPrefs.SetInt("MadeAnyPurchase", 1);
                PostAnalytic("bubbletrail", purchase.Receipt);
                break;
            case "gp_xotrail":
            case "xotrail":
                PlayerPrefs.SetInt("Trail15Unlocked", 1);
                PlayerPrefs.SetInt("MadeAnyPurchase", 1);
                PostAnalytic("xotrail", purchase.Receipt);
                break;
            case "gp_hextrail":
            case "hextrail":
                PlayerPrefs.SetInt("Trail16Unlocked", 1);
                PlayerPrefs.SetInt("MadeAnyPurchase", 1);
                PostAnalytic("hextrail", purchase.Receipt);
                break;
            case "gp_h2otrail":
            case "h2otrail":
                PlayerPrefs.SetInt("Trail17Unlocked", 1);
                PlayerPrefs.SetInt("MadeAnyPurchase", 1);
                PostAnalytic("h2otrail", purchase.Receipt);
                break;
            case "gp_magmatrail":
            case "magmatrail":
                PlayerPrefs.SetInt("Trail18Unlocked", 1);
                PlayerPrefs.SetInt("MadeAnyPurchase", 1);
                PostAnalytic("magmatrail", purchase.Receipt);
                break;
            case "gp_confettitrail":
            case "confettitrail":
                PlayerPrefs.SetInt("Trail19Unlocked", 1);
                PlayerPrefs.SetInt("MadeAnyPurchase", 1);
                PostAnalytic("confettitrail", purchase.Receipt);
                break;
            case "gp_sawtrail":
            case "sawtrail":
                PlayerPrefs.SetInt("Trail20Unlocked", 1);
                PlayerPrefs.SetInt("MadeAnyPurchase", 1);
                PostAnalytic("sawtrail", purchase.Receipt);
                break;
            case "gp_bwtrail":
            case "bwtrail":
                PlayerPrefs.SetInt("Trail21Unlocked", 1);
                PlayerPrefs.SetInt("MadeAnyPurchase", 1);
                PostAnalytic("bwtrail", purchase.Receipt);
                break;
            case "gp_3dtrail":
            case "3dtrail":
                PlayerPrefs.SetInt("Trail22Unlocked", 1);
                PlayerPrefs.SetInt("MadeAnyPurchase", 1);
                PostAnalytic("3dtrail", purchase.Receipt);
                break;
            case "gp_smoketrail":
            case "smoketrail":
                PlayerPrefs.SetInt("Trail24Unlocked", 1);
                PlayerPrefs.SetInt("MadeAnyPurchase", 1);
                PostAnalytic("smoketrail", purchase.Receipt);
                break;
            case "gp_inktrail":
            case "inktrail":
                PlayerPrefs.SetInt("Trail25Unlocked", 1);
                PlayerPrefs.SetInt("MadeAnyPurchase", 1);
                PostAnalytic("inktrail", purchase.Receipt);
                break;
            case "gp_pixeltrail":
            case "pixeltrail":
                PlayerPrefs.SetInt("Trail26Unlocked", 1);
                PlayerPrefs.SetInt("MadeAnyPurchase", 1);
                PostAnalytic("pixeltrail", purchase.Receipt);
                break;
            case "gp_binarytrail":
            case "binarytrail":
                PlayerPrefs.SetInt("Trail27Unlocked", 1);
                PlayerPrefs.SetInt("MadeAnyPurchase", 1);
                PostAnalytic("binarytrail", purchase.Receipt);
                break;
            case "gp_bftrail":
            case "bftrail":
                PlayerPrefs.SetInt("Trail28Unlocked", 1);
                PlayerPrefs.SetInt("MadeAnyPurchase", 1);
                PostAnalytic("bftrail", purchase.Receipt);
                break;
        }
        // Save writes the keys set above to storage. An id that matched no case still reaches this
        // line and everything after it.
        PlayerPrefs.Save();
        // The notification is skipped for ids containing unlock, so unlocktrails and
        // gp_unlocktrails get none while single trails get one. Any other id that matched no case
        // still shows it.
        if (!purchase.PurchasedItem.Id.Contains("unlock")) {
            NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Trophy_Unlocked"), "trail", false);
        }
        // Detaches the handlers that UnlockAllPressed or ButtonPressed attached, so the next
        // purchase starts with exactly one subscription each.
        Unibiller.onPurchaseCompleteEvent -= IAPPurchaseComplete;
        Unibiller.onPurchaseFailed -= IAPPurchaseFailed;
        Unibiller.onPurchaseCancelled -= IAPPurchaseCancelled;

        // Both the single-trail and the unlock-all paths end by hiding the back control and
        // closing the detail panel.
        controller.HideUBack();
        tcontroller.DetailClosed();
    }

    /// <summary>
    /// On failure only the subscriptions are removed: nothing is unlocked, no event is logged and
    /// the panel stays open as it was.
    /// </summary>
    void IAPPurchaseFailed(PurchasableItem item) {
        Unibiller.onPurchaseCompleteEvent -= IAPPurchaseComplete;
        Unibiller.onPurchaseFailed -= IAPPurchaseFailed;
        Unibiller.onPurchaseCancelled -= IAPPurchaseCancelled;
    }

    /// <summary>
    /// Logs a Cancelled event named after the product, matching ids with and without gp_, then
    /// detaches the three handlers. Nothing is unlocked and the panel stays open. An unknown id
    /// logs nothing but still detaches.
    /// </summary>
    void IAPPurchaseCancelled(PurchasableItem item) {
        switch (item.Id) {
            case "gp_unlocktrails":
            case "unlocktrails":
                if (GoogleAnalytics.instance != null) {
                    GoogleAnalytics.LogEvent("Cancelled", "IAP", "UnlockAllTrails");
                }
                break;
            case "gp_triangletrail":
            case "triangletrail":
                if (GoogleAnalytics.instance != null) {
                    GoogleAnalytics.LogEvent("Cancelled", "IAP", "TriangleTrail");
                }
                break;
            case "gp_squaretrail":
            case "squaretrail":
                if (GoogleAnalytics.instance != null) {
                    GoogleAnalytics.LogEvent("Cancelled", "IAP", "SquareTrail");
                }
                break;
            case "gp_tripletrail":
            case "tripletrail":
                if (GoogleAnalytics.instance != null) {
                    GoogleAnalytics.LogEvent("Cancelled", "IAP", "TripleThreatTrail");
                }
                break;
            case "gp_sparketrail":
            case "sparketrail":
                if (GoogleAnalytics.instance != null) {
                    GoogleAnalytics.LogEvent("Cancelled", "IAP", "SparkleTrail");
                }
                break;
            case "gp_hearttrail":
            case "hearttrail":
                if (GoogleAnalytics.instance != null) {
                    GoogleAnalytics.LogEvent("Cancelled", "IAP", "HeartTrail");
                }
                break;
            case "gp_rippletrail":
            case "rippletrail":
                if (GoogleAnalytics.instance != null) {
                    GoogleAnalytics.LogEvent("Cancelled", "IAP", "RippleTrail");
                }
                break;
            case "gp_snowflaketrail":
            case "snowflaketrail":
                if (GoogleAnalytics.instance != null) {
                    GoogleAnalytics.LogEvent("Cancelled", "IAP", "SnowflakeTrail");
                }
                break;
            case "gp_bronzetrail":
            case "bronzetrail":
                if (GoogleAnalytics.instance != null) {
                    GoogleAnalytics.LogEvent("Cancelled", "IAP", "BronzeTrail");
                }
                break;
            case "gp_silvertrail":
            case "silvertrail":
                if (GoogleAnalytics.instance != null) {
                    GoogleAnalytics.LogEvent("Cancelled", "IAP", "SilverTrail");
                }
                break;
            case "gp_goldtrail":
            case "goldtrail":
                if (GoogleAnalytics.instance != null) {
                    GoogleAnalytics.LogEvent("Cancelled", "IAP", "GoldTrail");
                }
                break;
            case "gp_rainbowtrail":
            case "rainbowtrail":
                if (GoogleAnalytics.instance != null) {
                    GoogleAnalytics.LogEvent("Cancelled", "IAP", "RainbowTrail");
                }
                break;
            case "gp_cashtrail":
            case "cashtrail":
                if (GoogleAnalytics.instance != null) {
                    GoogleAnalytics.LogEvent("Cancelled", "IAP", "CashFlowTrail");
                }
                break;
            case "gp_bubbletrail":
            case "bubbletrail":
                if (GoogleAnalytics.instance != null) {
                    GoogleAnalytics.LogEvent("Cancelled", "IAP", "BubbleTrail");
                }
                break;
            case "gp_xotrail":
            case "xotrail":
                if (GoogleAnalytics.instance != null) {
                    GoogleAnalytics.LogEvent("Cancelled", "IAP", "XOTrail");
                }
                break;
            case "gp_hextrail":
            case "hextrail":
                if (GoogleAnalytics.instance != null) {
                    GoogleAnalytics.LogEvent("Cancelled", "IAP", "SuperHexTrail");
                }
                break;
            case "gp_h2otrail":
            case "h2otrail":
                if (GoogleAnalytics.instance != null) {
                    GoogleAnalytics.LogEvent("Cancelled", "IAP", "H2OTrail");
                }
                break;
            case "gp_magmatrail":
            case "magmatrail":
                if (GoogleAnalytics.instance != null) {
                    GoogleAnalytics.LogEvent("Cancelled", "IAP", "MagmaTrail");
                }
                break;
            case "gp_confettitrail":
            case "confettitrail":
                if (GoogleAnalytics.instance != null) {
                    GoogleAnalytics.LogEvent("Cancelled", "IAP", "ConfettiTrail");
                }
                break;
            case "gp_sawtrail":
            case "sawtrail":
                if (GoogleAnalytics.instance != null) {
                    GoogleAnalytics.LogEvent("Cancelled", "IAP", "SawTrail");
                }
                break;
            case "gp_bwtrail":
            case "bwtrail":
                if (GoogleAnalytics.instance != null) {
                    GoogleAnalytics.LogEvent("Cancelled", "IAP", "BlackAndWhiteTrail");
                }
                break;
            case "gp_3dtrail":
            case "3dtrail":
                if (GoogleAnalytics.instance != null) {
                    GoogleAnalytics.LogEvent("Cancelled", "IAP", "3DTrail");
                }
                break;
            case "gp_smoketrail":
            case "smoketrail":
                if (GoogleAnalytics.instance != null) {
                    GoogleAnalytics.LogEvent("Cancelled", "IAP", "SmokeyTrail");
                }
                break;
            case "gp_inktrail":
            case "inktrail":
                if (GoogleAnalytics.instance != null) {
                    GoogleAnalytics.LogEvent("Cancelled", "IAP", "InkedTrail");
                }
                break;
            case "gp_pixeltrail":
            case "pixeltrail":
                if (GoogleAnalytics.instance != null) {
                    GoogleAnalytics.LogEvent("Cancelled", "IAP", "PixelTrail");
                }
                break;
            case "gp_binarytrail":
            case "binarytrail":
                if (GoogleAnalytics.instance != null) {
                    GoogleAnalytics.LogEvent("Cancelled", "IAP", "BinaryTrail");
                }
                break;
            case "gp_bftrail":
            case "bftrail":
                if (GoogleAnalytics.instance != null) {
                    GoogleAnalytics.LogEvent("Cancelled", "IAP", "ButterflyTrail");
                }
                break;
        }

        // Same detach as in the other two handlers; whichever of the three runs first removes all
        // of them, so each purchase is answered by one handler.
        Unibiller.onPurchaseCompleteEvent -= IAPPurchaseComplete;
        Unibiller.onPurchaseFailed -= IAPPurchaseFailed;
        Unibiller.onPurchaseCancelled -= IAPPurchaseCancelled;
    }

    /// <summary>
    /// Confirmation handler for trail 3 keyed on a string. Only exactly "approved" plays the sound
    /// when Sound is 0, posts the trophy notification, writes the unlock keys and logs the
    /// purchase; anything else is logged as PirateAttempt. This one also sends a Flurry Pirated
    /// event on that branch, which the other per-trail callbacks do not. PlayerPrefs.Save is not
    /// called.
    /// </summary>
    void TriangleCallback(string confirm) {
        if (confirm == "approved") {
            if (PlayerPrefs.GetInt("Sound", 0) == 0) {
                controller.menuTrans.Play();
            }
            NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Trophy_Unlocked"), "trail", false);
            // Writes the same key IAPPurchaseComplete writes for triangletrail, so the next Init
            // for trail 3 hides the purchase button.
            PlayerPrefs.SetInt("Trail3Unlocked", 1);
            PlayerPrefs.SetInt("MadeAnyPurchase", 1);
            if (GoogleAnalytics.instance != null) {
                GoogleAnalytics.LogEvent("Purchased", "IAP", "TriangleTrail");
                GoogleAnalytics.LogTransaction("TriangleTrail", 0.99f, "$", "Trails", "triangletrail", 1);
            }
            FlurryAgent.Instance.logEvent("IAP | TriangleTrail | Purchased");
        }
        else {
            if (GoogleAnalytics.instance != null) {
                GoogleAnalytics.LogEvent("PirateAttempt", "IAP", "TriangleTrail");
            }
            FlurryAgent.Instance.logEvent("IAP | TriangleTrail | Pirated");
        }
        // These three run on both branches, so a rejected confirmation still hides the working
        // panel and closes the detail.
        controller.workingPanel.SetActive(false);
        controller.HideUBack();
        tcontroller.DetailClosed();
    }

    /// <summary>
    /// Same flow as TriangleCallback for trail 2 (squaretrail), without a Flurry event on the
    /// rejected branch.
    /// </summary>
    void SquareCallback(string confirm) {
        if (confirm == "approved") {
            if (PlayerPrefs.GetInt("Sound", 0) == 0) {
                controller.menuTrans.Play();
            }
            NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Trophy_Unlocked"), "trail", false);
            // Trail 2's key, matching the squaretrail case in IAPPurchaseComplete and
            // PostAnalytic.
            PlayerPrefs.SetInt("Trail2Unlocked", 1);
            PlayerPrefs.SetInt("MadeAnyPurchase", 1);
            if (GoogleAnalytics.instance != null) {
                GoogleAnalytics.LogEvent("Purchased", "IAP", "SquareTrail");
                GoogleAnalytics.LogTransaction("SquareTrail", 0.99f, "$", "Trails", "squaretrail", 1);
            }
            FlurryAgent.Instance.logEvent("IAP | SquareTrail | Purchased");
        }
        else {
            if (GoogleAnalytics.instance != null) {
                GoogleAnalytics.LogEvent("PirateAttempt", "IAP", "SquareTrail");
            }
        }
        controller.workingPanel.SetActive(false);
        controller.HideUBack();
        tcontroller.DetailClosed();
    }

    /// <summary>
    /// Same flow for trail 4. The transaction SKU reported here is triplethreattrail, while
    /// PostAnalytic reports tripletrail for the same trail.
    /// </summary>
    void TripleCallback(string confirm) {
        if (confirm == "approved") {
            if (PlayerPrefs.GetInt("Sound", 0) == 0) {
                controller.menuTrans.Play();
            }
            NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Trophy_Unlocked"), "trail", false);
            PlayerPrefs.SetInt("Trail4Unlocked", 1);
            PlayerPrefs.SetInt("MadeAnyPurchase", 1);
            if (GoogleAnalytics.instance != null) {
                GoogleAnalytics.LogEvent("Purchased", "IAP", "TripleThreatTrail");
                GoogleAnalytics.LogTransaction("TripleThreatTrail", 0.99f, "$", "Trails", "triplethreattrail", 1);
            }
            FlurryAgent.Instance.logEvent("IAP | TripleThreatTrail | Purchased");
        }
        else {
            if (GoogleAnalytics.instance != null) {
                GoogleAnalytics.LogEvent("PirateAttempt", "IAP", "TripleThreatTrail");
            }
        }
        controller.workingPanel.SetActive(false);
        controller.HideUBack();
        tcontroller.DetailClosed();
    }

    /// <summary>
    /// Same flow for trail 5. It reports the SKU sparkletrail, while the id handled in
    /// IAPPurchaseComplete and PostAnalytic is sparketrail.
    /// </summary>
    void SparkleCallback(string confirm) {
        if (confirm == "approved") {
            if (PlayerPrefs.GetInt("Sound", 0) == 0) {
                controller.menuTrans.Play();
            }
            NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Trophy_Unlocked"), "trail", false);
            PlayerPrefs.SetInt("Trail5Unlocked", 1);
            PlayerPrefs.SetInt("MadeAnyPurchase", 1);
            if (GoogleAnalytics.instance != null) {
                GoogleAnalytics.LogEvent("Purchased", "IAP", "SparkleTrail");
                GoogleAnalytics.LogTransaction("SparkleTrail", 0.99f, "$", "Trails", "sparkletrail", 1);
            }
            FlurryAgent.Instance.logEvent("IAP | SparkleTrail | Purchased");
        }
        else {
            if (GoogleAnalytics.instance != null) {
                GoogleAnalytics.LogEvent("PirateAttempt", "IAP", "SparkleTrail");
            }
        }
        controller.workingPanel.SetActive(false);
        controller.HideUBack();
        tcontroller.DetailClosed();
    }

    /// <summary>
    /// Same flow for trail 6, the trail whose title Init shows without localization.
    /// </summary>
    void HeartCallback(string confirm) {
        if (confirm == "approved") {
            if (PlayerPrefs.GetInt("Sound", 0) == 0) {
                controller.menuTrans.Play();
            }
            NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Trophy_Unlocked"), "trail", false);
            PlayerPrefs.SetInt("Trail6Unlocked", 1);
            PlayerPrefs.SetInt("MadeAnyPurchase", 1);
            if (GoogleAnalytics.instance != null) {
                GoogleAnalytics.LogEvent("Purchased", "IAP", "HeartTrail");
                GoogleAnalytics.LogTransaction("HeartTrail", 0.99f, "$", "Trails", "hearttrail", 1);
            }
            FlurryAgent.Instance.logEvent("IAP | HeartTrail | Purchased");
        }
        else {
            if (GoogleAnalytics.instance != null) {
                GoogleAnalytics.LogEvent("PirateAttempt", "IAP", "HeartTrail");
            }
        }
        controller.workingPanel.SetActive(false);
        controller.HideUBack();
        tcontroller.DetailClosed();
    }

    /// <summary>
    /// Same flow for trail 7, one of the ids Init scales to 400.
    /// </summary>
    void RippleCallback(string confirm) {
        if (confirm == "approved") {
            if (PlayerPrefs.GetInt("Sound", 0) == 0) {
                controller.menuTrans.Play();
            }
            NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Trophy_Unlocked"), "trail", false);
            PlayerPrefs.SetInt("Trail7Unlocked", 1);
            PlayerPrefs.SetInt("MadeAnyPurchase", 1);
            if (GoogleAnalytics.instance != null) {
                GoogleAnalytics.LogEvent("Purchased", "IAP", "RippleTrail");
                GoogleAnalytics.LogTransaction("RippleTrail", 0.99f, "$", "Trails", "rippletrail", 1);
            }
            FlurryAgent.Instance.logEvent("IAP | RippleTrail | Purchased");
        }
        else {
            if (GoogleAnalytics.instance != null) {
                GoogleAnalytics.LogEvent("PirateAttempt", "IAP", "RippleTrail");
            }
        }
        controller.workingPanel.SetActive(false);
        controller.HideUBack();
        tcontroller.DetailClosed();
    }

    /// <summary>
    /// Same flow for trail 8. The transaction SKU here is snowtrail, while PostAnalytic uses
    /// snowflaketrail.
    /// </summary>
    void SnowCallback(string confirm) {
        if (confirm == "approved") {
            if (PlayerPrefs.GetInt("Sound", 0) == 0) {
                controller.menuTrans.Play();
            }
            NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Trophy_Unlocked"), "trail", false);
            PlayerPrefs.SetInt("Trail8Unlocked", 1);
            PlayerPrefs.SetInt("MadeAnyPurchase", 1);
            if (GoogleAnalytics.instance != null) {
                GoogleAnalytics.LogEvent("Purchased", "IAP", "SnowflakeTrail");
                GoogleAnalytics.LogTransaction("SnowflakeTrail", 0.99f, "$", "Trails", "snowtrail", 1);
            }
            FlurryAgent.Instance.logEvent("IAP | SnowflakeTrail | Purchased");
        }
        else {
            if (GoogleAnalytics.instance != null) {
                GoogleAnalytics.LogEvent("PirateAttempt", "IAP", "SnowflakeTrail");
            }
        }
        controller.workingPanel.SetActive(false);
        controller.HideUBack();
        tcontroller.DetailClosed();
    }

    /// <summary>
    /// Same flow for trail 9, whose description shows progress over all medals.
    /// </summary>
    void BronzeCallback(string confirm) {
        if (confirm == "approved") {
            if (PlayerPrefs.GetInt("Sound", 0) == 0) {
                controller.menuTrans.Play();
            }
            NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Trophy_Unlocked"), "trail", false);
            PlayerPrefs.SetInt("Trail9Unlocked", 1);
            PlayerPrefs.SetInt("MadeAnyPurchase", 1);
            if (GoogleAnalytics.instance != null) {
                GoogleAnalytics.LogEvent("Purchased", "IAP", "BronzeTrail");
                GoogleAnalytics.LogTransaction("BronzeTrail", 0.99f, "$", "Trails", "bronzetrail", 1);
            }
            FlurryAgent.Instance.logEvent("IAP | BronzeTrail | Purchased");
        }
        else {
            if (GoogleAnalytics.instance != null) {
                GoogleAnalytics.LogEvent("PirateAttempt", "IAP", "BronzeTrail");
            }
        }
        controller.workingPanel.SetActive(false);
        controller.HideUBack();
        tcontroller.DetailClosed();
    }

    /// <summary>
    /// Same flow for trail 10, whose description counts silver and gold medals.
    /// </summary>
    void SilverCallback(string confirm) {
        if (confirm == "approved") {
            if (PlayerPrefs.GetInt("Sound", 0) == 0) {
                controller.menuTrans.Play();
            }
            NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Trophy_Unlocked"), "trail", false);
            PlayerPrefs.SetInt("Trail10Unlocked", 1);
            PlayerPrefs.SetInt("MadeAnyPurchase", 1);
            if (GoogleAnalytics.instance != null) {
                GoogleAnalytics.LogEvent("Purchased", "IAP", "SilverTrail");
                GoogleAnalytics.LogTransaction("SilverTrail", 0.99f, "$", "Trails", "silvertrail", 1);
            }
            FlurryAgent.Instance.logEvent("IAP | SilverTrail | Purchased");
        }
        else {
            if (GoogleAnalytics.instance != null) {
                GoogleAnalytics.LogEvent("PirateAttempt", "IAP", "SilverTrail");
            }
        }
        controller.workingPanel.SetActive(false);
        controller.HideUBack();
        tcontroller.DetailClosed();
    }

    /// <summary>
    /// Same flow for trail 11, whose description counts gold medals only.
    /// </summary>
    void GoldCallback(string confirm) {
        if (confirm == "approved") {
            if (PlayerPrefs.GetInt("Sound", 0) == 0) {
                controller.menuTrans.Play();
            }
            NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Trophy_Unlocked"), "trail", false);
            PlayerPrefs.SetInt("Trail11Unlocked", 1);
            PlayerPrefs.SetInt("MadeAnyPurchase", 1);
            if (GoogleAnalytics.instance != null) {
                GoogleAnalytics.LogEvent("Purchased", "IAP", "GoldTrail");
                GoogleAnalytics.LogTransaction("GoldTrail", 0.99f, "$", "Trails", "goldtrail", 1);
            }
            FlurryAgent.Instance.logEvent("IAP | GoldTrail | Purchased");
        }
        else {
            if (GoogleAnalytics.instance != null) {
                GoogleAnalytics.LogEvent("PirateAttempt", "IAP", "GoldTrail");
            }
        }
        controller.workingPanel.SetActive(false);
        controller.HideUBack();
        tcontroller.DetailClosed();
    }

    /// <summary>
    /// Same flow for trail 12, a chapter trail whose description gets chapter 6.
    /// </summary>
    void RainbowCallback(string confirm) {
        if (confirm == "approved") {
            if (PlayerPrefs.GetInt("Sound", 0) == 0) {
                controller.menuTrans.Play();
            }
            NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Trophy_Unlocked"), "trail", false);
            PlayerPrefs.SetInt("Trail12Unlocked", 1);
            PlayerPrefs.SetInt("MadeAnyPurchase", 1);
            if (GoogleAnalytics.instance != null) {
                GoogleAnalytics.LogEvent("Purchased", "IAP", "RainbowTrail");
                GoogleAnalytics.LogTransaction("RainbowTrail", 0.99f, "$", "Trails", "rainbowtrail", 1);
            }
            FlurryAgent.Instance.logEvent("IAP | RainbowTrail | Purchased");
        }
        else {
            if (GoogleAnalytics.instance != null) {
                GoogleAnalytics.LogEvent("PirateAttempt", "IAP", "RainbowTrail");
            }
        }
        controller.workingPanel.SetActive(false);
        controller.HideUBack();
        tcontroller.DetailClosed();
    }

    /// <summary>
    /// Same flow for trail 13. Its events are named CashTrail here, while PostAnalytic and
    /// IAPPurchaseCancelled use CashFlowTrail.
    /// </summary>
    void CashCallback(string confirm) {
        if (confirm == "approved") {
            if (PlayerPrefs.GetInt("Sound", 0) == 0) {
                controller.menuTrans.Play();
            }
            NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Trophy_Unlocked"), "trail", false);
            PlayerPrefs.SetInt("Trail13Unlocked", 1);
            PlayerPrefs.SetInt("MadeAnyPurchase", 1);
            if (GoogleAnalytics.instance != null) {
                GoogleAnalytics.LogEvent("Purchased", "IAP", "CashTrail");
                GoogleAnalytics.LogTransaction("CashTrail", 0.99f, "$", "Trails", "cashtrail", 1);
            }
            FlurryAgent.Instance.logEvent("IAP | CashTrail | Purchased");
        }
        else {
            if (GoogleAnalytics.instance != null) {
                GoogleAnalytics.LogEvent("PirateAttempt", "IAP", "CashTrail");
            }
        }
        controller.workingPanel.SetActive(false);
        controller.HideUBack();
        tcontroller.DetailClosed();
    }

    /// <summary>
    /// Same flow for trail 14 (bubbletrail).
    /// </summary>
    void BubbleCallback(string confirm) {
        if (confirm == "approved") {
            if (PlayerPrefs.GetInt("Sound", 0) == 0) {
                controller.menuTrans.Play();
            }
            NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Trophy_Unlocked"), "trail", false);
            PlayerPrefs.SetInt("Trail14Unlocked", 1);
            PlayerPrefs.SetInt("MadeAnyPurchase", 1);
            if (GoogleAnalytics.instance != null) {
                GoogleAnalytics.LogEvent("Purchased", "IAP", "BubbleTrail");
                GoogleAnalytics.LogTransaction("BubbleTrail", 0.99f, "$", "Trails", "bubbletrail", 1);
            }
            FlurryAgent.Instance.logEvent("IAP | BubbleTrail | Purchased");
        }
        else {
            if (GoogleAnalytics.instance != null) {
                GoogleAnalytics.LogEvent("PirateAttempt", "IAP", "BubbleTrail");
            }
        }
        controller.workingPanel.SetActive(false);
        controller.HideUBack();
        tcontroller.DetailClosed();
    }

    /// <summary>
    /// Same flow for trail 15 (xotrail).
    /// </summary>
    void XOCallback(string confirm) {
        if (confirm == "approved") {
            if (PlayerPrefs.GetInt("Sound", 0) == 0) {
                controller.menuTrans.Play();
            }
            NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Trophy_Unlocked"), "trail", false);
            PlayerPrefs.SetInt("Trail15Unlocked", 1);
            PlayerPrefs.SetInt("MadeAnyPurchase", 1);
            if (GoogleAnalytics.instance != null) {
                GoogleAnalytics.LogEvent("Purchased", "IAP", "XOTrail");
                GoogleAnalytics.LogTransaction("XOTrail", 0.99f, "$", "Trails", "xotrail", 1);
            }
            FlurryAgent.Instance.logEvent("IAP | XOTrail | Purchased");
        }
        else {
            if (GoogleAnalytics.instance != null) {
                GoogleAnalytics.LogEvent("PirateAttempt", "IAP", "XOTrail");
            }
        }
        controller.workingPanel.SetActive(false);
        controller.HideUBack();
        tcontroller.DetailClosed();
    }

    /// <summary>
    /// Same flow for trail 16. It is named HexTrail here but SuperHexTrail in PostAnalytic and the
    /// cancel handler.
    /// </summary>
    void HexCallback(string confirm) {
        if (confirm == "approved") {
            if (PlayerPrefs.GetInt("Sound", 0) == 0) {
                controller.menuTrans.Play();
            }
            NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Trophy_Unlocked"), "trail", false);
            PlayerPrefs.SetInt("Trail16Unlocked", 1);
            PlayerPrefs.SetInt("MadeAnyPurchase", 1);
            if (GoogleAnalytics.instance != null) {
                GoogleAnalytics.LogEvent("Purchased", "IAP", "HexTrail");
                GoogleAnalytics.LogTransaction("HexTrail", 0.99f, "$", "Trails", "hextrail", 1);
            }
            FlurryAgent.Instance.logEvent("IAP | HexTrail | Purchased");
        }
        else {
            if (GoogleAnalytics.instance != null) {
                GoogleAnalytics.LogEvent("PirateAttempt", "IAP", "HexTrail");
            }
        }
        controller.workingPanel.SetActive(false);
        controller.HideUBack();
        tcontroller.DetailClosed();
    }

    /// <summary>
    /// Same flow for trail 17 (h2otrail), a chapter trail whose description gets chapter 1.
    /// </summary>
    void H2OCallback(string confirm) {
        if (confirm == "approved") {
            if (PlayerPrefs.GetInt("Sound", 0) == 0) {
                controller.menuTrans.Play();
            }
            NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Trophy_Unlocked"), "trail", false);
            PlayerPrefs.SetInt("Trail17Unlocked", 1);
            PlayerPrefs.SetInt("MadeAnyPurchase", 1);
            if (GoogleAnalytics.instance != null) {
                GoogleAnalytics.LogEvent("Purchased", "IAP", "H2OTrail");
                GoogleAnalytics.LogTransaction("H2OTrail", 0.99f, "$", "Trails", "h2otrail", 1);
            }
            FlurryAgent.Instance.logEvent("IAP | H2OTrail | Purchased");
        }
        else {
            if (GoogleAnalytics.instance != null) {
                GoogleAnalytics.LogEvent("PirateAttempt", "IAP", "H2OTrail");
            }
        }
        controller.workingPanel.SetActive(false);
        controller.HideUBack();
        tcontroller.DetailClosed();
    }

    /// <summary>
    /// Same flow for trail 18 (magmatrail), whose description gets chapter 5.
    /// </summary>
    void MagmaCallback(string confirm) {
        if (confirm == "approved") {
            if (PlayerPrefs.GetInt("Sound", 0) == 0) {
                controller.menuTrans.Play();
            }
            NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Trophy_Unlocked"), "trail", false);
            PlayerPrefs.SetInt("Trail18Unlocked", 1);
            PlayerPrefs.SetInt("MadeAnyPurchase", 1);
            if (GoogleAnalytics.instance != null) {
                GoogleAnalytics.LogEvent("Purchased", "IAP", "MagmaTrail");
                GoogleAnalytics.LogTransaction("MagmaTrail", 0.99f, "$", "Trails", "magmatrail", 1);
            }
            FlurryAgent.Instance.logEvent("IAP | MagmaTrail | Purchased");
        }
        else {
            if (GoogleAnalytics.instance != null) {
                GoogleAnalytics.LogEvent("PirateAttempt", "IAP", "MagmaTrail");
            }
        }
        controller.workingPanel.SetActive(false);
        controller.HideUBack();
        tcontroller.DetailClosed();
    }

    /// <summary>
    /// Same flow for trail 19 (confettitrail), whose description tracks wall deaths against 250.
    /// </summary>
    void ConfettiCallback(string confirm) {
        if (confirm == "approved") {
            if (PlayerPrefs.GetInt("Sound", 0) == 0) {
                controller.menuTrans.Play();
            }
            NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Trophy_Unlocked"), "trail", false);
            PlayerPrefs.SetInt("Trail19Unlocked", 1);
            PlayerPrefs.SetInt("MadeAnyPurchase", 1);
            if (GoogleAnalytics.instance != null) {
                GoogleAnalytics.LogEvent("Purchased", "IAP", "ConfettiTrail");
                GoogleAnalytics.LogTransaction("ConfettiTrail", 0.99f, "$", "Trails", "confettitrail", 1);
            }
            FlurryAgent.Instance.logEvent("IAP | ConfettiTrail | Purchased");
        }
        else {
            if (GoogleAnalytics.instance != null) {
                GoogleAnalytics.LogEvent("PirateAttempt", "IAP", "ConfettiTrail");
            }
        }
        controller.workingPanel.SetActive(false);
        controller.HideUBack();
        tcontroller.DetailClosed();
    }

    /// <summary>
    /// Same flow for trail 20 (sawtrail), whose description tracks deaths against 1000.
    /// </summary>
    void SawCallback(string confirm) {
        if (confirm == "approved") {
            if (PlayerPrefs.GetInt("Sound", 0) == 0) {
                controller.menuTrans.Play();
            }
            NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Trophy_Unlocked"), "trail", false);
            PlayerPrefs.SetInt("Trail20Unlocked", 1);
            PlayerPrefs.SetInt("MadeAnyPurchase", 1);
            if (GoogleAnalytics.instance != null) {
                GoogleAnalytics.LogEvent("Purchased", "IAP", "SawTrail");
                GoogleAnalytics.LogTransaction("SawTrail", 0.99f, "$", "Trails", "sawtrail", 1);
            }
            FlurryAgent.Instance.logEvent("IAP | SawTrail | Purchased");
        }
        else {
            if (GoogleAnalytics.instance != null) {
                GoogleAnalytics.LogEvent("PirateAttempt", "IAP", "SawTrail");
            }
        }
        controller.workingPanel.SetActive(false);
        controller.HideUBack();
        tcontroller.DetailClosed();
    }

    /// <summary>
    /// Same flow for trail 21 (bwtrail), whose description tracks play time against five hours.
    /// </summary>
    void BWCallback(string confirm) {
        if (confirm == "approved") {
            if (PlayerPrefs.GetInt("Sound", 0) == 0) {
                controller.menuTrans.Play();
            }
            NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Trophy_Unlocked"), "trail", false);
            PlayerPrefs.SetInt("Trail21Unlocked", 1);
            PlayerPrefs.SetInt("MadeAnyPurchase", 1);
            if (GoogleAnalytics.instance != null) {
                GoogleAnalytics.LogEvent("Purchased", "IAP", "BlackAndWhiteTrail");
                GoogleAnalytics.LogTransaction("BlackAndWhiteTrail", 0.99f, "$", "Trails", "bwtrail", 1);
            }
            FlurryAgent.Instance.logEvent("IAP | BlackAndWhiteTrail | Purchased");
        }
        else {
            if (GoogleAnalytics.instance != null) {
                GoogleAnalytics.LogEvent("PirateAttempt", "IAP", "BlackAndWhiteTrail");
            }
        }
        controller.workingPanel.SetActive(false);
        controller.HideUBack();
        tcontroller.DetailClosed();
    }

    /// <summary>
    /// Same flow for trail 22 (3dtrail), whose description gets chapter 3.
    /// </summary>
    void ThirdDCallback(string confirm) {
        if (confirm == "approved") {
            if (PlayerPrefs.GetInt("Sound", 0) == 0) {
                controller.menuTrans.Play();
            }
            NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Trophy_Unlocked"), "trail", false);
            PlayerPrefs.SetInt("Trail22Unlocked", 1);
            PlayerPrefs.SetInt("MadeAnyPurchase", 1);
            if (GoogleAnalytics.instance != null) {
                GoogleAnalytics.LogEvent("Purchased", "IAP", "3DTrail");
                GoogleAnalytics.LogTransaction("3DTrail", 0.99f, "$", "Trails", "3dtrail", 1);
            }
            FlurryAgent.Instance.logEvent("IAP | 3DTrail | Purchased");
        }
        else {
            if (GoogleAnalytics.instance != null) {
                GoogleAnalytics.LogEvent("PirateAttempt", "IAP", "3DTrail");
            }
        }
        controller.workingPanel.SetActive(false);
        controller.HideUBack();
        tcontroller.DetailClosed();
    }

    /// <summary>
    /// Same flow for trail 24 (smoketrail); there is no callback for 23, which is the login trail.
    /// </summary>
    void SmokeCallback(string confirm) {
        if (confirm == "approved") {
            if (PlayerPrefs.GetInt("Sound", 0) == 0) {
                controller.menuTrans.Play();
            }
            NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Trophy_Unlocked"), "trail", false);
            PlayerPrefs.SetInt("Trail24Unlocked", 1);
            PlayerPrefs.SetInt("MadeAnyPurchase", 1);
            if (GoogleAnalytics.instance != null) {
                GoogleAnalytics.LogEvent("Purchased", "IAP", "SmokeyTrail");
                GoogleAnalytics.LogTransaction("SmokeyTrail", 0.99f, "$", "Trails", "smoketrail", 1);
            }
            FlurryAgent.Instance.logEvent("IAP | SmokeyTrail | Purchased");
        }
        else {
            if (GoogleAnalytics.instance != null) {
                GoogleAnalytics.LogEvent("PirateAttempt", "IAP", "SmokeyTrail");
            }
        }
        controller.workingPanel.SetActive(false);
        controller.HideUBack();
        tcontroller.DetailClosed();
    }

    /// <summary>
    /// Same flow for trail 25 (inktrail), whose description gets chapter 4.
    /// </summary>
    void InkCallback(string confirm) {
        if (confirm == "approved") {
            if (PlayerPrefs.GetInt("Sound", 0) == 0) {
                controller.menuTrans.Play();
            }
            NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Trophy_Unlocked"), "trail", false);
            PlayerPrefs.SetInt("Trail25Unlocked", 1);
            PlayerPrefs.SetInt("MadeAnyPurchase", 1);
            if (GoogleAnalytics.instance != null) {
                GoogleAnalytics.LogEvent("Purchased", "IAP", "InkedTrail");
                GoogleAnalytics.LogTransaction("InkedTrail", 0.99f, "$", "Trails", "inktrail", 1);
            }
            FlurryAgent.Instance.logEvent("IAP | InkedTrail | Purchased");
        }
        else {
            if (GoogleAnalytics.instance != null) {
                GoogleAnalytics.LogEvent("PirateAttempt", "IAP", "InkedTrail");
            }
        }
        controller.workingPanel.SetActive(false);
        controller.HideUBack();
        tcontroller.DetailClosed();
    }

    /// <summary>
    /// Same flow for trail 26 (pixeltrail), whose description gets chapter 6.
    /// </summary>
    void PixelCallback(string confirm) {
        if (confirm == "approved") {
            if (PlayerPrefs.GetInt("Sound", 0) == 0) {
                controller.menuTrans.Play();
            }
            NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Trophy_Unlocked"), "trail", false);
            PlayerPrefs.SetInt("Trail26Unlocked", 1);
            PlayerPrefs.SetInt("MadeAnyPurchase", 1);
            if (GoogleAnalytics.instance != null) {
                GoogleAnalytics.LogEvent("Purchased", "IAP", "PixelTrail");
                GoogleAnalytics.LogTransaction("PixelTrail", 0.99f, "$", "Trails", "pixeltrail", 1);
            }
            FlurryAgent.Instance.logEvent("IAP | PixelTrail | Purchased");
        }
        else {
            if (GoogleAnalytics.instance != null) {
                GoogleAnalytics.LogEvent("PirateAttempt", "IAP", "PixelTrail");
            }
        }
        controller.workingPanel.SetActive(false);
        controller.HideUBack();
        tcontroller.DetailClosed();
    }

    /// <summary>
    /// Same flow for trail 27 (binarytrail).
    /// </summary>
    void BinaryCallback(string confirm) {
        if (confirm == "approved") {
            if (PlayerPrefs.GetInt("Sound", 0) == 0) {
                controller.menuTrans.Play();
            }
            NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Trophy_Unlocked"), "trail", false);
            PlayerPrefs.SetInt("Trail27Unlocked", 1);
            PlayerPrefs.SetInt("MadeAnyPurchase", 1);
            if (GoogleAnalytics.instance != null) {
                GoogleAnalytics.LogEvent("Purchased", "IAP", "BinaryTrail");
                GoogleAnalytics.LogTransaction("BinaryTrail", 0.99f, "$", "Trails", "binarytrail", 1);
            }
            FlurryAgent.Instance.logEvent("IAP | BinaryTrail | Purchased");
        }
        else {
            if (GoogleAnalytics.instance != null) {
                GoogleAnalytics.LogEvent("PirateAttempt", "IAP", "BinaryTrail");
            }
        }
        controller.workingPanel.SetActive(false);
        controller.HideUBack();
        tcontroller.DetailClosed();
    }

    /// <summary>
    /// Same flow for trail 28 (bftrail), the highest id with a product.
    /// </summary>
    void BFCallback(string confirm) {
        if (confirm == "approved") {
            if (PlayerPrefs.GetInt("Sound", 0) == 0) {
                controller.menuTrans.Play();
            }
            NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Trophy_Unlocked"), "trail", false);
            PlayerPrefs.SetInt("Trail28Unlocked", 1);
            PlayerPrefs.SetInt("MadeAnyPurchase", 1);
            if (GoogleAnalytics.instance != null) {
                GoogleAnalytics.LogEvent("Purchased", "IAP", "ButterflyTrail");
                GoogleAnalytics.LogTransaction("ButterflyTrail", 0.99f, "$", "Trails", "bftrail", 1);
            }
            FlurryAgent.Instance.logEvent("IAP | ButterflyTrail | Purchased");
        }
        else {
            if (GoogleAnalytics.instance != null) {
                GoogleAnalytics.LogEvent("PirateAttempt", "IAP", "ButterflyTrail");
            }
        }
        controller.workingPanel.SetActive(false);
        controller.HideUBack();
        tcontroller.DetailClosed();
    }

    
    /// <summary>
    /// Handler for the panel's purchase button. It first destroys the preview, then routes: trail 1
    /// opens VIP, trail 23 opens login, and every other id starts a store purchase for
    /// GetTrailIAPNumber(trailID) when IAP is ready. If IAP is not ready nothing more happens, but
    /// the preview is already gone.
    /// </summary>
    public void ButtonPressed() {
        if (trailObject != null) {
            // Destroyed before any branch, so leaving through VIP, login or a purchase removes the
            // preview; Init must be called again to bring it back.
            Destroy(trailObject);
        }

        if (trailID == 1) {
            // VIP hand-off: hides the shared preview and back button, then hides this panel at
            // once; TweenAlpha.Begin with duration 0 sets alpha 0 immediately before the object is
            // deactivated.
            tcontroller.previewObject.SetActive(false);
            controller.VIPPressed();
            tcontroller.backButton.SetActive(false);
            TweenAlpha.Begin(gameObject, 0, 0);
            gameObject.SetActive(false);
        }
        else if (trailID == 23) {
            // Login hand-off with the same teardown as the VIP branch.
            tcontroller.previewObject.SetActive(false);
            controller.LoginoutButtonPressed();
            tcontroller.backButton.SetActive(false);
            TweenAlpha.Begin(gameObject, 0, 0);
            gameObject.SetActive(false);
        }
        else {
            if (NetworkManager.IAPReady) {
                // Logs a Presented event per trail; an id without a case, for example 0, logs
                // nothing but still buys the default index 7.
                switch (trailID) {
                    case 2:
                        if (GoogleAnalytics.instance != null) {
                            GoogleAnalytics.LogEvent("Presented", "IAP", "SquareTrail");
                        }
                        // Flurry gets the same generic IAP | Presented event for every trail, so
                        // only Google Analytics tells them apart.
                        FlurryAgent.Instance.logEvent("IAP | Presented");
                    break;
                    case 3:
                        if (GoogleAnalytics.instance != null) {
                            GoogleAnalytics.LogEvent("Presented", "IAP", "TriangleTrail");
                        }
                        FlurryAgent.Instance.logEvent("IAP | Presented");
                    break;
                    case 4:
                        if (GoogleAnalytics.instance != null) {
                            GoogleAnalytics.LogEvent("Presented", "IAP", "TripleThreatTrail");
                        }
                        FlurryAgent.Instance.logEvent("IAP | Presented");
                    break;
                    case 5:
                        if (GoogleAnalytics.instance != null) {
                            GoogleAnalytics.LogEvent("Presented", "IAP", "SparkleTrail");
                        }
                        FlurryAgent.Instance.logEvent("IAP | Presented");
                    break;
                    case 6:
                        if (GoogleAnalytics.instance != null) {
                            GoogleAnalytics.LogEvent("Presented", "IAP", "HeartTrail");
                        }
                        FlurryAgent.Instance.logEvent("IAP | Presented");
                    break;
                    case 7:
                        if (GoogleAnalytics.instance != null) {
                            GoogleAnalytics.LogEvent("Presented", "IAP", "RippleTrail");
                        }
                        FlurryAgent.Instance.logEvent("IAP | Presented");
                    break;
                    case 8:
                        if (GoogleAnalytics.instance != null) {
                            GoogleAnalytics.LogEvent("Presented", "IAP", "SnowflakeTrail");
                        }
                        FlurryAgent.Instance.logEvent("IAP | Presented");
                    break;
                    case 9:
                        if (GoogleAnalytics.instance != null) {
                            GoogleAnalytics.LogEvent("Presented", "IAP", "BronzeTrail");
                        }
                        FlurryAgent.Instance.logEvent("IAP | Presented");
                    break;
                    case 10:
                        if (GoogleAnalytics.instance != null) {
                            GoogleAnalytics.LogEvent("Presented", "IAP", "SilverTrail");
                        }
                        FlurryAgent.Instance.logEvent("IAP | Presented");
                    break;
                    case 11:
                        if (GoogleAnalytics.instance != null) {
                            GoogleAnalytics.LogEvent("Presented", "IAP", "GoldTrail");
                        }
                        FlurryAgent.Instance.logEvent("IAP | Presented");
                    break;
                    case 12:
                        if (GoogleAnalytics.instance != null) {
                            GoogleAnalytics.LogEvent("Presented", "IAP", "RainbowTrail");
                        }
                        FlurryAgent.Instance.logEvent("IAP | Presented");
                    break;
                    case 13:
                        if (GoogleAnalytics.instance != null) {
                            GoogleAnalytics.LogEvent("Presented", "IAP", "CashFlowTrail");
                        }
                        FlurryAgent.Instance.logEvent("IAP | Presented");
                    break;
                    case 14:
                        if (GoogleAnalytics.instance != null) {
                            GoogleAnalytics.LogEvent("Presented", "IAP", "BubbleTrail");
                        }
                        FlurryAgent.Instance.logEvent("IAP | Presented");
                    break;
                    case 15:
                        if (GoogleAnalytics.instance != null) {
                            GoogleAnalytics.LogEvent("Presented", "IAP", "XOTrail");
                        }
                        FlurryAgent.Instance.logEvent("IAP | Presented");
                    break;
                    case 16:
                        if (GoogleAnalytics.instance != null) {
                            GoogleAnalytics.LogEvent("Presented", "IAP", "SuperHexTrail");
                        }
                        FlurryAgent.Instance.logEvent("IAP | Presented");
                    break;
                    case 17:
                        if (GoogleAnalytics.instance != null) {
                            GoogleAnalytics.LogEvent("Presented", "IAP", "H2OTrail");
                        }
                        FlurryAgent.Instance.logEvent("IAP | Presented");
                    break;
                    case 18:
                        if (GoogleAnalytics.instance != null) {
                            GoogleAnalytics.LogEvent("Presented", "IAP", "MagmaTrail");
                        }
                        FlurryAgent.Instance.logEvent("IAP | Presented");
                    break;
                    case 19:
                        if (GoogleAnalytics.instance != null) {
                            GoogleAnalytics.LogEvent("Presented", "IAP", "ConfettiTrail");
                        }
                        FlurryAgent.Instance.logEvent("IAP | Presented");
                    break;
                    case 20:
                        if (GoogleAnalytics.instance != null) {
                            GoogleAnalytics.LogEvent("Presented", "IAP", "SawTrail");
                        }
                        FlurryAgent.Instance.logEvent("IAP | Presented");
                    break;
                    case 21:
                        if (GoogleAnalytics.instance != null) {
                            GoogleAnalytics.LogEvent("Presented", "IAP", "BlackAndWhiteTrail");
                        }
                        FlurryAgent.Instance.logEvent("IAP | Presented");
                    break;
                    case 22:
                        if (GoogleAnalytics.instance != null) {
                            GoogleAnalytics.LogEvent("Presented", "IAP", "3DTrail");
                        }
                        FlurryAgent.Instance.logEvent("IAP | Presented");
                    break;
                    case 24:
                        if (GoogleAnalytics.instance != null) {
                            GoogleAnalytics.LogEvent("Presented", "IAP", "SmokeyTrail");
                        }
                        FlurryAgent.Instance.logEvent("IAP | Presented");
                    break;
                    case 25:
                        if (GoogleAnalytics.instance != null) {
                            GoogleAnalytics.LogEvent("Presented", "IAP", "InkedTrail");
                        }
                        FlurryAgent.Instance.logEvent("IAP | Presented");
                    break;
                    case 26:
                        if (GoogleAnalytics.instance != null) {
                            GoogleAnalytics.LogEvent("Presented", "IAP", "PixelTrail");
                        }
                        FlurryAgent.Instance.logEvent("IAP | Presented");
                    break;
                    case 27:
                        if (GoogleAnalytics.instance != null) {
                            GoogleAnalytics.LogEvent("Presented", "IAP", "BinaryTrail");
                        }
                        FlurryAgent.Instance.logEvent("IAP | Presented");
                    break;
                    case 28:
                        if (GoogleAnalytics.instance != null) {
                            GoogleAnalytics.LogEvent("Presented", "IAP", "ButterflyTrail");
                        }
                        FlurryAgent.Instance.logEvent("IAP | Presented");
                    break;
                }
                // Attached right before the purchase starts; IAPPurchaseComplete,
                // IAPPurchaseFailed and IAPPurchaseCancelled each detach all three.
                Unibiller.onPurchaseCompleteEvent += IAPPurchaseComplete;
                Unibiller.onPurchaseFailed += IAPPurchaseFailed;
                Unibiller.onPurchaseCancelled += IAPPurchaseCancelled;
                // IAPPurchaseComplete unlocks by the bought item's Id, not by trailID. Example:
                // trail 13 buys AllPurchasableItems[14], and trail 13 is only unlocked if that
                // item's Id is cashtrail or gp_cashtrail.
                Unibiller.initiatePurchase(Unibiller.AllPurchasableItems[GetTrailIAPNumber(trailID)]);
            }
        }
    }
}
