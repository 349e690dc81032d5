/*
 * Builds one playable level from a JSON text asset and places every piece under a single pooled
 * panel, then slides and optionally scales that panel into view. Start reads the saved zoom mode
 * and calls CreateLevel. CreateLevel first copies all tile coordinates into two parallel arrays,
 * so that TileAtPosition can answer neighbour queries while a second pass picks floor edges,
 * borders, rounded corners, enemies and markers by tile name. Level-wide results such as zoom
 * target, scale, slide offset, start facing, medal times and prism count go into static fields
 * read by other classes. ZoomPressed later cycles three zoom modes on the panel stored in
 * levelObject, so it depends on CreateLevel having run first.
 */
using System;
using PathologicalGames;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// Sits on the object that parents the level panel. The same object must also carry a
/// LevelZoomMover, because ZoomPressed fetches that component from it on every press.
/// </summary>
public class LevelLoader : MonoBehaviour
{
	/// <summary>
	/// Turns the saved "ZoomOn" preference into zoomActive. 0 and 2 are kept as they are, and any
	/// other stored value becomes 1. An unset key reads as 0, so the first run starts with zoom
	/// off. The mode is settled before the level is built.
	/// </summary>
	private void Start()
	{
		// The controller must be found before CreateLevel runs, because the Time tiles write their
		// medal times straight into it.
		this.scontroller = (SummaryController)UnityEngine.Object.FindObjectOfType(typeof(SummaryController));
		if (PlayerPrefs.GetInt("ZoomOn") == 0)
		{
			LevelLoader.zoomActive = 0;
		}
		else if (PlayerPrefs.GetInt("ZoomOn") == 2)
		{
			LevelLoader.zoomActive = 2;
		}
		else
		{
			LevelLoader.zoomActive = 1;
		}
		this.CreateLevel();
	}

	/// <summary>
	/// Invoked 0.5 s after an accepted press. It reopens ZoomPressed, so presses that arrive while
	/// the 0.5 s scale tweens are still running are ignored.
	/// </summary>
	private void ZoomFix()
	{
		this.zoomPressed = false;
	}

	/// <summary>
	/// Cycles zoomActive through 0 → 1 → 2 → 0. Each step updates the label, saves the new mode to
	/// "ZoomOn", sets the LevelZoomMover flags and then scales the panel. A press does nothing
	/// while a previous press is still inside its 0.5 s window or while
	/// SummaryController.startDelay is set. levelObject must already be set by CreateLevel.
	/// </summary>
	public void ZoomPressed()
	{
		if (!this.zoomPressed && !SummaryController.startDelay)
		{
			this.zoomPressed = true;
			// A stored "Sound" value of 0 means sound is on, both here and in the enemy blocks of
			// CreateLevel. The pitch is raised to 1.5 before the click plays.
			if (PlayerPrefs.GetInt("Sound", 0) == 0)
			{
				this.scontroller.buttonClick.pitch = 1.5f;
				this.scontroller.buttonClick.Play();
			}
			base.Invoke("ZoomFix", 0.5f);
			SummaryController.playerCoords = string.Empty;
			// The first zoom press hides the zoom tutorial for good.
			if (base.GetComponent<LevelZoomMover>().zoomTut.activeInHierarchy)
			{
				base.GetComponent<LevelZoomMover>().zoomTut.SetActive(false);
			}
			// Mode 2 goes to mode 0. The scale and this object's local position are set instantly
			// rather than tweened. This clears both the 1.7 scale and the TweenPosition offset
			// toward zoomLevel1 that mode 2 applied.
			if (LevelLoader.zoomActive == 2)
			{
				LevelLoader.zoomActive = 0;
				base.GetComponent<LevelZoomMover>().zoomLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Game_ZoomOff");
				PlayerPrefs.SetInt("ZoomOn", 0);
				base.GetComponent<LevelZoomMover>().zoomisOn = false;
				base.GetComponent<LevelZoomMover>().zoomMoveisOn = false;
				LevelZoomMover.zoomOn = false;
				this.levelObject.transform.localScale = Vector3.one;
				base.transform.localPosition = Vector3.zero;
			}
			else if (LevelLoader.zoomActive == 0)
			{
				// Mode 0 goes to mode 1. The target scale is scaleAmount, which CreateLevel resets
				// to 0 and sets only from a Zoom2 tile that matches the screen aspect. In this
				// mode zoomisOn is true and the static LevelZoomMover.zoomOn is false.
				LevelLoader.zoomActive = 1;
				base.GetComponent<LevelZoomMover>().zoomLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Game_ZoomFit");
				PlayerPrefs.SetInt("ZoomOn", 1);
				base.GetComponent<LevelZoomMover>().zoomisOn = true;
				base.GetComponent<LevelZoomMover>().zoomMoveisOn = false;
				LevelZoomMover.zoomOn = false;
				iTween.ScaleTo(this.levelObject, iTween.Hash(new object[]
				{
					"easetype",
					iTween.EaseType.easeInOutExpo,
					"scale",
					new Vector3(LevelLoader.scaleAmount, LevelLoader.scaleAmount, LevelLoader.scaleAmount),
					"time",
					0.5f
				}));
			}
			else if (LevelLoader.zoomActive == 1)
			{
				// Mode 1 goes to mode 2. This object is moved to zoomLevel1 over 0.1 s and the
				// panel is scaled to a fixed 1.7. This is the only mode with zoomMoveisOn and
				// LevelZoomMover.zoomOn set to true. zoomLevel1 is not reset between levels, so a
				// level without a Zoom1 tile uses the last value recorded.
				LevelLoader.zoomActive = 2;
				base.GetComponent<LevelZoomMover>().zoomLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Game_ZoomFollow");
				PlayerPrefs.SetInt("ZoomOn", 2);
				base.GetComponent<LevelZoomMover>().zoomMoveisOn = true;
				base.GetComponent<LevelZoomMover>().zoomisOn = false;
				LevelZoomMover.zoomOn = true;
				TweenPosition.Begin(base.gameObject, 0.1f, LevelLoader.zoomLevel1);
				iTween.ScaleTo(this.levelObject, iTween.Hash(new object[]
				{
					"easetype",
					iTween.EaseType.easeInOutExpo,
					"scale",
					new Vector3(1.7f, 1.7f, 1.7f),
					"time",
					0.5f
				}));
			}
		}
	}

	/// <summary>
	/// Slides the panel in and applies the saved zoom scale once at level start. The panel is
	/// spawned at local x -2000, so the target x is -2000 + 2000 + moveAmount, which is just
	/// moveAmount, and the target y is moveYAmount. Example: moveAmount 32 and moveYAmount -64
	/// slide it from (-2000, 0) to (32, -64) in 1 s.
	/// </summary>
	private void MoveIntoView(GameObject go)
	{
		iTween.MoveTo(go, iTween.Hash(new object[]
		{
			"easetype",
			iTween.EaseType.easeInOutExpo,
			"islocal",
			true,
			"position",
			new Vector3(go.transform.localPosition.x + 2000f + (float)LevelLoader.moveAmount, (float)LevelLoader.moveYAmount, 0f),
			"time",
			1
		}));
		// Only non-tablets get a start-of-level zoom. Mode 1 scales to scaleAmount and mode 2
		// scales to 1.7, while mode 0 and all tablets keep scale one. Here mode 2 changes only the
		// scale and does not move toward zoomLevel1. Levels numbered 5 or below wait 2.5 s before
		// scaling and all others wait 1.5 s. Both waits are longer than the 1 s slide.
		if (!Util.isTablet() && PlayerPrefs.GetInt("ZoomOn") == 1)
		{
			if (LevelLoader.LevelName <= 5)
			{
				iTween.ScaleTo(go, iTween.Hash(new object[]
				{
					"easetype",
					iTween.EaseType.easeInOutExpo,
					"scale",
					new Vector3(LevelLoader.scaleAmount, LevelLoader.scaleAmount, LevelLoader.scaleAmount),
					"time",
					0.5f,
					"delay",
					2.5f
				}));
			}
			else
			{
				iTween.ScaleTo(go, iTween.Hash(new object[]
				{
					"easetype",
					iTween.EaseType.easeInOutExpo,
					"scale",
					new Vector3(LevelLoader.scaleAmount, LevelLoader.scaleAmount, LevelLoader.scaleAmount),
					"time",
					0.5f,
					"delay",
					1.5f
				}));
			}
		}
		else if (!Util.isTablet() && PlayerPrefs.GetInt("ZoomOn") == 2)
		{
			if (LevelLoader.LevelName <= 5)
			{
				iTween.ScaleTo(go, iTween.Hash(new object[]
				{
					"easetype",
					iTween.EaseType.easeInOutExpo,
					"scale",
					new Vector3(1.7f, 1.7f, 1.7f),
					"time",
					0.5f,
					"delay",
					2.5f
				}));
			}
			else
			{
				iTween.ScaleTo(go, iTween.Hash(new object[]
				{
					"easetype",
					iTween.EaseType.easeInOutExpo,
					"scale",
					new Vector3(1.7f, 1.7f, 1.7f),
					"time",
					0.5f,
					"delay",
					1.5f
				}));
			}
		}
	}

