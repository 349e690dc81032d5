/*
 * Plays the end-of-run summary for a level or challenge. Init hides the summary board, calls
 * Reset, fills in the run time, the stored best and the three medal thresholds, then builds a
 * timeline of Invoke calls and iTween tweens. The timeline depends on the tier that
 * GetLevelMedal.GetMedalFromTime returns for the run. The tweens drive updateBarAmount to fill the
 * medal bar. SwitchBronze, SwitchSilver and SwitchGold change the medal sprite, highlight the
 * threshold label that was reached and spawn pooled WinWords objects. Reset undoes this state, so
 * Init can replay. Once the intro is done, a skip jumps to the end, pays out a gold-tier life if
 * it is still owed, hands control to SummaryController and deactivates this object.
 */
using UnityEngine;
using PathologicalGames;
using System;

public class MedalBarController : MonoBehaviour {

	/// <summary>
	/// Static, so its value is shared by every instance and other classes can read it. Init clears
	/// it and SkipPressed sets it.
	/// </summary>
	public static bool skipHappened=false;
	public SummaryController controller;
	public UILabel bestLabel;
	public UILabel secondLabel;
	public UILabel msecondLabel;
	public UILabel bronzeLabel;
	public UILabel silverLabel;
	public UILabel goldLabel;
	public UISprite medal;
	public UISprite medalBar;
	public GameObject medalPanel;
	public GameObject timeObject;
	public GameObject barPanel;
	public AudioSource progressSound;
	public AudioSource medalSound;
	public AudioSource cheerSound;
	public AudioSource tranSound;

	/// <summary>
	/// The run time is stored here so that later callbacks (ShowSparkle, PlaySound, SkipPressed)
	/// can work out the medal tier again without taking parameters.
	/// </summary>
	private int levelSec;
	private int levelMSec;
	
	/// <summary>
	/// Gates SkipPressed. It becomes true only when IntroYes fires, 1 second into Init, and Reset
	/// clears it.
	/// </summary>
	private bool introDone=false;
	
	public GameObject skipLabel;
	
	public ParticleSystem bronzeEffect;
	public ParticleSystem silverEffect;
	public ParticleSystem goldEffect;
	public GameObject sparkle;

	public GameObject lifeEarned;
	
