/*
 * Shows an exiting or loading message, waits half a second, then either quits or loads the scene
 * whose name is stored under sceneToLoad.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Loading : MonoBehaviour
{
    public bool exitApp = false;

    public virtual IEnumerator Start()
    {
        if (exitApp) 
        {
            this.GetComponent<TextMesh>().text = "Exiting...";
        }
        else
        {
            // GetVendorName adds a second line only in GameAdManager's test mode.
            this.GetComponent<TextMesh>().text = Trl.Get("tLoading") + GameAdManager.GetVendorName();
        }
        yield return new WaitForSeconds(0.5f);
        if (exitApp) 
        {
            Application.Quit();
            yield break;
        }
        Application.LoadLevel(PlayerPrefs.GetString("sceneToLoad"));
    }
} // class Loading