	/// <summary>
	/// Steps run in this order: reset the per-level statics, apply LevelOverride, set the
	/// difficulty, load and parse the JSON, spawn the panel, record every coordinate, then spawn
	/// pieces tile by tile. Tile names are matched with case-sensitive substring tests in
	/// independent if blocks. A name can therefore fire several blocks, and a "Missile" tile always
	/// spawns a StationaryEnemy as well as its cannon.
	/// </summary>
	public void CreateLevel()
	{
		// This is reset to false here and turned on only by Moving, PingPong, Rotate, Laser and
		// Missile tiles. Stationary tiles leave it off.
		PowerupManager.canUseTimeOnThisLevel = false;
		// The arrays are fixed at 400 entries for the first pass. A layout with more than 400
		// tiles would index past the end in that loop.
		this.tileXCoords = new int[400];
		this.tileYCoords = new int[400];
		// These statics carry over between levels. They are zeroed here so that a level without a
		// Zoom2 tile, or without move and moveY keys, does not reuse the previous level's values.
		LevelLoader.scaleAmount = 0f;
		LevelLoader.moveAmount = 0;
		LevelLoader.moveYAmount = 0;
		SummaryController.isPrismLevel = false;
		SummaryController.PrismTotal = 0;
		// A positive LevelOverride set on the component replaces the static LevelName itself, so
		// the difficulty, the asset path and MoveIntoView's delay all see the overridden number.
		if (this.LevelOverride > 0)
		{
			LevelLoader.LevelName = this.LevelOverride;
		}
		this.SetDifficulty();
		// The asset path is built from the level number, so LevelName 1045 loads
		// "Data/Levels/1045". If no such asset exists, Resources.Load returns null and reading
		// .text on the next line throws.
		TextAsset textAsset = (TextAsset)Resources.Load("Data/Levels/" + LevelLoader.LevelName.ToString(), typeof(TextAsset));
		JSONNode jsonnode = JSON.Parse(textAsset.text);
		// The panel starts 2000 units to the left so MoveIntoView can slide it in. Every spawned
		// piece below is parented to it, so the whole level moves and scales as one.
		Transform levelPanel = PoolManager.Pools["Pool"].Spawn("LevelPanel");
		levelPanel.parent = base.transform;
		levelPanel.localScale = Vector3.one;
		levelPanel.localPosition = new Vector3(-2000f, 0f, 0f);
		// All coordinates are recorded before any piece is chosen, because the neighbour tests in
		// the second pass must also see tiles that appear later in the list.
		for (int i = 0; i < jsonnode["data"]["tiles"].Count; i++)
		{
			this.tileXCoords[i] = jsonnode["data"]["tiles"][i]["x"].AsInt;
			this.tileYCoords[i] = jsonnode["data"]["tiles"][i]["y"].AsInt;
		}
		// Trimming to the real count matters. The unused slots hold 0, and without the trim
		// TileAtPosition would report a tile at (0, 0) for any layout with fewer than 400 tiles.
		Array.Resize<int>(ref this.tileXCoords, jsonnode["data"]["tiles"].Count);
		Array.Resize<int>(ref this.tileYCoords, jsonnode["data"]["tiles"].Count);
		for (int j = 0; j < jsonnode["data"]["tiles"].Count; j++)
		{
			// x and y are panel-local units on a 64-unit grid. Every neighbour test below offsets
			// them by multiples of 64.
			string tileName = jsonnode["data"]["tiles"][j]["name"].Value;
			int x = jsonnode["data"]["tiles"][j]["x"].AsInt;
			int y = jsonnode["data"]["tiles"][j]["y"].AsInt;
			// The last Zoom1 tile in the list wins. Its cell becomes the position that mode 2
			// tweens toward.
			if (tileName.Contains("Zoom1"))
			{
				LevelLoader.zoomLevel1 = new Vector3(x, y, 0f);
			}
			if (tileName.Contains("Zoom2"))
			{
				// The scale key is chosen by screen aspect. An aspect of 1.7 or more reads "169",
				// 1.5 or more reads "32", and anything lower reads "43". Example: 1920×1080 gives
				// about 1.78 and uses "169", 960×640 gives exactly 1.5 and uses "32", and 1024×768
				// gives about 1.33 and uses "43".
				if (UICamera.mainCamera.aspect >= 1.7f)
				{
					LevelLoader.scaleAmount = jsonnode["data"]["tiles"][j]["169"].AsFloat;
				}
				else if (UICamera.mainCamera.aspect >= 1.5f)
				{
					LevelLoader.scaleAmount = jsonnode["data"]["tiles"][j]["32"].AsFloat;
				}
				else
				{
					LevelLoader.scaleAmount = jsonnode["data"]["tiles"][j]["43"].AsFloat;
				}
				// "move" and "moveY" are optional. When absent, the offsets stay at the 0 set at
				// the top of this method.
				if (jsonnode["data"]["tiles"][j]["move"] != null)
				{
					LevelLoader.moveAmount = jsonnode["data"]["tiles"][j]["move"].AsInt;
				}
				if (jsonnode["data"]["tiles"][j]["moveY"] != null)
				{
					LevelLoader.moveYAmount = jsonnode["data"]["tiles"][j]["moveY"].AsInt;
				}
			}
			// These are medal times in seconds plus hundredths. A name containing "Gold" is tested
			// before "Silver", and a Time tile with neither word sets the bronze time.
			if (tileName.Contains("Time"))
			{
				int sec = jsonnode["data"]["tiles"][j]["sec"].AsInt;
				int msec = jsonnode["data"]["tiles"][j]["msec"].AsInt;
				if (tileName.Contains("Gold"))
				{
					// Tablets use the times exactly as stored.
					if (Util.isTablet())
					{
						this.scontroller.GoldSecond = sec;
						this.scontroller.GoldMSecond = msec;
					}
					else
					{
						// On other devices both parts are multiplied by smallScreenMultiplier (2),
						// and a hundredths value of 100 or more carries one second. Example: sec
						// 12 and msec 60 give 120 hundredths, so the time becomes 25 s and 20.
						// With msec 30 it becomes 24 s and 60. With a multiplier of 2 and msec
						// below 100 the scaled value stays below 200, so a single carry is enough.
						int scaledMSec = Mathf.RoundToInt(msec * this.smallScreenMultiplier);
						if (scaledMSec >= 100)
						{
							this.scontroller.GoldSecond = Mathf.RoundToInt(sec * this.smallScreenMultiplier) + 1;
							this.scontroller.GoldMSecond = scaledMSec - 100;
						}
						else
						{
							this.scontroller.GoldSecond = Mathf.RoundToInt(sec * this.smallScreenMultiplier);
							this.scontroller.GoldMSecond = scaledMSec;
						}
					}
				}
				else if (tileName.Contains("Silver"))
				{
					if (Util.isTablet())
					{
						this.scontroller.SilverSecond = sec;
						this.scontroller.SilverMSecond = msec;
					}
					else
					{
						int scaledMSec = Mathf.RoundToInt(msec * this.smallScreenMultiplier);
						if (scaledMSec >= 100)
						{
							this.scontroller.SilverSecond = Mathf.RoundToInt(sec * this.smallScreenMultiplier) + 1;
							this.scontroller.SilverMSecond = scaledMSec - 100;
						}
						else
						{
							this.scontroller.SilverSecond = Mathf.RoundToInt(sec * this.smallScreenMultiplier);
							this.scontroller.SilverMSecond = scaledMSec;
						}
					}
				}
				else if (Util.isTablet())
				{
					this.scontroller.BronzeSecond = sec;
					this.scontroller.BronzeMSecond = msec;
				}
				else
				{
					int scaledMSec = Mathf.RoundToInt(msec * this.smallScreenMultiplier);
					if (scaledMSec >= 100)
					{
						this.scontroller.BronzeSecond = Mathf.RoundToInt(sec * this.smallScreenMultiplier) + 1;
						this.scontroller.BronzeMSecond = scaledMSec - 100;
					}
					else
					{
						this.scontroller.BronzeSecond = Mathf.RoundToInt(sec * this.smallScreenMultiplier);
						this.scontroller.BronzeMSecond = scaledMSec;
					}
				}
			}
			// The floor piece depends on the four side neighbours at x-64, y+64, x+64 and y-64.
			// With exactly one neighbour, the "DarkTop" piece is rotated toward it. With two
			// neighbours forming an L, a "DarkCorner" is used plus a border corner in the open
			// diagonal. In every other case, including none, opposite pairs, three or four
			// neighbours, plain "Dark" is used.
			if (tileName.Contains("dark"))
			{
				Transform floor = null;
				if (!this.TileAtPosition(x - 64, y) && !this.TileAtPosition(x, y + 64) && !this.TileAtPosition(x + 64, y) && this.TileAtPosition(x, y - 64))
				{
					floor = PoolManager.Pools["Pool"].Spawn("DarkTop");
					floor.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
				}
				else if (this.TileAtPosition(x - 64, y) && !this.TileAtPosition(x, y + 64) && !this.TileAtPosition(x + 64, y) && !this.TileAtPosition(x, y - 64))
				{
					floor = PoolManager.Pools["Pool"].Spawn("DarkTop");
					floor.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
				}
				else if (!this.TileAtPosition(x - 64, y) && this.TileAtPosition(x, y + 64) && !this.TileAtPosition(x + 64, y) && !this.TileAtPosition(x, y - 64))
				{
					floor = PoolManager.Pools["Pool"].Spawn("DarkTop");
					floor.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
				}
				else if (!this.TileAtPosition(x - 64, y) && !this.TileAtPosition(x, y + 64) && this.TileAtPosition(x + 64, y) && !this.TileAtPosition(x, y - 64))
				{
					floor = PoolManager.Pools["Pool"].Spawn("DarkTop");
					floor.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
				}
				else if (this.TileAtPosition(x - 64, y) && !this.TileAtPosition(x, y + 64) && !this.TileAtPosition(x + 64, y) && this.TileAtPosition(x, y - 64))
				{
					// This is the L with the x-64 and y-64 neighbours. The border corner goes at
					// (x, y+64) rotated 90°. Its variant comes from the two diagonal cells (x+64,
					// y-64) and (x-64, y+64). Both present gives SmallAll, only the first gives
					// SmallBot, only the second gives SmallTop, and neither gives the full
					// BorderCorner.
					floor = PoolManager.Pools["Pool"].Spawn("DarkCorner");
					floor.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
					Transform borderCorner = null;
					if (this.TileAtPosition(x + 64, y - 64) && !this.TileAtPosition(x - 64, y + 64))
					{
						borderCorner = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallBot");
					}
					else if (this.TileAtPosition(x + 64, y - 64) && this.TileAtPosition(x - 64, y + 64))
					{
						borderCorner = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallAll");
					}
					else if (!this.TileAtPosition(x + 64, y - 64) && this.TileAtPosition(x - 64, y + 64))
					{
						borderCorner = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallTop");
					}
					else
					{
						borderCorner = PoolManager.Pools["Pool"].Spawn("BorderCorner");
					}
					borderCorner.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
					borderCorner.parent = levelPanel;
					borderCorner.localScale = Vector3.one;
					borderCorner.localPosition = new Vector3(x, (y + 64), -5f);
				}
				else if (this.TileAtPosition(x - 64, y) && this.TileAtPosition(x, y + 64) && !this.TileAtPosition(x + 64, y) && !this.TileAtPosition(x, y - 64))
				{
					floor = PoolManager.Pools["Pool"].Spawn("DarkCorner");
					floor.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
					Transform borderCorner = null;
					if (this.TileAtPosition(x + 64, y + 64) && !this.TileAtPosition(x - 64, y - 64))
					{
						borderCorner = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallTop");
					}
					else if (this.TileAtPosition(x + 64, y + 64) && this.TileAtPosition(x - 64, y - 64))
					{
						borderCorner = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallAll");
					}
					else if (!this.TileAtPosition(x + 64, y + 64) && this.TileAtPosition(x - 64, y - 64))
					{
						borderCorner = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallBot");
					}
					else
					{
						borderCorner = PoolManager.Pools["Pool"].Spawn("BorderCorner");
					}
					borderCorner.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
					borderCorner.parent = levelPanel;
					borderCorner.localScale = Vector3.one;
					borderCorner.localPosition = new Vector3(x + 64f, y, -5f);
				}
				else if (!this.TileAtPosition(x - 64, y) && !this.TileAtPosition(x, y + 64) && this.TileAtPosition(x + 64, y) && this.TileAtPosition(x, y - 64))
				{
					floor = PoolManager.Pools["Pool"].Spawn("DarkCorner");
					floor.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
					Transform borderCorner = null;
					if (this.TileAtPosition(x + 64, y + 64) && !this.TileAtPosition(x - 64, y - 64))
					{
						borderCorner = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallBot");
					}
					else if (this.TileAtPosition(x + 64, y + 64) && this.TileAtPosition(x - 64, y - 64))
					{
						borderCorner = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallAll");
					}
					else if (!this.TileAtPosition(x + 64, y + 64) && this.TileAtPosition(x - 64, y - 64))
					{
						borderCorner = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallTop");
					}
					else
					{
						borderCorner = PoolManager.Pools["Pool"].Spawn("BorderCorner");
					}
					borderCorner.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
					borderCorner.parent = levelPanel;
					borderCorner.localScale = Vector3.one;
					borderCorner.localPosition = new Vector3(x - 64f, y, -5f);
				}
				else if (!this.TileAtPosition(x - 64, y) && this.TileAtPosition(x, y + 64) && this.TileAtPosition(x + 64, y) && !this.TileAtPosition(x, y - 64))
				{
					floor = PoolManager.Pools["Pool"].Spawn("DarkCorner");
					floor.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
					Transform borderCorner = null;
					if (this.TileAtPosition(x - 64, y + 64) && !this.TileAtPosition(x + 64, y - 64))
					{
						borderCorner = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallBot");
					}
					else if (this.TileAtPosition(x - 64, y + 64) && this.TileAtPosition(x + 64, y - 64))
					{
						borderCorner = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallAll");
					}
					else if (!this.TileAtPosition(x - 64, y + 64) && this.TileAtPosition(x + 64, y - 64))
					{
						borderCorner = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallTop");
					}
					else
					{
						borderCorner = PoolManager.Pools["Pool"].Spawn("BorderCorner");
					}
					borderCorner.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
					borderCorner.parent = levelPanel;
					borderCorner.localScale = Vector3.one;
					borderCorner.localPosition = new Vector3(x, y - 64f, -5f);
				}
				else
				{
					floor = PoolManager.Pools["Pool"].Spawn("Dark");
				}
				// Floor sits at z 0. Start and finish markers use -1, borders and most enemies -5,
				// and lasers -6, so each layer keeps its own depth within the panel.
				floor.parent = levelPanel;
				floor.localScale = Vector3.one;
				floor.localPosition = new Vector3(x, y, 0f);
			}
			// This uses the same neighbour rules, offsets and rotations as the dark block, only
			// with the Light prefabs. Any change to one block needs the same change in the other
			// to keep the two floor colours consistent.
			if (tileName.Contains("light"))
			{
				Transform floor = null;
				if (!this.TileAtPosition(x - 64, y) && !this.TileAtPosition(x, y + 64) && !this.TileAtPosition(x + 64, y) && this.TileAtPosition(x, y - 64))
				{
					floor = PoolManager.Pools["Pool"].Spawn("LightTop");
					floor.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
				}
				else if (this.TileAtPosition(x - 64, y) && !this.TileAtPosition(x, y + 64) && !this.TileAtPosition(x + 64, y) && !this.TileAtPosition(x, y - 64))
				{
					floor = PoolManager.Pools["Pool"].Spawn("LightTop");
					floor.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
				}
				else if (!this.TileAtPosition(x - 64, y) && this.TileAtPosition(x, y + 64) && !this.TileAtPosition(x + 64, y) && !this.TileAtPosition(x, y - 64))
				{
					floor = PoolManager.Pools["Pool"].Spawn("LightTop");
					floor.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
				}
				else if (!this.TileAtPosition(x - 64, y) && !this.TileAtPosition(x, y + 64) && this.TileAtPosition(x + 64, y) && !this.TileAtPosition(x, y - 64))
				{
					floor = PoolManager.Pools["Pool"].Spawn("LightTop");
					floor.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
				}
				else if (this.TileAtPosition(x - 64, y) && !this.TileAtPosition(x, y + 64) && !this.TileAtPosition(x + 64, y) && this.TileAtPosition(x, y - 64))
				{
					floor = PoolManager.Pools["Pool"].Spawn("LightCorner");
					floor.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
					Transform borderCorner = null;
					if (this.TileAtPosition(x + 64, y - 64) && !this.TileAtPosition(x - 64, y + 64))
					{
						borderCorner = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallBot");
					}
					else if (this.TileAtPosition(x + 64, y - 64) && this.TileAtPosition(x - 64, y + 64))
					{
						borderCorner = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallAll");
					}
					else if (!this.TileAtPosition(x + 64, y - 64) && this.TileAtPosition(x - 64, y + 64))
					{
						borderCorner = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallTop");
					}
					else
					{
						borderCorner = PoolManager.Pools["Pool"].Spawn("BorderCorner");
					}
					borderCorner.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
					borderCorner.parent = levelPanel;
					borderCorner.localScale = Vector3.one;
					borderCorner.localPosition = new Vector3(x, (y + 64), -5f);
				}
				else if (this.TileAtPosition(x - 64, y) && this.TileAtPosition(x, y + 64) && !this.TileAtPosition(x + 64, y) && !this.TileAtPosition(x, y - 64))
				{
					floor = PoolManager.Pools["Pool"].Spawn("LightCorner");
					floor.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
					Transform borderCorner = null;
					if (this.TileAtPosition(x + 64, y + 64) && !this.TileAtPosition(x - 64, y - 64))
					{
						borderCorner = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallTop");
					}
					else if (this.TileAtPosition(x + 64, y + 64) && this.TileAtPosition(x - 64, y - 64))
					{
						borderCorner = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallAll");
					}
					else if (!this.TileAtPosition(x + 64, y + 64) && this.TileAtPosition(x - 64, y - 64))
					{
						borderCorner = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallBot");
					}
					else
					{
						borderCorner = PoolManager.Pools["Pool"].Spawn("BorderCorner");
					}
					borderCorner.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
					borderCorner.parent = levelPanel;
					borderCorner.localScale = Vector3.one;
					borderCorner.localPosition = new Vector3(x + 64f, y, -5f);
				}
				else if (!this.TileAtPosition(x - 64, y) && !this.TileAtPosition(x, y + 64) && this.TileAtPosition(x + 64, y) && this.TileAtPosition(x, y - 64))
				{
					floor = PoolManager.Pools["Pool"].Spawn("LightCorner");
					floor.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
					Transform borderCorner = null;
					if (this.TileAtPosition(x + 64, y + 64) && !this.TileAtPosition(x - 64, y - 64))
					{
						borderCorner = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallBot");
					}
					else if (this.TileAtPosition(x + 64, y + 64) && this.TileAtPosition(x - 64, y - 64))
					{
						borderCorner = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallAll");
					}
					else if (!this.TileAtPosition(x + 64, y + 64) && this.TileAtPosition(x - 64, y - 64))
					{
						borderCorner = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallTop");
					}
					else
					{
						borderCorner = PoolManager.Pools["Pool"].Spawn("BorderCorner");
					}
					borderCorner.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
					borderCorner.parent = levelPanel;
					borderCorner.localScale = Vector3.one;
					borderCorner.localPosition = new Vector3(x - 64f, y, -5f);
				}
				else if (!this.TileAtPosition(x - 64, y) && this.TileAtPosition(x, y + 64) && this.TileAtPosition(x + 64, y) && !this.TileAtPosition(x, y - 64))
				{
					floor = PoolManager.Pools["Pool"].Spawn("LightCorner");
					floor.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
					Transform borderCorner = null;
					if (this.TileAtPosition(x - 64, y + 64) && !this.TileAtPosition(x + 64, y - 64))
					{
						borderCorner = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallBot");
					}
					else if (this.TileAtPosition(x - 64, y + 64) && this.TileAtPosition(x + 64, y - 64))
					{
						borderCorner = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallAll");
					}
					else if (!this.TileAtPosition(x - 64, y + 64) && this.TileAtPosition(x + 64, y - 64))
					{
						borderCorner = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallTop");
					}
					else
					{
						borderCorner = PoolManager.Pools["Pool"].Spawn("BorderCorner");
					}
					borderCorner.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
					borderCorner.parent = levelPanel;
					borderCorner.localScale = Vector3.one;
					borderCorner.localPosition = new Vector3(x, y - 64f, -5f);
				}
				else
				{
					floor = PoolManager.Pools["Pool"].Spawn("Light");
				}
				floor.parent = levelPanel;
				floor.localScale = Vector3.one;
				floor.localPosition = new Vector3(x, y, 0f);
			}
			// A start tile name carries a size (Tall/Short) and a facing (Right/Left/Up/Down). The
			// four direction statics are set exclusively, so exactly one is true after a match. A
			// name with no size word leaves start null, and setting the rotation would then
			// throw.
			if (tileName.Contains("Start"))
			{
				Transform start = null;
				if (tileName.Contains("Tall"))
				{
					// startTall is static and shared with other code. It is written only when a
					// start tile is present, so a level without one keeps the previous level's
					// tileName.
					LevelLoader.startTall = true;
					start = PoolManager.Pools["Pool"].Spawn("StartTall");
				}
				else if (tileName.Contains("Short"))
				{
					LevelLoader.startTall = false;
					start = PoolManager.Pools["Pool"].Spawn("StartShort");
				}
				// Right is tested first, then Left, Up and Down. A Start name with none of these
				// words leaves the four direction statics holding their previous values and does
				// not set a rotation.
				if (tileName.Contains("Right"))
				{
					LevelLoader.startRight = true;
					LevelLoader.startLeft = false;
					LevelLoader.startUp = false;
					LevelLoader.startDown = false;
					start.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
				}
				else if (tileName.Contains("Left"))
				{
					LevelLoader.startRight = false;
					LevelLoader.startLeft = true;
					LevelLoader.startUp = false;
					LevelLoader.startDown = false;
					start.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
				}
				else if (tileName.Contains("Up"))
				{
					LevelLoader.startRight = false;
					LevelLoader.startLeft = false;
					LevelLoader.startUp = true;
					LevelLoader.startDown = false;
					start.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
				}
				else if (tileName.Contains("Down"))
				{
					LevelLoader.startRight = false;
					LevelLoader.startLeft = false;
					LevelLoader.startUp = false;
					LevelLoader.startDown = true;
					start.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
				}
				start.parent = levelPanel;
				start.localScale = Vector3.one;
				start.localPosition = new Vector3(x, y, -1f);
			}
			// The finish needs a size word just as the start does, or finish stays null.
			// Vertical and Horizontal differ by a -90° turn.
			if (tileName.Contains("Finish"))
			{
				Transform finish = null;
				if (tileName.Contains("Tall"))
				{
					finish = PoolManager.Pools["Pool"].Spawn("FinishTall");
				}
				else if (tileName.Contains("Short"))
				{
					finish = PoolManager.Pools["Pool"].Spawn("FinishShort");
				}
				// A Finish name with neither Vertical nor Horizontal gets no rotation here.
				if (tileName.Contains("Vertical"))
				{
					finish.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
				}
				else if (tileName.Contains("Horizontal"))
				{
					finish.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
				}
				finish.parent = levelPanel;
				finish.localScale = Vector3.one;
				finish.localPosition = new Vector3(x, y, -1f);
			}
			if (tileName.Contains("Moving"))
			{
				// "option" sets the start direction and is clamped to 1–4. Example: 0 becomes 1
				// and 7 becomes 4.
				int direction = jsonnode["data"]["tiles"][j]["option"].AsInt;
				if (direction > 4)
				{
					direction = 4;
				}
				else if (direction < 1)
				{
					direction = 1;
				}
				Transform moving = PoolManager.Pools["Pool"].Spawn("MovingEnemy");
				MovingEnemy movingEnemy = moving.GetComponent<MovingEnemy>();
				movingEnemy.startDirection = direction;
				moving.parent = levelPanel;
				moving.localScale = Vector3.one;
				moving.localPosition = new Vector3(x, y, -5f);
				if (!PowerupManager.canUseTimeOnThisLevel)
				{
					PowerupManager.canUseTimeOnThisLevel = true;
				}
				// This flag is only ever set to true, and only when sound is on. It is not cleared
				// when a new level is built by the same loader.
				if (!this.sawSoundPlaying && PlayerPrefs.GetInt("Sound", 0) == 0)
				{
					this.sawSoundPlaying = true;
				}
			}
			if (tileName.Contains("Stationary"))
			{
				Transform stationary = PoolManager.Pools["Pool"].Spawn("StationaryEnemy");
				stationary.parent = levelPanel;
				stationary.localScale = Vector3.one;
				stationary.localPosition = new Vector3(x, y, -5f);
				if (!this.sawSoundPlaying && PlayerPrefs.GetInt("Sound", 0) == 0)
				{
					this.sawSoundPlaying = true;
				}
			}
			if (tileName.Contains("PingPong"))
			{
				// For ping-pong enemies, "option" is passed through unchanged as the size.
				int size = jsonnode["data"]["tiles"][j]["option"].AsInt;
				Transform pingPong = PoolManager.Pools["Pool"].Spawn("PingPongEnemy");
				PingPongEnemy pingPongEnemy = pingPong.GetComponent<PingPongEnemy>();
				pingPongEnemy.size = size;
				// "Vertical" is tested first, so a name containing "Vertical" is always turned
				// 90°. atMax is true only for the "VerticalN" form when vertical, or the
				// "HorizontalE" form otherwise.
				if (tileName.Contains("Vertical"))
				{
					pingPong.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
					if (tileName.Contains("VerticalN"))
					{
						pingPongEnemy.atMax = true;
					}
					else
					{
						pingPongEnemy.atMax = false;
					}
				}
				else
				{
					pingPong.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
					if (tileName.Contains("HorizontalE"))
					{
						pingPongEnemy.atMax = true;
					}
					else
					{
						pingPongEnemy.atMax = false;
					}
				}
				pingPong.parent = levelPanel;
				pingPong.localScale = Vector3.one;
				pingPong.localPosition = new Vector3(x, y, -5f);
				if (!PowerupManager.canUseTimeOnThisLevel)
				{
					PowerupManager.canUseTimeOnThisLevel = true;
				}
				if (!this.sawSoundPlaying && PlayerPrefs.GetInt("Sound", 0) == 0)
				{
					this.sawSoundPlaying = true;
				}
			}
			if (tileName.Contains("Rotate"))
			{
				int speed = jsonnode["data"]["tiles"][j]["option"].AsInt;
				Transform rotating;
				// "Short" selects the small prefab, and any other Rotate name gets the long one.
				// The RotatingEnemy component is looked up in the children because it is not on
				// the root of the spawned piece.
				if (tileName.Contains("Short"))
				{
					rotating = PoolManager.Pools["Pool"].Spawn("RotatingSmallEnemy");
				}
				else
				{
					rotating = PoolManager.Pools["Pool"].Spawn("RotatingLongEnemy");
				}
				RotatingEnemy rotatingEnemy = rotating.GetComponentInChildren<RotatingEnemy>();
				if (tileName.Contains("Counter"))
				{
					rotatingEnemy.clockwise = false;
				}
				else
				{
					rotatingEnemy.clockwise = true;
				}
				rotatingEnemy.speed = speed;
				// North is -90°, South 90°, East 180°, and West or no direction word is 0°. The
				// spin direction and "option" speed are set separately above.
				if (tileName.Contains("North"))
				{
					rotating.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
				}
				else if (tileName.Contains("South"))
				{
					rotating.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
				}
				else if (tileName.Contains("West"))
				{
					rotating.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
				}
				else if (tileName.Contains("East"))
				{
					rotating.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
				}
				else
				{
					rotating.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
				}
				rotating.parent = levelPanel;
				rotating.localScale = Vector3.one;
				rotating.localPosition = new Vector3(x, y, 0f);
				if (!PowerupManager.canUseTimeOnThisLevel)
				{
					PowerupManager.canUseTimeOnThisLevel = true;
				}
			}
			if (tileName.Contains("Laser"))
			{
				// "option" becomes the cannon's delay, and the piece is placed at z -6, the
				// deepest layer used here.
				int delay = jsonnode["data"]["tiles"][j]["option"].AsInt;
				Transform laser = PoolManager.Pools["Pool"].Spawn("LaserEnemy");
				LaserCannonEnemy laserEnemy = laser.GetComponent<LaserCannonEnemy>();
				laser.parent = levelPanel;
				laser.localScale = Vector3.one;
				laser.localPosition = new Vector3(x, y, -6f);
				laserEnemy.delay = delay;
				if (tileName.Contains("North"))
				{
					laser.localRotation = Quaternion.Euler(0f, 0f, -90f);
					// The beam length is the number of consecutive cells with floor, counted from
					// the cannon's own cell outward. Example facing north: tiles at y, y+64 and
					// y+128 but none at y+192 give spawnAmount 3. The loop stops at 20. A run
					// longer than that leaves spawnAmount at its prefab tileName.
					for (int i = 0; i <= 20; i++)
					{
						if (!this.TileAtPosition(x, y + i * 64))
						{
							laserEnemy.spawnAmount = i;
							break;
						}
					}
				}
				else if (tileName.Contains("East"))
				{
					laser.localRotation = Quaternion.Euler(0f, 0f, 180f);
					// This counts the run of floor cells along +x, starting at the cannon's own
					// cell. That cell always counts, so the result is at least 1 whenever the loop
					// ends early.
					for (int n = 0; n <= 20; n++)
					{
						if (!this.TileAtPosition(x + n * 64, y))
						{
							laserEnemy.spawnAmount = n;
							break;
						}
					}
				}
				else if (tileName.Contains("South"))
				{
					laser.localRotation = Quaternion.Euler(0f, 0f, 90f);
					for (int k = 0; k <= 20; k++)
					{
						if (!this.TileAtPosition(x, y - k * 64))
						{
							laserEnemy.spawnAmount = k;
							break;
						}
					}
				}
				else if (tileName.Contains("West"))
				{
					laser.localRotation = Quaternion.Euler(0f, 0f, 0f);
					for (int l = 0; l <= 20; l++)
					{
						if (!this.TileAtPosition(x - l * 64, y))
						{
							laserEnemy.spawnAmount = l;
							break;
						}
					}
				}
				else
				{
					// A Laser name with no compass word is logged and then handled exactly like
					// North.
					Debug.Log("NO DIRECTION LISTED");
					laser.localRotation = Quaternion.Euler(0f, 0f, -90f);
					for (int m = 0; m <= 20; m++)
					{
						if (!this.TileAtPosition(x, y + m * 64))
						{
							laserEnemy.spawnAmount = m;
							break;
						}
					}
				}
				if (!PowerupManager.canUseTimeOnThisLevel)
				{
					PowerupManager.canUseTimeOnThisLevel = true;
				}
			}
			if (tileName.Contains("Missile"))
			{
				Transform cannon = PoolManager.Pools["Pool"].Spawn("CannonEnemy");
				// The cannon turns toward the first open side found in a fixed order. It faces
				// x+64 when that cell has floor. Otherwise it faces y-64, then x-64, and if none
				// of those has floor it uses (270, 90, 0). The rotation includes a 90° turn about
				// y, unlike the flat z-only rotations used elsewhere.
				if (!this.TileAtPosition(x + 64, y))
				{
					if (this.TileAtPosition(x, y - 64))
					{
						cannon.localRotation = Quaternion.Euler(new Vector3(90f, 90f, 0f));
					}
					else if (this.TileAtPosition(x - 64, y))
					{
						cannon.localRotation = Quaternion.Euler(new Vector3(180f, 90f, 0f));
					}
					else
					{
						cannon.localRotation = Quaternion.Euler(new Vector3(270f, 90f, 0f));
					}
				}
				else
				{
					cannon.localRotation = Quaternion.Euler(new Vector3(0f, 90f, 0f));
				}
				cannon.parent = levelPanel;
				cannon.localScale = Vector3.one;
				cannon.localPosition = new Vector3(x, y, 0f);
				// Every missile cell also gets a StationaryEnemy at the same position, at z 0
				// rather than the -5 used by ordinary stationary tiles.
				Transform stationary = PoolManager.Pools["Pool"].Spawn("StationaryEnemy");
				stationary.parent = levelPanel;
				stationary.localScale = Vector3.one;
				stationary.localPosition = new Vector3(x, y, 0f);
				if (!PowerupManager.canUseTimeOnThisLevel)
				{
					PowerupManager.canUseTimeOnThisLevel = true;
				}
				if (!this.sawSoundPlaying && PlayerPrefs.GetInt("Sound", 0) == 0)
				{
					this.sawSoundPlaying = true;
				}
			}
			// This pass runs for both floor colours. A straight Border goes on an open side only
			// when both cells beside this tile along that side have floor and neither diagonal
			// beyond them does. Example for the y+64 side: x-64 and x+64 present, with y+64,
			// (x-64, y+64) and (x+64, y+64) all empty, puts a Border at (x, y+64) rotated 0°.
			if (tileName.Contains("dark") || tileName.Contains("light"))
			{
				if (this.TileAtPosition(x - 64, y) && !this.TileAtPosition(x, y + 64) && this.TileAtPosition(x + 64, y) && !this.TileAtPosition(x + 64, y + 64) && !this.TileAtPosition(x - 64, y + 64))
				{
					Transform border = PoolManager.Pools["Pool"].Spawn("Border");
					border.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
					border.parent = levelPanel;
					border.localScale = Vector3.one;
					border.localPosition = new Vector3(x, (y + 64), -5f);
				}
				if (this.TileAtPosition(x - 64, y) && this.TileAtPosition(x + 64, y) && !this.TileAtPosition(x, y - 64) && !this.TileAtPosition(x - 64, y - 64) && !this.TileAtPosition(x + 64, y - 64))
				{
					Transform border = PoolManager.Pools["Pool"].Spawn("Border");
					border.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
					border.parent = levelPanel;
					border.localScale = Vector3.one;
					border.localPosition = new Vector3(x, y - 64f, -5f);
				}
				if (!this.TileAtPosition(x - 64, y) && this.TileAtPosition(x, y + 64) && this.TileAtPosition(x, y - 64) && !this.TileAtPosition(x - 64, y - 64) && !this.TileAtPosition(x - 64, y + 64))
				{
					Transform border = PoolManager.Pools["Pool"].Spawn("Border");
					border.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
					border.parent = levelPanel;
					border.localScale = Vector3.one;
					border.localPosition = new Vector3(x - 64f, y, -5f);
				}
				if (!this.TileAtPosition(x + 64, y) && this.TileAtPosition(x, y + 64) && this.TileAtPosition(x, y - 64) && !this.TileAtPosition(x + 64, y - 64) && !this.TileAtPosition(x + 64, y + 64))
				{
					Transform border = PoolManager.Pools["Pool"].Spawn("Border");
					border.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
					border.parent = levelPanel;
					border.localScale = Vector3.one;
					border.localPosition = new Vector3(x + 64f, y, -5f);
				}
				// This is a dead end whose only side neighbour is at x-64. Two corner pieces cap
				// it, one at (x+64, y) and one at (x, y+64). Each becomes the SmallAll variant
				// when the diagonal behind it has floor, and the SmallTop or SmallBot variant when
				// it does not.
				if (!this.TileAtPosition(x + 64, y) && !this.TileAtPosition(x, y + 64) && !this.TileAtPosition(x, y - 64) && this.TileAtPosition(x - 64, y))
				{
					Transform corner = null;
					Transform otherCorner = null;
					if (this.TileAtPosition(x - 64, y - 64))
					{
						corner = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallAll");
					}
					else
					{
						corner = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallTop");
					}
					corner.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
					corner.parent = levelPanel;
					corner.localScale = Vector3.one;
					corner.localPosition = new Vector3(x + 64f, y, -5f);
					if (this.TileAtPosition(x - 64, y + 64))
					{
						otherCorner = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallAll");
					}
					else
					{
						otherCorner = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallBot");
					}
					otherCorner.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
					otherCorner.parent = levelPanel;
					otherCorner.localScale = Vector3.one;
					otherCorner.localPosition = new Vector3(x, y + 64f, -5f);
				}
				// This is the mirror case, whose only neighbour is at x+64. The caps go at (x-64,
				// y) rotated 180° and at (x, y-64) rotated -90°.
				if (this.TileAtPosition(x + 64, y) && !this.TileAtPosition(x, y + 64) && !this.TileAtPosition(x, y - 64) && !this.TileAtPosition(x - 64, y))
				{
					Transform corner = null;
					Transform otherCorner = null;
					if (this.TileAtPosition(x + 64, y + 64))
					{
						corner = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallAll");
					}
					else
					{
						corner = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallTop");
					}
					corner.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
					corner.parent = levelPanel;
					corner.localScale = Vector3.one;
					corner.localPosition = new Vector3(x - 64f, y, -5f);
					if (this.TileAtPosition(x + 64, y - 64))
					{
						otherCorner = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallAll");
					}
					else
					{
						otherCorner = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallBot");
					}
					otherCorner.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
					otherCorner.parent = levelPanel;
					otherCorner.localScale = Vector3.one;
					otherCorner.localPosition = new Vector3(x, y - 64f, -5f);
				}
				// This is a dead end whose only neighbour is at y-64. The caps go at (x, y+64)
				// rotated 90° and at (x-64, y) rotated 180°.
				if (!this.TileAtPosition(x + 64, y) && !this.TileAtPosition(x, y + 64) && this.TileAtPosition(x, y - 64) && !this.TileAtPosition(x - 64, y))
				{
					Transform corner = null;
					Transform otherCorner = null;
					if (this.TileAtPosition(x + 64, y - 64))
					{
						corner = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallAll");
					}
					else
					{
						corner = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallTop");
					}
					corner.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
					corner.parent = levelPanel;
					corner.localScale = Vector3.one;
					corner.localPosition = new Vector3(x, y + 64f, -5f);
					if (this.TileAtPosition(x - 64, y - 64))
					{
						otherCorner = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallAll");
					}
					else
					{
						otherCorner = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallBot");
					}
					otherCorner.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
					otherCorner.parent = levelPanel;
					otherCorner.localScale = Vector3.one;
					otherCorner.localPosition = new Vector3(x - 64f, y, -5f);
				}
				// This is a dead end whose only neighbour is at y+64. The caps go at (x+64, y) and
				// at (x, y-64) rotated -90°.
				if (!this.TileAtPosition(x + 64, y) && this.TileAtPosition(x, y + 64) && !this.TileAtPosition(x, y - 64) && !this.TileAtPosition(x - 64, y))
				{
					Transform corner = null;
					Transform otherCorner = null;
					if (this.TileAtPosition(x + 64, y + 64))
					{
						corner = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallAll");
					}
					else
					{
						corner = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallBot");
					}
					corner.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
					corner.parent = levelPanel;
					corner.localScale = Vector3.one;
					corner.localPosition = new Vector3(x + 64f, y, -5f);
					if (this.TileAtPosition(x - 64, y + 64))
					{
						otherCorner = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallAll");
					}
					else
					{
						otherCorner = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallTop");
					}
					otherCorner.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
					otherCorner.parent = levelPanel;
					otherCorner.localScale = Vector3.one;
					otherCorner.localPosition = new Vector3(x, y - 64f, -5f);
				}
				// This is an inner rounded corner. This tile, x-64 and y+64 all have floor, but
				// the diagonal (x-64, y+64) does not, so a round piece goes at their shared corner
				// (x-32, y+32). TileAtPosition(x, y) is always true here because the tile's own
				// coordinates are in the arrays.
				if (!this.TileAtPosition(x - 64, y + 64) && this.TileAtPosition(x, y) && this.TileAtPosition(x, y + 64) && this.TileAtPosition(x - 64, y))
				{
					// This chooses between the light and dark rounded inner-corner piece so it
					// matches the checkerboard of floor tiles. The cell index is taken as (|coord|
					// + 32) / 64 and tested for parity. Example: x = -64 gives (64 + 32) / 64 = 1,
					// which is odd; x = 128 gives 160 / 64 = 2, which is even. Using the absolute
					// tileName mirrors the index across zero, so each sign quadrant has its own
					// parity test to keep the colours alternating across the axes.
					if (x < 0)
					{
						if (y < 0)
						{
							// Example for x and y both negative: x = -128 gives index 2, which is
							// even, and y = -64 gives index 1, which is odd, so Dark is spawned.
							// At x = -64 and y = -64 both indices are 1, so Light is spawned.
							if ((Mathf.Abs(x) + 32) / 64 % 2 == 0 && (Mathf.Abs(y) + 32) / 64 % 2 != 0)
							{
								Transform roundBorder = PoolManager.Pools["Pool"].Spawn("BorderRoundDark");
								roundBorder.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
								roundBorder.parent = levelPanel;
								roundBorder.localScale = Vector3.one;
								roundBorder.localPosition = new Vector3(x - 32f, y + 32f, -5f);
								if (!this.TileAtPosition(x, y + 128) || this.TileAtPosition(x - 64, y + 128))
								{
									// Either Init call can happen, or both, in this order. The
									// first depends on the cells at (x, y+128) and (x-64, y+128),
									// and the second on (x-128, y+64) and (x-128, y). The same
									// pair of tests repeats in every colour branch of this corner.
									roundBorder.GetComponent<BorderRoundController>().Init(false, true);
								}
								if (this.TileAtPosition(x - 128, y + 64) || !this.TileAtPosition(x - 128, y))
								{
									roundBorder.GetComponent<BorderRoundController>().Init(true, false);
								}
							}
							else
							{
								Transform roundBorder = PoolManager.Pools["Pool"].Spawn("BorderRoundLight");
								roundBorder.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
								roundBorder.parent = levelPanel;
								roundBorder.localScale = Vector3.one;
								roundBorder.localPosition = new Vector3(x - 32f, y + 32f, -5f);
								if (!this.TileAtPosition(x, y + 128) || this.TileAtPosition(x - 64, y + 128))
								{
									roundBorder.GetComponent<BorderRoundController>().Init(false, true);
								}
								if (this.TileAtPosition(x - 128, y + 64) || !this.TileAtPosition(x - 128, y))
								{
									roundBorder.GetComponent<BorderRoundController>().Init(true, false);
								}
							}
						}
						else if ((Mathf.Abs(x) + 32) / 64 % 2 == 0 && (Mathf.Abs(y) + 32) / 64 % 2 != 0)
						{
							Transform roundBorder = PoolManager.Pools["Pool"].Spawn("BorderRoundLight");
							roundBorder.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
							roundBorder.parent = levelPanel;
							roundBorder.localScale = Vector3.one;
							roundBorder.localPosition = new Vector3(x - 32f, y + 32f, -5f);
							if (!this.TileAtPosition(x, y + 128) || this.TileAtPosition(x - 64, y + 128))
							{
								roundBorder.GetComponent<BorderRoundController>().Init(false, true);
							}
							if (this.TileAtPosition(x - 128, y + 64) || !this.TileAtPosition(x - 128, y))
							{
								roundBorder.GetComponent<BorderRoundController>().Init(true, false);
							}
						}
						else
						{
							Transform roundBorder = PoolManager.Pools["Pool"].Spawn("BorderRoundDark");
							roundBorder.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
							roundBorder.parent = levelPanel;
							roundBorder.localScale = Vector3.one;
							roundBorder.localPosition = new Vector3(x - 32f, y + 32f, -5f);
							if (!this.TileAtPosition(x, y + 128) || this.TileAtPosition(x - 64, y + 128))
							{
								roundBorder.GetComponent<BorderRoundController>().Init(false, true);
							}
							if (this.TileAtPosition(x - 128, y + 64) || !this.TileAtPosition(x - 128, y))
							{
								roundBorder.GetComponent<BorderRoundController>().Init(true, false);
							}
						}
					}
					else if (y > 0)
					{
						if ((Mathf.Abs(x) + 32) / 64 % 2 != 0 && (Mathf.Abs(y) + 32) / 64 % 2 != 0)
						{
							Transform roundBorder = PoolManager.Pools["Pool"].Spawn("BorderRoundLight");
							roundBorder.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
							roundBorder.parent = levelPanel;
							roundBorder.localScale = Vector3.one;
							roundBorder.localPosition = new Vector3(x - 32f, y + 32f, -5f);
							if (!this.TileAtPosition(x, y + 128) || this.TileAtPosition(x - 64, y + 128))
							{
								roundBorder.GetComponent<BorderRoundController>().Init(false, true);
							}
							if (this.TileAtPosition(x - 128, y + 64) || !this.TileAtPosition(x - 128, y))
							{
								roundBorder.GetComponent<BorderRoundController>().Init(true, false);
							}
						}
						else
						{
							Transform roundBorder = PoolManager.Pools["Pool"].Spawn("BorderRoundDark");
							roundBorder.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
							roundBorder.parent = levelPanel;
							roundBorder.localScale = Vector3.one;
							roundBorder.localPosition = new Vector3(x - 32f, y + 32f, -5f);
							if (!this.TileAtPosition(x, y + 128) || this.TileAtPosition(x - 64, y + 128))
							{
								roundBorder.GetComponent<BorderRoundController>().Init(false, true);
							}
							if (this.TileAtPosition(x - 128, y + 64) || !this.TileAtPosition(x - 128, y))
							{
								roundBorder.GetComponent<BorderRoundController>().Init(true, false);
							}
						}
					}
					else if ((Mathf.Abs(x) + 32) / 64 % 2 != 0 && (Mathf.Abs(y) + 32) / 64 % 2 != 0 || (Mathf.Abs(x) + 32) / 64 % 2 == 0 && (Mathf.Abs(y) + 32) / 64 % 2 == 0)
					{
						Transform roundBorder = PoolManager.Pools["Pool"].Spawn("BorderRoundDark");
						roundBorder.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
						roundBorder.parent = levelPanel;
						roundBorder.localScale = Vector3.one;
						roundBorder.localPosition = new Vector3(x - 32f, y + 32f, -5f);
						if (!this.TileAtPosition(x, y + 128) || this.TileAtPosition(x - 64, y + 128))
						{
							roundBorder.GetComponent<BorderRoundController>().Init(false, true);
						}
						if (this.TileAtPosition(x - 128, y + 64) || !this.TileAtPosition(x - 128, y))
						{
							roundBorder.GetComponent<BorderRoundController>().Init(true, false);
						}
					}
					else
					{
						Transform roundBorder = PoolManager.Pools["Pool"].Spawn("BorderRoundLight");
						roundBorder.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
						roundBorder.parent = levelPanel;
						roundBorder.localScale = Vector3.one;
						roundBorder.localPosition = new Vector3(x - 32f, y + 32f, -5f);
						if (!this.TileAtPosition(x, y + 128) || this.TileAtPosition(x - 64, y + 128))
						{
							roundBorder.GetComponent<BorderRoundController>().Init(false, true);
						}
						if (this.TileAtPosition(x - 128, y + 64) || !this.TileAtPosition(x - 128, y))
						{
							roundBorder.GetComponent<BorderRoundController>().Init(true, false);
						}
					}
				}
				// This is the rounded corner toward (x-64, y-64). The piece goes at (x-32, y-32)
				// rotated 90°. Its Init tests look two cells out along -x and -y instead of +y.
				if (!this.TileAtPosition(x - 64, y - 64) && this.TileAtPosition(x, y) && this.TileAtPosition(x, y - 64) && this.TileAtPosition(x - 64, y))
				{
					if (x < 0)
					{
						if (y < 0)
						{
							if ((Mathf.Abs(x) + 32) / 64 % 2 != 0 && (Mathf.Abs(y) + 32) / 64 % 2 != 0 || (Mathf.Abs(x) + 32) / 64 % 2 == 0 && (Mathf.Abs(y) + 32) / 64 % 2 == 0)
							{
								Transform roundBorder = PoolManager.Pools["Pool"].Spawn("BorderRoundLight");
								roundBorder.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
								roundBorder.parent = levelPanel;
								roundBorder.localScale = Vector3.one;
								roundBorder.localPosition = new Vector3(x - 32f, y - 32f, -5f);
								if (this.TileAtPosition(x - 128, y - 64) || !this.TileAtPosition(x - 128, y))
								{
									roundBorder.GetComponent<BorderRoundController>().Init(false, true);
								}
								if (!this.TileAtPosition(x, y - 128) || this.TileAtPosition(x - 64, y - 128))
								{
									roundBorder.GetComponent<BorderRoundController>().Init(true, false);
								}
							}
							else
							{
								Transform roundBorder = PoolManager.Pools["Pool"].Spawn("BorderRoundDark");
								roundBorder.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
								roundBorder.parent = levelPanel;
								roundBorder.localScale = Vector3.one;
								roundBorder.localPosition = new Vector3(x - 32f, y - 32f, -5f);
								if (this.TileAtPosition(x - 128, y - 64) || !this.TileAtPosition(x - 128, y))
								{
									roundBorder.GetComponent<BorderRoundController>().Init(false, true);
								}
								if (!this.TileAtPosition(x, y - 128) || this.TileAtPosition(x - 64, y - 128))
								{
									roundBorder.GetComponent<BorderRoundController>().Init(true, false);
								}
							}
						}
						else if ((Mathf.Abs(x) + 32) / 64 % 2 != 0 && (Mathf.Abs(y) + 32) / 64 % 2 != 0 || (Mathf.Abs(x) + 32) / 64 % 2 == 0 && (Mathf.Abs(y) + 32) / 64 % 2 == 0)
						{
							Transform roundBorder = PoolManager.Pools["Pool"].Spawn("BorderRoundDark");
							roundBorder.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
							roundBorder.parent = levelPanel;
							roundBorder.localScale = Vector3.one;
							roundBorder.localPosition = new Vector3(x - 32f, y - 32f, -5f);
							if (this.TileAtPosition(x - 128, y - 64) || !this.TileAtPosition(x - 128, y))
							{
								roundBorder.GetComponent<BorderRoundController>().Init(false, true);
							}
							if (!this.TileAtPosition(x, y - 128) || this.TileAtPosition(x - 64, y - 128))
							{
								roundBorder.GetComponent<BorderRoundController>().Init(true, false);
							}
						}
						else
						{
							Transform roundBorder = PoolManager.Pools["Pool"].Spawn("BorderRoundLight");
							roundBorder.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
							roundBorder.parent = levelPanel;
							roundBorder.localScale = Vector3.one;
							roundBorder.localPosition = new Vector3(x - 32f, y - 32f, -5f);
							if (this.TileAtPosition(x - 128, y - 64) || !this.TileAtPosition(x - 128, y))
							{
								roundBorder.GetComponent<BorderRoundController>().Init(false, true);
							}
							if (!this.TileAtPosition(x, y - 128) || this.TileAtPosition(x - 64, y - 128))
							{
								roundBorder.GetComponent<BorderRoundController>().Init(true, false);
							}
						}
					}
					else if (y < 0)
					{
						if ((Mathf.Abs(x) + 32) / 64 % 2 == 0 && (Mathf.Abs(y) + 32) / 64 % 2 != 0 || (Mathf.Abs(x) + 32) / 64 % 2 != 0 && (Mathf.Abs(y) + 32) / 64 % 2 == 0)
						{
							Transform roundBorder = PoolManager.Pools["Pool"].Spawn("BorderRoundLight");
							roundBorder.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
							roundBorder.parent = levelPanel;
							roundBorder.localScale = Vector3.one;
							roundBorder.localPosition = new Vector3(x - 32f, y - 32f, -5f);
							if (this.TileAtPosition(x - 128, y - 64) || !this.TileAtPosition(x - 128, y))
							{
								roundBorder.GetComponent<BorderRoundController>().Init(false, true);
							}
							if (!this.TileAtPosition(x, y - 128) || this.TileAtPosition(x - 64, y - 128))
							{
								roundBorder.GetComponent<BorderRoundController>().Init(true, false);
							}
						}
						else
						{
							Transform roundBorder = PoolManager.Pools["Pool"].Spawn("BorderRoundDark");
							roundBorder.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
							roundBorder.parent = levelPanel;
							roundBorder.localScale = Vector3.one;
							roundBorder.localPosition = new Vector3(x - 32f, y - 32f, -5f);
							if (this.TileAtPosition(x - 128, y - 64) || !this.TileAtPosition(x - 128, y))
							{
								roundBorder.GetComponent<BorderRoundController>().Init(false, true);
							}
							if (!this.TileAtPosition(x, y - 128) || this.TileAtPosition(x - 64, y - 128))
							{
								roundBorder.GetComponent<BorderRoundController>().Init(true, false);
							}
						}
					}
					else if ((Mathf.Abs(x) + 32) / 64 % 2 != 0 && (Mathf.Abs(y) + 32) / 64 % 2 != 0)
					{
						Transform roundBorder = PoolManager.Pools["Pool"].Spawn("BorderRoundLight");
						roundBorder.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
						roundBorder.parent = levelPanel;
						roundBorder.localScale = Vector3.one;
						roundBorder.localPosition = new Vector3(x - 32f, y - 32f, -5f);
						if (this.TileAtPosition(x - 128, y - 64) || !this.TileAtPosition(x - 128, y))
						{
							roundBorder.GetComponent<BorderRoundController>().Init(false, true);
						}
						if (!this.TileAtPosition(x, y - 128) || this.TileAtPosition(x - 64, y - 128))
						{
							roundBorder.GetComponent<BorderRoundController>().Init(true, false);
						}
					}
					else
					{
						Transform roundBorder = PoolManager.Pools["Pool"].Spawn("BorderRoundDark");
						roundBorder.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
						roundBorder.parent = levelPanel;
						roundBorder.localScale = Vector3.one;
						roundBorder.localPosition = new Vector3(x - 32f, y - 32f, -5f);
						if (this.TileAtPosition(x - 128, y - 64) || !this.TileAtPosition(x - 128, y))
						{
							roundBorder.GetComponent<BorderRoundController>().Init(false, true);
						}
						if (!this.TileAtPosition(x, y - 128) || this.TileAtPosition(x - 64, y - 128))
						{
							roundBorder.GetComponent<BorderRoundController>().Init(true, false);
						}
					}
				}
				// This is the rounded corner toward (x+64, y-64). The piece goes at (x+32, y-32)
				// rotated 180°. Here the sign split tests x > 0 first, so x = 0 falls into the
				// non-positive branches.
				if (!this.TileAtPosition(x + 64, y - 64) && this.TileAtPosition(x, y) && this.TileAtPosition(x + 64, y) && this.TileAtPosition(x, y - 64))
				{
					if (x > 0)
					{
						if (y > 0)
						{
							if ((Mathf.Abs(x) + 32) / 64 % 2 != 0 && (Mathf.Abs(y) + 32) / 64 % 2 != 0)
							{
								Transform roundBorder = PoolManager.Pools["Pool"].Spawn("BorderRoundLight");
								roundBorder.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
								roundBorder.parent = levelPanel;
								roundBorder.localScale = Vector3.one;
								roundBorder.localPosition = new Vector3(x + 32f, y - 32f, -5f);
								if (this.TileAtPosition(x + 64, y - 128) || !this.TileAtPosition(x, y - 128))
								{
									roundBorder.GetComponent<BorderRoundController>().Init(false, true);
								}
								if (this.TileAtPosition(x + 128, y - 64) || !this.TileAtPosition(x + 128, y))
								{
									roundBorder.GetComponent<BorderRoundController>().Init(true, false);
								}
							}
							else
							{
								Transform roundBorder = PoolManager.Pools["Pool"].Spawn("BorderRoundDark");
								roundBorder.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
								roundBorder.parent = levelPanel;
								roundBorder.localScale = Vector3.one;
								roundBorder.localPosition = new Vector3(x + 32f, y - 32f, -5f);
								if (this.TileAtPosition(x + 64, y - 128) || !this.TileAtPosition(x, y - 128))
								{
									roundBorder.GetComponent<BorderRoundController>().Init(false, true);
								}
								if (this.TileAtPosition(x + 128, y - 64) || !this.TileAtPosition(x + 128, y))
								{
									roundBorder.GetComponent<BorderRoundController>().Init(true, false);
								}
							}
						}
						else if ((Mathf.Abs(x) + 32) / 64 % 2 != 0 && (Mathf.Abs(y) + 32) / 64 % 2 != 0 || (Mathf.Abs(x) + 32) / 64 % 2 == 0 && (Mathf.Abs(y) + 32) / 64 % 2 == 0)
						{
							Transform roundBorder = PoolManager.Pools["Pool"].Spawn("BorderRoundDark");
							roundBorder.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
							roundBorder.parent = levelPanel;
							roundBorder.localScale = Vector3.one;
							roundBorder.localPosition = new Vector3(x + 32f, y - 32f, -5f);
							if (this.TileAtPosition(x + 64, y - 128) || !this.TileAtPosition(x, y - 128))
							{
								roundBorder.GetComponent<BorderRoundController>().Init(false, true);
							}
							if (this.TileAtPosition(x + 128, y - 64) || !this.TileAtPosition(x + 128, y))
							{
								roundBorder.GetComponent<BorderRoundController>().Init(true, false);
							}
						}
						else
						{
							Transform roundBorder = PoolManager.Pools["Pool"].Spawn("BorderRoundLight");
							roundBorder.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
							roundBorder.parent = levelPanel;
							roundBorder.localScale = Vector3.one;
							roundBorder.localPosition = new Vector3(x + 32f, y - 32f, -5f);
							if (this.TileAtPosition(x + 64, y - 128) || !this.TileAtPosition(x, y - 128))
							{
								roundBorder.GetComponent<BorderRoundController>().Init(false, true);
							}
							if (this.TileAtPosition(x + 128, y - 64) || !this.TileAtPosition(x + 128, y))
							{
								roundBorder.GetComponent<BorderRoundController>().Init(true, false);
							}
						}
					}
					else if (y < 0)
					{
						if ((Mathf.Abs(x) + 32) / 64 % 2 != 0 && (Mathf.Abs(y) + 32) / 64 % 2 != 0)
						{
							Transform roundBorder = PoolManager.Pools["Pool"].Spawn("BorderRoundLight");
							roundBorder.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
							roundBorder.parent = levelPanel;
							roundBorder.localScale = Vector3.one;
							roundBorder.localPosition = new Vector3(x + 32f, y - 32f, -5f);
							if (this.TileAtPosition(x + 64, y - 128) || !this.TileAtPosition(x, y - 128))
							{
								roundBorder.GetComponent<BorderRoundController>().Init(false, true);
							}
							if (this.TileAtPosition(x + 128, y - 64) || !this.TileAtPosition(x + 128, y))
							{
								roundBorder.GetComponent<BorderRoundController>().Init(true, false);
							}
						}
						else
						{
							Transform roundBorder = PoolManager.Pools["Pool"].Spawn("BorderRoundDark");
							roundBorder.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
							roundBorder.parent = levelPanel;
							roundBorder.localScale = Vector3.one;
							roundBorder.localPosition = new Vector3(x + 32f, y - 32f, -5f);
							if (this.TileAtPosition(x + 64, y - 128) || !this.TileAtPosition(x, y - 128))
							{
								roundBorder.GetComponent<BorderRoundController>().Init(false, true);
							}
							if (this.TileAtPosition(x + 128, y - 64) || !this.TileAtPosition(x + 128, y))
							{
								roundBorder.GetComponent<BorderRoundController>().Init(true, false);
							}
						}
					}
					else if ((Mathf.Abs(x) + 32) / 64 % 2 != 0 && (Mathf.Abs(y) + 32) / 64 % 2 != 0)
					{
						Transform roundBorder = PoolManager.Pools["Pool"].Spawn("BorderRoundDark");
						roundBorder.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
						roundBorder.parent = levelPanel;
						roundBorder.localScale = Vector3.one;
						roundBorder.localPosition = new Vector3(x + 32f, y - 32f, -5f);
						if (this.TileAtPosition(x + 64, y - 128) || !this.TileAtPosition(x, y - 128))
						{
							roundBorder.GetComponent<BorderRoundController>().Init(false, true);
						}
						if (this.TileAtPosition(x + 128, y - 64) || !this.TileAtPosition(x + 128, y))
						{
							roundBorder.GetComponent<BorderRoundController>().Init(true, false);
						}
					}
					else
					{
						Transform roundBorder = PoolManager.Pools["Pool"].Spawn("BorderRoundLight");
						roundBorder.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
						roundBorder.parent = levelPanel;
						roundBorder.localScale = Vector3.one;
						roundBorder.localPosition = new Vector3(x + 32f, y - 32f, -5f);
						if (this.TileAtPosition(x + 64, y - 128) || !this.TileAtPosition(x, y - 128))
						{
							roundBorder.GetComponent<BorderRoundController>().Init(false, true);
						}
						if (this.TileAtPosition(x + 128, y - 64) || !this.TileAtPosition(x + 128, y))
						{
							roundBorder.GetComponent<BorderRoundController>().Init(true, false);
						}
					}
				}
				// This is the rounded corner toward (x+64, y+64). The piece goes at (x+32, y+32)
				// rotated -90°, and its Init tests look along +x and +y.
				if (!this.TileAtPosition(x + 64, y + 64) && this.TileAtPosition(x, y) && this.TileAtPosition(x + 64, y) && this.TileAtPosition(x, y + 64))
				{
					if (x < 0)
					{
						if (y > 0)
						{
							if ((Mathf.Abs(x) + 32) / 64 % 2 == 0 && (Mathf.Abs(y) + 32) / 64 % 2 != 0)
							{
								Transform roundBorder = PoolManager.Pools["Pool"].Spawn("BorderRoundLight");
								roundBorder.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
								roundBorder.parent = levelPanel;
								roundBorder.localScale = Vector3.one;
								roundBorder.localPosition = new Vector3(x + 32f, y + 32f, -5f);
								if (this.TileAtPosition(x + 128, y + 64) || !this.TileAtPosition(x + 128, y))
								{
									roundBorder.GetComponent<BorderRoundController>().Init(false, true);
								}
								if (this.TileAtPosition(x + 64, y + 128) || !this.TileAtPosition(x, y + 128))
								{
									roundBorder.GetComponent<BorderRoundController>().Init(true, false);
								}
							}
							else
							{
								Transform roundBorder = PoolManager.Pools["Pool"].Spawn("BorderRoundDark");
								roundBorder.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
								roundBorder.parent = levelPanel;
								roundBorder.localScale = Vector3.one;
								roundBorder.localPosition = new Vector3(x + 32f, y + 32f, -5f);
								if (this.TileAtPosition(x + 128, y + 64) || !this.TileAtPosition(x + 128, y))
								{
									roundBorder.GetComponent<BorderRoundController>().Init(false, true);
								}
								if (this.TileAtPosition(x + 64, y + 128) || !this.TileAtPosition(x, y + 128))
								{
									roundBorder.GetComponent<BorderRoundController>().Init(true, false);
								}
							}
						}
						else if ((Mathf.Abs(x) + 32) / 64 % 2 == 0 && (Mathf.Abs(y) + 32) / 64 % 2 != 0 || (Mathf.Abs(x) + 32) / 64 % 2 != 0 && (Mathf.Abs(y) + 32) / 64 % 2 == 0)
						{
							Transform roundBorder = PoolManager.Pools["Pool"].Spawn("BorderRoundDark");
							roundBorder.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
							roundBorder.parent = levelPanel;
							roundBorder.localScale = Vector3.one;
							roundBorder.localPosition = new Vector3(x + 32f, y + 32f, -5f);
							if (this.TileAtPosition(x + 128, y + 64) || !this.TileAtPosition(x + 128, y))
							{
								roundBorder.GetComponent<BorderRoundController>().Init(false, true);
							}
							if (this.TileAtPosition(x + 64, y + 128) || !this.TileAtPosition(x, y + 128))
							{
								roundBorder.GetComponent<BorderRoundController>().Init(true, false);
							}
						}
						else
						{
							Transform roundBorder = PoolManager.Pools["Pool"].Spawn("BorderRoundLight");
							roundBorder.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
							roundBorder.parent = levelPanel;
							roundBorder.localScale = Vector3.one;
							roundBorder.localPosition = new Vector3(x + 32f, y + 32f, -5f);
							if (this.TileAtPosition(x + 128, y + 64) || !this.TileAtPosition(x + 128, y))
							{
								roundBorder.GetComponent<BorderRoundController>().Init(false, true);
							}
							if (this.TileAtPosition(x + 64, y + 128) || !this.TileAtPosition(x, y + 128))
							{
								roundBorder.GetComponent<BorderRoundController>().Init(true, false);
							}
						}
					}
					else if (y > 0)
					{
						if ((Mathf.Abs(x) + 32) / 64 % 2 != 0 && (Mathf.Abs(y) + 32) / 64 % 2 != 0)
						{
							Transform roundBorder = PoolManager.Pools["Pool"].Spawn("BorderRoundLight");
							roundBorder.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
							roundBorder.parent = levelPanel;
							roundBorder.localScale = Vector3.one;
							roundBorder.localPosition = new Vector3(x + 32f, y + 32f, -5f);
							if (this.TileAtPosition(x + 128, y + 64) || !this.TileAtPosition(x + 128, y))
							{
								roundBorder.GetComponent<BorderRoundController>().Init(false, true);
							}
							if (this.TileAtPosition(x + 64, y + 128) || !this.TileAtPosition(x, y + 128))
							{
								roundBorder.GetComponent<BorderRoundController>().Init(true, false);
							}
						}
						else
						{
							Transform roundBorder = PoolManager.Pools["Pool"].Spawn("BorderRoundDark");
							roundBorder.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
							roundBorder.parent = levelPanel;
							roundBorder.localScale = Vector3.one;
							roundBorder.localPosition = new Vector3(x + 32f, y + 32f, -5f);
							if (this.TileAtPosition(x + 128, y + 64) || !this.TileAtPosition(x + 128, y))
							{
								roundBorder.GetComponent<BorderRoundController>().Init(false, true);
							}
							if (this.TileAtPosition(x + 64, y + 128) || !this.TileAtPosition(x, y + 128))
							{
								roundBorder.GetComponent<BorderRoundController>().Init(true, false);
							}
						}
					}
					else if ((Mathf.Abs(x) + 32) / 64 % 2 != 0 && (Mathf.Abs(y) + 32) / 64 % 2 != 0)
					{
						Transform roundBorder = PoolManager.Pools["Pool"].Spawn("BorderRoundDark");
						roundBorder.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
						roundBorder.parent = levelPanel;
						roundBorder.localScale = Vector3.one;
						roundBorder.localPosition = new Vector3(x + 32f, y + 32f, -5f);
						if (this.TileAtPosition(x + 128, y + 64) || !this.TileAtPosition(x + 128, y))
						{
							roundBorder.GetComponent<BorderRoundController>().Init(false, true);
						}
						if (this.TileAtPosition(x + 64, y + 128) || !this.TileAtPosition(x, y + 128))
						{
							roundBorder.GetComponent<BorderRoundController>().Init(true, false);
						}
					}
					else
					{
						Transform roundBorder = PoolManager.Pools["Pool"].Spawn("BorderRoundLight");
						roundBorder.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
						roundBorder.parent = levelPanel;
						roundBorder.localScale = Vector3.one;
						roundBorder.localPosition = new Vector3(x + 32f, y + 32f, -5f);
						if (this.TileAtPosition(x + 128, y + 64) || !this.TileAtPosition(x + 128, y))
						{
							roundBorder.GetComponent<BorderRoundController>().Init(false, true);
						}
						if (this.TileAtPosition(x + 64, y + 128) || !this.TileAtPosition(x, y + 128))
						{
							roundBorder.GetComponent<BorderRoundController>().Init(true, false);
						}
					}
				}
			}
			if (tileName.Contains("Prism"))
			{
				// Prism counters are statics on SummaryController; they are cleared at the top of
				// this method and raised here. Only "Single" prisms spawn an object, but every Prism
				// tile counts toward the total.
				if (!SummaryController.isPrismLevel)
				{
					SummaryController.isPrismLevel = true;
				}
				SummaryController.PrismTotal++;
				if (tileName.Contains("Single"))
				{
					// Single prisms are drawn at 0.8 of their size in x and y, in front of the
					// floor at z -5.
					Transform prism = PoolManager.Pools["Pool"].Spawn("PrismSingle");
					prism.parent = levelPanel;
					prism.localScale = new Vector3(0.8f, 0.8f, 1f);
					prism.localPosition = new Vector3(x, y, -5f);
				}
			}
		}
		// levelObject is assigned only after every piece is spawned. ZoomPressed scales this
		// object, and MoveIntoView starts the slide and the delayed zoom last.
		this.levelObject = levelPanel.gameObject;
		this.MoveIntoView(levelPanel.gameObject);
	}

