/*
 * Spins this object at a constant rate and kills the player on contact, tinting it by difficulty
 * and gray while the time powerup is on. It spins every frame whatever the run state, and its
 * speed ignores the powerup. Collision callbacks with a Char-tagged object during a run call
 * DeathNow. DeathNow either ends the run and starts DiedAnimation for stats and effects, or spends
 * a shield through ShortInvincibility and FixSelf.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;
using System.Collections.Generic;
using System;

public class StationaryEnemy : MonoBehaviour
{
    private float angle;

    private UISprite sprite;
    private Color origColor;

    private bool removeLifeOnce;

    // Use this for initialization
    private void Start()
    {
        sprite = GetComponent<UISprite>();

        // Gems difficulty has its own color here; unknown names use the default.
        switch (LevelLoader.difficulty)
        {
            case "Very Easy":
                origColor = new Color(0, (108 / 255f), (168 / 255f));
                break;
            case "Easy":
                origColor = new Color((32 / 255f), (150 / 255f), (85 / 255f));
                break;
            case "Moderate":
                origColor = new Color((95 / 255f), (72 / 255f), (147 / 255f));
                break;
            case "Hard":
                origColor = new Color((212 / 255f), (183 / 255f), (41 / 255f));
                break;
            case "Very Hard":
                origColor = new Color((224 / 255f), (134 / 255f), (26 / 255f));
                break;
            case "Super Hard":
                origColor = new Color((217 / 255f), (70 / 255f), (56 / 255f));
                break;
            case "Gems":
                origColor = new Color((218 / 255f), (104 / 255f), (157 / 255f));
                break;
            default:
                origColor = new Color(0, (109 / 255f), (169 / 255f));
                break;
        }

        sprite.color = origColor;
    }

    public void OnCollisionEnter(Collision collision)
    {
        // Enter, Stay and Exit all count as a hit while a run is active; a death clears
        // StartPress.pressed, which blocks the callbacks that follow.
        if (collision.gameObject.tag == "Char" && StartPress.pressed)
        {
            DeathNow(collision.gameObject);
        }
    }

    public void OnCollisionStay(Collision collision)
    {
        if (collision.gameObject.tag == "Char" && StartPress.pressed)
        {
            DeathNow(collision.gameObject);
        }
    }

    public void OnCollisionExit(Collision collision)
    {
        if (collision.gameObject.tag == "Char" && StartPress.pressed)
        {
            DeathNow(collision.gameObject);
        }
    }

	// Update is called once per frame
	private void Update ()
    {
        // Gray while the time powerup is active, back to the difficulty color afterwards; the
        // color is only set when it differs.
        if (PowerupManager.timeActive)
        {
            if (sprite.color != Color.gray)
            {
                sprite.color = Color.gray;
            }
        }
        else if(sprite.color != origColor)
        {
            sprite.color = origColor;
        }

        // Rotation runs every frame at 200 degrees per second, about 3.3 degrees per frame at 60
        // fps, with no pause between runs and no slowdown from the time powerup.
        angle += 200 * Time.deltaTime;
        transform.localRotation = Quaternion.Euler(0, 0, angle);
	}

    private void DeathNow(GameObject go)
    {
        // Death happens with no shield or with a shield already spent by an earlier hit; otherwise
        // the hit is absorbed.
        if (!PowerupManager.shieldActive || (PowerupManager.shieldActive && Moving.shieldGone))
        {
            SummaryController.playerCoords += "e,";
            SummaryController.deathCoords += "" + go.transform.position.x + "," + go.transform.position.y + ",";
            // The position is copied into the coroutine before the player object is destroyed at
            // frame end.
            StartCoroutine(DiedAnimation(go.transform.position));
            Death.dead = false;
            // Clearing pressed ends the run state that the collision checks and other enemies
            // read.
            StartPress.pressed = false;
            StartLeave.hasLeft = false;
            DeathCollide.died = true;
            Destroy(go);

            // Only a run at least as long as the best so far replaces longestRun; both timer
            // fields then restart at zero.
            if (Timer.totalSeconds >= SummaryController.longestRun)
            {
                SummaryController.longestRun = Timer.totalSeconds;
            }

            Timer.totalMSeconds = 0;

            Timer.totalSeconds = 0;
        }
        else
        {
            // shieldHurt blocks repeat handling during the 0.5 s window, so a continuing contact
            // spends the shield once.
            if (!Moving.shieldHurt)
            {
                ShortInvincibility(go);
            }
        }
    }

    private void ShortInvincibility(GameObject go)
    {
        StartCoroutine(ShieldDiedAnimation(go.transform.position));

        Moving.shieldHurt = true;

        Invoke("FixSelf", 0.5f);
    }

    private void FixSelf()
    {
        // After the window the shield counts as spent, so the next contact kills.
        Moving.shieldHurt = false;
        Moving.shieldGone = true;
    }

    IEnumerator ShieldDiedAnimation(Vector3 pos)
    {
        var explosion = PoolManager.Pools["Pool"].Spawn("ShieldExplosionEffect");
        explosion.transform.position = pos;

        yield return new WaitForSeconds(1);

        if (PoolManager.Pools["Pool"].IsSpawned(explosion))
        {
            PoolManager.Pools["Pool"].Despawn(explosion);
        }
    }

    IEnumerator DiedAnimation(Vector3 pos)
    {
        // removeLifeOnce keeps deaths less than 0.1 s apart from charging a second life and a
        // second set of stats; the effects below play every time.
        if (!removeLifeOnce)
        {
            removeLifeOnce = true;

            if (NetworkManager.UseLiveSystem)
            {
                var lives = PlayerPrefs.GetInt("Lives");

                // Dropping from full lives stores the UTC time under LastLifeIncreasedTime; it is
                // not updated at lower counts.
                if (lives == Constants.MaxLives)
                {
                    PlayerPrefs.SetString("LastLifeIncreasedTime", System.DateTime.UtcNow.ToString());
                }

                lives--;

                PlayerPrefs.SetInt("Lives", lives);

                // DNF is set once lives reach zero or below.
                if (lives <= 0)
                {
                    SummaryController.DNF = true;
                }
            }

            // The chapter's single-run flag goes to 0 and its level list to empty on every counted
            // death.
            PlayerPrefs.SetInt("Chapter" + GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName) + "Single", 0);
            PlayerPrefs.SetString("Chapter" + GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName) + "SingleLevels", string.Empty);

            PlayerPrefs.SetInt("StationaryDeaths", PlayerPrefs.GetInt("StationaryDeaths") + 1);
            PlayerPrefs.SetInt("Deaths", PlayerPrefs.GetInt("Deaths") + 1);
            if (Social.localUser.authenticated)
            {
                if (PlayerPrefs.GetInt("StationaryDeaths", 0) >= 100)
                {
                    GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_NO_EXCUSES", 100, null);
                }

                if (PlayerPrefs.GetInt("Deaths", 0) >= 1000)
                {
                    GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_WALK_IT_OFF", 100, null);
                }
            }
            else
            {
                // Without social sign-in, the other service gets percent progress: 40 stationary
                // deaths reports 40, and 500 total deaths reports 50.
                if (AGSClient.IsServiceReady())
                {
                    AGSAchievementsClient.UpdateAchievementProgress("stationarydeaths100", 100f * (PlayerPrefs.GetInt("StationaryDeaths", 0) / 100f), 0);
                    AGSAchievementsClient.UpdateAchievementProgress("totaldeaths", 100f * (PlayerPrefs.GetInt("Deaths", 0) / 1000f), 0);
                }
            }

            // StationaryDeathsDone and DeathsDone keep these notifications to a single showing per
            // threshold.
            if (PlayerPrefs.GetInt("StationaryDeaths", 0) >= 100 && PlayerPrefs.GetInt("StationaryDeathsDone", 0) != 1)
            {
                PlayerPrefs.SetInt("StationaryDeathsDone", 1);
                if (GoogleAnalytics.instance != null)
                {
                    GoogleAnalytics.LogEvent("TrophyUnlocked", "Trophies", "No_Excuses");
                }
                NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_TrophyUnlocked"), "noexcuses", false);
            }

            if (PlayerPrefs.GetInt("Deaths", 0) >= 1000 && PlayerPrefs.GetInt("DeathsDone", 0) != 1)
            {
                PlayerPrefs.SetInt("DeathsDone", 1);
                if (GoogleAnalytics.instance != null)
                {
                    GoogleAnalytics.LogEvent("TrophyUnlocked", "Trophies", "Walk_It_Off");
                }
                NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_TrophyUnlocked"), "walkitoff", false);
            }

            Kochava.FireEvent("Deaths", "StationarySaw");
            Kochava.FireEvent("DeathsByLevels", string.Format("Level {0}", LevelLoader.LevelName));

            if(GoogleAnalytics.instance != null)
            {
                GoogleAnalytics.LogEvent("LevelStart", "Level", "Level" + LevelLoader.LevelName);
                GoogleAnalytics.LogEvent("LevelDeath", "Level", "Level" + LevelLoader.LevelName);
                GoogleAnalytics.LogEvent("StationarySaw", "DeathReasons", "Level" + LevelLoader.LevelName);
            }

            // Level numbers of 1000 and above share a single label in this event.
            if (LevelLoader.LevelName < 1000)
            {
                FlurryAgent.Instance.logEvent("Level | Level " + LevelLoader.LevelName + " | LevelStart");
            }
            else
            {
                FlurryAgent.Instance.logEvent("Level | SomeDarkLevel | LevelStart");
            }

            FlurryAgent.Instance.logEvent("Level | Level | LevelDeath");
        }

        var words = PoolManager.Pools["Pool"].Spawn("HurtWords", pos, Quaternion.Euler(0f, 0f, 0f));
        words.localScale = Vector3.one;
        words.transform.position = pos;

        var explosion = PoolManager.Pools["Pool"].Spawn("ExplosionEffect", pos, Quaternion.Euler(0f, 0f, 0f));
        // Zoomed play on a non-tablet enlarges the explosion to 5x.
        if (!Util.isTablet() && PlayerPrefs.GetInt("ZoomOn") == 1)
        {
            explosion.localScale = new Vector3(5, 5, 5);
        }
        else
        {
            explosion.localScale = Vector3.one;
        }
        explosion.transform.position = pos;

        var saw = PoolManager.Pools["Pool"].Spawn("SawDeath", pos, Quaternion.Euler(0f, 0f, 0f));
        // The same zoom case removes the saw effect right after spawning it.
        if (!Util.isTablet() && PlayerPrefs.GetInt("ZoomOn") == 1)
        {
            if (PoolManager.Pools["Pool"].IsSpawned(saw))
            {
                PoolManager.Pools["Pool"].Despawn(saw);
            }
            else
            {
                saw.localScale = Vector3.one;
            }
        }
        
        saw.transform.position = pos;

        // After 0.1 s another death may count again; after about 1.1 s the explosion and saw
        // effect go back to the pool.
        yield return new WaitForSeconds(0.1f);

        removeLifeOnce = false;

        yield return new WaitForSeconds(1);

        if (PoolManager.Pools["Pool"].IsSpawned(explosion))
        {
            PoolManager.Pools["Pool"].Despawn(explosion);
        }

        if (PoolManager.Pools["Pool"].IsSpawned(saw))
        {
            PoolManager.Pools["Pool"].Despawn(saw);
        }
    }
}
