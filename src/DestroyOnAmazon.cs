/*
 * Removes its whole object when Platform.amazon is set; otherwise removes only itself.
 */
using UnityEngine;

public class DestroyOnAmazon : MonoBehaviour {
	
	// Use this for initialization
	void Awake () 
	{
		if(Platform.amazon)
		{
			gameObject.SetActive(false);
			Destroy(gameObject);
		}
		else
		{
			Destroy(this);
		}
	}
	
}
