// Stands in for NGUI's Localization: key -> texts per language, loaded from a CSV with a "KEY,Lang1,Lang2..." header.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
	static Dictionary<string, string[]> mDictionary = new Dictionary<string, string[]>();
	static string mLanguage;
	static int mIndex;

	// The "KEY" row names the languages, one per column.
	public static Dictionary<string, string[]> dictionary
	{
		get { return mDictionary; }
		set { mDictionary = value ?? new Dictionary<string, string[]>(); SelectLanguage(mLanguage); }
	}

	public static string language
	{
		get { return mLanguage; }
		set { SelectLanguage(value); }
	}

	static void SelectLanguage(string lang)
	{
		mLanguage = lang;
		mIndex = 0;
		string[] langs;
		if (lang != null && mDictionary.TryGetValue("KEY", out langs))
		{
			int i = System.Array.IndexOf(langs, lang);
			if (i >= 0) mIndex = i;
		}
	}

	public static bool LoadCSV(TextAsset asset)
	{
		if (asset == null || asset.text == null) return false;
		List<List<string>> rows = ParseCSV(asset.text.TrimStart('\uFEFF'));
		if (rows.Count == 0 || rows[0].Count < 2) return false;
		int n = rows[0].Count - 1;
		Dictionary<string, string[]> dict = new Dictionary<string, string[]>();
		foreach (List<string> row in rows)
		{
			if (string.IsNullOrEmpty(row[0])) continue;
			string[] vals = new string[n];
			for (int i = 0; i < n; ++i) vals[i] = i + 1 < row.Count ? row[i + 1].Replace("\\n", "\n") : "";
			dict[row[0]] = vals;
		}
		dict["KEY"] = rows[0].GetRange(1, n).ToArray();
		dictionary = dict;
		return true;
	}

	// Fields split on commas; a quoted field may hold commas, line breaks and doubled quotes.
	static List<List<string>> ParseCSV(string text)
	{
		List<List<string>> rows = new List<List<string>>();
		List<string> row = new List<string>();
		StringBuilder cell = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i <= text.Length; ++i)
		{
			char c = i < text.Length ? text[i] : '\n';
			if (i == text.Length) quoted = false;
			if (quoted)
			{
				if (c != '"') cell.Append(c);
				else if (i + 1 < text.Length && text[i + 1] == '"') { cell.Append('"'); ++i; }
				else quoted = false;
			}
			else if (c == '"' && cell.Length == 0) quoted = true;
			else if (c == ',') { row.Add(cell.ToString()); cell.Length = 0; }
			else if (c == '\r' || c == '\n')
			{
				if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') ++i;
				row.Add(cell.ToString());
				cell.Length = 0;
				if (row.Count > 1 || row[0].Length > 0) rows.Add(row);
				row = new List<string>();
			}
			else cell.Append(c);
		}
		return rows;
	}

	// The text of the current language (the first when it is empty), or the key itself when missing.
	public static string Get(string key)
	{
		string[] vals;
		if (key == null || !mDictionary.TryGetValue(key, out vals) || vals.Length == 0) return key;
		string s = mIndex < vals.Length ? vals[mIndex] : null;
		return string.IsNullOrEmpty(s) ? (string.IsNullOrEmpty(vals[0]) ? key : vals[0]) : s;
	}

	public static string Localize(string key) { return Get(key); }
}
