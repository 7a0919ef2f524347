/*
 * Applies the material indexed by MissionManager.difficulty to this renderer at start.
 */
using UnityEngine;

public class MenuMapColor : MonoBehaviour 
	{
	public Material[] material;

	public void Start () {renderer.material = material[MissionManager.difficulty];}

	
	}
