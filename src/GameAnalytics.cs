/*
 * Keeps one persistent analytics object and forwards game events from static methods to
 * GoogleAnalyticsV3 and AppsFlyer. Awake makes the first instance the shared one. Each static
 * method does nothing until that instance exists, then logs to DevConsole before sending.
 */
using System;
using UnityEngine;

[Serializable]
public class GameAnalytics : MonoBehaviour
{
    public GoogleAnalyticsV3 googleAnalytics;
    [NonSerialized] public static GameAnalytics instance;

    public virtual void Awake()
    {
        DevConsole.Log("GameAnalytics Awake");
        // The first instance survives scene loads. Any copy in a later scene destroys its own
        // GameObject, so the static instance keeps the original googleAnalytics reference.
        if (instance == null) 
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public virtual void Start()
    {
        AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
    }

    public virtual void Update()
    {
    }

    public static void TrackStartMission(int num, int wave)
    {
        // Only num is sent, turned into text by concatenation with an empty string; wave appears
        // only in the console log. googleAnalytics must be assigned, since it is used without a
        // null check.
        if (instance != null) 
        {
            DevConsole.Log("GameAnalytics TrackStartMission " + num + " " + wave);
            instance.googleAnalytics.LogEvent("MissionStart", string.Empty + num, string.Empty, 0);
            AppsFlyer.trackEvent("MissionStart", string.Empty + num);
        }
    }

    public static void TrackWinMission(int num, int wave)
    {
        if (instance != null) 
        {
            DevConsole.Log("GameAnalytics TrackWinMission " + num + " " + wave);
            instance.googleAnalytics.LogEvent("MissionWon", string.Empty + num, string.Empty, 0);
            AppsFlyer.trackEvent("MissionWon", string.Empty + num);
        }
    }

    public static void TrackStartPurchaseItem(string sku)
    {
        if (instance != null) 
        {
            DevConsole.Log("GameAnalytics StartPurchase " + sku);
            instance.googleAnalytics.LogEvent("StartPurchase", sku, string.Empty, 0);
            AppsFlyer.trackEvent("StartPurchase", sku);
        }
    }

    public static void TrackPurchasedItem(string sku)
    {
        if (instance != null) 
        {
            DevConsole.Log("GameAnalytics PurchaseItem " + sku);
            instance.googleAnalytics.LogEvent("Purchased", sku, string.Empty, 0);
            AppsFlyer.trackEvent("Purchased", sku);
        }
    }

    public static void LogAnalyticsEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        // This sends to GoogleAnalyticsV3 only and passes value through. LogAppsFlyerEvent below
        // is the AppsFlyer-only counterpart and also needs instance set.
        if (instance != null) 
        {
            DevConsole.Log("GameAnalytics LogAnalyticsEvent " + eventCategory + ", " + eventAction + ", " + eventLabel + ", " + value);
            instance.googleAnalytics.LogEvent(eventCategory, eventAction, eventLabel, value);
        }
    }

    public static void LogAppsFlyerEvent(string eventName, string eventValue)
    {
        if (instance != null) 
        {
            DevConsole.Log("GameAnalytics LogAppsFlyerEvent " + eventName + ", " + eventValue);
            AppsFlyer.trackEvent(eventName, eventValue);
        }
    }
} // class GameAnalytics
