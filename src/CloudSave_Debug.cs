using UnityEngine;

/// <summary>
/// Testing switches. All default to off or zero.
/// </summary>
public static class CloudSave_Debug
{
	public static bool testDeleteCloudPlayerPrefs = false;
	public static bool testDontAutoLoginToMainMenu = false; // set to false when publishing release
	public static int testMinDelayBetweenSaves = 0;
    public static bool debugLog = false;
}
