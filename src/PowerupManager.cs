/*
 * Runs the in-level shield and time power-up buttons. It shows each stock from PlayerPrefs. If a
 * stock is empty it spawns a purchase prefab; otherwise it opens a confirm panel, and confirming
 * spends one unit and sets the static shieldActive or timeActive flag. Start gives one free unit
 * of each on first run, lays out the panels and may schedule a tutorial overlay. Update checks
 * StartPress.pressed, Finish.finished and powerupInfoClosed every frame to hide or restore the
 * panel, gate the buttons and undo the HUD changes made when the purchase screen opened. The
 * confirm flow shares shieldSelected and detailOpened between the show coroutines, ConfirmPressed,
 * CancelShow and Update.
 */
using UnityEngine;
using System.Collections;

public class PowerupManager : MonoBehaviour {

    /// <summary>
    /// Looked up once in Start; most methods here dereference it, so a scene without a
    /// SummaryController makes them throw.
    /// </summary>
    private SummaryController sumcontroller;
    public GameObject shieldPanel;
    public UILabel shieldAmountLabel;
    public GameObject shieldPlusLabel;
    public UIButton shieldButton;

    public GameObject timePanel;
    public UILabel timeAmountLabel;
    public GameObject timePlusLabel;
    public UIButton timeButton;

    private bool isHidden;
    /// <summary>
    /// Static so other classes can read them; Start resets both to false on every level load and
    /// ConfirmPressed sets them true.
    /// </summary>
    public static bool shieldActive;
    public static bool timeActive;
    /// <summary>
    /// Read by Update and TimeInitialize to decide whether the time panel slides in or is parked
    /// and disabled. Unlike the other statics, Start leaves this one untouched.
    /// </summary>
    public static bool canUseTimeOnThisLevel=false;

    public GameObject confirmPanel;
    public UIPanel confirmButtonPanel;
    public UILabel confirmInfoLabel;
    public UILabel confirmItemCount;
    public UISprite confirmItemSprite;
    public UISprite confirmBackground;
    public GameObject confirmItemCountObject;
    /// <summary>
    /// Set true by ConfirmShieldShow and false by ConfirmTimeShow. ConfirmPressed uses it to pick
    /// which stock to spend, and CancelShow uses it to decide whether the time panel must slide
    /// back.
    /// </summary>
    private bool shieldSelected;
    public AudioSource boughtSound; 

    /// <summary>
    /// One-shot signal: when Update finds it true, it restores the HUD elements once and clears it
    /// again.
    /// </summary>
    public static bool powerupInfoClosed;
    /// <summary>
    /// True while the confirm panel is open; Update cancels it when play starts so the confirm
    /// panel does not stay over the level.
    /// </summary>
    public bool detailOpened;

    /// <summary>
    /// Set when a purchase prefab is spawned because a stock is empty; Start clears it.
    /// </summary>
    public static bool powerupBundleOpen;


    public GameObject powerupPanel;
    public UILabel powerupLabel;

    public GameObject tutPanel;

    void Start ()
    {
        sumcontroller = FindObjectOfType(typeof(SummaryController)) as SummaryController;
        shieldActive = false;
        timeActive = false;
        powerupInfoClosed = false;
        powerupBundleOpen = false;
        // On phones the whole panel is scaled by 1.25 × 0.64 = 0.8 on each axis; tablets keep
        // their scene scale.
        if(!Util.isTablet())
        {
            transform.localScale=new Vector3(1.25f * 0.64f,1.25f * 0.64f,1.25f * 0.64f);
        }

        // One-time gift guarded by the GivenFreePUs flag. Each stock that is zero or below is
        // raised by one, so 0 shields and 3 time units become 1 and 3.
        if(PlayerPrefs.GetInt("GivenFreePUs",0) != 1)
        {
            PlayerPrefs.SetInt("GivenFreePUs",1);
            if(PlayerPrefs.GetInt("ShieldPowerups",0) <= 0)
            {
                PlayerPrefs.SetInt("ShieldPowerups",PlayerPrefs.GetInt("ShieldPowerups",0)+1);
            }
            if(PlayerPrefs.GetInt("TimePowerups",0) <= 0)
            {
                PlayerPrefs.SetInt("TimePowerups",PlayerPrefs.GetInt("TimePowerups",0)+1);
            }
        }
        
        // Panels are laid out only once the tutorial is finished or the level number is at least
        // NetworkManager.AdsLevel; otherwise they stay where the scene placed them.
        if (PlayerPrefs.GetInt("TutorialFinished", 0) == 1 || LevelLoader.LevelName >= NetworkManager.AdsLevel)
        {
            ShieldInitialize();
            TimeInitialize();
        }
        // The overlay is kept only on exactly the AdsLevel level while the tutorial is unfinished.
        // In every other case it is destroyed, which is why later code null-checks tutPanel.
        if (PlayerPrefs.GetInt("TutorialFinished", 0) != 1 && LevelLoader.LevelName == NetworkManager.AdsLevel)
        {

            Invoke("DelayTut", 1.5f);
        }
        else
        {
            Destroy(tutPanel);
        }
    }

