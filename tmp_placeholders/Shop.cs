// PLACEHOLDER (to be replaced): shop SDKs and ShopEvents
using UnityEngine;
using System.Collections.Generic;
public class AseanDCB : MonoBehaviour { public static string cachedCountry = ""; public string GetCountry(){return "";} public delegate void BuyResult(string sku, bool result, string resultExt, string refCode); public static event BuyResult buyResultEvent; public void BuyItem(string msg, string[] codes, string name, string sku){} public void FacebookShare(string t, string d, string l){} }
public class ShopEvents : MonoBehaviour { public bool _isInitialized; }
namespace OnePF { public class Purchase { public string Sku; } public class SkuDetails { public string Sku; public string Price; } public static class OpenIAB { public static void consumeProduct(Purchase p){} } }
namespace Reign {
 public enum InAppPurchaseTypes { Consumable, NonConsumable }
 public enum InAppPurchaseAPIs { MicrosoftStore, BlackBerryWorld, AppleStore, GooglePlay }
 public class InAppPurchaseID { public InAppPurchaseID(string id, decimal price, string currency, InAppPurchaseTypes type){} }
 public class InAppPurchaseInfo { public string ID; public string FormattedPrice; }
 public class InAppPurchaseDesc { public bool Testing; public InAppPurchaseID[] Editor_InAppIDs, WinRT_MicrosoftStore_InAppIDs, WP8_MicrosoftStore_InAppIDs, BB10_BlackBerryWorld_InAppIDs, iOS_AppleStore_InAppIDs, Android_GooglePlay_InAppIDs, Android_Amazon_InAppIDs, Android_Samsung_InAppIDs; public InAppPurchaseAPIs WinRT_InAppPurchaseAPI, WP8_InAppPurchaseAPI, BB10_InAppPurchaseAPI, iOS_InAppPurchaseAPI, Android_InAppPurchaseAPI; public string iOS_AppleStore_SharedSecretKey, Android_GooglePlay_Base64Key, Android_Samsung_ItemGroupID; }
 public delegate void InAppPurchaseCreatedCallbackMethod(bool succeeded);
 public class InAppPurchaseAPI { public void GetProductInfo(System.Action<InAppPurchaseInfo[], bool> cb){} public void Restore(System.Action<string,bool> cb){} public void Buy(string sku, System.Action<string,string,bool> cb){} public bool IsPurchased(string s){return false;} public int GetAppIndexForAppID(string s){return -1;} }
 public static class InAppPurchaseManager { public static InAppPurchaseAPI MainInAppAPI = new InAppPurchaseAPI(); public static void Init(InAppPurchaseDesc d, InAppPurchaseCreatedCallbackMethod cb){} }
}
