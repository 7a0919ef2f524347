// The host's scenes: the objects that each scene loaded by the scripts holds, built in code with
// only the objects and fields that the scripts look up or that wire them together. A scene that no
// script of this code fills loads empty.
using UnityEngine;

public static partial class Scenes
{
	public static readonly string[] names = { "CloudSave", "mainmenu", "languageSelect", "menu", "menuGold", "shop", "missions", "getMoney", "leaderboards", "ImportExport" };

	public static void Build(string name)
	{
		switch (name)
		{
			case "CloudSave": CloudSave(); break;
			case "mainmenu": MainMenu(); break;
			case "languageSelect": LanguageSelect(); break;
			case "menu":
			case "menuGold": Upgrades(); break;
			case "shop": Shop(); break;
		}
	}

	// The objects that live across scenes, made with the first scene.
	public static void Persistent(GameHost host)
	{
		GameObject go = Make("TranslateUpdater", null);
		TranslateUpdater updater = go.AddComponent<TranslateUpdater>();
		updater.serverUrl = host.Local(updater.serverUrl);
		go = Make("MUI", null);
		go.AddComponent<MUI_Input>();
		go.AddComponent<AudioSource>();
		go.AddComponent<MUI_Sound>().sounds = new[] { new AudioClip { name = "click" } };
		Object.DontDestroyOnLoad(go);
		Make("CloudSave_Game", null).AddComponent<CloudSave_Game>();
		Ads(host);
	}

	public static GameObject Make(string name, Transform parent, bool active = true)
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		go.SetActive(active);
		return go;
	}

	public static TextMesh Text(string name, Transform parent, string text)
	{
		TextMesh mesh = Make(name, parent).AddComponent<TextMesh>();
		mesh.text = text;
		return mesh;
	}

	// A menu button: its label is a text key that Button translates, its message goes to target.
	public static Button Button(string name, Transform parent, string label, GameObject target, string fun, int param = 0)
	{
		GameObject go = Make(name, parent);
		go.AddComponent<Renderer>().material = new Material();
		Button button = go.AddComponent<Button>();
		button.textMesh = go.AddComponent<TextMesh>();
		button.textMesh.text = label;
		button.SetParentFunParam(target, fun, param);
		return button;
	}

	// The camera of a menu scene, with the fader that FadeIn and FadeOut reach.
	public static GameObject Camera()
	{
		GameObject camera = Make("Main Camera", null);
		camera.AddComponent<MUI_Fade>();
		return camera;
	}
}
