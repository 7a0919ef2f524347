/*
 * Logs in to or registers a cloud account. OnClickOK checks the email format and then the password
 * length before calling StartLogin; the auto-login copy skips both checks and starts at once with
 * the email and password stored in PlayerPrefs. StartLogin keeps the pair in fields so that
 * OnEndCoroutine, called back when the Login coroutine ends, can store them in PlayerPrefs and the
 * session only after a success, then hand any loaded save and the logged-in event to the
 * controller.
 */
using UnityEngine;
using UnityEngine.UI;

/* the login and register screen; as the controller's autoLoginScreen it logs in with the stored account */
public class CloudSave_Screen_Login : CloudSave_Screen
{
    public InputField emailInput;
    public InputField passwordInput;
    public Button confirmButton;
    public GameObject switchLoginButton;
    public GameObject switchRegisterButton;

    protected bool register;
    protected string email;
    protected string password;

    public override void ActivateScreen()
    {
        gameObject.SetActive(true);
        messageField.text = string.Empty;
        emailInput.text = PlayerPrefs.GetString("CloudSave_email");
        passwordInput.text = string.Empty;
        // Reapplies the last chosen mode, so the confirm label and switch buttons match it each
        // time the screen opens.
        SetRegister(register);
        // Both login screens are this class, so the auto-login one is told apart by comparing with
        // the controller's field.
        if (this == CloudSave_Controller.Instance.autoLoginScreen) {
            StartLogin(PlayerPrefs.GetString("CloudSave_email"), PlayerPrefs.GetString("CloudSave_password"));
        }
    }

    public override void DeactivateScreen()
    {
        gameObject.SetActive(false);
    }

    public void OnClickSwitchRegister()
    {
        SetRegister(true);
    }

    public void OnClickSwitchLogin()
    {
        SetRegister(false);
    }

    protected void SetRegister(bool _register)
    {
        register = _register;
        // Only one switch button shows at a time, offering the other mode: in register mode the
        // confirm reads tCloudRegister and SwitchLogin is visible.
        confirmButton.SetText(register ? "tCloudRegister" : "tCloudLogin");
        switchLoginButton.SetActive(register);
        switchRegisterButton.SetActive(!register);
    }

    public void OnClickOK()
    {
        if (!CloudSave_Utils.TestValidEmailFormat(emailInput.text)) {
            InfoMessage("tCloudErrorEmailFormat");
        } else if (passwordInput.text.Length < CloudSave_Config.minPasswordLength) {
            InfoMessage("tCloudErrorPasswordShort", CloudSave_Config.minPasswordLength.ToString());
        } else {
            StartLogin(emailInput.text, passwordInput.text);
        }
    }

    public void OnClickResetPassword()
    {
        CloudSave_Controller.Instance.On_LoginScreen_ResetPassword();
    }

    public void OnClickBack()
    {
        CloudSave_Controller.Instance.On_LoginScreen_Back();
    }

    protected void StartLogin(string _email, string _password)
    {
        email = _email;
        password = _password;
        CloudSave_ServerCoroutine_Login login = CloudSave_ServerCoroutine.Instantiate(CloudSave_ServerCoroutine.CoroutineType.Login, this) as CloudSave_ServerCoroutine_Login;
        // The current local save is exported and sent along with the login or register request.
        login.InitParams(register, email, password, CloudSave_GameInterface.instance.ExportGameSave());
        StartCoroutine(login.Run());
    }

    public override void OnEndCoroutine(CloudSave_ServerCoroutine coroutine)
    {
        CloudSave_ServerCoroutine_Login login = coroutine as CloudSave_ServerCoroutine_Login;
        login.Destroy();
        // A failed manual login just returns with the screen left open; only the auto-login screen
        // reports the failure to the controller.
        if (!login.GetResult()) {
            if (this == CloudSave_Controller.Instance.autoLoginScreen) {
                CloudSave_Controller.Instance.On_LoginScreen_FailedAutoLogin();
            }
            return;
        }
        PlayerPrefs.SetString("CloudSave_email", email);
        PlayerPrefs.SetString("CloudSave_password", password);
        PlayerPrefs.Save();
        CloudSave_UserSession.logged_email = email;
        CloudSave_UserSession.logged_password = password;
        // A received cloud save reaches the controller before the logged-in call.
        if (login.GetLoadSaveResult()) {
            CloudSave_Controller.Instance.OnReceivedCloudSave(this, login.GetLoadedSave());
        }
        CloudSave_Controller.Instance.On_LoginScreen_LoggedIn();
    }
}