	public GameObject highlighter;
	public GameObject medalGotBacker;
	/// <summary>
	/// Reset runs before the new time is stored, so tweens and callbacks left from an earlier
	/// showing cannot act on this run.
	/// </summary>
	public void Init(int level, int seconds, int mseconds){
		TweenAlpha.Begin(controller.boardPanel,0.2f,0.0f);
		
		Reset();
		
		levelSec=seconds;
		levelMSec=mseconds;
		skipHappened=false;
		
		// A run counts as a new best when its seconds are lower, or its seconds are equal and its
		// hundredths lower, or no best is recorded. PlayerPrefs.GetInt returns 0 for a missing
		// key, which triggers the third case. Example: stored 12.40 and run 12.35 gives a new
		// best; stored 12.40 and run 12.40 does not. This method only displays the best and does
		// not write it.
		if(!SummaryController.isChallenge){
		//if a LevelBestSeconds exists and the LevelBestSec is greater than current seconds, OR, LevelBestSeconds is 0
		#region BEST SCORE IF - NORMAL MODE
			if(( seconds < PlayerPrefs.GetInt("Level"+LevelLoader.LevelName+"BestSeconds")) || ((seconds ==  PlayerPrefs.GetInt("Level"+LevelLoader.LevelName+"BestSeconds")) && mseconds <PlayerPrefs.GetInt("Level"+LevelLoader.LevelName+"BestMSeconds")) || (PlayerPrefs.GetInt("Level"+LevelLoader.LevelName+"BestSeconds")<=0 && PlayerPrefs.GetInt("Level"+LevelLoader.LevelName+"BestMSeconds")<=0)){
				// The last character of the localized string is dropped and replaced with "!". The
				// bracketed hex prefix is NGUI colour markup for the label.
				bestLabel.text="[FFEF00]"+LocalizationController.Instance().LocalizedString("LOC_KEY_Game_NewBest").Substring(0,LocalizationController.Instance().LocalizedString("LOC_KEY_Game_NewBest").Length-1)+"!";
				
					
			}else{
		#endregion
		#region FALSE BEST SCORE ELSE
				// The "00" format pads each part to two digits, so 7 seconds and 5 hundredths show
				// as "07.05".
				bestLabel.text=LocalizationController.Instance().LocalizedString("LOC_KEY_Game_Best")+ " "+PlayerPrefs.GetInt("Level"+LevelLoader.LevelName+"BestSeconds").ToString("00")+"."+PlayerPrefs.GetInt("Level"+LevelLoader.LevelName+"BestMSeconds").ToString("00");
			}
		#endregion
		}else{
			#region BEST SCORE IF  - CHALLENGE MODE
			// Same comparison as normal mode, but keyed by the challenge leaderboard name instead
			// of the level name.
			if(( seconds < PlayerPrefs.GetInt(NetworkManager.ChallengeLBName+"BestSeconds")) || ((seconds ==  PlayerPrefs.GetInt(NetworkManager.ChallengeLBName+"BestSeconds")) && mseconds <PlayerPrefs.GetInt(NetworkManager.ChallengeLBName+"BestMSeconds"))|| (PlayerPrefs.GetInt(NetworkManager.ChallengeLBName+"BestSeconds")<=0 && PlayerPrefs.GetInt(NetworkManager.ChallengeLBName+"BestMSeconds")<=0)){
				bestLabel.text="[FFEF00]"+LocalizationController.Instance().LocalizedString("LOC_KEY_Game_NewBest").Substring(0,LocalizationController.Instance().LocalizedString("LOC_KEY_Game_NewBest").Length-1)+"!";
				
				
			}else{
				#endregion
				#region FALSE BEST SCORE ELSE
				bestLabel.text=LocalizationController.Instance().LocalizedString("LOC_KEY_Game_Best")+ " "+PlayerPrefs.GetInt(NetworkManager.ChallengeLBName+"BestSeconds").ToString("00")+"."+PlayerPrefs.GetInt(NetworkManager.ChallengeLBName+"BestMSeconds").ToString("00");
			}
			#endregion
		}
	
		
		secondLabel.text=seconds.ToString("00");
		msecondLabel.text=mseconds.ToString("00");

		bronzeLabel.text=GetLevelMedal.GetBronzeMedalSecondsForLevel(level).ToString("00")+"."+GetLevelMedal.GetBronzeMedalMSecondsForLevel(level).ToString("00");
		silverLabel.text=GetLevelMedal.GetSilverMedalSecondsForLevel(level).ToString("00")+"."+GetLevelMedal.GetSilverMedalMSecondsForLevel(level).ToString("00");
		goldLabel.text=GetLevelMedal.GetGoldMedalSecondsForLevel(level).ToString("00")+"."+GetLevelMedal.GetGoldMedalMSecondsForLevel(level).ToString("00");
		
		// The 0.5 s delay matches the ShowText invoke, so the time bounces as it fades in.
		iTween.PunchScale(timeObject,iTween.Hash("amount",new Vector3(1.1f,1.1f,1.1f),"time",0.5f,"easetype",iTween.EaseType.easeOutBounce,"delay",0.5f));
		
		Invoke("ShowText",0.5f);
		Invoke("IntroYes",1f);
		
		// Tier 1 means no medal, 2 bronze, 3 silver, 4 gold. Each tier reached fills the bar from
		// 0 to 1 over 1 s, one after another, and the last tween fills to a random 0.4–0.85 to
		// show progress toward the next medal. Example for tier 2: at 1 s PlaySound starts and the
		// bar fills. At 2 s SwitchBronze empties the bar and the partial fill begins. At 3.5 s,
		// when that 1.5 s fill ends, ShowSparkle runs.
		switch(GetLevelMedal.GetMedalFromTime(LevelLoader.LevelName,seconds, mseconds)){
			case 1:
				Invoke("NoMedals",1.0f);
				iTween.ValueTo(gameObject,iTween.Hash("from",0f,"to",UnityEngine.Random.Range(0.4f,0.85f),"time",1.5f,"onupdate","updateBarAmount","easetype",iTween.EaseType.easeInOutCubic,"delay",1f));
				Invoke("ShowSparkle",2f);
			break;
			case 2:
				Invoke("PlaySound",1f);
				iTween.ValueTo(gameObject,iTween.Hash("from",0f,"to",1f,"time",1f,"onupdate","updateBarAmount","delay",1f));
				iTween.ValueTo(gameObject,iTween.Hash("from",0f,"to",UnityEngine.Random.Range(0.4f,0.85f),"time",1.5f,"onupdate","updateBarAmount","easetype",iTween.EaseType.easeInOutCubic,"delay",2f));
				Invoke("SwitchBronze",2f);
				Invoke("ShowSparkle",3.5f);
			break;
			case 3:
				Invoke("PlaySound",1f);
				iTween.ValueTo(gameObject,iTween.Hash("from",0f,"to",1f,"time",1f,"onupdate","updateBarAmount","delay",1f));
				iTween.ValueTo(gameObject,iTween.Hash("from",0f,"to",1f,"time",1f,"onupdate","updateBarAmount","delay",2f));
				iTween.ValueTo(gameObject,iTween.Hash("from",0f,"to",UnityEngine.Random.Range(0.4f,0.85f),"time",1.5f,"onupdate","updateBarAmount","easetype",iTween.EaseType.easeInOutCubic,"delay",3f));
				Invoke("SwitchBronze",2f);
				Invoke("SwitchSilver",3f);
				Invoke("ShowSparkle",4.5f);
				break;
			case 4:
				Invoke("PlaySound",1f);
				iTween.ValueTo(gameObject,iTween.Hash("from",0f,"to",1f,"time",1f,"onupdate","updateBarAmount","delay",1f));
				iTween.ValueTo(gameObject,iTween.Hash("from",0f,"to",1f,"time",1f,"onupdate","updateBarAmount","delay",2f));
				// For gold, the third fill lasts 1.5 s and ends at 4.5 s, when SwitchGold hides
				// the bar. No partial fill follows.
				iTween.ValueTo(gameObject,iTween.Hash("from",0f,"to",1f,"time",1.5f,"onupdate","updateBarAmount","delay",3f));
				Invoke("SwitchBronze",2f);
				Invoke("SwitchSilver",3f);
				Invoke("SwitchGold",4.5f);
			
				Invoke("ShowSparkle",5f);
				Invoke("EarnedFreeLife",5f);
				break;
			default:
			break;

		}
	}
	/// <summary>
	/// Runs when the final bar tween ends. It fades the medal panel in over 1 s, and half a second
	/// later FadeBar hides the bar and shows the highlighter.
	/// </summary>
	private void ShowSparkle(){
		if(GetLevelMedal.GetMedalFromTime(LevelLoader.LevelName,levelSec, levelMSec)>0){
			sparkle.SetActive(true);
		}
		Invoke("FadeBar",0.5f);
		TweenAlpha.Begin(medalPanel,1f,1f);
	}
	private void FadeBar(){
		TweenAlpha.Begin(medalBar.gameObject,0.2f,0.0f);
		Invoke("ShowHi",0.1f);
	}
	private void ShowHi(){
		highlighter.SetActive(true);
	}
	/// <summary>
	/// From here on, Escape or the skip button can end the intro. The skip label fades to 40%
	/// alpha, not full.
	/// </summary>
	private void IntroYes(){
		introDone=true;
		skipLabel.SetActive(true);
		TweenAlpha.Begin(skipLabel,0.5f,0.4f);
	}
	private void ShowText(){
		TweenAlpha.Begin(secondLabel.gameObject,0.5f,1.0f);
		TweenAlpha.Begin(msecondLabel.gameObject,0.5f,1.0f);
		TweenAlpha.Begin(barPanel,0.5f,1.0f);
		TweenAlpha.Begin(bestLabel.gameObject,0.5f,0.6f);
		
	}
	/// <summary>
	/// Returns every widget to its starting state. It can run at any point in the timeline, from
	/// Init or from SkipPressed.
	/// </summary>
	private void Reset(){
		float scaleNoti=highlighter.GetComponent<ButtonNoticeMe>().scaleFrom;
		highlighter.transform.localScale=new Vector3(scaleNoti,scaleNoti,1.0f);
		highlighter.SetActive(false);
		// Parks the backing sprite far off-screen. Each Switch method moves it to y = 140, 0 or
		// -140 behind the label that was reached.
		medalGotBacker.transform.localPosition=new Vector3(80f,3000f,0f);
		
		// Cancels the listed timeline callbacks, so a replay or skip does not fire them late on
		// the reset widgets.
		CancelInvoke("StopSound");
		CancelInvoke("PlaySound");
		CancelInvoke("EarnedFreeLife");
		CancelInvoke("ShowText");
		CancelInvoke("IntroYes");
		CancelInvoke("NoMedals");
		CancelInvoke("SwitchBronze");
		CancelInvoke("SwitchSilver");
		CancelInvoke("SwitchGold");
		progressSound.Stop();
		sparkle.SetActive(false);
		
		
		// The bar's ValueTo tweens belong to this object, so this stops any fill still running.
		iTween.Stop(gameObject);
		
		introDone=false;
		secondLabel.alpha=0.0f;
		msecondLabel.alpha=0.0f;
		medal.spriteName="nomedal";
		medal.alpha=1.0f;
		medal.color=Color.white;
		medalBar.fillAmount=0.0f;
		medalBar.gameObject.SetActive(true);
		medalBar.alpha=1.0f;
		
		
		//delete the tweens for the earned life
		UITweener[] earnedLifeTweens=lifeEarned.GetComponents<UITweener>();
		foreach ( var t in earnedLifeTweens) {
			Destroy(t);
		}
		//delete barPanel tweens
		UITweener[] barPanelTweens=barPanel.GetComponents<UITweener>();
		foreach ( var t in barPanelTweens) {
			Destroy(t);
		}
		
		//delete bestLabel tweens
		UITweener[] bestLabelTweens=bestLabel.GetComponents<UITweener>();
		foreach ( var t in bestLabelTweens) {
			Destroy(t);
		}
		//delete medalPanel tweens
		UITweener[] medalPanelTweens=medalPanel.GetComponents<UITweener>();
		foreach ( var t in medalPanelTweens) {
			Destroy(t);
		}
		//delete medalBar tweens
		UITweener[] medalBarTweens=medalBar.GetComponents<UITweener>();
		foreach ( var t in medalBarTweens) {
			Destroy(t);
		}
		//delete earnedLife tweens
		UITweener[] earnedLifeTweens2=lifeEarned.GetComponents<UITweener>();
		foreach ( var t in earnedLifeTweens2) {
			Destroy(t);
		}
		//stop particles
		bronzeEffect.Stop();
		silverEffect.Stop();
		goldEffect.Stop();
		bronzeEffect.gameObject.SetActive(false);
		silverEffect.gameObject.SetActive(false);
		goldEffect.gameObject.SetActive(false);
		//restore alpha
		medalPanel.GetComponent<UIPanel>().alpha=0.0f;
		bestLabel.alpha=0.0f;
		
		iTween.Stop(goldLabel.gameObject);
		iTween.Stop(silverLabel.gameObject);
		iTween.Stop(bronzeLabel.gameObject);
		
		// Every threshold label starts small, black and at 0.6 alpha. The Switch methods make the
		// reached label white and fully opaque.
		goldLabel.transform.localScale=new Vector3(0.5f,0.5f,1.0f);
		silverLabel.transform.localScale=new Vector3(0.5f,0.5f,1.0f);
		bronzeLabel.transform.localScale=new Vector3(0.5f,0.5f,1.0f);
		bronzeLabel.color=Color.black;
		silverLabel.color=Color.black;
		goldLabel.color=Color.black;
		
		bronzeLabel.alpha=0.6f;
		silverLabel.alpha=0.6f;
		goldLabel.alpha=0.6f;
		//hide the remaining objects
		TweenAlpha.Begin(skipLabel,0,0);
		skipLabel.SetActive(false);
		barPanel.GetComponent<UIPanel>().alpha=0.0f;
		bestLabel.alpha=0.0f;
		lifeEarned.GetComponent<UIPanel>().alpha=0.0f;

		
	}
	/// <summary>
	/// iTween calls this by name through "onupdate", so renaming it silently stops the bar from
	/// moving.
	/// </summary>
	private void updateBarAmount(float newValue){
		medalBar.fillAmount=newValue;
	}
	private void NoMedals(){
		// A "Sound" preference of 0, which is also the default, means sound is on. Every sound
		// method here plays only in that case.
		if(PlayerPrefs.GetInt("Sound",0)==0){
			if(tranSound!=null){
				tranSound.pitch=0.8f;
				tranSound.Play();
			}
		}
	}
	/// <summary>
	/// Tiers 2 and 3 call this at 1 s. The stop is timed to the end of the bar fills: 1 + 2.5 = 3.5
	/// s for bronze and 1 + 3.5 = 4.5 s for silver. Gold schedules no stop, so the sound runs until
	/// Reset or until the clip ends.
	/// </summary>
	private void PlaySound(){
		if(PlayerPrefs.GetInt("Sound",0)==0){
			if(progressSound!=null){
				progressSound.pitch=1.2f;
				progressSound.Play();
			}
		}
		switch(GetLevelMedal.GetMedalFromTime(LevelLoader.LevelName,levelSec, levelMSec)){
			case 1:
			case 2:
				Invoke("StopSound",2.5f);
				break;
			case 3:
				Invoke("StopSound",3.5f);
				break;
			default:
				break;

		}
						
	}
	private void StopSound(){
		if(PlayerPrefs.GetInt("Sound",0)==0){
			if(progressSound!=null){
				progressSound.Stop();
			}
		}
	}
	/// <summary>
	/// Cheer volume and WinWords scale rise with each tier: 0.1 and 2.5 for bronze, 0.2 and 3 for
	/// silver, 0.4 and 3.5 for gold. Emptying the bar here lets the next tween, which starts at the
	/// same moment, fill from zero.
	/// </summary>
	private void SwitchBronze(){
		if(PlayerPrefs.GetInt("Sound",0)==0){
			if(medalSound!=null){
				medalSound.pitch=0.9f;
				medalSound.Play();
			}
			if(tranSound!=null){
				tranSound.Play();
			}
			if(cheerSound!=null){
				cheerSound.volume=0.1f;
				cheerSound.Play();
			}
		}
		// Takes a WinWords instance from the pool named "Pool". Its position is set again as a
		// local position after spawning.
		Transform win2=PoolManager.Pools["Pool"].Spawn("WinWords",new Vector3(0,-0.5f,-1f),Quaternion.Euler(0,0,0));
		win2.GetComponent<WinWordsController>().Init("bronze");
		win2.localScale=new Vector3(2.5f,2.5f,2.5f);
		win2.localPosition=new Vector3(0f,-0.5f,-1);
		medalGotBacker.transform.localPosition=new Vector3(80f,140f,0f);
		
		bronzeLabel.color=Color.white;
		silverLabel.color=Color.black;
		goldLabel.color=Color.black;
		
		bronzeLabel.alpha=1f;
		silverLabel.alpha=0.6f;
		goldLabel.alpha=0.6f;
		
		
		medal.spriteName="bronzemedal";
		medalBar.fillAmount=0.0f;
		
		bronzeEffect.gameObject.SetActive(true);
		bronzeEffect.Play();
		iTween.PunchScale(medal.gameObject,iTween.Hash("amount",new Vector3(0.2f,0.2f,0.2f),"time",0.5f,"easetype",iTween.EaseType.easeOutBounce));
		
	}
	private void SwitchSilver(){
		if(PlayerPrefs.GetInt("Sound",0)==0){
			if(medalSound!=null){
				medalSound.pitch=0.9f;
				medalSound.Play();
			}
			if(cheerSound!=null){
				cheerSound.volume=0.2f;
				cheerSound.Play();
			}
			if(tranSound!=null){
				tranSound.Play();
			}
		}
		Transform win3=PoolManager.Pools["Pool"].Spawn("WinWords",new Vector3(0,-0.5f,-1f),Quaternion.Euler(0,0,0));
		win3.GetComponent<WinWordsController>().Init("silver");
		win3.localScale=new Vector3(3f,3f,3f);
		win3.localPosition=new Vector3(0f,-0.5f,-1);
		medalGotBacker.transform.localPosition=new Vector3(80f,0f,0f);
		
		bronzeLabel.color=Color.black;
		silverLabel.color=Color.white;
		goldLabel.color=Color.black;
		
		bronzeLabel.alpha=0.6f;
		silverLabel.alpha=1f;
		goldLabel.alpha=0.6f;
		
		medal.spriteName="silvermedal";
		medalBar.fillAmount=0.0f;
		
		
		silverEffect.gameObject.SetActive(true);
		silverEffect.Play();
		iTween.PunchScale(medal.gameObject,iTween.Hash("amount",new Vector3(0.2f,0.2f,0.2f),"time",0.5f,"easetype",iTween.EaseType.easeOutBounce));
		
	}
	/// <summary>
	/// Unlike bronze and silver, this hides the bar entirely, because there is no next medal to
	/// fill toward.
	/// </summary>
	private void SwitchGold(){
		if(PlayerPrefs.GetInt("Sound",0)==0){
			if(medalSound!=null){
				medalSound.pitch=0.9f;
				medalSound.Play();
			}
			if(tranSound!=null){
				tranSound.Play();
			}
			if(cheerSound!=null){
				cheerSound.volume=0.4f;
				cheerSound.Play();
			}
		}
		Transform win4=PoolManager.Pools["Pool"].Spawn("WinWords",new Vector3(0,-0.5f,-1f),Quaternion.Euler(0,0,0));
		win4.GetComponent<WinWordsController>().Init("gold");
		win4.localScale=new Vector3(3.5f,3.5f,3.5f);
		win4.localPosition=new Vector3(0f,-0.5f,-1);
		
		medal.spriteName="goldmedal";
		medalBar.gameObject.SetActive(false);
		medalGotBacker.transform.localPosition=new Vector3(80f,-140f,0f);
		
		bronzeLabel.color=Color.black;
		silverLabel.color=Color.black;
		goldLabel.color=Color.white;
		
		bronzeLabel.alpha=0.6f;
		silverLabel.alpha=0.6f;
		goldLabel.alpha=1f;
		
		goldEffect.gameObject.SetActive(true);
		goldEffect.Play();
		iTween.PunchScale(medal.gameObject,iTween.Hash("amount",new Vector3(0.2f,0.2f,0.2f),"time",0.5f,"easetype",iTween.EaseType.easeOutBounce));
		
	}

