// Stand-in for the Facebook SDK (FB, FBResult, namespace Facebook): Init answers at once; Login signs in
// one local player; API answers from that player's own data (first name from the game's settings, no
// friends); Feed and AppRequest are logged and succeed. Answers arrive on the next frame, as a network
// answer would.
using System;
using System.Collections.Generic;
using System.Text.Json;
using Facebook;
using UnityEngine;

namespace Facebook
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate(FBResult result);

	public enum HttpMethod { GET }

	/// <summary>Runs the queued answers on the next frame.</summary>
	internal class FBAnswers : MonoBehaviour
	{
		static FBAnswers runner;
		static readonly Queue<Action> queue = new Queue<Action>();

		internal static void Later(Action answer)
		{
			queue.Enqueue(answer);
			if (runner != null) return;
			GameObject go = new GameObject("FacebookAnswers");
			DontDestroyOnLoad(go);
			runner = go.AddComponent<FBAnswers>();
		}

		void Update()
		{
			for (int n = queue.Count; n > 0 && queue.Count > 0; n--) queue.Dequeue()();
		}
	}
}

public class FBResult
{
	public string Error { get; private set; }
	public string Text { get; private set; }
	public Texture2D Texture { get; private set; }

	internal FBResult(string text, string error = null, Texture2D texture = null)
	{
		Text = text;
		Error = error;
		Texture = texture;
	}
}

public static class FB
{
	const string LocalUserId = "1000001";
	static bool loggedIn;
	static int posts;

	public static bool IsLoggedIn { get { return loggedIn; } }
	public static string UserId { get { return loggedIn ? LocalUserId : ""; } }
	public static string AccessToken { get { return loggedIn ? "local-token-" + LocalUserId : ""; } }
	public static string AppId { get { return "1000000000"; } }

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
	{
		if (onInitComplete != null) onInitComplete();
	}

	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		Debug.Log("FB.Login (" + scope + "): local player " + LocalUserId);
		// Login succeeds a frame later with no dialog, whatever the scope; the real SDK asks the
		// user and can report a cancel or an error.
		Answer(callback, () =>
		{
			loggedIn = true;
			return new FBResult(Serialize(new Dictionary<string, object> {
				{ "is_logged_in", true }, { "user_id", UserId }, { "access_token", AccessToken } }));
		});
	}

	public static void Logout()
	{
		loggedIn = false;
	}

	/// <summary>"/me?fields=..." gives id and first_name, plus empty "friends" and "apprequests" lists when
	/// asked for; ".../picture" gives a blank picture; any other query an empty "data" list.</summary>
	public static void API(string query, HttpMethod method, FacebookDelegate callback = null)
	{
		Answer(callback, () =>
		{
			if (!loggedIn) return new FBResult("", "FB.API " + query + ": not logged in");
			string path = query, args = "";
			int q = query.IndexOf('?');
			if (q >= 0) { path = query.Substring(0, q); args = query.Substring(q + 1); }
			string[] parts = path.Trim('/').Split('/');
			// A blank texture of the asked width and height (50 when missing) replaces the profile
			// picture the real Graph API returns.
			if (parts[parts.Length - 1] == "picture")
				return new FBResult("", null, new Texture2D(QueryInt(args, "width", 50), QueryInt(args, "height", 50)));
			if (parts.Length == 1 && (parts[0] == "me" || parts[0] == LocalUserId))
			{
				Dictionary<string, object> me = new Dictionary<string, object> {
					{ "id", LocalUserId }, { "first_name", PlayerPrefs.GetString("RandomName", "Player") } };
				// Friends and requests always come back empty, where the real Graph API lists the
				// player's actual ones.
				if (args.Contains("friends")) me["friends"] = EmptyList();
				if (args.Contains("apprequests")) me["apprequests"] = EmptyList();
				return new FBResult(Serialize(me));
			}
			return new FBResult(Serialize(EmptyList()));
		});
	}

	public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "",
		string linkDescription = "", string picture = "", string mediaSource = "", string actionName = "",
		string actionLink = "", string reference = "", Dictionary<string, string[]> properties = null,
		FacebookDelegate callback = null)
	{
		Debug.Log("FB.Feed: " + linkName + " | " + linkCaption + " | " + link);
		string id = LocalUserId + "_" + (++posts);
		// Feed succeeds without showing the share dialog, and the post id comes from a local
		// counter.
		Answer(callback, () => new FBResult(Serialize(new Dictionary<string, object> { { "id", id }, { "post_id", id } })));
	}

	public static void AppRequest(string message, string[] to = null, List<object> filters = null,
		string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "",
		FacebookDelegate callback = null)
	{
		Debug.Log("FB.AppRequest: " + title + " | " + message + " | " + data);
		string id = (++posts).ToString();
		Answer(callback, () => new FBResult(Serialize(new Dictionary<string, object> {
			{ "request", id }, { "to", to ?? new string[0] } })));
	}

	static void Answer(FacebookDelegate callback, Func<FBResult> result)
	{
		FBAnswers.Later(() =>
		{
			FBResult r = result();
			if (callback != null) callback(r);
		});
	}

	static Dictionary<string, object> EmptyList()
	{
		return new Dictionary<string, object> { { "data", new List<object>() } };
	}

	static string Serialize(object value)
	{
		return JsonSerializer.Serialize(value);
	}

	static int QueryInt(string args, string key, int fallback)
	{
		foreach (string pair in args.Split('&'))
		{
			int v;
			if (pair.StartsWith(key + "=") && int.TryParse(pair.Substring(key.Length + 1), out v)) return v;
		}
		return fallback;
	}
}
