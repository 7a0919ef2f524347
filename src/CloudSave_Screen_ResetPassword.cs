/*
 * Asks the server to send a password reset for an email, filled in from the stored account email
 * when the screen opens. The SendResetPassword coroutine calls back OnEndCoroutine, which only
 * destroys it.
 */
using UnityEngine;
using UnityEngine.UI;

public class CloudSave_Screen_ResetPassword : CloudSave_Screen
{
    public InputField emailInput;

    public override void ActivateScreen()
    {
        gameObject.SetActive(true);
        messageField.text = string.Empty;
        emailInput.text = PlayerPrefs.GetString("CloudSave_email");
    }

    public override void DeactivateScreen()
    {
        gameObject.SetActive(false);
    }

    public void OnClickSend()
    {
        CloudSave_ServerCoroutine_SendResetPassword send = CloudSave_ServerCoroutine.Instantiate(CloudSave_ServerCoroutine.CoroutineType.SendResetPassword, this) as CloudSave_ServerCoroutine_SendResetPassword;
        send.InitParams(emailInput.text);
        StartCoroutine(send.Run());
    }

    public void OnClickBack()
    {
        CloudSave_Controller.Instance.On_ResetPasswordScreen_Back();
    }

    public override void OnEndCoroutine(CloudSave_ServerCoroutine coroutine)
    {
        // The result is not checked here; the screen stays open either way.
        coroutine.Destroy();
    }
}
