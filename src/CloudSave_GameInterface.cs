/*
 * Base component that the game subclasses to supply texts, ids, save export and import, save
 * comparison, status line, conflict box, sounds and the return to the main menu. The first
 * instance persists across scene loads and is reached through the static instance; later ones
 * destroy themselves. Apart from GetExtGameVersion and OnDestroy, each base method logs an error
 * and only returns a default, so the game must override every one it relies on.
 */
using UnityEngine;
using UnityEngine.UI;

public class CloudSave_GameInterface : MonoBehaviour
{
    public static CloudSave_GameInterface instance = null;
    private void Awake()
    {
        if (instance == null) {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        } else {
            this.destroyingUnwantedThis = true;
            Destroy(this.gameObject);
        }
    }
    /// <summary>
    /// Overrides should call this base so the static reference is cleared when the kept instance
    /// goes away.
    /// </summary>
    public virtual void OnDestroy()
    {
        if (instance == this) {
            instance = null;
        }
    }

    /* start - texts */
    public virtual string GetTextsLanguageID()
    {
        Debug.LogError("must be implemented");
        return string.Empty;
    }

    /// <summary>
    /// Receives keys such as screen texts starting with 't' and the key part of server messages.
    /// </summary>
    public virtual string TranslateText(string trl)
    {
        Debug.LogError("must be implemented");
        return string.Empty;
    }
    /* end - texts */

    /* start - data retrieval*/
    public virtual string GetGameID()
    {
        Debug.LogError("must be implemented");
        return string.Empty;
    }

    public virtual string GetGameVersion()
    {
        Debug.LogError("must be implemented");
        return string.Empty;
    }

    public virtual string GetExtGameVersion()
    {
        return string.Empty;
    }

	public virtual void BackToMainMenuScene()
	{
		Debug.LogError("must be implemented");
	}

    public virtual string GetSaveName()
    {
        Debug.LogError("must be implemented");
        return string.Empty;
    }

    /// <summary>
    /// Its string is what CompareSave gets as the local save and what background login and store
    /// requests send.
    /// </summary>
    public virtual string ExportGameSave()
    {
        Debug.LogError("must be implemented");
        return string.Empty;
    }

    public virtual void ImportGameSave(string cloudSave)
    {
        Debug.LogError("must be implemented");
    }

    public virtual string GetSavePreviewLabels()
    {
        Debug.LogError("must be implemented");
        return string.Empty;
    }

    public virtual string GetSavePreview(string save)
    {
        Debug.LogError("must be implemented");
        return string.Empty;
    }

    /// <summary>
    /// Results are relative to the first argument of CompareSave: Better means save1 is preferred.
    /// The e-prefixed names are aliases with the same values.
    /// </summary>
    public enum CompareSaveResult {
        Equal,
        Better,
        Worse,
        Conflict,
        eSameSave = Equal, eSave1Better = Better, eSave2Better = Worse, eSaveIsDiff = Conflict
    }
    public virtual CompareSaveResult CompareSave(string save1, string save2)
    {
        Debug.LogError("must be implemented");
        return CompareSaveResult.Equal;
    }

    /// <summary>
    /// May return null, in which case the controller only logs status text. The controller writes
    /// to a TextMesh on the object or, failing that, a UI Text.
    /// </summary>
    public virtual GameObject GetCloudStatusLineObject()
    {
        Debug.LogError("must be implemented");
        return null;
    }

    public virtual bool ShowCloudSavesConflictMessageBox()
    {
        Debug.LogError("must be implemented");
        return false;
    }

    public enum SoundType {
        ClickButton,
        eDingSound = ClickButton
    }
    public virtual void PlaySound(SoundType sndType)
    {
        Debug.LogError("must be implemented");
    }

    public virtual bool IsShowImportFromOldCloudButton()
    {
        Debug.LogError("must be implemented");
        return false;
    }

    public virtual void OnImportFromOldCloud()
    {
        Debug.LogError("must be implemented");
    }

    public virtual bool IsShowFirstTimeLoginImportOldCloudMessage()
    {
        Debug.LogError("must be implemented");
        return false;
    }

    /* end - data retrieval*/




    protected bool destroyingUnwantedThis;
}
