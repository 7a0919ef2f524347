using UnityEngine;
using System.Collections;

public class CashInShop : MonoBehaviour {

	string tc = string.Empty;
	TextMesh tm;

	// Use this for initialization
	void Start () {
		tm = (TextMesh)GetComponent(typeof(TextMesh));
		tc = Trl.Get("tCash") + ": ";
		// Cash is re-read every half second so changes made elsewhere show without a callback.
		StartCoroutine(CashCoroutine());
	}
	
	IEnumerator CashCoroutine () {
		while(true)
		{
			tm.text = tc + Format.Cash(PlayerPrefs.GetInt("Cash"));
			yield return new WaitForSeconds(0.5f);
		}
	}
}
