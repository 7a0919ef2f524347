/*
 * Builds components by hand inside Engine.Build, using the Scenes helpers as a scene file would.
 * Each test then drives them with TestGame commands and checks texts, transforms, the audio volume
 * and Engine's flags. Receiver records the messages that a button or dialog sends to it by method
 * name. Started loads the missions scene first, so the objects built afterwards land in that
 * scene.
 */
using System.IO;
using UnityEngine;
using Xunit;

// Nothing in this code places these components in a scene, so each test places them as a scene
// would, in a game started by the host.
public class ComponentTests
{
	// Takes the message that a button sends.
	public class Receiver : MonoBehaviour
	{
		/// <summary>
		/// got starts at -1 so that a message never sent stays visible, and count and fadeOuts
		/// count the calls.
		/// </summary>
		public int got = -1, count, fadeOuts;
		void OnOK(int param) { got = param; count++; }
		void FadeOut(float seconds) { fadeOuts++; }
	}

	static TestGame Started(string platform = "googleplay")
	{
		var game = new TestGame();
		game.Start(platform);
		game.Do("load missions");
		return game;
	}

	[Fact]
	public void DialogShowsItsTextAndButtonAndEscapeHidesIt()
	{
		using (var game = Started())
		{
			GameObject camera = null, buttons = null;
			DialogWindow dialog = null;
			Receiver receiver = null, fades = null;
			// The lambda assigns the outer locals so the test can reach the built objects once the
			// build is done.
			Engine.Build(() =>
			{
				camera = Scenes.Camera();
				fades = camera.AddComponent<Receiver>();
				// Starting the camera away from the origin lets the test see the dialog move it
				// and then put it back.
				camera.transform.position = new Vector3(5, 7, -10);
				GameObject go = Scenes.Make("Dialog", camera.transform);
				Scenes.Button("ButtonOK", go.transform, string.Empty, null, string.Empty);
				Scenes.Text("Text", go.transform, string.Empty);
				Scenes.Text("TextD", go.transform, string.Empty);
				dialog = go.AddComponent<DialogWindow>();
				// buttons is a separate object that the dialog switches off while it is open.
				dialog.buttons = buttons = Scenes.Make("Buttons", null);
				receiver = Scenes.Make("Receiver", null).AddComponent<Receiver>();
			});
			game.Do("wait 0.5");
			Assert.DoesNotContain("Dialog", game.Do("show"));
			// As a caller script would.
			dialog.SafeCameraPos();
			// The last argument, 4, is what OnOK receives on the receiver when ButtonOK is tapped.
			dialog.Setup("Quit?", "Progress is saved.", "OK", receiver.gameObject, "OnOK", 4);
			string shown = game.Do("show");
			Assert.Contains("text Main Camera/Dialog/Text: Quit?", shown);
			Assert.Contains("text Main Camera/Dialog/TextD: Progress is saved.", shown);
			Assert.Contains("button Main Camera/Dialog/ButtonOK: OK", shown);
			Assert.False(buttons.activeSelf);
			// SafeCameraPos moved the camera to x 0 and y 50 and kept its z of -10.
			Assert.Equal(new Vector3(0, 50, -10), camera.transform.position);
			game.Do("tap ButtonOK");
			Assert.Equal(4, receiver.got);
			// Escape held for three frames hides it once.
			game.Do("key Escape", "key Escape", "key Escape", "tap ButtonOK");
			// The tap after the Escape frames is not delivered because the lock is on, so count
			// stays at 1.
			Assert.True(Button.locked);
			Assert.Equal(1, fades.fadeOuts);
			Assert.Equal(1, receiver.count);
			// After half a second the dialog is gone, buttons is active again, the lock is off and
			// the camera is back at its first position.
			game.Do("wait 0.5");
			Assert.DoesNotContain("Dialog", game.Do("show"));
			Assert.True(buttons.activeSelf && !Button.locked);
			Assert.Equal(new Vector3(5, 7, -10), camera.transform.position);
		}
	}

