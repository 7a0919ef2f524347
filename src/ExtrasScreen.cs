/*
 * Opens outside links. The first link pays a one-time cash reward, tracked by a LinkClicked key in
 * PlayerPrefs, and its teaser is hidden once the reward has been claimed.
 */
using UnityEngine;

public class ExtrasScreen : MonoBehaviour {
	
	public TextMesh offerText;
	public GameObject[] teaser;
	
	// Use this for initialization
	public void Start () {
		if (PlayerPrefs.HasKey("LinkClicked1") && teaser[0])
			teaser[0].SetActive(false);
	}
	
	public void OpenLink1 () {
		Application.OpenURL("https://books.example/details/zombie-defense-origins");
		AddLinkCash (1, 2000);
		teaser[0].SetActive(false);
		
	}
	
	public void Facebook () {
		Application.OpenURL("https://social.example/pages/zombie-defence");
	}
	
	public void OpenLink2 () {
		Application.OpenURL("https://store.example/apps/details?id=com.example.otherapp");
	}
	
	public void AddLinkCash (int offerID, int reward)
	{
		// A repeat for the same offerID pays nothing; the stored value is the reward itself, for
		// example LinkClicked1 = 2000.
		if(PlayerPrefs.HasKey("LinkClicked"+offerID)) return;
		
		PlayerPrefs.SetInt("LinkClicked"+offerID, reward);
		//add money
		int cash = 0;
		if(PlayerPrefs.HasKey("Cash"))
			cash = PlayerPrefs.GetInt("Cash");
		cash+=reward;
		PlayerPrefs.SetInt("Cash",cash);
	}

}
