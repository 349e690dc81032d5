/*
 * Sends analytics hits to the Google Analytics collect endpoint as URL-encoded POST bodies through
 * Unity's WWW, one request per hit. One instance survives scene loads, and the static wrappers
 * forward to it or do nothing when there is none. Start fills the shared fields that every body
 * builder reads (screen size, device identifier, language, endpoint and an empty agent). It then
 * sends a session start, the optional device stats events and a retention event, which is worked
 * out from a first-launch time kept in PlayerPrefs. Pausing, resuming and quitting map to session
 * end and start hits.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Globalization;
using System.Text;

public class GoogleAnalytics : MonoBehaviour {
	/// <summary>
	/// Sent as the tid parameter of every hit.
	/// </summary>
	public string propertyID;
	/// <summary>
	/// Set by the first Awake and checked by every static wrapper before it forwards a call.
	/// </summary>
	public static GoogleAnalytics instance;

	/// <summary>
	/// bundleID is sent as aid and appVersion as av, both unescaped. appName is URL-escaped and
	/// sent as an.
	/// </summary>
	public string bundleID;
	public string appName;
	public string appVersion;
	/// <summary>
	/// When true, Start sends nine "Stats" events describing the device, right after the session
	/// start.
	/// </summary>
	public bool AutoLogDeviceInfo = true;

	/// <summary>
	/// Filled once in Start and concatenated into every body. agent is empty, so appending it to a
	/// body adds nothing.
	/// </summary>
	string screenRes, clientID, lang, url, agent;
	Hashtable headers;

	void Awake () {
		// A later copy, for example from reloading the scene that holds this object, destroys
		// itself so only the first instance ever sends hits.
		if (instance) {
			DestroyImmediate (gameObject);
			return;
		}

		DontDestroyOnLoad (gameObject);
		instance = this;
	}

	void Start () {
		url = "http://www.google-analytics.com/collect";
		screenRes = Screen.width + "x" + Screen.height;
		clientID = SystemInfo.deviceUniqueIdentifier;
		lang = Application.systemLanguage.ToString();
		agent = "";
		
		string os = SystemInfo.operatingSystem;
		// Keeps the OS string from its first digit onward, so "Name 10.1" becomes "10.1". The
		// string must contain a digit, because IndexOfAny returns -1 otherwise and Substring
		// rejects it.
		os = os.Substring(os.IndexOfAny (new char[]{ '1', '2', '3', '4', '5', '6', '7', '8', '9', '0' }));
		
		doStartSession();
		
		// Auto log the device type, model, OS and memory:
		if (AutoLogDeviceInfo) {
			doLogEvent ("DeviceType", "Stats", SystemInfo.deviceType.ToString());
			doLogEvent ("DeviceModel", "Stats", SystemInfo.deviceModel);
			// The OS name is everything before the last space, so "Name 10.1" gives "Name".
			doLogEvent ("OS", "Stats", SystemInfo.operatingSystem.Substring(0,SystemInfo.operatingSystem.LastIndexOf(' ')));
			doLogEvent ("OSVersion", "Stats", os);
			doLogEvent ("Memory", "Stats", SystemInfo.systemMemorySize.ToString());
			doLogEvent ("CPU", "Stats", SystemInfo.processorType);
			
			doLogEvent ("CPUCores", "Stats", SystemInfo.processorCount.ToString());
			doLogEvent ("GPU", "Stats", SystemInfo.graphicsDeviceName);
			doLogEvent ("GPUMemory", "Stats", SystemInfo.graphicsMemorySize.ToString());
		}
		
		// Sets a User-Agent header that carries the empty agent string.
		headers = new Hashtable();
		headers.Add("User-Agent", agent);

		Retention ();
	}

	//Retention
	void Retention ()
	{
		if (instance == null) {
			return;
		}

		// The first launch is stored once, as UTC text in a fixed invariant-culture format, so
		// later reads do not depend on the device's culture.
		if (!PlayerPrefs.HasKey ("FirstLogin")) {
			PlayerPrefs.SetString ("FirstLogin", System.DateTime.UtcNow.ToString ("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture)); //EXAMPLE: 02/29/2012 00:00:00
		}

		DateTime today = DateTime.Today;
		DateTime firstLogin;
		// Values not in the exact format fall back to a culture-dependent Parse.
		if (!System.DateTime.TryParseExact (PlayerPrefs.GetString ("FirstLogin"), "MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out firstLogin)) {
			firstLogin = System.DateTime.Parse (PlayerPrefs.GetString ("FirstLogin"));
		}
		
		// Whole calendar days from the local date of the stored UTC time to today's local date.
		// For example, a first login on local 02/27 and today 02/29 gives 2.
		int retentionDay = (today - DateTime.SpecifyKind (firstLogin, DateTimeKind.Utc).ToLocalTime ().Date).Days;

		// Zero covers the first day. A negative count, such as after the device clock moves back,
		// is also reported as Day0.
		if (retentionDay <= 0) {
			LogEvent ("Day0", "Retention", "Launched");
			FlurryAgent.Instance.logEvent ("Retention | Day0");
		} else {
			// Days 1 to 7 each get their own action, and day 8 and every later day share one. Each
			// choice goes to both trackers, with category "Retention" and label "Launched".
			switch (retentionDay) {
			case 1:
				LogEvent ("Day1", "Retention", "Launched");
				FlurryAgent.Instance.logEvent ("Retention | Day1");
				break;
			case 2:
				LogEvent ("Day2", "Retention", "Launched");
				FlurryAgent.Instance.logEvent ("Retention | Day2");
				break;
			case 3:
				LogEvent ("Day3", "Retention", "Launched");
				FlurryAgent.Instance.logEvent ("Retention | Day3");
				break;
			case 4:
				LogEvent ("Day4", "Retention", "Launched");
				FlurryAgent.Instance.logEvent ("Retention | Day4");
				break;
			case 5:
				LogEvent ("Day5", "Retention", "Launched");
				FlurryAgent.Instance.logEvent ("Retention | Day5");
				break;
			case 6:
				LogEvent ("Day6", "Retention", "Launched");
				FlurryAgent.Instance.logEvent ("Retention | Day6");
				break;
			case 7:
				LogEvent ("Day7", "Retention", "Launched");
				FlurryAgent.Instance.logEvent ("Retention | Day7");
				break;
			default:
				LogEvent ("Day8andHigher", "Retention", "Launched");
				FlurryAgent.Instance.logEvent ("Retention | Day8andHigher");
				break;
			}
		}
	}
	
	/// <summary>
	/// Every pause ends the session and every resume starts a new one, so one run can produce
	/// several sessions.
	/// </summary>
	void OnApplicationPause(bool paused) {
		if (paused) {
			doEndSession();
		}
		else {
			doStartSession();
		}
	}
	
	void OnApplicationQuit() {
		doEndSession();
	}
	
	
	public static void StartSession () {
		if (instance) instance.doStartSession();
	}
	void doStartSession() {
		// Shared body: protocol version, language, hit type, screen size, app and client ids. qt
		// reports a fixed 2500 ms queue time, and z is a random number from 0 to 9,999,999 that
		// keeps identical bodies distinct.
		string body = 	//we must send every single post data for safety
			"v=1&" +
				"ul=" + lang + "&" +
				"t=event&" +
				"sr=" + screenRes + "&" +
				"an=" + WWW.EscapeURL(appName) + "&" +
				"tid=" + propertyID + "&" +
				"aid=" + bundleID + "&" +
				"cid=" + WWW.EscapeURL(clientID) + "&" +
				"av=" + appVersion + "&" +
				"ec=Session&" +
				"ea=SessionStart&" +
				"sc=start&" +
				"qt=2500" +
				agent +
				"&z=" + ((int)(UnityEngine.Random.value * 10000000));
		
		// The request object is not kept, so no response or error is read.
		new WWW(url, System.Text.Encoding.UTF8.GetBytes(body), headers);
	}
	
	public static void EndSession () {
		if (instance) instance.doEndSession();
	}
	void doEndSession() {
		string body = 	//we must send every single post data for safety
			"v=1&" +
				"ul=" + lang + "&" +
				"t=event&" +
				"sr=" + screenRes + "&" +
				"an=" + WWW.EscapeURL(appName) + "&" +
				"tid=" + propertyID + "&" +
				"aid=" + bundleID + "&" +
				"cid=" + WWW.EscapeURL(clientID) + "&" +
				"av=" + appVersion + "&" +
				"ec=Session&" +
				"ea=SessionEnd&" +
				"sc=end&" +
				"qt=2500" +
				agent +
				"&z=" + ((int)(UnityEngine.Random.value * 10000000));
		
		new WWW(url, System.Text.Encoding.UTF8.GetBytes(body), headers);
	}
	
	public static void LogScreen(string title) {
		if (instance) instance.doLogScreen(title);
	}
	void doLogScreen(string title) {
		// The escaped title goes out as the cd parameter of a screenview hit.
		title = WWW.EscapeURL (title);
		
		string body = 	//we must send every single post data for safety
			"v=1&" +
				"ul=" + lang + "&" +
				"t=screenview&" +
				"sr=" + screenRes + "&" +
				"an=" + WWW.EscapeURL(appName) + "&" +
				"tid=" + propertyID + "&" +
				"aid=" + bundleID + "&" +
				"cid=" + WWW.EscapeURL(clientID) + "&" +
				"av=" + appVersion + "&" +
				"cd=" + title + "&" + 
				"qt=2500" +
				agent +
				"&z=" + ((int)(UnityEngine.Random.value * 10000000));
		
		new WWW(url, System.Text.Encoding.UTF8.GetBytes(body), headers);
	}
	
	//Logs Event to tracking
	public static void LogEvent(string action, string category = "", string label = "") {
		if (instance) instance.doLogEvent(action,category,label);
	}
	void doLogEvent(string action, string category, string label) {
		action = WWW.EscapeURL (action);
		
		// An empty category or label leaves its parameter out. A non-empty one becomes "&ec=…" or
		// "&el=…", so LogEvent("Tap") sends only ea=Tap.
		if (category.Length > 0) {
			category = "&ec=" + WWW.EscapeURL (category);
		}
		if (label.Length > 0) {
			label = "&el=" + WWW.EscapeURL (label);
		}
		
		string body = 	//we must send every single post data for safety
			"v=1&" +
				"ul=" + lang + "&" +
				"t=event&" +
				"sr=" + screenRes + "&" +
				"an=" + WWW.EscapeURL(appName) + "&" +
				"tid=" + propertyID + "&" +
				"aid=" + bundleID + "&" +
				"cid=" + WWW.EscapeURL(clientID) + "&" +
				"av=" + appVersion + "&" +
				"ea=" + action +
				category +
				label +
				"&qt=2500" +
				agent +
				"&z=" + ((int)(UnityEngine.Random.value * 10000000));
		
		new WWW(url, System.Text.Encoding.UTF8.GetBytes(body), headers);
	}
	
	public static void LogTransaction(string id, float revenue = -1, string currency = "", string affiliation = "", string item = "", int quantity = 0) {
		if (instance) instance.doLogTransaction(id,revenue,currency,affiliation,item,quantity);
	}
	void doLogTransaction(string id, float revenue, string currency, string affiliation, string item, int quantity) {
		string rev = "";
		
		id = WWW.EscapeURL (id);
		
		// The default revenue of -1 leaves tr out, while 0 is sent as tr=0.
		if (revenue >= 0) {
			rev = "&tr=" + revenue;
		}
		if (currency.Length > 0) {
			currency = "&cu=" + WWW.EscapeURL (currency);
		}
		if (affiliation.Length > 0) {
			affiliation = "&ta=" + WWW.EscapeURL (affiliation);
		}
		
		string body = 	//we must send every single post data for safety
				"v=1&" +
				"ul=" + lang + "&" +
				"t=transaction&" +
				"sr=" + screenRes + "&" +
				"an=" + WWW.EscapeURL(appName) + "&" +
				"tid=" + propertyID + "&" +
				"aid=" + bundleID + "&" +
				"cid=" + WWW.EscapeURL(clientID) + "&" +
				"av=" + appVersion + "&" +
				"ti=" + id +
				rev +
				currency +
				affiliation +
				"&qt=2500" + 
				agent +
				"&z=" + ((int)(UnityEngine.Random.value * 10000000));
		
		new WWW(url, System.Text.Encoding.UTF8.GetBytes(body), headers);
		
		// The item hit goes out only for a non-empty item, reusing the escaped transaction id. The
		// default quantity of 0 is still sent as iq=0, and only a negative quantity leaves iq out.
		if (item.Length > 0) {
			string itemQ = "";
			item = WWW.EscapeURL(item);
			if (quantity >= 0) {
				itemQ = "&iq=" + quantity;
			}
			
			body = 	//we must send every single post data for safety
					"v=1&" +
					"ul=" + lang + "&" +
					"t=item&" +
					"sr=" + screenRes + "&" +
					"an=" + WWW.EscapeURL(appName) + "&" +
					"tid=" + propertyID + "&" +
					"aid=" + bundleID + "&" +
					"cid=" + WWW.EscapeURL(clientID) + "&" +
					"av=" + appVersion + "&" +
					"ti=" + id +
					"&in=" + item +
					itemQ +
					"&qt=2500" + 
					agent +
					"&z=" + ((int)(UnityEngine.Random.value * 10000000));
			
			new WWW(url, System.Text.Encoding.UTF8.GetBytes(body), headers);
		}
	}
	
	public static void LogSocial(string network, string action, string target) {
		if (instance) instance.doLogSocial(network,action,target);
	}
	
	void doLogSocial(string network, string action, string target) {
		// All three social values are escaped and always sent, even when empty.
		network = WWW.EscapeURL(network);
		action = WWW.EscapeURL(action);
		target = WWW.EscapeURL(target);
		
		string body = 	//we must send every single post data for safety
			"v=1&" +
				"ul=" + lang + "&" +
				"t=social&" +
				"sr=" + screenRes + "&" +
				"an=" + WWW.EscapeURL(appName) + "&" +
				"tid=" + propertyID + "&" +
				"aid=" + bundleID + "&" +
				"cid=" + WWW.EscapeURL(clientID) + "&" +
				"av=" + appVersion + "&" +
				"sn=" + network + "&" +
				"sa=" + action + "&" +
				"st=" + target +
				"&qt=2500" + 
				agent +
				"&z=" + ((int)(UnityEngine.Random.value * 10000000));
		
		new WWW(url, System.Text.Encoding.UTF8.GetBytes(body), headers);
	}
}
