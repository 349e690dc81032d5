// Stand-in for the game's own server (api.php) and its receipt check (arv.php): a small HTTP server on
// 127.0.0.1 that keeps user data and leaderboard times in memory, hands out settings.json, and refuses receipts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;

namespace GameServerStub
{
	public static class GameServer
	{
		static readonly object gate = new object();
		static readonly Dictionary<string, Dictionary<string, string>> users = new Dictionary<string, Dictionary<string, string>>();
		static readonly Dictionary<string, Dictionary<string, float>> boards = new Dictionary<string, Dictionary<string, float>>();
		static readonly JsonWriterOptions compact = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
		static HttpListener listener;
		static string baseUrl;

		// Starts the server once (on a free port) and returns its base URL, e.g. "http://127.0.0.1:PORT/".
		// The stored data outlives Stop/Start, as a real server's database would.
		public static string Start()
		{
			lock(gate)
			{
				if(listener != null) return baseUrl;
				for(int attempt = 0; ; attempt++)
				{
					TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
					probe.Start();
					int port = ((IPEndPoint)probe.LocalEndpoint).Port;
					probe.Stop();
					HttpListener l = new HttpListener();
					l.Prefixes.Add("http://127.0.0.1:" + port + "/");
					try { l.Start(); }
					catch(HttpListenerException) { if(attempt < 5) continue; throw; }
					listener = l;
					baseUrl = "http://127.0.0.1:" + port + "/";
					new Thread(() => Serve(l)) { IsBackground = true, Name = "GameServer" }.Start();
					return baseUrl;
				}
			}
		}

		public static void Stop()
		{
			lock(gate)
			{
				if(listener == null) return;
				try { listener.Close(); } catch(Exception) { }
				listener = null;
			}
		}

		static void Serve(HttpListener l)
		{
			while(l.IsListening)
			{
				HttpListenerContext ctx;
				try { ctx = l.GetContext(); }
				catch(Exception) { return; }
				ThreadPool.QueueUserWorkItem(_ => Answer(ctx));
			}
		}

