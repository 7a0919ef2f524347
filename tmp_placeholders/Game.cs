// PLACEHOLDER (to be replaced): game classes
using UnityEngine;
public static class Trl { public static void Init(){} public static string Get(string k){return k;} public static bool Has(string k){return false;} public static void SetLanguage(string l){} public static string GetLanguage(){return "EN";} public static string ID(){return "EN";} public static void Refresh(){} }
public class MUI_setup_TextArea : MonoBehaviour { public void TextChanged(){} }
public static class MUI_data { public static bool Get(int i){return false;} public static float GetFloat(int i){return 1;} public static void Save(){} }
public class MUI_Input : MonoBehaviour { public static bool drag, zoom; public static Vector2 vDrag; public static float zoomVal; }
public class MUI_Sound : MonoBehaviour { public AudioClip[] sounds; public static void Play(int i){} }
