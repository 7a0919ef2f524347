/// <summary>
/// Lets server coroutines report start, end and status message keys to their owner.
/// </summary>
public interface CloudSave_CoroutineCallback
{
    void OnStartCoroutine(CloudSave_ServerCoroutine coroutine);
    void OnEndCoroutine(CloudSave_ServerCoroutine coroutine);
    void InfoMessage(string strMsg);
    void InfoMessage(string strMsg1, string strMsg2);
}
