/*
 * Sets this object's audio volume once on Awake from MUI_data.GetFloat(1).
 */
using System;
using UnityEngine;

[Serializable]
public class VolumeSetup : MonoBehaviour
{
	public virtual void Awake ()
	{
		audio.volume = MUI_data.GetFloat(1);
	}

	public virtual void Update ()
	{
	}
}
