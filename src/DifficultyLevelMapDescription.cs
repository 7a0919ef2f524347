/*
 * Waits one frame, then, only on difficulty 1, replaces its text with the translated difficulty
 * description in textColor.
 */
using UnityEngine;
using System.Collections;

public class DifficultyLevelMapDescription : MonoBehaviour {

	public Color textColor;

	// Use this for initialization
	IEnumerator Start () {
		yield return null;
		
		if(MissionManager.difficulty==1)
		{
			TextMesh tm=(TextMesh)GetComponent(typeof(TextMesh));
			tm.text = Trl.Get ("tDifficultyLevelDescription");
			tm.color = textColor;
		}
	}
}
