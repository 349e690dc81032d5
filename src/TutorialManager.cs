/*
 * Shows tutorial overlays on specific levels and retracts them once they have served. Start finds
 * the LevelZoomMover and schedules TutorialStart, which picks a loader by level number. Each
 * loader instantiates a prefab under boardPanel's first child, places it at a start point and
 * tweens it outward over 1 s. The loader records the overlay in currentGO, plus currentGO2 when
 * there is a second overlay. Update watches StartPress, Finish and the zoom state. HideTuts tweens
 * the overlays back to where they began, and HideAgain deactivates them 0.5 s later.
 */
using System;
using System.Collections;
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
    private SummaryController controller;

    public GameObject tut1Prefab;

    public GameObject tut1Prefab2;

    public GameObject tut2Prefab;

    public GameObject tut2Prefab2;

    public GameObject tut3Prefab;

    public GameObject tut4Prefab;

    public GameObject tut5Prefab;

    public GameObject tut121Prefab;

    public Transform boardPanel;

    private LevelZoomMover zoom;

    /// <summary>
    /// Stays 0 until a loader runs, then holds the level number (1 to 5 or 0x79) that selects the
    /// branches in Update and HideTuts.
    /// </summary>
    private int currentTutorial;

    /// <summary>
    /// Makes the hide happen once. It is set on level finish or, for tutorial 2, when zoom starts,
    /// whichever comes first.
    /// </summary>
    private bool levelFinished;

    /// <summary>
    /// Makes the start-press reaction of tutorials 1 and 3 run once, even if StartPress.pressed
    /// remains true on later frames.
    /// </summary>
    private bool secondTutLaunched;

    private GameObject currentGO;

    /// <summary>
    /// Holds the second overlay for tutorials 1 and 2. It stays null otherwise, and HideTuts and
    /// HideAgain null-check it.
    /// </summary>
    private GameObject currentGO2;

    private void Start()
    {
        this.controller = (UnityEngine.Object.FindObjectOfType(typeof(SummaryController)) as SummaryController);
        this.zoom = (UnityEngine.Object.FindObjectOfType(typeof(LevelZoomMover)) as LevelZoomMover);
        // Past the ads level, only level 0x79 keeps the component enabled. Disabling stops Update,
        // but the tutorial check below still runs in this same Start call.
        if (LevelLoader.LevelName > NetworkManager.AdsLevel && LevelLoader.LevelName != 0x79)
        {
            base.enabled = false;
        }
        // Level 0x79 gets its overlay even after PlayerPrefs marks the tutorials finished.
        if (PlayerPrefs.GetInt("TutorialFinished", 0) != 1 || LevelLoader.LevelName == 0x79)
        {
            // Called through Invoke by name, so renaming TutorialStart requires changing this
            // string.
            base.Invoke("TutorialStart", 0.1f);
        }
    }

    private void TutorialStart()
    {
        // Any other level gets no overlay, and currentTutorial stays 0, so the tutorial branches
        // of Update and HideTuts never match.
        switch (LevelLoader.LevelName)
        {
            case 1:
                this.Tutorial1Load();
                break;
            case 2:
                this.Tutorial2Load();
                break;
            case 3:
                this.Tutorial3Load();
                break;
            case 4:
                this.Tutorial4Load();
                break;
            case 5:
                this.Tutorial5Load();
                break;
            case 0x79:
                this.Tutorial121Load();
                break;
        }
    }

    private void Update()
    {
        // For tutorial 1, pressing start brings in the second overlay, which until then sits at
        // its spawn point.
        if (this.currentTutorial == 1 && StartPress.pressed && !this.secondTutLaunched)
        {
            this.secondTutLaunched = true;
            this.Tutorial1Load2();
        }
        // For tutorial 3, pressing start hides only one child of the overlay; the rest stays until
        // HideTuts.
        if (this.currentTutorial == 3 && StartPress.pressed && !this.secondTutLaunched)
        {
            this.secondTutLaunched = true;
            this.Tutorial3Hide();
        }
        // Finishing the level retracts whichever tutorial is showing.
        if (Finish.finished && !this.levelFinished)
        {
            this.levelFinished = true;
            this.HideTuts();
        }
        // Zoom hides tutorial 2 only. If zoom is active within the first second after load, the
        // hide waits 2.3 s. For example, zoom seen at 0.5 s retracts the overlay at about 2.8 s.
        // From 1 s on, it hides at once.
        if (this.zoom.zoomisOn || this.zoom.zoomMoveisOn)
        {
            if (this.currentTutorial == 2 && !this.levelFinished)
            {
                this.levelFinished = true;
                if (Time.timeSinceLevelLoad < 1f)
                {
                    base.Invoke("HideTuts", 2.3f);
                }
                else
                {
                    this.HideTuts();
                }
            }
        }
    }

    private void Tutorial1Load()
    {
        this.currentTutorial = 1;
        GameObject overlay = (GameObject)UnityEngine.Object.Instantiate(this.tut1Prefab);
        this.currentGO = overlay;
        // Setting transform.parent keeps the world transform and rewrites the local values, so
        // scale and position are reset right after reparenting.
        overlay.transform.parent = this.boardPanel.GetChild(0);
        overlay.transform.localScale = Vector3.one;
        overlay.transform.localPosition = new Vector3(0f, 0f, 10f);
        // Slides from y 0 up to y 105 in local space over 1 s, eased out.
        iTween.MoveTo(overlay, iTween.Hash(new object[]
        {
            "position",
            new Vector3(0f, 105f, 10f),
            "islocal",
            true,
            "easetype",
            iTween.EaseType.easeOutExpo,
            "time",
            1f
        }));
        // The second overlay stays at y 0 until Tutorial1Load2 moves it down to y -105 on start
        // press.
        GameObject secondOverlay = (GameObject)UnityEngine.Object.Instantiate(this.tut1Prefab2);
        this.currentGO2 = secondOverlay;
        secondOverlay.transform.parent = this.boardPanel.GetChild(0);
        secondOverlay.transform.localScale = Vector3.one;
        secondOverlay.transform.localPosition = new Vector3(0f, 0f, 10f);
        // Both overlays are switched on 1 s after loading.
        base.StartCoroutine(this.TutorialTimer(overlay));
        base.StartCoroutine(this.TutorialTimer(secondOverlay));
    }

    /// <summary>
    /// Waits 1 s, the length of the slide-in tween, and then activates the given object.
    /// </summary>
    private IEnumerator TutorialTimer(GameObject go)
    {
        yield return new WaitForSeconds(1f);
        go.SetActive(true);
        yield break;
    }

    private void Tutorial1Load2()
    {
        iTween.MoveTo(this.currentGO2, iTween.Hash(new object[]
        {
            "position",
            new Vector3(0f, -105f, 10f),
            "islocal",
            true,
            "easetype",
            iTween.EaseType.easeOutExpo,
            "time",
            1f
        }));
    }

    private void Tutorial2Load()
    {
        this.currentTutorial = 2;
        // The first overlay of tutorial 2 comes from tut2Prefab2. The tut2Prefab overlay is added
        // below only for "en-US".
        GameObject overlay = (GameObject)UnityEngine.Object.Instantiate(this.tut2Prefab2);
        this.currentGO = overlay;
        overlay.transform.parent = this.boardPanel.GetChild(0);
        overlay.transform.localScale = Vector3.one;
        overlay.transform.localPosition = new Vector3(0f, 50f, 10f);
        iTween.MoveTo(overlay, iTween.Hash(new object[]
        {
            "position",
            new Vector3(0f, 190f, 10f),
            "islocal",
            true,
            "easetype",
            iTween.EaseType.easeOutExpo,
            "time",
            1f
        }));
        base.StartCoroutine(this.TutorialTimer(overlay));
        // On non-tablets with the ZoomOn preference equal to 1, the overlays retract after 2.5 s
        // whatever the zoom does. This path does not set levelFinished, so a later zoom or finish
        // can call HideTuts again.
        if (!Util.isTablet() && PlayerPrefs.GetInt("ZoomOn", 0) == 1)
        {
            base.Invoke("HideTuts", 2.5f);
        }
        // In other languages currentGO2 stays null, so the hide code skips the second overlay.
        if (LocalizationController.Instance().SelectedLanguage == "en-US")
        {
            GameObject secondOverlay = (GameObject)UnityEngine.Object.Instantiate(this.tut2Prefab);
            this.currentGO2 = secondOverlay;
            secondOverlay.transform.parent = this.boardPanel.GetChild(0);
            secondOverlay.transform.localScale = Vector3.one;
            secondOverlay.transform.localPosition = new Vector3(0f, 50f, 10f);
            iTween.MoveTo(secondOverlay, iTween.Hash(new object[]
            {
                "position",
                new Vector3(0f, -65f, 10f),
                "islocal",
                true,
                "easetype",
                iTween.EaseType.easeOutExpo,
                "time",
                1f
            }));
            base.StartCoroutine(this.TutorialTimer(secondOverlay));
        }
    }

    private void Tutorial3Load()
    {
        this.currentTutorial = 3;
        // Tutorial 3 instantiates tut4Prefab, and Tutorial4Load uses tut3Prefab.
        GameObject overlay = (GameObject)UnityEngine.Object.Instantiate(this.tut4Prefab);
        this.currentGO = overlay;
        overlay.transform.parent = this.boardPanel.GetChild(0);
        overlay.transform.localScale = Vector3.one;
        // Starts at (-90, -40) and slides down to (-90, -260). HideTuts returns it to (-90, -40).
        overlay.transform.localPosition = new Vector3(-90f, -40f, 10f);
        iTween.MoveTo(overlay, iTween.Hash(new object[]
        {
            "position",
            new Vector3(-90f, -260f, 10f),
            "islocal",
            true,
            "easetype",
            iTween.EaseType.easeOutExpo,
            "time",
            1f
        }));
        base.StartCoroutine(this.TutorialTimer(overlay));
    }

    private void Tutorial3Hide()
    {
        // Assumes the overlay has at least two children. Child index 1 is the one that start press
        // hides.
        this.currentGO.transform.GetChild(1).gameObject.SetActive(false);
    }

    private void Tutorial4Load()
    {
        this.currentTutorial = 4;
        GameObject overlay = (GameObject)UnityEngine.Object.Instantiate(this.tut3Prefab);
        this.currentGO = overlay;
        overlay.transform.parent = this.boardPanel.GetChild(0);
        overlay.transform.localScale = Vector3.one;
        // Starts at (-50, 0) and slides down to (-50, -100).
        overlay.transform.localPosition = new Vector3(-50f, 0f, 10f);
        iTween.MoveTo(overlay, iTween.Hash(new object[]
        {
            "position",
            new Vector3(-50f, -100f, 10f),
            "islocal",
            true,
            "easetype",
            iTween.EaseType.easeOutExpo,
            "time",
            1f
        }));
        base.StartCoroutine(this.TutorialTimer(overlay));
    }

    private void Tutorial5Load()
    {
        this.currentTutorial = 5;
        GameObject overlay = (GameObject)UnityEngine.Object.Instantiate(this.tut5Prefab);
        this.currentGO = overlay;
        overlay.transform.parent = this.boardPanel.GetChild(0);
        overlay.transform.localScale = Vector3.one;
        overlay.transform.localPosition = new Vector3(0f, 0f, 10f);
        iTween.MoveTo(overlay, iTween.Hash(new object[]
        {
            "position",
            new Vector3(0f, 125f, 10f),
            "islocal",
            true,
            "easetype",
            iTween.EaseType.easeOutExpo,
            "time",
            1f
        }));
        base.StartCoroutine(this.TutorialTimer(overlay));
    }

    private void Tutorial121Load()
    {
        // Tracks the same 0x79 level number that Start and TutorialStart test, so HideTuts finds
        // its case.
        this.currentTutorial = 0x79;
        GameObject overlay = (GameObject)UnityEngine.Object.Instantiate(this.tut121Prefab);
        this.currentGO = overlay;
        overlay.transform.parent = this.boardPanel.GetChild(0);
        overlay.transform.localScale = Vector3.one;
        overlay.transform.localPosition = new Vector3(0f, 0f, 10f);
        iTween.MoveTo(overlay, iTween.Hash(new object[]
        {
            "position",
            new Vector3(0f, 170f, 10f),
            "islocal",
            true,
            "easetype",
            iTween.EaseType.easeOutExpo,
            "time",
            1f
        }));
        base.StartCoroutine(this.TutorialTimer(overlay));
    }

    /// <summary>
    /// Each case tweens the overlays back toward their spawn positions over 0.5 s with ease-in. In
    /// case 2 the second overlay goes to y 0 rather than its spawn y of 50.
    /// </summary>
    private void HideTuts()
    {
        // Scheduled before the switch, so HideAgain runs even when no case matches. Its 0.5 s
        // delay equals the retract tween.
        base.Invoke("HideAgain", 0.5f);
        switch (this.currentTutorial)
        {
            case 1:
                if (this.currentGO != null)
                {
                    iTween.MoveTo(this.currentGO, iTween.Hash(new object[]
                    {
                        "position",
                        new Vector3(0f, 0f, 10f),
                        "islocal",
                        true,
                        "easetype",
                        iTween.EaseType.easeInExpo,
                        "time",
                        0.5f
                    }));
                }
                if (this.currentGO2 != null)
                {
                    iTween.MoveTo(this.currentGO2, iTween.Hash(new object[]
                    {
                        "position",
                        new Vector3(0f, 0f, 10f),
                        "islocal",
                        true,
                        "easetype",
                        iTween.EaseType.easeInExpo,
                        "time",
                        0.5f
                    }));
                }
                break;
            case 2:
                if (this.currentGO != null)
                {
                    iTween.MoveTo(this.currentGO, iTween.Hash(new object[]
                    {
                        "position",
                        new Vector3(0f, 50f, 10f),
                        "islocal",
                        true,
                        "easetype",
                        iTween.EaseType.easeInExpo,
                        "time",
                        0.5f
                    }));
                }
                if (this.currentGO2 != null)
                {
                    iTween.MoveTo(this.currentGO2, iTween.Hash(new object[]
                    {
                        "position",
                        new Vector3(0f, 0f, 10f),
                        "islocal",
                        true,
                        "easetype",
                        iTween.EaseType.easeInExpo,
                        "time",
                        0.5f
                    }));
                }
                break;
            case 3:
                if (this.currentGO != null)
                {
                    iTween.MoveTo(this.currentGO, iTween.Hash(new object[]
                    {
                        "position",
                        new Vector3(-90f, -40f, 10f),
                        "islocal",
                        true,
                        "easetype",
                        iTween.EaseType.easeInExpo,
                        "time",
                        0.5f
                    }));
                }
                break;
            case 4:
                if (this.currentGO != null)
                {
                    iTween.MoveTo(this.currentGO, iTween.Hash(new object[]
                    {
                        "position",
                        new Vector3(-50f, 0f, 10f),
                        "islocal",
                        true,
                        "easetype",
                        iTween.EaseType.easeInExpo,
                        "time",
                        0.5f
                    }));
                }
                break;
            case 5:
                if (this.currentGO != null)
                {
                    iTween.MoveTo(this.currentGO, iTween.Hash(new object[]
                    {
                        "position",
                        new Vector3(0f, 0f, 10f),
                        "islocal",
                        true,
                        "easetype",
                        iTween.EaseType.easeInExpo,
                        "time",
                        0.5f
                    }));
                }
                break;
            case 0x79:
                if (this.currentGO != null)
                {
                    iTween.MoveTo(this.currentGO, iTween.Hash(new object[]
                    {
                        "position",
                        new Vector3(0f, 0f, 10f),
                        "islocal",
                        true,
                        "easetype",
                        iTween.EaseType.easeInExpo,
                        "time",
                        0.5f
                    }));
                }
                break;
        }
    }

    /// <summary>
    /// Deactivates rather than destroys the overlays, so they stay in the scene but are no longer
    /// shown.
    /// </summary>
    private void HideAgain()
    {
        if (this.currentGO != null)
        {
            this.currentGO.SetActive(false);
        }
        if (this.currentGO2 != null)
        {
            this.currentGO2.SetActive(false);
        }
    }
}
