/*
 * Registers a new account or logs into one. Run first opens a session through an OpenSSLSession
 * coroutine, then posts the register or login request with the encrypted password and localSave
 * attached. Because it extends the load coroutine, the answer is the account's save and is read
 * back with GetLoadedSave and GetLoadSaveResult.
 */
using System.Collections;
using UnityEngine;

/* a login answers the account's stored save, as a load does */
public class CloudSave_ServerCoroutine_Login : CloudSave_ServerCoroutine_LoadGameSave
{
    protected bool register;
    protected string email;
    protected string password;
    protected string localSave;

    /* a new account takes localSave as its first save */
    public void InitParams(bool _register, string _email, string _password, string _localSave)
    {
        register = _register;
        email = _email;
        password = _password;
        localSave = _localSave;
    }

    public override CoroutineType GetCoroutineType()
    {
        return CoroutineType.Login;
    }

    public override IEnumerator Run()
    {
        CallOnStart();
        InfoMessage(register ? "tCloudRegistering" : "tCloudLoggingIn");
        // The session reports only through an info-only callback built on this coroutine's own
        // callback.
        CloudSave_ServerCoroutine session = Instantiate(CoroutineType.OpenSSLSession, new CloudSave_CoroutineCallback_InfoOnly(callback), true);
        yield return StartCoroutine(session.Run());
        if (session.GetResult()) {
            yield return StartCoroutine(Post(register ? "register" : "login", "email", email, "password", CloudSave_Utils.AES_encrypt(password, true), "save", localSave));
        }
        // The session is destroyed whether it succeeded or not, and a failed session skips the
        // request.
        session.Destroy();
        CallOnEnd();
    }
}
