/*
 * Sets the object at a fixed start position and fades it in, ensures a "Cash" preference exists,
 * then applies its tilt and refreshes the cash label and upgrade buttons. Each frame, input either
 * zooms along z or scrolls in x and y, both clamped to fixed bounds. The three coroutines fade
 * out, wait, then load another scene.
 */
using UnityEngine;
using System.Collections;


public class Menu : MonoBehaviour 
	{
	

	public void Start ()
		{
		Vector3 position = transform.position;
		position.z = -7;
		transform.position = position;
		
		// Zoom(0) only clamps z to the zoom range, and -7 already lies within -12 to -4.
		Zoom(0);
		
		position = transform.position;
		position.y = 1.5f;
		transform.position = position;
		
		position = transform.position;
		position.x = 0;
		transform.position = position;
		
		gameObject.SendMessage("FadeIn", 0.3f);
		
		
		
		
		// Stores a starting balance of zero on first run.
		if(!PlayerPrefs.HasKey("Cash"))
			{
			PlayerPrefs.SetInt("Cash",0);
			}
		
		destination = transform.position;
		
		
		gameObject.SendMessage("Init");
		gameObject.SendMessage("UpdateButtons");
		GameAdManager.CheckBannerOff();
		Switch2D3D();
		
		}



public void Switch2D3D ()
	{
	Vector3 angles;
	if(MUI_data.Get(7))
		{
		angles = transform.localEulerAngles;
		angles.x = 335;
		transform.localEulerAngles = angles;
		}
	else
		{
		angles = transform.localEulerAngles;
		angles.x = 0;
		transform.localEulerAngles = angles;
		}
	
	// Must come after the tilt change, because UpdateButtons copies this object's current x angle
	// onto the buttons.
	UpdateButtons();
	}

public TextMesh cashText;



public void UpdateButtons ()
	{
	cashText.text = Trl.Get("tCash")+": "+Format.Cash(PlayerPrefs.GetInt("Cash"));
	
	GameObject[] allButtons = GameObject.FindGameObjectsWithTag("Upgrade");
	foreach (GameObject upgradeButton in allButtons)
		{
		Vector3 angles = upgradeButton.transform.localEulerAngles;
		angles.x = transform.localEulerAngles.x;
		upgradeButton.transform.localEulerAngles = angles;
		}

	}


public GameObject noScrollWhenThisActive;
public void Scroll (Vector2 v)
	{
	if(noScrollWhenThisActive && noScrollWhenThisActive.activeSelf)
		return;
	
	// Scales the drag by screen width and zoom depth: at z = -7 the factor is 11/width * 1.4, so
	// on a 1100-pixel-wide screen one pixel moves 0.014 units.
	float factor = 11.0f / Screen.width;
	
	factor *= (1 + (  -transform.position.z - 5  )    /5);
	
	transform.position -= (Vector3)(v*factor);
	
	Vector3 position = transform.position;
	position.x = Mathf.Clamp(transform.position.x, -7, 7);
	transform.position = position;
	
	position = transform.position;
	position.y = Mathf.Clamp(transform.position.y, -22, 9);
	transform.position = position;

	}


private bool drag;
private int starty;
private int startx;

private int zoomMin = -12;
private int zoomMax = -4;

private Vector3 mousePos;

private bool zoom;

public void Zoom (float a)
	{
	Vector3 position = transform.position;
	// Keeps z between zoomMin and zoomMax, -12 and -4.
	position.z = Mathf.Clamp(transform.position.z+a, zoomMin, zoomMax);
	transform.position = position;
	}


public void Update ()
	{
	
	// Zoom takes priority over drag, and the C key is only checked when neither is active.
	if(MUI_Input.zoom)
		{
		Zoom(MUI_Input.zoomVal);
		}
	else if(MUI_Input.drag)
		{
		Scroll(MUI_Input.vDrag);
		}
	
	else if(Input.GetKeyDown(KeyCode.C))
		{
		PlayerPrefs.SetInt("Cash",PlayerPrefs.GetInt("Cash")+1000);
		UpdateButtons();
		}
	
	
	}



private Vector3 destination;


public IEnumerator MainMenu ()
	{
	gameObject.SendMessage("FadeOut", 0.35f);
	// Waits 0.3 seconds for the fade before loading the scene.
	yield return new WaitForSeconds(0.3f);
	
	ShopManager.SetMainMenuStartOnUpgradesScreeen();
	Application.LoadLevel("mainmenu");
	}

public IEnumerator Play ()
	{
	gameObject.SendMessage("FadeOut", 0.35f);
	yield return new WaitForSeconds(0.3f);

	Application.LoadLevel("missions");
	}



public IEnumerator StartShop ()
	{
	gameObject.SendMessage("FadeOut", 0.35f);
	yield return new WaitForSeconds(0.3f);
	Application.LoadLevel("shop");

	}
	}
