/*
 * Runs a shop screen that sells items through AseanDCB, with prices chosen by the country it
 * reports. Start builds one button per SKU index, shows only those with a price text, then starts
 * a poll that hides one-time items already recorded in PlayerPrefs. Buy sends the request, and the
 * static buyResultEvent handler passes successful results to ProcessPurchase, which writes the
 * reward to PlayerPrefs. The buying and longEnd flags make End show a countdown before it leaves
 * the scene.
 */
using UnityEngine;
using System.Collections;

public class ShopManagerPelviTo : MonoBehaviour {
	public Transform anchor;
	public GameObject buttonPrefab;
	public GameObject waitText;
	public GameObject longEndingBkg;
	public TextMesh longEndingText;
	public AseanDCB aseanDCB;
	public GameObject pelviToSwitchShop;

	/// <summary>
	/// All per-item arrays are parallel and share one index, nine entries each, and the button
	/// callbacks pass that index back to Buy and ShowDescr.
	/// </summary>
	string[] SKU = new string[]{ SKU_MAP_1, SKU_CASH_1, SKU_CASH_2, SKU_CASH_3, SKU_CASH_4, SKU_CASH_5, SKU_UPGR, SKU_GIN, SKU_COMMANDERS };
	string[] SKUname = new string[]{ "tRemoveAd", "tCash_1", "tCash_2", "tCash_3", "tCash_4", "tCash_5", "tCheapUpgrades", "tGoldInNormal", "tActivateAllCommanders" };
	string[] SKUPelviToBoughtMsg = new string[]{ "tRemoveAd_PelviToBought", "tCash_1_PelviToBought", "tCash_2_PelviToBought", "tCash_3_PelviToBought", "tCash_4_PelviToBought", "tCash_5_PelviToBought", "tCheapUpgrades_PelviToBought", "tGoldInNormal_PelviToBought", "tActivateAllCommanders_PelviToBought" };

	/// <summary>
	/// An empty price keeps that item's button hidden and takes no row in the layout. Index 0 is
	/// empty in every table, so its button is never shown.
	/// </summary>
	string[] priceTextMalaysia = new string[]{ "", "RM 1", "RM 2", "RM 3", "RM 4", "RM 5", "RM 2", "RM 1", "RM 3" };
	string[] priceTextIndonesia = new string[]{ "", "IDR 2.000", "IDR 3.000", "IDR 5.000", "IDR 10.000", "IDR 15.000", "IDR 3.000", "IDR 2.000", "IDR 5.000" };
	string[] priceTextPhilippines = new string[]{ "", "", "PHP 10", "", "PHP 20", "", "PHP 10", "PHP 10", "PHP 20" };
	string[] priceTextSingapore = new string[]{ "", "", "", "SGD 3", "SGD 4", "SGD 5", "SGD 4", "SGD 3", "SGD 5" };
	string[] priceTextSriLanka = new string[]{ "", "LKR. 50", "LKR. 100", "LKR. 150", "LKR. 200", "LKR. 250", "LKR. 200", "LKR. 150", "LKR. 250" };
	string[] priceTextThailand = new string[]{ "", "", "THB 10", "", "THB 20", "", "THB 10", "THB 10", "THB 20" };

	/// <summary>
	/// One row per SKU index, handed whole to AseanDCB.BuyItem for that item.
	/// </summary>
	string[][] priceCodes = new string[][] {
		new string[]{ "", "", "", "", "", "" },
		new string[]{ "100", "2000", "10", "3", "50", "10" },
		new string[]{ "200", "3000", "10", "3", "100", "10" },
		new string[]{ "300", "5000", "10", "3", "150", "10" },
		new string[]{ "400", "10000", "20", "4", "200", "20" },
		new string[]{ "500", "15000", "20", "5", "250", "20" },
		new string[]{ "200", "3000", "10", "4", "200", "10" },
		new string[]{ "100", "2000", "10", "3", "150", "10" },
		new string[]{ "300", "5000", "20", "5", "250", "20" }
	};
	
