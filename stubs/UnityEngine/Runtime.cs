// Stand-in for Unity's runtime services: Time (the frame loop's clock), Input (set by the host from typed
// player input), Screen and SystemInfo (an Android phone's answers), Application, PlayerPrefs (kept in a
// file under persistentDataPath), Resources (text from Resources/, prefabs from the host's list) and Debug.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		static float scale = 1;
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float fixedDeltaTime = Engine.FrameTime;
		public static int frameCount { get; private set; }
		internal static float levelStart;
		public static float timeSinceLevelLoad { get { return time - levelStart; } }
		public static float timeScale { get { return scale; } set { scale = Math.Max(0, value); } }
		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt; realtimeSinceStartup += dt;
			deltaTime = dt * scale; time += deltaTime;
		}
		internal static void Reset() { time = 0; deltaTime = 0; realtimeSinceStartup = 0; frameCount = 0; levelStart = 0; scale = 1; }
	}

	public enum KeyCode { None, Escape, Space, Return, Backspace, Menu, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9, UpArrow, DownArrow, LeftArrow, RightArrow, Mouse0 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
		public int tapCount;
	}

	public static class Input
	{
		static bool down, wasDown, moved;
		static Vector3 pos, lastPos;
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static bool multiTouchEnabled = true;

		/// <summary>The player's finger is down (or moves) at a screen point, in pixels.</summary>
		public static void SetTouch(float x, float y) { moved = down && (x != pos.x || y != pos.y); lastPos = pos; pos = new Vector3(x, y, 0); down = true; }
		/// <summary>The player's finger is lifted.</summary>
		public static void Release() { down = false; }
		/// <summary>A key is pressed for the next frame.</summary>
		public static void PressKey(KeyCode key) { keysDown.Add(key); }
		internal static void EndFrame() { wasDown = down; moved = false; keysDown.Clear(); lastPos = pos; }
		internal static void Clear() { down = wasDown = moved = false; keysDown.Clear(); }

		public static Vector3 mousePosition { get { return pos; } }
		/// <summary>
		/// Only button 0, the single finger, ever reports. Unity also reports the right and middle
		/// buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int b) { return b == 0 && down && !wasDown; }
		public static bool GetMouseButtonUp(int b) { return b == 0 && !down && wasDown; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		/// <summary>
		/// At most one touch is ever reported, and multiTouchEnabled is ignored. Unity reports
		/// every finger on the screen.
		/// </summary>
		public static int touchCount { get { return down || wasDown ? 1 : 0; } }
		/// <summary>
		/// The index is ignored, so any i gives the one touch. Unity throws for an index out of
		/// range.
		/// </summary>
		public static Touch GetTouch(int i)
		{
			TouchPhase phase = !down ? TouchPhase.Ended : !wasDown ? TouchPhase.Began : moved ? TouchPhase.Moved : TouchPhase.Stationary;
			return new Touch { position = pos, deltaPosition = pos - lastPos, phase = phase, tapCount = 1 };
		}
		public static Touch[] touches { get { return touchCount == 0 ? new Touch[0] : new[] { GetTouch(0) }; } }
	}

	public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

	public static class Screen
	{
		public static int width = 1280, height = 720;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public enum DeviceType { Unknown, Handheld, Console, Desktop }

	public static class SystemInfo
	{
		public static string deviceModel = "Android Phone";
		public static string operatingSystem = "Android OS 5.1 / API-22";
		public static int systemMemorySize = 2048;
		public static int graphicsMemorySize = 512;
		public static string processorType = "ARMv7 VFPv3 NEON";
		public static int processorCount = 4;
		public static string graphicsDeviceName = "Adreno (TM) 330";
		public static string deviceUniqueIdentifier = "local-device-0001";
		public static DeviceType deviceType = DeviceType.Handheld;
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage { English, French, German, Spanish, Italian, Portuguese, Russian, Japanese, Korean, Chinese, ChineseSimplified, ChineseTraditional, Dutch, Swedish, Turkish, Arabic, Polish, Unknown }

	public static class Application
	{
		static string dataPath;
		public static string loadedLevelName { get; internal set; }
		public static int targetFrameRate = -1;
		public static bool isEditor { get { return false; } }
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		/// <summary>A folder of the run (GAME_DATA, or "save" beside the program), where PlayerPrefs and files are kept.</summary>
		public static string persistentDataPath
		{
			get
			{
				if (dataPath == null) dataPath = Environment.GetEnvironmentVariable("GAME_DATA") ?? Path.Combine(AppContext.BaseDirectory, "save");
				Directory.CreateDirectory(dataPath);
				return dataPath;
			}
			set { dataPath = value; PlayerPrefs.Reload(); }
		}
		public static void LoadLevel(string name) { Engine.RequestLoad(name, null); }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			Engine.RequestLoad(name, op);
			return op;
		}
		/// <summary>
		/// This only logs the address, where Unity opens it in the device's browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
		public static void Quit() { Engine.Quit(); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }
		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
					}
				return values;
			}
		}
		internal static void Reload() { values = null; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		/// <summary>
		/// A value stored with SetString that parses as a number comes back from GetInt here. Unity
		/// keeps the types apart and gives the default.
		/// </summary>
		public static int GetInt(string key, int def) { string v; int i; return Values.TryGetValue(key, out v) && int.TryParse(v, out i) ? i : def; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string def) { string v; return Values.TryGetValue(key, out v) ? v : def; }
		public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
		public static void SetString(string key, string value) { Values[key] = value ?? ""; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void Save()
		{
			File.WriteAllLines(FilePath, Values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] data;
		public TextAsset(byte[] data) { this.data = data; }
		public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }
	}

	public static class Resources
	{
		/// <summary>The folder of the game's resources (copied beside the program by the build).</summary>
		public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type type)
		{
			if (type == typeof(Object) || type == typeof(GameObject))
			{
				GameObject prefab = Engine.Prefab(path);
				if (prefab != null) return prefab;
			}
			string file = Path.Combine(Root, path);
			if (!File.Exists(file))
			{
				string dir = Path.GetDirectoryName(file);
				file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(file) + ".*").FirstOrDefault() : null;
			}
			if (file != null && (type == typeof(Object) || type == typeof(TextAsset)))
				return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(path) };
			// Unity returns null for any asset it cannot find. This stub instead gives a new blank
			// instance of any other type that has a parameterless constructor.
			if (type != typeof(Object) && type != typeof(TextAsset) && type != typeof(GameObject) && type.GetConstructor(Type.EmptyTypes) != null)
				return (Object)Activator.CreateInstance(type); // missing art is blank
			return null;
		}
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { loaded = true }; }
	}

	public static class Debug
	{
		/// <summary>Where log lines go; the host prints them.</summary>
		public static Action<string> Output = Console.WriteLine;
		public static readonly List<string> Errors = new List<string>();
		public static void Log(object message) { Output(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Output("Warning: " + message); }
		public static void LogError(object message) { Errors.Add(message + ""); Output("Error: " + message); }
	}
}
