// Stand-ins for the analytics SDKs: Google Analytics (GoogleAnalyticsV3) and AppsFlyer. Nothing is
// sent anywhere: each event is printed.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public void LogEvent(string category, string action, string label, long value)
	{
		Debug.Log("GoogleAnalytics: LogEvent " + category + ", " + action + ", " + label + ", " + value);
	}
}

public static class AppsFlyer
{
	public static void setAppsFlyerKey(string key) { Debug.Log("AppsFlyer: setAppsFlyerKey " + key); }
	public static void trackEvent(string name, string value) { Debug.Log("AppsFlyer: trackEvent " + name + ", " + value); }
}
