// The host: a stand-in for the Unity player. It starts the game server stand-in on this machine and
// points the game's server addresses at it, builds each scene's objects in code (Scenes), runs
// frames at 30 a second and plays the player's typed commands.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public class GameHost
{
	public static readonly string[] platforms = { "googleplay", "amazon", "pelvito", "pelvito-googleplay", "windows" };
	public readonly GameServer server;
	public readonly string serverUrl;
	public bool realTime;
	readonly Stopwatch clock = Stopwatch.StartNew();

	public GameHost(string platform, string prefsFile, string serverFolder)
	{
		if (!platforms.Contains(platform)) throw new ArgumentException("unknown platform: " + platform);
		Engine.Reset();
		PlayerPrefs.Load(prefsFile);
		Platform.amazon = platform == "amazon";
		Platform.win = platform == "windows";
		Platform.pelviTo = platform.StartsWith("pelvito");
		Platform.pelviToGooglePlay = platform == "pelvito-googleplay";
		server = new GameServer(serverFolder);
		serverUrl = server.Start();
		CloudSave_Config.URLtoServer = Local(CloudSave_Config.URLtoServer);
		Engine.levels = Scenes.names.ToList();
		Engine.sceneBuilder = Scenes.Build;
		// The game starts in the cloud-save scene, which also holds the objects that live across
		// scenes.
		Application.loadedLevelName = CloudSave_Config.cloudSaveSceneName;
		Engine.Build(() => { Scenes.Persistent(this); Scenes.Build(Application.loadedLevelName); });
		Frame();
	}

	// The same path, on the server stand-in.
	public string Local(string url)
	{
		return serverUrl + new Uri(url).AbsolutePath;
	}

	public void Frame()
	{
		Engine.Frame();
		if (!realTime) return;
		int wait = (int)(Time.frameCount * 1000 / 30 - clock.ElapsedMilliseconds);
		if (wait > 0) Thread.Sleep(wait);
	}

	// Runs one command and gives back what it prints.
	public string Do(string line)
	{
		string[] a = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0) return string.Empty;
		string arg = a.Length > 1 ? a[1].Trim() : string.Empty;
		string[] args = arg.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		switch (a[0])
		{
			case "tap":
				GameObject go = Find(arg);
				if (go == null) return "no active object " + arg + "\n";
				Press(go, new Vector2(0, 0));
				break;
			case "drag":
				Press(args.Length > 2 ? Find(args[2]) : null, new Vector2(float.Parse(args[0], CultureInfo.InvariantCulture), float.Parse(args[1], CultureInfo.InvariantCulture)));
				break;
			case "zoom":
				Input.scroll = float.Parse(arg, CultureInfo.InvariantCulture);
				Frame();
				break;
			case "key":
				KeyCode key;
				if (!Enum.TryParse(arg, true, out key)) return "unknown key " + arg + "\n";
				Input.keys.Add(key);
				Frame();
				break;
			case "type":
				GameObject field = Find(args.Length > 0 ? args[0] : string.Empty);
				if (field == null || field.GetComponent<InputField>() == null) return "no input field " + arg + "\n";
				field.GetComponent<InputField>().text = arg.Substring(args[0].Length).Trim();
				break;
			case "wait":
				for (float end = Time.time + float.Parse(arg, CultureInfo.InvariantCulture); Time.time < end && !Engine.quit;) Frame();
				break;
			case "load":
				Application.LoadLevel(arg);
				Frame();
				break;
			case "show":
				return Show();
			case "quit":
				Application.Quit();
				break;
			default:
				return "commands: tap NAME, key KEYCODE, drag DX DY [NAME], zoom V, type NAME TEXT, wait SECONDS, load SCENE, show, quit\n";
		}
		return string.Empty;
	}

	// A touch on an object, or a drag across the screen (from an object) in ten frames; then the release.
	void Press(GameObject target, Vector2 move)
	{
		Input.target = target;
		Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
		Input.mouseDown = true;
		Frame();
		for (int i = 0; i < 10 && move.sqrMagnitude > 0; i++)
		{
			Input.mousePosition = Input.mousePosition + (Vector3)(move * 0.1f);
			Frame();
		}
		Input.mouseDown = false;
		Frame();
		Input.target = null;
	}

	// Active objects by path; siblings of one name are told apart as NAME[1], NAME[2].
	public List<KeyValuePair<string, GameObject>> Paths()
	{
		var list = new List<KeyValuePair<string, GameObject>>();
		AddPaths(string.Empty, Engine.Live().Where(go => go.transform.parent == null).ToList(), list);
		return list;
	}

	static void AddPaths(string prefix, List<GameObject> objects, List<KeyValuePair<string, GameObject>> list)
	{
		foreach (GameObject go in objects.Where(o => o.activeSelf))
		{
			var same = objects.Where(o => o.activeSelf && o.name == go.name).ToList();
			string path = prefix + go.name + (same.Count > 1 ? "[" + (same.IndexOf(go) + 1) + "]" : string.Empty);
			list.Add(new KeyValuePair<string, GameObject>(path, go));
			AddPaths(path + "/", go.transform.children.Select(t => t.gameObject).ToList(), list);
		}
	}

	public GameObject Find(string name)
	{
		var paths = Paths();
		return paths.Where(p => p.Key == name).Select(p => p.Value).FirstOrDefault()
			?? paths.Where(p => p.Value.name == name).Select(p => p.Value).FirstOrDefault();
	}

	public string Show()
	{
		var s = new StringBuilder("scene " + Application.loadedLevelName + "\n");
		foreach (var p in Paths())
		{
			TextMesh mesh = p.Value.GetComponent<TextMesh>();
			Text text = p.Value.GetComponent<Text>();
			InputField input = p.Value.GetComponent<InputField>();
			string label = mesh != null ? mesh.text : text != null ? text.text : input != null ? input.text : null;
			string kind = p.Value.GetComponent<Button>() ? "button" : input != null ? "input" : "text";
			if (kind != "text" || !string.IsNullOrEmpty(label))
				s.Append(kind + " " + p.Key + ": " + (label ?? string.Empty).Replace("\n", " | ") + "\n");
		}
		return s.ToString();
	}
}
