using UnityEngine;

/// <summary>
/// The camera's fader: alpha is the black over the screen. FadeIn clears it from black and FadeOut
/// darkens it, each over the given seconds.
/// </summary>
public class MUI_Fade : MonoBehaviour
{
	public float alpha;
	float target;
	float speed;

	public void FadeIn(float seconds)
	{
		alpha = 1;
		target = 0;
		speed = 1 / seconds;
	}

	public void FadeOut(float seconds)
	{
		target = 1;
		speed = 1 / seconds;
	}

	void Update()
	{
		alpha = Mathf.MoveTowards(alpha, target, speed * Time.deltaTime);
	}
}
