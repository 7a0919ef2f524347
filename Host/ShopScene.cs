// The shop scene: the manager that the platform flags pick, on the camera with the fader; the item
// that it copies for each product (a prefab); the waiting and purchase-checking texts, the PelviTo
// button that switches between the carrier's and the Google shop, the cash and the sale badge.
using UnityEngine;

public static partial class Scenes
{
	static void Shop()
	{
		GameObject camera = Camera();
		Transform anchor = Make("Shop", null).transform;
		anchor.gameObject.AddComponent<MUI_Anchor>();
		Transform item = Make("Item", null).transform;
		Button("Button", item, string.Empty, null, null);
		Button("ButtonDescr", item, "?", null, null);
		Transform descr = Make("DescriptionExt", item).transform;
		Button("Close", descr, "X", null, null);
		Text("Description", descr, string.Empty).gameObject.AddComponent<MUI_setup_TextArea>();
		Text("NewText", item, Trl.Get("tShopNew"));
		Text("Description", item, string.Empty);
		Text("OldPriceText", item, string.Empty).gameObject.SetActive(false);
		Text("OldPriceCrossed", item, "-----").gameObject.SetActive(false);
		GameObject prefab = Engine.Prefab(item.gameObject);
		GameObject wait = Text("Wait", null, Trl.Get("tLoading")).gameObject;
		GameObject checking = Make("LongEnding", null);
		TextMesh checkingText = Text("Text", checking.transform, string.Empty);
		Button switchShop = Button("SwitchShop", null, "tSwitchShopGoogle", camera, "SwitchShopType");
		switchShop.gameObject.SetActive(false);
		if (Platform.win)
		{
			ShopManagerReign m = camera.AddComponent<ShopManagerReign>();
			m.anchor = anchor; m.buttonPrefab = prefab; m.waitText = wait; m.longEndingBkg = checking; m.longEndingText = checkingText;
		}
		else if (Platform.pelviTo && !Platform.pelviToGoogleShop)
		{
			ShopManagerPelviTo m = camera.AddComponent<ShopManagerPelviTo>();
			m.anchor = anchor; m.buttonPrefab = prefab; m.waitText = wait; m.longEndingBkg = checking; m.longEndingText = checkingText;
			m.aseanDCB = Make("AseanDCB", null).AddComponent<AseanDCB>();
			m.pelviToSwitchShop = switchShop.gameObject;
		}
		else
		{
			ShopManager m = camera.AddComponent<ShopManager>();
			camera.AddComponent<ShopEvents>();
			m.anchor = anchor; m.buttonPrefab = prefab; m.waitText = wait; m.longEndingBkg = checking; m.longEndingText = checkingText;
			m.pelviToSwitchShop = switchShop.gameObject;
			m.pelviToSwitchShopText = switchShop.textMesh;
		}
		Text("Cash", null, string.Empty).gameObject.AddComponent<CashInShop>();
		Text("Sale", null, Trl.Get("tShopSale")).gameObject.AddComponent<ShowIfSale>();
	}
}
