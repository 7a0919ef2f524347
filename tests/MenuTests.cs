/*
 * Plays the menus through TestGame commands and checks the loaded scene name, shown labels, camera
 * and button transforms, and PlayerPrefs. Server writes the translation files into the server
 * folder before Start, so the update on start can read them. Reward reloads the main menu and
 * returns the daily reward text, and the reward tests steer the day by writing the LastPlayed and
 * Reward_LastShowDay prefs. The time-zone test clears the zone caches before and after its run so
 * that later tests see the usual zone.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The translations, the upgrades screen and its buttons, and the main menu with its rewards, extras
// and loading.
public class MenuTests
{
	static GameObject Find(string path) { return GameObject.Find(path); }

	[Fact]
	public void LanguageSelectRelabelsAndKeepsTheChoice()
	{
		using (var game = new TestGame())
		{
			// locPL holds the Polish texts as key=value lines, and choosing PL relabels the open
			// screen at once.
			PlayerPrefs.SetString("locPL", "tOK=Dobrze\ntChooseLanguage=Wybierz język");
			game.Start();
			game.Do("load mainmenu", "wait 0.5", "tap Language", "wait 0.5", "tap PL");
			string shown = game.Do("show");
			Assert.Contains("button Main Camera/OK: Dobrze", shown);
			Assert.Contains("text Main Camera/Title: Wybierz język", shown);
			game.Do("tap OK", "wait 0.5");
			Assert.Equal("mainmenu", Application.loadedLevelName);
			game.Restart();
			// After the restart, languageSelect still shows the Polish label, so the choice
			// outlasts the process through PlayerPrefs.
			game.Do("load languageSelect", "wait 0.5");
			Assert.Contains("button Main Camera/OK: Dobrze", game.Do("show"));
		}
	}

	static TestGame Server(string languages, string locEN)
	{
		var game = new TestGame();
		string url = new TranslateUpdater().serverUrl;
		// languages.txt lists its entries as code, name and version, with a semicolon between
		// entries, and locEN.txt uses the same key=value lines as the loc prefs.
		File.WriteAllText(game.ServedFile(url + "/languages.txt"), languages);
		File.WriteAllText(game.ServedFile(url + "/locEN.txt"), locEN);
		return game;
	}

	[Fact]
	public void TranslationUpdateTakesANewerVersion()
	{
		using (var game = Server("EN,English,1101;PL,Polski,1300", "tPlay=Fight"))
		{
			game.Start();
			game.Do("wait 0.5", "load mainmenu", "wait 0.5");
			Assert.Contains("button Main Camera/Screen_Main/Play: Fight", game.Do("show"));
			// The EN text at version 1101 is taken: Play reads Fight and LanVersionEN records
			// 1101.
			Assert.Equal(1101, PlayerPrefs.GetInt("LanVersionEN"));
		}
	}

	[Theory]
	[InlineData("EN,English,1100")]
	[InlineData("PL,Polski,1300")]
	public void TranslationUpdateLeavesOlderOrMissingVersionsAndClearsStaleOnes(string languages)
	{
		using (var game = Server(languages, "tPlay=Fight"))
		{
			PlayerPrefs.SetString("Language", "EN");
			PlayerPrefs.SetInt("LanVersionEN", 1050);
			PlayerPrefs.SetString("locEN", "tPlay=Stale");
			game.Start();
			game.Do("load mainmenu", "wait 0.5");
			// Whether the server lists EN at 1100 or not at all, the stored 1050 and its text are
			// removed and the label Play comes back.
			Assert.Contains("button Main Camera/Screen_Main/Play: Play", game.Do("show"));
			Assert.False(PlayerPrefs.HasKey("LanVersionEN") || PlayerPrefs.HasKey("locEN"));
		}
	}

	[Fact]
	public void UpgradesScreen()
	{
		using (var game = new TestGame())
		{
			PlayerPrefs.SetInt("Cash", 500);
			game.Start();
			game.Do("load mainmenu", "wait 0.5", "tap Upgrades", "wait 0.5", "key C");
			Assert.Equal("menu", Application.loadedLevelName);
			// key C adds cash, so the starting 500 shows as $1,500.
			Assert.Contains("text Main Camera/Cash: Cash: $1,500", game.Do("show"));
			Assert.Equal("MapNormal", Find("Map").renderer.material.name);
			Assert.Equal(string.Empty, Find("DifficultyText").GetComponent<TextMesh>().text);
			Transform camera = Find("Main Camera").transform;
			game.Do("drag 40 -40");
			Assert.True(camera.position.x < 0 && camera.position.y > 1.5f);
			// A huge drag followed by zooming out stops at (7, -22, -12). The formatted vectors
			// are compared instead of the raw floats.
			game.Do("drag -5000 5000", "zoom -10");
			Assert.Equal(new Vector3(7, -22, -12).ToString(), camera.position.ToString());
			game.Do("zoom 20");
			// Zooming in stops at a z of -4.
			Assert.Equal(-4, camera.position.z);
			game.Do("tap Shop", "wait 0.5");
			Assert.Equal("shop", Application.loadedLevelName);
			game.Do("load menu", "wait 0.5", "tap Play", "wait 0.5");
			Assert.Equal("missions", Application.loadedLevelName);
			game.Do("load mainmenu", "wait 0.5", "tap UpgradesGold", "wait 0.5");
			Assert.Equal("menuGold", Application.loadedLevelName);
			Assert.Equal("MapGold", Find("Map").renderer.material.name);
			Assert.Equal("Gold difficulty: tougher zombies, more cash", Find("DifficultyText").GetComponent<TextMesh>().text);
			game.Do("tap MainMenu", "wait 0.5");
			Assert.Equal("mainmenu", Application.loadedLevelName);
			// The 3D setting tilts the camera and the upgrade buttons.
			PlayerPrefs.SetFloat("MUI_data7", 1);
			game.Do("tap Upgrades", "wait 0.5");
			// 335 degrees is the same rotation as -25 around x, and the camera and an upgrade
			// button both get it.
			Assert.Equal(335, Find("Main Camera").transform.localEulerAngles.x);
			Assert.Equal(335, Find("Upgrade110").transform.localEulerAngles.x);
		}
	}

	[Fact]
	public void ButtonSendsOnlyWhenPressedAndReleased()
	{
		using (var game = new TestGame())
		{
			game.Start();
			// A drag that starts on Shop loads nothing and leaves the button at scale 1.
			game.Do("load mainmenu", "wait 0.5", "drag 0 100 Shop", "wait 0.5");
			Button shop = Find("Main Camera/Screen_Main/Shop").GetComponent<Button>();
			Assert.Equal(1f, shop.transform.localScale.x, 3);
			shop.Disable();
			game.Do("tap Shop", "wait 0.5");
			shop.Enable();
			Button.Lock();
			// Neither a disabled button nor a tap during Button.Lock loads the shop.
			game.Do("tap Shop", "wait 0.5");
			Assert.Equal("mainmenu", Application.loadedLevelName);
			// After a second the lock no longer holds, and the tap loads the shop.
			game.Do("wait 1", "tap Shop", "wait 0.5");
			Assert.Equal("shop", Application.loadedLevelName);
		}
	}

	[Fact]
	public void MainMenuButtonsLeadWhereTheySay()
	{
		using (var game = new TestGame())
		{
			game.Start();
			// Pairs of a button name followed by the scene that tapping it loads.
			string[] taps = { "Play", "missions", "Upgrades", "menu", "Shop", "shop", "Cloud", "CloudSave", "Language", "languageSelect",
				"GetMoney", "getMoney", "Leaderboards", "leaderboards" };
			for (int i = 0; i < taps.Length; i += 2)
			{
				game.Do("load mainmenu", "wait 0.5", "tap " + taps[i], "wait 0.5");
				Assert.Equal(taps[i + 1], Application.loadedLevelName);
			}
			// PlayGold sets difficulty 1 and loads missions, and the Shop tap right after it does
			// not change where the game goes.
			game.Do("load mainmenu", "wait 0.5", "tap PlayGold", "tap Shop", "wait 0.5");
			Assert.Equal("missions", Application.loadedLevelName);
			Assert.Equal(1, MissionManager.difficulty);
			game.Do("load mainmenu", "wait 0.5", "tap Exit", "wait 0.5");
			Assert.True(Engine.quit);
		}
	}

	[Fact]
	public void PelviToMainMenuOpensOnUpgradesAfterTheShop()
	{
		using (var game = new TestGame())
		{
			game.Start("pelvito");
			game.Do("load shop", "wait 2", "key Escape", "wait 1");
			Assert.Equal("mainmenu", Application.loadedLevelName);
			Assert.True(Find("Main Camera/Screen_Upgrades").activeSelf);
			Assert.False(Find("Main Camera").transform.Find("Screen_Main").gameObject.activeSelf);
		}
	}

	[Theory]
	[InlineData("America/Sao_Paulo", true)]
	[InlineData("Pacific/Honolulu", false)]
	public void PelviToFromGooglePlayShowsTheTimeZoneRestriction(string zone, bool shown)
	{
		FieldInfo cached = typeof(TimeZone).GetField("currentTimeZone", BindingFlags.Static | BindingFlags.NonPublic);
		// TZ selects the zone, and both TimeZoneInfo's cache and TimeZone's private static
		// currentTimeZone are cleared so the new zone is read. The finally block undoes all three
		// for the tests that follow.
		Environment.SetEnvironmentVariable("TZ", zone);
		TimeZoneInfo.ClearCachedData();
		cached.SetValue(null, null);
		try
		{
			using (var game = new TestGame())
			{
				game.Start("pelvito-googleplay");
				game.Do("load mainmenu", "wait 1");
				// The carrier billing notice shows for America/Sao_Paulo and not for
				// Pacific/Honolulu.
				Assert.Equal(shown, game.Do("show").Contains("Sorry, carrier billing"));
			}
		}
		finally
		{
			Environment.SetEnvironmentVariable("TZ", null);
			TimeZoneInfo.ClearCachedData();
			cached.SetValue(null, null);
		}
	}

	static string Reward(TestGame game)
	{
		game.Do("load mainmenu", "wait 0.5");
		return Find("Main Camera/Screen_Main/DailyReward/RewardText").GetComponent<TextMesh>().text;
	}

	[Fact]
	public void DailyRewardGrowsWithTheRowAndPaysWhatItShows()
	{
		using (var game = new TestGame())
		{
			game.Start();
			// The first start pays $3,000 and removes GetReward, and loading again on the same day
			// does not bring it back.
			Assert.Equal("Daily reward:  $3,000", Reward(game));
			game.Do("tap GetReward");
			Assert.Equal(3000, PlayerPrefs.GetInt("Cash"));
			Assert.Null(Find("Main Camera/Screen_Main/DailyReward/GetReward"));
			Reward(game);
			Assert.Null(Find("Main Camera/Screen_Main/DailyReward/GetReward"));

			// Last played yesterday with a row of 2 continues the row: the text adds 2 x $500 =
			// $1,000 and the row becomes 3.
			DateTime yesterday = DateTime.Now.AddDays(-1);
			PlayerPrefs.SetInt("LastPlayedM", yesterday.Month);
			PlayerPrefs.SetInt("LastPlayedD", yesterday.Day);
			PlayerPrefs.SetInt("LastPlayedRow", 2);
			string text = Reward(game);
			Assert.Contains("2 x $500 = $1,000", text);
			game.Do("tap GetReward");
			// The total in the text equals the cash gained since the first reward of 3000.
			Assert.EndsWith("Total:  " + Format.Cash(PlayerPrefs.GetInt("Cash") - 3000), text);
			Assert.Equal(3, PlayerPrefs.GetInt("LastPlayedRow"));

			PlayerPrefs.SetInt("LastPlayedM", DateTime.Now.Month);
			// The same month but ten days away breaks the row. The day moves down or up so that it
			// stays inside the month, and the reward resets to $3,000 and the row to 1.
			PlayerPrefs.SetInt("LastPlayedD", DateTime.Now.Day > 15 ? DateTime.Now.Day - 10 : DateTime.Now.Day + 10);
			Assert.Equal("Daily reward:  $3,000", Reward(game));
			game.Do("tap GetReward");
			Assert.Equal(1, PlayerPrefs.GetInt("LastPlayedRow"));
		}
	}

	[Fact]
	public void PelviToOffersRateThenShareOnceADay()
	{
		using (var game = new TestGame())
		{
			game.Start("pelvito");
			Reward(game);
			Assert.NotNull(Find("Main Camera/Screen_Main/DailyReward/GetReward"));
			// Setting Reward_LastShowDay to a day ago makes each later Reward load count as a new
			// day. On pelvito the days run GetReward, then RateReward, then ShareReward, then
			// GetReward again, and rating and sharing each pay 5000.
			string dayAgo = DateTime.Now.AddDays(-1).ToString("s");
			PlayerPrefs.SetString("Reward_LastShowDay", dayAgo);
			Reward(game);
			Assert.Null(Find("Main Camera/Screen_Main/DailyReward/GetReward"));
			game.Do("tap RateReward", "wait 1.5");
			Assert.Equal(5000, PlayerPrefs.GetInt("Cash"));
			Assert.True(Find("Main Camera/Screen_GoogleRewarded").activeSelf);
			Reward(game);
			Assert.Null(Find("Main Camera/Screen_Main/DailyReward/ShareReward"));
			PlayerPrefs.SetString("Reward_LastShowDay", dayAgo);
			Reward(game);
			Assert.Null(Find("Main Camera/Screen_Main/DailyReward/RateReward"));
			game.Do("tap ShareReward", "wait 1.5");
			Assert.Equal(10000, PlayerPrefs.GetInt("Cash"));
			PlayerPrefs.SetString("Reward_LastShowDay", dayAgo);
			Reward(game);
			Assert.NotNull(Find("Main Camera/Screen_Main/DailyReward/GetReward"));
		}
	}

	[Fact]
	public void ExtrasOpenTheLinksAndPayLinkOneOnce()
	{
		using (var game = new TestGame())
		{
			game.Start();
			game.Do("load mainmenu", "wait 0.5", "tap Link1", "tap Facebook", "tap Link2");
			// Counts the OpenURL lines in the log, which is one for each of the three taps.
			Assert.Equal(3, game.log.ToString().Split("OpenURL: https://").Length - 1);
			// Only Link1 pays, 2000 in all, and it removes Teaser1. A second tap or a reload pays
			// nothing more and does not bring Teaser1 back.
			Assert.Equal(2000, PlayerPrefs.GetInt("Cash"));
			Assert.Null(Find("Teaser1"));
			game.Do("tap Link1");
			Assert.Equal(2000, PlayerPrefs.GetInt("Cash"));
			game.Do("load mainmenu", "wait 0.5");
			Assert.Null(Find("Teaser1"));
		}
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void LoadingShowsItsTextThenLoadsOrQuits(bool exitApp)
	{
		using (var game = new TestGame())
		{
			PlayerPrefs.SetString("sceneToLoad", "menu");
			game.Start();
			// Loading reads sceneToLoad. With exitApp it shows "Exiting..." and quits, and the
			// loaded scene stays CloudSave.
			Engine.Build(() => Scenes.Text("Loading", null, string.Empty).gameObject.AddComponent<Loading>().exitApp = exitApp);
			game.Do("wait 0.1");
			Assert.Equal(exitApp ? "Exiting..." : "Loading...", Find("Loading").GetComponent<TextMesh>().text);
			game.Do("wait 0.5");
			Assert.Equal(exitApp, Engine.quit);
			Assert.Equal(exitApp ? "CloudSave" : "menu", Application.loadedLevelName);
		}
	}
}
