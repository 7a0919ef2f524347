// The ad and analytics objects that live across scenes, made with the first scene: GameAnalytics
// with its Google Analytics tracker, and GameAdManager with the inactive ad objects it picks from
// (slot 3, its pick on Amazon, also has Amazon's ads). The ad settings come from the server
// stand-in.
using UnityEngine;

public static partial class Scenes
{
	static void Ads(GameHost host)
	{
		GameObject go = Make("GameAnalytics", null);
		go.AddComponent<GameAnalytics>().googleAnalytics = go.AddComponent<GoogleAnalyticsV3>();
		GameAdManager ads = Make("GameAdManager", null).AddComponent<GameAdManager>();
		ads.adsDataUrl = host.Local(ads.adsDataUrl);
		ads.addObjects = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			go = ads.addObjects[i] = Make(i < 3 ? "AdMob" + i : "AmazonAds", null, false);
			if (i == 3) go.AddComponent<AmazonAds>().interstitialChancePercent = 50;
			go.AddComponent<AdMobController>();
		}
	}
}
