using UnityEngine;

public class FacebookShare : MonoBehaviour
{
	public AseanDCB aseanDCB;
	public string shareLinkGooglePlay;
	public string shareLinkAseanDCB;
	
	public void OnFacebookShare()
	{
		// Does nothing outside PelviTo or without aseanDCB; missing texts are sent as empty
		// strings.
		if(aseanDCB && Platform.pelviTo)
			aseanDCB.FacebookShare(	Trl.Has("tFacebookShareTitle") ? Trl.Get ("tFacebookShareTitle") : string.Empty,
									Trl.Has("tFacebookShareDescription") ? Trl.Get ("tFacebookShareDescription") : string.Empty,
									((Platform.pelviToGooglePlay) ? shareLinkGooglePlay : shareLinkAseanDCB)
								);
	}
}
