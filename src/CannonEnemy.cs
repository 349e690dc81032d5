/*
 * Aims a turret at the player object and fires pooled missiles while it stays in view. Each frame,
 * Update raycasts forward to set line of sight and draw the aim line. It finds the target, turns
 * toward it once the frame count reaches 5, and starts FireImmediate the first time the target is
 * seen. That first shot sets missileFired. Update then uses that flag to start Fire each time the
 * count reaches 60.
 */
using UnityEngine;
using System.Collections;

public class CannonEnemy : MonoBehaviour {
	
	GameObject target;
	public GameObject missileOrigin;
	/// <summary>
	/// Set when the first shot is queued. It is cleared on every frame while DeathCollide.died
	/// holds, so FireImmediate runs again after a death.
	/// </summary>
	private bool fireOnce;
	public ParticleSystem fireParticle;
	/// <summary>
	/// Starts false, and only FireImmediate or Fire set it true, so repeat shots begin only after
	/// the first shot's coroutine has run.
	/// </summary>
	bool missileFired = false;
	Transform missile;
	bool lineOfSite;
	/// <summary>
	/// Frames since the last reset. It gates both aiming (5 frames) and repeat shots (60 frames).
	/// </summary>
	int count;
	bool resetCountOnce;
	
	Vector3 distance;
	public LineRenderer line;

	// Use this for initialization
	void Start () {
		count = 0;
		switch (LevelLoader.difficulty)
		{
		case "Very Easy":
			line.SetColors(new Color(0f,108f/255f,168f/255f, 0.8f), new Color(0f,108f/255f,168f/255f, 0.3f));
			break;
		case "Easy":
			line.SetColors(new Color(32f/255f,150f/255f,85f/255f, 0.8f), new Color(32f/255f,150f/255f,85f/255f, 0.3f));
			break;
		case "Moderate":
			line.SetColors(new Color(95f/255f,72f/255f,147f/255f, 0.8f), new Color(95f/255f,72f/255f,147f/255f, 0.3f));
			break;
		case "Hard":
			line.SetColors(new Color(212f/255f,183f/255f,41f/255f, 0.8f), new Color(212f/255f,183f/255f,41f/255f, 0.3f));
			break;
		case "Very Hard":
			line.SetColors(new Color(224f/255f,134f/255f,26f/255f, 0.8f), new Color(224f/255f,134f/255f,26f/255f, 0.3f));
			break;
		case "Super Hard":
			line.SetColors(new Color(217f/255f,70f/255f,56f/255f, 0.8f), new Color(217f/255f,70f/255f,56f/255f, 0.3f));
			break;
		case "Gems":
			line.SetColors(new Color(218f/255f,104f/255f,157f/255f, 0.8f), new Color(218f/255f,104f/255f,157f/255f, 0.3f));
			break;
		default:
			line.SetColors(new Color(0f,109f/255f,169f/255f, 0.8f), new Color(0f,109f/255f,169f/255f, 0.3f));
			break;
		}
		if (Util.isTablet()) {
			line.enabled = false;
		}
	}
	