	[Fact]
	public void ButtonManagerMakesTheGrid()
	{
		using (var game = Started())
		{
			GameObject prefab = null;
			ButtonManager manager = null;
			Receiver receiver = null;
			Engine.Build(() =>
			{
				prefab = Engine.Prefab(Scenes.Button("Level", null, string.Empty, null, string.Empty).gameObject);
				manager = Scenes.Make("Levels", null).AddComponent<ButtonManager>();
				receiver = Scenes.Make("Receiver", null).AddComponent<Receiver>();
			});
			// The grid has 3 columns and 2 rows starting at (1, 2, 0), with steps of 3 across and
			// -4 down. For example, index 4 is at column 1, row 1, which gives (1+3, 2-4, 0) = (4,
			// -2, 0).
			manager.Generate(new Vector3(1, 2, 0), new Vector2(3, -4), 3, 2, prefab);
			for (int i = 0; i < 6; i++)
			{
				manager.SetText(i, "Level " + i);
				manager.SetParentFunParam(i, receiver.gameObject, "OnOK", 10 + i);
				Assert.Equal(new Vector3(1 + 3 * (i % 3), 2 - 4 * (i / 3), 0), manager.GetButton(i).transform.position);
			}
			// Clones with the same name are numbered from 1, so [6] is index 5 and tapping [5]
			// reaches index 4, whose parameter is 10 + 4 = 14.
			Assert.Contains("button Level(Clone)[6]: Level 5", game.Do("show"));
			game.Do("tap Level(Clone)[5]");
			Assert.Equal(14, receiver.got);
		}
	}

	[Fact]
	public void ConnectionTestShowsTheAddressThenItsAnswer()
	{
		using (var game = Started())
		{
			string served = new TranslateUpdater().serverUrl + "/hello.txt";
			File.WriteAllText(game.ServedFile(served), "Hello");
			// The body is written where the server keeps the address, and host.Local gives the
			// address the component actually fetches.
			string url = game.host.Local(served);
			TextMesh text = null;
			Engine.Build(() =>
			{
				text = Scenes.Text("Connection", null, string.Empty);
				text.gameObject.AddComponent<ConnectionTest>().url = url;
			});
			game.Do("wait 0.01");
			// Right after the start the text shows the address it is fetching, and once the answer
			// has arrived it shows the body.
			Assert.Equal("Connecting to: " + url, text.text);
			game.Do("wait 0.1");
			Assert.Equal("Hello", text.text);
		}
	}

	[Theory]
	[InlineData("googleplay")]
	[InlineData("amazon")]
	public void SmallComponentsDoTheirOneThing(string platform)
	{
		using (var game = new TestGame())
		{
			// Set before Start so the game finds it there, and VolumeSetup copies it into the
			// AudioSource's volume.
			PlayerPrefs.SetFloat("MUI_data1", 0.25f);
			game.Start(platform);
			TextMesh info = null;
			AudioSource audio = null;
			GameObject marked = null;
			Transform looker = null;
			Engine.Build(() =>
			{
				info = Scenes.Text("GetMoneyInfo", null, "Get money");
				info.gameObject.AddComponent<GetMoneyInfo>();
				GameObject music = Scenes.Make("Music", null);
				audio = music.AddComponent<AudioSource>();
				music.AddComponent<VolumeSetup>();
				marked = Scenes.Make("NotOnAmazon", null);
				marked.AddComponent<DestroyOnAmazon>();
				looker = Scenes.Make("Looker", null).transform;
				looker.gameObject.AddComponent<LookAtObject>().obj = Scenes.Make("Target", null).transform;
				// A target at (1, 0, 1), seen from the origin, lies 45 degrees around y.
				looker.gameObject.GetComponent<LookAtObject>().obj.position = new Vector3(1, 0, 1);
			});
			game.Do("wait 0.5");
			Assert.Equal(string.Empty, info.text);
			Assert.Equal(0.25f, audio.volume);
			// On amazon the whole object is destroyed, and on the other build only the component
			// is removed.
			Assert.Equal(platform == "amazon", !marked);
			Assert.True(!marked || !marked.GetComponent<DestroyOnAmazon>());
			Assert.Equal(45, looker.localEulerAngles.y, 3);
			Assert.False(Engine.quit);
			// Exitting sets Engine.quit within a tenth of a second.
			Engine.Build(() => Scenes.Make("Exit", null).AddComponent<Exitting>());
			game.Do("wait 0.1");
			Assert.True(Engine.quit);
		}
	}
}