    /// <summary>
    /// Runs 1.5 s after Start. It returns if the overlay was destroyed, and skips the 0.5 s fade-in
    /// if play has already begun.
    /// </summary>
    private void DelayTut()
    {
        if (tutPanel == null)
        {
            return;
        }
        if (!StartPress.pressed)
        {
            tutPanel.SetActive(true);
            TweenAlpha.Begin(tutPanel, 0.5f, 1);
        }
        
    }

    /// <summary>
    /// Polled every frame; each branch tests the current state before writing, so repeated frames
    /// change things only once.
    /// </summary>
    private void Update()
    {
        // Once play begins, the overlay is hidden, any open confirm is cancelled and the panel is
        // made invisible.
        if (StartPress.pressed)
        {
            if(GetComponent<UIPanel>().alpha > 0)
            {
                if (tutPanel != null && tutPanel.activeInHierarchy)
                {
                    tutPanel.SetActive(false);
                }
                if(detailOpened)
                {
                    CancelPressed();
                    detailOpened = false;
                }
                GetComponent<UIPanel>().alpha = 0f;
            }
           
            // Only timeButton is tested, so both buttons are disabled together on the first frame
            // the time button is still enabled.
            if(timeButton.isEnabled)
            {
                timeButton.isEnabled = false;
                shieldButton.isEnabled = false;
                

            }
        }
        else
        {
            // Before play starts, the panel stays visible and each button follows its power-up
            // state.
            if (GetComponent<UIPanel>().alpha < 1)
            {
                GetComponent<UIPanel>().alpha = 1f;
            }

            // The time button is enabled only while time is unused and allowed on this level. When
            // it is not allowed, the panel is parked and disabled instead.
            if (!timeActive && canUseTimeOnThisLevel)
            {
                if (!timeButton.isEnabled)
                {
                    timeButton.isEnabled = true;
                }
            }
            else if (!canUseTimeOnThisLevel)
            {
                // A y below 50 means the panel is still in its on-screen row (for example -60 from
                // TimeInitialize), so it is moved to (190, 100), the spot HidePanels uses.
                if (timePanel.transform.localPosition.y < 50)
                {
                    timePanel.transform.localPosition = new Vector3(190f, 100f, 0f);
                }

       
                if (timeButton.isEnabled)
                {
                    timePanel.SetActive(false);
                    timeButton.isEnabled = false;
                }
            }

            // The shield button mirrors shieldActive: enabled until a shield has been confirmed.
            if (!shieldActive)
            {
                if (!shieldButton.isEnabled)
                {
                    shieldButton.isEnabled = true;
                }
            }
            else
            {
                if (shieldButton.isEnabled)
                {
                    shieldButton.isEnabled = false;
                }
            }
            
        }

        // isHidden makes HidePanels run only once after the finish. It also blocks both button
        // handlers until ShieldInitialize clears it.
        if(Finish.finished && !isHidden)
        {
            isHidden = true;
            HidePanels();
        }

        // Restores the board, pause, timer and, on phones, zoom controls, and moves this panel to
        // x = 10, then clears the flag.
        if(powerupInfoClosed)
        {
            sumcontroller.boardPanel.transform.GetChild(0).GetComponent<UIPanel>().alpha = 1f;
            sumcontroller.pauseSprite.gameObject.SetActive(true);
            sumcontroller.pauseButton.SetActive(true);
            sumcontroller.timerSec.SetActive(true);
            sumcontroller.timerMil.SetActive(true);
            transform.localPosition = new Vector3(10f,0f,0f);
            if(!Util.isTablet())
            {
                sumcontroller.zoomButton.SetActive(true);
            }
            powerupInfoClosed = false;
        }

    }

