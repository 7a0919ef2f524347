/*
 * Changes the account password on the server: Run posts under "password" the session email, the
 * current password and the new one, both AES-encrypted, and shows tCloudPasswordChanged once an
 * answer comes back.
 */
using System.Collections;
using UnityEngine;

public class CloudSave_ServerCoroutine_ChangePassword : CloudSave_ServerCoroutine
{
    protected string newPassword;

    public void InitParams(string _newPassword)
    {
        newPassword = _newPassword;
    }

    public override CoroutineType GetCoroutineType()
    {
        return CoroutineType.ChangePassword;
    }

    public override IEnumerator Run()
    {
        CallOnStart();
        yield return StartCoroutine(Post("password", "email", CloudSave_UserSession.logged_email, "password", CloudSave_Utils.AES_encrypt(CloudSave_UserSession.logged_password, true), "newpassword", CloudSave_Utils.AES_encrypt(newPassword, true)));
        // A non-null answer counts as success; GetResult applies the same test.
        if (answer != null) {
            InfoMessage("tCloudPasswordChanged");
        }
        CallOnEnd();
    }

    public override bool GetResult()
    {
        return answer != null;
    }
}
