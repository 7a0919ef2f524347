using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// Shows the connection target on this object's TextMesh, then replaces it with the downloaded
/// response body, or with the error when the connection fails.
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
		tm.text = "Connecting to: " + url;
		WWW www = new WWW(url);
		yield return www;
		tm.text = string.IsNullOrEmpty(www.error) ? www.text : www.error;
	}
}
