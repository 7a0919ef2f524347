using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using UnityEngine;

/// <summary>
/// The loading flag lets only the first navigation request in this scene proceed. It is an instance
/// field, so a new scene load resets it.
/// </summary>
[Serializable]
public class MainMenu : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// One-shot flag, cleared as soon as Start consumes it.
    /// </summary>
    [NonSerialized] public static bool startOnUpgradesScreen = false;
    private bool loading = false;

    public virtual void Awake()
    {
    }

    public virtual void Start()
    {
        // -1 keeps the screen from sleeping; the frame rate is capped at 30.
        UnityEngine.Screen.sleepTimeout = -1;
        UnityEngine.Application.targetFrameRate = ((int)30);
        this.gameObject.SendMessage(((string)"FadeIn"), ((float)0.3f));
        GameAdManager.CheckBannerOff();
        if (MainMenu.startOnUpgradesScreen) 
        {
            MainMenu.startOnUpgradesScreen = false;
            GameObject gui = GameObject.Find(((string)"Main Camera"));
            if (gui != null) 
            {
                Transform screen = gui.transform.Find(((string)"Screen_Upgrades"));
                if (screen != null) 
                {
                    {
                        Component screenSetup = gui.GetComponent(((string)"MUI_setup_ShowHide"));
                        if (screenSetup != null) 
                        {
                            // Argument 2 hides the other screens before Upgrades is shown.
                            // DontRequireReceiver avoids an error when no handler exists.
                            screenSetup.SendMessage(((string)"MUISetupHideAll"), ((int)2), SendMessageOptions.DontRequireReceiver);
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
        yield return ((object)(new WaitForSeconds(0.5f)));
        if (!Platform.pelviTo || !Platform.pelviToGooglePlay) 
        {
            yield break;
        }
        DateTime currentDate = DateTime.Now;
        TimeZone localZone = TimeZone.CurrentTimeZone;
        TimeSpan currentOffset = localZone.GetUtcOffset(currentDate);
        UnityEngine.Debug.Log("CheckPelviToAllowedCountry Utc offset: " + currentOffset);
        if (currentOffset.Hours <= -3 && currentOffset.Hours >= -9) 
        {
            GameObject muiCamera = GameObject.Find(((string)"Main Camera"));
            if (muiCamera == null) 
            {
                yield break;
            }
            Transform messageTransform = muiCamera.transform.Find(((string)"RestrictedTimeZoneCountryInfo"));
            if (messageTransform == null) 
            {
                yield break;
            }
            Component muiShowHide = muiCamera.GetComponent(((string)"MUI_setup_ShowHide"));
            if (muiShowHide != null) 
            {
                // Argument 1 hides the other screens before the restriction message appears.
                muiShowHide.SendMessage(((string)"MUISetupHideAll"), ((int)1), SendMessageOptions.DontRequireReceiver);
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
        // English is set first, so 0 or any index outside 1 to 10 falls back to it.
        Trl.SetLanguage(((string)"EN"));
        switch (i) {
        case 1:
            Trl.SetLanguage(((string)"PL"));
            break;
        case 2:
            Trl.SetLanguage(((string)"RU"));
            break;
        case 3:
            Trl.SetLanguage(((string)"ES"));
            break;
        case 4:
            Trl.SetLanguage(((string)"GE"));
            break;
        case 5:
            Trl.SetLanguage(((string)"FR"));
            break;
        case 6:
            Trl.SetLanguage(((string)"TR"));
            break;
        case 7:
            Trl.SetLanguage(((string)"PT"));
            break;
        case 8:
            Trl.SetLanguage(((string)"IT"));
            break;
        case 9:
            Trl.SetLanguage(((string)"ID"));
            break;
        case 10:
            Trl.SetLanguage(((string)"MY"));
            break;
        default:
            break;
        }
        // Only text objects already in the scene get relabelled; later ones must translate
        // themselves.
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
        Application.OpenURL(((string)"https://play.google.com/store/books/details/Sample_Author_Zombie_Defense_Origins?id=vR1TBAAAQBAJ"));
    }

    /// <summary>
    /// These three load at once without a fade.
    /// </summary>
    public virtual void StartMainMenu()
    {
        if (loading) 
        {
            return;
        }
        loading = true;
        Application.LoadLevel(((string)"mainmenu"));
    }

    public virtual void StartSettings()
    {
        if (loading) 
        {
            return;
        }
        loading = true;
        Application.LoadLevel(((string)"languageSelect"));
    }

    public virtual void Leaderboards()
    {
        if (loading) 
        {
            return;
        }
        loading = true;
        Application.LoadLevel(((string)"leaderboards"));
    }

    public virtual IEnumerator Cloud()
    {
        // The banner is hidden before the guards, so even an ignored tap hides it.
        GameAdManager.HideBanner();
        // A cloud login in progress blocks navigation without setting loading.
        if (CloudSave_Game.IsCloudEnabled() && CloudSave_Controller.Instance.IsLoggingIn()) 
        {
            yield break;
        }
        if (loading) 
        {
            yield break;
        }
        loading = true;
        this.gameObject.SendMessage(((string)"FadeOut"), ((float)0.35f));
        // The 0.3 s wait is shorter than the 0.35 s fade, so the scene switches just before the
        // fade ends.
        yield return ((object)(new WaitForSeconds(0.3f)));
        if (CloudSave_Game.IsCloudEnabled()) 
        {
            Application.LoadLevel(CloudSave_Config.cloudSaveSceneName);
        }
        else
        {
            Application.LoadLevel(((string)"ImportExport"));
        }
    }

    public virtual IEnumerator StartGetMoney()
    {
        if (loading) 
        {
            yield break;
        }
        loading = true;
        this.gameObject.SendMessage(((string)"FadeOut"), ((float)0.35f));
        yield return ((object)(new WaitForSeconds(0.3f)));
        Application.LoadLevel(((string)"getMoney"));
    }

    public virtual IEnumerator LoadSetLanguage()
    {
        if (loading) 
        {
            yield break;
        }
        loading = true;
        this.gameObject.SendMessage(((string)"FadeOut"), ((float)0.35f));
        yield return ((object)(new WaitForSeconds(0.3f)));
        Application.LoadLevel(((string)"languageSelect"));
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
        // Difficulty changes only after the guards pass, so ignored taps leave it as it was.
        MissionManager.difficulty = dif;
        loading = true;
        this.gameObject.SendMessage(((string)"FadeOut"), ((float)0.35f));
        yield return ((object)(new WaitForSeconds(0.3f)));
        Application.LoadLevel(((string)"missions"));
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
        this.gameObject.SendMessage(((string)"FadeOut"), ((float)0.35f));
        yield return ((object)(new WaitForSeconds(0.3f)));
        // Any positive difficulty opens menuGold; 0 or below opens menu.
        if (dif > ((int)0)) 
        {
            Application.LoadLevel(((string)"menuGold"));
        }
        else
        {
            Application.LoadLevel(((string)"menu"));
        }
    }

    public virtual IEnumerator Shop()
    {
        if (loading) 
        {
            yield break;
        }
        loading = true;
        this.gameObject.SendMessage(((string)"FadeOut"), ((float)0.35f));
        yield return ((object)(new WaitForSeconds(0.3f)));
        Application.LoadLevel(((string)"shop"));
    }

    public virtual IEnumerator Exit()
    {
        if (loading) 
        {
            yield break;
        }
        loading = true;
        // The banner is hidden only after loading is claimed, so repeated taps skip it.
        GameAdManager.HideBanner();
        this.gameObject.SendMessage(((string)"FadeOut"), ((float)0.35f));
        yield return ((object)(new WaitForSeconds(0.3f)));
        Application.Quit();
    }

    public virtual void Main()
    {
    }
} // class MainMenu
