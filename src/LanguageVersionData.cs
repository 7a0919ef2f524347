/*
 * Holds one language entry parsed from the server list: its id, display label and translation
 * version number.
 */
using System;
using UnityEngine;

[Serializable]
public class LanguageVersionData
{
	public string id;
	public string label;
	public int version;

	public LanguageVersionData ()
	{
		id = "EN";
		label = "English";
		version = 1;
	}

	public override string ToString ()
	{
		return "id=" + id + ", label=" + label + ", version=" + version;
	}
}