	void LoadTarget()
	{
		if (!SummaryController.finishEnemyReplay) {
			target = GameObject.FindGameObjectWithTag ("Char");
		} else {
			target = GameObject.FindGameObjectWithTag ("FinishReplayChar");
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (StartPress.pressed || SummaryController.finishEnemyReplay) {
			count++;
		}
		
		RaycastHit hitInfo;
		if (Physics.Raycast (transform.position, transform.TransformDirection(Vector3.forward), out hitInfo, 100))
		{
			if (line.enabled) {
				line.SetPosition(0, transform.position);
				line.SetPosition(1, hitInfo.point);
			}

			switch (hitInfo.transform.tag)
			{
			case "Char":
			case "FinishReplayChar":
				lineOfSite = true;
				break;
			default:
				lineOfSite = false;
				break;
			}
		}
		
		if (DeathCollide.died) {
			fireOnce = false;
			count = 0;
		}
		
		if (!Util.isTablet()) {
		if (Finish.finished || PauseManager.pauseIsUp || SummaryController.lifeMenuOpen || SummaryController.backMenuPressed) {
			line.enabled = false;
		} else {
			line.enabled = true;
		}
		}
		
		// Zeroes the count once at each switch between normal play and replay. The flag is set on
		// the first non-replay frame and cleared on the first replay frame.
		if (!SummaryController.finishEnemyReplay) {
			if (!resetCountOnce) {
				resetCountOnce = true;
				count = 0;
			}
		} else if (SummaryController.finishEnemyReplay && resetCountOnce) {
			resetCountOnce = false;
			count = 0;
		}
		
		if (StartPress.pressed || SummaryController.finishEnemyReplay) {
			// Looks the target up when none is held, or when a replay object is still held after
			// the replay has ended.
			if (target == null || (target.name.Contains("Replay") && !SummaryController.finishEnemyReplay)) {
				LoadTarget();
			}
		}
		
		
		
		if (target && count >= 5) {
			distance = transform.position - target.transform.position;
			// Atan2 takes x before y, so the angle is measured from the y axis. A target straight
			// below gives normDist (0,1), angle 0 and rotation (90,90,0). A target to the left
			// gives (1,0), angle 90 and rotation (180,90,0).
			Vector3 normDist = distance;
			normDist.Normalize();
			float angle = Mathf.Atan2(normDist.x,normDist.y) * Mathf.Rad2Deg;
			transform.rotation = Quaternion.Euler (angle+90, 90, 0);
		}
		
		if (lineOfSite && target && !fireOnce) {
			fireOnce = true;
			StartCoroutine(FireImmediate());
		}
		// Clearing missileFired keeps a single Fire coroutine pending until it sets the flag again
		// after 0.5 s.
		if (count >= 60 && missileFired && target && lineOfSite) {
			StartCoroutine (Fire ());
			missileFired = false;
		}
	}

	IEnumerator Fire() {
		yield return new WaitForSeconds (0.5f);
		missileFired = true;
		float distAmount = 0.2f;
		if (PlayerPrefs.GetInt ("ZoomOn", 0) == 1) {
			distAmount = 0.3f;
		}
		// No shot is fired while cannon and target are within distAmount on both x and y. For
		// example, distance (0.1, 0.25) fires at 0.2 but not at the zoomed 0.3.
		if ((Mathf.Abs(distance.x) >= distAmount) || (Mathf.Abs(distance.y) >= distAmount)) {
			if (target && lineOfSite) {
				if (!DeathCollide.died || SummaryController.finishEnemyReplay) {
					if (count >= 60) {
						count = 0;
						missile = PathologicalGames.PoolManager.Pools["Pool"].Spawn("MissileEnemy");

						yield return new WaitForEndOfFrame();

						missile.position = missileOrigin.transform.position;
						missile.parent = transform.parent;
						missile.localScale = new Vector3(0.8f,0.8f,0.8f);
						if (target != null) {
							missile.LookAt(target.transform.position);
						}


						fireParticle.Play ();
						// A stored Sound value of 0, which is also the default, plays the shot at
						// a pitch between 0.8 and 1.0.
						if (PlayerPrefs.GetInt ("Sound", 0) == 0) {
							GetComponent<AudioSource> ().pitch = Random.Range (0.8f,1.0f);
							GetComponent<AudioSource> ().Play ();
						}
						iTween.PunchScale(gameObject, iTween.Hash("amount", new Vector3(0.1f, 0.5f, 0.5f), "time", 0.5f, "easetype", iTween.EaseType.linear));
					}
				}
			}
		}
	}

	/// <summary>
	/// Fires 0.1 s after first sight, with no 60-frame check. It sets missileFired even when no
	/// missile spawns, so the repeat cycle can start.
	/// </summary>
	IEnumerator FireImmediate() {
		yield return new WaitForSeconds (0.1f);
		missileFired = true;
		float distAmount = 0.2f;
		if (PlayerPrefs.GetInt ("ZoomOn", 0) == 1) {
			distAmount = 0.3f;
		}
		if ((Mathf.Abs(distance.x) >= distAmount) || (Mathf.Abs(distance.y) >= distAmount)) {
			if (target && lineOfSite) {
				if (!DeathCollide.died || SummaryController.finishEnemyReplay) {
					count = 0;
					missile = PathologicalGames.PoolManager.Pools["Pool"].Spawn("MissileEnemy");
					
					yield return new WaitForEndOfFrame();
					
					missile.position = missileOrigin.transform.position;
					missile.parent = transform.parent;
					missile.localScale = new Vector3(0.8f,0.8f,0.8f);
					if (target != null) {
						missile.LookAt(target.transform.position);
					}
					

					fireParticle.Play ();
					if (PlayerPrefs.GetInt ("Sound", 0) == 0) {
						GetComponent<AudioSource> ().pitch = Random.Range (0.8f,1.0f);
						GetComponent<AudioSource> ().Play ();
					}
					iTween.PunchScale(gameObject, iTween.Hash("amount", new Vector3(0.1f, 0.5f, 0.5f), "time", 0.5f, "easetype", iTween.EaseType.linear));
				}
			}
		}
	}
}
