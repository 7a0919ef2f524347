/*
 * Shows a translated cash label followed by the stored Cash value, reread from PlayerPrefs every
 * half second while the object runs.
 */
using UnityEngine;
using System.Collections;

public class CashInShop : MonoBehaviour {

	string cashLabel = string.Empty;
	TextMesh tm;

	// Use this for initialization
	void Start () {
		tm = (TextMesh)GetComponent(typeof(TextMesh));
		cashLabel = Trl.Get("tCash") + ": ";
		StartCoroutine(CashCoroutine());
	}
	
	IEnumerator CashCoroutine () {
		while(true)
		{
			tm.text = cashLabel + Format.Cash(PlayerPrefs.GetInt("Cash"));
			yield return new WaitForSeconds(0.5f);
		}
	}
}