    /// <summary>
    /// Does nothing after the finish. A stock of zero or less opens the purchase screen; otherwise
    /// it opens the info panel and the shield confirm.
    /// </summary>
    public void ShieldButtonPressed()
    {
        if(!isHidden)
        {
            if (tutPanel != null && tutPanel.activeInHierarchy)
            {
                tutPanel.SetActive(false);
            }
            sumcontroller.FadeRGB();
            // The click plays only when the Sound preference is 0, its default; 1.5 is the pitch
            // used for opening and confirming.
            if(PlayerPrefs.GetInt("Sound",0) == 0)
            {
                sumcontroller.buttonClick.pitch = 1.5f;
                sumcontroller.buttonClick.Play();
            }
            // Purchase path: hides the pause, board, life and zoom HUD items, the challenge sprite
            // and the overlay before showing the purchase prefab.
            if(PlayerPrefs.GetInt("ShieldPowerups",0) <= 0)
            {
                powerupBundleOpen = true;
                
                if(SummaryController.isChallenge)
                {
                    sumcontroller.challengeSprite.SetActive(false);
                }
                sumcontroller.pauseSprite.gameObject.SetActive(false);
                sumcontroller.pauseButton.SetActive(false);
                sumcontroller.boardPanel.GetComponent<UIPanel>().alpha = 0f;
                sumcontroller.lifePanel.SetActive(false);
                sumcontroller.zoomButton.SetActive(false);
                if (tutPanel != null && tutPanel.activeInHierarchy)
                {
                    tutPanel.SetActive(false);
                }

                // menuBacker's running tweens are stopped and its rotation and scale reset. It
                // then starts 1500 units above and slides to the origin in 0.2 s at linear speed.
                iTween.Stop(sumcontroller.menuBacker);
                sumcontroller.menuBacker.transform.localRotation=Quaternion.Euler(0,0,0);
                sumcontroller.menuBacker.transform.localPosition= new Vector3(0,1500f,0);
                sumcontroller.menuBacker.transform.localScale = Vector3.one;
                sumcontroller.menuBacker.SetActive(true);
                iTween.MoveTo(sumcontroller.menuBacker, iTween.Hash("islocal", true, "position", Vector3.zero, "time", 0.2f,"easetype",iTween.EaseType.linear));
                // Loaded from Resources each time. timeSelected = false marks it as a shield
                // purchase, and it is parented to the current UI camera at z = 600.
                GameObject purchase = (GameObject)Instantiate(Resources.Load("Prefabs/PowerupPurchase"));
                purchase.GetComponent<PowerupPurchaseManager>().timeSelected = false;
                purchase.transform.parent = UICamera.currentCamera.transform;
                purchase.transform.localScale = Vector3.one;
                purchase.transform.localPosition=new Vector3(0,0,600f);
            }
            else
            {
                SpawnInfoShield();
                StartCoroutine(ConfirmShieldShow());
            }
        }
    }

    /// <summary>
    /// Puts the info panel 500 units below and eases it up over 0.5 s. It stops at the origin when
    /// the tutorial is unfinished, ads are removed or ads are off, and at y = 60 otherwise.
    /// </summary>
    private void SpawnInfoShield()
    {
        powerupPanel.transform.localPosition = new Vector3(0f,-500f,0f);
        powerupPanel.SetActive(true);
        if (PlayerPrefs.GetInt("TutorialFinished",0) == 0 || PlayerPrefs.GetInt("RemoveAds",0) == 1 || !NetworkManager.ShowAds)
        {
            iTween.MoveTo(powerupPanel, iTween.Hash("islocal", true, "position", Vector3.zero, "time", 0.5f, "easetype", iTween.EaseType.easeOutExpo));                                    
        }
        else
        {
            iTween.MoveTo(powerupPanel, iTween.Hash("islocal", true, "position", new Vector3(0,60,0), "time", 0.5f, "easetype", iTween.EaseType.easeOutExpo));
        }
        // The label joins two localized strings with a space; SpawnInfoTime builds its label the
        // same way with the time key.
        powerupLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Tutorial_Shield") + " " + LocalizationController.Instance().LocalizedString("LOC_KEY_Tutorial_Powerup");
    }

