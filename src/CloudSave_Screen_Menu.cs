/*
 * Shows the local and cloud save previews side by side and runs store and load requests as server
 * coroutines owned by this screen. OnEndCoroutine works out which request ended by casting, passes
 * a successful result to the controller, and redraws the previews in every case.
 */
using UnityEngine;

/* the logged player's menu: both saves side by side, store, load, change password, logout and back */
public class CloudSave_Screen_Menu : CloudSave_Screen
{
    public TextMesh labelsField;
    public TextMesh localSaveField;
    public TextMesh cloudSaveField;

    public override void ActivateScreen()
    {
        gameObject.SetActive(true);
        InfoMessage("tCloudLoggedAsInfo", CloudSave_UserSession.logged_email);
        ShowPreviews();
    }

    public override void DeactivateScreen()
    {
        gameObject.SetActive(false);
    }

    protected void ShowPreviews()
    {
        CloudSave_GameInterface game = CloudSave_GameInterface.instance;
        // The leading newline lines the labels up with the two save columns, each of which opens
        // with a title line.
        labelsField.text = "\n" + game.GetSavePreviewLabels();
        localSaveField.text = TranslateText("tCloudLocalSave") + "\n" + game.GetSavePreview(game.ExportGameSave());
        cloudSaveField.text = TranslateText("tCloudCloudSave") + "\n" + game.GetSavePreview(CloudSave_UserSession.cloudSave);
    }

    public void OnClickStore()
    {
        CloudSave_ServerCoroutine_StoreGameSave store = CloudSave_ServerCoroutine.Instantiate(CloudSave_ServerCoroutine.CoroutineType.StoreGameSave, this) as CloudSave_ServerCoroutine_StoreGameSave;
        store.InitParams(CloudSave_GameInterface.instance.ExportGameSave());
        StartCoroutine(store.Run());
    }

    public void OnClickLoad()
    {
        // Loading takes no parameters, so the coroutine is started without a cast or InitParams.
        StartCoroutine(CloudSave_ServerCoroutine.Instantiate(CloudSave_ServerCoroutine.CoroutineType.LoadGameSave, this).Run());
    }

    public void OnClickChangePassword()
    {
        CloudSave_Controller.Instance.On_MenuScreen_SetPassword();
    }

    public void OnClickLogout()
    {
        CloudSave_Controller.Instance.On_MenuScreen_Logout();
    }

    public void OnClickBack()
    {
        CloudSave_Controller.Instance.On_MenuScreen_Back();
    }

    public override void OnEndCoroutine(CloudSave_ServerCoroutine coroutine)
    {
        coroutine.Destroy();
        // At most one of these casts succeeds; any other coroutine type, or a failed request,
        // falls through to the preview refresh.
        CloudSave_ServerCoroutine_StoreGameSave store = coroutine as CloudSave_ServerCoroutine_StoreGameSave;
        CloudSave_ServerCoroutine_LoadGameSave load = coroutine as CloudSave_ServerCoroutine_LoadGameSave;
        if (store != null && store.GetResult()) {
            CloudSave_Controller.Instance.OnSendSaveToCloud(this, store.GetSavingGame());
        } else if (load != null && load.GetLoadSaveResult()) {
            // The controller hears of the save first, then it is imported into the game, so the
            // local preview drawn after shows the loaded save.
            CloudSave_Controller.Instance.OnReceivedCloudSave(this, load.GetLoadedSave());
            CloudSave_GameInterface.instance.ImportGameSave(load.GetLoadedSave());
        }
        ShowPreviews();
    }
}
