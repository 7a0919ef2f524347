/*
 * Fetches the logged-in account's save using the stored email and AES-encrypted password. A null
 * answer counts as failure, an empty one means the account has no cloud save, and GetLoadedSave
 * hands the save string back.
 */
using System.Collections;
using UnityEngine;

public class CloudSave_ServerCoroutine_LoadGameSave : CloudSave_ServerCoroutine
{
    public override CoroutineType GetCoroutineType()
    {
        return CoroutineType.LoadGameSave;
    }

    public override IEnumerator Run()
    {
        CallOnStart();
        yield return StartCoroutine(Post("load", "email", CloudSave_UserSession.logged_email, "password", CloudSave_Utils.AES_encrypt(CloudSave_UserSession.logged_password, true)));
        if (answer != null) {
            InfoMessage(answer.Length > 0 ? "tCloudSaveLoaded" : "tCloudNoCloudSave");
        }
        CallOnEnd();
    }

    public override bool GetResult()
    {
        return answer != null;
    }

    public bool GetLoadSaveResult()
    {
        // True only for a non-empty save, while GetResult is also true for an empty answer.
        return !string.IsNullOrEmpty(answer);
    }

    public string GetLoadedSave()
    {
        return answer;
    }
}
