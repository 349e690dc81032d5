/*
 * Handles the press that starts a run from a start pad. A direct press (NowPress) spawns the
 * pooled Player under the finger. An outer press (OuterPressed) spawns it on the pad and stores in
 * difference the offset between finger and pad, which Moving subtracts while following the
 * pointer. Both paths share one guard, set the static pressed flag that Moving waits on, hide the
 * four outer colliders, count the attempt and clear the death and shield flags. Until a press, a
 * glow hint may step around the pad on a 1.5 s timer.
 */
using UnityEngine;
using System.Collections;
using System;
using PathologicalGames;
using GooglePlayGames;

public class StartPress : MonoBehaviour
{
	public static bool pressed = false;
	public static bool outerPressed = false;
	/// <summary>
	/// Finger-to-pad offset in world units, set only by an outer press.
	/// </summary>
	public static Vector3 difference = Vector3.zero;
	
	public GameObject player;
	public GameObject glow;
	public GameObject bot;
	
	private bool tutDone;
	
	private int direction;
	
	public GameObject outerColl1;
	public GameObject outerColl2;
	public GameObject outerColl3;
	public GameObject outerColl4;
	
	private bool tallOne;
	private int pingCount;
	
	void Start(){
		// A Player is spawned far off-screen, and RemovePlayer destroys it 0.5 s later.
		Transform player = PoolManager.Pools["Pool"].Spawn("Player", new Vector3(5000f, 5000f, 0f), Quaternion.Euler(0, 0, 0));
		StartCoroutine(RemovePlayer(player.gameObject));
		
		// Pads whose name contains "Tall" use the taller glow path and a direction-based anchor in
		// PressedDir.
		if(transform.name.Contains("Tall")) tallOne = true;
		else tallOne = false;
		
		// The glow hint shows on level 3 on tablets and on levels 3 and up on phones.
		if(Util.isTablet()){
			if(LevelLoader.LevelName == 3){
				glow.SetActive(true);
				MoveToRandom();
			}
			else {
				glow.SetActive(false);
			}
		}
		else {
			if(LevelLoader.LevelName >= 3){
				glow.SetActive(true);
				MoveToRandom();
			}
			else {
				glow.SetActive(false);
			}
		}
		
		// transform.rotation.z is a quaternion component, not an angle. 0 (no turn) gives 1; a
		// value between 0 and 1 (e.g. about 0.707 for a positive 90° turn) gives 4; a value
		// between -1 and 0 gives 2; 1 (a half turn) gives 3; -1 or below also falls to 1.
		if(transform.rotation.z >= 1f){
			direction = 3;
		}
		else if(transform.rotation.z > 0f && transform.rotation.z < 1f){
			direction = 4;
		}
		else if(transform.rotation.z < 0f && transform.rotation.z > -1f){
			direction = 2;
		}
		else {
			direction = 1;
		}
		
		// Level 93 hides bot.
		if(bot != null && LevelLoader.LevelName == 93){
			bot.SetActive(false);
		}
	}
	
	/// <summary>
	/// Steps in a fixed order rather than at random. The glow's first child moves around a 10-point
	/// ring 128 wide and 192 tall on tall pads, or an 8-point ring on a 3x3 grid with 64 spacing
	/// otherwise, starting top right and going clockwise. pingCount wraps to 0 after the last
	/// point, and the method re-invokes itself every 1.5 s with no stop here.
	/// </summary>
	private void MoveToRandom(){
		if(tallOne){
			switch(pingCount){
				case 0: 
					glow.transform.GetChild(0).localPosition = new Vector3(64f, 96f, 0); break;
				case 1:
					glow.transform.GetChild(0).localPosition = new Vector3(64f, 32f, 0); break;
				case 2: 
					glow.transform.GetChild(0).localPosition = new Vector3(64f, -32f, 0); break;
				case 3:
					glow.transform.GetChild(0).localPosition = new Vector3(64f, -96f, 0); break;
				case 4:
					glow.transform.GetChild(0).localPosition = new Vector3(0f, -96f, 0); break;
				case 5:
					glow.transform.GetChild(0).localPosition = new Vector3(-64f, -96f, 0); break;
				case 6:
					glow.transform.GetChild(0).localPosition = new Vector3(-64f, -32f, 0); break;
				case 7:
					glow.transform.GetChild(0).localPosition = new Vector3(-64f, 32f, 0); break;
				case 8:
					glow.transform.GetChild(0).localPosition = new Vector3(-64f, 96f, 0); break;
				case 9:
					glow.transform.GetChild(0).localPosition = new Vector3(0f, 96f, 0); break;
				default:
				break;
			}
			
			if(pingCount < 9) pingCount++;
			else pingCount = 0;
		}
		else {
			switch(pingCount){
				case 0: 
					glow.transform.GetChild(0).localPosition = new Vector3(64f, 64f, 0); break;
				case 1:
					glow.transform.GetChild(0).localPosition = new Vector3(64f, 0f, 0); break;
				case 2: 
					glow.transform.GetChild(0).localPosition = new Vector3(64f, -64f, 0); break;
				case 3:
					glow.transform.GetChild(0).localPosition = new Vector3(0f, -64f, 0); break;
				case 4:
					glow.transform.GetChild(0).localPosition = new Vector3(-64f, -64f, 0); break;
				case 5:
					glow.transform.GetChild(0).localPosition = new Vector3(-64f, 0f, 0); break;
				case 6:
					glow.transform.GetChild(0).localPosition = new Vector3(-64f, 64f, 0); break;
				case 7:
					glow.transform.GetChild(0).localPosition = new Vector3(0f, 64f, 0); break;
				default:
				break;
			}
			
			if(pingCount < 7) pingCount++;
			else pingCount = 0;
		}
		
		Invoke("MoveToRandom", 1.5f);
	}
	
