/*
 * Plays the cloud save through TestGame and reads each result from one of three places: the main
 * menu's status text, PlayerPrefs, or the accounts.json file in the test's server folder.
 * Registered seeds progress in PlayerPrefs, registers and waits on the main menu. Restart keeps
 * both PlayerPrefs and the server files, so later steps in a test build on what earlier steps
 * stored. The last two tests call CloudSave_Game and SaveLoad directly, without tapping through
 * any scene.
 */
using System.IO;
using System.Text.Json;
using UnityEngine;
using Xunit;
using Result = CloudSave_GameInterface.CompareSaveResult;

// The cloud save through the host: the CloudSave scene's screens, the main menu's status line and
// the saves that the server stand-in keeps.
public class CloudSaveTests
{
	/// <summary>
	/// Full scene path of the main menu's status TextMesh, which shows the outcome of the
	/// background login.
	/// </summary>
	const string status = "Main Camera/Screen_Main/Normal/Cloud_Status_Text";
	/// <summary>
	/// The save string that Registered's PlayerPrefs produce: each progress key is written as
	/// key=value and ends with a semicolon.
	/// </summary>
	const string save = "Cash=5000;Upgrade120=1;";

	// First start of a player with progress: registers a@b.cz and lands on the main menu.
	static TestGame Registered()
	{
		var game = new TestGame();
		// Setting the language before Start keeps every screen in English, and the message and
		// status assertions depend on that.
		PlayerPrefs.SetString("Language", "EN");
		PlayerPrefs.SetInt("Cash", 5000);
		PlayerPrefs.SetInt("Upgrade120", 1);
		game.Start();
		// The final wait gives the registration and the upload of the local save time to finish
		// before callers check the server or the status.
		game.Do("tap Register", "type Email a@b.cz", "type Password secret", "tap OK", "wait 1");
		return game;
	}

	static string Status(TestGame game)
	{
		return game.host.Find(status).GetComponent<TextMesh>().text;
	}

	static string Stored(TestGame game)
	{
		// The server keys each account by the game ID, "gameplay" and the email, joined with
		// slashes, and the account's Save property holds the stored string.
		using (JsonDocument accounts = JsonDocument.Parse(File.ReadAllText(Path.Combine(game.ServerDir, "accounts.json"))))
			return accounts.RootElement.GetProperty(new CloudSave_Game().GetGameID() + "/gameplay/a@b.cz").GetProperty("Save").GetString();
	}

	[Fact]
	public void FirstStartRegistersAndSendsTheLocalSave()
	{
		using (TestGame game = Registered())
		{
			Assert.StartsWith("scene mainmenu", game.Do("show"));
			Assert.Equal("Logged in as a@b.cz", Status(game));
			Assert.Equal(save, Stored(game));
		}
	}

	[Fact]
	public void NextStartLogsInAndSettlesTheTwoSaves()
	{
		using (TestGame game = Registered())
		{
			// Dropping local cash to 1000 leaves the cloud save ahead, so the login on restart
			// loads its 5000 over the local value.
			PlayerPrefs.SetInt("Cash", 1000);
			game.Restart();
			game.Do("wait 1");
			Assert.Equal("Logged in as a@b.cz", Status(game));
			Assert.Equal(5000, PlayerPrefs.GetInt("Cash"));

			// One more local upgrade at equal cash brings up the conflict message, and the stored
			// save is left as it was.
			PlayerPrefs.SetInt("Upgrade170", 1);
			game.Restart();
			game.Do("wait 1");
			Assert.NotNull(game.host.Find("CloudConfictMessage"));
			Assert.Equal(save, Stored(game));

			// With the extra upgrade gone and cash raised to 9000, the local save is ahead, and
			// the restart uploads it.
			PlayerPrefs.DeleteKey("Upgrade170");
			PlayerPrefs.SetInt("Cash", 9000);
			game.Restart();
			game.Do("wait 1");
			Assert.Equal("Cash=9000;Upgrade120=1;", Stored(game));
			Assert.Equal("Logged in as a@b.cz", Status(game));
		}
	}

	[Fact]
	public void CloudMenuStoresLoadsChangesThePasswordAndLogsOut()
	{
		using (TestGame game = Registered())
		{
			game.Do("tap Cloud", "wait 1");
			PlayerPrefs.SetInt("Cash", 7000);
			// Store uploads the current PlayerPrefs, so the 7000 set just before it is what
			// reaches the server.
			string shown = game.Do("tap Store", "wait 0.2", "show");
			Assert.Contains("Screen_Menu/Message: Your save is stored in the cloud", shown);
			// The preview reads $7,000 cash and one upgrade, followed by zero missions, zero stars
			// and a $0 score.
			Assert.Contains("Screen_Menu/CloudSave: Cloud | $7,000 | 1 | 0 | 0 | $0", shown);
			Assert.Equal("Cash=7000;Upgrade120=1;", Stored(game));

			// Load overwrites the local 100 with the stored 7000, and the LocalSave line shows the
			// loaded value.
			PlayerPrefs.SetInt("Cash", 100);
			Assert.Contains("Screen_Menu/LocalSave: This device | $7,000", game.Do("tap Load", "wait 0.2", "show"));
			Assert.Equal(7000, PlayerPrefs.GetInt("Cash"));

			Assert.Contains("Message: Your password is changed", game.Do("tap ChangePassword", "type Password better", "tap Change", "wait 0.2", "show"));
			// After the password change, logging in again with the old password is refused by the
			// server.
			Assert.Contains("Screen_Login/Message: Error: wrong password", game.Do("tap Back", "tap Logout", "type Password secret", "tap OK", "wait 0.2", "show"));
			Assert.Contains("Message: A link to set a new password was sent to a@b.cz", game.Do("tap ResetPassword", "tap Send", "wait 0.2", "show"));
			Assert.Contains("Screen_Menu/Message: Logged in as a@b.cz", game.Do("tap Back", "type Password better", "tap OK", "wait 0.2", "show"));
			game.Do("tap Back", "wait 1");
			Assert.Equal("Logged in as a@b.cz", Status(game));
		}
	}

