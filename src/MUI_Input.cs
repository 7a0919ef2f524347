using UnityEngine;

/// <summary>
/// The pointer's gestures, worked out once a frame from the mouse: a press that has moved further
/// than dragThreshold pixels is a drag (vDrag is its move in this frame), the scroll wheel zooms.
/// </summary>
public class MUI_Input : MonoBehaviour
{
	public static bool drag;
	public static Vector2 vDrag;
	public static bool zoom;
	public static float zoomVal;
	public float dragThreshold = 10;
	Vector2 downPos;
	Vector2 lastPos;
	bool down;

	void Update()
	{
		Vector2 pos = Input.mousePosition;
		vDrag = new Vector2(0, 0);
		if (Input.GetMouseButton(0))
		{
			if (!down) downPos = lastPos = pos;
			down = true;
			if ((pos - downPos).sqrMagnitude > dragThreshold * dragThreshold) drag = true;
			if (drag) vDrag = pos - lastPos;
			lastPos = pos;
		}
		else
		{
			down = drag = false;
		}
		zoomVal = Input.GetAxis("Mouse ScrollWheel");
		zoom = zoomVal != 0;
	}
}
