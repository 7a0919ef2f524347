/*
 * Asks the server to send a password reset for the email that InitParams set, which must happen
 * before Run. Any non-null answer shows a message that names that email.
 */
using System.Collections;
using UnityEngine;

public class CloudSave_ServerCoroutine_SendResetPassword : CloudSave_ServerCoroutine
{
    protected string email;

    public void InitParams(string _email)
    {
        email = _email;
    }

    public override CoroutineType GetCoroutineType()
    {
        return CoroutineType.SendResetPassword;
    }

    public override IEnumerator Run()
    {
        CallOnStart();
        yield return StartCoroutine(Post("reset", "email", email));
        if (answer != null) {
            InfoMessage("tCloudResetPasswordSent", email);
        }
        CallOnEnd();
    }

    public override bool GetResult()
    {
        return answer != null;
    }
}
