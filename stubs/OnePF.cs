// Stand-in for OpenIAB (namespace OnePF), the Android in-app billing plugin that ShopEvents drives:
// a store on this machine that knows the skus mapped to it but no prices, and sells nothing unless
// a test marks a sku as paid. Its events fire at once, inside the call that causes them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace OnePF
{
	public class Options { }
	public class Purchase { public string Sku; }
	public class SkuDetails { public string Sku; public string Price; }

	public class Inventory
	{
		internal List<SkuDetails> skus;
		internal List<Purchase> purchases;
		public List<SkuDetails> GetAllAvailableSkus() { return skus; }
		public List<Purchase> GetAllPurchases() { return purchases; }
	}

	public static class OpenIAB_Android { public const string STORE_GOOGLE = "com.google.play"; }

	public static class OpenIABEventManager
	{
		public static event Action billingSupportedEvent;
		public static event Action<Inventory> queryInventorySucceededEvent;
		public static event Action<Purchase> purchaseSucceededEvent;
		public static event Action<string> purchaseFailedEvent;

		internal static void BillingSupported() { if (billingSupportedEvent != null) billingSupportedEvent(); }
		internal static void InventoryQueried(Inventory i) { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(i); }
		internal static void Purchased(Purchase p) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(p); }
		internal static void PurchaseFailed(string e) { if (purchaseFailedEvent != null) purchaseFailedEvent(e); }
	}

	public static class OpenIAB
	{
		// Set by tests only: skus whose purchase is paid, and skus the player's account owns.
		public static string[] paid = { }, owned = { };
		static Dictionary<string, string> mapped = new Dictionary<string, string>();

		public static void mapSku(string sku, string storeName, string storeSku)
		{
			mapped = new Dictionary<string, string>(mapped) { [sku] = storeSku };
		}

		public static void init(Options options)
		{
			Debug.Log("OpenIAB: billing bound, " + mapped.Count + " skus mapped");
			OpenIABEventManager.BillingSupported();
		}

		// Details for the mapped skus asked for (this store has no prices) and the owned ones.
		public static void queryInventory(string[] skus)
		{
			var known = skus.Where(mapped.ContainsKey).ToList();
			OpenIABEventManager.InventoryQueried(new Inventory {
				skus = known.Select(s => new SkuDetails { Sku = s, Price = string.Empty }).ToList(),
				purchases = known.Where(s => owned.Contains(mapped[s])).Select(s => new Purchase { Sku = s }).ToList() });
		}

		public static void purchaseProduct(string sku)
		{
			Debug.Log("OpenIAB: purchase " + sku);
			if (!mapped.ContainsKey(sku) || !paid.Contains(mapped[sku])) { OpenIABEventManager.PurchaseFailed("not paid: " + sku); return; }
			owned = owned.Append(mapped[sku]).ToArray();
			OpenIABEventManager.Purchased(new Purchase { Sku = sku });
		}

		public static void consumeProduct(Purchase purchase)
		{
			Debug.Log("OpenIAB: consume " + purchase.Sku);
			owned = owned.Where(s => s != mapped[purchase.Sku]).ToArray();
		}

		public static void unbindService() { Debug.Log("OpenIAB: billing unbound"); }
	}
}
