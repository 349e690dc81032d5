// Stand-in for the SimpleJSON kit: a lenient JSON reader (it also takes the level editor's `"tile" {...}`
// entries and numbers with leading zeros); missing keys give a node that compares equal to null.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
	public class JSONNode
	{
		public virtual JSONNode this[string key] { get { return JSONMissing.Instance; } }
		public virtual JSONNode this[int index] { get { return JSONMissing.Instance; } }
		public virtual string Value { get { return ""; } }
		public virtual int Count { get { return 0; } }
		public virtual void Add(string key, JSONNode item) { }
		public virtual void Add(JSONNode item) { Add("", item); }

		public int AsInt
		{
			get
			{
				int i;
				if (int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return i;
				return (int)AsDouble;
			}
		}

		public float AsFloat { get { return (float)AsDouble; } }

		public double AsDouble
		{
			get
			{
				double d;
				return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0.0;
			}
		}

		public JSONClass AsObject { get { return this as JSONClass; } }

		static bool IsNull(object o) { return ReferenceEquals(o, null) || o is JSONMissing; }

		public static implicit operator string(JSONNode d) { return IsNull(d) ? null : d.Value; }

		public static bool operator ==(JSONNode a, object b)
		{
			if (ReferenceEquals(a, b)) return true;
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			// A data node also equals a string with the same text, so node == "x" can be true
			// here. SimpleJSON's operator compares references and only treats missing nodes as
			// equal to null.
			return b is string && a is JSONData && a.Value == (string)b;
		}

		public static bool operator !=(JSONNode a, object b) { return !(a == b); }
		public override bool Equals(object obj) { return this == obj; }
		public override int GetHashCode() { return base.GetHashCode(); }

		internal static string Quote(string s)
		{
			StringBuilder sb = new StringBuilder("\"");
			foreach (char c in s)
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					default:
						if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4")); else sb.Append(c);
						break;
				}
			}
			return sb.Append('"').ToString();
		}
	}

	/// <summary>What a missing key or index gives: equal to null, empty value, every lookup missing too.</summary>
	internal sealed class JSONMissing : JSONNode
	{
		internal static readonly JSONMissing Instance = new JSONMissing();
		public override string ToString() { return "null"; }
	}

	/// <summary>A string, number or literal; the text as it was written.</summary>
	internal sealed class JSONData : JSONNode
	{
		readonly string value;
		readonly bool quoted;

		internal JSONData(string value, bool quoted) { this.value = value; this.quoted = quoted; }

		public override string Value { get { return value; } }

		public override string ToString()
		{
			if (quoted) return Quote(value);
			double d;
			if (value == "true" || value == "false" || value == "null") return value;
			if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) && double.IsFinite(d))
				return d.ToString("R", CultureInfo.InvariantCulture);
			return Quote(value);
		}
	}

	internal sealed class JSONArray : JSONNode
	{
		readonly List<JSONNode> items = new List<JSONNode>();

		public override JSONNode this[int index] { get { return index >= 0 && index < items.Count ? items[index] : JSONMissing.Instance; } }
		public override int Count { get { return items.Count; } }
		public override void Add(string key, JSONNode item) { items.Add(item); }
		public override string ToString() { return "[" + string.Join(",", items) + "]"; }
	}

	public class JSONClass : JSONNode
	{
		readonly List<string> keys = new List<string>();
		readonly Dictionary<string, JSONNode> dict = new Dictionary<string, JSONNode>();

		public override JSONNode this[string key]
		{
			// Read-only here: SimpleJSON's indexers also have setters, and assigning through a
			// missing key there adds it.
			get { JSONNode n; return key != null && dict.TryGetValue(key, out n) ? n : JSONMissing.Instance; }
		}

		public override JSONNode this[int index] { get { return index >= 0 && index < keys.Count ? dict[keys[index]] : JSONMissing.Instance; } }
		public override int Count { get { return keys.Count; } }

		public override void Add(string key, JSONNode item)
		{
			key = key ?? "";
			if (!dict.ContainsKey(key)) keys.Add(key);
			dict[key] = item;
		}

		public override string ToString()
		{
			List<string> parts = new List<string>();
			foreach (string k in keys) parts.Add(Quote(k) + ":" + dict[k].ToString());
			return "{" + string.Join(",", parts) + "}";
		}
	}

	public static class JSON
	{
		/// <summary>Reads the first value of the text; null for empty text. Never throws on odd input:
		/// a key with no colon before its value, labels before array entries (`"tile" {...}`), bare words,
		/// numbers with leading zeros, single quotes, stray or trailing commas are all taken.</summary>
		public static JSONNode Parse(string aJSON)
		{
			if (aJSON == null) return null;
			int i = 0;
			SkipSpace(aJSON, ref i);
			return i < aJSON.Length ? ReadValue(aJSON, ref i) : null;
		}

		static void SkipSpace(string s, ref int i)
		{
			while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
		}

		static bool IsQuote(char c) { return c == '"' || c == '\''; }

		static JSONNode ReadValue(string s, ref int i)
		{
			SkipSpace(s, ref i);
			if (i >= s.Length) return new JSONData("", false);
			char c = s[i];
			if (c == '{') return ReadObject(s, ref i);
			if (c == '[') return ReadArray(s, ref i);
			if (IsQuote(c)) return new JSONData(ReadString(s, ref i), true);
			return new JSONData(ReadBare(s, ref i), false);
		}

		static JSONClass ReadObject(string s, ref int i)
		{
			JSONClass obj = new JSONClass();
			i++;
			while (true)
			{
				SkipSpace(s, ref i);
				if (i >= s.Length) return obj;
				char c = s[i];
				if (c == '}') { i++; return obj; }
				if (c == ',' || c == ':' || c == ']') { i++; continue; }
				string key = "";
				if (IsQuote(c)) key = ReadString(s, ref i);
				else if (c != '{' && c != '[') key = ReadBare(s, ref i);
				SkipSpace(s, ref i);
				if (i < s.Length && s[i] == ':') { i++; SkipSpace(s, ref i); }
				if (i >= s.Length || s[i] == ',' || s[i] == '}') obj.Add(key, new JSONData("", false));
				else obj.Add(key, ReadValue(s, ref i));
			}
		}

		static JSONArray ReadArray(string s, ref int i)
		{
			JSONArray arr = new JSONArray();
			i++;
			while (true)
			{
				SkipSpace(s, ref i);
				if (i >= s.Length) return arr;
				char c = s[i];
				if (c == ']') { i++; return arr; }
				if (c == ',' || c == ':' || c == '}') { i++; continue; }
				JSONNode item = ReadValue(s, ref i);
				SkipSpace(s, ref i);
				// A label before an entry ("tile" {...}, or "key": value) names nothing in an array: the
				// entry is the value after it.
				if (item is JSONData && i < s.Length && (s[i] == '{' || s[i] == '[' || s[i] == ':'))
				{
					if (s[i] == ':') { i++; SkipSpace(s, ref i); }
					if (i < s.Length && s[i] != ',' && s[i] != ']') item = ReadValue(s, ref i);
				}
				arr.Add(item);
			}
		}

		static string ReadString(string s, ref int i)
		{
			char q = s[i++];
			StringBuilder sb = new StringBuilder();
			while (i < s.Length && s[i] != q)
			{
				char c = s[i++];
				if (c != '\\' || i >= s.Length) { sb.Append(c); continue; }
				c = s[i++];
				switch (c)
				{
					case 'n': sb.Append('\n'); break;
					case 'r': sb.Append('\r'); break;
					case 't': sb.Append('\t'); break;
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'u':
						int code;
						if (i + 4 <= s.Length && int.TryParse(s.Substring(i, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
						{
							sb.Append((char)code);
							i += 4;
						}
						else sb.Append('u');
						break;
					default: sb.Append(c); break;
				}
			}
			i++;
			return sb.ToString();
		}

		// A word, number or literal up to the next space or delimiter (at least one character).
		static string ReadBare(string s, ref int i)
		{
			int start = i;
			while (i < s.Length && !char.IsWhiteSpace(s[i]) && ",:{}[]\"'".IndexOf(s[i]) < 0) i++;
			if (i == start) i++;
			return s.Substring(start, i - start);
		}
	}
}
