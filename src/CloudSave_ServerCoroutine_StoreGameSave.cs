/*
 * Uploads the save string that InitParams set (call it before Run) to the logged-in account, with
 * its stored email and encrypted password. A non-null answer shows the stored message, and
 * GetSavingGame returns the string that was sent.
 */
using System.Collections;
using UnityEngine;

public class CloudSave_ServerCoroutine_StoreGameSave : CloudSave_ServerCoroutine
{
    protected string savingGame;

    public void InitParams(string save)
    {
        savingGame = save;
    }

    public override CoroutineType GetCoroutineType()
    {
        return CoroutineType.StoreGameSave;
    }

    public override IEnumerator Run()
    {
        CallOnStart();
        yield return StartCoroutine(Post("store", "email", CloudSave_UserSession.logged_email, "password", CloudSave_Utils.AES_encrypt(CloudSave_UserSession.logged_password, true), "save", savingGame));
        if (answer != null) {
            InfoMessage("tCloudSaveStored");
        }
        CallOnEnd();
    }

    public override bool GetResult()
    {
        return answer != null;
    }

    public string GetSavingGame()
    {
        return savingGame;
    }
}
