using UnityEngine;

/// <summary>
/// The menu sounds, played on this object's AudioSource at the settings' volume; 0 is the click.
/// </summary>
public class MUI_Sound : MonoBehaviour
{
	public AudioClip[] sounds;
	static MUI_Sound instance;

	void Awake()
	{
		instance = this;
	}

	public static void Play(int i)
	{
		if (instance) instance.audio.PlayOneShot(instance.sounds[i], MUI_data.GetFloat(1));
	}
}
