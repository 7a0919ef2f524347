using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// Shows the connection target on this object's TextMesh, then replaces it with the downloaded
/// response body.
/// </summary>
[Serializable]
public class ConnectionTest : MonoBehaviour
{
	public string url;

	public virtual void Start ()
	{
		StartCoroutine(GetText());
	}

	public virtual IEnumerator GetText ()
	{
		TextMesh tm = (TextMesh)GetComponent(typeof(TextMesh));
		tm.text = (("Connecting to: " + url) as string);
		WWW www = new WWW(url);
		yield return www;
		tm.text = www.text;
	}
}
