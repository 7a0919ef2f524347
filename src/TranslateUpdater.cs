/*
 * Keeps cached translation text in PlayerPrefs up to date, surviving scene loads. On start it
 * deletes a cached language whose stored version is below defaultVersion, calls Trl.Init, then
 * reads languages.txt into the shared static versions array. When the entry for Trl.ID() lists a
 * newer version, it downloads that text, saves it under the loc and LanVersion keys, and calls
 * Trl.Refresh.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class TranslateUpdater : MonoBehaviour
{
	private int defaultVersion;
	public string serverUrl;
	[NonSerialized]
	private static string current = string.Empty;
	[NonSerialized]
	public static bool changed;
	[NonSerialized]
	public static LanguageVersionData[] versions;

	public TranslateUpdater ()
	{
		defaultVersion = 1100;
		serverUrl = "http://games.example/ZombieDefense";
	}

	public virtual IEnumerator Start ()
	{
		// Keeps this object, and with it the running coroutines, alive across scene loads.
		DontDestroyOnLoad(gameObject);
		// Runs before Trl.Init, so stale entries are already deleted when it runs.
		ClearOldVersion();
		Trl.Init();
		yield return StartCoroutine(LoadLanguageVersions());
	}

	public virtual void ClearOldVersion ()
	{
		if ( ! PlayerPrefs.HasKey("Language"))
		{
			return;
		}
		string curKey = PlayerPrefs.GetString("Language");
		string key = "LanVersion" + curKey;
		// Example: a stored 1000 against defaultVersion 1100 removes both keys; with no version
		// key, nothing is removed.
		if (PlayerPrefs.HasKey(key) && PlayerPrefs.GetInt(key) < defaultVersion)
		{
			Debug.Log("DeletedKey: " + key);
			PlayerPrefs.DeleteKey(key);
			key = "loc" + curKey;
			if (PlayerPrefs.HasKey(key))
			{
				PlayerPrefs.DeleteKey(key);
			}
			PlayerPrefs.Save();
		}
	}

	public virtual IEnumerator LoadLanguageVersions ()
	{
		Debug.Log("Download languages from: " + serverUrl + "/languages.txt");
		WWW www = new WWW(serverUrl + "/languages.txt");
		yield return www;
		if ( ! string.IsNullOrEmpty(www.error))
		{
			Debug.Log("Download languages error: " + www.error);
			yield break;
		}
		Debug.Log("Download languages succeded: " + www.text);
		// Expects entries like "EN,English,1200;DE,Deutsch,1100"; each entry needs three comma
		// fields with an integer version; a trailing ';' adds no entry.
		string[] languageList = www.text.Split(new char[] {';'}, StringSplitOptions.RemoveEmptyEntries);
		versions = new LanguageVersionData[languageList.Length];
		for (int i = 0; i < languageList.Length; i++)
		{
			versions[i] = new LanguageVersionData();
			string[] argumentList = languageList[i].Split(',');
			versions[i].id = argumentList[0];
			versions[i].label = argumentList[1];
			versions[i].version = int.Parse(argumentList[2]);
			// Non-ASCII characters encode to nothing, so stray bytes are stripped and the id can
			// equal Trl.ID().
			System.Text.Encoding encoder = System.Text.Encoding.GetEncoding("us-ascii", new System.Text.EncoderReplacementFallback(string.Empty), new System.Text.DecoderExceptionFallback());
			versions[i].id = encoder.GetString(encoder.GetBytes(versions[i].id));
		}
		int currentVersion = defaultVersion;
		string versionKey = "LanVersion" + Trl.ID();
		if (PlayerPrefs.HasKey(versionKey))
		{
			currentVersion = PlayerPrefs.GetInt(versionKey);
		}
		Debug.Log("CurrentVersion: " + currentVersion);
		// Clamps upward, e.g. a stored 900 becomes 1100, so only a server version above 1100
		// starts a download.
		if (currentVersion < defaultVersion)
		{
			currentVersion = defaultVersion;
		}
		for (int i = 0; i < languageList.Length; i++)
		{
			Debug.Log("[" + versions[i].id + "] == [" + Trl.ID() + "]    " + versions[i].version + " > " + currentVersion + "  def: " + defaultVersion);
			// Only the first match is used; e.g. current 1150 downloads at server version 1200 but
			// not at 1150.
			if (versions[i].id == Trl.ID() && versions[i].version > currentVersion)
			{
				Debug.Log("Call LoadFromServer");
				yield return StartCoroutine(LoadFromServer(versions[i].id, versions[i].version));
				yield break;
			}
		}
	}

	public virtual IEnumerator LoadFromServer (string lan, int serverVersion)
	{
		string url = serverUrl + "/loc" + lan + ".txt";
		Debug.Log("Download new version from: " + url);
		WWW www = new WWW(url);
		yield return www;
		// On failure nothing is saved, so the next start retries against the old version.
		if (string.IsNullOrEmpty(www.error))
		{
			PlayerPrefs.SetString("loc" + lan, www.text);
			PlayerPrefs.SetInt("LanVersion" + lan, serverVersion);
			PlayerPrefs.Save();
			Trl.Refresh();
		}
	}
}
