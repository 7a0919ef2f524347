/*
 * A yes/no prompt whose buttons only hand the answer to the controller; showing and hiding it just
 * toggles the object.
 */
using UnityEngine;

public class CloudSave_Screen_ImportOldCloudMessage : CloudSave_Screen
{
    public override void ActivateScreen()
    {
        gameObject.SetActive(true);
    }

    public override void DeactivateScreen()
    {
        gameObject.SetActive(false);
    }

    public void OnClickYes()
    {
        CloudSave_Controller.Instance.On_ImportOldCloudMessage_Yes();
    }

    public void OnClickNo()
    {
        CloudSave_Controller.Instance.On_ImportOldCloudMessage_No();
    }
}