	bool[] SKUconsumable = new bool[]{ false, true, true, true, true, true, false, false, false };

	GameObject[] button;
	string[] priceText;
	bool longEnd;
	bool ending;
	bool buying;

	const string SKU_CASH_1 = "cash_1";
	const string SKU_CASH_2 = "cash_2";
	const string SKU_CASH_3 = "cash_3";
	const string SKU_CASH_4 = "cash_4";
	const string SKU_CASH_5 = "cash_5";
	const string SKU_UPGR = "cheap_upgr";
	const string SKU_GIN = "gold_in_nomal";
	const string SKU_MAP_1 = "map_pack_1";
	const string SKU_COMMANDERS = "commanders";

	/// <summary>
	/// Grants a SKU's reward by writing PlayerPrefs keys and saving at once, while an unknown SKU
	/// is only tracked. CheckButtonsCoroutine watches some of these keys to hide bought items.
	/// </summary>
	public static void ProcessPurchase(string sku) { // "static" for launching from other managers
		GameAnalytics.TrackPurchasedItem(sku);
		switch(sku) {
		case SKU_MAP_1:
			PlayerPrefs.SetInt("shopMapPack1",173);
			PlayerPrefs.SetInt("Upgrade110",1);
			PlayerPrefs.SetInt("Upgrade170",1);
			PlayerPrefs.Save();
			break;
		case SKU_COMMANDERS:
			PlayerPrefs.SetInt("Upgrade240",1);
			PlayerPrefs.SetInt("Upgrade241",1);
			PlayerPrefs.SetInt("Upgrade242",1);
			PlayerPrefs.SetInt("Upgrade243",1);
			PlayerPrefs.Save();
			break;
		case SKU_UPGR:
			PlayerPrefs.SetInt("shopCheapUpgrades",173);
			PlayerPrefs.Save();
			break;
		case SKU_GIN:
			PlayerPrefs.SetInt("gold_in_normal",173);
			PlayerPrefs.Save();
			break;
		case SKU_CASH_1:
			// Cash packs add to the stored total: 15000 on top of 40000 stores 55000.
			PlayerPrefs.SetInt("Cash",PlayerPrefs.GetInt("Cash")+15000);
			PlayerPrefs.Save();
			break;
		case SKU_CASH_2:
			PlayerPrefs.SetInt("Cash",PlayerPrefs.GetInt("Cash")+30000);
			PlayerPrefs.Save();
			break;
		case SKU_CASH_3:
			PlayerPrefs.SetInt("Cash",PlayerPrefs.GetInt("Cash")+55000);
			PlayerPrefs.Save();
			break;
		case SKU_CASH_4:
			PlayerPrefs.SetInt("Cash",PlayerPrefs.GetInt("Cash")+125000);
			PlayerPrefs.Save();
			break;			
		case SKU_CASH_5:
			PlayerPrefs.SetInt("Cash",PlayerPrefs.GetInt("Cash")+250000);
			PlayerPrefs.Save();
			break;			
		}
	}
	
	/// <summary>
	/// For keys containing Cash, only the first amount found in the checked order is rewritten, and
	/// every occurrence of it is replaced, so a text with 60 becomes 30, matching the 30000
	/// ProcessPurchase grants.
	/// </summary>
	public string TranslateChangedCash(string trl) {
		string s = Trl.Get(trl);
		if(trl.IndexOf("Cash")>=0) {
				     if(s.IndexOf("30")>=0) s = s.Replace("30","15");
			else if(s.IndexOf("60")>=0) s = s.Replace("60","30");
			else if(s.IndexOf("110")>=0) s = s.Replace("110","55");
			else if(s.IndexOf("200")>=0) s = s.Replace("200","125");
			else if(s.IndexOf("320")>=0) s = s.Replace("320","250");
		}
		return s;
	}

	public void SwitchShopType() {

		Platform.pelviToGoogleShop = true;
    	Application.LoadLevel("shop");

	}

