// Stand-in for NGUI's Localization: texts by key for the chosen language. The default table is
// the "Localization" text asset (CSV: a "KEY,English,..." header, then "key,text,..." rows);
// a language can be overridden by a file of the same form, whose first text column is used.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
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
			if (current == null && languages != null && languages.Length > 0) return languages[0];
			return current;
		}
		set { current = value; }
	}

	/// <summary>The text of the key in the current language, or the key itself when there is none.</summary>
	public static string Get(string key)
	{
		string lang = language;
		Dictionary<string, string> over;
		string text;
		if (lang != null && overrides.TryGetValue(lang, out over) && over.TryGetValue(key, out text)) return text;

		string[] row;
		int column = languages == null ? -1 : Array.IndexOf(languages, lang);
		if (column >= 0 && table.TryGetValue(key, out row) && column < row.Length) return row[column];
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
		var texts = new Dictionary<string, string>();
		List<string[]> rows = ReadCsv(File.ReadAllText(path));
		for (int i = 1; i < rows.Count; i++)
		{
			if (rows[i].Length > 1) texts[rows[i][0]] = rows[i][1];
		}
		overrides[language] = texts;
	}

	static void LoadDefault()
	{
		if (table != null) return;
		var asset = Resources.Load<TextAsset>("Localization");
		if (asset == null) return;

		List<string[]> rows = ReadCsv(asset.text);
		languages = new string[0];
		table = new Dictionary<string, string[]>();
		if (rows.Count == 0) return;

		languages = new string[rows[0].Length - 1];
		Array.Copy(rows[0], 1, languages, 0, languages.Length);
		for (int i = 1; i < rows.Count; i++)
		{
			string[] row = rows[i];
			var texts = new string[row.Length - 1];
			Array.Copy(row, 1, texts, 0, texts.Length);
			table[row[0]] = texts;
		}
	}

	// Comma-separated rows; a field in double quotes may hold commas, line breaks and "" for a
	// quote. A literal \n in a text is a line break.
	static List<string[]> ReadCsv(string text)
	{
		var rows = new List<string[]>();
		var fields = new List<string>();
		var field = new StringBuilder();
		bool quoted = false;
		text = text.TrimStart('\uFEFF');

		for (int i = 0; i <= text.Length; i++)
		{
			char c = i < text.Length ? text[i] : '\n';
			if (quoted)
			{
				if (c != '"') field.Append(c);
				else if (i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); i++; }
				else quoted = false;
			}
			else if (c == '"') quoted = true;
			else if (c == ',')
			{
				fields.Add(field.ToString().Replace("\\n", "\n"));
				field.Clear();
			}
			else if (c == '\r' || c == '\n')
			{
				if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
				fields.Add(field.ToString().Replace("\\n", "\n"));
				field.Clear();
				// Blank lines hold no row.
				if (fields.Count > 1 || fields[0].Length > 0) rows.Add(fields.ToArray());
				fields.Clear();
			}
			else field.Append(c);
		}
		return rows;
	}
}
