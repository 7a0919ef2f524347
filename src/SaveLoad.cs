using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's progress kept in PlayerPrefs, as one save string "Key=value;..." for the cloud:
/// cash, the shop purchases, the upgrades and each mission's stars and score. The keys are named
/// here only.
/// </summary>
public static class SaveLoad
{
	const string cash = "Cash";
	static readonly string[] purchases = { "shopMapPack1", "shopCheapUpgrades", "gold_in_normal" };
	// "Upgrade" + id for ids 0 to 299; "MissionStars" / "MissionScore" + mission 0 to 99.
	const string upgrade = "Upgrade", stars = "MissionStars", score = "MissionScore";
	const int upgradeIds = 300, missions = 100;

	// Always in this order, so the same progress gives the same string.
	static IEnumerable<string> Keys()
	{
		yield return cash;
		foreach (string key in purchases) yield return key;
		for (int i = 0; i < upgradeIds; i++) yield return upgrade + i;
		for (int i = 0; i < missions; i++)
		{
			yield return stars + i;
			yield return score + i;
		}
	}

	public static string CreateSaveString()
	{
		string s = string.Empty;
		foreach (string key in Keys())
			if (PlayerPrefs.HasKey(key)) s += key + "=" + PlayerPrefs.GetInt(key) + ";";
		return s;
	}

	static Dictionary<string, int> Parse(string save)
	{
		var values = new Dictionary<string, int>();
		foreach (string entry in save.Split(new[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries))
		{
			string[] pair = entry.Split('=');
			values[pair[0]] = int.Parse(pair[1]);
		}
		return values;
	}

	// The save's keys are set, the known keys it lacks are deleted.
	public static void ApplyLoadString(string save)
	{
		Dictionary<string, int> values = Parse(save);
		foreach (string key in Keys())
		{
			if (values.ContainsKey(key)) PlayerPrefs.SetInt(key, values[key]);
			else PlayerPrefs.DeleteKey(key);
		}
		PlayerPrefs.Save();
	}

	// p: cash, upgrades, missions (those with a stars key), stars, score.
	public static void CountSaveData(string save, int[] p)
	{
		foreach (KeyValuePair<string, int> v in Parse(save))
		{
			if (v.Key == cash) p[0] = v.Value;
			else if (v.Key.StartsWith(upgrade)) p[1]++;
			else if (v.Key.StartsWith(stars))
			{
				p[2]++;
				p[3] += v.Value;
			}
			else if (v.Key.StartsWith(score)) p[4] += v.Value;
		}
	}
}
