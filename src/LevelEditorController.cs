/*
 * Drives the level editor's brush menu and exports the edited board to a text file. BrushPressed
 * slides menuBacker in and fades boardPanel up. BackPressed and the brush methods slide it out,
 * and the brush methods also set MouseFollower.mode, which tile and start pieces read to decide
 * what a touch does. Every open or close takes the menuMoving lock, and MenuFix, run by Invoke
 * half a second later, releases it, so presses made during a slide are dropped. The static tiles,
 * start, finish and medal-time fields are shared with TileEditorManager, and MenuPressed reads
 * them to write the layout.
 */
using UnityEngine;
using System.IO;
using PathologicalGames;
using Facebook;

public class LevelEditorController : MonoBehaviour 
{
	/// <summary>
	/// Filled once in Start with every active TileEditorManager. Tiles that TileEditorManager later
	/// deactivates stay in the array, which is how they get reactivated and exported.
	/// </summary>
	public static TileEditorManager[] tiles;
	public static GameObject[] obstacles;
	/// <summary>
	/// Set by TileEditorManager to the last placed finish and start pieces. MenuPressed writes an
	/// entry for each only when it is not null.
	/// </summary>
	public static GameObject finish;
	public static GameObject start;

	public GameObject brushButton;
	public GameObject gridPanel;
	public GameObject mainPanel;
	public GameObject menuBacker;
	public GameObject boardPanel;
	public GameObject boardBackButton;
	public GameObject settingsPanel;
	public GameObject menuPanel;


	/// <summary>
	/// Lock set by each menu action and cleared by MenuFix 0.5 seconds later; while it is true,
	/// further presses do nothing.
	/// </summary>
	bool menuMoving = false;
	bool open = false;
	/// <summary>
	/// Holds "Brush" while the brush menu is open, so BackPressed knows to fade boardPanel; it is
	/// empty otherwise.
	/// </summary>
	string menuOpen = string.Empty;

	/// <summary>
	/// Medal times, written by MenuPressed as sec and msec pairs, each formatted with at least two
	/// digits.
	/// </summary>
	public static int GoldSeconds = 0;
	public static int GoldMSeconds = 0;

	public static int SilverSeconds = 0;
	public static int SilverMSeconds = 0;

	public static int BronzeSeconds = 0;
	public static int BronzeMSeconds = 0;


	/// <summary>
	/// True while the brush menu is open. TileEditorManager ignores collisions while it is set, so
	/// touches made on the menu don't paint tiles.
	/// </summary>
	public static bool anyMenuOpen = false;
	
	void Start () 
	{
		// Static fields outlive a scene, so they are cleared here to keep pieces and times from an
		// earlier editing session from leaking in.
		tiles = null;
		// FindObjectsOfType returns only active objects, so this must run before any start or
		// finish placement deactivates a tile.
		tiles = FindObjectsOfType(typeof(TileEditorManager)) as TileEditorManager[];
		obstacles = null;
		start = null;
		finish = null;

		GoldSeconds = 0;
		GoldMSeconds = 0;
		
		SilverSeconds = 0;
		SilverMSeconds = 0;

		BronzeMSeconds = 0;
		BronzeSeconds = 0;
	}

	/// <summary>
	/// Opens the brush menu. It dims the grid and main panels to 0.2 alpha and slides menuBacker
	/// down from y 1500 to the origin in 0.2 seconds. FadeInBrush then shows boardPanel at 0.3
	/// seconds, after the slide has ended.
	/// </summary>
	public void BrushPressed()
	{
		if(menuMoving == false)
		{
			menuMoving = true;
			Invoke("MenuFix", 0.5f);

			menuOpen = "Brush";
			brushButton.SetActive(false);

			// The back button goes to y 150 only when the tutorial is finished, RemoveAds is not 1
			// and NetworkManager.ShowAds is true; otherwise it goes to y 80.
			if(PlayerPrefs.GetInt("TutorialFinished", 0) != 0 && PlayerPrefs.GetInt("RemoveAds", 0) != 1 && NetworkManager.ShowAds == true)
			{
				boardBackButton.transform.localPosition = new Vector3(110, 150, 0);
			}
			else
			{
				boardBackButton.transform.localPosition = new Vector3(110, 80, 0);
			}

			anyMenuOpen = true;
			
			TweenAlpha.Begin(gridPanel, 0.1f, 0.2f);
			TweenAlpha.Begin( mainPanel, 0.1f, 0.2f);
			
			// Stopping any running tween and resetting rotation, position and scale makes each
			// opening start from the same state, even if a close slide is still moving.
			iTween.Stop(menuBacker);
			menuBacker.transform.localRotation = Quaternion.Euler(0,0,0);
			menuBacker.transform.localPosition = new Vector3(0,1500,0);
			menuBacker.transform.localScale = Vector3.one;
			menuBacker.SetActive(true);
			
			iTween.MoveTo(menuBacker, iTween.Hash("islocal", true, "position", Vector3.zero, "time", 0.2f, "easetype", iTween.EaseType.easeOutCirc));

			Invoke("FadeInBrush", 0.3f);
		}
	}

