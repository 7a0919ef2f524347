/*
 * Opens the shop on each platform build, waits two seconds and checks the listing from show: the
 * items, prices, descriptions and sale marks. Purchase outcomes are set beforehand through the
 * static owned and paid arrays on OpenIAB, AseanDCB and Reign's InAppPurchaseManager, then read
 * back from PlayerPrefs and the log. Bracketed indexes are positions among the cloned items,
 * counted from 1. The sale test calls ShopManagerReign.IsSaleNow directly and checks both its
 * answer and the LastSaleDate it leaves behind.
 */
using System;
using System.Globalization;
using UnityEngine;
using Xunit;

public class ShopTests
{
	const string Item = "Shop/Item(Clone)";

	static string Open(TestGame game, string platform)
	{
		game.Start(platform);
		return game.Do("load shop", "wait 2", "show");
	}

	[Fact]
	public void GooglePlayShopSellsNineItemsAndGoesBackAfterCheckingPurchases()
	{
		using (var game = new TestGame())
		{
			PlayerPrefs.SetString("LastSaleDate", DateTime.Now.ToString("s"));
			// owned lists the products the store reports as already bought when the shop opens.
			OnePF.OpenIAB.owned = new[] { "gold_in_nomal" };
			string shown = Open(game, "googleplay");
			Assert.DoesNotContain("[8]/Button:", shown);
			Assert.Equal(173, PlayerPrefs.GetInt("gold_in_normal"));
			Assert.Contains("button " + Item + "[1]/Button: $1.49\nbutton " + Item + "[1]/ButtonDescr: ?\ntext " + Item + "[1]/Description: Remove ads + map pack", shown);
			Assert.Contains("button " + Item + "[9]/Button: $1.99", shown);
			Assert.Contains(Item + "[9]/NewText: New!", shown);
			// Even with a sale dated today, this listing shows no Sale mark.
			Assert.DoesNotContain("Sale", shown);
			Assert.Contains(Item + "[1]/DescriptionExt/Description: No more ads", game.Do("tap " + Item + "[1]/ButtonDescr", "show"));
			Assert.DoesNotContain("DescriptionExt", game.Do("tap " + Item + "[1]/DescriptionExt/Close", "show"));
			// Buying cash_1 unpaid adds no cash. Escape then starts the "Checking purchases"
			// countdown, and the shop remains until it has run out.
			shown = game.Do("tap " + Item + "[2]/Button", "key Escape", "show");
			Assert.Contains("ShopEvents: purchase failed: not paid: cash_1", game.log.ToString());
			Assert.Contains("text Cash: Cash: $0", shown);
			Assert.Contains("text LongEnding/Text: Checking purchases...  3s", shown);
			Assert.StartsWith("scene shop", game.Do("wait 3", "show"));
			Assert.StartsWith("scene menu\n", game.Do("wait 1", "show"));
		}
	}

