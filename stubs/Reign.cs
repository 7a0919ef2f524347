// Stand-in for Reign's in-app purchase API, the Windows store billing of ShopManagerReign: a store
// on this machine that sells the products it was handed at their own prices, and nothing unless a
// test marks a product as paid. It answers at once, inside the call.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Reign
{
	public enum InAppPurchaseTypes { NonConsumable, Consumable }
	public enum InAppPurchaseAPIs { MicrosoftStore, BlackBerryWorld, AppleStore, GooglePlay }
	public delegate void InAppPurchaseCreatedCallbackMethod(bool succeeded);

	public class InAppPurchaseID
	{
		public string ID, CurrencySymbol;
		public decimal Price;
		public InAppPurchaseTypes Type;
		public InAppPurchaseID(string id, decimal price, string currencySymbol, InAppPurchaseTypes type)
		{
			ID = id;
			Price = price;
			CurrencySymbol = currencySymbol;
			Type = type;
		}
	}

	public class InAppPurchaseInfo { public string ID, FormattedPrice; }

	public class InAppPurchaseDesc
	{
		public bool Testing;
		public InAppPurchaseID[] Editor_InAppIDs, WinRT_MicrosoftStore_InAppIDs, WP8_MicrosoftStore_InAppIDs, BB10_BlackBerryWorld_InAppIDs, iOS_AppleStore_InAppIDs, Android_GooglePlay_InAppIDs, Android_Amazon_InAppIDs, Android_Samsung_InAppIDs;
		public InAppPurchaseAPIs WinRT_InAppPurchaseAPI, WP8_InAppPurchaseAPI, BB10_InAppPurchaseAPI, iOS_InAppPurchaseAPI, Android_InAppPurchaseAPI;
		public string iOS_AppleStore_SharedSecretKey, Android_GooglePlay_Base64Key, Android_Samsung_ItemGroupID;
	}

	public class InAppPurchaseAPI
	{
		readonly InAppPurchaseID[] ids;
		internal InAppPurchaseAPI(InAppPurchaseID[] ids) { this.ids = ids; }

		public void GetProductInfo(Action<InAppPurchaseInfo[], bool> callback)
		{
			callback(ids.Select(p => new InAppPurchaseInfo { ID = p.ID, FormattedPrice = p.CurrencySymbol + p.Price.ToString("0.00", CultureInfo.InvariantCulture) }).ToArray(), true);
		}

		public void Buy(string inAppID, Action<string, string, bool> callback)
		{
			int i = GetAppIndexForAppID(inAppID);
			bool ok = i != -1 && InAppPurchaseManager.paid.Contains(inAppID);
			if (ok && ids[i].Type == InAppPurchaseTypes.NonConsumable) InAppPurchaseManager.owned = InAppPurchaseManager.owned.Append(inAppID).ToArray();
			callback(inAppID, ok ? Guid.NewGuid().ToString() : string.Empty, ok);
		}

		public void Restore(Action<string, bool> callback)
		{
			foreach (InAppPurchaseID p in ids.Where(p => IsPurchased(p.ID))) callback(p.ID, true);
		}

		public bool IsPurchased(string inAppID) { return InAppPurchaseManager.owned.Contains(inAppID); }
		public int GetAppIndexForAppID(string inAppID) { return Array.FindIndex(ids, p => p.ID == inAppID); }
	}

	public static class InAppPurchaseManager
	{
		// Set by tests only: products whose purchase is paid, and products the player owns.
		public static string[] paid = { }, owned = { };
		public static InAppPurchaseAPI MainInAppAPI;

		// The Windows store's products.
		public static void Init(InAppPurchaseDesc desc, InAppPurchaseCreatedCallbackMethod callback)
		{
			MainInAppAPI = new InAppPurchaseAPI(desc.WinRT_MicrosoftStore_InAppIDs);
			Debug.Log("Reign: " + desc.WinRT_InAppPurchaseAPI + " with " + desc.WinRT_MicrosoftStore_InAppIDs.Length + " products");
			callback(true);
		}
	}
}
