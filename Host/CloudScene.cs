// The host's cloud-save scene: the controller and, beside it under the camera, its six screens (the
// login screen twice: for the player and for the auto-login), each with its message line.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void CloudSave()
	{
		Transform camera = Camera().transform;
		CloudSave_Controller controller = Make("CloudSave_Controller", null).AddComponent<CloudSave_Controller>();
		controller.selectLoginOrRegisterScreen = CloudScreen<CloudSave_Screen_SelectLoginOrRegister>("Screen_Select", camera, "Login", "tCloudLogin", "Register", "tCloudRegister", "Back", "tBack");
		controller.loginScreen = LoginScreen("Screen_Login", camera);
		controller.autoLoginScreen = LoginScreen("Screen_AutoLogin", camera);
		CloudSave_Screen_Menu menu = CloudScreen<CloudSave_Screen_Menu>("Screen_Menu", camera, "Store", "tCloudStore", "Load", "tCloudLoad",
			"ChangePassword", "tCloudChangePassword", "Logout", "tCloudLogout", "Back", "tBack");
		menu.labelsField = Text("Labels", menu.transform, string.Empty);
		menu.localSaveField = Text("LocalSave", menu.transform, string.Empty);
		menu.cloudSaveField = Text("CloudSave", menu.transform, string.Empty);
		controller.menuScreen = menu;
		controller.changePasswordScreen = CloudScreen<CloudSave_Screen_ChangePassword>("Screen_ChangePassword", camera, "Change", "tCloudChange", "Back", "tBack");
		controller.changePasswordScreen.passwordInput = Field("Password", controller.changePasswordScreen.transform);
		controller.resetPasswordScreen = CloudScreen<CloudSave_Screen_ResetPassword>("Screen_ResetPassword", camera, "Send", "tCloudSend", "Back", "tBack");
		controller.resetPasswordScreen.emailInput = Field("Email", controller.resetPasswordScreen.transform);
		controller.importOldCloudMessageScreen = CloudScreen<CloudSave_Screen_ImportOldCloudMessage>("Screen_ImportOldCloud", camera, "Yes", "tCloudYes", "No", "tCloudNo");
	}

	static CloudSave_Screen_Login LoginScreen(string name, Transform parent)
	{
		CloudSave_Screen_Login screen = CloudScreen<CloudSave_Screen_Login>(name, parent, "ResetPassword", "tCloudResetPassword", "Back", "tBack");
		screen.emailInput = Field("Email", screen.transform);
		screen.passwordInput = Field("Password", screen.transform);
		screen.confirmButton = Button("OK", screen.transform, "tCloudLogin", screen.gameObject, "OnClickOK");
		screen.switchLoginButton = Button("SwitchLogin", screen.transform, "tCloudSwitchLogin", screen.gameObject, "OnClickSwitchLogin").gameObject;
		screen.switchRegisterButton = Button("SwitchRegister", screen.transform, "tCloudSwitchRegister", screen.gameObject, "OnClickSwitchRegister").gameObject;
		return screen;
	}

	// A screen with its title (a text key, "tCloud" + the name after "Screen_" + "Title"), its message line and its buttons, given
	// as name and label key; a button sends "OnClick" + its name to the screen.
	static T CloudScreen<T>(string name, Transform parent, params string[] buttons) where T : CloudSave_Screen
	{
		T screen = Make(name, parent).AddComponent<T>();
		Make("Title", screen.transform).AddComponent<Text>().text = "tCloud" + name.Substring(7) + "Title";
		screen.messageField = Text("Message", screen.transform, string.Empty);
		for (int i = 0; i < buttons.Length; i += 2) Button(buttons[i], screen.transform, buttons[i + 1], screen.gameObject, "OnClick" + buttons[i]);
		return screen;
	}

	static InputField Field(string name, Transform parent)
	{
		return Make(name, parent).AddComponent<InputField>();
	}
}
