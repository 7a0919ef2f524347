/*
 * Turns a clickable object into a press button: pressing shrinks it by downScale and plays a
 * sound. Releasing while still pressed restores the scale and sends the message named by fun, with
 * param, to parent. A drag reported by MUI_Input cancels the press. The static Lock blocks every
 * button's release until Unlock or for one second, and Enable and Disable swap the material, the
 * text colour and the lock overlay.
 */
using UnityEngine;

public class Button : MonoBehaviour
{
	public TextMesh textMesh;
	public TextMesh textMesh2;
	public GameObject glow;
	public GameObject lockGO;
	public GameObject upgraded;
	public GameObject parent;
	public string fun;
	public int param;
	public bool enable = true;
	public Material materialDisable;
	public Color colorDisable = new Color(0, 0, 0, 0.4f);
	Vector3 offset = new Vector3(0.1f,-0.1f,0);
	Vector2 downMousePos;
	bool isDown;
	Material materialEnable;
	Color colorEnable = Color.black;
	public Color colorGreen;
	public GameObject icon; 
	
	
	public static bool locked;
	public static float lockTime;
	public static void Lock()
	{
		// Releases before lockTime are dropped even if Unlock is never called; Unlock only ends
		// the block early.
		locked=true;
		lockTime=Time.time + 1.0f;
	}
	
	public static void Unlock()
	{
		locked=false;
	}
	
	void Awake ()
	{
		// Keeps the starting material so that Enable can restore it after Disable swaps in
		// materialDisable.
		materialEnable=renderer.material;

		if(textMesh)
		{
			colorEnable = textMesh.color;
			baseText=textMesh.text;
		}
		if(glow) glow.SetActive(false);
		if(lockGO) lockGO.SetActive (false);
		
		dragTreshold=Screen.height/20;
		dragTreshold=Mathf.Max(dragTreshold*dragTreshold,2*2);
	}
	
	public void SetColorEnable(Color c)
	{
		colorEnable=c;
	}
	
	void Start ()
	{
		Translate();
	}
	
	string baseText;
	public void Translate()
	{
		if(!string.IsNullOrEmpty(baseText)) textMesh.text = Trl.Get(baseText);
	}
	
	public void SetText(string s)
	{
		baseText=s;
		Translate();
	}
	
	public void SetTextNoTranslate(string s)
	{
		textMesh.text=s;
		baseText=s;
	}
	
	public void SetText2(string s)
	{
		textMesh2.text=Trl.Get(s);
	}
	
	void OnMouseDown()
	{
		if(!enable) return;		
		
		isDown=true;
		downMousePos=Input.mousePosition;
		
		// Scale is multiplied rather than set, so each shrink must be undone by exactly one
		// divide; isDown keeps the two paired.
		transform.localScale*=downScale;
		MUI_Sound.Play(0);		
	}
	
	int dragTreshold = 25;
	void OnMouseDrag ()
	{
		if(!isDown)	return;
		
		if(MUI_Input.drag)
		{
			transform.localScale *= 1.0f/downScale;
			isDown=false;
		}
	}
	public float downScale = 0.9f;
	
	void OnMouseUp()
	{
		if(!isDown) return;
		
		// Scale is restored before the enable check, so a button disabled during a press still
		// returns to full size.
		transform.localScale*= 1.0f/downScale;
		isDown = false;
		
		if(!enable) return;

		// The lock ends on its own here: once Time.time passes lockTime the flag is cleared.
		if(lockTime >= Time.time) {} else { locked=false; }
		if(locked) return;
		
		if(parent)
		{
			parent.SendMessage(fun,param);
		}
	}
	

	
	public void SetParentFunParam (GameObject p, string f, int pa)
	{
		parent=p;
		fun=f;
		param=pa;
	}
	
	public void Enable()
	{
		if(enable) return;
		
		enable=true;
		if(lockGO) lockGO.SetActive(false);
		if(materialEnable) renderer.material=materialEnable;
		if(!materialDisable) renderer.material.SetColor("_Color",new Color(1,1,1,1));
		
		textMesh.color=colorEnable;
	}
	
	public void Disable()
	{
		if(!enable) return;
		
		enable=false;
		if(lockGO) lockGO.SetActive(true);
		if(materialDisable) renderer.material=materialDisable;
		else renderer.material.SetColor("_Color",new Color(0.5f,0.5f,0.5f,1));
		
		textMesh.color=colorDisable;
	}
	
	public void ChangeColor()
	{
		icon.renderer.material = materialDisable;
		textMesh.color = colorGreen;
	}
}
