/*
 * Runs an in-app store screen. Start creates one button row per product and keeps the rows hidden,
 * then starts the billing component on the same GameObject through SendMessage. It waits for that
 * component and then for an inventory reply (at most 20 seconds) before showing the rows and
 * hiding one-time products already owned. SKU, price and SKUname are parallel arrays: index i in
 * each, in button, and in the integer given to Buy and ShowDescr all mean the same product.
 * Purchases arrive in ProcessPurchase, which writes rewards to PlayerPrefs, and Escape runs End,
 * which leaves the scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShopManager : MonoBehaviour {


		public Transform anchor;
		public GameObject buttonPrefab; 
		public GameObject waitText;
		public GameObject longEndingBkg;
		public TextMesh longEndingText;
		
		public GameObject pelviToSwitchShop;
		public TextMesh pelviToSwitchShopText;
		
		private string SKU_CASH_1 = "cash_1";
		private string SKU_CASH_2 = "cash_2";
		private string SKU_CASH_3 = "cash_3";
		private string SKU_CASH_4 = "cash_4";
		private string SKU_CASH_5 = "cash_5";
		private string SKU_UPGR = "cheap_upgr";
		private string SKU_GIN = "gold_in_nomal";
		private string SKU_MAP_1 = "map_pack_1";
		private string SKU_COMMANDERS = "commanders";
		
		
	   /// <summary>
	   /// Placeholder labels shown until ReceivedSkuDetails replaces them with store prices;
	   /// entries must follow SKU order.
	   /// </summary>
	   private string[] price = new string[] {"1.49", "0.99", "1.49", "1.99", "2.49" , "3.49" , "1.49" , "0.99" , "1.99"};
	   private string[] SKU;
	   /// <summary>
	   /// Translation keys; the same key with "_Descr" appended holds the optional long
	   /// description.
	   /// </summary>
	   private string[] SKUname = new string[] {"tRemoveAd", "tCash_1", "tCash_2", "tCash_3", "tCash_4" , "tCash_5",  "tCheapUpgrades", "tGoldInNormal", "tActivateAllCommanders" }; 
	   private GameObject[] button;
	   /// <summary>
	   /// Set by ReceivedSkuDetails; Start stops waiting for inventory once it is true.
	   /// </summary>
	   private bool receivedInventory;
	   /// <summary>
	   /// Set once Buy starts a purchase, so End shows its countdown before leaving.
	   /// </summary>
	   private bool longEnd = false;
	   /// <summary>
	   /// Update starts End on every frame while Escape is held, so this flag lets only the first
	   /// run go on.
	   /// </summary>
	   private bool ending = false;

		public ShopManager() {
			// Built here because field initializers cannot read other instance fields. The order
			// fixes indices: 0 map pack, 1 to 5 cash packs, 6 cheap upgrades, 7 gold, 8
			// commanders. CheckButtonsCoroutine and the NewText check depend on these positions.
			SKU = new string[] {SKU_MAP_1, SKU_CASH_1, SKU_CASH_2, SKU_CASH_3, SKU_CASH_4 , SKU_CASH_5,  SKU_UPGR  , SKU_GIN ,  SKU_COMMANDERS};
		}

		/// <summary>
		/// One-time products only set flag keys, which this class checks with HasKey. Cash packs
		/// add to Cash, save, then consume the item so it can be bought again; for example, Cash
		/// 5000 plus cash_3 gives 115000. Any other SKU is only tracked.
		/// </summary>
		public virtual void ProcessPurchase(OnePF.Purchase item) {
		GameAnalytics.TrackPurchasedItem(item.Sku);
		
		if (item.Sku == SKU_MAP_1) {
			PlayerPrefs.SetInt("shopMapPack1", 173);
			PlayerPrefs.SetInt("Upgrade110", 1);
			PlayerPrefs.SetInt("Upgrade170", 1);
		} else if (item.Sku == SKU_COMMANDERS) {
			PlayerPrefs.SetInt("Upgrade240", 1);
			PlayerPrefs.SetInt("Upgrade241", 1);
			PlayerPrefs.SetInt("Upgrade242", 1);
			PlayerPrefs.SetInt("Upgrade243", 1);
		} else if (item.Sku == SKU_UPGR) {
			PlayerPrefs.SetInt("shopCheapUpgrades", 173);
		} else if (item.Sku == SKU_GIN) {
			PlayerPrefs.SetInt("gold_in_normal", 173);
		} else if (item.Sku == SKU_CASH_1) {
			PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") + 30000);
			// The credit is written to disk before the store is told the item is consumed.
			PlayerPrefs.Save ();
			OnePF.OpenIAB.consumeProduct(item);
		} else if (item.Sku == SKU_CASH_2) {
			PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") + 60000);
			PlayerPrefs.Save ();
			OnePF.OpenIAB.consumeProduct(item);
		} else if (item.Sku == SKU_CASH_3) {
			PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") + 110000);
			PlayerPrefs.Save ();
			OnePF.OpenIAB.consumeProduct(item);
		} else if (item.Sku == SKU_CASH_4) {
			PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") + 200000);
			PlayerPrefs.Save ();
			OnePF.OpenIAB.consumeProduct(item);
		} else if (item.Sku == SKU_CASH_5) {
			PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") + 320000);
			PlayerPrefs.Save ();
			OnePF.OpenIAB.consumeProduct(item);
		}	
	}
	
	
public virtual void SwitchShopType() {
    // Reloading the shop scene runs Start again with the flag cleared.
    Platform.pelviToGoogleShop = false;
    Application.LoadLevel("shop");
}



		public virtual IEnumerator Start() {
			// The switch banner is handled only when it is assigned and Platform.pelviTo is true;
			// it appears for six country codes, compared case-insensitively.
			if (pelviToSwitchShop) {
        if (Platform.pelviTo) {
            if (String.Equals(AseanDCB.cachedCountry, "id", System.StringComparison.OrdinalIgnoreCase) || String.Equals(AseanDCB.cachedCountry, "my", System.StringComparison.OrdinalIgnoreCase) || String.Equals(AseanDCB.cachedCountry, "sg", System.StringComparison.OrdinalIgnoreCase) || String.Equals(AseanDCB.cachedCountry, "lk", System.StringComparison.OrdinalIgnoreCase) || String.Equals(AseanDCB.cachedCountry, "ph", System.StringComparison.OrdinalIgnoreCase) || String.Equals(AseanDCB.cachedCountry, "th", System.StringComparison.OrdinalIgnoreCase)) {
                 
                 
                  Debug.Log("cachedCountry=" + AseanDCB.cachedCountry);
                 
                if (String.Equals(AseanDCB.cachedCountry, "id", System.StringComparison.OrdinalIgnoreCase)) {
                    pelviToSwitchShopText.text = Trl.Get("tSwitchShopID");
                } else if (String.Equals(AseanDCB.cachedCountry, "my", System.StringComparison.OrdinalIgnoreCase)) {
                    pelviToSwitchShopText.text = Trl.Get("tSwitchShopMY");
                } else if (String.Equals(AseanDCB.cachedCountry, "sg", System.StringComparison.OrdinalIgnoreCase)) {
                    pelviToSwitchShopText.text = Trl.Get("tSwitchSopSG");
                } else if (String.Equals(AseanDCB.cachedCountry, "lk", System.StringComparison.OrdinalIgnoreCase)) {
                    pelviToSwitchShopText.text = Trl.Get("tSwitchShopLK");
                } else if (String.Equals(AseanDCB.cachedCountry, "ph", System.StringComparison.OrdinalIgnoreCase)) {
                    pelviToSwitchShopText.text = Trl.Get("tSwitchShopPH");
                } else if (String.Equals(AseanDCB.cachedCountry, "th", System.StringComparison.OrdinalIgnoreCase)) {
                    pelviToSwitchShopText.text = Trl.Get("tSwitchShopTH");
                } else {
                    pelviToSwitchShopText.text = Trl.Get("tSwitchShopMY");
                }
                pelviToSwitchShop.SetActive(true);
            } else {
                pelviToSwitchShop.SetActive(false);
            }
        }
    }
			
			longEndingBkg.SetActive(false);
			SendMessage("FadeIn", 1);

			anchor.localScale = new Vector3 (1,1,1);

			// dyi counts the rows used so far, and each row sits 2.5 units below the last. When
			// pelviTo is true the map pack does not advance dyi, so cash_1 takes its slot: the map
			// pack and cash_1 both sit at offset 0 and cash_2 at -2.5.
			button  = new GameObject[SKU.Length];
			float dy = 2.5f;
			int dyi = 0;
			int i;
			for (i = 0; i < SKU.Length; i++) {

				// Each product is registered with the billing component before Init is sent.
				SendMessage("AddSku", SKU[i]);

				button[i] = (GameObject)UnityEngine.GameObject.Instantiate(buttonPrefab, new Vector3(anchor.position.x, anchor.position.y - dyi * dy, 0), UnityEngine.Quaternion.identity);
				
				if (!Platform.pelviTo || SKU[i] != SKU_MAP_1) dyi++;
				
				Transform but = button[i].transform.Find("Button");
				Button script = (Button)but.GetComponent(typeof(Button));
				script.SetParentFunParam(gameObject, "Buy", i);
				script.SetText("$" + price[i]);
				
				Transform descrExt = button[i].transform.Find("DescriptionExt");
				
				but = button[i].transform.Find("ButtonDescr");
				// The info button and expanded panel are wired only when a "_Descr" translation
				// exists; both toggle the same panel.
				if (Trl.Has(SKUname[i] + "_Descr")) {
					but.gameObject.SetActive(true);
					script	=  (Button)but.GetComponent(typeof(Button));
					script.SetParentFunParam(gameObject, "ShowDescr", i);

					but = descrExt.transform.Find("Close");
					script	=  (Button)but.GetComponent(typeof(Button));
					script.SetParentFunParam(gameObject, "ShowDescr", i);
					
					but = descrExt.transform.Find("Description");
					((TextMesh)but.GetComponent(typeof(TextMesh))).text = Trl.Get(SKUname[i] + "_Descr");
					but.gameObject.SendMessage("TextChanged", SendMessageOptions.DontRequireReceiver);
				} else {
					but.gameObject.SetActive(false);
				}
				descrExt.gameObject.SetActive(false);
				
				
				
				Transform newText = button[i].transform.Find("NewText");
				// The NewText badge stays only on index 8, the commanders pack, and never when
				// pelviTo is true.
				if (i != 8 || Platform.pelviTo) newText.gameObject.SetActive(false);
				
				but				=	  button[i].transform.Find("Description");
				((TextMesh)but.GetComponent(typeof(TextMesh))).text = Trl.Get(SKUname[i]);
				
				// Rows are placed in world coordinates, then parented so the anchor's UpdateScale
				// applies to them.
				button[i].SetActive(false);
				button[i].transform.parent = anchor;
			}
			
			anchor.gameObject.SendMessage("UpdateScale");
			
			SendMessage("Init");
			// There is no timeout here; this polls every 0.2 s until the component reports it is
			// initialised.
			while (!((ShopEvents)gameObject.GetComponent(typeof(ShopEvents)))._isInitialized) {
				yield return new WaitForSeconds(0.2f);
			}
			
			SendMessage("QueryInventory", SKU);
			
			// After 20 seconds the rows are shown anyway, keeping the placeholder prices.
			float timeOut = Time.time + 20;
			while (!receivedInventory && Time.time <  timeOut) { 
				yield return new WaitForSeconds(0.2f);
			
			}
			
			waitText.SetActive(false);
			for (i  = 0; i < SKU.Length; i++) {
				
				// With pelviTo true the map pack row stays hidden, matching the layout above.
				if (!Platform.pelviTo || SKU[i] != SKU_MAP_1) button[i].SetActive(true);
				// From here on, button[i] is the inner Button child, not the row. ShowDescr and
				// CheckButtonsCoroutine work on that child.
				button[i]	=		    button[i].transform.Find("Button").gameObject;
			}
			StartCoroutine(CheckButtonsCoroutine());
		}
		
		/// <summary>
		/// Each returned SKU is matched case-insensitively to its index, and the store's formatted
		/// price replaces the placeholder. The null and length checks cover a reply that arrives
		/// before Start has made the array.
		/// </summary>
		public virtual void ReceivedSkuDetails(List<OnePF.SkuDetails> skus) {
			receivedInventory = true;
		
			foreach (OnePF.SkuDetails item in skus) {
				for (int i = 0; i < SKU.Length; i++)
					if (String.Equals(SKU[i], item.Sku, System.StringComparison.OrdinalIgnoreCase) 
						&& button != null && i < button.Length) {
						Transform but = button[i].transform.Find("Button");
						Button script = (Button)but.GetComponent(typeof(Button));
						script.SetText(item.Price);
						break;
					}
			}
		}
		


public virtual void Update () { 
    if (Input.GetKey (KeyCode.Escape))
    {
        StartCoroutine(End());
    }
}
		
		/// <summary>
		/// Runs for the life of the scene, every 0.5 s. It hides a one-time product's button once
		/// its flag key exists, including right after a purchase made in this session.
		/// </summary>
		public virtual IEnumerator CheckButtonsCoroutine() {
			while(true) {
				if (button[0].activeSelf && PlayerPrefs.HasKey("shopMapPack1")) button[0].SetActive(false);
				if (button[6].activeSelf && PlayerPrefs.HasKey("shopCheapUpgrades")) button[6].SetActive(false);
				if (button[7].activeSelf && PlayerPrefs.HasKey("gold_in_normal")) button[7].SetActive(false);
				if (button[8].activeSelf && PlayerPrefs.HasKey("Upgrade240")) button[8].SetActive(false);
				yield return new WaitForSeconds (0.5F);
			}
		}
		
		public virtual void Buy(int i) {
			GameAnalytics.TrackStartPurchaseItem(SKU[i]);
		SendMessage("BuySku", SKU[i]);
		longEnd = true;
	}
	
	public virtual void ShowDescr(int i) {
		// button[i] is the inner Button here, so its parent is the row that holds DescriptionExt.
		Transform descrExt = button[i].transform.parent.Find("DescriptionExt");
		descrExt.gameObject.SetActive(!descrExt.gameObject.activeSelf);
	
	}

	public virtual IEnumerator End() {
		if (ending) yield break;
		ending = true;
		if (longEnd) {
			longEndingBkg.SetActive(true);
			// Shows 3s, 2s and 1s, one second each, before leaving.
			for (int i = 3; i>0; i--) {
				longEndingText.text = Trl.Get("tuCheckingPurchases") + "  " + i + "s";
				yield return new WaitForSeconds(1.0f);

			}
			
			
		}
		// Fades out, waits 0.5 s and sends Deinit to the billing component. It then loads the
		// scene chosen by platform and by difficulty.
		SendMessage("FadeOut", 0.55f);
		yield return new WaitForSeconds(0.5f);
				SendMessage("Deinit");

		if (Platform.pelviTo) {
			MainMenu.startOnUpgradesScreen = true;
			Application.LoadLevel("mainmenu");
		} else if (MissionManager.difficulty > 0)
			Application.LoadLevel("menuGold");
		else
			Application.LoadLevel("menu");

	}
	/// <summary>
	/// Copies the current Platform.pelviTo value, so the flag is cleared when pelviTo is false.
	/// </summary>
	public static void SetMainMenuStartOnUpgradesScreeen(){
		MainMenu.startOnUpgradesScreen = Platform.pelviTo;
	}
}