	/// <summary>
	/// Grants one extra life the first time gold is reached on a given level or challenge. It is
	/// skipped entirely unless the live system is on. The per-level or per-challenge flag is set to
	/// 1 after Lives is incremented, so later replays show nothing and grant nothing.
	/// </summary>
	private void EarnedFreeLife(){
		//if we are using the live system
		if(!NetworkManager.UseLiveSystem){
			return;
		}
		
		if(!SummaryController.isChallenge){
			if(PlayerPrefs.GetInt("EarnedFreeLifeOnLevel"+LevelLoader.LevelName,0)!=1){
				if(GoogleAnalytics.instance!=null){
					GoogleAnalytics.LogEvent("EarnedFreeLife","Life","Level"+LevelLoader.LevelName);
				}
				FlurryAgent.Instance.logEvent("Life | EarnedFreeLife");
				
				TweenAlpha.Begin(lifeEarned,0.5f,1.0f);
				// Lives reads as 0 if the key was never saved, so the first grant stores 1.
				int totalLives=PlayerPrefs.GetInt("Lives");
				totalLives++;
				PlayerPrefs.SetInt("Lives",totalLives);
				
				PlayerPrefs.SetInt("EarnedFreeLifeOnLevel"+LevelLoader.LevelName,1);
			}
		}else{
			if(PlayerPrefs.GetInt("EarnedFreeLifeOnChallenge"+NetworkManager.ChallengeLBName,0)!=1){
				if(GoogleAnalytics.instance!=null){
					GoogleAnalytics.LogEvent("EarnedFreeLife","Life",NetworkManager.ChallengeLBName);
				}
				FlurryAgent.Instance.logEvent("Life | EarnedFreeLife");
				
				TweenAlpha.Begin(lifeEarned,0.5f,1.0f);
				int totalLives=PlayerPrefs.GetInt("Lives");
				totalLives++;
				PlayerPrefs.SetInt("Lives",totalLives);
				
				PlayerPrefs.SetInt("EarnedFreeLifeOnChallenge"+NetworkManager.ChallengeLBName,1);
			}

			
		}
	}
	
