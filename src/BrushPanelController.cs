/*
 * Slides a brush-picker panel up and down and records which editing mode later board taps should
 * use. BrushTapped toggles the panel between an open spot (local y 350) and a closed spot (local y
 * -290). Opening fades gridPanel and boardPanel to 0.2 alpha and closing fades them back to 1.
 * Each brush method writes its mode string into the shared static MouseFollower.mode, clears
 * LevelEditorController.anyMenuOpen and closes the panel over 0.4 s. The menuMoving flag blocks
 * further taps until MenuFix clears it through an Invoke timed to the slide.
 */
using UnityEngine;

public class BrushPanelController : MonoBehaviour
{
    public UISprite mainLogo;

    public UIGrid grid;

    public GameObject gridPanel;

    public GameObject boardPanel;

    /// <summary>
    /// Set at the start of every slide and cleared only by MenuFix. While it is true every public
    /// handler returns at once, so a second tap during a tween cannot start a competing tween.
    /// </summary>
    private bool menuMoving;

    /// <summary>
    /// Decides which way BrushTapped moves next. The brush methods force it to false because they
    /// always close the panel.
    /// </summary>
    private bool open;

    private void Start()
    {
        // Lays out the grid's children once at startup so the brush buttons are arranged before
        // the panel is first opened.
        this.grid.Reposition();
    }

    public void BrushTapped()
    {
        if (!this.menuMoving)
        {
            this.menuMoving = true;
            // The 0.7 s delay equals the 0.7 s slide below, so input unlocks as the movement ends.
            base.Invoke("MenuFix", 0.7f);
            if (!this.open)
            {
                this.open = true;
                LevelEditorController.anyMenuOpen = true;
                // Clears the active brush while the menu is open. A mode is set again only when
                // one of the brush methods below is chosen.
                MouseFollower.mode = string.Empty;
                // Dims both panels to 0.2 alpha over 0.3 s, which finishes well before the 0.7 s
                // slide.
                TweenAlpha.Begin(this.gridPanel, 0.3f, 0.2f);
                TweenAlpha.Begin(this.boardPanel, 0.3f, 0.2f);
                // With "islocal" true, the target (0, 350, 0) is relative to the parent, not world
                // space.
                iTween.MoveTo(base.gameObject, iTween.Hash(new object[]
                {
                    "islocal",
                    true,
                    "position",
                    new Vector3(0f, 350f, 0f),
                    "time",
                    0.7f,
                    "easetype",
                    iTween.EaseType.easeInOutExpo
                }));
            }
            else
            {
                // Closing without picking a brush leaves MouseFollower.mode empty, as it was set
                // when the panel opened.
                this.open = false;
                LevelEditorController.anyMenuOpen = false;
                // The panels fade back to full alpha over the same 0.7 s as the slide.
                TweenAlpha.Begin(this.gridPanel, 0.7f, 1f);
                TweenAlpha.Begin(this.boardPanel, 0.7f, 1f);
                iTween.MoveTo(base.gameObject, iTween.Hash(new object[]
                {
                    "islocal",
                    true,
                    "position",
                    new Vector3(0f, -290f, 0f),
                    "time",
                    0.7f,
                    "easetype",
                    iTween.EaseType.easeInOutExpo
                }));
            }
        }
    }

    /// <summary>
    /// Picks the add brush and closes the panel. If the panel is already closed, the tween targets
    /// the position it already holds, so only the mode and flags change.
    /// </summary>
    public void AddBrush()
    {
        if (!this.menuMoving)
        {
            this.menuMoving = true;
            // Here 0.4 s matches the faster closing tween in this method rather than BrushTapped's
            // 0.7 s.
            base.Invoke("MenuFix", 0.4f);
            MouseFollower.mode = "Add";
            this.open = false;
            LevelEditorController.anyMenuOpen = false;
            TweenAlpha.Begin(this.gridPanel, 0.4f, 1f);
            TweenAlpha.Begin(this.boardPanel, 0.4f, 1f);
            iTween.MoveTo(base.gameObject, iTween.Hash(new object[]
            {
                "islocal",
                true,
                "position",
                new Vector3(0f, -290f, 0f),
                "time",
                0.4f,
                "easetype",
                iTween.EaseType.easeInOutExpo
            }));
        }
    }

