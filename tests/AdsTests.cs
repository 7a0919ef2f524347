using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class AdsTests
{
	static GameObject[] Slots(TestGame game) { return game.host.Find("GameAdManager").GetComponent<GameAdManager>().addObjects; }

	// The interstitials that the ad SDKs showed, in order.
	static string[] Shown(TestGame game)
	{
		return Regex.Matches(game.log.ToString(), @"(\w+): (Show|Display)Interstitial").Select(m => m.Groups[1].Value).ToArray();
	}

	[Fact]
	public void OneAdObjectIsPickedShowsTheBannerAndStaysAcrossScenes()
	{
		using (var game = new TestGame())
		{
			game.Start();
			game.Do("wait 2");
			GameObject[] slots = Slots(game);
			GameObject picked = slots.Single(o => o.activeSelf);
			Assert.Contains(picked, slots.Take(2));
			Assert.True(AdMobController.Instance.bannerShown);
			game.Do("load mainmenu", "wait 1");
			Assert.True(picked.activeInHierarchy && game.host.Find("GameAdManager"));
			Assert.Equal(1, slots.Count(o => o));
			// As a mission script would at its end.
			Assert.True(GameAdManager.ShowFullScreen());
			Assert.Equal(new[] { "AppLovin" }, Shown(game));
			game.Do("tap Exit");
			Assert.False(AdMobController.Instance.bannerShown);
		}
	}

	[Fact]
	public void MissionAndPurchaseEventsReachBothSdksOnceGameAnalyticsIsInTheScene()
	{
		using (var game = new TestGame())
		{
			GameAnalytics.TrackStartMission(3, 1);
			Assert.DoesNotContain("MissionStart", game.log.ToString());
			game.Start();
			game.Do("load missions");
			GameAnalytics.TrackStartMission(3, 1);
			GameAnalytics.TrackPurchasedItem("upgrade1");
			string log = game.log.ToString();
			Assert.Contains("GoogleAnalytics: LogEvent MissionStart, 3, , 0", log);
			Assert.Contains("AppsFlyer: trackEvent MissionStart, 3", log);
			Assert.Contains("GoogleAnalytics: LogEvent Purchased, upgrade1, , 0", log);
			Assert.Contains("AppsFlyer: trackEvent Purchased, upgrade1", log);
		}
	}

	// The server's ad settings give the interval in minutes; without them, or with too few fields,
	// it stays 2 minutes. It counts from the last interstitial shown.
	[Theory]
	[InlineData(null, 2)]
	[InlineData("1,2,3", 2)]
	[InlineData("0,0,0,1,1,0,0", 1)]
	public void InterstitialsWaitTheInterval(string settings, int minutes)
	{
		using (var game = new TestGame())
		{
			string file = game.ServedFile(new GameAdManager().adsDataUrl);
			if (settings != null) File.WriteAllText(file, settings);
			game.Start();
			game.Do("wait 2");
			Assert.True(GameAdManager.ShowFullScreen());
			game.Do("wait " + (minutes * 60 - 5));
			Assert.False(GameAdManager.ShowFullScreen());
			game.Do("wait 6");
			Assert.True(GameAdManager.ShowFullScreen());
			Assert.Equal(new[] { "AppLovin", "AdMob" }, Shown(game));
		}
	}

	// The main menu's cloud button hides the banner, which asks Amazon for an interstitial. Amazon
	// goes first when its roll is below its chance, else after AppLovin and AdMob.
	[Theory]
	[InlineData(100, "AmazonAds AppLovin AdMob")]
	[InlineData(0, "AppLovin AdMob AmazonAds")]
	public void AmazonGoesFirstOnlyByItsChance(int chance, string order)
	{
		using (var game = new TestGame())
		{
			game.Start();
			// The ad object that Amazon builds pick, kept beside the one picked here.
			Slots(game)[3].SetActive(true);
			Object.DontDestroyOnLoad(Slots(game)[3]);
			AmazonAds.current.interstitialChancePercent = chance;
			game.Do("wait 2", "load mainmenu", "tap Cloud");
			for (int i = 0; i < 3; i++, game.Do("wait 121")) GameAdManager.ShowFullScreen();
			Assert.Equal(order, string.Join(" ", Shown(game)));
		}
	}

	// Buying either ad-free item writes all three keys; then, as in PelviTo builds, no banner, no
	// interstitial, and the ad objects are not kept.
	[Theory]
	[InlineData("shopMapPack1", "googleplay")]
	[InlineData("Upgrade110", "amazon")]
	[InlineData(null, "pelvito")]
	public void BoughtAdsOrPelviToShowNoAds(string key, string platform)
	{
		using (var game = new TestGame())
		{
			if (key != null) PlayerPrefs.SetInt(key, 1);
			game.Start(platform);
			game.Do("wait 2");
			Assert.DoesNotContain("DisplayBanner", game.log.ToString());
			Assert.False(GameAdManager.ShowFullScreen());
			Assert.Equal(key != null, PlayerPrefs.GetInt("Upgrade170") == 1 && PlayerPrefs.GetInt("shopMapPack1") == 173);
			Assert.DoesNotContain(Slots(game), o => o && o.activeSelf);
			game.Do("load missions");
			Assert.Null(game.host.Find("GameAdManager"));
		}
	}
}
