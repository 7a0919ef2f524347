// The host's menu scenes: the main menu, the language select and the upgrades screen (menu and
// menuGold). Buttons send their messages to the camera's MainMenu or Menu.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Code and shown name in pairs. LanguageSelect steps by two and sends i / 2 as the button
	/// argument, so "PL" at index 2 sends 1 and "MY" at 20 sends 10. Inserting a pair shifts every
	/// later index.
	/// </summary>
	public static readonly string[] languages = { "EN", "English", "PL", "Polski", "RU", "Русский", "ES", "Español", "GE", "Deutsch", "FR", "Français",
		"TR", "Türkçe", "PT", "Português", "IT", "Italiano", "ID", "Bahasa Indonesia", "MY", "Bahasa Melayu" };

	// A text area whose text is the key's translation.
	public static TextMesh Label(string name, Transform parent, string key)
	{
		TextMesh mesh = Text(name, parent, string.Empty);
		mesh.gameObject.AddComponent<MUI_setup_TextArea>().trlKey = key;
		return mesh;
	}

	/// <summary>
	/// A screen with a translated text and an OK button that sends fun to target.
	/// </summary>
	static GameObject Message(string name, Transform parent, string key, GameObject target, string fun)
	{
		GameObject screen = Make(name, parent, false);
		Label("Text", screen.transform, key);
		Button("OK", screen.transform, "tOK", target, fun);
		return screen;
	}

	static void MainMenu()
	{
		GameObject camera = Camera();
		camera.AddComponent<MainMenu>();
		camera.AddComponent<MUI_setup_ShowHide>();
		Transform main = Make("Screen_Main", camera.transform).transform;
		Transform status = Platform.pelviTo ? Make("Anchor Right Bottom", Make("PelviTo", main).transform).transform : Make("Normal", main).transform;
		Text("Cloud_Status_Text", status, string.Empty);
		// Triples of object name, text key and message sent to the camera. Names ending in "Gold"
		// pass 1 and the rest pass 0, so Play and PlayGold send the same StartGame and differ only
		// by that argument. Renaming a Gold entry changes what it sends.
		string[] buttons = { "Play", "tPlay", "StartGame", "PlayGold", "tPlayGold", "StartGame", "Upgrades", "tUpgrades", "Upgrades",
			"UpgradesGold", "tUpgradesGold", "Upgrades", "Shop", "tShop", "Shop", "Cloud", "tCloud", "Cloud", "Language", "tLanguage", "LoadSetLanguage",
			"GetMoney", "tGetMoney", "StartGetMoney", "Leaderboards", "tLeaderboards", "Leaderboards", "Book", "tBook", "OpenBookLink", "Exit", "tExit", "Exit" };
		for (int i = 0; i < buttons.Length; i += 3) Button(buttons[i], main, buttons[i + 1], camera, buttons[i + 2], buttons[i].EndsWith("Gold") ? 1 : 0);

		GameObject extras = Make("Extras", main);
		extras.AddComponent<ExtrasScreen>().teaser = new[] { Label("Teaser1", extras.transform, "tExtrasTeaser").gameObject };
		Button("Link1", extras.transform, "tExtrasLink1", extras, "OpenLink1");
		Button("Facebook", extras.transform, "tExtrasFacebook", extras, "Facebook");
		Button("Link2", extras.transform, "tExtrasLink2", extras, "OpenLink2");

		GameObject rewardObject = Make("DailyReward", main);
		DailyReward reward = rewardObject.AddComponent<DailyReward>();
		reward.text = Text("RewardText", rewardObject.transform, string.Empty);
		reward.button = Button("GetReward", rewardObject.transform, "tGetReward", rewardObject, "GetReward").gameObject;
		reward.buttonFacebookShareReward = Button("ShareReward", rewardObject.transform, "tShareReward", rewardObject, "OnFacebookShareReward").gameObject;
		reward.buttonRateGoogleReward = Button("RateReward", rewardObject.transform, "tRateReward", rewardObject, "OnGoogleRateReward").gameObject;
		reward.rateGoogleLink = "https://play.example/store/apps/details?id=com.example.game";
		reward.facebookShare = rewardObject.AddComponent<FacebookShare>();
		// Shares the rate link, so changing rateGoogleLink changes both.
		reward.facebookShare.shareLinkGooglePlay = reward.rateGoogleLink;
		reward.facebookShare.shareLinkAseanDCB = "https://dcb.example/game";
		// Only under Platform.pelviTo does the share get an AseanDCB, made as a root object.
		if (Platform.pelviTo) reward.facebookShare.aseanDCB = Make("AseanDCB", null).AddComponent<AseanDCB>();
		reward.screenMain = main.gameObject;
		// Both reward messages lead back to the main menu through the camera.
		reward.screenFacebookRewarded = Message("Screen_FacebookRewarded", camera.transform, "tFacebookRewarded", camera, "StartMainMenu");
		reward.screenGoogleRewarded = Message("Screen_GoogleRewarded", camera.transform, "tGoogleRewarded", camera, "StartMainMenu");

		// Normal sends Upgrades with 0 and Gold sends it with 1, the same arguments as the main
		// menu's Upgrades and UpgradesGold buttons.
		Transform upgrades = Make("Screen_Upgrades", camera.transform, false).transform;
		Button("Normal", upgrades, "tUpgrades", camera, "Upgrades", 0);
		Button("Gold", upgrades, "tUpgradesGold", camera, "Upgrades", 1);
		Button("Back", upgrades, "tBack", camera, "StartMainMenu");
		Message("CloudConfictMessage", camera.transform, "tCloudConflictMessage", camera, "Cloud");
		Message("RestrictedTimeZoneCountryInfo", camera.transform, "tRestrictedTimeZone", camera, "Exit");
	}

	static void LanguageSelect()
	{
		GameObject camera = Camera();
		camera.AddComponent<MainMenu>();
		Label("Title", camera.transform, "tChooseLanguage");
		// Each pair makes one button named by its code. The shown name goes where other buttons
		// pass a text key.
		for (int i = 0; i < languages.Length; i += 2) Button(languages[i], camera.transform, languages[i + 1], camera, "SetLanguage", i / 2);
		Button("OK", camera.transform, "tOK", camera, "StartMainMenu");
	}

	static void Upgrades()
	{
		GameObject camera = Camera();
		Menu menu = camera.AddComponent<Menu>();
		menu.cashText = Text("Cash", camera.transform, string.Empty);
		Button("MainMenu", camera.transform, "tMainMenu", camera, "MainMenu");
		Button("Play", camera.transform, "tPlay", camera, "Play");
		Button("Shop", camera.transform, "tShop", camera, "StartShop");
		Make("Upgrade110", null).tag = "Upgrade";
		GameObject map = Make("Map", null);
		// The Renderer is added before MenuMapColor so it is already on the object.
		map.AddComponent<Renderer>();
		// Order is MapNormal, then MapGold.
		map.AddComponent<MenuMapColor>().material = new[] { new Material { name = "MapNormal" }, new Material { name = "MapGold" } };
		Text("DifficultyText", null, string.Empty).gameObject.AddComponent<DifficultyLevelMapDescription>().textColor = new Color(1, 0.8f, 0);
	}
}
