/*
 * A Unity shop screen that lists nine in-app purchase items, shows regular or sale prices, and
 * grants rewards by writing PlayerPrefs keys when the Reign purchase API reports a purchase or a
 * restore. Start builds one button per item, waits for the Reign manager to be created, requests
 * store prices with a 20-second timeout, replaces the fallback prices with store-formatted ones,
 * then starts a restore and a coroutine that hides buttons of owned one-time items. Static flags
 * set by the callbacks (reignCreated, reignProductInfoReceived, afterRestoreCallback) are polled
 * by Start and Update. IsSaleNow decides once per process whether sale IDs and prices apply, from
 * dates saved in PlayerPrefs. The arrays price, price_sale, SKU, SKU_sale, SKUname and
 * SKUconsumable are indexed by the same item number and must keep the same length and order.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class ShopManagerReign : MonoBehaviour
{
	public Transform anchor;
	public GameObject buttonPrefab;
	public GameObject waitText;
	public GameObject longEndingBkg;
	public TextMesh longEndingText;
	
	[NonSerialized]
	static ShopManagerReign instance = null;
	
	/// <summary>
	/// When true, IsSaleNow reports a sale without looking at any stored dates.
	/// </summary>
	[NonSerialized]
	public static bool testingSale = false;
	/// <summary>
	/// Minimum whole days between sales while no LastPurchaseDate is stored; salePurchasedDaysDelay
	/// replaces it once a purchase date exists.
	/// </summary>
	[NonSerialized]
	public static int saleNotPurchasedDaysDelay = 3;
	[NonSerialized]
	public static int salePurchasedDaysDelay = 7;
	/// <summary>
	/// Applied to the buy button text only when the sale price differs from the regular one.
	/// </summary>
	[NonSerialized]
	public static Color salePriceColor = new Color(1,1,0,1);
	/// <summary>
	/// Cache for IsSaleNow; being static, the first answer holds for the rest of the process,
	/// across scene reloads.
	/// </summary>
	[NonSerialized]
	static bool checkSaleInitialized = false;
	[NonSerialized]
	static bool isSaleNow = false;
	
	/// <summary>
	/// Fallback display prices, shown until store prices arrive; also parsed to numbers for the
	/// Reign IDs.
	/// </summary>
	string[] price = {
		"1.49",
		"0.99",
		"1.49",
		"1.99",
		"2.49",
		"3.49",
		"1.49",
		"0.99",
		"1.99"
	};		
	/// <summary>
	/// Where a sale price equals the regular price (items 1 and 7), no crossed-out old price is
	/// shown.
	/// </summary>
	string[] price_sale = {
		"0.99",
		"0.99",
		"0.99",
		"1.29",
		"1.49",
		"1.99",
		"0.99",
		"0.99",
		"0.99"
	};
	/// <summary>
	/// Static fields are initialized before instance fields, so these elements take the current
	/// static values; on a first load they lack the "win_" prefix and Awake adds it to both.
	/// </summary>
	string[] SKU = {
		SKU_MAP_1,
		SKU_CASH_1,
		SKU_CASH_2,
		SKU_CASH_3,
		SKU_CASH_4,
		SKU_CASH_5,
		SKU_UPGR,
		SKU_GIN,
		SKU_COMMANDERS
	};	
	string[] SKU_sale = {
		SKU_MAP_1_sale,
		SKU_CASH_1_sale,
		SKU_CASH_2_sale,
		SKU_CASH_3_sale,
		SKU_CASH_4_sale,
		SKU_CASH_5_sale,
		SKU_UPGR_sale,
		SKU_GIN_sale,
		SKU_COMMANDERS_sale
	};
	/// <summary>
	/// Translation keys for Trl; key + "_Descr" is looked up for an optional long description.
	/// </summary>
	string[] SKUname = {
		"tRemoveAd",
		"tCash_1",
		"tCash_2",
		"tCash_3",
		"tCash_4",
		"tCash_5",
		"tCheapUpgrades",
		"tGoldInNormal",
		"tActivateAllCommanders"
	};
	/// <summary>
	/// Only the cash packs (items 1 to 5) are consumable; the sale IDs reuse the same flag per
	/// index.
	/// </summary>
	bool[] SKUconsumable = {	
		false,
		true,
		true,
		true,
		true,
		true,
		false,
		false,
		false	
	};

	
	/// <summary>
	/// Guards ReignInitialize so the manager is initialized at most once per process.
	/// </summary>
	[NonSerialized]
	static bool reignInitialized = false;
	/// <summary>
	/// Set by ReignCreatedCallback whether or not creation succeeded; Start waits on it.
	/// </summary>
	[NonSerialized]
	static bool reignCreated = false;
	[NonSerialized]
	static bool reignProductInfoReceived = false;
	
	/// <summary>
	/// Raised by the restore callback and consumed by Update, which then rechecks every ID.
	/// </summary>
	[NonSerialized]
	static bool afterRestoreCallback = false;
	/// <summary>
	/// Last product list from a successful request; stays null if none arrived.
	/// </summary>
	[NonSerialized]
	static Reign.InAppPurchaseInfo[] receivedPriceInfos = null;
	
	static string	SKU_CASH_1 = "cash_1";
	static string	SKU_CASH_2 = "cash_2";
	static string	SKU_CASH_3 = "cash_3";
	static string	SKU_CASH_4 = "cash_4";
	static string	SKU_CASH_5 = "cash_5";
	static string	SKU_UPGR = "dur_cheap_upgr";
	static string	SKU_GIN = "dur_gold_in_nomal";
	static string	SKU_MAP_1 = "dur_map_pack_1";
	static string	SKU_COMMANDERS = "dur_commanders";
	
	static string	SKU_CASH_1_sale = "cash_1_sale";
	static string	SKU_CASH_2_sale = "cash_2_sale";
	static string	SKU_CASH_3_sale = "cash_3_sale";
	static string	SKU_CASH_4_sale = "cash_4_sale";
	static string	SKU_CASH_5_sale = "cash_5_sale";
	static string	SKU_UPGR_sale = "dur_cheap_upgr_sale";
	static string	SKU_GIN_sale = "dur_gold_in_nomal_sale";
	static string	SKU_MAP_1_sale = "dur_map_pack_1_sale";
	static string	SKU_COMMANDERS_sale = "dur_commanders_sale";

    /// <summary>
    /// Holds the instantiated prefab roots during Start, then is overwritten with their child
    /// "Button" objects once prices are loaded.
    /// </summary>
    GameObject[] button;
	GameObject[] normalPrice;
	GameObject[] normalPriceCrossed;
	/// <summary>
	/// Set by Buy so End shows a three-second "checking purchases" countdown before leaving.
	/// </summary>
	bool longEnd = false;
	bool ending = false;
	
	/// <summary>
	/// Adds "win_" to each static ID and array element that lacks it; the IndexOf check keeps a
	/// scene reload from producing "win_win_", since the statics keep their prefixed values while
	/// the arrays are rebuilt from them.
	/// </summary>
	public void Awake()
	{
		if (SKU_CASH_1.IndexOf("win_") < 0) SKU_CASH_1 = "win_" + SKU_CASH_1;
		if (SKU_CASH_2.IndexOf("win_") < 0) SKU_CASH_2 = "win_" + SKU_CASH_2;
		if (SKU_CASH_3.IndexOf("win_") < 0) SKU_CASH_3 = "win_" + SKU_CASH_3;
		if (SKU_CASH_4.IndexOf("win_") < 0) SKU_CASH_4 = "win_" + SKU_CASH_4;
		if (SKU_CASH_5.IndexOf("win_") < 0) SKU_CASH_5 = "win_" + SKU_CASH_5;
		if (SKU_UPGR.IndexOf("win_") < 0) SKU_UPGR = "win_" + SKU_UPGR;
		if (SKU_GIN.IndexOf("win_") < 0) SKU_GIN = "win_" + SKU_GIN;
		if (SKU_MAP_1.IndexOf("win_") < 0) SKU_MAP_1 = "win_" + SKU_MAP_1;	
		if (SKU_COMMANDERS.IndexOf("win_") < 0) SKU_COMMANDERS = "win_" + SKU_COMMANDERS;		
		for (var i = 0; i < SKU.Length; i++)
			if (SKU[i].IndexOf("win_") < 0) SKU[i] = "win_" + SKU[i];

		if (SKU_CASH_1_sale.IndexOf("win_") < 0) SKU_CASH_1_sale = "win_" + SKU_CASH_1_sale;
		if (SKU_CASH_2_sale.IndexOf("win_") < 0) SKU_CASH_2_sale = "win_" + SKU_CASH_2_sale;
		if (SKU_CASH_3_sale.IndexOf("win_") < 0) SKU_CASH_3_sale = "win_" + SKU_CASH_3_sale;
		if (SKU_CASH_4_sale.IndexOf("win_") < 0) SKU_CASH_4_sale = "win_" + SKU_CASH_4_sale;
		if (SKU_CASH_5_sale.IndexOf("win_") < 0) SKU_CASH_5_sale = "win_" + SKU_CASH_5_sale;
		if (SKU_UPGR_sale.IndexOf("win_") < 0) SKU_UPGR_sale = "win_" + SKU_UPGR_sale;
		if (SKU_GIN_sale.IndexOf("win_") < 0) SKU_GIN_sale = "win_" + SKU_GIN_sale;
		if (SKU_MAP_1_sale.IndexOf("win_") < 0) SKU_MAP_1_sale = "win_" + SKU_MAP_1_sale;	
		if (SKU_COMMANDERS_sale.IndexOf("win_") < 0) SKU_COMMANDERS_sale = "win_" + SKU_COMMANDERS_sale;		
		for (var i = 0; i < SKU_sale.Length; i++)
			if (SKU_sale[i].IndexOf("win_") < 0) SKU_sale[i] = "win_" + SKU_sale[i];
	}

	/// <summary>
	/// Maps both the regular and the sale ID of an item to the same reward. One-time items write
	/// flag keys that CheckButtonsCoroutine detects with HasKey; cash packs add to "Cash", e.g.
	/// cash_3 with 50000 stored gives 160000. An ID matching none of these is only tracked by
	/// analytics.
	/// </summary>
	public static void ProcessPurchase(string sku)
	{
		GameAnalytics.TrackPurchasedItem(sku);
		var pp = sku;
		if (pp == SKU_MAP_1 || pp == SKU_MAP_1_sale)
		{
			PlayerPrefs.SetInt("shopMapPack1", 173);
			PlayerPrefs.SetInt("Upgrade110", 1);
			PlayerPrefs.SetInt("Upgrade170", 1);
			PlayerPrefs.Save();
		}
		else if (pp == SKU_COMMANDERS || pp == SKU_COMMANDERS_sale)
		{
			PlayerPrefs.SetInt("Upgrade240", 1);
			PlayerPrefs.SetInt("Upgrade241", 1);
			PlayerPrefs.SetInt("Upgrade242", 1);
			PlayerPrefs.SetInt("Upgrade243", 1);
			PlayerPrefs.Save();		
		}
		else if (pp == SKU_UPGR || pp == SKU_UPGR_sale)
		{
			PlayerPrefs.SetInt("shopCheapUpgrades", 173);
			PlayerPrefs.Save();
		}
		else if (pp == SKU_GIN || pp == SKU_GIN_sale)
		{
			PlayerPrefs.SetInt("gold_in_normal", 173);
			PlayerPrefs.Save();
		}
		else if (pp == SKU_CASH_1 || pp == SKU_CASH_1_sale)
		{
			PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash")+30000);
			PlayerPrefs.Save();
		}		
		else if (pp == SKU_CASH_2 || pp == SKU_CASH_2_sale)
		{
			PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash")+60000);
			PlayerPrefs.Save();
		}		
		else if (pp == SKU_CASH_3 || pp == SKU_CASH_3_sale)
		{
			PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash")+110000);
			PlayerPrefs.Save();
		}		
		else if (pp == SKU_CASH_4 || pp == SKU_CASH_4_sale)
		{
			PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash")+200000);
			PlayerPrefs.Save();
		}		
		else if (pp == SKU_CASH_5 || pp == SKU_CASH_5_sale)
		{
			PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash")+320000);
			PlayerPrefs.Save();
		}		

	}

	IEnumerator Start()
	{
		instance = this;

		// Must run before the wait on reignCreated below, since it registers the callback that
		// sets that flag.
		ReignInitialize();
		
		longEndingBkg.SetActive(false);
		gameObject.SendMessage("FadeIn", 1);
		
		anchor.localScale = new Vector3 (1, 1, 1);
			
		button = new GameObject[SKU.Length];
		normalPrice = new GameObject[SKU.Length];
		normalPriceCrossed = new GameObject[SKU.Length];
		// Each button is placed dy units below the previous one: item 3 sits at anchor y minus
		// 7.5.
		float dy = 2.5f;
		for (var i = 0; i < SKU.Length; i++)
		{
			button[i] = (GameObject) Instantiate(buttonPrefab, new Vector3(anchor.position.x, anchor.position.y-i*dy, 0), Quaternion.identity);
			Transform but = button[i].transform.Find("Button");
			Button script = (Button)but.GetComponent(typeof(Button));
			script.SetParentFunParam(gameObject, "Buy", i);
			// Fallback price; replaced with the store's formatted price if product info arrives.
			script.SetText("$"+(!IsSaleNow()?price[i]:price_sale[i]));
			
			normalPrice[i] = button[i].transform.Find("OldPriceText").gameObject;
			normalPriceCrossed[i] = button[i].transform.Find("OldPriceCrossed").gameObject;
			// During a sale with a lower price, the regular price is shown beside it, crossed out.
			if (IsSaleNow() && price_sale[i]!=price[i])
			{
				script.textMesh.color = salePriceColor;
				((TextMesh)normalPrice[i].GetComponent(typeof(TextMesh))).text = "$"+price[i];
				normalPrice[i].SetActive(true);
				normalPriceCrossed[i].SetActive(true);
			}
			else
			{
				normalPrice[i].SetActive(false);
				normalPriceCrossed[i].SetActive(false);
			}
			
			but = button[i].transform.Find("ButtonDescr");
			Transform descrExt = button[i].transform.Find("DescriptionExt");
			// The description button appears only when a "_Descr" translation exists; it and the
			// Close button both call ShowDescr with the same index, so each toggles the panel.
			if (Trl.Has(SKUname[i] + "_Descr"))
			{
				but.gameObject.SetActive(true);
				script = (Button)but.GetComponent(typeof(Button));
				script.SetParentFunParam(gameObject, "ShowDescr", i);
				
				but = descrExt.transform.Find("Close");
				script = (Button)but.GetComponent(typeof(Button));
				script.SetParentFunParam(gameObject, "ShowDescr", i);
				
				but = descrExt.transform.Find("Description");
				((TextMesh)but.GetComponent(typeof(TextMesh))).text = Trl.Get(SKUname[i] + "_Descr");
				but.gameObject.SendMessage("TextChanged", SendMessageOptions.DontRequireReceiver);
			}
            else
				but.gameObject.SetActive(false);
				
			descrExt.gameObject.SetActive(false);
            	
			Transform newText = button[i].transform.Find("NewText");
			// The "new" marker stays only on the last item, and only when Platform.pelviTo is
			// false.
			if (i != SKU.Length-1 || Platform.pelviTo)
				newText.gameObject.SetActive(false);
            	
			but = button[i].transform.Find("Description");
			((TextMesh)but.GetComponent(typeof(TextMesh))).text = Trl.Get(SKUname[i]);
            	
			// Buttons stay hidden until the price wait ends, then are parented to the anchor and
			// rescaled together.
			button[i].SetActive(false);
			
			button[i].transform.parent = anchor;
		}
		anchor.gameObject.SendMessage("UpdateScale");

		// No timeout here; progress relies on the creation callback setting reignCreated.
		while (!reignCreated)
			yield return new WaitForSeconds(0.2f);

		reignProductInfoReceived = false;
		// After 20 seconds without a reply, or after a failed request, the fallback prices stay on
		// the buttons.
		var timeoutReign = Time.time + 20.0f;
		ReignRequestProductsInfo();
		while (!reignProductInfoReceived && Time.time < timeoutReign)
			yield return new WaitForSeconds(0.2f);
		
		waitText.SetActive(false);
		// The increment step activates each root, then swaps the array entry for its child
		// "Button", which DisableButton and ShowDescr expect from here on.
		for (var i = 0; i < SKU.Length; button[i]=button[i].transform.Find("Button").gameObject, i++)
			button[i].SetActive(true);
			
		if (receivedPriceInfos != null)
		{
			for (var i = 0; i < SKU.Length; i++)
			{
				for (int c = 0; c < receivedPriceInfos.Length; c++)
				{
					// IDs match case-insensitively. In a sale the regular store price goes to the
					// old-price text and the sale ID's price to the button; otherwise the regular
					// price goes to the button.
					if (String.Equals(receivedPriceInfos[c].ID, SKU[i], StringComparison.CurrentCultureIgnoreCase))
						if (IsSaleNow()) {
							((TextMesh)normalPrice[i].GetComponent(typeof(TextMesh))).text = receivedPriceInfos[c].FormattedPrice;
						} else {
							Button script = (Button)button[i].GetComponent(typeof(Button));
							script.SetText(receivedPriceInfos[c].FormattedPrice);
						}
					if (IsSaleNow() && String.Equals(receivedPriceInfos[c].ID, SKU_sale[i], StringComparison.CurrentCultureIgnoreCase))
					{
						Button script = (Button)button[i].GetComponent(typeof(Button));
						script.SetText(receivedPriceInfos[c].FormattedPrice);
					}
				}
			}
		}

		// Restore starts only after the buttons are live, so its rewards are picked up by Update
		// and the polling coroutine.
		ReignRestore();
		
		StartCoroutine(CheckButtonsCoroutine());
	}
	
	public void OnDestroy()
	{
		instance = null;
	}
	
	public void Update()
	{ 
		// Fires on every frame the key is held; the ending guard in End stops repeat runs.
		if (Input.GetKey(KeyCode.Escape))
            StartCoroutine(End());

		// For each item, grants the reward again for every regular or sale ID the API reports as
		// purchased.
		if (afterRestoreCallback)
		{
			afterRestoreCallback = false;
			
			for (var i = 0; i < SKU.Length; i++)
			{
				if (Reign.InAppPurchaseManager.MainInAppAPI.IsPurchased(SKU[i]))
				{
					Debug.Log(SKU[i] + " -> IsPurchased");
					ProcessPurchase(SKU[i]);
				}
				if (Reign.InAppPurchaseManager.MainInAppAPI.IsPurchased(SKU_sale[i]))
				{
					Debug.Log(SKU_sale[i] + " -> IsPurchased");
					ProcessPurchase(SKU_sale[i]);
				}
			}
		}
	}
	
	/// <summary>
	/// Expects button[i] to be the inner "Button" child, so the old-price objects are hidden
	/// separately.
	/// </summary>
	public void DisableButton(int i)
	{
		button[i].SetActive(false);
		if (IsSaleNow())
		{
			normalPrice[i].SetActive(false);
			normalPriceCrossed[i].SetActive(false);
		}
	}
	
	/// <summary>
	/// Polls every half second; indices 0, 6, 7 and 8 are the one-time items, and the keys match
	/// those written by ProcessPurchase, so reordering the arrays breaks this mapping.
	/// </summary>
	public IEnumerator CheckButtonsCoroutine()
	{	
		while (true)
		{
			if (button[0].activeSelf && PlayerPrefs.HasKey("shopMapPack1"))
				DisableButton(0);
			if (button[6].activeSelf && PlayerPrefs.HasKey("shopCheapUpgrades"))
				DisableButton(6);
			if (button[7].activeSelf && PlayerPrefs.HasKey("gold_in_normal"))
				DisableButton(7);			
			if (button[8].activeSelf && PlayerPrefs.HasKey("Upgrade240"))
				DisableButton(8);
			yield return new WaitForSeconds(0.5f);
		}
	}
	
	/// <summary>
	/// Called through the button with its item index; during a sale the sale ID is bought instead.
	/// </summary>
	public void Buy(int i)
	{
		string pur = (!IsSaleNow()?SKU[i]:SKU_sale[i]);
		GameAnalytics.TrackStartPurchaseItem(pur);
		ReignBuy(pur);
		longEnd = true;
	}
	
	/// <summary>
	/// button[i] is the inner button here, so its parent is the item root that holds
	/// DescriptionExt.
	/// </summary>
	public void ShowDescr(int i)
	{
	    Transform descrExt = button[i].transform.parent.Find("DescriptionExt");
		descrExt.gameObject.SetActive(!descrExt.gameObject.activeSelf);
	}
	
	/// <summary>
	/// With longEnd set, counts down 3, 2, 1 at one second each, then fades, waits half a second
	/// and loads a scene chosen by platform and difficulty.
	/// </summary>
	public IEnumerator End()
	{
		if (ending) yield break;
		ending = true;

		if (longEnd)
		{
			longEndingBkg.SetActive(true);
			for (int i = 3; i > 0; i--)
			{
				longEndingText.text = Trl.Get("tuCheckingPurchases")+"  "+i+"s";
				yield return new WaitForSeconds(1);
			}
		}

		gameObject.SendMessage("FadeOut", 0.55f);
		yield return new WaitForSeconds(0.5f);
		
		if (Platform.pelviTo)
		{
			MainMenu.startOnUpgradesScreen = true;
			Application.LoadLevel("mainmenu");
		}
		else
		if (MissionManager.difficulty > 0)
			Application.LoadLevel("menuGold");
        else
			Application.LoadLevel("menu");
	}

	/// <summary>
	/// A sale is on if LastSaleDate is today's calendar date, or if at least `days` whole days have
	/// passed since the later of the last sale and last purchase. A first run stores yesterday as
	/// LastSaleDate, so diff.Days is 1 and no sale starts. With no purchase and a sale 3 days ago,
	/// 3 &gt;= 3 starts a sale and moves LastSaleDate to now.
	/// </summary>
	public static bool IsSaleNow()
	{
		if (checkSaleInitialized) return isSaleNow;
		checkSaleInitialized = true;
		
		if (testingSale)
		{
			isSaleNow = true;
			return isSaleNow;
		}
		
		int days;
		DateTime lastSaleDateTime, lastPurchaseDateTime;
		DateTime now = System.DateTime.Now;
		TimeSpan diff;
		
		if (PlayerPrefs.HasKey("LastSaleDate"))
		{
			// The stored value is written in the sortable "s" format by this class.
			lastSaleDateTime = DateTime.Parse(PlayerPrefs.GetString("LastSaleDate"));
			if (lastSaleDateTime.Day == now.Day && lastSaleDateTime.Month == now.Month && lastSaleDateTime.Year == now.Year)
			{
				isSaleNow = true;
				return isSaleNow;
			}
		}
		else
		{
			lastSaleDateTime = now.AddDays(-1);
			PlayerPrefs.SetString("LastSaleDate", lastSaleDateTime.ToString("s"));
			PlayerPrefs.Save();
		}

		if (PlayerPrefs.HasKey("LastPurchaseDate"))
		{
		  	days = salePurchasedDaysDelay;
			lastPurchaseDateTime = DateTime.Parse(PlayerPrefs.GetString("LastPurchaseDate"));
			if (DateTime.Compare(lastPurchaseDateTime, lastSaleDateTime) > 0)
				lastSaleDateTime = lastPurchaseDateTime;
		}
		else
			days = saleNotPurchasedDaysDelay;
		
		diff = now-lastSaleDateTime;
		if (diff.Days >= days)
		{
			isSaleNow = true;
			PlayerPrefs.SetString("LastSaleDate", DateTime.Now.ToString("s"));
		}
		else
			isSaleNow = false;
		
		return isSaleNow;
	}
	
	
	
	/// <summary>
	/// Registers 18 IDs: the nine regular items first, then the nine sale items at offset
	/// SKU.Length, each with its parsed price (0 if parsing fails). The same list is given to every
	/// platform store.
	/// </summary>
	public void ReignInitialize()
	{
		if (reignInitialized) return;
		reignInitialized = true;
	
		Reign.InAppPurchaseID[] pids = new Reign.InAppPurchaseID[SKU.Length+SKU_sale.Length];
	
		for (int i = 0; i < SKU.Length; i++)
		{
			float p = 0;
			float.TryParse(price[i], out p);
			pids[i] = new Reign.InAppPurchaseID(SKU[i], ((decimal)p), "$", (!SKUconsumable[i]?Reign.InAppPurchaseTypes.NonConsumable:Reign.InAppPurchaseTypes.Consumable));
		}
		for (int i = 0; i < SKU_sale.Length; i++)
		{
			float p = 0;
			float.TryParse(price_sale[i], out p);
			pids[SKU.Length+i] = new Reign.InAppPurchaseID(SKU_sale[i], ((decimal)p), "$", (!SKUconsumable[i]?Reign.InAppPurchaseTypes.NonConsumable:Reign.InAppPurchaseTypes.Consumable));
		}
		
		Reign.InAppPurchaseDesc iapDesc = new Reign.InAppPurchaseDesc();
		iapDesc.Testing = false;
		iapDesc.Editor_InAppIDs = pids;
		
		// set Windows Runtime (8.1+) in-app purchase API to use during runtime
		iapDesc.WinRT_InAppPurchaseAPI = Reign.InAppPurchaseAPIs.MicrosoftStore;
		// set the Windows Runtime IDs to use along with the store
		iapDesc.WinRT_MicrosoftStore_InAppIDs = pids;
		
		// set Windows Phone 8 in-app purchase API to use during runtime
		iapDesc.WP8_InAppPurchaseAPI = Reign.InAppPurchaseAPIs.MicrosoftStore;
		// set the Windows Phone 8 IDs to use along with the store
		iapDesc.WP8_MicrosoftStore_InAppIDs = pids;
		
		// set BB10 in-app purchase API to use during runtime
		iapDesc.BB10_InAppPurchaseAPI = Reign.InAppPurchaseAPIs.BlackBerryWorld;
		// set the BB10 IDs to use along with the API
		iapDesc.BB10_BlackBerryWorld_InAppIDs = pids;
		
		// set iOS in-app purchase API to use during runtime
		iapDesc.iOS_InAppPurchaseAPI = Reign.InAppPurchaseAPIs.AppleStore;
		// set the iOS IDs to use along with the store
		iapDesc.iOS_AppleStore_InAppIDs = pids;
		// set the iOS shared secret key to use when sending a receipt verification request (used with auto-renewable subscriptions, can remain blank if you're only using regular in-app purchases with Apple)
		iapDesc.iOS_AppleStore_SharedSecretKey = string.Empty;
		
		// set Android in-app purchase API to use during runtime
		iapDesc.Android_InAppPurchaseAPI = Reign.InAppPurchaseAPIs.GooglePlay;
		// set the Android IDs to use along with the Google Play store
		iapDesc.Android_GooglePlay_InAppIDs = pids;
		// set the Android base64 key to use along with the Google Play store
		iapDesc.Android_GooglePlay_Base64Key = string.Empty;
		// set the Android IDs to use along with the Amazon Store
		iapDesc.Android_Amazon_InAppIDs = pids;
		// set the Android IDs to use along with the Samsung Store
		iapDesc.Android_Samsung_InAppIDs = pids;
		// set the Android group ID to use along with the Samsung Store
		iapDesc.Android_Samsung_ItemGroupID = string.Empty;
	
		Reign.InAppPurchaseManager.Init(iapDesc, new Reign.InAppPurchaseCreatedCallbackMethod(ReignCreatedCallback));
	}

	/// <summary>
	/// Static so it can be passed before any instance state is needed; only the shared flag is
	/// touched.
	/// </summary>
	static void ReignCreatedCallback(bool succeeded)
	{
		Debug.Log("InAppPurchaseManager: " + succeeded);
		reignCreated = true;
	}

    void ReignRequestProductsInfo()
	{
		Reign.InAppPurchaseManager.MainInAppAPI.GetProductInfo(ReignProductInfoCallback);
	}
		
	/// <summary>
	/// Prices are kept only on success with a non-null list, but the flag is always set so Start
	/// stops waiting.
	/// </summary>
	void ReignProductInfoCallback(Reign.InAppPurchaseInfo[] priceInfos, bool succeeded)
	{
		Debug.Log("IAP: ReignGetProductsInfo succeeded=" + succeeded + " itemsCount=" + (priceInfos == null ? -1 : priceInfos.Length));
		
		if (succeeded) 
		{
			if (priceInfos != null)
			{
				receivedPriceInfos = priceInfos;
			}
		}
		
		reignProductInfoReceived = true;
	}
		
	void ReignRestore()
	{
		Debug.Log("ReignRestore");
		Reign.InAppPurchaseManager.MainInAppAPI.Restore(ReignRestoreAppsCallback);
	}

	/// <summary>
	/// Grants the reward for each successfully restored ID right away, and raises the flag for the
	/// full recheck in Update.
	/// </summary>
	static void ReignRestoreAppsCallback(string inAppID, bool succeeded)
	{
		Debug.Log("ReignRestoreAppsCallback: " + inAppID + " -> " + succeeded);
		
		int appIndex = Reign.InAppPurchaseManager.MainInAppAPI.GetAppIndexForAppID(inAppID);
		if (appIndex != -1)
			Debug.Log("Restore Status: " + inAppID + ": " + succeeded + " Index: " + appIndex);
		
		if (succeeded)
			ProcessPurchase(inAppID);

		afterRestoreCallback = true;
	}
		
	void ReignBuy(string sku)
	{
		Debug.Log("ReignBuy " + sku);		
		Reign.InAppPurchaseManager.MainInAppAPI.Buy(sku, ReignBuyAppCallback);
	}

	/// <summary>
	/// A successful purchase records LastPurchaseDate, which moves IsSaleNow to the purchased delay
	/// from the next process start, since the current answer is cached.
	/// </summary>
	void ReignBuyAppCallback(string inAppID, string receipt, bool succeeded)
	{
		int appIndex = Reign.InAppPurchaseManager.MainInAppAPI.GetAppIndexForAppID(inAppID);
		Debug.Log("ReignBuyAppCallback: " + inAppID + " Success: " + succeeded + " Index: " + appIndex + " receipt: " + receipt);
		
		if (succeeded)
		{
			PlayerPrefs.SetString("LastPurchaseDate", DateTime.Now.ToString("s"));
			ProcessPurchase(inAppID);
		}
	}
}
