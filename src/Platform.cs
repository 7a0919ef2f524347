using UnityEngine;

/// <summary>
/// Build flags: the store and the carrier-billing variant that this build was made for. The host
/// sets them from its option, as each build's player settings did.
/// </summary>
public static class Platform
{
	public static bool amazon = false;
	public static bool win = false;
	public static bool pelviTo = false;
	public static bool pelviToGooglePlay = false;
	// Set by the shops' SwitchShopType: a PelviTo player who chose the Google Play shop.
	public static bool pelviToGoogleShop = false;
}
