using UnityEngine;

public class Exitting : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Placing this in a scene quits on load; platforms that ignore Application.Quit stay open.
		Application.Quit ();
	}
}
