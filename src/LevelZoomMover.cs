/*
 * Moves the object it sits on to keep the player character in view during a level, according to
 * the zoom mode stored under ZoomOn: off, a fixed fit view, or follow. In follow mode, Update
 * shifts the object against each frame's movement of the character and records its own path as a
 * comma-separated string. When a finish replay is flagged, ReplayLevel plays that path back before
 * tweening to LevelLoader.zoomLevel1. Start and the death handling in Update decide when the zoom
 * button is shown. Tablets never show the button and never follow.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;

public class LevelZoomMover : MonoBehaviour {
    
    GameObject target;
    Vector3 prevPos;
    bool reset;
    float differenceX, differenceY;
    Vector3 dragOrigin;
    Vector3 lastMousePos;
    float dragSpeed = 0.2f;
    /// <summary>
    /// Recorded path as "x,y," pairs with a trailing comma, in invariant-culture numbers; cleared
    /// whenever a Char target is loaded.
    /// </summary>
    string levelCoords = string.Empty;
    public GameObject zoomButton;
    public UILabel zoomLabel;
    public GameObject zoomTut;
    bool finishMove;
    public bool zoomisOn, zoomMoveisOn;
    /// <summary>
    /// Start sets this true only in follow mode.
    /// </summary>
    public static bool zoomOn = false;
    float timer;

    void Start() {
        zoomButton.SetActive(false);

        if(Util.isTablet()) {
            zoomisOn = false;
            zoomOn = false;
            zoomTut.SetActive(false);
        }
        else {
            // A missing ZoomOn value reads as 0 and falls to the off branch; levels 1–5 show the
            // button later than the rest, and level 6 shows the zoom tutorial.
            if(PlayerPrefs.GetInt("ZoomOn") == 1) {
                zoomLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Game_ZoomFit");
                zoomisOn = true;
                zoomOn = false;
                zoomTut.SetActive(false);
                if(LevelLoader.LevelName <= 5) {
                    Invoke("ShowZoom", 3f);
                }
                else {
                    if(LevelLoader.LevelName == 6) {
                        zoomTut.SetActive(true);
                    }
                    Invoke("ShowZoom", 2f);
                }
            }
            else if(PlayerPrefs.GetInt("ZoomOn") == 2) {
                zoomLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Game_ZoomFollow");
                zoomMoveisOn = true;
                zoomOn = true;
                zoomTut.SetActive(false);
                if(LevelLoader.LevelName <= 5) {
                    // Follow mode moves to the starting view shortly before the button appears: at
                    // 2.4 s, then 3 s, on levels 1–5, and at 1.4 s, then 2 s, afterwards.
                    Invoke("MoveToStart", 2.4f);
                    Invoke("ShowZoom", 3f);
                }
                else {
                    if(LevelLoader.LevelName == 6) {
                        zoomTut.SetActive(true);
                    }
                    Invoke("MoveToStart", 1.4f);
                    Invoke("ShowZoom", 2f);
                }
            }
            else {
                zoomisOn = false;
                zoomOn = false;
                zoomLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Game_ZoomOff");
                if(LevelLoader.LevelName == 6) {
                    zoomTut.SetActive(true);
                }
                Invoke("ShowZoom", 1f);
            }
        }
    }


    void ShowZoom() {
        zoomButton.SetActive(true);
    }

    
    void LoadTarget() {
        // During a finish replay, the replay character is tracked and the recorded path is kept
        // for playback.
        if(SummaryController.finishEnemyReplay) {
            target = GameObject.FindGameObjectWithTag("FinishReplayChar");
        }
        else {
            target = GameObject.FindGameObjectWithTag("Char");
        }
        
        if(!SummaryController.finishEnemyReplay) {
            levelCoords = string.Empty;
        }
        if(target != null) {
            // Starting prevPos at the current position makes the first frame's movement zero.
            prevPos = target.transform.position;     
        }
    }

    
    public void MoveToStart() {
        TweenPosition.Begin(gameObject, 0.2f, LevelLoader.zoomLevel1);
    }


    public void ReplayStuff() {
        TweenPosition.Begin(gameObject, 0.3f, LevelLoader.zoomLevel1);
        StartCoroutine(ReplayLevel(levelCoords));
    }


    IEnumerator ReplayLevel(string run) {
        // RemoveEmptyEntries drops the empty field after the trailing comma; the first pair places
        // the object at once.
        string[] coords = run.Split(new char[]{','}, System.StringSplitOptions.RemoveEmptyEntries);
        if(coords.Length >= 2) {
            transform.position = new Vector3(float.Parse(coords[0], CultureInfo.InvariantCulture), float.Parse(coords[1], CultureInfo.InvariantCulture), 0);
        }
        for(int i = 0; i < coords.Length; i++) {
            if(SummaryController.menuButtonPressed) { yield break; }
             if(SummaryController.finishEnemyReplay) {
                 // Only even indexes start a pair, and steps advance only while a finish replay is
                 // flagged; a menu press ends playback.
                 if(i % 2 == 0) {
                        transform.position = new Vector3(float.Parse(coords[i], CultureInfo.InvariantCulture), float.Parse(coords[i + 1], CultureInfo.InvariantCulture), 0);
                    // A wait this short resumes on the next frame, so playback advances one
                    // recorded point per frame.
                    yield return new WaitForSeconds(0.001f);
                 }
            }
        }
        yield return new WaitForSeconds(0.5f);
        TweenPosition.Begin(gameObject, 0.3f, LevelLoader.zoomLevel1);
    }

    void Update() {
        // A new press hides the button and rearms the one-time death handling below.
        if(StartPress.pressed) {
            reset = false;
            zoomButton.SetActive(false);
        }
        // reset makes this run once per death; in follow mode the view returns after 0.2 s, and
        // the button comes back unless SummaryController.DNF is set.
        if(DeathCollide.died && !reset) {
            reset = true;
            timer = 0;
            if(!Util.isTablet()) {
                if(PlayerPrefs.GetInt("ZoomOn") == 2) {
                    Invoke("Return", 0.2f);
                }

                if(!SummaryController.DNF) {
                    zoomButton.SetActive(true);
                }
            }
        }

        if(!Util.isTablet() && zoomMoveisOn) {
            if(StartPress.pressed) {
                // timer grows per frame, not per second, so following starts only after several
                // frames of the press.
                timer += 0.1f;
                if(!SummaryController.finishEnemyReplay) {
                    finishMove = false;
                }
                if(target == null) {
                    LoadTarget();
                }
                if(target != null) {
                    reset = false;
                    if(target.transform.position != prevPos) {
                        bool movingRight = true;
                        bool movingUp = true;
                        if(target.transform.position.x - prevPos.x <= 0) {
                            movingRight = false;
                        }
                        if(target.transform.position.y - prevPos.y >= 0) {
                            movingUp = false;
                        }
                        // These are absolute deltas; combined with the direction flags, every
                        // branch comes to position -= 0.85 × delta, e.g. a character step of (+2,
                        // -1) moves this object by (-1.7, +0.85).
                        differenceX = Mathf.Sqrt(Mathf.Pow(target.transform.position.x - prevPos.x, 2));
                        differenceY = Mathf.Sqrt(Mathf.Pow(target.transform.position.y - prevPos.y, 2));
                        
                        if(timer > 0.5f) {
                            if(movingRight) {
                                if(!movingUp) {
                                    transform.position = new Vector3(transform.position.x - (differenceX * 0.85f), transform.position.y - (differenceY * 0.85f), 0);
                                }
                                else {
                                    transform.position = new Vector3(transform.position.x - (differenceX * 0.85f), transform.position.y + (differenceY * 0.85f), 0);
                                }
                            }
                            else {
                                if(!movingUp) {
                                    transform.position = new Vector3(transform.position.x + (differenceX * 0.85f), transform.position.y - (differenceY * 0.85f), 0);
                                }
                                else {
                                    transform.position = new Vector3(transform.position.x + (differenceX * 0.85f), transform.position.y + (differenceY * 0.85f), 0);
                                }
                            }
                        }

                    }
                    prevPos = target.transform.position;

                }
                if(!DeathCollide.died && !DeathCollide.deathFinal && !Finish.finished) {
                    // One x,y pair is appended each frame while the run is alive and unfinished.
                    levelCoords = (levelCoords + transform.position.x.ToString(CultureInfo.InvariantCulture) + "," + transform.position.y.ToString(CultureInfo.InvariantCulture) + ",");
                }

            }

            if(SummaryController.finishEnemyReplay) {
                timer = 0;
                // finishMove latches so ReplayStuff starts once per replay; it clears when the
                // flag drops, allowing the next replay.
                if(!finishMove) {
                    finishMove = true;
                    ReplayStuff();
                }
            }
            else {
                if(finishMove) {
                    finishMove = false;
                }
            }
        }
    }

    public void Return() {
        if(zoomMoveisOn) {
            TweenPosition.Begin(gameObject, 0.3f, LevelLoader.zoomLevel1);
        }
    }
}
