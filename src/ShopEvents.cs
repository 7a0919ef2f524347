/*
 * Bridges OpenIAB billing to the shop scripts on this object. OnEnable subscribes the four
 * handlers and OnDisable removes them. Query results go on by SendMessage as ReceivedSkuDetails,
 * and every purchase goes on as ProcessPurchase. An owned purchase found by a query takes the same
 * path as a new one. BillingSupported sets _isInitialized.
 */
using UnityEngine;
using System.Collections.Generic;
using OnePF;

public class ShopEvents : MonoBehaviour {

	public bool _isInitialized = false;

	void OnEnable() {
		OpenIABEventManager.billingSupportedEvent += BillingSupported;
		OpenIABEventManager.queryInventorySucceededEvent += QueryInventorySucceeded;
		OpenIABEventManager.purchaseSucceededEvent += PurchaseSucceeded;
		OpenIABEventManager.purchaseFailedEvent += PurchaseFailed;
	}

	/// <summary>
	/// The events are static, so the handlers are removed here; otherwise a disabled shop would
	/// still be called.
	/// </summary>
	void OnDisable() {
		OpenIABEventManager.billingSupportedEvent -= BillingSupported;
		OpenIABEventManager.queryInventorySucceededEvent -= QueryInventorySucceeded;
		OpenIABEventManager.purchaseSucceededEvent -= PurchaseSucceeded;
		OpenIABEventManager.purchaseFailedEvent -= PurchaseFailed;
	}

	void AddSku(string sku) {
		// Each sku is mapped to the Google store under its own name.
		OpenIAB.mapSku(sku, OpenIAB_Android.STORE_GOOGLE, sku);
	}

	void Init() {
		OpenIAB.init(new Options());
	}

	void QueryInventory(string[] skus) {
		OpenIAB.queryInventory(skus);
	}

	void BuySku(string sku) {
		OpenIAB.purchaseProduct(sku);
	}

	void Deinit() {
		OpenIAB.unbindService();
	}

	void BillingSupported() {
		_isInitialized = true;
	}

	// Only the details that carry a price go back, so the shop's own prices stay for the others.
	void QueryInventorySucceeded(Inventory inventory) {
		List<SkuDetails> priced = inventory.GetAllAvailableSkus().FindAll(s => !string.IsNullOrEmpty(s.Price));
		SendMessage("ReceivedSkuDetails", priced);
		foreach (Purchase p in inventory.GetAllPurchases()) SendMessage("ProcessPurchase", p);
	}

	void PurchaseSucceeded(Purchase purchase) {
		SendMessage("ProcessPurchase", purchase);
	}

	void PurchaseFailed(string error) {
		Debug.Log("ShopEvents: purchase failed: " + error);
	}
}
