// Stand-in for AseanDCB, the carrier billing plugin of the PelviTo build (payment through the phone
// bill in south-east Asia): the country comes from this machine's region setting, and a bill is
// not paid unless a test marks the sku as paid. Sharing to Facebook prints what it would share.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class AseanDCB : MonoBehaviour
{
	public delegate void BuyResult(string sku, bool result, string resultExt, string resultReferenceCode);
	public static event BuyResult buyResultEvent;
	public static string cachedCountry = string.Empty;
	// Set by tests only: skus whose bill is paid.
	public static string[] paid = { };

	public string GetCountry()
	{
		return cachedCountry = RegionInfo.CurrentRegion.TwoLetterISORegionName.ToLower();
	}

	// The price codes are the item's price in each country's currency; the message is shown once paid.
	public void BuyItem(string boughtMessage, string[] priceCodes, string itemName, string sku)
	{
		Debug.Log("AseanDCB: bill " + itemName + " (" + sku + ") in " + cachedCountry + ", price codes " + string.Join(" ", priceCodes));
		bool paidNow = paid.Contains(sku);
		if (paidNow) Debug.Log("AseanDCB: " + boughtMessage);
		if (buyResultEvent != null) buyResultEvent(sku, paidNow, paidNow ? "paid" : "not paid", paidNow ? Guid.NewGuid().ToString("N") : string.Empty);
	}

	public void FacebookShare(string title, string description, string link)
	{
		Debug.Log("AseanDCB: share on Facebook: " + title + " | " + description + " | " + link);
	}
}