		static void Answer(HttpListenerContext ctx)
		{
			int status = 200;
			string reply;
			try
			{
				string path = ctx.Request.Url.AbsolutePath;
				if(path.EndsWith("arv.php", StringComparison.OrdinalIgnoreCase)) reply = "Denied"; // receipts are never approved
				else if(path.EndsWith("api.php", StringComparison.OrdinalIgnoreCase))
				{
					string body;
					using(StreamReader r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = r.ReadToEnd();
					lock(gate) reply = Api(ParseForm(body));
				}
				else { status = 404; reply = "Not Found"; }
			}
			catch(Exception e)
			{
				status = 500;
				reply = Fail(e.Message);
			}
			try
			{
				byte[] bytes = Encoding.UTF8.GetBytes(reply);
				ctx.Response.StatusCode = status;
				ctx.Response.ContentType = reply.StartsWith("{") ? "application/json" : "text/plain";
				ctx.Response.ContentLength64 = bytes.Length;
				ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
				ctx.Response.Close();
			}
			catch(Exception) { }
		}

		static Dictionary<string, string> ParseForm(string body)
		{
			Dictionary<string, string> form = new Dictionary<string, string>();
			foreach(string pair in body.Split('&'))
			{
				if(pair.Length == 0) continue;
				int eq = pair.IndexOf('=');
				string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
				form[key] = eq < 0 ? string.Empty : WebUtility.UrlDecode(pair.Substring(eq + 1));
			}
			return form;
		}

		static string Field(Dictionary<string, string> form, string key)
		{
			string v;
			return form.TryGetValue(key, out v) ? v : string.Empty;
		}

		// The token is not checked: the game only sends its configured placeholder.
		static string Api(Dictionary<string, string> form)
		{
			string user = Field(form, "username");
			switch(Field(form, "type"))
			{
				case "getuserdata":
				{
					Dictionary<string, string> data;
					if(!users.TryGetValue(user, out data)) data = new Dictionary<string, string>();
					return Envelope(w => { foreach(KeyValuePair<string, string> kv in data) w.WriteString(kv.Key, kv.Value); });
				}
				case "saveuserdata":
				{
					string key = Field(form, "key");
					if(user.Length == 0 || key.Length == 0) return Fail("username and key required");
					Dictionary<string, string> data;
					if(!users.TryGetValue(user, out data)) users[user] = data = new Dictionary<string, string>();
					data[key] = Field(form, "value");
					return "{\"success\":true}";
				}
				case "leaderboard":
					return Leaderboard(Field(form, "query"));
				case "settings":
					return Settings(false);
				case "challenge":
					return Settings(true);
				default:
					return Fail("unknown type");
			}
		}

		// Queries as the game writes them:
		//   select NAME fields user, score where limit N sort score
		//   selectaround NAME fields score where user=ID
		//   update NAME set score=S where user=ID      (keeps the user's best, i.e. lowest, time)
		static string Leaderboard(string query)
		{
			string[] words = query.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
			if(words.Length < 2) return "{\"leaderboard\":[]}";
			string verb = words[0], name = words[1];
			string user = Word(words, "user=");
			Dictionary<string, float> board;
			if(!boards.TryGetValue(name, out board)) board = new Dictionary<string, float>();
			if(verb == "update")
			{
				float score;
				if(user.Length == 0 || !float.TryParse(Word(words, "score="), NumberStyles.Float, CultureInfo.InvariantCulture, out score) || score <= 0)
					return Fail("user and positive score required");
				boards[name] = board;
				float old;
				if(!board.TryGetValue(user, out old) || score < old) board[user] = score;
				return "{\"success\":true}";
			}
			List<KeyValuePair<string, float>> ranked = board.OrderBy(kv => kv.Value).ThenBy(kv => kv.Key, StringComparer.Ordinal).ToList();
			int from = 0, to = 0;
			if(verb == "select")
			{
				int limit;
				int at = Array.IndexOf(words, "limit");
				if(at < 0 || at + 1 >= words.Length || !int.TryParse(words[at + 1], out limit)) limit = 100;
				to = Math.Min(ranked.Count, Math.Max(0, limit));
			}
			else if(verb == "selectaround")
			{
				int me = ranked.FindIndex(kv => kv.Key == user);
				if(me >= 0) { from = Math.Max(0, me - 10); to = Math.Min(ranked.Count, me + 11); }
			}
			StringBuilder sb = new StringBuilder("{\"leaderboard\":[");
			for(int i = from; i < to; i++)
			{
				if(i > from) sb.Append(',');
				sb.Append("{\"user\":\"").Append(Escape(ranked[i].Key))
					.Append("\",\"score\":\"").Append(ranked[i].Value.ToString("0.00", CultureInfo.InvariantCulture))
					.Append("\",\"rank\":\"").Append(i + 1).Append("\"}");
			}
			return sb.Append("]}").ToString();
		}

		static string Word(string[] words, string prefix)
		{
			foreach(string w in words) if(w.StartsWith(prefix)) return w.Substring(prefix.Length);
			return string.Empty;
		}

		// settings.json beside the assembly: "Challenge*" keys answer the challenge request, the others
		// the settings request. Scalars go out as strings, lists as lists of strings.
		static string Settings(bool challenge)
		{
			string file = Path.Combine(Path.GetDirectoryName(typeof(GameServer).Assembly.Location), "GameServer", "settings.json");
			if(!File.Exists(file)) return Fail("no settings file");
			using(JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
			{
				return Envelope(w =>
				{
					foreach(JsonProperty p in doc.RootElement.EnumerateObject())
					{
						if(p.Name.StartsWith("Challenge") != challenge) continue;
						if(p.Value.ValueKind == JsonValueKind.Array)
						{
							w.WriteStartArray(p.Name);
							foreach(JsonElement e in p.Value.EnumerateArray()) w.WriteStringValue(Scalar(e));
							w.WriteEndArray();
						}
						else w.WriteString(p.Name, Scalar(p.Value));
					}
				});
			}
		}

		static string Scalar(JsonElement e)
		{
			switch(e.ValueKind)
			{
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.True: return "true";
				case JsonValueKind.False: return "false";
				case JsonValueKind.Null: return string.Empty;
				default: return e.GetRawText();
			}
		}

		// {"success":true,"data":[{...}]} written compact: readers cut the record out by position.
		static string Envelope(Action<Utf8JsonWriter> record)
		{
			using(MemoryStream ms = new MemoryStream())
			{
				using(Utf8JsonWriter w = new Utf8JsonWriter(ms, compact))
				{
					w.WriteStartObject();
					w.WriteBoolean("success", true);
					w.WriteStartArray("data");
					w.WriteStartObject();
					record(w);
					w.WriteEndObject();
					w.WriteEndArray();
					w.WriteEndObject();
				}
				return Encoding.UTF8.GetString(ms.ToArray());
			}
		}

		static string Fail(string why)
		{
			return "{\"success\":false,\"error\":\"" + Escape(why) + "\"}";
		}

		static string Escape(string s)
		{
			return JsonEncodedText.Encode(s, JavaScriptEncoder.UnsafeRelaxedJsonEscaping).ToString();
		}
	}
}
