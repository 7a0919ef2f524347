/// <summary>
/// Wraps another callback and forwards only status messages, dropping start and end reports. A
/// coroutine can then show progress through an owner without setting off that owner's
/// end-of-coroutine handling. A null wrapped callback turns every message into a no-op.
/// </summary>
public class CloudSave_CoroutineCallback_InfoOnly : CloudSave_CoroutineCallback
{
    protected CloudSave_CoroutineCallback baseCallback;
    public CloudSave_CoroutineCallback_InfoOnly(CloudSave_CoroutineCallback _baseCallback)
    {
        baseCallback = _baseCallback;
    }
    #region CloudSave_CoroutineCallback implementation
    public void OnStartCoroutine(CloudSave_ServerCoroutine coroutine)
    {
        
    }
    public void OnEndCoroutine(CloudSave_ServerCoroutine coroutine)
    {
        
    }
    public void InfoMessage(string strMsg)
    {
        if (baseCallback!=null) {
            baseCallback.InfoMessage(strMsg);
        }
    }
    public void InfoMessage(string strMsg1, string strMsg2)
    {
        if (baseCallback!=null) {
            baseCallback.InfoMessage(strMsg1, strMsg2);
        }
    }
    #endregion
}
