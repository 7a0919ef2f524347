// Stand-in for the Unity engine (UnityEngine): the value types, the static services (time, input,
// screen, application, player prefs, log) and the components that the scripts use. Nothing is drawn
// or played: a renderer keeps its material, an audio source its volume and clip.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public float sqrMagnitude { get { return x * x + y * y; } }
		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator *(Vector2 a, float f) { return new Vector2(a.x * f, a.y * f); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public override string ToString() { return "(" + x + ", " + y + ")"; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
		public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public static Quaternion identity { get { return new Quaternion { w = 1 }; } }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color black { get { return new Color(0, 0, 0, 1); } }
		public override string ToString() { return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")"; }
	}

	public static class Mathf
	{
		public const float Rad2Deg = 57.29578f;
		public static float Max(float a, float b) { return Math.Max(a, b); }
		public static float Min(float a, float b) { return Math.Min(a, b); }
		public static float MoveTowards(float current, float target, float maxDelta) { return Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta; }
		public static int Max(int a, int b) { return Math.Max(a, b); }
		public static float Clamp(float v, float min, float max) { return Math.Min(Math.Max(v, min), max); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	public static class Time
	{
		public static float time;
		public static int frameCount;
		/// <summary>
		/// A fixed step in this stub: nothing here measures the frame, while Unity reports the real
		/// time since the last frame.
		/// </summary>
		public static float deltaTime = 1f / 30;
	}

	public enum KeyCode { None, Escape, Return, Space, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }

	// The host sets the keys pressed in a frame, the pointer and what it touches, and the wheel. A key
	// pressed in the frame before too is held: GetKeyDown is true only on its first frame.
	public static class Input
	{
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>(), held = new HashSet<KeyCode>();
		internal static bool mouseDown;
		internal static GameObject target;
		internal static float scroll;
		public static Vector3 mousePosition;

		internal static void Clear()
		{
			keys.Clear();
			held.Clear();
			mouseDown = false;
			target = null;
			scroll = 0;
		}
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !held.Contains(key); }
		/// <summary>
		/// Only button 0 can ever read true here, while Unity also reports the right and middle
		/// buttons.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && mouseDown; }
		/// <summary>
		/// Any axis other than the scroll wheel gives 0 here, while Unity reads every axis set up
		/// in its Input Manager.
		/// </summary>
		public static float GetAxis(string axis) { return axis == "Mouse ScrollWheel" ? scroll : 0; }
	}

	public static class Screen
	{
		public static int width = 800;
		public static int height = 480;
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Application
	{
		public static int targetFrameRate;
		public static string loadedLevelName = string.Empty;

		// Takes effect at the end of the frame, as in Unity.
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		public static void Quit() { Engine.quit = true; }
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
	}

	public static class Debug
	{
		public static bool isDebugBuild;
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Method)]
	public sealed class ContextMenu : Attribute
	{
		public ContextMenu(string itemName) { }
	}

	// Kept in memory; Save writes them to the file that the host names, read back at the next start.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs = new Dictionary<string, object>();
		static string file;

		public static void Load(string path)
		{
			file = path;
			prefs = new Dictionary<string, object>();
			if (path == null || !File.Exists(path)) return;
			var saved = JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, JsonElement>>>(File.ReadAllText(path));
			foreach (var p in saved["int"]) prefs[p.Key] = p.Value.GetInt32();
			foreach (var p in saved["float"]) prefs[p.Key] = p.Value.GetSingle();
			foreach (var p in saved["string"]) prefs[p.Key] = p.Value.GetString();
		}

		public static void Save()
		{
			if (file == null) return;
			var saved = new Dictionary<string, Dictionary<string, object>> {
				{ "int", prefs.Where(p => p.Value is int).ToDictionary(p => p.Key, p => p.Value) },
				{ "float", prefs.Where(p => p.Value is float).ToDictionary(p => p.Key, p => p.Value) },
				{ "string", prefs.Where(p => p.Value is string).ToDictionary(p => p.Key, p => p.Value) } };
			File.WriteAllText(file, JsonSerializer.Serialize(saved));
		}

		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { prefs.Remove(key); }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		static T Get<T>(string key, T defaultValue)
		{
			object v;
			return prefs.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}
	}

	public class Material : Object
	{
		public Color color = new Color(1, 1, 1, 1);
		/// <summary>
		/// The property name is ignored and the main color is always set, unlike Unity, which sets
		/// only the named shader property.
		/// </summary>
		public void SetColor(string property, Color value) { color = value; }
	}

	public class Renderer : Component
	{
		public Material material;
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
		public Color color = new Color(1, 1, 1, 1);
	}

	public class AudioClip : Object { }

	public class AudioSource : Component
	{
		public float volume = 1;
		public AudioClip clip;
		/// <summary>
		/// Stores the clip and ignores volumeScale; in Unity PlayOneShot plays the clip without
		/// changing the source's clip.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale) { this.clip = clip; }
	}

	public class TextAsset : Object
	{
		public string text;
	}

	// Files shipped under Resources/ beside the program.
	public static class Resources
	{
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
		}
	}
}
