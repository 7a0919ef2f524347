/*
 * Turns this object every frame so its forward axis points at obj.
 */
using System;
using UnityEngine;

[Serializable]
public class LookAtObject : MonoBehaviour
{
    public Transform obj;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        transform.LookAt(obj);
    }
} // class LookAtObject
