/*
 * Chooses and keeps an ad host object, downloads remote ad settings, and sends full-screen ad
 * requests to whichever of AmazonAds, AppLovin or AdMobController has an interstitial ready. The
 * pacing and banner state sit in static fields, so once Start has run on one instance the static
 * methods work from any scene. Start initializes and preloads the vendors, and ShowFullScreen
 * finds a ready vendor only after that. LoadDataFromNet may later replace the cooldown length that
 * CanShowNextFullScreenAd reads. AreAdActive decides whether setup happens at all and writes
 * purchase preferences as a side effect. bannerVisible keeps ShowBanner and HideBanner from acting
 * twice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GameAdManager : MonoBehaviour
{
    public GameObject[] addObjects;
    public string adsDataUrl = "http://ads.example/ZombieDefense/ADS.txt";
    [NonSerialized] public static bool startMission;
    [NonSerialized] public static bool exitGame;
    [NonSerialized] private static int appLovinCount = 1;
    [NonSerialized] private static int minInterstitialTime = 120;
    /// <summary>
    /// Static fields initialize in declaration order, so this uses the 120 above and starts at
    /// -360. The first check then allows an ad at once, because Time.time &gt;= -360 + 120. If the
    /// remote value raises the cooldown to 420 seconds, the first ad waits until 60 seconds of
    /// play.
    /// </summary>
    [NonSerialized] private static int lastInterstitialTime = -3 * minInterstitialTime;
    /// <summary>
    /// While this is false, CanShowNextFullScreenAd enforces the cooldown and GetVendorName returns
    /// an empty string.
    /// </summary>
    [NonSerialized] private static bool test = false;
    [NonSerialized] private static bool showAdsOnStarMission = false;
    [NonSerialized] private static bool showAdsOnExitGame = false;
    /// <summary>
    /// Records whether a banner was requested, so ShowBanner and HideBanner act only when the state
    /// changes.
    /// </summary>
    [NonSerialized] private static bool bannerVisible = false;
    private GameObject addObject;

    public virtual IEnumerator LoadDataFromNet()
    {
        Debug.Log("Start WWW request");
        WWW www = new WWW(adsDataUrl);
        yield return www;
        if (!string.IsNullOrEmpty(www.error)) 
        {
            Debug.Log(www.error);
        }
        else
        {
            Debug.Log(www.text);
            // The reply is split on commas and needs at least seven fields. Only fields 3 to 6 are
            // read, so a shorter reply leaves every default in place.
            string[] data = www.text.Split(new char[] {','});
            if (data.Length >= 7) 
            {
                // int.Parse throws on a non-numeric field, which ends the coroutine. Fields
                // assigned before that keep their new values.
                appLovinCount = int.Parse(data[3]);
                // Field 4 is in minutes, so a value of 5 becomes a 300-second cooldown.
                minInterstitialTime = int.Parse(data[4]) * 60;
                // This is an exact string match, so "1" followed by whitespace or a line break
                // reads as false.
                showAdsOnStarMission = data[5] == "1";
                showAdsOnExitGame = data[6] == "1";
            }
        }
    }

    public virtual IEnumerator Start()
    {
        {
            // Range(0, 100) with ints returns 0 to 99. Values below 90 pick the primary object
            // about 90 percent of the time, and addObjects[1] is picked otherwise; with 95 the
            // result is addObjects[1]. The array needs at least two entries.
            int random = UnityEngine.Random.Range(0, 100);
            if (random < 90) 
            {
                // On Amazon builds index 3 replaces index 0, but only when the array has a fourth
                // entry.
                if (Platform.amazon && addObjects.Length >= 4) 
                {
                    addObject = addObjects[3];
                }
                else
                {
                    addObject = addObjects[0];
                }
            }
            else
            {
                addObject = addObjects[1];
            }
        }
        // With ads off, the chosen object is destroyed and the coroutine ends before
        // DontDestroyOnLoad. The manager then stays tied to the current scene and no SDK is
        // initialized.
        if (!GameAdManager.AreAdActive()) 
        {
            if (addObject != null) 
            {
                Destroy(addObject);
            }
            yield break;
        }
        // Both the manager and its ad object survive scene loads.
        DontDestroyOnLoad(gameObject);
        if (addObject != null) 
        {
            DontDestroyOnLoad(addObject);
        }
        // The settings download runs alongside the rest of setup and is not awaited.
        this.StartCoroutine(LoadDataFromNet());
        AppLovin.InitializeSdk();
        // One frame passes between SDK initialization and the first preload, and the ad object is
        // activated only a second later.
        yield return null;
        AppLovin.PreloadInterstitial();
        yield return new WaitForSeconds(1);
        addObject.SetActive(true);
        yield return null;
        // Upgrade170 suppresses the banner, and bannerVisible is set only when the banner is
        // requested here.
        if (!PlayerPrefs.HasKey("Upgrade170") && AdMobController.Instance != null) 
        {
            AdMobController.Instance.DisplayBanner("banner1");
            bannerVisible = true;
        }
        yield return null;
        if (AdMobController.Instance != null) 
        {
            AdMobController.Instance.LoadInterstitial();
        }
    }

    public static void CheckBannerOff()
    {
        // MainMenu.Start calls this, so the banner is hidden on menu entry once Upgrade170 exists.
        if (PlayerPrefs.HasKey("Upgrade170")) 
        {
            GameAdManager.HideBanner();
        }
    }

    public static string GetVendorName()
    {
        // The result is appended to the loading text by Loading. It checks AppLovin first and then
        // AdMobController, and does not consult AmazonAds.
        if (!test) 
        {
            return string.Empty;
        }
        string r = "\n";
        if (!AppLovin.HasPreloadedInterstitial()) 
        {
            if (AdMobController.Instance == null || !AdMobController.Instance.IsInterstitialReady()) 
            {
                return r + "No vendor ready";
            }
            else
            {
                return r + "AdMob";
            }
        }
        return r + "AppLovin";
    }

    /// <summary>
    /// Owning either purchase key writes all three keys, including Upgrade170, which blocks
    /// banners. pelviTo returns false without touching prefs.
    /// </summary>
    public static bool AreAdActive()
    {
        if (Platform.pelviTo) 
        {
            return false;
        }
        if (PlayerPrefs.HasKey("shopMapPack1") || PlayerPrefs.HasKey("Upgrade110")) 
        {
            PlayerPrefs.SetInt("shopMapPack1", 173);
            PlayerPrefs.SetInt("Upgrade110", 1);
            PlayerPrefs.SetInt("Upgrade170", 1);
            return false;
        }
        return true;
    }

    public static bool IsVendorReady()
    {
        // True if any one of the three vendors has an interstitial ready; each optional controller
        // is null-checked first.
        return (AmazonAds.current != null && AmazonAds.current.IsInterstitialReady()) || AppLovin.HasPreloadedInterstitial() || (AdMobController.Instance != null && AdMobController.Instance.IsInterstitialReady());
    }

    public static bool CanShowNextFullScreenAd()
    {
        // This reads as (test or cooldown elapsed) and a vendor is ready. With a 120-second
        // cooldown and lastInterstitialTime at 300, ads become possible again at Time.time 420.
        return !(!test && !(Time.time >= lastInterstitialTime + minInterstitialTime)) && GameAdManager.IsVendorReady();
    }

    public static bool ShowFullScreen()
    {
        DevConsole.Log("GameAdManager: ShowFullScreen");
        if (!GameAdManager.CanShowNextFullScreenAd()) 
        {
            return false;
        }
        // pelviTo is checked after the cooldown test, so on that platform this returns false
        // without recording a time.
        if (Platform.pelviTo) 
        {
            return false;
        }
        // The time is truncated to whole seconds and recorded before any vendor is called, so the
        // cooldown counts from this request.
        lastInterstitialTime = (int)Time.time;
        // AmazonAds goes first only when rand is under its chance: with interstitialChancePercent
        // 30, rand 0 to 29 picks it. Otherwise the order is AppLovin, then AdMobController, then
        // AmazonAds again without the chance test.
        int rand = UnityEngine.Random.Range(0, 100);
        DevConsole.Log("GameAdManager: Amazon IsInterstitialReady: " + (AmazonAds.current == null ? (object)AmazonAds.current : (object)AmazonAds.current.IsInterstitialReady()) + " rand: " + rand + " chance: " + (AmazonAds.current == null ? (object)"none" : (object)AmazonAds.current.interstitialChancePercent));
        if (AmazonAds.current != null && AmazonAds.current.IsInterstitialReady() && rand < AmazonAds.current.interstitialChancePercent) 
        {
            DevConsole.Log("GameAdManager: -> AmazonAds");
            AmazonAds.current.ShowInterstitials();
        }
        else if (AppLovin.HasPreloadedInterstitial()) 
        {
            DevConsole.Log("GameAdManager: -> AppLovin");
            AppLovin.ShowInterstitial();
        }
        else if (AdMobController.Instance != null && AdMobController.Instance.IsInterstitialReady()) 
        {
            DevConsole.Log("GameAdManager: -> AdMob");
            AdMobController.Instance.DisplayInterstitial();
        }
        else if (AmazonAds.current != null && AmazonAds.current.IsInterstitialReady()) 
        {
            DevConsole.Log("GameAdManager: -> AmazonAds");
            AmazonAds.current.ShowInterstitials();
        }
        else
        {
            // This branch is reached only if readiness changed after CanShowNextFullScreenAd ran.
            // Setting -1000 lets the next call pass the cooldown, since -1000 + 120 is below any
            // Time.time. The method still returns true.
            lastInterstitialTime = -1000;
        }
        return true;
    }

    public static void HideBanner()
    {
        DevConsole.Log("GameAdManager.HideBanner");
        // Repeated calls are ignored until ShowBanner or Start marks the banner visible again.
        if (!bannerVisible) 
        {
            DevConsole.Log(" -> already hidden");
            return;
        }
        bannerVisible = false;
        if (AdMobController.Instance != null) 
        {
            AdMobController.Instance.HideBanner("banner1");
        }
        // When AmazonAds exists but has no interstitial ready, hiding the banner also starts an
        // interstitial request.
        if (AmazonAds.current != null && !AmazonAds.current.IsInterstitialReady()) 
        {
            DevConsole.Log("GameAdManager: HideBanner -> AmazonAds RequestInterstitials");
            AmazonAds.current.RequestInterstitials();
        }
    }

    public static void ShowBanner()
    {
        DevConsole.Log("GameAdManager.ShowBaner");
        if (bannerVisible) 
        {
            DevConsole.Log(" -> already visible");
            return;
        }
        if (Platform.pelviTo) 
        {
            return;
        }
        if (!PlayerPrefs.HasKey("Upgrade170")) 
        {
            // The flag becomes true before the AreAdActive and AdMobController checks, so it is
            // set even when no banner is displayed, and a later HideBanner then proceeds.
            bannerVisible = true;
            // AreAdActive can write Upgrade170, so once a purchase key is owned, later calls stop
            // at the preference check above.
            if (GameAdManager.AreAdActive() && AdMobController.Instance != null) 
            {
                AdMobController.Instance.DisplayBanner("banner1");
            }
        }
    }

    public static bool IsVideoReady()
    {
        // This always returns false, which keeps GetMoneyInfo's reward text empty.
        return false;
    }

    public static void StartVideo()
    {
    }
} // class GameAdManager
