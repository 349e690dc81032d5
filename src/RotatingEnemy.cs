/*
 * Rotates this object while a run is active, resets it and shows a direction arrow between runs,
 * and kills the player on contact. Update advances the angle from speed and the time-powerup flag
 * and keeps the sprite gray during that powerup. Any collision callback with a Char-tagged object
 * during a run goes through DeathNow. DeathNow either ends the run and starts DiedAnimation, or,
 * with a shield still up, opens a 0.5 s shielded window via ShortInvincibility and FixSelf.
 * DiedAnimation records lives, stats, achievements and analytics once per death and plays pooled
 * effects.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;
using System.Collections.Generic;
using System;

public class RotatingEnemy : MonoBehaviour
{
    public float speed = 1;

    public bool clockwise;
    public GameObject arrowDirection;

    private float angle;

    private UISprite sprite;
    private Color origColor;

    private bool removeLifeOnce;
    private bool finishReplay;
    private bool finishFire;

    private Quaternion originalRot;

    private bool reset;

    // Use this for initialization
    private void Start()
    {
        sprite = GetComponentInChildren<UISprite>();
        originalRot = Quaternion.Euler(0, 0, 0);

        // A negative x scale mirrors the arrow for counterclockwise rotation.
        if (!this.clockwise)
        {
            arrowDirection.transform.localScale = new Vector3(-0.2f, 0.2f, 1);
        }

        // Difficulty names not in the list fall back to the default color; origColor is what
        // Update restores after the time powerup ends.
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
            default:
                origColor = new Color(0, (109 / 255f), (169 / 255f));
                break;
        }

        sprite.color = origColor;
    }

    public void OnCollisionEnter(Collision collision)
    {
        // All three collision callbacks share this check; a death clears StartPress.pressed, so
        // later callbacks for the same contact stop passing it.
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
    private void Update()
    {
        // finishEnemyReplay also keeps it turning when no run is pressed.
        if (StartPress.pressed || SummaryController.finishEnemyReplay)
        {
            reset = false;

            if (arrowDirection.activeInHierarchy)
            {
                arrowDirection.SetActive(false);
            }

            if (!PowerupManager.timeActive)
            {
                if (this.clockwise)
                {
                    // angle falls by speed * 30 degrees per second; clockwise uses it as is and
                    // counterclockwise negates it. With speed 1 that is 30 degrees per second, or
                    // 0.5 degrees per frame at 60 fps.
                    this.angle -= this.speed * 30 * Time.deltaTime;
                    transform.localRotation = Quaternion.Euler(0, 0, angle);
                }
                else
                {
                    this.angle -= this.speed * 30 * Time.deltaTime;
                    transform.localRotation = Quaternion.Euler(0, 0, -angle);
                }
            }
            else
            {
                if (sprite.color != Color.gray)
                {
                    sprite.color = Color.gray;
                }

                if (this.clockwise)
                {
                    // The time powerup halves the rate, e.g. speed 1 turns 15 degrees per second.
                    this.angle -= (this.speed / 2) * 30 * Time.deltaTime;
                    transform.localRotation = Quaternion.Euler(0, 0, angle);
                }
                else
                {
                    this.angle -= (this.speed / 2) * 30 * Time.deltaTime;
                    transform.localRotation = Quaternion.Euler(0, 0, -angle);
                }
            }
        }
        else if (!StartPress.pressed && !reset)
        {
            reset = true;
            ResetNow();
        }

        // Color is handled outside the run check, so the gray tint and its removal also apply
        // between runs.
        if (PowerupManager.timeActive)
        {
            if (sprite.color != Color.gray)
            {
                sprite.color = Color.gray;
            }
        }
        else if (sprite.color != origColor)
        {
            sprite.color = origColor;
        }
    }

    private void ResetNow()
    {
        // The object tweens back to zero over 0.3 s, and angle is zeroed so the next run starts
        // from that pose.
        iTween.RotateTo(gameObject, iTween.Hash("islocal", true, "rotation", Vector3.zero, "time", 0.3f, "easetype", iTween.EaseType.easeInOutExpo));
        this.angle = 0;

        StartCoroutine(ShowArrows());
    }

    IEnumerator ShowArrows()
    {
        // The arrow only reappears if no new run has started during the 0.5 s wait.
        yield return new WaitForSeconds(0.5f);

        if (!StartPress.pressed)
        {
            arrowDirection.SetActive(true);
        }
    }

    private void DeathNow(GameObject go)
    {
        // A hit kills unless a shield is up and not yet used; shieldGone marks a shield already
        // spent by an earlier hit.
        if (!PowerupManager.shieldActive || (PowerupManager.shieldActive && Moving.shieldGone))
        {
            SummaryController.playerCoords += "e,";
            // The position is recorded and passed by value before Destroy, since the player object
            // is gone once the frame ends.
            SummaryController.deathCoords += "" + go.transform.position.x + "," + go.transform.position.y + ",";
            StartCoroutine(DiedAnimation(go.transform.position));
            Death.dead = false;
            StartPress.pressed = false;
            StartLeave.hasLeft = false;
            DeathCollide.died = true;
            Destroy(go);

            // longestRun keeps the longest run in seconds; the timer is then zeroed for the next
            // run.
            if (Timer.totalSeconds >= SummaryController.longestRun)
            {
                SummaryController.longestRun = Timer.totalSeconds;
            }

            Timer.totalMSeconds = 0;

            Timer.totalSeconds = 0;
        }
        else
        {
            // While shieldHurt is set, repeated Stay callbacks do nothing, so a continuing contact
            // is absorbed once.
            if (!Moving.shieldHurt)
            {
                ShortInvincibility(go);
            }
        }
    }

    private void ShortInvincibility(GameObject go)
    {
        StartCoroutine(ShieldDiedAnimation(go.transform.position));

        // For 0.5 s hits are ignored; FixSelf then marks the shield as spent, so the next hit
        // kills.
        Moving.shieldHurt = true;

        Invoke("FixSelf", 0.5f);
    }

    private void FixSelf()
    {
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
        // removeLifeOnce stops two deaths within 0.1 s from costing more than one life or counting
        // twice; the effects below still play for each.
        if (!removeLifeOnce)
        {
            removeLifeOnce = true;

            if (NetworkManager.UseLiveSystem)
            {
                var lives = PlayerPrefs.GetInt("Lives");

                // Dropping from the maximum stamps the current UTC time under
                // LastLifeIncreasedTime; at lower counts the stored time is left as it is.
                if (lives == Constants.MaxLives)
                {
                    PlayerPrefs.SetString("LastLifeIncreasedTime", System.DateTime.UtcNow.ToString());
                }

                lives--;

                PlayerPrefs.SetInt("Lives", lives);

                // Lives can reach zero or below; DNF is set from then on.
                if (lives <= 0)
                {
                    SummaryController.DNF = true;
                }
            }

            // A death resets this chapter's single-run values: the Single flag to 0 and its level
            // list to empty.
            PlayerPrefs.SetInt("Chapter" + GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName) + "Single", 0);
            PlayerPrefs.SetString("Chapter" + GetLevelMedal.GetChapterForLevel(LevelLoader.LevelName) + "SingleLevels", string.Empty);

            PlayerPrefs.SetInt("RotateDeaths", PlayerPrefs.GetInt("RotateDeaths") + 1);
            PlayerPrefs.SetInt("Deaths", PlayerPrefs.GetInt("Deaths") + 1);
            if (Social.localUser.authenticated)
            {
                if (PlayerPrefs.GetInt("RotateDeaths", 0) >= 100)
                {
                    GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_SLOW_AT_THE_DRAW", 100, null);
                }

                if (PlayerPrefs.GetInt("Deaths", 0) >= 1000)
                {
                    GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_WALK_IT_OFF", 100, null);
                }
            }
            else
            {
                // When not signed in to the social platform, progress goes to the other
                // achievement service as a percentage, e.g. 37 rotate deaths reports 37 and 250
                // total deaths reports 25.
                if (AGSClient.IsServiceReady())
                {
                    AGSAchievementsClient.UpdateAchievementProgress("rotatedeaths100", 100f * (PlayerPrefs.GetInt("RotateDeaths", 0) / 100f), 0);
                    AGSAchievementsClient.UpdateAchievementProgress("totaldeaths", 100f * (PlayerPrefs.GetInt("Deaths", 0) / 1000f), 0);
                }
            }

            // The Done flags make each trophy notification and its analytics event fire only once,
            // however many later deaths pass the threshold.
            if (PlayerPrefs.GetInt("RotateDeaths", 0) >= 100 && PlayerPrefs.GetInt("RotateDeathsDone", 0) != 1)
            {
                PlayerPrefs.SetInt("RotateDeathsDone", 1);
                if (GoogleAnalytics.instance != null)
                {
                    GoogleAnalytics.LogEvent("TrophyUnlocked", "Trophies", "Slow_At_The_Draw");
                }
                NotificationManager.Create(LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_TrophyUnlocked"), "slowatthedraw", false);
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

            Kochava.FireEvent("Deaths", "RotatingSaw");
            Kochava.FireEvent("DeathsByLevels", string.Format("Level {0}", LevelLoader.LevelName));

            if(GoogleAnalytics.instance != null)
            {
                GoogleAnalytics.LogEvent("LevelStart", "Level", "Level" + LevelLoader.LevelName);
                GoogleAnalytics.LogEvent("LevelDeath", "Level", "Level" + LevelLoader.LevelName);
                GoogleAnalytics.LogEvent("RotatingSaw", "DeathReasons", "Level" + LevelLoader.LevelName);
            }

            // Levels numbered 1000 or more are logged under one shared label instead of their
            // number.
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
        // On a non-tablet with zoom on, the explosion is drawn at 5x scale.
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
        if (!Util.isTablet() && PlayerPrefs.GetInt("ZoomOn") == 1)
        {
            // In the same zoom case the saw effect is despawned at once if spawned, so only the
            // explosion shows.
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

        yield return new WaitForSeconds(0.1f);

        removeLifeOnce = false;

        // The explosion and saw effect return to the pool about 1.1 s after the death.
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
