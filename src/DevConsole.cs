/*
 * Forwards console text straight to Unity's Debug.Log.
 */
using UnityEngine;

public class DevConsole : MonoBehaviour
{
	public static void Log(string s)
	{
		Debug.Log(s);
	}
}