	public IEnumerator Start() {

		if(pelviToSwitchShop) pelviToSwitchShop.SetActive(Platform.pelviToGooglePlay);

		longEndingBkg.SetActive(false);

		gameObject.SendMessage("FadeIn",1);

		anchor.localScale = new Vector3(1,1,1);

		yield return null;

		string country = aseanDCB.GetCountry();
		country = country.ToLower();
		DevConsole.Log("ShopTT: country="+country);

		// The code is compared in lower case, and any unlisted country falls back to the Malaysian
		// prices.
		switch(country) {
		case "id":
			priceText = priceTextIndonesia;
			break;
		case "my":
			priceText = priceTextMalaysia;
			break;
		case "sg":
			priceText = priceTextSingapore;
			break;
		case "lk":
			priceText = priceTextSriLanka;
			break;
		case "ph":
			priceText = priceTextPhilippines;
			break;
		case "th":
			priceText = priceTextThailand;
			break;
		default:
			priceText = priceTextMalaysia;
			break;
		}

		button = new GameObject[SKU.Length];
		
		// dyi counts only priced buttons, so each priced button sits 2.5 units below the previous
		// one. With Singapore prices, indices 0 to 3 all sit at offset 0 and index 4 at -2.5.
		float dy = 2.5f;
		int dyi = 0;
		for(int i=0;i<SKU.Length;i++) {
			button[i] = (GameObject)Instantiate(buttonPrefab,new Vector3(anchor.position.x,anchor.position.y-dyi*dy,0),Quaternion.identity);
			if(priceText[i].Length>0) dyi++;
			Transform but = button[i].transform.Find("Button");
			Button script = (Button)but.GetComponent(typeof(Button));
			script.SetParentFunParam(gameObject,"Buy",i);
			script.SetText(priceText[i]);
			
			but = button[i].transform.Find("ButtonDescr");
			Transform descrExt = button[i].transform.Find("DescriptionExt");
			if(Trl.Has(SKUname[i]+"_Descr")) {
				but.gameObject.SetActive(true);
				script = (Button)but.GetComponent(typeof(Button));
				script.SetParentFunParam(gameObject,"ShowDescr",i);
				but = descrExt.transform.Find("Close");
				script = (Button)but.GetComponent(typeof(Button));
				script.SetParentFunParam(gameObject,"ShowDescr",i);
				but = descrExt.transform.Find("Description");
				((TextMesh)but.GetComponent(typeof(TextMesh))).text = Trl.Get(SKUname[i]+"_Descr");
				but.gameObject.SendMessage("TextChanged",SendMessageOptions.DontRequireReceiver);
			} else but.gameObject.SetActive(false);
			descrExt.gameObject.SetActive(false);
			
			Transform newText = button[i].transform.Find("NewText");
			// The NewText marker stays visible only for index 8, and only when Platform.pelviTo is
			// false.
			if(i != 8 || Platform.pelviTo) {
				newText.gameObject.SetActive(false);
			}
			
			but = button[i].transform.Find("Description");
			((TextMesh)but.GetComponent(typeof(TextMesh))).text = TranslateChangedCash(SKUname[i]);
			
			button[i].SetActive(false);
			
			button[i].transform.parent = anchor;
		}
		
		anchor.gameObject.SendMessage("UpdateScale");
		
		yield return new WaitForSeconds(1f);
		
		waitText.SetActive(false);
		
		for(int i=0;i<SKU.Length;i++) {
			if(priceText[i].Length==0) {
				continue;
			}
			button[i].SetActive(true);
			// From here button[i] holds the child Button for priced items, and ShowDescr depends
			// on this when it goes to the parent. Unpriced entries keep the hidden root.
			button[i] = button[i].transform.Find("Button").gameObject;
		}
		
		StartCoroutine(CheckButtonsCoroutine());
		
	}
	
	/// <summary>
	/// The event is static, so OnDisable removes the handler again and a disabled or destroyed shop
	/// stops receiving results.
	/// </summary>
	public void OnEnable() {
		AseanDCB.buyResultEvent += AseanBuyResultEvent;
	}
	
