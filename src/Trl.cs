using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Game texts by key in the current language. The English texts ship in Resources/locEN; texts that
/// TranslateUpdater downloaded for the language (PlayerPrefs "loc" + language, the same format) take
/// the place of the shipped ones. A key with no text gives the key itself back.
/// </summary>
public static class Trl
{
	static Dictionary<string, string> texts;
	static string language;

	public static void Init()
	{
		language = PlayerPrefs.HasKey("Language") ? PlayerPrefs.GetString("Language") : "EN";
		Refresh();
	}

	public static void Refresh()
	{
		texts = new Dictionary<string, string>();
		Parse(((TextAsset)Resources.Load("locEN")).text);
		if (PlayerPrefs.HasKey("loc" + language)) Parse(PlayerPrefs.GetString("loc" + language));
	}

	// One text a line, key=text; "\n" in a text is a new line, a line that starts with # is a comment.
	static void Parse(string data)
	{
		foreach (string line in data.Split('\n'))
		{
			int i = line.IndexOf('=');
			if (i > 0 && !line.StartsWith("#")) texts[line.Substring(0, i).Trim()] = line.Substring(i + 1).TrimEnd('\r').Replace("\\n", "\n");
		}
	}

	public static string Get(string key)
	{
		string s;
		if (texts == null) Init();
		return texts.TryGetValue(key, out s) ? s : key;
	}

	public static bool Has(string key)
	{
		if (texts == null) Init();
		return texts.ContainsKey(key);
	}

	public static void SetLanguage(string id)
	{
		PlayerPrefs.SetString("Language", id);
		PlayerPrefs.Save();
		Init();
	}

	public static string GetLanguage()
	{
		if (texts == null) Init();
		return language;
	}

	public static string ID()
	{
		return GetLanguage();
	}
}
