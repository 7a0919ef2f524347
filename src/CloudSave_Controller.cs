/*
 * A single persistent controller runs the cloud-save screens and the background sync. The first
 * instance survives scene loads and chooses a starting screen. A copy that appears in a later
 * scene hands its screen references to the kept instance and destroys itself, and the kept
 * instance rebuilds its first screen on its next Update. Server coroutines report back through
 * OnEndCoroutine, while Update abandons background login or store requests that run past their
 * timeouts. A received cloud save is compared with the local save to import it, raise a conflict,
 * or upload the local one, and uploads are throttled by a timestamp kept in PlayerPrefs.
 */
using System;
using System.Text;

using System.Security.Cryptography;
using System.Text;

using System.Security.Policy;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CloudSave_Controller : MonoBehaviour, CloudSave_CoroutineCallback
{
    /// <summary>
    /// Creates a host object when none exists. AddComponent runs Awake at once, which sets
    /// instance, so the getter returns the new component. That component has no screens, so its
    /// StartFirstScreen returns early.
    /// </summary>
    public static CloudSave_Controller Instance
    {
        get { 

            if ((!instance)) {
                GameObject go = new GameObject("CloudSave_Controller");
                go.AddComponent<CloudSave_Controller>();
            }
            return instance; 
        }
    }
    /// <summary>
    /// Set only by the first Awake and cleared only by that same object's OnDestroy.
    /// </summary>
    protected static CloudSave_Controller instance;

    /*
        Objects attached from the scene are passed
        to the singleton instance in Awake()
    */
    public CloudSave_Screen_SelectLoginOrRegister selectLoginOrRegisterScreen;
    public CloudSave_Screen_Login loginScreen;
    public CloudSave_Screen_Login autoLoginScreen;
    public CloudSave_Screen_Menu menuScreen;
    public CloudSave_Screen_ChangePassword changePasswordScreen;
    public CloudSave_Screen_ResetPassword resetPasswordScreen;
    public CloudSave_Screen_ImportOldCloudMessage importOldCloudMessageScreen;

    /// <summary>
    /// Pending auto-login request; while it is non-null, IsLoggingIn returns true. It is cleared on
    /// completion or timeout, together with its start time, which is Time.time in seconds.
    /// </summary>
    protected CloudSave_ServerCoroutine_Login backgroundLoginCoroutine;
    protected float backgroundLoginStartTime;

    protected CloudSave_ServerCoroutine_StoreGameSave backgroundStoreCoroutine;
    protected float backgroundStoreStartTime;



    /// <summary>
    /// A duplicate copies its scene-assigned screens into the kept instance and sets
    /// startFirtScreen so the kept one rebuilds its UI in Update. Destroy only takes effect at the
    /// end of the frame, so the duplicate flags itself and its other callbacks check that flag.
    /// </summary>
    private void Awake()
    {
        if(instance == null) {
            instance = this;
            DontDestroyOnLoad(this.gameObject);

            StartFirstScreen();

        } else {

            instance.selectLoginOrRegisterScreen = selectLoginOrRegisterScreen;
            instance.loginScreen = loginScreen;
            instance.autoLoginScreen = autoLoginScreen;
            instance.menuScreen = menuScreen;
            instance.changePasswordScreen = changePasswordScreen;
            instance.resetPasswordScreen = resetPasswordScreen;
            instance.importOldCloudMessageScreen = importOldCloudMessageScreen;
            instance.startFirtScreen = true;

            destroyingUnwantedThis = true;
            Destroy(this.gameObject);
        }
    }

    private void OnDestroy()
    {
        // Only the registered instance clears the static, so destroying a duplicate leaves the
        // singleton in place.
        if (instance == this) {
            instance = null;
        }
    }

    private void Update ()
    {
        if (destroyingUnwantedThis) {
            return;
        }

        // Deferred from OnReceivedCloudSave so the conflict box is raised on a later frame, not
        // inside the login screen's handling.
        if (showConflictMessageAfterLoadLevel) {
            showConflictMessageAfterLoadLevel = false;
            ShowConflictMessage();
        }

        if (startFirtScreen) {
            startFirtScreen = false;
            StartFirstScreen();
        }

        /*
            check background coroutine timeout
        */
        if ((backgroundLoginCoroutine!=null) && (Time.time > backgroundLoginStartTime + CloudSave_Config.backgroundLoginTimeout))
        {
            // Example: a login started at Time.time 3.0 with a 10-second timeout is dropped once
            // Time.time passes 13.0. Clearing the field means a late end report from this request
            // is ignored by OnEndCoroutine.
            backgroundLoginCoroutine.Destroy();
            backgroundLoginCoroutine = null;
            backgroundLoginStartTime = 0;

            InfoMessage("tCloudErrorConnectionTimeout");
        }
        if ((backgroundStoreCoroutine!=null) && (Time.time > backgroundStoreStartTime + CloudSave_Config.backgroundStoreTimeout))
        {
            backgroundStoreCoroutine.Destroy();
            backgroundStoreCoroutine = null;
            backgroundStoreStartTime = 0;

            InfoMessage("tCloudErrorStoreTimeout");
        }
    }

    private void Start()
    {
        if (destroyingUnwantedThis) {
            return;
        }

    }

    /// <summary>
    /// Runs after each scene load: it rebinds the status line to the new scene's object, shows the
    /// login state there and tries an upload. Every step uses the game interface, so nothing
    /// happens without one.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        if (destroyingUnwantedThis) {
            return;
        }

        if (!CloudSave_GameInterface.instance) {
            return;
        }

        statusLineObject = CloudSave_GameInterface.instance.GetCloudStatusLineObject();
        if (CloudSave_UserSession.IsLoggedIn()) {
            InfoMessage("tCloudLoggedAsInfo", CloudSave_UserSession.logged_email);
        } else {
            InfoMessage("tCloudNotLoggedInInfo");
        }
        TrySendChangedLocalSave();
    }

    /// <summary>
    /// Stored credentials count only when both PlayerPrefs strings are non-empty. firstRun is
    /// static, so only the first call in a process can auto-login; on later calls auto_login and
    /// manual_login stay false.
    /// </summary>
    private void StartFirstScreen()
    {
        // Without screen references there is no UI to drive, as with an instance created by the
        // Instance getter.
        if (instance.loginScreen == null) {
            return;
        }

        // Hides every screen before one is activated; each reference must be assigned in the scene
        // or this throws.
        selectLoginOrRegisterScreen.gameObject.SetActive(false);
        loginScreen.gameObject.SetActive(false);
        autoLoginScreen.gameObject.SetActive(false);
        menuScreen.gameObject.SetActive(false);
        changePasswordScreen.gameObject.SetActive(false);
        resetPasswordScreen.gameObject.SetActive(false);
        importOldCloudMessageScreen.gameObject.SetActive(false);



        bool logged_in = false;
        bool auto_login = false;
        bool manual_login = false;

        if (PlayerPrefs.HasKey("CloudSave_email") && PlayerPrefs.GetString("CloudSave_email").Length>0 && 
            PlayerPrefs.HasKey("CloudSave_password") && PlayerPrefs.GetString("CloudSave_password").Length>0) 
        {
            logged_in = true;
        }



        if (firstRun) {
            firstRun = false;
            if (logged_in) {
                auto_login = true;
            } else {
                manual_login = true;
            }
        }
        // Auto-login sends the stored email, password and current local save in the background and
        // leaves the cloud screen at once; the result arrives in OnEndCoroutine.
        if (auto_login) {
            backgroundLoginCoroutine = CloudSave_ServerCoroutine.Instantiate(CloudSave_ServerCoroutine.CoroutineType.Login, this, true) as CloudSave_ServerCoroutine_Login;
            backgroundLoginCoroutine.InitParams(false, PlayerPrefs.GetString("CloudSave_email"), PlayerPrefs.GetString("CloudSave_password"), CloudSave_GameInterface.instance.ExportGameSave());
            StartCoroutine(backgroundLoginCoroutine.Run());
            backgroundLoginStartTime = Time.time;
            CloudSave_GameInterface.instance.BackToMainMenuScene(); 
        } else
        if ((!CloudSave_UserSession.IsLoggedIn()) || CloudSave_UserSession.everyCloudEnterLoginsToServer)
        {
            // The else below runs only when show_login is true, so it always opens the auto-login
            // screen. Example: a first run with no stored credentials and no session sets
            // manual_login and opens the select screen, remembering that this is a manual first
            // login.
            bool show_login = logged_in || CloudSave_UserSession.IsLoggedIn();
            if (!show_login) {
                manualFirstLoginScreen = manual_login;
                ShowScreen(selectLoginOrRegisterScreen);
            } else {
                ShowLoginScreen(show_login, manual_login);
            }
        } else {
            // Already logged in this session and no re-login required, so the menu opens directly.
            ShowScreen(menuScreen);
        }
    }

    /* callback by coroutines */
    public void OnStartCoroutine(CloudSave_ServerCoroutine coroutine)
    {
    }

    /// <summary>
    /// Matches the finished request against the two background fields; other coroutines are ignored
    /// here. Each matched request is destroyed and its field and timer cleared whatever its result,
    /// which also stops the timeout check in Update.
    /// </summary>
    public void OnEndCoroutine(CloudSave_ServerCoroutine coroutine)
    {
        if (coroutine == null) {
            return;
        }
        if (coroutine == backgroundLoginCoroutine) {
            if (backgroundLoginCoroutine.GetResult()) {

                // On success the stored credentials become the session's, which makes IsLoggedIn
                // true.
                CloudSave_UserSession.logged_email = PlayerPrefs.GetString("CloudSave_email");
                CloudSave_UserSession.logged_password = PlayerPrefs.GetString("CloudSave_password");

                InfoMessage("tCloudLoggedAsInfo", CloudSave_UserSession.logged_email);

                if (backgroundLoginCoroutine.GetLoadSaveResult()) {
                    // A null screen makes OnReceivedCloudSave run the save comparison.
                    OnReceivedCloudSave(null, backgroundLoginCoroutine.GetLoadedSave());
                }

            }
            backgroundLoginCoroutine.Destroy();
            backgroundLoginCoroutine = null;
            backgroundLoginStartTime = 0;
        } else if (coroutine == backgroundStoreCoroutine) {
            if (backgroundStoreCoroutine.GetResult()) {          
                // The uploaded save becomes the known cloud copy for later comparisons.
                OnSendSaveToCloud(null, backgroundStoreCoroutine.GetSavingGame());
                InfoMessage("tCloudLoggedAsInfo", CloudSave_UserSession.logged_email);
            }
            backgroundStoreCoroutine.Destroy();
            backgroundStoreCoroutine = null;
            backgroundStoreStartTime = 0;
        }
    }

    /// <summary>
    /// Keys containing Error get the translated prefix. The text goes to a TextMesh on the status
    /// line if there is one, else to a UI Text. With no status line it is only logged, and only in
    /// debug builds.
    /// </summary>
    public void InfoMessage(string strMsg)
    {
        string msg = CloudSave_Screen.TranslateTextWithErrorParse(strMsg);
        if (strMsg.Contains("Error")) {
            msg = CloudSave_GameInterface.instance.TranslateText("tCloudMainMenuMessagePrefix") + " " + msg;
        }

        if (statusLineObject != null) {
            TextMesh textLabelMesh = statusLineObject.GetComponent<TextMesh>();
            if (textLabelMesh) {
                textLabelMesh.text = msg;
            } else {
                Text textLabel = statusLineObject.GetComponent<Text>();
                if (textLabel!=null) {
                    textLabel.text = msg;
                }
            }
        } else if (Debug.isDebugBuild) {
            Debug.Log(msg);
        }
    }

    public void InfoMessage(string strMsg1, string strMsg2)
    {
        // Both parts are translated and joined with a space, then handed to the one-part form for
        // display.
        string msg = CloudSave_Screen.TranslateTextWithErrorParse(strMsg1) + " " + CloudSave_Screen.TranslateTextWithErrorParse(strMsg2);
        if (strMsg1.Contains("Error")) {
            msg = CloudSave_GameInterface.instance.TranslateText("tCloudMainMenuMessagePrefix") + " " + msg;
        }

        InfoMessage(msg);
    }

    /// <summary>
    /// The cloud save is stored first in every case, and the comparison is skipped when called from
    /// the menu screen. The cloud save is the first argument, so Better means the cloud copy wins
    /// and is imported, Worse uploads the local save, and Equal does nothing.
    /// </summary>
    public void OnReceivedCloudSave(CloudSave_Screen onScreen, string cloudSave)
    {
        CloudSave_UserSession.cloudSaveReceived = true;
        CloudSave_UserSession.cloudSave = cloudSave;

        if ((onScreen==null) || (onScreen!=menuScreen)) {
            CloudSave_GameInterface.CompareSaveResult result = CloudSave_GameInterface.instance.CompareSave(CloudSave_UserSession.cloudSave, CloudSave_GameInterface.instance.ExportGameSave());
            if (result==CloudSave_GameInterface.CompareSaveResult.Better) {
                CloudSave_GameInterface.instance.ImportGameSave(CloudSave_UserSession.cloudSave);
            } else if (result==CloudSave_GameInterface.CompareSaveResult.Conflict) {
                // During a manual first login that does not follow a logout, the conflict box is
                // deferred to Update; otherwise it shows now.
                if ((onScreen==loginScreen) && manualFirstLoginScreen && (!PlayerPrefs.HasKey("CloudSave_noAutoLoginNextTime"))) {
                    showConflictMessageAfterLoadLevel = true;
                } else  {
                    ShowConflictMessage();
                }
            } else if (result==CloudSave_GameInterface.CompareSaveResult.Worse) {
                TrySendChangedLocalSave();
            }
        }
    }

    public void OnSendSaveToCloud(CloudSave_Screen onScreen, string localSave)
    {
        CloudSave_UserSession.cloudSaveReceived = true;
        CloudSave_UserSession.cloudSave = localSave;
    }

    /// <summary>
    /// Uploads the local save in the background when it beats the known cloud copy. It runs only
    /// when a user is logged in and no login screen is attached to this controller. If no cloud
    /// copy has been received yet, the local save counts as better.
    /// </summary>
    public void TrySendChangedLocalSave()
    {
        if (!CloudSave_UserSession.IsLoggedIn()) {
            return;
        }
        if (loginScreen!=null) {
            return;
        }
        CloudSave_GameInterface.CompareSaveResult result;
        string curLocalSave = CloudSave_GameInterface.instance.ExportGameSave();
        if (!CloudSave_UserSession.cloudSaveReceived) {
            result = CloudSave_GameInterface.CompareSaveResult.Better;
        } else {
            // Here the local save is the first argument, so Better means the local copy wins.
            result = CloudSave_GameInterface.instance.CompareSave(CloudSave_GameInterface.instance.ExportGameSave(), CloudSave_UserSession.cloudSave);
        }
        if (result==CloudSave_GameInterface.CompareSaveResult.Better) {
            DateTime curStoreTime = System.DateTime.Now;
            // Example with a one-minute delay: a last store at 12:00:00 and now 12:00:40 gives
            // 0.67 minutes, so nothing is sent.
            if (PlayerPrefs.HasKey("CloudSave_LastStoreTime")) {
                string lastStr = PlayerPrefs.GetString("CloudSave_LastStoreTime");
                DateTime lastTime = DateTime.Parse(lastStr);
                TimeSpan diffTime = curStoreTime.Subtract(lastTime);
                int minuteInterval = CloudSave_UserSession.minimumDelayBetweenSavesInMinutes;
                if (diffTime.TotalMinutes < minuteInterval) {
                    return;
                }
            }
            // DateTime.Parse above reads back the sortable "s" format. The time is recorded before
            // the upload starts, so a failed or timed-out upload still counts toward the delay.
            string curStr = curStoreTime.ToString("s");
            PlayerPrefs.SetString("CloudSave_LastStoreTime", curStr);

            backgroundStoreCoroutine = CloudSave_ServerCoroutine.Instantiate(CloudSave_ServerCoroutine.CoroutineType.StoreGameSave, this, true) as CloudSave_ServerCoroutine_StoreGameSave;
            backgroundStoreCoroutine.InitParams(curLocalSave);
            StartCoroutine(backgroundStoreCoroutine.Run());
            backgroundStoreStartTime = Time.time;
        }
    }

    protected void ShowConflictMessage()
    {
        CloudSave_GameInterface.instance.ShowCloudSavesConflictMessageBox();
    }

    public bool IsLoggingIn()
    {
        if (backgroundLoginCoroutine!=null) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Deactivates the current screen before activating the next one; passing null just clears the
    /// current screen.
    /// </summary>
    protected void ShowScreen(CloudSave_Screen screen)
    {
        if (currentScreen!=null) {
            currentScreen.DeactivateScreen();
        }
        currentScreen = screen;
        if (currentScreen!=null) {
            currentScreen.ActivateScreen();
        }
    }
    /// <summary>
    /// Choosing the auto-login screen always clears the manual-first flag; for the manual login
    /// screen the caller sets it.
    /// </summary>
    protected void ShowLoginScreen(bool autoLogin, bool manualFirstLogin)
    {
        if (autoLogin) {
            manualFirstLoginScreen = false;
            ShowScreen(autoLoginScreen);
        } else {
            manualFirstLoginScreen = manualFirstLogin;
            ShowScreen(loginScreen);
        }
    }

    public void On_LoginScreen_Back()
    {
        manualFirstLoginScreen = false;
        CloudSave_GameInterface.instance.BackToMainMenuScene();
    }

    /// <summary>
    /// Carries the auto-login screen's last message over to the manual login screen so the failure
    /// reason stays visible.
    /// </summary>
    public void On_LoginScreen_FailedAutoLogin()
    {
        manualFirstLoginScreen = false;
        string strPrevMessage = string.Empty;
        if (autoLoginScreen.messageField!=null) {
            strPrevMessage = autoLoginScreen.messageField.text;
        }
        ShowLoginScreen(false, false);
        if (loginScreen.messageField!=null) {
            loginScreen.messageField.text = strPrevMessage;
        }
    }

    public void OnSelectScreen_ShowLogin(bool showRegister)
    {
        ShowScreen(loginScreen);
        if (showRegister) {
            loginScreen.OnClickSwitchRegister();
        } else {
            loginScreen.OnClickSwitchLogin();
        }
    }

    /// <summary>
    /// After a manual first login with no cloud save yet, the old-cloud import offer opens if the
    /// game asks for it. Otherwise a manual first login returns to the main menu and any other
    /// login opens the menu. The early return skips DeleteKey, but its condition already requires
    /// that key to be absent.
    /// </summary>
    public void On_LoginScreen_LoggedIn()
    {
        if ((manualFirstLoginScreen) && (CloudSave_UserSession.cloudSave.Length==0) && 
            CloudSave_GameInterface.instance.IsShowFirstTimeLoginImportOldCloudMessage() && 
            (!PlayerPrefs.HasKey("CloudSave_noAutoLoginNextTime"))) 
        {
            manualFirstLoginScreen = false;
            ShowScreen(importOldCloudMessageScreen);
            return;
        }
        if ((manualFirstLoginScreen) && (!PlayerPrefs.HasKey("CloudSave_noAutoLoginNextTime"))) {
            manualFirstLoginScreen = false;
            CloudSave_GameInterface.instance.BackToMainMenuScene();
        } else {
            ShowScreen(menuScreen);
        }
        // Removing the logout flag re-enables the first-login paths that check it.
        PlayerPrefs.DeleteKey("CloudSave_noAutoLoginNextTime");
    }

    public void On_LoginScreen_ResetPassword()
    {
        ShowScreen(resetPasswordScreen);
    }

    public void On_MenuScreen_Back()
    {
        CloudSave_GameInterface.instance.BackToMainMenuScene();
    }

    public void On_MenuScreen_SetPassword()
    {
        ShowScreen(changePasswordScreen);
    }

    /// <summary>
    /// The flag makes the next login skip the manual-first-login paths. Only the stored password is
    /// deleted, which is enough for stored credentials to no longer count on the next start.
    /// </summary>
    public void On_MenuScreen_Logout()
    {
        PlayerPrefs.SetInt("CloudSave_noAutoLoginNextTime", 1);
        CloudSave_UserSession.clearUserAndSession();
        PlayerPrefs.DeleteKey("CloudSave_password");
        ShowLoginScreen(false, false);
    }

    public void On_ChangePasswordScreen_Back()
    {
        ShowScreen(menuScreen);
    }

    public void On_ResetPasswordScreen_Back()
    {
        // Keeps the current manual-first flag when leaving password reset.
        ShowLoginScreen(false, manualFirstLoginScreen);
    }

    public void On_ImportOldCloudMessage_Yes()
    {
        CloudSave_GameInterface.instance.OnImportFromOldCloud();
    }
    public void On_ImportOldCloudMessage_No()
    {
        CloudSave_GameInterface.instance.BackToMainMenuScene();
    }


    /// <summary>
    /// Status text target for the current scene, fetched in OnLevelWasLoaded; null until then.
    /// </summary>
    protected GameObject statusLineObject;
    protected string lastStoredLocalSave = string.Empty;

    /// <summary>
    /// Set on a duplicate so its Update, Start and OnLevelWasLoaded do nothing before the deferred
    /// Destroy.
    /// </summary>
    protected bool destroyingUnwantedThis;
    protected bool startFirtScreen;
    /// <summary>
    /// True while the current login began from a first-run manual screen; it decides where a
    /// successful login leads and whether a conflict box is deferred.
    /// </summary>
    protected bool manualFirstLoginScreen;
    protected bool showConflictMessageAfterLoadLevel;
    /// <summary>
    /// Static, so it stays false after the first StartFirstScreen even when instances are replaced.
    /// </summary>
    protected static bool firstRun = true;

    protected CloudSave_Screen currentScreen;
}
