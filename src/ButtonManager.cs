using UnityEngine;

public class ButtonManager : MonoBehaviour
{

	GameObject[] buttonGO;
	Button[] button;
	
	void Start ()
	{
	
	}
	
	/// <summary>
	/// Makes the w x h grid, laid out in rows of w; w must be nonzero. For w=3, index 4 sits at
	/// column 1, row 1.
	/// </summary>
	public void Generate (Vector3 pos, Vector2 delta, int w, int h, GameObject prefab)
	{
		buttonGO=new GameObject[w*h];
		button=new Button[w*h];
		
		for(int i=0; i<w*h; i++)
		{
			int x=i%w;
			int y=i/w;
			buttonGO[i]=Instantiate(prefab,pos + new Vector3(delta.x*x,delta.y*y,0),Quaternion.identity) as GameObject;
			// Null if the prefab has no Button; later calls on that index then fail.
			button[i]=(Button)buttonGO[i].GetComponent(typeof(Button));
		}
	}
	
	public void SetText(int i, string s)
	{
		button[i].SetText(s);
	}
	
	public void SetParentFunParam (int i, GameObject p, string fun, int param)
	{
		button[i].SetParentFunParam(p, fun, param);
	}
	
	public Button GetButton(int i)
	{
		return button[i];
	}
}
