using System;
using PathologicalGames;
using SimpleJSON;
using UnityEngine;

public class LevelLoader : MonoBehaviour
{
	/// <summary>
	/// The zoom mode is restored from PlayerPrefs before the level is built, because MoveIntoView
	/// reads the same key to decide the opening scale. Any stored value other than 0 or 2,
	/// including an unset key, is treated as mode 1.
	/// </summary>
	private void Start()
	{
		// scontroller is looked up once by type. It is needed for the medal fields while parsing
		// and for the click sound in ZoomPressed.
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
	/// This is called by Invoke half a second after a zoom press, to reopen the debounce.
	/// </summary>
	private void ZoomFix()
	{
		this.zoomPressed = false;
	}

	/// <summary>
	/// This cycles the zoom mode 0 → 1 → 2 → 0. Mode 0 is off, 1 is fit and 2 is follow. Each step
	/// updates the label, the stored preference and the LevelZoomMover flags together, so they
	/// never disagree. Presses are ignored while a previous press is within its 0.5 s window or
	/// while the summary start delay is active.
	/// </summary>
	public void ZoomPressed()
	{
		if (!this.zoomPressed && !SummaryController.startDelay)
		{
			this.zoomPressed = true;
			// A Sound preference of 0 means sound is on here.
			if (PlayerPrefs.GetInt("Sound", 0) == 0)
			{
				this.scontroller.buttonClick.pitch = 1.5f;
				this.scontroller.buttonClick.Play();
			}
			base.Invoke("ZoomFix", 0.5f);
			// Clearing playerCoords drops any stored player position, so the follow mode does not
			// reuse a stale point after the view changes.
			SummaryController.playerCoords = string.Empty;
			if (base.GetComponent<LevelZoomMover>().zoomTut.activeInHierarchy)
			{
				base.GetComponent<LevelZoomMover>().zoomTut.SetActive(false);
			}
			if (LevelLoader.zoomActive == 2)
			{
				LevelLoader.zoomActive = 0;
				base.GetComponent<LevelZoomMover>().zoomLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Game_ZoomOff");
				PlayerPrefs.SetInt("ZoomOn", 0);
				base.GetComponent<LevelZoomMover>().zoomisOn = false;
				base.GetComponent<LevelZoomMover>().zoomMoveisOn = false;
				LevelZoomMover.zoomOn = false;
				// Turning zoom off snaps the scale and position straight back with no tween. The
				// fit tween from the previous press may still be running for up to 0.5 s and can
				// override this.
				this.levelObject.transform.localScale = Vector3.one;
				base.transform.localPosition = Vector3.zero;
			}
			else if (LevelLoader.zoomActive == 0)
			{
				LevelLoader.zoomActive = 1;
				base.GetComponent<LevelZoomMover>().zoomLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Game_ZoomFit");
				PlayerPrefs.SetInt("ZoomOn", 1);
				base.GetComponent<LevelZoomMover>().zoomisOn = true;
				base.GetComponent<LevelZoomMover>().zoomMoveisOn = false;
				LevelZoomMover.zoomOn = false;
				// Fit mode scales uniformly to the per-aspect scaleAmount read from the layout.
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
				LevelLoader.zoomActive = 2;
				base.GetComponent<LevelZoomMover>().zoomLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Game_ZoomFollow");
				PlayerPrefs.SetInt("ZoomOn", 2);
				base.GetComponent<LevelZoomMover>().zoomMoveisOn = true;
				base.GetComponent<LevelZoomMover>().zoomisOn = false;
				LevelZoomMover.zoomOn = true;
				// Follow mode moves this object to the Zoom1 marker over 0.1 s. The level is then
				// scaled to a fixed 1.7 regardless of screen aspect.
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
	/// This slides the level panel in over 1 s to x = start + 2000 + moveAmount, y = moveYAmount.
	/// Example: it starts at -2000 with moveAmount 30, so it ends at x 30. On phones it also
	/// applies the saved zoom scale after the slide. Tablets always stay at scale 1.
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
		if (!Util.isTablet() && PlayerPrefs.GetInt("ZoomOn") == 1)
		{
			// The first five levels wait 2.5 s before zooming instead of 1.5 s. The longer delay
			// gives those levels more time at full size before the zoom.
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

	public void CreateLevel()
	{
		// This flag is cleared before parsing and set only by moving, ping-pong, rotating, laser
		// and missile hazards. A level with only stationary saws or floor never allows the time
		// powerup.
		PowerupManager.canUseTimeOnThisLevel = false;
		this.tileXCoords = new int[400];
		this.tileYCoords = new int[400];
		// These are statics and keep their values across levels, so they must be reset before each
		// build. If the layout has no Zoom2 tile, scaleAmount stays 0. The fit zoom mode would
		// then tween the level to zero scale.
		LevelLoader.scaleAmount = 0f;
		LevelLoader.moveAmount = 0;
		LevelLoader.moveYAmount = 0;
		SummaryController.isPrismLevel = false;
		SummaryController.PrismTotal = 0;
		// LevelOverride, when positive, replaces the shared LevelName. This lets a scene load a
		// fixed level regardless of what was chosen before.
		if (this.LevelOverride > 0)
		{
			LevelLoader.LevelName = this.LevelOverride;
		}
		this.SetDifficulty();
		// The layout is read from Resources/Data/Levels/<number>. The code has no check if the
		// file is missing or its JSON does not parse.
		TextAsset textAsset = (TextAsset)Resources.Load("Data/Levels/" + LevelLoader.LevelName.ToString(), typeof(TextAsset));
		JSONNode jsonnode = JSON.Parse(textAsset.text);
		Transform transform = PoolManager.Pools["Pool"].Spawn("LevelPanel");
		transform.parent = base.transform;
		transform.localScale = Vector3.one;
		// The panel starts 2000 units left of centre. MoveIntoView adds the same 2000 back, so it
		// slides in from off-screen.
		transform.localPosition = new Vector3(-2000f, 0f, 0f);
		// This first pass stores every tile position before anything is spawned. Edge, corner,
		// laser and missile choices in the second pass all ask about neighbours, and a neighbour
		// may appear later in the file. Merging the two loops would make the result depend on the
		// order of tiles in the file. More than 400 tiles would run past the arrays sized above.
		for (int i = 0; i < jsonnode["data"]["tiles"].Count; i++)
		{
			this.tileXCoords[i] = jsonnode["data"]["tiles"][i]["x"].AsInt;
			this.tileYCoords[i] = jsonnode["data"]["tiles"][i]["y"].AsInt;
		}
		Array.Resize<int>(ref this.tileXCoords, jsonnode["data"]["tiles"].Count);
		Array.Resize<int>(ref this.tileYCoords, jsonnode["data"]["tiles"].Count);
		// Each tile name is tested against every keyword with separate ifs, not else-ifs. One name
		// can therefore trigger several blocks: a floor keyword, a hazard keyword and the edge
		// pass at the bottom. The order of these blocks decides which pooled objects are spawned
		// first.
		for (int j = 0; j < jsonnode["data"]["tiles"].Count; j++)
		{
			string value = jsonnode["data"]["tiles"][j]["name"].Value;
			int asInt = jsonnode["data"]["tiles"][j]["x"].AsInt;
			int asInt2 = jsonnode["data"]["tiles"][j]["y"].AsInt;
			// The Zoom1 tile is a marker, not floor. Its coordinates become the point the follow
			// mode tweens to.
			if (value.Contains("Zoom1"))
			{
				int asInt3 = jsonnode["data"]["tiles"][j]["x"].AsInt;
				int asInt4 = jsonnode["data"]["tiles"][j]["y"].AsInt;
				LevelLoader.zoomLevel1 = new Vector3((float)asInt3, (float)asInt4, 0f);
			}
			if (value.Contains("Zoom2"))
			{
				// Each aspect band reads its own key from the Zoom2 tile: at least 1.7 reads
				// "169", at least 1.5 reads "32", and anything narrower reads "43". Checking from
				// the widest band down makes the first match win.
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
				// The move offsets are optional in the layout. When they are absent, the zeroes
				// set at the top of this method stay in place.
				if (jsonnode["data"]["tiles"][j]["move"] != null)
				{
					LevelLoader.moveAmount = jsonnode["data"]["tiles"][j]["move"].AsInt;
				}
				if (jsonnode["data"]["tiles"][j]["moveY"] != null)
				{
					LevelLoader.moveYAmount = jsonnode["data"]["tiles"][j]["moveY"].AsInt;
				}
			}
			if (value.Contains("Time"))
			{
				int asInt5 = jsonnode["data"]["tiles"][j]["sec"].AsInt;
				int asInt6 = jsonnode["data"]["tiles"][j]["msec"].AsInt;
				// A Time tile that is neither Gold nor Silver is taken as Bronze.
				if (value.Contains("Gold"))
				{
					if (Util.isTablet())
					{
						this.scontroller.GoldSecond = asInt5;
						this.scontroller.GoldMSecond = asInt6;
					}
					else
					{
						// On phones the medal times are scaled by smallScreenMultiplier, and msec
						// is carried into sec when it reaches 100, so msec is treated as
						// hundredths. Example with the multiplier at 2: sec 12 and msec 60 give
						// msec 120, which is at least 100, so the result is second 24 + 1 = 25 and
						// msec 20. The carry is at most one second. That holds while msec *
						// multiplier stays below 200.
						int num = Mathf.RoundToInt((float)asInt6 * this.smallScreenMultiplier);
						// The carry keeps the stored hundredths in 0–99. Seconds are rounded on
						// their own, so a fractional multiplier could put rounding error on both
						// parts.
						if (num >= 100)
						{
							this.scontroller.GoldSecond = Mathf.RoundToInt((float)asInt5 * this.smallScreenMultiplier) + 1;
							this.scontroller.GoldMSecond = num - 100;
						}
						else
						{
							this.scontroller.GoldSecond = Mathf.RoundToInt((float)asInt5 * this.smallScreenMultiplier);
							this.scontroller.GoldMSecond = num;
						}
					}
				}
				else if (value.Contains("Silver"))
				{
					if (Util.isTablet())
					{
						this.scontroller.SilverSecond = asInt5;
						this.scontroller.SilverMSecond = asInt6;
					}
					else
					{
						int num2 = Mathf.RoundToInt((float)asInt6 * this.smallScreenMultiplier);
						if (num2 >= 100)
						{
							this.scontroller.SilverSecond = Mathf.RoundToInt((float)asInt5 * this.smallScreenMultiplier) + 1;
							this.scontroller.SilverMSecond = num2 - 100;
						}
						else
						{
							this.scontroller.SilverSecond = Mathf.RoundToInt((float)asInt5 * this.smallScreenMultiplier);
							this.scontroller.SilverMSecond = num2;
						}
					}
				}
				else if (Util.isTablet())
				{
					this.scontroller.BronzeSecond = asInt5;
					this.scontroller.BronzeMSecond = asInt6;
				}
				else
				{
					int num3 = Mathf.RoundToInt((float)asInt6 * this.smallScreenMultiplier);
					if (num3 >= 100)
					{
						this.scontroller.BronzeSecond = Mathf.RoundToInt((float)asInt5 * this.smallScreenMultiplier) + 1;
						this.scontroller.BronzeMSecond = num3 - 100;
					}
					else
					{
						this.scontroller.BronzeSecond = Mathf.RoundToInt((float)asInt5 * this.smallScreenMultiplier);
						this.scontroller.BronzeMSecond = num3;
					}
				}
			}
			if (value.Contains("dark"))
			{
				Transform transform2 = null;
				// Each floor tile picks its sprite from which of its four orthogonal neighbours
				// exist. Exactly one neighbour gives a rounded "Top" end, rotated toward that
				// neighbour. Two adjacent neighbours give a "Corner" plus an outer border corner.
				// Anything else gives a plain tile. Opposite pairs, three or four neighbours, and
				// none all fall to the plain tile.
				if (!this.TileAtPosition(asInt - 64, asInt2) && !this.TileAtPosition(asInt, asInt2 + 64) && !this.TileAtPosition(asInt + 64, asInt2) && this.TileAtPosition(asInt, asInt2 - 64))
				{
					transform2 = PoolManager.Pools["Pool"].Spawn("DarkTop");
					transform2.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
				}
				else if (this.TileAtPosition(asInt - 64, asInt2) && !this.TileAtPosition(asInt, asInt2 + 64) && !this.TileAtPosition(asInt + 64, asInt2) && !this.TileAtPosition(asInt, asInt2 - 64))
				{
					transform2 = PoolManager.Pools["Pool"].Spawn("DarkTop");
					transform2.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
				}
				else if (!this.TileAtPosition(asInt - 64, asInt2) && this.TileAtPosition(asInt, asInt2 + 64) && !this.TileAtPosition(asInt + 64, asInt2) && !this.TileAtPosition(asInt, asInt2 - 64))
				{
					transform2 = PoolManager.Pools["Pool"].Spawn("DarkTop");
					transform2.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
				}
				else if (!this.TileAtPosition(asInt - 64, asInt2) && !this.TileAtPosition(asInt, asInt2 + 64) && this.TileAtPosition(asInt + 64, asInt2) && !this.TileAtPosition(asInt, asInt2 - 64))
				{
					transform2 = PoolManager.Pools["Pool"].Spawn("DarkTop");
					transform2.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
				}
				else if (this.TileAtPosition(asInt - 64, asInt2) && !this.TileAtPosition(asInt, asInt2 + 64) && !this.TileAtPosition(asInt + 64, asInt2) && this.TileAtPosition(asInt, asInt2 - 64))
				{
					transform2 = PoolManager.Pools["Pool"].Spawn("DarkCorner");
					transform2.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
					Transform transform3 = null;
					// The small border corner variant depends on the two diagonals beside this
					// corner. It reads which diagonal holds a tile, so the border joins the next
					// edge instead of drawing a full cap.
					if (this.TileAtPosition(asInt + 64, asInt2 - 64) && !this.TileAtPosition(asInt - 64, asInt2 + 64))
					{
						transform3 = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallBot");
					}
					else if (this.TileAtPosition(asInt + 64, asInt2 - 64) && this.TileAtPosition(asInt - 64, asInt2 + 64))
					{
						transform3 = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallAll");
					}
					else if (!this.TileAtPosition(asInt + 64, asInt2 - 64) && this.TileAtPosition(asInt - 64, asInt2 + 64))
					{
						transform3 = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallTop");
					}
					else
					{
						transform3 = PoolManager.Pools["Pool"].Spawn("BorderCorner");
					}
					transform3.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
					transform3.parent = transform.transform;
					transform3.localScale = Vector3.one;
					// Borders sit at z -5, in front of the floor tiles at z 0. Start and finish
					// sit at z -1, between them. Keep this order when adding layers, or the pieces
					// will hide each other.
					transform3.localPosition = new Vector3((float)asInt, (float)(asInt2 + 64), -5f);
				}
				else if (this.TileAtPosition(asInt - 64, asInt2) && this.TileAtPosition(asInt, asInt2 + 64) && !this.TileAtPosition(asInt + 64, asInt2) && !this.TileAtPosition(asInt, asInt2 - 64))
				{
					transform2 = PoolManager.Pools["Pool"].Spawn("DarkCorner");
					transform2.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
					Transform transform4 = null;
					if (this.TileAtPosition(asInt + 64, asInt2 + 64) && !this.TileAtPosition(asInt - 64, asInt2 - 64))
					{
						transform4 = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallTop");
					}
					else if (this.TileAtPosition(asInt + 64, asInt2 + 64) && this.TileAtPosition(asInt - 64, asInt2 - 64))
					{
						transform4 = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallAll");
					}
					else if (!this.TileAtPosition(asInt + 64, asInt2 + 64) && this.TileAtPosition(asInt - 64, asInt2 - 64))
					{
						transform4 = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallBot");
					}
					else
					{
						transform4 = PoolManager.Pools["Pool"].Spawn("BorderCorner");
					}
					transform4.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
					transform4.parent = transform.transform;
					transform4.localScale = Vector3.one;
					transform4.localPosition = new Vector3((float)asInt + 64f, (float)asInt2, -5f);
				}
				else if (!this.TileAtPosition(asInt - 64, asInt2) && !this.TileAtPosition(asInt, asInt2 + 64) && this.TileAtPosition(asInt + 64, asInt2) && this.TileAtPosition(asInt, asInt2 - 64))
				{
					transform2 = PoolManager.Pools["Pool"].Spawn("DarkCorner");
					transform2.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
					Transform transform5 = null;
					if (this.TileAtPosition(asInt + 64, asInt2 + 64) && !this.TileAtPosition(asInt - 64, asInt2 - 64))
					{
						transform5 = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallBot");
					}
					else if (this.TileAtPosition(asInt + 64, asInt2 + 64) && this.TileAtPosition(asInt - 64, asInt2 - 64))
					{
						transform5 = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallAll");
					}
					else if (!this.TileAtPosition(asInt + 64, asInt2 + 64) && this.TileAtPosition(asInt - 64, asInt2 - 64))
					{
						transform5 = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallTop");
					}
					else
					{
						transform5 = PoolManager.Pools["Pool"].Spawn("BorderCorner");
					}
					transform5.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
					transform5.parent = transform.transform;
					transform5.localScale = Vector3.one;
					transform5.localPosition = new Vector3((float)asInt - 64f, (float)asInt2, -5f);
				}
				else if (!this.TileAtPosition(asInt - 64, asInt2) && this.TileAtPosition(asInt, asInt2 + 64) && this.TileAtPosition(asInt + 64, asInt2) && !this.TileAtPosition(asInt, asInt2 - 64))
				{
					transform2 = PoolManager.Pools["Pool"].Spawn("DarkCorner");
					transform2.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
					Transform transform6 = null;
					if (this.TileAtPosition(asInt - 64, asInt2 + 64) && !this.TileAtPosition(asInt + 64, asInt2 - 64))
					{
						transform6 = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallBot");
					}
					else if (this.TileAtPosition(asInt - 64, asInt2 + 64) && this.TileAtPosition(asInt + 64, asInt2 - 64))
					{
						transform6 = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallAll");
					}
					else if (!this.TileAtPosition(asInt - 64, asInt2 + 64) && this.TileAtPosition(asInt + 64, asInt2 - 64))
					{
						transform6 = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallTop");
					}
					else
					{
						transform6 = PoolManager.Pools["Pool"].Spawn("BorderCorner");
					}
					transform6.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
					transform6.parent = transform.transform;
					transform6.localScale = Vector3.one;
					transform6.localPosition = new Vector3((float)asInt, (float)asInt2 - 64f, -5f);
				}
				else
				{
					transform2 = PoolManager.Pools["Pool"].Spawn("Dark");
				}
				transform2.parent = transform.transform;
				transform2.localScale = Vector3.one;
				transform2.localPosition = new Vector3((float)asInt, (float)asInt2, 0f);
			}
			if (value.Contains("light"))
			{
				Transform transform7 = null;
				if (!this.TileAtPosition(asInt - 64, asInt2) && !this.TileAtPosition(asInt, asInt2 + 64) && !this.TileAtPosition(asInt + 64, asInt2) && this.TileAtPosition(asInt, asInt2 - 64))
				{
					transform7 = PoolManager.Pools["Pool"].Spawn("LightTop");
					transform7.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
				}
				else if (this.TileAtPosition(asInt - 64, asInt2) && !this.TileAtPosition(asInt, asInt2 + 64) && !this.TileAtPosition(asInt + 64, asInt2) && !this.TileAtPosition(asInt, asInt2 - 64))
				{
					transform7 = PoolManager.Pools["Pool"].Spawn("LightTop");
					transform7.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
				}
				else if (!this.TileAtPosition(asInt - 64, asInt2) && this.TileAtPosition(asInt, asInt2 + 64) && !this.TileAtPosition(asInt + 64, asInt2) && !this.TileAtPosition(asInt, asInt2 - 64))
				{
					transform7 = PoolManager.Pools["Pool"].Spawn("LightTop");
					transform7.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
				}
				else if (!this.TileAtPosition(asInt - 64, asInt2) && !this.TileAtPosition(asInt, asInt2 + 64) && this.TileAtPosition(asInt + 64, asInt2) && !this.TileAtPosition(asInt, asInt2 - 64))
				{
					transform7 = PoolManager.Pools["Pool"].Spawn("LightTop");
					transform7.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
				}
				else if (this.TileAtPosition(asInt - 64, asInt2) && !this.TileAtPosition(asInt, asInt2 + 64) && !this.TileAtPosition(asInt + 64, asInt2) && this.TileAtPosition(asInt, asInt2 - 64))
				{
					transform7 = PoolManager.Pools["Pool"].Spawn("LightCorner");
					transform7.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
					Transform transform8 = null;
					if (this.TileAtPosition(asInt + 64, asInt2 - 64) && !this.TileAtPosition(asInt - 64, asInt2 + 64))
					{
						transform8 = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallBot");
					}
					else if (this.TileAtPosition(asInt + 64, asInt2 - 64) && this.TileAtPosition(asInt - 64, asInt2 + 64))
					{
						transform8 = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallAll");
					}
					else if (!this.TileAtPosition(asInt + 64, asInt2 - 64) && this.TileAtPosition(asInt - 64, asInt2 + 64))
					{
						transform8 = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallTop");
					}
					else
					{
						transform8 = PoolManager.Pools["Pool"].Spawn("BorderCorner");
					}
					transform8.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
					transform8.parent = transform.transform;
					transform8.localScale = Vector3.one;
					transform8.localPosition = new Vector3((float)asInt, (float)(asInt2 + 64), -5f);
				}
				else if (this.TileAtPosition(asInt - 64, asInt2) && this.TileAtPosition(asInt, asInt2 + 64) && !this.TileAtPosition(asInt + 64, asInt2) && !this.TileAtPosition(asInt, asInt2 - 64))
				{
					transform7 = PoolManager.Pools["Pool"].Spawn("LightCorner");
					transform7.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
					Transform transform9 = null;
					if (this.TileAtPosition(asInt + 64, asInt2 + 64) && !this.TileAtPosition(asInt - 64, asInt2 - 64))
					{
						transform9 = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallTop");
					}
					else if (this.TileAtPosition(asInt + 64, asInt2 + 64) && this.TileAtPosition(asInt - 64, asInt2 - 64))
					{
						transform9 = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallAll");
					}
					else if (!this.TileAtPosition(asInt + 64, asInt2 + 64) && this.TileAtPosition(asInt - 64, asInt2 - 64))
					{
						transform9 = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallBot");
					}
					else
					{
						transform9 = PoolManager.Pools["Pool"].Spawn("BorderCorner");
					}
					transform9.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
					transform9.parent = transform.transform;
					transform9.localScale = Vector3.one;
					transform9.localPosition = new Vector3((float)asInt + 64f, (float)asInt2, -5f);
				}
				else if (!this.TileAtPosition(asInt - 64, asInt2) && !this.TileAtPosition(asInt, asInt2 + 64) && this.TileAtPosition(asInt + 64, asInt2) && this.TileAtPosition(asInt, asInt2 - 64))
				{
					transform7 = PoolManager.Pools["Pool"].Spawn("LightCorner");
					transform7.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
					Transform transform10 = null;
					if (this.TileAtPosition(asInt + 64, asInt2 + 64) && !this.TileAtPosition(asInt - 64, asInt2 - 64))
					{
						transform10 = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallBot");
					}
					else if (this.TileAtPosition(asInt + 64, asInt2 + 64) && this.TileAtPosition(asInt - 64, asInt2 - 64))
					{
						transform10 = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallAll");
					}
					else if (!this.TileAtPosition(asInt + 64, asInt2 + 64) && this.TileAtPosition(asInt - 64, asInt2 - 64))
					{
						transform10 = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallTop");
					}
					else
					{
						transform10 = PoolManager.Pools["Pool"].Spawn("BorderCorner");
					}
					transform10.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
					transform10.parent = transform.transform;
					transform10.localScale = Vector3.one;
					transform10.localPosition = new Vector3((float)asInt - 64f, (float)asInt2, -5f);
				}
				else if (!this.TileAtPosition(asInt - 64, asInt2) && this.TileAtPosition(asInt, asInt2 + 64) && this.TileAtPosition(asInt + 64, asInt2) && !this.TileAtPosition(asInt, asInt2 - 64))
				{
					transform7 = PoolManager.Pools["Pool"].Spawn("LightCorner");
					transform7.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
					Transform transform11 = null;
					if (this.TileAtPosition(asInt - 64, asInt2 + 64) && !this.TileAtPosition(asInt + 64, asInt2 - 64))
					{
						transform11 = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallBot");
					}
					else if (this.TileAtPosition(asInt - 64, asInt2 + 64) && this.TileAtPosition(asInt + 64, asInt2 - 64))
					{
						transform11 = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallAll");
					}
					else if (!this.TileAtPosition(asInt - 64, asInt2 + 64) && this.TileAtPosition(asInt + 64, asInt2 - 64))
					{
						transform11 = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallTop");
					}
					else
					{
						transform11 = PoolManager.Pools["Pool"].Spawn("BorderCorner");
					}
					transform11.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
					transform11.parent = transform.transform;
					transform11.localScale = Vector3.one;
					transform11.localPosition = new Vector3((float)asInt, (float)asInt2 - 64f, -5f);
				}
				else
				{
					transform7 = PoolManager.Pools["Pool"].Spawn("Light");
				}
				transform7.parent = transform.transform;
				transform7.localScale = Vector3.one;
				transform7.localPosition = new Vector3((float)asInt, (float)asInt2, 0f);
			}
			// A start tile name carries a size (Tall/Short) and a facing (Right/Left/Up/Down). The
			// four direction statics are set exclusively, so exactly one is true after a match. A
			// name with no size word leaves transform12 null, and setting the rotation would then
			// throw.
			if (value.Contains("Start"))
			{
				Transform transform12 = null;
				if (value.Contains("Tall"))
				{
					// startTall is static and shared with other code. It is written only when a
					// start tile is present, so a level without one keeps the previous level's
					// value.
					LevelLoader.startTall = true;
					transform12 = PoolManager.Pools["Pool"].Spawn("StartTall");
				}
				else if (value.Contains("Short"))
				{
					LevelLoader.startTall = false;
					transform12 = PoolManager.Pools["Pool"].Spawn("StartShort");
				}
				if (value.Contains("Right"))
				{
					LevelLoader.startRight = true;
					LevelLoader.startLeft = false;
					LevelLoader.startUp = false;
					LevelLoader.startDown = false;
					transform12.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
				}
				else if (value.Contains("Left"))
				{
					LevelLoader.startRight = false;
					LevelLoader.startLeft = true;
					LevelLoader.startUp = false;
					LevelLoader.startDown = false;
					transform12.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
				}
				else if (value.Contains("Up"))
				{
					LevelLoader.startRight = false;
					LevelLoader.startLeft = false;
					LevelLoader.startUp = true;
					LevelLoader.startDown = false;
					transform12.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
				}
				else if (value.Contains("Down"))
				{
					LevelLoader.startRight = false;
					LevelLoader.startLeft = false;
					LevelLoader.startUp = false;
					LevelLoader.startDown = true;
					transform12.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
				}
				transform12.parent = transform.transform;
				transform12.localScale = Vector3.one;
				transform12.localPosition = new Vector3((float)asInt, (float)asInt2, -1f);
			}
			// The finish needs a size word just as the start does, or transform13 stays null.
			// Vertical and Horizontal differ by a -90° turn.
			if (value.Contains("Finish"))
			{
				Transform transform13 = null;
				if (value.Contains("Tall"))
				{
					transform13 = PoolManager.Pools["Pool"].Spawn("FinishTall");
				}
				else if (value.Contains("Short"))
				{
					transform13 = PoolManager.Pools["Pool"].Spawn("FinishShort");
				}
				if (value.Contains("Vertical"))
				{
					transform13.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
				}
				else if (value.Contains("Horizontal"))
				{
					transform13.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
				}
				transform13.parent = transform.transform;
				transform13.localScale = Vector3.one;
				transform13.localPosition = new Vector3((float)asInt, (float)asInt2, -1f);
			}
			if (value.Contains("Moving"))
			{
				// The moving enemy's start direction is clamped to 1–4. A missing option reads as
				// 0 and becomes 1.
				int num4 = jsonnode["data"]["tiles"][j]["option"].AsInt;
				if (num4 > 4)
				{
					num4 = 4;
				}
				else if (num4 < 1)
				{
					num4 = 1;
				}
				Transform transform14 = PoolManager.Pools["Pool"].Spawn("MovingEnemy");
				MovingEnemy component = transform14.GetComponent<MovingEnemy>();
				component.startDirection = num4;
				transform14.parent = transform.transform;
				transform14.localScale = Vector3.one;
				transform14.localPosition = new Vector3((float)asInt, (float)asInt2, -5f);
				if (!PowerupManager.canUseTimeOnThisLevel)
				{
					PowerupManager.canUseTimeOnThisLevel = true;
				}
				// This only raises the local flag when the Sound preference is 0, which this class
				// treats as sound on. Nothing else here reads the flag.
				if (!this.sawSoundPlaying && PlayerPrefs.GetInt("Sound", 0) == 0)
				{
					this.sawSoundPlaying = true;
				}
			}
			if (value.Contains("Stationary"))
			{
				Transform transform15 = PoolManager.Pools["Pool"].Spawn("StationaryEnemy");
				transform15.parent = transform.transform;
				transform15.localScale = Vector3.one;
				transform15.localPosition = new Vector3((float)asInt, (float)asInt2, -5f);
				if (!this.sawSoundPlaying && PlayerPrefs.GetInt("Sound", 0) == 0)
				{
					this.sawSoundPlaying = true;
				}
			}
			if (value.Contains("PingPong"))
			{
				int asInt7 = jsonnode["data"]["tiles"][j]["option"].AsInt;
				Transform transform16 = PoolManager.Pools["Pool"].Spawn("PingPongEnemy");
				PingPongEnemy component2 = transform16.GetComponent<PingPongEnemy>();
				component2.size = asInt7;
				// A ping-pong enemy is vertical when its name contains "Vertical". The N or E
				// suffix makes it start at its max end.
				if (value.Contains("Vertical"))
				{
					transform16.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
					if (value.Contains("VerticalN"))
					{
						component2.atMax = true;
					}
					else
					{
						component2.atMax = false;
					}
				}
				else
				{
					transform16.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
					if (value.Contains("HorizontalE"))
					{
						component2.atMax = true;
					}
					else
					{
						component2.atMax = false;
					}
				}
				transform16.parent = transform.transform;
				transform16.localScale = Vector3.one;
				transform16.localPosition = new Vector3((float)asInt, (float)asInt2, -5f);
				if (!PowerupManager.canUseTimeOnThisLevel)
				{
					PowerupManager.canUseTimeOnThisLevel = true;
				}
				if (!this.sawSoundPlaying && PlayerPrefs.GetInt("Sound", 0) == 0)
				{
					this.sawSoundPlaying = true;
				}
			}
			if (value.Contains("Rotate"))
			{
				int asInt8 = jsonnode["data"]["tiles"][j]["option"].AsInt;
				Transform transform17;
				// "Short" picks the small rotating prefab, and any other name picks the long one.
				// The name is checked for "Counter" to set direction, so "Counterclockwise" must
				// be spelled with that exact capital.
				if (value.Contains("Short"))
				{
					transform17 = PoolManager.Pools["Pool"].Spawn("RotatingSmallEnemy");
				}
				else
				{
					transform17 = PoolManager.Pools["Pool"].Spawn("RotatingLongEnemy");
				}
				// The RotatingEnemy sits on a child, hence GetComponentInChildren. The root is
				// rotated for the starting angle and the child spins.
				RotatingEnemy componentInChildren = transform17.GetComponentInChildren<RotatingEnemy>();
				if (value.Contains("Counter"))
				{
					componentInChildren.clockwise = false;
				}
				else
				{
					componentInChildren.clockwise = true;
				}
				componentInChildren.speed = asInt8;
				// North and South are checked before West and East. A name containing more than
				// one of these words takes the first match. With no word it faces the same way as
				// West.
				if (value.Contains("North"))
				{
					transform17.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
				}
				else if (value.Contains("South"))
				{
					transform17.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
				}
				else if (value.Contains("West"))
				{
					transform17.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
				}
				else if (value.Contains("East"))
				{
					transform17.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
				}
				else
				{
					transform17.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
				}
				transform17.parent = transform.transform;
				transform17.localScale = Vector3.one;
				transform17.localPosition = new Vector3((float)asInt, (float)asInt2, 0f);
				if (!PowerupManager.canUseTimeOnThisLevel)
				{
					PowerupManager.canUseTimeOnThisLevel = true;
				}
			}
			if (value.Contains("Laser"))
			{
				int asInt9 = jsonnode["data"]["tiles"][j]["option"].AsInt;
				Transform transform18 = PoolManager.Pools["Pool"].Spawn("LaserEnemy");
				LaserCannonEnemy component3 = transform18.GetComponent<LaserCannonEnemy>();
				transform18.parent = transform.transform;
				transform18.localScale = Vector3.one;
				transform18.localPosition = new Vector3((float)asInt, (float)asInt2, -6f);
				component3.delay = asInt9;
				if (value.Contains("North"))
				{
					transform18.localRotation = Quaternion.Euler(0f, 0f, -90f);
					// The beam length is the number of consecutive cells with floor, counted from
					// the cannon's own cell outward. Example facing north: tiles at y, y+64 and
					// y+128 but none at y+192 give spawnAmount 3. The loop stops at 20. A run
					// longer than that leaves spawnAmount at its prefab value.
					for (int i = 0; i <= 20; i++)
					{
						if (!this.TileAtPosition(asInt, asInt2 + i * 64))
						{
							component3.spawnAmount = i;
							break;
						}
					}
				}
				else if (value.Contains("East"))
				{
					transform18.localRotation = Quaternion.Euler(0f, 0f, 180f);
					for (int n = 0; n <= 20; n++)
					{
						if (!this.TileAtPosition(asInt + n * 64, asInt2))
						{
							component3.spawnAmount = n;
							break;
						}
					}
				}
				else if (value.Contains("South"))
				{
					transform18.localRotation = Quaternion.Euler(0f, 0f, 90f);
					for (int k = 0; k <= 20; k++)
					{
						if (!this.TileAtPosition(asInt, asInt2 - k * 64))
						{
							component3.spawnAmount = k;
							break;
						}
					}
				}
				else if (value.Contains("West"))
				{
					transform18.localRotation = Quaternion.Euler(0f, 0f, 0f);
					for (int l = 0; l <= 20; l++)
					{
						if (!this.TileAtPosition(asInt - l * 64, asInt2))
						{
							component3.spawnAmount = l;
							break;
						}
					}
				}
				else
				{
					Debug.Log("NO DIRECTION LISTED");
					transform18.localRotation = Quaternion.Euler(0f, 0f, -90f);
					for (int m = 0; m <= 20; m++)
					{
						if (!this.TileAtPosition(asInt, asInt2 + m * 64))
						{
							component3.spawnAmount = m;
							break;
						}
					}
				}
				if (!PowerupManager.canUseTimeOnThisLevel)
				{
					PowerupManager.canUseTimeOnThisLevel = true;
				}
			}
			if (value.Contains("Missile"))
			{
				Transform transform19 = PoolManager.Pools["Pool"].Spawn("CannonEnemy");
				// The missile cannon faces the first open side it finds, checked in the order
				// east, south, west, else north. The Euler values rotate around both X and Y, so
				// the pooled model is laid out in 3D rather than flat in Z.
				if (!this.TileAtPosition(asInt + 64, asInt2))
				{
					if (this.TileAtPosition(asInt, asInt2 - 64))
					{
						transform19.localRotation = Quaternion.Euler(new Vector3(90f, 90f, 0f));
					}
					else if (this.TileAtPosition(asInt - 64, asInt2))
					{
						transform19.localRotation = Quaternion.Euler(new Vector3(180f, 90f, 0f));
					}
					else
					{
						transform19.localRotation = Quaternion.Euler(new Vector3(270f, 90f, 0f));
					}
				}
				else
				{
					transform19.localRotation = Quaternion.Euler(new Vector3(0f, 90f, 0f));
				}
				transform19.parent = transform.transform;
				transform19.localScale = Vector3.one;
				transform19.localPosition = new Vector3((float)asInt, (float)asInt2, 0f);
				// Every missile cannon also gets a stationary enemy in the same cell. Reaching the
				// cell is therefore fatal, not only being hit by missiles.
				Transform transform20 = PoolManager.Pools["Pool"].Spawn("StationaryEnemy");
				transform20.parent = transform.transform;
				transform20.localScale = Vector3.one;
				transform20.localPosition = new Vector3((float)asInt, (float)asInt2, 0f);
				if (!PowerupManager.canUseTimeOnThisLevel)
				{
					PowerupManager.canUseTimeOnThisLevel = true;
				}
				if (!this.sawSoundPlaying && PlayerPrefs.GetInt("Sound", 0) == 0)
				{
					this.sawSoundPlaying = true;
				}
			}
			// This edge pass runs for both floor colours. It places straight borders where a tile
			// has neighbours on both sides along one axis and nothing on the open side, including
			// both diagonals there. It places paired small corners at the tips of one-wide dead
			// ends.
			if (value.Contains("dark") || value.Contains("light"))
			{
				// The straight border goes above the tile only if the left and right neighbours
				// exist and the cells above, above-left and above-right are all empty. Without the
				// diagonal checks, a border would overlap an inner-corner piece.
				if (this.TileAtPosition(asInt - 64, asInt2) && !this.TileAtPosition(asInt, asInt2 + 64) && this.TileAtPosition(asInt + 64, asInt2) && !this.TileAtPosition(asInt + 64, asInt2 + 64) && !this.TileAtPosition(asInt - 64, asInt2 + 64))
				{
					Transform transform21 = PoolManager.Pools["Pool"].Spawn("Border");
					transform21.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
					transform21.parent = transform.transform;
					transform21.localScale = Vector3.one;
					transform21.localPosition = new Vector3((float)asInt, (float)(asInt2 + 64), -5f);
				}
				if (this.TileAtPosition(asInt - 64, asInt2) && this.TileAtPosition(asInt + 64, asInt2) && !this.TileAtPosition(asInt, asInt2 - 64) && !this.TileAtPosition(asInt - 64, asInt2 - 64) && !this.TileAtPosition(asInt + 64, asInt2 - 64))
				{
					Transform transform22 = PoolManager.Pools["Pool"].Spawn("Border");
					transform22.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
					transform22.parent = transform.transform;
					transform22.localScale = Vector3.one;
					transform22.localPosition = new Vector3((float)asInt, (float)asInt2 - 64f, -5f);
				}
				if (!this.TileAtPosition(asInt - 64, asInt2) && this.TileAtPosition(asInt, asInt2 + 64) && this.TileAtPosition(asInt, asInt2 - 64) && !this.TileAtPosition(asInt - 64, asInt2 - 64) && !this.TileAtPosition(asInt - 64, asInt2 + 64))
				{
					Transform transform23 = PoolManager.Pools["Pool"].Spawn("Border");
					transform23.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
					transform23.parent = transform.transform;
					transform23.localScale = Vector3.one;
					transform23.localPosition = new Vector3((float)asInt - 64f, (float)asInt2, -5f);
				}
				if (!this.TileAtPosition(asInt + 64, asInt2) && this.TileAtPosition(asInt, asInt2 + 64) && this.TileAtPosition(asInt, asInt2 - 64) && !this.TileAtPosition(asInt + 64, asInt2 - 64) && !this.TileAtPosition(asInt + 64, asInt2 + 64))
				{
					Transform transform24 = PoolManager.Pools["Pool"].Spawn("Border");
					transform24.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
					transform24.parent = transform.transform;
					transform24.localScale = Vector3.one;
					transform24.localPosition = new Vector3((float)asInt + 64f, (float)asInt2, -5f);
				}
				// This handles a tile whose only neighbour is to the left, the end of a one-wide
				// strip. It caps the open end with two small corners, each choosing "All" when a
				// diagonal tile would meet it.
				if (!this.TileAtPosition(asInt + 64, asInt2) && !this.TileAtPosition(asInt, asInt2 + 64) && !this.TileAtPosition(asInt, asInt2 - 64) && this.TileAtPosition(asInt - 64, asInt2))
				{
					Transform transform25 = null;
					Transform transform26 = null;
					if (this.TileAtPosition(asInt - 64, asInt2 - 64))
					{
						transform25 = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallAll");
					}
					else
					{
						transform25 = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallTop");
					}
					transform25.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
					transform25.parent = transform.transform;
					transform25.localScale = Vector3.one;
					transform25.localPosition = new Vector3((float)asInt + 64f, (float)asInt2, -5f);
					if (this.TileAtPosition(asInt - 64, asInt2 + 64))
					{
						transform26 = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallAll");
					}
					else
					{
						transform26 = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallBot");
					}
					transform26.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
					transform26.parent = transform.transform;
					transform26.localScale = Vector3.one;
					transform26.localPosition = new Vector3((float)asInt, (float)asInt2 + 64f, -5f);
				}
				if (this.TileAtPosition(asInt + 64, asInt2) && !this.TileAtPosition(asInt, asInt2 + 64) && !this.TileAtPosition(asInt, asInt2 - 64) && !this.TileAtPosition(asInt - 64, asInt2))
				{
					Transform transform27 = null;
					Transform transform28 = null;
					if (this.TileAtPosition(asInt + 64, asInt2 + 64))
					{
						transform27 = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallAll");
					}
					else
					{
						transform27 = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallTop");
					}
					transform27.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
					transform27.parent = transform.transform;
					transform27.localScale = Vector3.one;
					transform27.localPosition = new Vector3((float)asInt - 64f, (float)asInt2, -5f);
					if (this.TileAtPosition(asInt + 64, asInt2 - 64))
					{
						transform28 = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallAll");
					}
					else
					{
						transform28 = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallBot");
					}
					transform28.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
					transform28.parent = transform.transform;
					transform28.localScale = Vector3.one;
					transform28.localPosition = new Vector3((float)asInt, (float)asInt2 - 64f, -5f);
				}
				if (!this.TileAtPosition(asInt + 64, asInt2) && !this.TileAtPosition(asInt, asInt2 + 64) && this.TileAtPosition(asInt, asInt2 - 64) && !this.TileAtPosition(asInt - 64, asInt2))
				{
					Transform transform29 = null;
					Transform transform30 = null;
					if (this.TileAtPosition(asInt + 64, asInt2 - 64))
					{
						transform29 = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallAll");
					}
					else
					{
						transform29 = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallTop");
					}
					transform29.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
					transform29.parent = transform.transform;
					transform29.localScale = Vector3.one;
					transform29.localPosition = new Vector3((float)asInt, (float)asInt2 + 64f, -5f);
					if (this.TileAtPosition(asInt - 64, asInt2 - 64))
					{
						transform30 = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallAll");
					}
					else
					{
						transform30 = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallBot");
					}
					transform30.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
					transform30.parent = transform.transform;
					transform30.localScale = Vector3.one;
					transform30.localPosition = new Vector3((float)asInt - 64f, (float)asInt2, -5f);
				}
				if (!this.TileAtPosition(asInt + 64, asInt2) && this.TileAtPosition(asInt, asInt2 + 64) && !this.TileAtPosition(asInt, asInt2 - 64) && !this.TileAtPosition(asInt - 64, asInt2))
				{
					Transform transform31 = null;
					Transform transform32 = null;
					if (this.TileAtPosition(asInt + 64, asInt2 + 64))
					{
						transform31 = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallAll");
					}
					else
					{
						transform31 = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallBot");
					}
					transform31.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
					transform31.parent = transform.transform;
					transform31.localScale = Vector3.one;
					transform31.localPosition = new Vector3((float)asInt + 64f, (float)asInt2, -5f);
					if (this.TileAtPosition(asInt - 64, asInt2 + 64))
					{
						transform32 = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallAll");
					}
					else
					{
						transform32 = PoolManager.Pools["Pool"].Spawn("BorderCornerSmallTop");
					}
					transform32.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
					transform32.parent = transform.transform;
					transform32.localScale = Vector3.one;
					transform32.localPosition = new Vector3((float)asInt, (float)asInt2 - 64f, -5f);
				}
				// An inner corner is a cell where this tile and its left and upper neighbours
				// exist but the upper-left diagonal is empty. The rounded piece goes half a cell
				// toward that gap, at (-32, +32).
				if (!this.TileAtPosition(asInt - 64, asInt2 + 64) && this.TileAtPosition(asInt, asInt2) && this.TileAtPosition(asInt, asInt2 + 64) && this.TileAtPosition(asInt - 64, asInt2))
				{
					// This chooses between the light and dark rounded inner-corner piece so it
					// matches the checkerboard of floor tiles. The cell index is taken as (|coord|
					// + 32) / 64 and tested for parity. Example: x = -64 gives (64 + 32) / 64 = 1,
					// which is odd; x = 128 gives 160 / 64 = 2, which is even. Using the absolute
					// value mirrors the index across zero, so each sign quadrant has its own
					// parity test to keep the colours alternating across the axes.
					if (asInt < 0)
					{
						if (asInt2 < 0)
						{
							if ((Mathf.Abs(asInt) + 32) / 64 % 2 == 0 && (Mathf.Abs(asInt2) + 32) / 64 % 2 != 0)
							{
								Transform transform33 = PoolManager.Pools["Pool"].Spawn("BorderRoundDark");
								transform33.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
								transform33.parent = transform.transform;
								transform33.localScale = Vector3.one;
								transform33.localPosition = new Vector3((float)asInt - 32f, (float)asInt2 + 32f, -5f);
								// Init can run twice here, once per side. The first argument
								// appears to cover one edge and the second the other. The checks
								// look two cells out to see whether the neighbouring edge
								// continues or turns.
								if (!this.TileAtPosition(asInt, asInt2 + 128) || this.TileAtPosition(asInt - 64, asInt2 + 128))
								{
									transform33.GetComponent<BorderRoundController>().Init(false, true);
								}
								if (this.TileAtPosition(asInt - 128, asInt2 + 64) || !this.TileAtPosition(asInt - 128, asInt2))
								{
									transform33.GetComponent<BorderRoundController>().Init(true, false);
								}
							}
							else
							{
								Transform transform34 = PoolManager.Pools["Pool"].Spawn("BorderRoundLight");
								transform34.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
								transform34.parent = transform.transform;
								transform34.localScale = Vector3.one;
								transform34.localPosition = new Vector3((float)asInt - 32f, (float)asInt2 + 32f, -5f);
								if (!this.TileAtPosition(asInt, asInt2 + 128) || this.TileAtPosition(asInt - 64, asInt2 + 128))
								{
									transform34.GetComponent<BorderRoundController>().Init(false, true);
								}
								if (this.TileAtPosition(asInt - 128, asInt2 + 64) || !this.TileAtPosition(asInt - 128, asInt2))
								{
									transform34.GetComponent<BorderRoundController>().Init(true, false);
								}
							}
						}
						else if ((Mathf.Abs(asInt) + 32) / 64 % 2 == 0 && (Mathf.Abs(asInt2) + 32) / 64 % 2 != 0)
						{
							Transform transform35 = PoolManager.Pools["Pool"].Spawn("BorderRoundLight");
							transform35.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
							transform35.parent = transform.transform;
							transform35.localScale = Vector3.one;
							transform35.localPosition = new Vector3((float)asInt - 32f, (float)asInt2 + 32f, -5f);
							if (!this.TileAtPosition(asInt, asInt2 + 128) || this.TileAtPosition(asInt - 64, asInt2 + 128))
							{
								transform35.GetComponent<BorderRoundController>().Init(false, true);
							}
							if (this.TileAtPosition(asInt - 128, asInt2 + 64) || !this.TileAtPosition(asInt - 128, asInt2))
							{
								transform35.GetComponent<BorderRoundController>().Init(true, false);
							}
						}
						else
						{
							Transform transform36 = PoolManager.Pools["Pool"].Spawn("BorderRoundDark");
							transform36.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
							transform36.parent = transform.transform;
							transform36.localScale = Vector3.one;
							transform36.localPosition = new Vector3((float)asInt - 32f, (float)asInt2 + 32f, -5f);
							if (!this.TileAtPosition(asInt, asInt2 + 128) || this.TileAtPosition(asInt - 64, asInt2 + 128))
							{
								transform36.GetComponent<BorderRoundController>().Init(false, true);
							}
							if (this.TileAtPosition(asInt - 128, asInt2 + 64) || !this.TileAtPosition(asInt - 128, asInt2))
							{
								transform36.GetComponent<BorderRoundController>().Init(true, false);
							}
						}
					}
					else if (asInt2 > 0)
					{
						if ((Mathf.Abs(asInt) + 32) / 64 % 2 != 0 && (Mathf.Abs(asInt2) + 32) / 64 % 2 != 0)
						{
							Transform transform37 = PoolManager.Pools["Pool"].Spawn("BorderRoundLight");
							transform37.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
							transform37.parent = transform.transform;
							transform37.localScale = Vector3.one;
							transform37.localPosition = new Vector3((float)asInt - 32f, (float)asInt2 + 32f, -5f);
							if (!this.TileAtPosition(asInt, asInt2 + 128) || this.TileAtPosition(asInt - 64, asInt2 + 128))
							{
								transform37.GetComponent<BorderRoundController>().Init(false, true);
							}
							if (this.TileAtPosition(asInt - 128, asInt2 + 64) || !this.TileAtPosition(asInt - 128, asInt2))
							{
								transform37.GetComponent<BorderRoundController>().Init(true, false);
							}
						}
						else
						{
							Transform transform38 = PoolManager.Pools["Pool"].Spawn("BorderRoundDark");
							transform38.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
							transform38.parent = transform.transform;
							transform38.localScale = Vector3.one;
							transform38.localPosition = new Vector3((float)asInt - 32f, (float)asInt2 + 32f, -5f);
							if (!this.TileAtPosition(asInt, asInt2 + 128) || this.TileAtPosition(asInt - 64, asInt2 + 128))
							{
								transform38.GetComponent<BorderRoundController>().Init(false, true);
							}
							if (this.TileAtPosition(asInt - 128, asInt2 + 64) || !this.TileAtPosition(asInt - 128, asInt2))
							{
								transform38.GetComponent<BorderRoundController>().Init(true, false);
							}
						}
					}
					else if ((Mathf.Abs(asInt) + 32) / 64 % 2 != 0 && (Mathf.Abs(asInt2) + 32) / 64 % 2 != 0 || (Mathf.Abs(asInt) + 32) / 64 % 2 == 0 && (Mathf.Abs(asInt2) + 32) / 64 % 2 == 0)
					{
						Transform transform39 = PoolManager.Pools["Pool"].Spawn("BorderRoundDark");
						transform39.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
						transform39.parent = transform.transform;
						transform39.localScale = Vector3.one;
						transform39.localPosition = new Vector3((float)asInt - 32f, (float)asInt2 + 32f, -5f);
						if (!this.TileAtPosition(asInt, asInt2 + 128) || this.TileAtPosition(asInt - 64, asInt2 + 128))
						{
							transform39.GetComponent<BorderRoundController>().Init(false, true);
						}
						if (this.TileAtPosition(asInt - 128, asInt2 + 64) || !this.TileAtPosition(asInt - 128, asInt2))
						{
							transform39.GetComponent<BorderRoundController>().Init(true, false);
						}
					}
					else
					{
						Transform transform40 = PoolManager.Pools["Pool"].Spawn("BorderRoundLight");
						transform40.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
						transform40.parent = transform.transform;
						transform40.localScale = Vector3.one;
						transform40.localPosition = new Vector3((float)asInt - 32f, (float)asInt2 + 32f, -5f);
						if (!this.TileAtPosition(asInt, asInt2 + 128) || this.TileAtPosition(asInt - 64, asInt2 + 128))
						{
							transform40.GetComponent<BorderRoundController>().Init(false, true);
						}
						if (this.TileAtPosition(asInt - 128, asInt2 + 64) || !this.TileAtPosition(asInt - 128, asInt2))
						{
							transform40.GetComponent<BorderRoundController>().Init(true, false);
						}
					}
				}
				// This is the lower-left inner corner, mirrored from the block above. It uses a
				// 90° rotation and an offset of (-32, -32), and the light/dark choice for each
				// sign quadrant is swapped to match.
				if (!this.TileAtPosition(asInt - 64, asInt2 - 64) && this.TileAtPosition(asInt, asInt2) && this.TileAtPosition(asInt, asInt2 - 64) && this.TileAtPosition(asInt - 64, asInt2))
				{
					if (asInt < 0)
					{
						if (asInt2 < 0)
						{
							if ((Mathf.Abs(asInt) + 32) / 64 % 2 != 0 && (Mathf.Abs(asInt2) + 32) / 64 % 2 != 0 || (Mathf.Abs(asInt) + 32) / 64 % 2 == 0 && (Mathf.Abs(asInt2) + 32) / 64 % 2 == 0)
							{
								Transform transform41 = PoolManager.Pools["Pool"].Spawn("BorderRoundLight");
								transform41.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
								transform41.parent = transform.transform;
								transform41.localScale = Vector3.one;
								transform41.localPosition = new Vector3((float)asInt - 32f, (float)asInt2 - 32f, -5f);
								if (this.TileAtPosition(asInt - 128, asInt2 - 64) || !this.TileAtPosition(asInt - 128, asInt2))
								{
									transform41.GetComponent<BorderRoundController>().Init(false, true);
								}
								if (!this.TileAtPosition(asInt, asInt2 - 128) || this.TileAtPosition(asInt - 64, asInt2 - 128))
								{
									transform41.GetComponent<BorderRoundController>().Init(true, false);
								}
							}
							else
							{
								Transform transform42 = PoolManager.Pools["Pool"].Spawn("BorderRoundDark");
								transform42.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
								transform42.parent = transform.transform;
								transform42.localScale = Vector3.one;
								transform42.localPosition = new Vector3((float)asInt - 32f, (float)asInt2 - 32f, -5f);
								if (this.TileAtPosition(asInt - 128, asInt2 - 64) || !this.TileAtPosition(asInt - 128, asInt2))
								{
									transform42.GetComponent<BorderRoundController>().Init(false, true);
								}
								if (!this.TileAtPosition(asInt, asInt2 - 128) || this.TileAtPosition(asInt - 64, asInt2 - 128))
								{
									transform42.GetComponent<BorderRoundController>().Init(true, false);
								}
							}
						}
						else if ((Mathf.Abs(asInt) + 32) / 64 % 2 != 0 && (Mathf.Abs(asInt2) + 32) / 64 % 2 != 0 || (Mathf.Abs(asInt) + 32) / 64 % 2 == 0 && (Mathf.Abs(asInt2) + 32) / 64 % 2 == 0)
						{
							Transform transform43 = PoolManager.Pools["Pool"].Spawn("BorderRoundDark");
							transform43.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
							transform43.parent = transform.transform;
							transform43.localScale = Vector3.one;
							transform43.localPosition = new Vector3((float)asInt - 32f, (float)asInt2 - 32f, -5f);
							if (this.TileAtPosition(asInt - 128, asInt2 - 64) || !this.TileAtPosition(asInt - 128, asInt2))
							{
								transform43.GetComponent<BorderRoundController>().Init(false, true);
							}
							if (!this.TileAtPosition(asInt, asInt2 - 128) || this.TileAtPosition(asInt - 64, asInt2 - 128))
							{
								transform43.GetComponent<BorderRoundController>().Init(true, false);
							}
						}
						else
						{
							Transform transform44 = PoolManager.Pools["Pool"].Spawn("BorderRoundLight");
							transform44.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
							transform44.parent = transform.transform;
							transform44.localScale = Vector3.one;
							transform44.localPosition = new Vector3((float)asInt - 32f, (float)asInt2 - 32f, -5f);
							if (this.TileAtPosition(asInt - 128, asInt2 - 64) || !this.TileAtPosition(asInt - 128, asInt2))
							{
								transform44.GetComponent<BorderRoundController>().Init(false, true);
							}
							if (!this.TileAtPosition(asInt, asInt2 - 128) || this.TileAtPosition(asInt - 64, asInt2 - 128))
							{
								transform44.GetComponent<BorderRoundController>().Init(true, false);
							}
						}
					}
					else if (asInt2 < 0)
					{
						if ((Mathf.Abs(asInt) + 32) / 64 % 2 == 0 && (Mathf.Abs(asInt2) + 32) / 64 % 2 != 0 || (Mathf.Abs(asInt) + 32) / 64 % 2 != 0 && (Mathf.Abs(asInt2) + 32) / 64 % 2 == 0)
						{
							Transform transform45 = PoolManager.Pools["Pool"].Spawn("BorderRoundLight");
							transform45.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
							transform45.parent = transform.transform;
							transform45.localScale = Vector3.one;
							transform45.localPosition = new Vector3((float)asInt - 32f, (float)asInt2 - 32f, -5f);
							if (this.TileAtPosition(asInt - 128, asInt2 - 64) || !this.TileAtPosition(asInt - 128, asInt2))
							{
								transform45.GetComponent<BorderRoundController>().Init(false, true);
							}
							if (!this.TileAtPosition(asInt, asInt2 - 128) || this.TileAtPosition(asInt - 64, asInt2 - 128))
							{
								transform45.GetComponent<BorderRoundController>().Init(true, false);
							}
						}
						else
						{
							Transform transform46 = PoolManager.Pools["Pool"].Spawn("BorderRoundDark");
							transform46.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
							transform46.parent = transform.transform;
							transform46.localScale = Vector3.one;
							transform46.localPosition = new Vector3((float)asInt - 32f, (float)asInt2 - 32f, -5f);
							if (this.TileAtPosition(asInt - 128, asInt2 - 64) || !this.TileAtPosition(asInt - 128, asInt2))
							{
								transform46.GetComponent<BorderRoundController>().Init(false, true);
							}
							if (!this.TileAtPosition(asInt, asInt2 - 128) || this.TileAtPosition(asInt - 64, asInt2 - 128))
							{
								transform46.GetComponent<BorderRoundController>().Init(true, false);
							}
						}
					}
					else if ((Mathf.Abs(asInt) + 32) / 64 % 2 != 0 && (Mathf.Abs(asInt2) + 32) / 64 % 2 != 0)
					{
						Transform transform47 = PoolManager.Pools["Pool"].Spawn("BorderRoundLight");
						transform47.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
						transform47.parent = transform.transform;
						transform47.localScale = Vector3.one;
						transform47.localPosition = new Vector3((float)asInt - 32f, (float)asInt2 - 32f, -5f);
						if (this.TileAtPosition(asInt - 128, asInt2 - 64) || !this.TileAtPosition(asInt - 128, asInt2))
						{
							transform47.GetComponent<BorderRoundController>().Init(false, true);
						}
						if (!this.TileAtPosition(asInt, asInt2 - 128) || this.TileAtPosition(asInt - 64, asInt2 - 128))
						{
							transform47.GetComponent<BorderRoundController>().Init(true, false);
						}
					}
					else
					{
						Transform transform48 = PoolManager.Pools["Pool"].Spawn("BorderRoundDark");
						transform48.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
						transform48.parent = transform.transform;
						transform48.localScale = Vector3.one;
						transform48.localPosition = new Vector3((float)asInt - 32f, (float)asInt2 - 32f, -5f);
						if (this.TileAtPosition(asInt - 128, asInt2 - 64) || !this.TileAtPosition(asInt - 128, asInt2))
						{
							transform48.GetComponent<BorderRoundController>().Init(false, true);
						}
						if (!this.TileAtPosition(asInt, asInt2 - 128) || this.TileAtPosition(asInt - 64, asInt2 - 128))
						{
							transform48.GetComponent<BorderRoundController>().Init(true, false);
						}
					}
				}
				// This is the lower-right inner corner, with a 180° rotation and an offset of
				// (+32, -32). Its sign branches test x > 0 first, unlike the other corners, so x
				// == 0 falls into the else path.
				if (!this.TileAtPosition(asInt + 64, asInt2 - 64) && this.TileAtPosition(asInt, asInt2) && this.TileAtPosition(asInt + 64, asInt2) && this.TileAtPosition(asInt, asInt2 - 64))
				{
					if (asInt > 0)
					{
						if (asInt2 > 0)
						{
							if ((Mathf.Abs(asInt) + 32) / 64 % 2 != 0 && (Mathf.Abs(asInt2) + 32) / 64 % 2 != 0)
							{
								Transform transform49 = PoolManager.Pools["Pool"].Spawn("BorderRoundLight");
								transform49.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
								transform49.parent = transform.transform;
								transform49.localScale = Vector3.one;
								transform49.localPosition = new Vector3((float)asInt + 32f, (float)asInt2 - 32f, -5f);
								if (this.TileAtPosition(asInt + 64, asInt2 - 128) || !this.TileAtPosition(asInt, asInt2 - 128))
								{
									transform49.GetComponent<BorderRoundController>().Init(false, true);
								}
								if (this.TileAtPosition(asInt + 128, asInt2 - 64) || !this.TileAtPosition(asInt + 128, asInt2))
								{
									transform49.GetComponent<BorderRoundController>().Init(true, false);
								}
							}
							else
							{
								Transform transform50 = PoolManager.Pools["Pool"].Spawn("BorderRoundDark");
								transform50.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
								transform50.parent = transform.transform;
								transform50.localScale = Vector3.one;
								transform50.localPosition = new Vector3((float)asInt + 32f, (float)asInt2 - 32f, -5f);
								if (this.TileAtPosition(asInt + 64, asInt2 - 128) || !this.TileAtPosition(asInt, asInt2 - 128))
								{
									transform50.GetComponent<BorderRoundController>().Init(false, true);
								}
								if (this.TileAtPosition(asInt + 128, asInt2 - 64) || !this.TileAtPosition(asInt + 128, asInt2))
								{
									transform50.GetComponent<BorderRoundController>().Init(true, false);
								}
							}
						}
						else if ((Mathf.Abs(asInt) + 32) / 64 % 2 != 0 && (Mathf.Abs(asInt2) + 32) / 64 % 2 != 0 || (Mathf.Abs(asInt) + 32) / 64 % 2 == 0 && (Mathf.Abs(asInt2) + 32) / 64 % 2 == 0)
						{
							Transform transform51 = PoolManager.Pools["Pool"].Spawn("BorderRoundDark");
							transform51.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
							transform51.parent = transform.transform;
							transform51.localScale = Vector3.one;
							transform51.localPosition = new Vector3((float)asInt + 32f, (float)asInt2 - 32f, -5f);
							if (this.TileAtPosition(asInt + 64, asInt2 - 128) || !this.TileAtPosition(asInt, asInt2 - 128))
							{
								transform51.GetComponent<BorderRoundController>().Init(false, true);
							}
							if (this.TileAtPosition(asInt + 128, asInt2 - 64) || !this.TileAtPosition(asInt + 128, asInt2))
							{
								transform51.GetComponent<BorderRoundController>().Init(true, false);
							}
						}
						else
						{
							Transform transform52 = PoolManager.Pools["Pool"].Spawn("BorderRoundLight");
							transform52.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
							transform52.parent = transform.transform;
							transform52.localScale = Vector3.one;
							transform52.localPosition = new Vector3((float)asInt + 32f, (float)asInt2 - 32f, -5f);
							if (this.TileAtPosition(asInt + 64, asInt2 - 128) || !this.TileAtPosition(asInt, asInt2 - 128))
							{
								transform52.GetComponent<BorderRoundController>().Init(false, true);
							}
							if (this.TileAtPosition(asInt + 128, asInt2 - 64) || !this.TileAtPosition(asInt + 128, asInt2))
							{
								transform52.GetComponent<BorderRoundController>().Init(true, false);
							}
						}
					}
					else if (asInt2 < 0)
					{
						if ((Mathf.Abs(asInt) + 32) / 64 % 2 != 0 && (Mathf.Abs(asInt2) + 32) / 64 % 2 != 0)
						{
							Transform transform53 = PoolManager.Pools["Pool"].Spawn("BorderRoundLight");
							transform53.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
							transform53.parent = transform.transform;
							transform53.localScale = Vector3.one;
							transform53.localPosition = new Vector3((float)asInt + 32f, (float)asInt2 - 32f, -5f);
							if (this.TileAtPosition(asInt + 64, asInt2 - 128) || !this.TileAtPosition(asInt, asInt2 - 128))
							{
								transform53.GetComponent<BorderRoundController>().Init(false, true);
							}
							if (this.TileAtPosition(asInt + 128, asInt2 - 64) || !this.TileAtPosition(asInt + 128, asInt2))
							{
								transform53.GetComponent<BorderRoundController>().Init(true, false);
							}
						}
						else
						{
							Transform transform54 = PoolManager.Pools["Pool"].Spawn("BorderRoundDark");
							transform54.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
							transform54.parent = transform.transform;
							transform54.localScale = Vector3.one;
							transform54.localPosition = new Vector3((float)asInt + 32f, (float)asInt2 - 32f, -5f);
							if (this.TileAtPosition(asInt + 64, asInt2 - 128) || !this.TileAtPosition(asInt, asInt2 - 128))
							{
								transform54.GetComponent<BorderRoundController>().Init(false, true);
							}
							if (this.TileAtPosition(asInt + 128, asInt2 - 64) || !this.TileAtPosition(asInt + 128, asInt2))
							{
								transform54.GetComponent<BorderRoundController>().Init(true, false);
							}
						}
					}
					else if ((Mathf.Abs(asInt) + 32) / 64 % 2 != 0 && (Mathf.Abs(asInt2) + 32) / 64 % 2 != 0)
					{
						Transform transform55 = PoolManager.Pools["Pool"].Spawn("BorderRoundDark");
						transform55.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
						transform55.parent = transform.transform;
						transform55.localScale = Vector3.one;
						transform55.localPosition = new Vector3((float)asInt + 32f, (float)asInt2 - 32f, -5f);
						if (this.TileAtPosition(asInt + 64, asInt2 - 128) || !this.TileAtPosition(asInt, asInt2 - 128))
						{
							transform55.GetComponent<BorderRoundController>().Init(false, true);
						}
						if (this.TileAtPosition(asInt + 128, asInt2 - 64) || !this.TileAtPosition(asInt + 128, asInt2))
						{
							transform55.GetComponent<BorderRoundController>().Init(true, false);
						}
					}
					else
					{
						Transform transform56 = PoolManager.Pools["Pool"].Spawn("BorderRoundLight");
						transform56.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
						transform56.parent = transform.transform;
						transform56.localScale = Vector3.one;
						transform56.localPosition = new Vector3((float)asInt + 32f, (float)asInt2 - 32f, -5f);
						if (this.TileAtPosition(asInt + 64, asInt2 - 128) || !this.TileAtPosition(asInt, asInt2 - 128))
						{
							transform56.GetComponent<BorderRoundController>().Init(false, true);
						}
						if (this.TileAtPosition(asInt + 128, asInt2 - 64) || !this.TileAtPosition(asInt + 128, asInt2))
						{
							transform56.GetComponent<BorderRoundController>().Init(true, false);
						}
					}
				}
				// This is the upper-right inner corner, with a -90° rotation and an offset of
				// (+32, +32).
				if (!this.TileAtPosition(asInt + 64, asInt2 + 64) && this.TileAtPosition(asInt, asInt2) && this.TileAtPosition(asInt + 64, asInt2) && this.TileAtPosition(asInt, asInt2 + 64))
				{
					if (asInt < 0)
					{
						if (asInt2 > 0)
						{
							if ((Mathf.Abs(asInt) + 32) / 64 % 2 == 0 && (Mathf.Abs(asInt2) + 32) / 64 % 2 != 0)
							{
								Transform transform57 = PoolManager.Pools["Pool"].Spawn("BorderRoundLight");
								transform57.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
								transform57.parent = transform.transform;
								transform57.localScale = Vector3.one;
								transform57.localPosition = new Vector3((float)asInt + 32f, (float)asInt2 + 32f, -5f);
								if (this.TileAtPosition(asInt + 128, asInt2 + 64) || !this.TileAtPosition(asInt + 128, asInt2))
								{
									transform57.GetComponent<BorderRoundController>().Init(false, true);
								}
								if (this.TileAtPosition(asInt + 64, asInt2 + 128) || !this.TileAtPosition(asInt, asInt2 + 128))
								{
									transform57.GetComponent<BorderRoundController>().Init(true, false);
								}
							}
							else
							{
								Transform transform58 = PoolManager.Pools["Pool"].Spawn("BorderRoundDark");
								transform58.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
								transform58.parent = transform.transform;
								transform58.localScale = Vector3.one;
								transform58.localPosition = new Vector3((float)asInt + 32f, (float)asInt2 + 32f, -5f);
								if (this.TileAtPosition(asInt + 128, asInt2 + 64) || !this.TileAtPosition(asInt + 128, asInt2))
								{
									transform58.GetComponent<BorderRoundController>().Init(false, true);
								}
								if (this.TileAtPosition(asInt + 64, asInt2 + 128) || !this.TileAtPosition(asInt, asInt2 + 128))
								{
									transform58.GetComponent<BorderRoundController>().Init(true, false);
								}
							}
						}
						else if ((Mathf.Abs(asInt) + 32) / 64 % 2 == 0 && (Mathf.Abs(asInt2) + 32) / 64 % 2 != 0 || (Mathf.Abs(asInt) + 32) / 64 % 2 != 0 && (Mathf.Abs(asInt2) + 32) / 64 % 2 == 0)
						{
							Transform transform59 = PoolManager.Pools["Pool"].Spawn("BorderRoundDark");
							transform59.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
							transform59.parent = transform.transform;
							transform59.localScale = Vector3.one;
							transform59.localPosition = new Vector3((float)asInt + 32f, (float)asInt2 + 32f, -5f);
							if (this.TileAtPosition(asInt + 128, asInt2 + 64) || !this.TileAtPosition(asInt + 128, asInt2))
							{
								transform59.GetComponent<BorderRoundController>().Init(false, true);
							}
							if (this.TileAtPosition(asInt + 64, asInt2 + 128) || !this.TileAtPosition(asInt, asInt2 + 128))
							{
								transform59.GetComponent<BorderRoundController>().Init(true, false);
							}
						}
						else
						{
							Transform transform60 = PoolManager.Pools["Pool"].Spawn("BorderRoundLight");
							transform60.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
							transform60.parent = transform.transform;
							transform60.localScale = Vector3.one;
							transform60.localPosition = new Vector3((float)asInt + 32f, (float)asInt2 + 32f, -5f);
							if (this.TileAtPosition(asInt + 128, asInt2 + 64) || !this.TileAtPosition(asInt + 128, asInt2))
							{
								transform60.GetComponent<BorderRoundController>().Init(false, true);
							}
							if (this.TileAtPosition(asInt + 64, asInt2 + 128) || !this.TileAtPosition(asInt, asInt2 + 128))
							{
								transform60.GetComponent<BorderRoundController>().Init(true, false);
							}
						}
					}
					else if (asInt2 > 0)
					{
						if ((Mathf.Abs(asInt) + 32) / 64 % 2 != 0 && (Mathf.Abs(asInt2) + 32) / 64 % 2 != 0)
						{
							Transform transform61 = PoolManager.Pools["Pool"].Spawn("BorderRoundLight");
							transform61.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
							transform61.parent = transform.transform;
							transform61.localScale = Vector3.one;
							transform61.localPosition = new Vector3((float)asInt + 32f, (float)asInt2 + 32f, -5f);
							if (this.TileAtPosition(asInt + 128, asInt2 + 64) || !this.TileAtPosition(asInt + 128, asInt2))
							{
								transform61.GetComponent<BorderRoundController>().Init(false, true);
							}
							if (this.TileAtPosition(asInt + 64, asInt2 + 128) || !this.TileAtPosition(asInt, asInt2 + 128))
							{
								transform61.GetComponent<BorderRoundController>().Init(true, false);
							}
						}
						else
						{
							Transform transform62 = PoolManager.Pools["Pool"].Spawn("BorderRoundDark");
							transform62.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
							transform62.parent = transform.transform;
							transform62.localScale = Vector3.one;
							transform62.localPosition = new Vector3((float)asInt + 32f, (float)asInt2 + 32f, -5f);
							if (this.TileAtPosition(asInt + 128, asInt2 + 64) || !this.TileAtPosition(asInt + 128, asInt2))
							{
								transform62.GetComponent<BorderRoundController>().Init(false, true);
							}
							if (this.TileAtPosition(asInt + 64, asInt2 + 128) || !this.TileAtPosition(asInt, asInt2 + 128))
							{
								transform62.GetComponent<BorderRoundController>().Init(true, false);
							}
						}
					}
					else if ((Mathf.Abs(asInt) + 32) / 64 % 2 != 0 && (Mathf.Abs(asInt2) + 32) / 64 % 2 != 0)
					{
						Transform transform63 = PoolManager.Pools["Pool"].Spawn("BorderRoundDark");
						transform63.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
						transform63.parent = transform.transform;
						transform63.localScale = Vector3.one;
						transform63.localPosition = new Vector3((float)asInt + 32f, (float)asInt2 + 32f, -5f);
						if (this.TileAtPosition(asInt + 128, asInt2 + 64) || !this.TileAtPosition(asInt + 128, asInt2))
						{
							transform63.GetComponent<BorderRoundController>().Init(false, true);
						}
						if (this.TileAtPosition(asInt + 64, asInt2 + 128) || !this.TileAtPosition(asInt, asInt2 + 128))
						{
							transform63.GetComponent<BorderRoundController>().Init(true, false);
						}
					}
					else
					{
						Transform transform64 = PoolManager.Pools["Pool"].Spawn("BorderRoundLight");
						transform64.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
						transform64.parent = transform.transform;
						transform64.localScale = Vector3.one;
						transform64.localPosition = new Vector3((float)asInt + 32f, (float)asInt2 + 32f, -5f);
						if (this.TileAtPosition(asInt + 128, asInt2 + 64) || !this.TileAtPosition(asInt + 128, asInt2))
						{
							transform64.GetComponent<BorderRoundController>().Init(false, true);
						}
						if (this.TileAtPosition(asInt + 64, asInt2 + 128) || !this.TileAtPosition(asInt, asInt2 + 128))
						{
							transform64.GetComponent<BorderRoundController>().Init(true, false);
						}
					}
				}
			}
			if (value.Contains("Prism"))
			{
				// Prism counters are statics on SummaryController; they are cleared at the top of
				// this method and raised here. Only "Single" prisms spawn an object, but every Prism
				// tile counts toward the total.
				if (!SummaryController.isPrismLevel)
				{
					SummaryController.isPrismLevel = true;
				}
				SummaryController.PrismTotal++;
				int asInt10 = jsonnode["data"]["tiles"][j]["option"].AsInt;
				if (value.Contains("Single"))
				{
					Transform transform65 = PoolManager.Pools["Pool"].Spawn("PrismSingle");
					transform65.parent = transform.transform;
					// Prisms are drawn at 80% in X and Y, with Z left at 1 so depth is unchanged.
					transform65.localScale = new Vector3(0.8f, 0.8f, 1f);
					transform65.localPosition = new Vector3((float)asInt, (float)asInt2, -5f);
				}
			}
		}
		// levelObject must be set before any zoom change. ZoomPressed scales this object and would
		// fail on a null before the first build.
		this.levelObject = transform.gameObject;
		this.MoveIntoView(transform.gameObject);
	}

	/// <summary>
	/// This derives isDarkLevel and the difficulty label from LevelName. 1000–2999 are dark levels
	/// and 3000 and up are not. Both bands are offset to an in-band number num, and num and
	/// LevelName are checked against the same twenty-level bands. Example: 1045 gives num 45, so
	/// the level is dark and "Moderate". 3007 gives num 7, so "Very Easy".
	/// </summary>
	private void SetDifficulty()
	{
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
		// Any LevelName of 20 or less, including 0 and negatives, is "Very Easy". Numbers that
		// match no band (141–999, or offsets above 140) leave difficulty at its previous value.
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

	public void RemoveFromPool(Transform t)
	{
		PoolManager.Pools["Pool"].Despawn(t);
	}

	/// <summary>
	/// Every direct child of t goes back to the shared pool. The Despawn calls run while the child
	/// list is being enumerated.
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

	public static int LevelName = 1;

	public static string difficulty = "VE";

	public static bool isDarkLevel;

	private SummaryController scontroller;

	public static Vector3 zoomLevel1;

	public static int zoomActive;

	private bool zoomPressed;

	private int[] tileXCoords;

	private int[] tileYCoords;

	public int LevelOverride;

	public static float scaleAmount;

	public static int moveAmount;

	public static int moveYAmount;

	private GameObject levelObject;

	public static bool startUp;

	public static bool startDown;

	public static bool startRight;

	public static bool startLeft;

	public static bool startTall;

	private bool sawSoundPlaying;

	/// <summary>
	/// Phone medal times are this many times the layout times. It applies only where
	/// Util.isTablet() is false.
	/// </summary>
	private float smallScreenMultiplier = 2f;
}
