/*
 * Gets a session id from the server and then generates the AES key and IV, when
 * CloudSave_Config.useEncryption is set. Because answer starts empty, GetResult is true with
 * encryption off, without any request being made.
 */
using System.Collections;
using UnityEngine;

public class CloudSave_ServerCoroutine_OpenSSLSession : CloudSave_ServerCoroutine
{
    public override CoroutineType GetCoroutineType()
    {
        return CoroutineType.OpenSSLSession;
    }

    /* without encryption no session is needed */
    public override IEnumerator Run()
    {
        CallOnStart();
        answer = string.Empty;
        if (CloudSave_Config.useEncryption) {
            yield return StartCoroutine(Post("session"));
            if (answer != null) {
                CloudSave_UserSession.session_id = answer;
                CloudSave_Utils.generateAESkeyAndIV();
            }
        }
        CallOnEnd();
    }

    public override bool GetResult()
    {
        return answer != null;
    }
}