	public void OnDisable() {
		AseanDCB.buyResultEvent -= AseanBuyResultEvent;
	}
	
	/// <summary>
	/// Holding Escape starts End every frame, and the ending flag lets only the first run proceed.
	/// </summary>
	public void Update() {
		if(Input.GetKey(KeyCode.Escape)) StartCoroutine(End());
	}
	
	/// <summary>
	/// Polls every half second for keys written by ProcessPurchase and hides each owned one-time
	/// item. Cash packs are never hidden.
	/// </summary>
	public IEnumerator CheckButtonsCoroutine() {
		while(true) {
			if(button[0].activeSelf && PlayerPrefs.HasKey("shopMapPack1")) button[0].SetActive(false);
			if(button[6].activeSelf && PlayerPrefs.HasKey("shopCheapUpgrades")) button[6].SetActive(false);
			if(button[7].activeSelf && PlayerPrefs.HasKey("gold_in_normal")) button[7].SetActive(false);
			if(button[8].activeSelf && PlayerPrefs.HasKey("Upgrade240")) button[8].SetActive(false);
			yield return new WaitForSeconds(0.5f);
		}
	}
	
	/// <summary>
	/// longEnd stays true for the rest of the scene, so leaving shows at least the three-second
	/// check after any purchase attempt.
	/// </summary>
	public void Buy(int i) {
		AseanDCBBuy(i);

		longEnd = true;
	}
	
	/// <summary>
	/// Both the description button and its Close button call this with the same index, toggling the
	/// extended text.
	/// </summary>
	public void ShowDescr(int i) {
		Transform descrExt = button[i].transform.parent.Find("DescriptionExt");
		descrExt.gameObject.SetActive(!descrExt.gameObject.activeSelf);
	}
	
	/// <summary>
	/// If a purchase was attempted, a countdown runs before leaving: five seconds while a result is
	/// pending, otherwise three.
	/// </summary>
	public IEnumerator End() {
		if(ending) yield break;
		ending = true;
		if(longEnd || buying) {
			longEndingBkg.SetActive(true);
			int waitTime = buying ? 5 : 3;
			for(int i=waitTime;i>0;i--) {
				longEndingText.text = Trl.Get("tuCheckingPurchases")+"  "+i+"s";
				yield return new WaitForSeconds(1f);
				// If the result arrives during a five-second countdown, i is clamped to 3 and then
				// decremented, so the display jumps from 5 or 4 straight to 2.
				if(waitTime==5 && !buying && i>3) i = 3;
			}
		}
		gameObject.SendMessage("FadeOut",0.55f);
		yield return new WaitForSeconds(0.5f);
		if(Platform.pelviTo) {
			MainMenu.startOnUpgradesScreen = true;
			Application.LoadLevel("mainmenu");
		} else if(MissionManager.difficulty>0) Application.LoadLevel("menuGold");
		else Application.LoadLevel("menu");
	}
	
	/// <summary>
	/// Marks a purchase pending, then sends the translated confirmation text, the price row, the
	/// translated name and the SKU.
	/// </summary>
	void AseanDCBBuy(int i) {
		GameAnalytics.TrackStartPurchaseItem(SKU[i]);
		DevConsole.Log("AseanBuy "+SKU[i]);
		buying = true;
		aseanDCB.BuyItem(TranslateChangedCash(SKUPelviToBoughtMsg[i]),priceCodes[i],TranslateChangedCash(SKUname[i]),SKU[i]);
	}
	
	/// <summary>
	/// Clears the pending flag whatever the outcome and grants the item only on success. resultExt
	/// and the reference code are only logged.
	/// </summary>
	void AseanBuyResultEvent(string sku, bool result, string resultExt, string resultReferenceCode) {
		DevConsole.Log("AseanBuyResultEvent "+sku+" "+result +" "+resultExt+" "+resultReferenceCode);
		buying = false;
		if(result) ProcessPurchase(sku);
	}
	
}
