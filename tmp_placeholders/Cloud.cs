// PLACEHOLDER (to be replaced): cloud save classes
using UnityEngine;
using System.Collections;
public class CloudSave_Screen_SelectLoginOrRegister : CloudSave_Screen {}
public class CloudSave_Screen_Login : CloudSave_Screen { public void OnClickSwitchRegister(){} public void OnClickSwitchLogin(){} }
public class CloudSave_Screen_Menu : CloudSave_Screen {}
public class CloudSave_Screen_ChangePassword : CloudSave_Screen {}
public class CloudSave_Screen_ResetPassword : CloudSave_Screen {}
public class CloudSave_Screen_ImportOldCloudMessage : CloudSave_Screen {}
public class CloudSave_ServerCoroutine_Login : CloudSave_ServerCoroutine { public void InitParams(bool r, string e, string p, string s){} public bool GetLoadSaveResult(){return false;} public string GetLoadedSave(){return "";} }
public class CloudSave_ServerCoroutine_StoreGameSave : CloudSave_ServerCoroutine { public void InitParams(string s){} public string GetSavingGame(){return "";} }
public class CloudSave_ServerCoroutine_LoadGameSave : CloudSave_ServerCoroutine {}
public class CloudSave_ServerCoroutine_ChangePassword : CloudSave_ServerCoroutine {}
public class CloudSave_ServerCoroutine_SendResetPassword : CloudSave_ServerCoroutine {}
public class CloudSave_ServerCoroutine_OpenSSLSession : CloudSave_ServerCoroutine {}
public static class SaveLoad { public static string CreateSaveString(){return "";} public static void ApplyLoadString(string s){} public static void CountSaveData(string s, int[] p){} }
public class GameServer { public GameServer(string folder){} public string Start(){return "http://127.0.0.1:1";} public void Stop(){} }
