using UnityEngine;

public class ShowIfSale : MonoBehaviour {
	// Use this for initialization
	public void Start () {
		// This object is shown only when Platform.win is set and a sale is running.
		gameObject.SetActive(Platform.win && ShopManagerReign.IsSaleNow());
	}
}
