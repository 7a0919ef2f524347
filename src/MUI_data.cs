using UnityEngine;

/// <summary>
/// The player's settings by index, kept in PlayerPrefs as "MUI_data" + index: 1 is the volume
/// (0 to 1, full by default), 7 the 3D view of the upgrades map (off by default).
/// </summary>
public static class MUI_data
{
	public static float GetFloat(int i)
	{
		return PlayerPrefs.GetFloat("MUI_data" + i, i == 1 ? 1 : 0);
	}

	public static bool Get(int i)
	{
		return GetFloat(i) != 0;
	}

	public static void Save()
	{
		PlayerPrefs.Save();
	}
}
