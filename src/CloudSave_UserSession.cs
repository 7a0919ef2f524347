/*
 * Process-wide login and session state shared by the controller and the server coroutines. A user
 * counts as logged in only while both email and password are non-empty. clearUser drops the user
 * and the cached cloud save, and clearUserAndSession also drops the session id and key values.
 */
using UnityEngine;

public static class CloudSave_UserSession
{
    public static string logged_email = string.Empty;
    public static string logged_password = string.Empty;
    public static string cloudSave = string.Empty;

    /// <summary>
    /// False until a cloud copy is known; in that state TrySendChangedLocalSave treats the local
    /// save as better.
    /// </summary>
    public static bool cloudSaveReceived;

    public static int minimumDelayBetweenSavesInMinutes = 1;
    public static bool everyCloudEnterLoginsToServer = false;
    public static string session_id = string.Empty;
    public static string publicModulus = string.Empty;
    public static string publicExponent = string.Empty;
    public static string AES_Key = string.Empty;
    public static string AES_IV = string.Empty;
    /// <summary>
    /// With encryption switched off this is always true; otherwise all four key values must be
    /// non-empty.
    /// </summary>
    public static bool IsEncryptionEstablished()
    {
        if (!CloudSave_Config.useEncryption) {
            return true;
        }
        if (publicModulus.Equals(string.Empty) || publicExponent.Equals(string.Empty) || AES_Key.Equals(string.Empty) || AES_IV.Equals(string.Empty)) {
            return false;
        }
        return true;
    }
   
    public static bool IsLoggedIn()
    {
        if (logged_email.Equals(string.Empty) || logged_password.Equals(string.Empty)) {
            return false;
        }
        return true;
    }
    public static void clearUser()
    {
        logged_email = string.Empty;
        logged_password = string.Empty;
        cloudSaveReceived = false;
        cloudSave = string.Empty;
    }
    public static void clearUserAndSession()
    {
        clearUser();
        session_id = string.Empty;
        publicModulus = string.Empty;
        publicExponent = string.Empty;
        AES_Key = string.Empty;
        AES_IV = string.Empty;
    }
}
