// Stand-ins for the ad SDKs: AppLovin, AdMob (AdMobController) and Amazon's ads (AmazonAds). Nothing
// is fetched or drawn: an interstitial is ready once loaded and gone once shown, a banner is shown
// or hidden, and each call prints what it does.
using UnityEngine;

public static class AppLovin
{
	static bool preloaded;

	public static void InitializeSdk() { Debug.Log("AppLovin: InitializeSdk"); }
	public static void PreloadInterstitial() { preloaded = true; Debug.Log("AppLovin: PreloadInterstitial"); }
	public static bool HasPreloadedInterstitial() { return preloaded; }
	public static void ShowInterstitial() { preloaded = false; Debug.Log("AppLovin: ShowInterstitial"); }
}

public class AdMobController : MonoBehaviour
{
	public static AdMobController Instance;
	public bool bannerShown { get; private set; }
	bool interstitial;

	void Awake() { Instance = this; }
	public void DisplayBanner(string id) { bannerShown = true; Debug.Log("AdMob: DisplayBanner " + id); }
	public void HideBanner(string id) { bannerShown = false; Debug.Log("AdMob: HideBanner " + id); }
	public void LoadInterstitial() { interstitial = true; Debug.Log("AdMob: LoadInterstitial"); }
	public bool IsInterstitialReady() { return interstitial; }
	public void DisplayInterstitial() { interstitial = false; Debug.Log("AdMob: DisplayInterstitial"); }
}

public class AmazonAds : MonoBehaviour
{
	public static AmazonAds current;
	public int interstitialChancePercent;
	bool interstitial;

	void Awake() { current = this; }
	public void RequestInterstitials() { interstitial = true; Debug.Log("AmazonAds: RequestInterstitials"); }
	public bool IsInterstitialReady() { return interstitial; }
	public void ShowInterstitials() { interstitial = false; Debug.Log("AmazonAds: ShowInterstitials"); }
}
