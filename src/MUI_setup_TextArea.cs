using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A text area: lays its TextMesh's text out in lines of at most lineLength characters, broken
/// between words. With a text key set, the text is that key's translation, so a language change
/// relabels it.
/// </summary>
public class MUI_setup_TextArea : MonoBehaviour
{
	public int lineLength = 40;
	public string trlKey = string.Empty;

	void Start()
	{
		TextChanged();
	}

	public void TextChanged()
	{
		TextMesh tm = GetComponent<TextMesh>();
		var lines = new List<string>();
		foreach (string paragraph in (trlKey.Length > 0 ? Trl.Get(trlKey) : tm.text).Split('\n'))
		{
			string line = string.Empty;
			foreach (string word in paragraph.Split(' '))
			{
				if (line.Length > 0 && line.Length + 1 + word.Length > lineLength)
				{
					lines.Add(line);
					line = word;
				}
				else line = line.Length > 0 ? line + " " + word : word;
			}
			lines.Add(line);
		}
		tm.text = string.Join("\n", lines.ToArray());
	}
}