	[Fact]
	public void MistakesAreAnsweredOnTheLoginScreen()
	{
		using (TestGame game = Registered())
		{
			// The client answers the first two mistakes without a wait, while the wrong password
			// needs time for the server's reply.
			game.Do("tap Cloud", "wait 1", "tap Logout");
			Assert.Contains("Message: Error: this is not an email address", game.Do("type Email a@b.", "type Password secret", "tap OK", "show"));
			Assert.Contains("Message: Error: the password is too short, the least length is 4", game.Do("type Email a@b.cz", "type Password abc", "tap OK", "show"));
			Assert.Contains("Message: Error: wrong password", game.Do("type Password secret2", "tap OK", "wait 0.2", "show"));
		}
	}

	[Fact]
	public void TheServerRefusesUnknownAndTakenEmails()
	{
		using (TestGame game = Registered())
		{
			game.Do("tap Cloud", "wait 1", "tap Logout", "type Password secret");
			Assert.Contains("Message: Error: no account has the email c@d.cz", game.Do("type Email c@d.cz", "tap OK", "wait 0.2", "show"));
			// SwitchRegister turns the form into registration, and there the email that is already
			// taken is refused.
			Assert.Contains("Message: Error: an account already has the email a@b.cz", game.Do("tap SwitchRegister", "type Email a@b.cz", "tap OK", "wait 0.2", "show"));
			Assert.Equal(save, Stored(game));
		}
	}

	// The password changed on another device: the background login fails on the main menu, and the
	// cloud button's auto-login gives way to the login screen.
	[Fact]
	public void AStaleStoredPasswordFallsBackToTheLoginScreen()
	{
		using (TestGame game = Registered())
		{
			// Overwriting the password kept in PlayerPrefs makes the next automatic login fail.
			PlayerPrefs.SetString("CloudSave_password", "stale");
			game.Restart();
			game.Do("wait 1");
			Assert.Equal("Cloud: Error: wrong password", Status(game));
			Assert.Contains("Screen_Login/Message: Error: wrong password", game.Do("tap Cloud", "wait 1", "show"));
		}
	}

	[Fact]
	public void SavesCompareByCashUpgradesMissionsStarsAndScore()
	{
		var cloud = new CloudSave_Game();
		string played = "Cash=5000;Upgrade120=1;MissionStars0=3;MissionScore0=900;MissionStars1=1;MissionScore1=200;";
		// Worked from played: $5,000 cash, 1 upgrade, 2 missions, 3+1 = 4 stars and a score of
		// 900+200 = $1,100.
		Assert.Equal("$5,000\n1\n2\n4\n$1,100", cloud.GetSavePreview(played));
		// More cash with everything else equal is Better.
		Assert.Equal(Result.Better, cloud.CompareSave("Cash=6000;Upgrade120=1;MissionStars0=3;MissionScore0=900;MissionStars1=1;MissionScore1=200;", played));
		// Equal cash with fewer missions is Worse.
		Assert.Equal(Result.Worse, cloud.CompareSave("Cash=5000;Upgrade120=1;MissionStars0=3;MissionScore0=900;", played));
		// More cash but fewer missions puts each save ahead in something, which gives Conflict.
		Assert.Equal(Result.Conflict, cloud.CompareSave("Cash=9000;Upgrade120=1;MissionStars0=3;MissionScore0=900;", played));
		// Substring(23) removes "Cash=5000;Upgrade120=1;" (10 + 13 characters) from played,
		// leaving the same missions with more cash and an extra upgrade.
		Assert.Equal(Result.Conflict, cloud.CompareSave("Cash=9000;Upgrade120=1;Upgrade170=1;" + played.Substring(23), played));
		// An empty save compares as Worse against this played save.
		Assert.Equal(Result.Worse, cloud.CompareSave(string.Empty, played));
	}

	[Fact]
	public void LoadingASaveReplacesTheProgressOnly()
	{
		using (new TestGame())
		{
			PlayerPrefs.SetInt("Cash", 100);
			PlayerPrefs.SetInt("Upgrade243", 1);
			PlayerPrefs.SetString("Language", "EN");
			// The loaded string has no Upgrade243, so that key is removed, while Language, which
			// is not progress, stays. CreateSaveString then gives back the same string in the same
			// key order.
			SaveLoad.ApplyLoadString("Cash=5000;shopMapPack1=173;Upgrade120=1;MissionStars4=2;MissionScore4=350;");
			Assert.False(PlayerPrefs.HasKey("Upgrade243"));
			Assert.Equal("EN", PlayerPrefs.GetString("Language"));
			Assert.Equal("Cash=5000;shopMapPack1=173;Upgrade120=1;MissionStars4=2;MissionScore4=350;", SaveLoad.CreateSaveString());
		}
	}
}
