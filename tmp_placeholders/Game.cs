// PLACEHOLDER (to be replaced): game classes
using UnityEngine;

public class MUI_setup_TextArea : MonoBehaviour { public void TextChanged(){} }
public static class MUI_data { public static bool Get(int i){return false;} public static float GetFloat(int i){return 1;} public static void Save(){} }
public class MUI_Input : MonoBehaviour { public static bool drag, zoom; public static Vector2 vDrag; public static float zoomVal; }
public class MUI_Sound : MonoBehaviour { public AudioClip[] sounds; public static void Play(int i){} }
public class MUI_Anchor : MonoBehaviour { public void UpdateScale(){} }
