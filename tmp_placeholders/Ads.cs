// PLACEHOLDER (to be replaced): ads and analytics SDKs
using UnityEngine;
public class GoogleAnalyticsV3 : MonoBehaviour { public void LogEvent(string a, string b, string c, long v){} }
public static class AppsFlyer { public static void setAppsFlyerKey(string k){} public static void trackEvent(string n, string v){} }
public static class AppLovin { public static void InitializeSdk(){} public static void PreloadInterstitial(){} public static bool HasPreloadedInterstitial(){return false;} public static void ShowInterstitial(){} }
public class AdMobController : MonoBehaviour { public static AdMobController Instance; public void DisplayBanner(string b){} public void HideBanner(string b){} public void LoadInterstitial(){} public bool IsInterstitialReady(){return false;} public void DisplayInterstitial(){} }
public class AmazonAds : MonoBehaviour { public static AmazonAds current; public int interstitialChancePercent; public bool IsInterstitialReady(){return false;} public void ShowInterstitials(){} public void RequestInterstitials(){} }