    /// <summary>
    /// Same as SpawnInfoShield except for the localized key; the two are kept in step.
    /// </summary>
    private void SpawnInfoTime()
    {
        powerupPanel.transform.localPosition = new Vector3(0f, -500f, 0f);
        powerupPanel.SetActive(true);
        if (PlayerPrefs.GetInt("TutorialFinished", 0) == 0 || PlayerPrefs.GetInt("RemoveAds", 0) == 1 || !NetworkManager.ShowAds)
        {
            iTween.MoveTo(powerupPanel, iTween.Hash("islocal", true, "position", Vector3.zero, "time", 0.5f, "easetype", iTween.EaseType.easeOutExpo));                        
        }
        else
        {
            iTween.MoveTo(powerupPanel, iTween.Hash("islocal", true, "position", new Vector3(0, 60, 0), "time", 0.5f, "easetype", iTween.EaseType.easeOutExpo));
        }
        powerupLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Tutorial_Time") + " " + LocalizationController.Instance().LocalizedString("LOC_KEY_Tutorial_Powerup");
    }

    /// <summary>
    /// All changes happen in the coroutine's first step, before its final 0.1 s wait. It hides both
    /// button panels, shows the confirm panel and fills it with the shield count and icon.
    /// </summary>
    IEnumerator ConfirmShieldShow()
    {
        detailOpened = true;
        shieldSelected = true;
        confirmInfoLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Game_Shield");
        // GetInt with no default returns 0 for a missing key.
        confirmItemCount.text = string.Empty + PlayerPrefs.GetInt("ShieldPowerups");
        confirmItemSprite.spriteName = "shieldpuicon";
        shieldPanel.SetActive(false);
        timePanel.SetActive(false);
        confirmPanel.SetActive(true);
        if(SummaryController.isChallenge)
        {
            sumcontroller.challengeSprite.SetActive(false);
        }
        yield return new WaitForSeconds(0.1f);
    }

    /// <summary>
    /// Unlike the shield version, it first slides the time panel to (70, -60), the shield slot,
    /// over 0.1 s, then hides it and shows the confirm panel. CancelShow slides it back to x = 220.
    /// </summary>
    IEnumerator ConfirmTimeShow()
    {
        detailOpened = true;
        shieldSelected = false;
        confirmInfoLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Game_Time");
        confirmItemCount.text = string.Empty + PlayerPrefs.GetInt("TimePowerups");
        confirmItemSprite.spriteName = "timepuicon";
        shieldPanel.SetActive(false);
        iTween.MoveTo(timePanel, iTween.Hash("islocal", true, "position", new Vector3(70, -60, 0), "time", 0.1f));
        yield return new WaitForSeconds(0.1f);
        timePanel.SetActive(false);
        confirmPanel.SetActive(true);
        if (SummaryController.isChallenge)
        {
            sumcontroller.challengeSprite.SetActive(false);
        }
        yield return new WaitForSeconds(0.1f);
    }

    /// <summary>
    /// Copies an integer tween value into the confirm background width.
    /// </summary>
    void tweenOnUpdateCallback(int newValue) {
        confirmBackground.width = newValue;
    }

