// Stand-in for NGUI's NGUITools (RandomRange) and ByteReader (reads `KEY = value` lines into a
// dictionary, skipping blank and `//` lines, `\n` in a value becoming a line break).
using System;
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	// A random whole number from min to max, both included.
	public static int RandomRange(int min, int max)
	{
		if (min == max) return min;
		return UnityEngine.Random.Range(min, max + 1);
	}

	// The first component T on go, or null; unlike GetComponent it never adds a blank one.
	internal static T FindOn<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		T[] found = go.GetComponents<T>();
		return found != null && found.Length > 0 ? found[0] : null;
	}
}

public class ByteReader
{
	readonly string mText;

	// A missing asset reads as empty.
	public ByteReader(TextAsset asset) { mText = asset != null ? asset.text ?? "" : ""; }

	public Dictionary<string, string> ReadDictionary()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>();
		foreach (string raw in mText.TrimStart('\uFEFF').Split('\n'))
		{
			string line = raw.Trim();
			if (line.Length == 0 || line.StartsWith("//", StringComparison.Ordinal)) continue;
			int eq = line.IndexOf('=');
			if (eq <= 0) continue;
			string key = line.Substring(0, eq).Trim();
			if (key.Length == 0) continue;
			dict[key] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
		}
		return dict;
	}
}