	[Fact]
	public void PelviToShopShowsTheCountrysPricesAndSwitchesToGoogleAndBack()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		try
		{
			// The culture sets the country: en-PH gives PHP prices and billing in ph. The finally
			// block restores the culture and clears the cache again.
			CultureInfo.CurrentCulture = new CultureInfo("en-PH");
			CultureInfo.CurrentCulture.ClearCachedData();
			using (var game = new TestGame())
			{
				string shown = Open(game, "pelvito-googleplay");
				Assert.Contains("button " + Item + "[1]/Button: PHP 10\ntext " + Item + "[1]/Description: 30,000 cash", shown);
				Assert.Contains("button " + Item + "[5]/Button: PHP 20\nbutton " + Item + "[5]/ButtonDescr: ?\ntext " + Item + "[5]/Description: All commanders", shown);
				Assert.DoesNotContain("[6]", shown);
				game.Do("tap " + Item + "[1]/Button");
				// The first item bills cash_2 through AseanDCB, and since it is unpaid the result
				// is False and cash stays 0.
				Assert.Contains("AseanDCB: bill 30,000 cash (cash_2) in ph", game.log.ToString());
				Assert.Contains("AseanBuyResultEvent cash_2 False", game.log.ToString());
				// SwitchShop changes to the dollar listing, and a second tap switches back to PHP.
				shown = game.Do("tap SwitchShop", "wait 2", "show");
				Assert.Contains("button " + Item + "[1]/Button: $0.99\ntext " + Item + "[1]/Description: 30,000 cash", shown);
				Assert.Contains("button SwitchShop: Pay with", shown);
				Assert.Contains("[1]/Button: PHP 10", game.Do("tap SwitchShop", "wait 2", "show"));
				Assert.Equal(0, PlayerPrefs.GetInt("Cash"));
			}
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
			CultureInfo.CurrentCulture.ClearCachedData();
		}
	}

	[Fact]
	public void WindowsShopCrossesOutOldPricesOnASaleDayAndRestoresWhatIsOwned()
	{
		using (var game = new TestGame())
		{
			string shown = Open(game, "windows");
			Assert.Contains("button " + Item + "[1]/Button: $1.49\nbutton " + Item + "[1]/ButtonDescr", shown);
			Assert.DoesNotContain("OldPrice", shown);
			Assert.DoesNotContain("Sale", shown);
			// A sale dated today makes the restarted shop list sale prices, with the old price
			// crossed out.
			PlayerPrefs.SetString("LastSaleDate", DateTime.Now.ToString("s"));
			game.Restart("windows");
			// Owning win_dur_commanders sets Upgrade240 on opening, and item 9 no longer has a buy
			// button.
			Reign.InAppPurchaseManager.owned = new[] { "win_dur_commanders" };
			shown = game.Do("load shop", "wait 2", "show");
			Assert.Contains("button " + Item + "[4]/Button: $1.29\ntext " + Item + "[4]/Description: 110,000 cash\ntext " + Item + "[4]/OldPriceText: $1.99\ntext " + Item + "[4]/OldPriceCrossed: -----", shown);
			Assert.Contains("button " + Item + "[2]/Button: $0.99\ntext " + Item + "[2]/Description: 30,000 cash\nbutton", shown);
			Assert.Contains("text Sale: Sale!", shown);
			Assert.DoesNotContain("[9]/Button:", shown);
			Assert.Equal(1, PlayerPrefs.GetInt("Upgrade240"));
			game.Do("tap " + Item + "[2]/Button", "wait 1");
			Assert.Contains("ReignBuyAppCallback: win_cash_1_sale Success: False", game.log.ToString());
			Assert.Equal(0, PlayerPrefs.GetInt("Cash"));
			// A failed purchase leaves LastPurchaseDate unset.
			Assert.False(PlayerPrefs.HasKey("LastPurchaseDate"));
		}
	}

	[Fact]
	public void CashInShopFollowsTheCash()
	{
		using (var game = new TestGame())
		{
			PlayerPrefs.SetInt("Cash", 1234);
			Assert.Contains("text Cash: Cash: $1,234", Open(game, "googleplay"));
			PlayerPrefs.SetInt("Cash", 56789);
			// Within a second, the shown cash follows a change made directly in PlayerPrefs.
			Assert.Contains("text Cash: Cash: $56,789", game.Do("wait 1", "show"));
		}
	}

	// A paid purchase grants the shop's amount or item, its button goes, and Escape leads on as the
	// build and difficulty say.
	[Theory]
	[InlineData("googleplay", 4, 9, 110000, "menuGold")]
	[InlineData("pelvito", 3, 8, 55000, "mainmenu")]
	[InlineData("windows", 4, 9, 110000, "menuGold")]
	public void PaidPurchasesGrantCashAndItems(string platform, int cashItem, int commandersItem, int cash, string back)
	{
		using (var game = new TestGame())
		{
			// Listing products in paid makes their purchases succeed.
			OnePF.OpenIAB.paid = AseanDCB.paid = new[] { "cash_3", "commanders" };
			Reign.InAppPurchaseManager.paid = new[] { "win_cash_3", "win_dur_commanders" };
			// Difficulty 1 is what sends Escape to menuGold on the googleplay and windows builds.
			MissionManager.difficulty = 1;
			Assert.Contains(Item + "[" + commandersItem + "]/Description: All commanders", Open(game, platform));
			game.Do("tap " + Item + "[" + cashItem + "]/Button", "tap " + Item + "[" + commandersItem + "]/Button", "wait 1");
			// The granted cash depends on the build: 110000 on googleplay and windows, and 55000
			// on pelvito.
			Assert.Equal(cash, PlayerPrefs.GetInt("Cash"));
			Assert.Equal(1, PlayerPrefs.GetInt("Upgrade243"));
			Assert.DoesNotContain("[" + commandersItem + "]/Button:", game.Do("show"));
			// Only the windows build records LastPurchaseDate.
			Assert.Equal(platform == "windows", PlayerPrefs.HasKey("LastPurchaseDate"));
			Assert.StartsWith("scene " + back + "\n", game.Do("key Escape", "wait 5", "show"));
		}
	}

	// Sale days: the same day as the last sale; else 3 days after it, or 7 after the last sale or
	// purchase once anything was bought; a new player's first sale comes after 3 days.
	[Theory]
	[InlineData(null, null, false)]
	[InlineData(0, null, true)]
	[InlineData(2, null, false)]
	[InlineData(3, null, true)]
	[InlineData(5, 20, false)]
	[InlineData(8, 20, true)]
	[InlineData(10, 6, false)]
	[InlineData(10, 7, true)]
	public void SaleComesDaysAfterTheLastSaleOrPurchase(int? saleDaysAgo, int? purchaseDaysAgo, bool sale)
	{
		using (var game = new TestGame())
		{
			// Dates are stored in the sortable "s" format. For example, a sale 10 days ago with a
			// purchase 6 days ago is not yet a sale day, while a purchase 7 days ago makes it one.
			if (saleDaysAgo != null) PlayerPrefs.SetString("LastSaleDate", DateTime.Now.AddDays(-saleDaysAgo.Value).ToString("s"));
			if (purchaseDaysAgo != null) PlayerPrefs.SetString("LastPurchaseDate", DateTime.Now.AddDays(-purchaseDaysAgo.Value).ToString("s"));
			Assert.Equal(sale, ShopManagerReign.IsSaleNow());
			// On a sale day LastSaleDate becomes today, and otherwise it stays as it was. When no
			// date was stored, it becomes yesterday, which is the ?? 1.
			Assert.Equal(DateTime.Today.AddDays(sale ? 0 : -(saleDaysAgo ?? 1)), DateTime.Parse(PlayerPrefs.GetString("LastSaleDate")).Date);
		}
	}
}