    /// <summary>
    /// Mirrors ShieldButtonPressed for the time stock. The purchase prefab is flagged with
    /// timeSelected = true.
    /// </summary>
    public void TimeButtonPressed()
    {
        if(!isHidden)
        {
            sumcontroller.FadeRGB();
            if (tutPanel != null && tutPanel.activeInHierarchy)
            {
                tutPanel.SetActive(false);
            }
            if(PlayerPrefs.GetInt("Sound",0) == 0)
            {
                sumcontroller.buttonClick.pitch = 1.5f;
                sumcontroller.buttonClick.Play();
            }
            if(PlayerPrefs.GetInt("TimePowerups",0) <= 0)
            {
                powerupBundleOpen = true;
                if(SummaryController.isChallenge)
                {
                    sumcontroller.challengeSprite.SetActive(false);
                }
                sumcontroller.pauseSprite.gameObject.SetActive(false);
                sumcontroller.pauseButton.SetActive(false);
                sumcontroller.boardPanel.GetComponent<UIPanel>().alpha = 0f;
                sumcontroller.lifePanel.SetActive(false);
                sumcontroller.zoomButton.SetActive(false);

                iTween.Stop(sumcontroller.menuBacker);
                sumcontroller.menuBacker.transform.localRotation = Quaternion.Euler(0, 0, 0);
                sumcontroller.menuBacker.transform.localPosition = new Vector3(0, 1500f, 0);
                sumcontroller.menuBacker.transform.localScale = Vector3.one;
                sumcontroller.menuBacker.SetActive(true);
                iTween.MoveTo(sumcontroller.menuBacker, iTween.Hash("islocal", true, "position", Vector3.zero, "time", 0.2f, "easetype", iTween.EaseType.linear));    
                GameObject purchase = (GameObject)Instantiate(Resources.Load("Prefabs/PowerupPurchase"));
                purchase.GetComponent<PowerupPurchaseManager>().timeSelected = true;
                purchase.transform.parent = UICamera.currentCamera.transform;
                purchase.transform.localScale = Vector3.one;
                purchase.transform.localPosition = new Vector3(0, 0, 600f);
            }
            else
            {
                SpawnInfoTime();
                StartCoroutine(ConfirmTimeShow());
            }
        }
    }