	/// <summary>
	/// This derives isDarkLevel and the difficulty label from LevelName. 1000–2999 are dark levels
	/// and 3000 and up are not. Both bands are offset to an in-band number scaledMSec, and scaledMSec and
	/// LevelName are checked against the same twenty-level bands. Example: 1045 gives scaledMSec 45, so
	/// the level is dark and "Moderate". 3007 gives scaledMSec 7, so "Very Easy".
	/// </summary>
	private void SetDifficulty()
	{
		// num stays 0 for level numbers below 1000, so for those levels only the LevelName ranges
		// can match.
		int num = 0;
		if (LevelLoader.LevelName >= 1000 && LevelLoader.LevelName < 3000)
		{
			LevelLoader.isDarkLevel = true;
			num = LevelLoader.LevelName - 1000;
		}
		else if (LevelLoader.LevelName >= 3000)
		{
			LevelLoader.isDarkLevel = false;
			num = LevelLoader.LevelName - 3000;
		}
		else
		{
			LevelLoader.isDarkLevel = false;
		}
		// No range here covers 141 to 999, or numbers whose offset from 1000 or 3000 is above 140
		// (such as 2120, offset 1120). Those levels keep whatever difficulty the previous call
		// left, or "VE" if no level has set one.
		if (LevelLoader.LevelName <= 20 || (num <= 20 && num > 0))
		{
			LevelLoader.difficulty = "Very Easy";
		}
		else if ((LevelLoader.LevelName >= 21 && LevelLoader.LevelName <= 40) || (num >= 21 && num <= 40))
		{
			LevelLoader.difficulty = "Easy";
		}
		else if ((LevelLoader.LevelName >= 41 && LevelLoader.LevelName <= 60) || (num >= 41 && num <= 60))
		{
			LevelLoader.difficulty = "Moderate";
		}
		else if ((LevelLoader.LevelName >= 61 && LevelLoader.LevelName <= 80) || (num >= 61 && num <= 80))
		{
			LevelLoader.difficulty = "Hard";
		}
		else if ((LevelLoader.LevelName >= 81 && LevelLoader.LevelName <= 100) || (num >= 81 && num <= 100))
		{
			LevelLoader.difficulty = "Very Hard";
		}
		else if ((LevelLoader.LevelName >= 101 && LevelLoader.LevelName <= 120) || (num >= 101 && num <= 120))
		{
			LevelLoader.difficulty = "Super Hard";
		}
		else if ((LevelLoader.LevelName >= 121 && LevelLoader.LevelName <= 140) || (num >= 121 && num <= 140))
		{
			LevelLoader.difficulty = "Gems";
		}
	}

