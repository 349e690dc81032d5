// Stand-in for Unity's WWW and WWWForm: real HTTP requests through System.Net.Http, made when the WWW is
// made (so a run is the same every time) and then waited on by coroutines; the answer comes from wherever
// the URL points. This machine has no network beyond itself: other hosts fail as unreachable.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		volatile bool done;
		byte[] body = new byte[0];
		string failure;
		Texture2D tex;

		readonly string url;
		/// <summary>
		/// The priority is stored but changes nothing in this stub.
		/// </summary>
		public ThreadPriority threadPriority { get; set; }

		public WWW(string url) : this(url, null, (IDictionary<string, string>)null) { }

		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url, postData, (IDictionary<string, string>)headers) { }

		public WWW(string url, byte[] postData, Hashtable headers) : this(url, postData, ToDictionary(headers)) { }

		WWW(string url, byte[] postData, IDictionary<string, string> headers)
		{
			this.url = url;
			threadPriority = ThreadPriority.Normal;
			Uri uri;
			if(!Uri.TryCreate(url, UriKind.Absolute, out uri) || !uri.IsLoopback) { failure = "Could not resolve host"; done = true; Debug.Log("WWW (no network): " + url); return; }
			// The constructor blocks until the whole response is read, so the request is finished
			// before any coroutine yields on it. Unity's WWW runs in the background across frames.
			Fetch(postData, headers).GetAwaiter().GetResult();
		}

		public override bool keepWaiting { get { return !done; } }

		// Null on success, else the failure text (a refused connection, or the status line of an HTTP error).
		public string error { get { return done ? failure : null; } }

		public string text { get { return done ? Encoding.UTF8.GetString(body) : string.Empty; } }

		// No image decoding here: a blank texture.
		public Texture2D texture { get { if(tex == null) tex = new Texture2D(2, 2); return tex; } }

		public static string EscapeURL(string s)
		{
			return WebUtility.UrlEncode(s);
		}

		public void Dispose()
		{
			cancel.Cancel();
		}

		async Task Fetch(byte[] postData, IDictionary<string, string> headers)
		{
			try
			{
				HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
				string contentType = "application/x-www-form-urlencoded";
				if(headers != null)
				{
					foreach(KeyValuePair<string, string> h in headers)
					{
						if(string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = h.Value;
						else request.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
				}
				if(postData != null)
				{
					request.Content = new ByteArrayContent(postData);
					request.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
				}
				using(HttpResponseMessage response = await client.SendAsync(request, cancel.Token).ConfigureAwait(false))
				{
					body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if((int)response.StatusCode >= 400) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch(Exception e)
			{
				failure = e.GetBaseException().Message;
				if(string.IsNullOrEmpty(failure)) failure = "Request failed";
			}
			done = true;
		}

		static IDictionary<string, string> ToDictionary(Hashtable headers)
		{
			if(headers == null) return null;
			Dictionary<string, string> d = new Dictionary<string, string>();
			foreach(DictionaryEntry e in headers) d[e.Key.ToString()] = e.Value == null ? string.Empty : e.Value.ToString();
			return d;
		}
	}

	public class WWWForm
	{
		readonly StringBuilder fields = new StringBuilder();

		public void AddField(string fieldName, string value)
		{
			if(fields.Length > 0) fields.Append('&');
			fields.Append(WebUtility.UrlEncode(fieldName)).Append('=').Append(WebUtility.UrlEncode(value ?? string.Empty));
		}

		public byte[] data { get { return Encoding.UTF8.GetBytes(fields.ToString()); } }

		internal Dictionary<string, string> headers
		{
			get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
		}
	}
}