    /// <summary>
    /// CancelShow is started first, so the panels retract over 0.2 s while the rest of this method
    /// runs in the same frame.
    /// </summary>
    public void ConfirmPressed()
    {
        sumcontroller.FadeRGB();
        iTween.PunchScale(confirmItemSprite.gameObject,iTween.Hash("amount",new Vector3(0.7f,0.7f,0.7f),"time",1f,"easetype",iTween.EaseType.easeInOutExpo));
        StartCoroutine(CancelShow());
        // The purchase sound plays only together with the click, when the Sound preference is 0.
        if(PlayerPrefs.GetInt("Sound",0) == 0)
        {
            sumcontroller.buttonClick.pitch = 1.5f;
            sumcontroller.buttonClick.Play();
            boughtSound.Play();
        }
        
        
        // Shield path: marks the shield active, clears Moving.shieldGone and disables the button
        // before spending a unit.
        if(shieldSelected)
        {
            shieldActive = true;
            Moving.shieldGone = false;
          
            shieldButton.isEnabled = false;
            // The decrement is clamped at zero: a stock of 1 becomes 0, and a stock already at 0
            // stays 0 rather than becoming -1.
            int count=PlayerPrefs.GetInt("ShieldPowerups");
            count--;
            if(count < 0)
            {
                count = 0;
            }
            PlayerPrefs.SetInt("ShieldPowerups",count);

            // ShieldsUsed is a lifetime counter that is never reset here.
            PlayerPrefs.SetInt("ShieldsUsed", PlayerPrefs.GetInt("ShieldsUsed", 0) + 1);

            // The achievement goes to Google Play Games when the user is signed in, and otherwise
            // to the AGS client if it is ready. It is reported on every use.
            if (Social.localUser.authenticated)
            {
                GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress(GPGSIds.achievement_just_like_cap, 100.0f, null);
            }
            else if (AGSClient.IsServiceReady())
            {
                AGSAchievementsClient.UpdateAchievementProgress("shieldboost", 100);
            }

            // The UsedShieldBoost flag limits the trophy analytics event and notification to the
            // first use ever.
            if(PlayerPrefs.GetInt("UsedShieldBoost",0) != 1)
            {
                PlayerPrefs.SetInt("UsedShieldBoost",1);
                if(GoogleAnalytics.instance != null)
                {
                    GoogleAnalytics.LogEvent("TrophyUnlocked","Trophies","Just_Like_Cap");
                }
                NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_TrophyUnlocked"),"justlikecap",false);
            }
            
            if (GoogleAnalytics.instance != null)
            {
                GoogleAnalytics.LogEvent("ShieldUsed","Powerups","Level" + LevelLoader.LevelName);
            }

            FlurryAgent.Instance.logEvent("Powerups | Level | ShieldUsed");
            
            // Same label rule as ShieldInitialize, refreshed from the value just saved.
            if(PlayerPrefs.GetInt("ShieldPowerups",0) <= 0)
            {
                shieldAmountLabel.text = "0";
                shieldAmountLabel.gameObject.SetActive(false);
                shieldPlusLabel.SetActive(true);
            }
            else
            {
                shieldAmountLabel.gameObject.SetActive(true);
                shieldAmountLabel.text = string.Empty + PlayerPrefs.GetInt("ShieldPowerups");
                shieldPlusLabel.SetActive(false);    
            }
            // Children whose names lack "Logo" are hidden, and logo children pulse between scale 1
            // and 1.1 in a ping-pong loop. ShieldInitialize stops these tweens and reactivates the
            // children.
            foreach (Transform child in shieldPanel.transform)
            {
                if(!child.name.Contains("Logo"))
                {
                    child.gameObject.SetActive(false);
                }
                else
                {
                    iTween.ScaleTo(child.gameObject, iTween.Hash("scale", new Vector3(1.1f, 1.1f, 1f), "time", 0.5f, "easetype", iTween.EaseType.easeOutExpo, "looptype", iTween.LoopType.pingPong));
                }
            }
        }
        else
        {
            // Time path mirrors the shield path, using TimePowerups, TimesUsed and UsedSlowBoost;
            // it does not touch Moving.
            timeActive = true;
            timeButton.isEnabled = false;  
            int count = PlayerPrefs.GetInt("TimePowerups");
            count--;
            if(count < 0)
            {
                count = 0;
            }
            PlayerPrefs.SetInt("TimePowerups",count);
            PlayerPrefs.SetInt("TimesUsed", PlayerPrefs.GetInt("TimesUsed", 0) + 1);

            if (Social.localUser.authenticated)
            {
                GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress(GPGSIds.achievement_just_like_neo, 100.0f, null);
            }
            else if (AGSClient.IsServiceReady())
            {
                AGSAchievementsClient.UpdateAchievementProgress("timeboost", 100);
            }

            if (PlayerPrefs.GetInt("UsedSlowBoost",0) != 1)
            {
                PlayerPrefs.SetInt("UsedSlowBoost",1);
                if(GoogleAnalytics.instance != null)
                {
                    GoogleAnalytics.LogEvent("TrophyUnlocked","Trophies","Just_Like_Neo");
                }
                NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_TrophyUnlocked"),"justlikeneo",false);
            }

            if (GoogleAnalytics.instance != null)
            {
                GoogleAnalytics.LogEvent("TimeUsed","Powerups","Level" + LevelLoader.LevelName);
            }

            FlurryAgent.Instance.logEvent("Powerups | Level | TimeUsed");
            
            
            if(PlayerPrefs.GetInt("TimePowerups",0) <= 0)
            {
                timeAmountLabel.text = "0";
                timeAmountLabel.gameObject.SetActive(false);
                timePlusLabel.SetActive(true); 
            }
            else
            {
                timeAmountLabel.gameObject.SetActive(true);
                timeAmountLabel.text = string.Empty + PlayerPrefs.GetInt("TimePowerups");
                timePlusLabel.SetActive(false);    
            }

            // Same logo pulse and child hiding as the shield panel.
            foreach (Transform child in timePanel.transform)
            {
                if (!child.name.Contains("Logo"))
                {
                    child.gameObject.SetActive(false);
                }
                else
                {
                    iTween.ScaleTo(child.gameObject, iTween.Hash("scale", new Vector3(1.1f, 1.1f, 1f), "time", 0.5f, "easetype", iTween.EaseType.easeOutExpo, "looptype", iTween.LoopType.pingPong));
                }
            }
        }
    }

    /// <summary>
    /// Uses pitch 1.2 instead of the 1.5 used when opening or confirming.
    /// </summary>
    public void CancelPressed()
    {
        sumcontroller.FadeRGB();
        if(PlayerPrefs.GetInt("Sound",0) == 0)
        {
            sumcontroller.buttonClick.pitch = 1.2f;
            sumcontroller.buttonClick.Play();
        }
        StartCoroutine(CancelShow());
    }

