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

    public void Destroy()
    {
        Destroy(this.gameObject);
    }

    public bool IsRunning()
    {
        return isRunning;
    }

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



    protected CloudSave_CoroutineCallback callback;
    protected bool isRunning;
}