	/// <summary>
	/// Writes the board to test.txt under persistentDataPath, replacing any earlier file, in a
	/// brace-and-quote layout. It writes one entry per spawned tile with its shade and rounded
	/// local x and y, then three medal times, then the start and finish pieces if they have been
	/// placed. Start and finish cells are listed as tiles because they stay spawned while
	/// deactivated.
	/// </summary>
	public void MenuPressed()
	{
		StreamWriter sr = File.CreateText(Application.persistentDataPath+"/test.txt");
		sr.WriteLine("{\n    \"data\":{\n        \"tiles\":[");

		foreach(TileEditorManager one in tiles)
		{
			if(one.spawned == true)
			{
				if(one.dark == true)
				{
					sr.WriteLine("            \"tile\"\n            {\n               \"name\": \"dark\",\n               \"x\": "+(Mathf.RoundToInt(one.transform.localPosition.x)).ToString()+",\n               \"y\": "+(Mathf.RoundToInt(one.transform.localPosition.y)).ToString()+"\n            },");
				}
				else
				{
					sr.WriteLine("            \"tile\"\n            {\n               \"name\": \"light\",\n               \"x\": "+(Mathf.RoundToInt(one.transform.localPosition.x)).ToString()+",\n               \"y\": "+(Mathf.RoundToInt(one.transform.localPosition.y)).ToString()+"\n            },");
				}
			}
		}

		// Times use the format "00", so 5 seconds is written as 05 and 123 stays 123.
		sr.WriteLine("            \"tile\"\n            {\n               \"name\": \"Gold Time\",\n               \"sec\": "+GoldSeconds.ToString("00")+",\n               \"msec\": "+GoldMSeconds.ToString("00")+"\n            },");
		sr.WriteLine("            \"tile\"\n            {\n               \"name\": \"Silver Time\",\n               \"sec\": "+SilverSeconds.ToString("00")+",\n               \"msec\": "+SilverMSeconds.ToString("00")+"\n            },");
		sr.WriteLine("            \"tile\"\n            {\n               \"name\": \"Bronze Time\",\n               \"sec\": "+BronzeSeconds.ToString("00")+",\n               \"msec\": "+BronzeMSeconds.ToString("00")+"\n            },");

		// When start is null, or its name has neither Tall nor Short, no start entry is written.
		if(start != null && start.transform.name.Contains("Tall"))
		{
			// localEulerAngles.z lies between 0 and 360 and is rounded here. The four rotations
			// StartEditorController tweens to (0, 270, 180, 90) therefore map to Right, Down, Left
			// and Up. Any other angle, such as 225 while a tween is running, is written as Up.
			if(Mathf.RoundToInt(start.transform.localEulerAngles.z) == 0)
			{
				sr.WriteLine("            \"tile\"\n            {\n               \"name\": \"Start Tall Facing Right\",\n               \"x\": "+(Mathf.RoundToInt(start.transform.localPosition.x)).ToString()+",\n               \"y\": "+(Mathf.RoundToInt(start.transform.localPosition.y)).ToString()+"\n            },");
			}
			else if(Mathf.RoundToInt(start.transform.localEulerAngles.z) == 270)
			{
				sr.WriteLine("            \"tile\"\n            {\n               \"name\": \"Start Tall Facing Down\",\n               \"x\": "+(Mathf.RoundToInt(start.transform.localPosition.x)).ToString()+",\n               \"y\": "+(Mathf.RoundToInt(start.transform.localPosition.y)).ToString()+"\n            },");
			}
			else if(Mathf.RoundToInt(start.transform.localEulerAngles.z) == 180)
			{
				sr.WriteLine("            \"tile\"\n            {\n               \"name\": \"Start Tall Facing Left\",\n               \"x\": "+(Mathf.RoundToInt(start.transform.localPosition.x)).ToString()+",\n               \"y\": "+(Mathf.RoundToInt(start.transform.localPosition.y)).ToString()+"\n            },");
			}
			else
			{
				sr.WriteLine("            \"tile\"\n            {\n               \"name\": \"Start Tall Facing Up\",\n               \"x\": "+(Mathf.RoundToInt(start.transform.localPosition.x)).ToString()+",\n               \"y\": "+(Mathf.RoundToInt(start.transform.localPosition.y)).ToString()+"\n            },");
			}
		}
		else if(start != null && start.transform.name.Contains("Short"))
		{
			if(Mathf.RoundToInt(start.transform.localEulerAngles.z) == 0)
			{
				sr.WriteLine("            \"tile\"\n            {\n               \"name\": \"Start Short Facing Right\",\n               \"x\": "+(Mathf.RoundToInt(start.transform.localPosition.x)).ToString()+",\n               \"y\": "+(Mathf.RoundToInt(start.transform.localPosition.y)).ToString()+"\n            },");
			}
			else if(Mathf.RoundToInt(start.transform.localEulerAngles.z) == 270)
			{
				sr.WriteLine("            \"tile\"\n            {\n               \"name\": \"Start Short Facing Down\",\n               \"x\": "+(Mathf.RoundToInt(start.transform.localPosition.x)).ToString()+",\n               \"y\": "+(Mathf.RoundToInt(start.transform.localPosition.y)).ToString()+"\n            },");
			}
			else if(Mathf.RoundToInt(start.transform.localEulerAngles.z) == 180)
			{
				sr.WriteLine("            \"tile\"\n            {\n               \"name\": \"Start Short Facing Left\",\n               \"x\": "+(Mathf.RoundToInt(start.transform.localPosition.x)).ToString()+",\n               \"y\": "+(Mathf.RoundToInt(start.transform.localPosition.y)).ToString()+"\n            },");
			}
			else
			{
				sr.WriteLine("            \"tile\"\n            {\n               \"name\": \"Start Short Facing Up\",\n               \"x\": "+(Mathf.RoundToInt(start.transform.localPosition.x)).ToString()+",\n               \"y\": "+(Mathf.RoundToInt(start.transform.localPosition.y)).ToString()+"\n            },");
			}
		}

		// When finish is null no finish entry is written either. A tall finish at 0 degrees is saved
		// as vertical and at any other angle as horizontal; a short finish has no orientation.
		if(finish != null && finish.transform.name.Contains("Tall"))
		{
			if(Mathf.RoundToInt(finish.transform.localEulerAngles.z) == 0)
			{
				// Finish entries close without a trailing comma, unlike every entry written before
				// them.
				sr.WriteLine("            \"tile\"\n            {\n               \"name\": \"Finish Tall Vertical\",\n               \"x\": "+(Mathf.RoundToInt(finish.transform.localPosition.x)).ToString()+",\n               \"y\": "+(Mathf.RoundToInt(finish.transform.localPosition.y)).ToString()+"\n            }");
			}
			else
			{
				sr.WriteLine("            \"tile\"\n            {\n               \"name\": \"Finish Tall Horizontal\",\n               \"x\": "+(Mathf.RoundToInt(finish.transform.localPosition.x)).ToString()+",\n               \"y\": "+(Mathf.RoundToInt(finish.transform.localPosition.y)).ToString()+"\n            }");
			}
		}
		else if(finish != null && finish.transform.name.Contains("Short"))
		{
			sr.WriteLine("            \"tile\"\n            {\n               \"name\": \"Finish Short\",\n               \"x\": "+(Mathf.RoundToInt(finish.transform.localPosition.x)).ToString()+",\n               \"y\": "+(Mathf.RoundToInt(finish.transform.localPosition.y)).ToString()+"\n            }");
		}

		sr.WriteLine("       ]\n    }\n}");
		sr.Close();
	}

	 
	/// <summary>
	/// Closes the menu. It releases the lock after 0.5 seconds and shows brushButton again after
	/// 0.2. It also restores full alpha on the grid and main panels over 0.4 seconds and slides
	/// menuBacker to y -1500 in 0.3 seconds.
	/// </summary>
	public void BackPressed()
	{
		if(menuMoving== false)
		{
			menuMoving = true;
			Invoke("MenuFix", 0.5f);
			Invoke("ShowMenu", 0.2f);
			
			anyMenuOpen = false;
			
			TweenAlpha.Begin(gridPanel, 0.4f, 1);
			TweenAlpha.Begin(mainPanel, 0.4f, 1);

			// boardPanel is faded only when the brush menu was the one open.
			if(menuOpen == "Brush")
			{
				TweenAlpha.Begin(boardPanel, 0.1f, 0);
			}
			
			iTween.MoveTo(menuBacker, iTween.Hash("islocal", true, "position", new Vector3(0,-1500,0), "time", 0.3f, "easetype", iTween.EaseType.easeInCirc));
			
			menuOpen = string.Empty;
		}
	}

