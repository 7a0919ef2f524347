/*
 * Drives the main menu scene. Start fades the scene in, hides the banner for upgraded players,
 * optionally opens the upgrades screen and starts a time-zone check. The navigation methods share
 * the loading flag, so once one begins a scene change, later requests return early. Most of them
 * fade out over 0.35 seconds and load the next scene after 0.3. MissionManager.difficulty is
 * static, so the chosen difficulty outlives this scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MainMenu : MonoBehaviour
{
    [NonSerialized] public static bool startOnUpgradesScreen = false;
    /// <summary>
    /// Nothing here resets this flag, so only the first navigation request of this menu instance
    /// takes effect.
    /// </summary>
    private bool loading = false;

    public virtual void Awake()
    {
    }

    public virtual void Start()
    {
        // The screen never sleeps; the frame rate is capped at 30.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.targetFrameRate = 30;
        // FadeIn is sent by SendMessage to this GameObject, so a component on it must provide that
        // method.
        this.gameObject.SendMessage("FadeIn", 0.3f);
        GameAdManager.CheckBannerOff();
        if (MainMenu.startOnUpgradesScreen) 
        {
            // The flag is cleared before use, so the upgrades screen opens only once per setting
            // of the flag.
            MainMenu.startOnUpgradesScreen = false;
            GameObject gui = GameObject.Find("Main Camera");
            if (gui != null) 
            {
                Transform screen = gui.transform.Find("Screen_Upgrades");
                if (screen != null) 
                {
                    {
                        Component screenSetup = gui.GetComponent("MUI_setup_ShowHide");
                        if (screenSetup != null) 
                        {
                            // All menu screens are hidden, with argument 2, before the upgrades
                            // screen is activated. DontRequireReceiver avoids an error if nothing
                            // handles the message.
                            screenSetup.SendMessage("MUISetupHideAll", 2, SendMessageOptions.DontRequireReceiver);
                        }
                    }
                    screen.gameObject.SetActive(true);
                }
            }
        }
        this.StartCoroutine_Auto(CheckPelviToAllowedCountry());
    }

    /// <summary>
    /// Runs only when both pelviTo flags are set. TimeSpan.Hours truncates, so UTC-3:30 gives -3
    /// and matches, while UTC-2:30 gives -2 and does not. The range -3 to -9 is inclusive.
    /// </summary>
    public virtual IEnumerator CheckPelviToAllowedCountry()
    {
        yield return new WaitForSeconds(0.5f);
        if (!Platform.pelviTo || !Platform.pelviToGooglePlay) 
        {
            yield break;
        }
        // GetUtcOffset on the current local time includes any daylight saving in effect, so the
        // same place can fall in or out of the range by season.
        DateTime currentDate = DateTime.Now;
        TimeZone localZone = TimeZone.CurrentTimeZone;
        TimeSpan currentOffset = localZone.GetUtcOffset(currentDate);
        Debug.Log("CheckPelviToAllowedCountry Utc offset: " + currentOffset);
        // UTC-5 gives Hours -5 and shows the message; UTC+1 gives 1 and ends the check.
        if (currentOffset.Hours <= -3 && currentOffset.Hours >= -9) 
        {
            GameObject muiCamera = GameObject.Find("Main Camera");
            if (muiCamera == null) 
            {
                // A missing camera or message object ends the check without hiding any screens.
                yield break;
            }
            Transform messageTransform = muiCamera.transform.Find("RestrictedTimeZoneCountryInfo");
            if (messageTransform == null) 
            {
                yield break;
            }
            Component muiShowHide = muiCamera.GetComponent("MUI_setup_ShowHide");
            if (muiShowHide != null) 
            {
                // Menu screens are hidden with argument 1 before the restriction message is
                // activated.
                muiShowHide.SendMessage("MUISetupHideAll", 1, SendMessageOptions.DontRequireReceiver);
            }
            messageTransform.gameObject.SetActive(true);
        }
    }

    public virtual void SaveSettings()
    {
        MUI_data.Save();
    }

    public virtual void SetLanguage(int i)
    {
        // English is set first, so index 0 or any index outside 1 to 10 leaves English selected;
        // index 3, for example, then switches to ES.
        Trl.SetLanguage("EN");
        switch (i) {
        case 1:
            Trl.SetLanguage("PL");
            break;
        case 2:
            Trl.SetLanguage("RU");
            break;
        case 3:
            Trl.SetLanguage("ES");
            break;
        case 4:
            Trl.SetLanguage("GE");
            break;
        case 5:
            Trl.SetLanguage("FR");
            break;
        case 6:
            Trl.SetLanguage("TR");
            break;
        case 7:
            Trl.SetLanguage("PT");
            break;
        case 8:
            Trl.SetLanguage("IT");
            break;
        case 9:
            Trl.SetLanguage("ID");
            break;
        case 10:
            Trl.SetLanguage("MY");
            break;
        default:
            break;
        }
        // FindObjectsOfType returns only active objects, so Buttons and text areas on inactive
        // screens are not refreshed here.
        Button[] textLabels = (GameObject.FindObjectsOfType(typeof(Button)) as Button[]);
        foreach (Button label in textLabels)
        {
            label.Translate();
        }
        MUI_setup_TextArea[] textAreas = (GameObject.FindObjectsOfType(typeof(MUI_setup_TextArea)) as MUI_setup_TextArea[]);
        foreach (MUI_setup_TextArea textArea in textAreas)
        {
            textArea.TextChanged();
        }
    }

    public virtual void OpenBookLink()
    {
        Application.OpenURL("https://play.google.com/store/books/details/Sample_Author_Zombie_Defense_Origins?id=vR1TBAAAQBAJ");
    }

    public virtual void StartMainMenu()
    {
        if (loading) 
        {
            return;
        }
        // The flag is set before LoadLevel, so a second tap during loading is ignored.
        loading = true;
        Application.LoadLevel("mainmenu");
    }

    public virtual void StartSettings()
    {
        if (loading) 
        {
            return;
        }
        loading = true;
        Application.LoadLevel("languageSelect");
    }

    public virtual void Leaderboards()
    {
        if (loading) 
        {
            return;
        }
        loading = true;
        Application.LoadLevel("leaderboards");
    }

    public virtual IEnumerator Cloud()
    {
        // The banner is hidden before either guard, so it goes away even when the call returns
        // early.
        GameAdManager.HideBanner();
        // Navigation waits while a cloud login is in progress. This test comes before the loading
        // check, so it does not use up the flag.
        if (CloudSave_Game.IsCloudEnabled() && CloudSave_Controller.Instance.IsLoggingIn()) 
        {
            yield break;
        }
        if (loading) 
        {
            yield break;
        }
        loading = true;
        this.gameObject.SendMessage("FadeOut", 0.35f);
        // The 0.3-second wait lets most of the 0.35-second fade run before the scene changes.
        yield return new WaitForSeconds(0.3f);
        // With cloud saving on, the scene named in CloudSave_Config is loaded; otherwise
        // ImportExport is loaded.
        if (CloudSave_Game.IsCloudEnabled()) 
        {
            Application.LoadLevel(CloudSave_Config.cloudSaveSceneName);
        }
        else
        {
            Application.LoadLevel("ImportExport");
        }
    }

    public virtual IEnumerator StartGetMoney()
    {
        if (loading) 
        {
            yield break;
        }
        loading = true;
        this.gameObject.SendMessage("FadeOut", 0.35f);
        yield return new WaitForSeconds(0.3f);
        Application.LoadLevel("getMoney");
    }

    public virtual IEnumerator LoadSetLanguage()
    {
        if (loading) 
        {
            yield break;
        }
        loading = true;
        this.gameObject.SendMessage("FadeOut", 0.35f);
        yield return new WaitForSeconds(0.3f);
        Application.LoadLevel("languageSelect");
    }

    public virtual IEnumerator StartGame(int dif)
    {
        if (CloudSave_Game.IsCloudEnabled() && CloudSave_Controller.Instance.IsLoggingIn()) 
        {
            yield break;
        }
        if (loading) 
        {
            yield break;
        }
        // Difficulty is stored before the loading flag and the fade.
        MissionManager.difficulty = dif;
        loading = true;
        this.gameObject.SendMessage("FadeOut", 0.35f);
        yield return new WaitForSeconds(0.3f);
        Application.LoadLevel("missions");
    }

    public virtual IEnumerator Upgrades(int dif)
    {
        if (CloudSave_Game.IsCloudEnabled() && CloudSave_Controller.Instance.IsLoggingIn()) 
        {
            yield break;
        }
        if (loading) 
        {
            yield break;
        }
        MissionManager.difficulty = dif;
        loading = true;
        this.gameObject.SendMessage("FadeOut", 0.35f);
        yield return new WaitForSeconds(0.3f);
        // Any positive difficulty loads menuGold, so dif 2 gives menuGold, while 0 or a negative
        // value loads menu.
        if (dif > 0) 
        {
            Application.LoadLevel("menuGold");
        }
        else
        {
            Application.LoadLevel("menu");
        }
    }

    public virtual IEnumerator Shop()
    {
        if (loading) 
        {
            yield break;
        }
        loading = true;
        this.gameObject.SendMessage("FadeOut", 0.35f);
        yield return new WaitForSeconds(0.3f);
        Application.LoadLevel("shop");
    }

    public virtual IEnumerator Exit()
    {
        if (loading) 
        {
            yield break;
        }
        loading = true;
        // The banner is hidden after the loading guard, so repeated taps do not hide it again.
        GameAdManager.HideBanner();
        this.gameObject.SendMessage("FadeOut", 0.35f);
        yield return new WaitForSeconds(0.3f);
        Application.Quit();
    }
} // class MainMenu
