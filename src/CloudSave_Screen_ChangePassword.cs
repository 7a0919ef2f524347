/*
 * Lets a logged-in player set a new password. OnClickChange checks the length, keeps the text in
 * newPassword and runs a ChangePassword server coroutine with this screen as its owner.
 * OnEndCoroutine is called back when the request ends, and only on success does it write
 * newPassword into the session and PlayerPrefs, so the field must hold the value until then.
 */
using UnityEngine;
using UnityEngine.UI;

public class CloudSave_Screen_ChangePassword : CloudSave_Screen
{
    public InputField passwordInput;

    protected string newPassword;

    public override void ActivateScreen()
    {
        gameObject.SetActive(true);
        messageField.text = string.Empty;
        passwordInput.text = string.Empty;
    }

    public override void DeactivateScreen()
    {
        gameObject.SetActive(false);
    }

    public void OnClickChange()
    {
        // A password of exactly the minimum length passes; a shorter one shows the error with the
        // minimum as its argument and sends nothing.
        if (passwordInput.text.Length < CloudSave_Config.minPasswordLength) {
            InfoMessage("tCloudErrorPasswordShort", CloudSave_Config.minPasswordLength.ToString());
            return;
        }
        newPassword = passwordInput.text;
        CloudSave_ServerCoroutine_ChangePassword change = CloudSave_ServerCoroutine.Instantiate(CloudSave_ServerCoroutine.CoroutineType.ChangePassword, this) as CloudSave_ServerCoroutine_ChangePassword;
        change.InitParams(newPassword);
        StartCoroutine(change.Run());
    }

    public void OnClickBack()
    {
        CloudSave_Controller.Instance.On_ChangePasswordScreen_Back();
    }

    public override void OnEndCoroutine(CloudSave_ServerCoroutine coroutine)
    {
        coroutine.Destroy();
        // On failure nothing is stored, so the session and PlayerPrefs keep the old password.
        if (coroutine.GetResult()) {
            CloudSave_UserSession.logged_password = newPassword;
            PlayerPrefs.SetString("CloudSave_password", newPassword);
            PlayerPrefs.Save();
        }
    }
}