	/// <summary>
	/// Run by Invoke from BrushPressed. The panel is activated first because an inactive object
	/// would not show the fade.
	/// </summary>
	void FadeInBrush()
	{
		boardPanel.SetActive(true);
		TweenAlpha.Begin(boardPanel, 0.2f, 1);
	}

	/// <summary>
	/// Sets Add mode, in which TileEditorManager spawns floor on each empty cell that an object
	/// tagged Mouse collides with. It then closes the menu as BackPressed does, except that
	/// boardPanel is always faded.
	/// </summary>
	public void AddBrush()
	{
		if(!menuMoving)
		{
			menuMoving = true;
			Invoke("MenuFix", 0.5f);
			
			MouseFollower.mode = "Add";
			
			menuOpen = string.Empty;
			
			Invoke("ShowMenu", 0.2f);
			
			
			anyMenuOpen = false;
			
			TweenAlpha.Begin(gridPanel, 0.4f, 1);
			TweenAlpha.Begin(boardPanel, 0.1f, 0);
			TweenAlpha.Begin(mainPanel, 0.4f, 1);
			
			iTween.MoveTo(menuBacker, iTween.Hash("islocal", true, "position", new Vector3(0,-1500,0), "time", 0.3f, "easetype", iTween.EaseType.easeInCirc));
		}
	}

