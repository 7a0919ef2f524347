using UnityEngine;

/// <summary>
/// The menu camera's screens: MUISetupHideAll hides each of its child screens (Screen_...), before a
/// script shows one screen or message over the others.
/// </summary>
public class MUI_setup_ShowHide : MonoBehaviour
{
	public void MUISetupHideAll()
	{
		foreach (Transform screen in transform)
		{
			if (screen.name.StartsWith("Screen_")) screen.gameObject.SetActive(false);
		}
	}
}
