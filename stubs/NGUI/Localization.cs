// Stand-in for NGUI's Localization: texts by key for the chosen language. The default table is
// the "Localization" text asset (CSV: a "KEY,English,..." header, then "key,text,..." rows);
// a language can be overridden by a file of the same form, whose first text column is used.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Localization
{
	static string[] languages;
	static Dictionary<string, string[]> table;
	static readonly Dictionary<string, Dictionary<string, string>> overrides = new Dictionary<string, Dictionary<string, string>>();
	static string current;

	/// <summary>The chosen language; the table's first language until one is set.</summary>
	public static string language
	{
		get
		{
			LoadDefault();
			return current ?? languages[0];
		}
		set { current = value; }
	}

	/// <summary>The text of the key in the current language, or the key itself when there is none.</summary>
	public static string Get(string key)
	{
		string lang = language;
		Dictionary<string, string> over;
		string text;
		if (overrides.TryGetValue(lang, out over) && over.TryGetValue(key, out text)) return text;

		string[] row;
		int column = Array.IndexOf(languages, lang);
		if (column >= 0 && table.TryGetValue(key, out row)) return row[column];
		return key;
	}

	/// <summary>Takes the texts of that language from the file at path, when it exists; otherwise drops the override.</summary>
	public static void SetOverrideLanguage(string language, string path)
	{
		if (!File.Exists(path))
		{
			overrides.Remove(language);
			return;
		}
		overrides[language] = ReadCsv(File.ReadAllText(path)).Skip(1).ToDictionary(row => row[0], row => row[1]);
	}

	static void LoadDefault()
	{
		if (table != null) return;
		List<string[]> rows = ReadCsv(Resources.Load<TextAsset>("Localization").text);
		languages = rows[0].Skip(1).ToArray();
		table = rows.Skip(1).ToDictionary(row => row[0], row => row.Skip(1).ToArray());
	}

	// One row a line, fields split at commas (the texts hold none). A literal \n in a text is a
	// line break.
	static List<string[]> ReadCsv(string text)
	{
		return text.Split('\n').Where(line => line.Length > 0).Select(line => line.Replace("\\n", "\n").Split(',')).ToList();
	}
}