	/// <summary>
	/// Once called, checks every 5 s and re-shows the glow after a death while no press is active.
	/// </summary>
	private void CheckIfDead(){
		if(DeathCollide.died && !Finish.finished && !pressed && glow != null && !glow.activeInHierarchy){
			glow.SetActive(true);
		}
		Invoke("CheckIfDead", 5f);
	}
	
	public void NowPress(){
		if(glow != null && glow.activeInHierarchy) glow.SetActive(false);
		// A direct press leaves outerPressed false, so Moving places the marker right on the
		// pointer.
		outerPressed = false;
		StartCoroutine(Pressed());
	}
	
	public void OuterPressed(){
		if(glow != null && glow.activeInHierarchy) glow.SetActive(false);
		outerPressed = true;
		StartCoroutine(PressedDir());
	}
	
	IEnumerator PressedDir(){
		// The guard ignores presses while a run is on, after the finish, during the start delay,
		// with the pause menu up or with the life menu open.
		if(!pressed && !Finish.finished && !SummaryController.startDelay && !PauseManager.pauseIsUp && !SummaryController.lifeMenuOpen){
			// Set before the first yield, so a second press in the same frame is rejected.
			pressed = true;
			
			outerColl1.SetActive(false);
			outerColl2.SetActive(false);
			outerColl3.SetActive(false);
			outerColl4.SetActive(false);
			
			StartLeave.hasLeft = true;
			
			PlayerPrefs.SetInt("TotalAttempts", PlayerPrefs.GetInt("TotalAttempts") + 1);
			if (Social.localUser.authenticated) {
				if (PlayerPrefs.GetInt("TotalAttempts", 0)>= 1000) {
					PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_ATTEMPTS", 100, null);
				}
			} else if (AGSClient.IsServiceReady()){
				// Reports progress as a percent of 1000 attempts, e.g. 400 attempts gives 40.
				AGSAchievementsClient.UpdateAchievementProgress("attempts1000", 100f*(PlayerPrefs.GetInt("TotalAttempts", 0)/1000f));
			}
			// TotalAttemptsDone limits the notification to once.
			if(PlayerPrefs.GetInt("TotalAttempts", 0) >= 1000 && PlayerPrefs.GetInt("TotalAttemptsDone", 0) != 1){
				PlayerPrefs.SetInt("TotalAttemptsDone", 1);
				NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_TrophyUnlocked"), "fingerstrength", false);
			}
			StartLeave.hasLeft = false;
			if(PowerupManager.shieldActive){
				Moving.shieldGone = false;
				Moving.shieldHurt = false;
			}
			DeathCollide.died = false;
			// The pointer is read before waiting for the end of the frame, so the offset uses the
			// press position.
			Vector3 mousePos = Input.mousePosition;
			
			yield return new WaitForEndOfFrame();
			
			float zoomLevel = 0.2f;
			if(PlayerPrefs.GetInt("ZoomOn", 0) == 1){
				zoomLevel = 0.2f * LevelLoader.scaleAmount;
			}
			else if(PlayerPrefs.GetInt("ZoomOn", 0) == 2){
				zoomLevel = 0.3f;
			}
			
			if(LevelLoader.startTall){
				zoomLevel -= 0.05f;
			}
			
			// test is the pad centre moved by offset toward the side set by direction: 1 lowers y,
			// 2 lowers x, 3 raises y, 4 raises x. The offset is 0.08, or 0.1 and 0.12 on phones in
			// zoom modes 1 and 2.
			Vector3 test = Vector3.zero;
			float offset = 0.08f;
			if(!Util.isTablet()){
				if(PlayerPrefs.GetInt("ZoomOn", 0) == 1){
					offset = 0.1f;
				}
				else if(PlayerPrefs.GetInt("ZoomOn", 0) == 2){
					offset = 0.12f;
				}
			}
			
			switch(direction){
				case 1: test = new Vector3(this.transform.position.x, this.transform.position.y - offset, this.transform.position.z); 
					break;
				case 2: test = new Vector3(this.transform.position.x - offset, this.transform.position.y , this.transform.position.z); 
					break;
				case 3: test = new Vector3(this.transform.position.x, this.transform.position.y + offset, this.transform.position.z); 
					break;
				case 4: test = new Vector3(this.transform.position.x + offset, this.transform.position.y, this.transform.position.z); 
					break;
				default:
					break;
			}
			
			// Tall pads measure from test, others from the pad centre. E.g. direction 1, offset
			// 0.08, pad at y 0.6 and finger at y 0.5: test is at 0.52, so difference.y is -0.02.
			if(tallOne){
				difference = UICamera.currentCamera.ScreenToWorldPoint(mousePos) - (test);
			}
			else {
				difference = UICamera.currentCamera.ScreenToWorldPoint(mousePos) - (this.transform.position);
			}
			
			
			// The Player spawns on the pad; Moving then keeps it at the pointer minus difference.
			Transform player = PoolManager.Pools["Pool"].Spawn("Player", new Vector3(this.transform.position.x, this.transform.position.y, 0f), Quaternion.Euler(0, 0, 0));
			if(player != null) player.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, 0f);
			
		}
	}
	
	/// <summary>
	/// Destroys the off-screen Player spawned in Start after 0.5 s.
	/// </summary>
	private IEnumerator RemovePlayer(GameObject player){
		yield return new WaitForSeconds(0.5f);
		Destroy(player);
	}
	
	/// <summary>
	/// Same guard and bookkeeping as PressedDir, without the difference offset, and it also logs
	/// the trophy event.
	/// </summary>
	IEnumerator Pressed(){
		if(!pressed && !Finish.finished && !SummaryController.startDelay && !PauseManager.pauseIsUp && !SummaryController.lifeMenuOpen){
			pressed = true;
			
			outerColl1.SetActive(false);
			outerColl2.SetActive(false);
			outerColl3.SetActive(false);
			outerColl4.SetActive(false);
			
			PlayerPrefs.SetInt("TotalAttempts", PlayerPrefs.GetInt("TotalAttempts") + 1);
			if (Social.localUser.authenticated) {
				if (PlayerPrefs.GetInt("TotalAttempts", 0)>= 1000) {
					PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_ATTEMPTS", 100, null);
				}
			} else if (AGSClient.IsServiceReady()){
				AGSAchievementsClient.UpdateAchievementProgress("attempts1000", 100f*(PlayerPrefs.GetInt("TotalAttempts", 0)/1000f));
			}
			if(PlayerPrefs.GetInt("TotalAttempts", 0) >= 1000 && PlayerPrefs.GetInt("TotalAttemptsDone", 0) != 1){
				PlayerPrefs.SetInt("TotalAttemptsDone", 1);
				if(GoogleAnalytics.instance != null) GoogleAnalytics.LogEvent("TrophyUnlocked", "Trophies", "Finger_Strength");
				NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_TrophyUnlocked"), "fingerstrength", false);
			}
			// Cleared so that StartLeave can report leaving the pad again.
			StartLeave.hasLeft = false;
			if(PowerupManager.shieldActive){
				Moving.shieldGone = false;
				Moving.shieldHurt = false;
			}
			DeathCollide.died = false;
			Vector3 mousePos = Input.mousePosition;
			yield return new WaitForEndOfFrame();
			// The player is spawned at the world point under the press.
			Vector3 worldPos = UICamera.currentCamera.ScreenToWorldPoint(mousePos);
			Transform player = PoolManager.Pools["Pool"].Spawn("Player", new Vector3(worldPos.x, worldPos.y, 0f), Quaternion.Euler(0, 0, 0));
			if(player != null) player.transform.position = new Vector3(worldPos.x, worldPos.y, 0f);
		}
	}
}