    /// <summary>
    /// detailOpened clears at once. The info panel slides down to -500 over 0.2 s, and only after
    /// that wait are the panels swapped back.
    /// </summary>
    public IEnumerator CancelShow()
    {
        detailOpened = false;
        iTween.Stop(powerupPanel);
        iTween.MoveTo(powerupPanel, iTween.Hash("islocal", true, "position", new Vector3(0f, -500f, 0f), "time", 0.2f, "easetype", iTween.EaseType.easeInExpo));        
        yield return new WaitForSeconds(0.2f);
        if(SummaryController.isChallenge)
        {
            sumcontroller.challengeSprite.SetActive(true);
        }
        else
        {
            sumcontroller.challengeSprite.SetActive(false);
        }
        powerupPanel.SetActive(false);
        confirmPanel.SetActive(false);
        timePanel.SetActive(true);
        // When time was selected, ConfirmTimeShow left the panel at (70, -60), so it slides back
        // to (220, -60) before the shield panel reappears.
        if (!shieldSelected)
        {
            iTween.MoveTo(timePanel, iTween.Hash("islocal", true, "position", new Vector3(220,-60,0), "time", 0.1f));
            yield return new WaitForSeconds(0.1f);
        }
        shieldPanel.SetActive(true);
    }

    /// <summary>
    /// Clears isHidden so the buttons respond again. It reactivates every child and stops any logo
    /// pulse left by ConfirmPressed.
    /// </summary>
    public void ShieldInitialize()
    {
        isHidden = false;
        foreach (Transform child in shieldPanel.transform)
        {
            child.gameObject.SetActive(true);
            iTween.Stop(child.gameObject);
        }

        // A stock of zero or less shows the plus marker instead of a count; the label text is
        // still set to "0".
        if(PlayerPrefs.GetInt("ShieldPowerups",0) <= 0)
        {
            shieldAmountLabel.text = "0";
            shieldAmountLabel.gameObject.SetActive(false);
            shieldPlusLabel.SetActive(true);
        }
        else
        {
            shieldAmountLabel.gameObject.SetActive(true);
            shieldAmountLabel.text = string.Empty + PlayerPrefs.GetInt("ShieldPowerups");
            shieldPlusLabel.SetActive(false);    
        }

        // Slides the shield panel into its slot after a 0.6 s delay over 0.5 s.
        iTween.MoveTo(shieldPanel, iTween.Hash("islocal", true, "position", new Vector3(70, -60, 0),"delay",0.6f, "time", 0.5f,"easetype",iTween.EaseType.easeOutExpo));
    }

    /// <summary>
    /// Same as ShieldInitialize for the time stock, but it does not touch isHidden.
    /// </summary>
    public void TimeInitialize()
    {
        
        foreach (Transform child in timePanel.transform)
        {
            child.gameObject.SetActive(true);
            iTween.Stop(child.gameObject);
        }
        if(PlayerPrefs.GetInt("TimePowerups",0) <= 0)
        {
            timeAmountLabel.text = "0";
            timeAmountLabel.gameObject.SetActive(false);
            timePlusLabel.SetActive(true);
        }
        else
        {
            timeAmountLabel.gameObject.SetActive(true);
            timeAmountLabel.text = string.Empty + PlayerPrefs.GetInt("TimePowerups");
            timePlusLabel.SetActive(false);    
        }
        // Slides in only when time is allowed, with a 0.7 s delay, so it follows the shield panel
        // by 0.1 s.
        if (canUseTimeOnThisLevel)
        {
            iTween.MoveTo(timePanel, iTween.Hash("delay", 0.7f, "islocal", true, "position", new Vector3(220, -60, 0), "time", 0.5f, "easetype", iTween.EaseType.easeOutExpo));
        }
    }

    /// <summary>
    /// Stops the running tweens first so an active MoveTo cannot override the new positions. It
    /// then puts the info panel at -500 and the shield and time panels at y = 100.
    /// </summary>
    private void HidePanels()
    {
        iTween.Stop(shieldPanel);
        iTween.Stop(timePanel);
        iTween.Stop(powerupPanel);
        powerupPanel.transform.localPosition = new Vector3(0f, -500f, 0f);
        shieldPanel.transform.localPosition = new Vector3(60f, 100f, 0f);
        timePanel.transform.localPosition = new Vector3(190f, 100f, 0f);
    }
}
