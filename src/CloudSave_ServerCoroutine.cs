/*
 * Base component for one server request. Instantiate creates a GameObject named after the request
 * type, optionally kept across scene loads, attaches the matching subclass and stores the
 * callback. The caller then iterates Run, which the controller does with its own StartCoroutine.
 * CallOnStart and CallOnEnd set isRunning and notify the callback, and Post sends a form and
 * leaves the server's reply in answer.
 */
using System.Collections;
using System.Collections.Generic;

using System.Security.Cryptography;

using System.Security.Policy;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;





using System;
public class CloudSave_ServerCoroutine : MonoBehaviour
{
    public enum CoroutineType
    {
        ChangePassword,
        LoadGameSave,
        Login,
        OpenSSLSession,
        SendResetPassword,
        StoreGameSave
    }

    /// <summary>
    /// Objects made through this overload go away with the next scene load.
    /// </summary>
    public static CloudSave_ServerCoroutine Instantiate(CoroutineType type, CloudSave_CoroutineCallback callback)
    {
        return Instantiate(type, callback, false);
    }

    public static CloudSave_ServerCoroutine Instantiate(CoroutineType type, CloudSave_CoroutineCallback callback, bool dontDestroyOnLoad)
    {
        GameObject obj = new GameObject(Enum.GetName(typeof(CoroutineType), type));
            
        if (dontDestroyOnLoad) {
            DontDestroyOnLoad(obj);
        }
        CloudSave_ServerCoroutine communicator = null;
        switch (type)
        {
            case CoroutineType.ChangePassword:
                communicator = obj.AddComponent<CloudSave_ServerCoroutine_ChangePassword>();
                break;
            case CoroutineType.LoadGameSave:
                communicator = obj.AddComponent<CloudSave_ServerCoroutine_LoadGameSave>();
                break;
            case CoroutineType.Login:
                communicator = obj.AddComponent<CloudSave_ServerCoroutine_Login>();
                break;
            case CoroutineType.OpenSSLSession:
                communicator = obj.AddComponent<CloudSave_ServerCoroutine_OpenSSLSession>();
                break;
            case CoroutineType.SendResetPassword:
                communicator = obj.AddComponent<CloudSave_ServerCoroutine_SendResetPassword>();
                break;
            case CoroutineType.StoreGameSave:
                communicator = obj.AddComponent<CloudSave_ServerCoroutine_StoreGameSave>();
                break;
        }
        // Reached only for a type value outside the six listed cases.
        if (communicator == null)
        {
            return null;
        }

        communicator.callback = callback;
        return communicator;
    }

    public virtual CoroutineType GetCoroutineType()
    {
        Debug.LogError("must be implemented");
        return CoroutineType.Login;
    }

    public virtual IEnumerator Run()
    {
        Debug.LogError("must be implemented");
        yield return false;
    }

    public virtual bool GetResult()
    {
        Debug.LogError("must be implemented");
        return false;
    }

    /// <summary>
    /// Removes the whole host GameObject, not only this component, so the owner should drop its
    /// reference right after, as the controller does.
    /// </summary>
    public void Destroy()
    {
        Destroy(this.gameObject);
    }

    public bool IsRunning()
    {
        return isRunning;
    }

    /// <summary>
    /// Marks the request as running and tells the callback. CallOnEnd clears the flag before
    /// notifying, so the callback sees IsRunning false.
    /// </summary>
    protected void CallOnStart()
    {
        isRunning = true;
        if (callback!=null) {
            callback.OnStartCoroutine(this);
        }
    }

    protected void CallOnEnd()
    {
        isRunning = false;
        if (callback!=null) {
            callback.OnEndCoroutine(this);
        }
    }

    protected void InfoMessage(string strMsg)
    {
        if (callback!=null) {
            callback.InfoMessage(strMsg);
        }
    }
    protected void InfoMessage(string strMsg1, string strMsg2)
    {
        if (callback!=null) {
            callback.InfoMessage(strMsg1, strMsg2);
        }
    }
    protected string GetGameID()
    {
        return CloudSave_GameInterface.instance.GetGameID();
    }
    protected string GetGameVersion()
    {
        return CloudSave_GameInterface.instance.GetGameVersion();
    }

    protected string GetExtGameVersion()
    {
        return CloudSave_GameInterface.instance.GetExtGameVersion();
    }
    protected string GetSaveName()
    {
        return CloudSave_GameInterface.instance.GetSaveName();
    }

    /* posts the request with the game's ids; answer gets what follows <OK>, or null once the error is reported */
    protected IEnumerator Post(string action, params string[] fields)
    {
        // Every request carries the action plus the game id, both versions, the save name and the
        // current session id.
        WWWForm form = new WWWForm();
        form.AddField("action", action);
        form.AddField("game", GetGameID());
        form.AddField("version", GetGameVersion());
        form.AddField("extversion", GetExtGameVersion());
        form.AddField("savename", GetSaveName());
        form.AddField("session", CloudSave_UserSession.session_id);
        // Extra fields come as name, value pairs: Post(a, "email", e, "pass", p) adds email=e and
        // pass=p. An odd count makes fields[i + 1] throw.
        for (int i = 0; i < fields.Length; i += 2) {
            form.AddField(fields[i], fields[i + 1]);
        }
        WWW www = new WWW(CloudSave_Config.URLtoServer, form);
        yield return www;
        // Reset before the checks so a failed request leaves null instead of an earlier reply.
        // Callers must iterate this to the end before reading answer.
        answer = null;
        if (!string.IsNullOrEmpty(www.error)) {
            InfoMessage("tCloudErrorConnection");
        } else if (www.text.StartsWith("<OK>")) {
            // Drops the four characters of the OK tag.
            answer = www.text.Substring(4);
        } else {
            // A reply without the OK tag is shown as a message, so server text such as
            // <ERROR=key#detail> goes through the error parser.
            InfoMessage(www.text);
        }
    }



    /// <summary>
    /// Set only by Instantiate; if it is null, every report and message is a no-op.
    /// </summary>
    protected CloudSave_CoroutineCallback callback;
    protected bool isRunning;
    protected string answer;
}