	/// <summary>
	/// Returns a single spawned piece to the shared "Pool".
	/// </summary>
	public void RemoveFromPool(Transform t)
	{
		PoolManager.Pools["Pool"].Despawn(t);
	}

	/// <summary>
	/// Despawns each direct child of t back to "Pool". t itself, such as the level panel, is left
	/// in place.
	/// </summary>
	public void RemoveAll(Transform t)
	{
		foreach (object obj in t)
		{
			Transform t2 = (Transform)obj;
			PoolManager.Pools["Pool"].Despawn(t2);
		}
	}

	/// <summary>
	/// Reports whether any tile in the layout sits exactly at the given coordinates. It scans every
	/// stored tile position on each call, so each lookup costs the level's tile count. Coordinates
	/// must match exactly: tiles sit on a 64-unit grid, and every
	/// neighbour test in CreateLevel passes offsets that are multiples of 64.
	/// </summary>
	private bool TileAtPosition(int xCord, int yCord)
	{
		for (int i = 0; i < this.tileXCoords.Length; i++)
		{
			if (this.tileXCoords[i] == xCord && this.tileYCoords[i] == yCord)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The level number that selects both the JSON asset and the difficulty. It is static so other
	/// code can set it before this loader starts, and LevelOverride replaces it when positive.
	/// </summary>
	public static int LevelName = 1;

	/// <summary>
	/// Holds "VE" until SetDifficulty writes one of its band names.
	/// </summary>
	public static string difficulty = "VE";

	public static bool isDarkLevel;

	private SummaryController scontroller;

	/// <summary>
	/// The Zoom1 tile's cell, used as the mode 2 target. It is not cleared between levels.
	/// </summary>
	public static Vector3 zoomLevel1;

	/// <summary>
	/// The zoom mode: 0 off, 1 fit to scaleAmount, 2 follow at 1.7 scale. It is stored as "ZoomOn"
	/// in PlayerPrefs.
	/// </summary>
	public static int zoomActive;

	private bool zoomPressed;

	/// <summary>
	/// Parallel to tileYCoords, with index i holding one tile's x. Both are trimmed to the tile
	/// count so TileAtPosition never sees unused slots.
	/// </summary>
	private int[] tileXCoords;

	private int[] tileYCoords;

	public int LevelOverride;

	/// <summary>
	/// The fit-mode scale read from the Zoom2 tile for the current aspect, or 0 when the level has
	/// none.
	/// </summary>
	public static float scaleAmount;

	/// <summary>
	/// The slide offsets from the Zoom2 tile's optional "move" and "moveY" keys, added to the
	/// panel's target position in MoveIntoView.
	/// </summary>
	public static int moveAmount;

	public static int moveYAmount;

	private GameObject levelObject;

	/// <summary>
	/// The start tile's facing. Exactly one of the four is set true when a Start name includes a
	/// direction word.
	/// </summary>
	public static bool startUp;

	public static bool startDown;

	public static bool startRight;

	public static bool startLeft;

	public static bool startTall;

	private bool sawSoundPlaying;

	/// <summary>
	/// Scales the medal times on non-tablet devices. At 2, each stored time is doubled, with
	/// hundredths carried into seconds.
	/// </summary>
	private float smallScreenMultiplier = 2f;
}
