using UnityEngine;

/// <summary>
/// Scales what was placed under this anchor to the screen: a screen narrower than referenceAspect
/// shrinks it so that it still fits across.
/// </summary>
public class MUI_Anchor : MonoBehaviour
{
	public float referenceAspect = 1.5f;

	public void UpdateScale()
	{
		float s = Mathf.Min(1, (float)Screen.width / Screen.height / referenceAspect);
		transform.localScale = new Vector3(s, s, 1);
	}
}
