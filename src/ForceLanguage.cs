/*
 * Writes the chosen language code to the Language PlayerPrefs key and saves it at once, from the
 * context menu.
 */
using System;
using UnityEngine;

[Serializable]
public class ForceLanguage : MonoBehaviour
{
	public string language;

	public ForceLanguage ()
	{
		language = "EN";
	}

	[ContextMenu("Force")]
	public virtual void Force ()
	{
		PlayerPrefs.SetString("Language", language);
		PlayerPrefs.Save();
	}
}