	/// <summary>
	/// Same close sequence as AddBrush, with Remove mode. In this mode touched floor tiles are
	/// despawned, and a start piece's Clicked removes that piece together with the cells it held.
	/// </summary>
	public void MinusBrush()
	{
		if(!menuMoving)
		{
			menuMoving = true;
			Invoke("MenuFix", 0.5f);
		
			MouseFollower.mode = "Remove";
			
			menuOpen = string.Empty;
			
			Invoke("ShowMenu", 0.2f);
			
			anyMenuOpen = false;
			
			TweenAlpha.Begin(gridPanel, 0.4f, 1);
			TweenAlpha.Begin(boardPanel, 0.1f, 0);
			TweenAlpha.Begin(mainPanel, 0.4f, 1);
			
			iTween.MoveTo(menuBacker, iTween.Hash("islocal", true, "position", new Vector3(0,-1500,0), "time", 0.3f, "easetype", iTween.EaseType.easeInCirc));
		}
	}

	/// <summary>
	/// Rotate mode makes StartEditorController.Clicked step a start piece through its four
	/// rotations; the menu closes as in AddBrush.
	/// </summary>
	public void ObstacleRotateBrush()
	{
		if(!menuMoving)
		{
			menuMoving = true;
			Invoke("MenuFix", 0.5f);
			
			MouseFollower.mode = "Rotate";
			
			menuOpen = string.Empty;
			
			Invoke("ShowMenu", 0.2f);
			
			
			anyMenuOpen = false;
			
			TweenAlpha.Begin(gridPanel, 0.4f, 1);
			TweenAlpha.Begin(boardPanel, 0.1f, 0);
			TweenAlpha.Begin(mainPanel, 0.4f, 1);
			
			iTween.MoveTo(menuBacker, iTween.Hash("islocal", true, "position", new Vector3(0,-1500,0), "time", 0.3f, "easetype", iTween.EaseType.easeInCirc));
		}
	}

