/*
 * Runs a modal message box under a parent that handles FadeOut and FadeIn. Setup hides the other
 * buttons, moves the parent to x 0, y 50, and fills the texts and the OK button. Escape fades the
 * box out, restores the buttons, and returns the parent to the position saved by SafeCameraPos.
 */
using UnityEngine;
using System.Collections;

public class DialogWindow : MonoBehaviour
{
	public GameObject buttons;
	Button button;
	TextMesh textMesh;
	TextMesh textDMesh;
	
	Vector3 startPos;
	
	void Start ()
	{
		button = (Button)transform.Find("ButtonOK").GetComponent (typeof(Button));		
		textMesh = (TextMesh)transform.Find("Text").GetComponent (typeof(TextMesh));
		textDMesh = (TextMesh)transform.Find("TextD").GetComponent (typeof(TextMesh));		
		
		buttons.SetActive(true);
		// Starts hidden; Setup fills and shows it and sets the parent's position.
		gameObject.SetActive(false);
	}
	
	public void SafeCameraPos()
	{
		// Must be called before Setup, because Hide moves the parent back to this saved position.
		startPos=transform.parent.position;
	}
	
	public void Setup (string text, string textD, string buttonText, GameObject buttonGO, string fun, int param)
	{
		buttons.SetActive(false);
		
		Vector3 pos = transform.parent.position;
		pos.x = 0;
		pos.y = 50;
		transform.parent.position = pos;
		
		textMesh.text=text;
		textDMesh.text=textD;
		button.gameObject.SetActive(true);
		button.SetText(buttonText);
		button.SetParentFunParam(buttonGO,fun,param);
		gameObject.SetActive(true);
	}
	
	public void DisableStart ()
	{
		button.gameObject.SetActive(false);		
	}
	
	IEnumerator Hide ()
	{
		// Locks all buttons during the 0.3 s fade, so nothing behind the closing dialog can be
		// pressed.
		Button.Lock();
		transform.parent.gameObject.SendMessage("FadeOut",0.3f);
		yield return new WaitForSeconds(0.3f);
		
		transform.parent.gameObject.SendMessage("FadeIn",0.3f);
		Button.Unlock();
		
		buttons.SetActive(true);
		gameObject.SetActive(false);				
		
		transform.parent.position=startPos;		
	}
	
	void Update ()
	{
		// GetKeyDown is true only on the frame the key goes down, so holding Escape starts Hide once.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			StartCoroutine(Hide());
		}
	}
}