    /// <summary>
    /// Same closing sequence as AddBrush, with the "Remove" mode that FinishEditorController checks
    /// when the finish marker is tapped.
    /// </summary>
    public void RemoveBrush()
    {
        if (!this.menuMoving)
        {
            this.menuMoving = true;
            base.Invoke("MenuFix", 0.4f);
            MouseFollower.mode = "Remove";
            this.open = false;
            LevelEditorController.anyMenuOpen = false;
            TweenAlpha.Begin(this.gridPanel, 0.4f, 1f);
            TweenAlpha.Begin(this.boardPanel, 0.4f, 1f);
            iTween.MoveTo(base.gameObject, iTween.Hash(new object[]
            {
                "islocal",
                true,
                "position",
                new Vector3(0f, -290f, 0f),
                "time",
                0.4f,
                "easetype",
                iTween.EaseType.easeInOutExpo
            }));
        }
    }

    /// <summary>
    /// Same closing sequence, setting the "Rotate" mode that FinishEditorController uses to turn
    /// the finish marker.
    /// </summary>
    public void RotateBrush()
    {
        if (!this.menuMoving)
        {
            this.menuMoving = true;
            base.Invoke("MenuFix", 0.4f);
            MouseFollower.mode = "Rotate";
            this.open = false;
            LevelEditorController.anyMenuOpen = false;
            TweenAlpha.Begin(this.gridPanel, 0.4f, 1f);
            TweenAlpha.Begin(this.boardPanel, 0.4f, 1f);
            iTween.MoveTo(base.gameObject, iTween.Hash(new object[]
            {
                "islocal",
                true,
                "position",
                new Vector3(0f, -290f, 0f),
                "time",
                0.4f,
                "easetype",
                iTween.EaseType.easeInOutExpo
            }));
        }
    }

    /// <summary>
    /// Same closing sequence, setting the "DeleteObstacle" mode.
    /// </summary>
    public void DeleteObstacleBrush()
    {
        if (!this.menuMoving)
        {
            this.menuMoving = true;
            base.Invoke("MenuFix", 0.4f);
            MouseFollower.mode = "DeleteObstacle";
            this.open = false;
            LevelEditorController.anyMenuOpen = false;
            TweenAlpha.Begin(this.gridPanel, 0.4f, 1f);
            TweenAlpha.Begin(this.boardPanel, 0.4f, 1f);
            iTween.MoveTo(base.gameObject, iTween.Hash(new object[]
            {
                "islocal",
                true,
                "position",
                new Vector3(0f, -290f, 0f),
                "time",
                0.4f,
                "easetype",
                iTween.EaseType.easeInOutExpo
            }));
        }
    }

    /// <summary>
    /// Same closing sequence, setting the "StartSmall" mode.
    /// </summary>
    public void StartSmallBrush()
    {
        if (!this.menuMoving)
        {
            this.menuMoving = true;
            base.Invoke("MenuFix", 0.4f);
            MouseFollower.mode = "StartSmall";
            this.open = false;
            LevelEditorController.anyMenuOpen = false;
            TweenAlpha.Begin(this.gridPanel, 0.4f, 1f);
            TweenAlpha.Begin(this.boardPanel, 0.4f, 1f);
            iTween.MoveTo(base.gameObject, iTween.Hash(new object[]
            {
                "islocal",
                true,
                "position",
                new Vector3(0f, -290f, 0f),
                "time",
                0.4f,
                "easetype",
                iTween.EaseType.easeInOutExpo
            }));
        }
    }

    public void StartLargeBrush()
    {
        if (!this.menuMoving)
        {
            this.menuMoving = true;
            base.Invoke("MenuFix", 0.4f);
            // The stored string is "StartTall". Any reader of MouseFollower.mode must compare
            // against this exact text, not against the method name.
            MouseFollower.mode = "StartTall";
            this.open = false;
            LevelEditorController.anyMenuOpen = false;
            TweenAlpha.Begin(this.gridPanel, 0.4f, 1f);
            TweenAlpha.Begin(this.boardPanel, 0.4f, 1f);
            iTween.MoveTo(base.gameObject, iTween.Hash(new object[]
            {
                "islocal",
                true,
                "position",
                new Vector3(0f, -290f, 0f),
                "time",
                0.4f,
                "easetype",
                iTween.EaseType.easeInOutExpo
            }));
        }
    }

    /// <summary>
    /// Reached only through the Invoke calls, which look the method up by its name. Renaming it
    /// means changing every "MenuFix" string, or menuMoving would stay true and lock the panel.
    /// </summary>
    private void MenuFix()
    {
        this.menuMoving = false;
    }
}