	public void ObstacleMinusBrush()
	{
		if(!menuMoving)
		{
			menuMoving = true;
			Invoke("MenuFix", 0.5f);
			
			MouseFollower.mode = "DeleteObstacle";
			
			menuOpen = string.Empty;
			
			Invoke("ShowMenu", 0.2f);
			
			
			anyMenuOpen = false;
			
			TweenAlpha.Begin(gridPanel, 0.4f, 1);
			TweenAlpha.Begin(boardPanel, 0.1f, 0);
			TweenAlpha.Begin(mainPanel, 0.4f, 1);
			
			iTween.MoveTo(menuBacker, iTween.Hash("islocal", true, "position", new Vector3(0,-1500,0), "time", 0.3f, "easetype", iTween.EaseType.easeInCirc));
		}
	}



	/// <summary>
	/// The StartSmall, StartTall, FinishSmall and FinishTall modes make the next tile click place
	/// that piece through TileEditorManager.OnClick. Each of these methods closes the menu as
	/// AddBrush does.
	/// </summary>
	public void StartSmallBrush()
	{
		if(!menuMoving)
		{
			menuMoving = true;
			Invoke("MenuFix", 0.5f);
			
			MouseFollower.mode = "StartSmall";
			
			menuOpen = string.Empty;
			
			Invoke("ShowMenu", 0.2f);
			open = false;
			
			anyMenuOpen = false;
			
			TweenAlpha.Begin(gridPanel, 0.4f, 1);
			TweenAlpha.Begin(boardPanel, 0.1f, 0);
			TweenAlpha.Begin(mainPanel, 0.4f, 1);
			
			iTween.MoveTo(menuBacker, iTween.Hash("islocal", true, "position", new Vector3(0,-1500,0), "time", 0.3f, "easetype", iTween.EaseType.easeInCirc));
		}
	}

	public void StartLargeBrush()
	{
		if(!menuMoving)
		{
			menuMoving = true;
			Invoke("MenuFix", 0.5f);
			
			MouseFollower.mode = "StartTall";
			
			menuOpen = string.Empty;
			
			Invoke("ShowMenu", 0.2f);
			
			anyMenuOpen = false;
			
			TweenAlpha.Begin(gridPanel, 0.4f, 1);
			TweenAlpha.Begin(boardPanel, 0.1f, 0);
			TweenAlpha.Begin(mainPanel, 0.4f, 1);
			
			iTween.MoveTo(menuBacker, iTween.Hash("islocal", true, "position", new Vector3(0,-1500,0), "time", 0.3f, "easetype", iTween.EaseType.easeInCirc));
		}
	}


	public void FinishSmallBrush()
	{
		if(!menuMoving)
		{
			menuMoving = true;
			Invoke("MenuFix", 0.5f);
			
			MouseFollower.mode = "FinishSmall";
			
			menuOpen = string.Empty;
			
			Invoke("ShowMenu", 0.2f);
			open = false;
			
			anyMenuOpen = false;
			
			TweenAlpha.Begin(gridPanel, 0.4f, 1);
			TweenAlpha.Begin(boardPanel, 0.1f, 0);
			TweenAlpha.Begin(mainPanel, 0.4f, 1);
			
			iTween.MoveTo(menuBacker, iTween.Hash("islocal", true, "position", new Vector3(0,-1500,0), "time", 0.3f, "easetype", iTween.EaseType.easeInCirc));
		}
	}

	public void FinishLargeBrush()
	{
		if(!menuMoving)
		{
			menuMoving = true;
			Invoke("MenuFix", 0.5f);
			
			MouseFollower.mode = "FinishTall";
			
			menuOpen = string.Empty;
			
			Invoke("ShowMenu", 0.2f);
			
			anyMenuOpen = false;
			
			TweenAlpha.Begin(gridPanel, 0.4f, 1);
			TweenAlpha.Begin(boardPanel, 0.1f, 0);
			TweenAlpha.Begin(mainPanel, 0.4f, 1);
			
			iTween.MoveTo(menuBacker, iTween.Hash("islocal", true, "position", new Vector3(0,-1500,0), "time", 0.3f, "easetype", iTween.EaseType.easeInCirc));
		}
	}

	/// <summary>
	/// Run by Invoke 0.2 seconds into each close, bringing back the button that BrushPressed hid.
	/// </summary>
	void ShowMenu()
	{
		brushButton.SetActive(true);
	}

	/// <summary>
	/// Run by Invoke 0.5 seconds after each menu action, releasing the menuMoving lock so the next
	/// press is accepted.
	/// </summary>
	void MenuFix()
	{
		menuMoving = false;
		open = false;
	}
}
