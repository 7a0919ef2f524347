/*
 * Refreshes a TextMesh once per second with a reward label while GameAdManager reports a video
 * ready, and clears it otherwise.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GetMoneyInfo : MonoBehaviour
{

    public virtual void Start()
    {
        this.StartCoroutine_Auto(Idle());
    }

    public virtual IEnumerator Idle()
    {
        while (true)
        {
            // The loop has no exit, so it runs until the object is deactivated or destroyed.
            if (GameAdManager.IsVideoReady()) 
            {
                this.GetComponent<TextMesh>().text = Trl.Get("tGetMoneyInfo") + "$2000";
            }
            else
            {
                this.GetComponent<TextMesh>().text = string.Empty;
            }
            yield return new WaitForSeconds(1);
        }
    }
} // class GetMoneyInfo
