/*
 * Static settings for the cloud-save code: server address, MD5 salt, encryption switch, minimum
 * password length, background login and store timeouts in seconds, and scene name.
 */
using UnityEngine;

public static class CloudSave_Config
{
    /* paths and ids */
	public static bool useEncryption = false;
	public static string gameHashCode = "YOUR_GAME_HASH_CODE";
    public static string URLtoServer = "http://cloud.evmerex.com/Game/Server.php";
	public static string md5salt = "YOUR_MD5_SALT";
	public static int minPasswordLength = 4;

    /* UI parameters */
	public static int backgroundLoginTimeout = 10;
	public static int backgroundStoreTimeout = 15;
	public static string cloudSaveSceneName = "CloudSave";
}
