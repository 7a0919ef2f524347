/*
 * Base class for cloud-save screens. Each screen is also a coroutine callback that writes
 * translated status text into its own TextMesh when one is assigned. On Start it translates every
 * child UI Text whose text begins with 't', inactive ones included, using that text as the key.
 * The controller calls ActivateScreen and DeactivateScreen when switching screens, and the static
 * error parser is shared with the controller's status line.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CloudSave_Screen : MonoBehaviour, CloudSave_CoroutineCallback
{
    public TextMesh messageField;

    private void Start()
    {
        TranslateScreenTexts();
    }

    public virtual void ActivateScreen()
    {
    }

    public virtual void DeactivateScreen()
    {
    }

    /* callback by coroutines */
    public virtual void OnStartCoroutine(CloudSave_ServerCoroutine coroutine)
    {
    }

    public virtual void OnEndCoroutine(CloudSave_ServerCoroutine coroutine)
    {
    }

    public virtual void InfoMessage(string strMsg)
    {
        if (messageField!=null) {
            messageField.text = TranslateTextWithErrorParse(strMsg);
        }
    }

    public virtual void InfoMessage(string strMsg1, string strMsg2)
    {
        if (messageField!=null) {
            messageField.text = TranslateTextWithErrorParse(strMsg1) + " " + TranslateTextWithErrorParse(strMsg2);
        }
    }

    protected string TranslateText(string msg)
    {
        return CloudSave_GameInterface.instance.TranslateText(msg);
    }

    /// <summary>
    /// Example: "xx&lt;ERROR=tKey#7&gt;" reduces to "tKey#7", splits at the first '#' into key tKey
    /// and label 7, and returns the translation of tKey plus " 7". Text around the tag is dropped;
    /// without a closing '&gt;' the whole string is kept. The label is never translated.
    /// </summary>
    public static string TranslateTextWithErrorParse(string msg)
    {
        string msgOrigContent = msg;
        string strErrorBegin = "<ERROR=";
        int errIdx = msgOrigContent.IndexOf(strErrorBegin);
        if (errIdx >= 0) {
            int errIdxEnd = msgOrigContent.IndexOf('>', errIdx);
            if (errIdxEnd >= 0) {
                msgOrigContent = msgOrigContent.Substring(errIdx + strErrorBegin.Length, errIdxEnd - (errIdx + strErrorBegin.Length));
            }
        }

        string msgOutputLabel = string.Empty;
        int labelIdx = msgOrigContent.IndexOf('#');
        if (labelIdx >= 0) {
            msgOutputLabel = msgOrigContent.Substring(labelIdx + 1);
            msgOrigContent = msgOrigContent.Substring(0, labelIdx);
        }

        msgOrigContent = CloudSave_GameInterface.instance.TranslateText(msgOrigContent);
        if (msgOutputLabel.Length>0) {
            msgOrigContent = msgOrigContent + " " + msgOutputLabel;
        }

        return msgOrigContent;
    }

    protected void TranslateScreenTexts()
    {
        var texts = this.gameObject.GetComponentsInChildren<Text>(true); // bool includeInactive
        for (int textIdx = 0; textIdx < texts.Length; textIdx++) {
            if ((texts[textIdx].text.Length>0) && (texts[textIdx].text[0]=='t')) {  
                texts[textIdx].text = TranslateText(texts[textIdx].text);
            }
        }
    }
}