	/// <summary>
	/// The Escape key follows the same path as the on-screen skip button.
	/// </summary>
	private void Update(){
		//if escape key…
		if(Input.GetKeyDown(KeyCode.Escape)){
			//skip the intro
			SkipPressed();
		}
		
		
	}
	/// <summary>
	/// Does nothing until IntroYes has run.
	/// </summary>
	public void SkipPressed(){
		if(introDone){
			// Reset cancels the pending EarnedFreeLife invoke. For that reason the gold payout is
			// repeated below, behind the same flags, without showing the lifeEarned panel. If
			// EarnedFreeLife already ran at 5 s, its flag is 1 and no second life is given.
			Reset();
			skipHappened=true;
			//if we earned the gold medal…
			if(GetLevelMedal.GetMedalFromTime(LevelLoader.LevelName,levelSec, levelMSec)>=4){
				//if we are not playing a challenge
				if(!SummaryController.isChallenge){
					if(PlayerPrefs.GetInt("EarnedFreeLifeOnLevel"+LevelLoader.LevelName,0)!=1){
						if(GoogleAnalytics.instance!=null){
							GoogleAnalytics.LogEvent("EarnedFreeLife","Life","Level"+LevelLoader.LevelName);
						}
						FlurryAgent.Instance.logEvent("Life | EarnedFreeLife");
					
						PlayerPrefs.SetInt("EarnedFreeLifeOnLevel"+LevelLoader.LevelName,1);

						
						int totalLives=PlayerPrefs.GetInt("Lives");
						totalLives++;
						PlayerPrefs.SetInt("Lives",totalLives);
						
						
					}
				}else{
					//else we are playing a challenge
					if(PlayerPrefs.GetInt("EarnedFreeLifeOnChallenge"+NetworkManager.ChallengeLBName,0)!=1){
						if(GoogleAnalytics.instance!=null){
							GoogleAnalytics.LogEvent("EarnedFreeLife","Life",NetworkManager.ChallengeLBName);
						}
						FlurryAgent.Instance.logEvent("Life | EarnedFreeLife");
						PlayerPrefs.SetInt("EarnedFreeLifeOnChallenge"+NetworkManager.ChallengeLBName,1);
			
						
						int totalLives=PlayerPrefs.GetInt("Lives");
						totalLives++;
						PlayerPrefs.SetInt("Lives",totalLives);
						
						
						
					}
				}
				
				
			}
			// The board fades back in before control returns to SummaryController. This object
			// then deactivates, which stops Update from handling Escape again.
			TweenAlpha.Begin(controller.boardPanel,0.5f,1.0f);
			controller.SkipPressed();
			gameObject.SetActive(false);
		}
	}
	
}
