/*
 * The first cloud screen: Login and Register open the login screen through the controller with
 * false or true for register mode, and Back uses the login screen's back handler.
 */
using UnityEngine;

public class CloudSave_Screen_SelectLoginOrRegister : CloudSave_Screen
{
    public override void ActivateScreen()
    {
        gameObject.SetActive(true);
    }

    public override void DeactivateScreen()
    {
        gameObject.SetActive(false);
    }

    public void OnClickLogin()
    {
        CloudSave_Controller.Instance.OnSelectScreen_ShowLogin(false);
    }

    public void OnClickRegister()
    {
        CloudSave_Controller.Instance.OnSelectScreen_ShowLogin(true);
    }

    public void OnClickBack()
    {
        CloudSave_Controller.Instance.On_LoginScreen_Back();
    }
}
