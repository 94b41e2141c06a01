/*
 * Tests in-app purchases on Android and iOS. Products are listed by the store and shown by
 * ShopItem and its detail dialog, and technical points are credited and saved only once a purchase
 * is marked paid. Each test gets a fresh data path and loaded save, a HUD root, and a GameManager
 * whose alert prefab has a Message label, so Alerts can read every open alert's text.
 * SavedTechnicalPoint resets the engine and loads again, so it reads what was written to the save
 * rather than the value in memory.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using static SceneObjects;

// The shop. The billing stand-in answers every purchase unpaid unless the test itself marks it paid.
public class ShopTests
{
	public ShopTests()
	{
		EngineHost.Reset();
		// A fresh data path before Load means each test starts from a new save with no technical
		// points.
		SaveLoadTests.FreshDataPath();
		SaveLoadTests.Load();
		GameObject managers = new GameObject("Managers");
		new GameObject("HUDRoot").AddComponent<HUDRoot>();
		GameObject alert = EngineHost.CreatePrefab("AlertDialog");
		alert.AddComponent<AlertDialog>();
		Child(alert, "Message").AddComponent<UILabel>();
		managers.AddComponent<GameManager>().AlertDialogPrefab = alert;
	}

	// the alert dialogs shown so far, by message
	static string[] Alerts()
	{
		return Array.ConvertAll(UnityEngine.Object.FindObjectsOfType<AlertDialog>(), a => a.MessageLabel.text);
	}

	static int SavedTechnicalPoint()
	{
		EngineHost.Reset();
		SaveLoadTests.Load();
		return SaveLoadManager.getTechnicalPoint();
	}

	[Fact]
	public void TheStoreListsItsProductsAndCreditsTPOnlyForAPaidPurchase()
	{
		// The products are registered before the Billing object starts, so its initialisation
		// finds them when it fills the item.
		AndroidInAppPurchaseManager.instance.AddProduct(BillingManager.TECH_POINT_X_1000, "TP 1000", "1000 technical points", "$0.99");
		AndroidInAppPurchaseManager.instance.AddProduct(BillingManager.TECH_POINT_X_2200, "TP 2200", "2200 technical points", "$1.99");
		GameObject shop = new GameObject("Shop");
		GameObject loading = new GameObject("Loading");
		// The shop starts inactive, so seeing it active after the step shows that Billing's
		// initialisation switched it on.
		shop.SetActive(false);
		GameObject detail = EngineHost.CreatePrefab("ShopItemDetail");
		ShopItemDetailDialog dialog = detail.AddComponent<ShopItemDetailDialog>();
		dialog.Title = Label(detail, "Title");
		dialog.Description = Label(detail, "Description");
		dialog.Price = Label(detail, "Price");
		ShopItem item = Child(shop, "Item").AddComponent<ShopItem>();
		item.ProductID = BillingManager.TECH_POINT_X_1000;
		item.TitleLabel = Label(item.gameObject, "Title");
		item.PriceLabel = Label(item.gameObject, "Price");
		item.DetailDialogPrefab = detail;

		Billing billing = new GameObject("Billing").AddComponent<Billing>();
		billing.objectToEnbaleOnInit = new[] { shop };
		billing.objectToDisableOnInit = new[] { loading };
		// One step runs Billing's start: the store reports initialised, the listed objects are
		// toggled and the item takes its product's title and price.
		EngineHost.Step();

		Assert.True(BillingManager.isInited);
		Assert.True(shop.activeSelf);
		Assert.False(loading.activeSelf);
		Assert.Equal("TP 1000", item.TitleLabel.text);
		Assert.Equal("$0.99", item.PriceLabel.text);

		// Touching the item instantiates the detail dialog prefab, filled with the product's
		// description and price.
		item.touch();
		ShopItemDetailDialog shown = UnityEngine.Object.FindObjectOfType<ShopItemDetailDialog>();
		Assert.Equal("1000 technical points", shown.Description.text);
		Assert.Equal("$0.99", shown.Price.text);

		shown.Purchase();                 // unpaid
		EngineHost.Step();
		Assert.Equal(0, SaveLoadManager.getTechnicalPoint());
		// The failed purchase raises exactly one alert with the localised IAP error and credits
		// nothing.
		Assert.Equal(new[] { Localization.Get("ID_IAP_ERROR") }, Alerts());

		AndroidInAppPurchaseManager.instance.MarkPaid(BillingManager.TECH_POINT_X_1000);
		shown.Purchase();
		EngineHost.Step();
		Assert.Equal(1000, SaveLoadManager.getTechnicalPoint());
		// A paid purchase is credited and then consumed, so the product no longer shows as
		// purchased in the inventory.
		Assert.False(AndroidInAppPurchaseManager.instance.Inventory.IsProductPurchased(BillingManager.TECH_POINT_X_1000));   // consumed
		Assert.Contains("TP 1000 " + Localization.Get("ID_PURCHASE_SUCCESS"), Alerts());
		// Reloading returns 1000, which shows the credit was saved as well as added.
		Assert.Equal(1000, SavedTechnicalPoint());
	}

	[Fact]
	public void TheIOSStoreCreditsTPOnlyForAPaidPurchase()
	{
		IOSBillingManager.init();
		Assert.True(IOSBillingManager.IsInit);
		// Initialisation registers the 3600 point product with the iOS purchase manager.
		Assert.Contains(IOSBillingManager.TECH_POINT_X_3600, IOSInAppPurchaseManager.Instance.ProductIds);

		IOSBillingManager.purchase(IOSBillingManager.TECH_POINT_X_3600);      // unpaid
		EngineHost.Step();
		Assert.Equal(0, SaveLoadManager.getTechnicalPoint());
		Assert.Equal(new[] { "Not paid." }, Alerts());

		IOSInAppPurchaseManager.Instance.MarkPaid(IOSBillingManager.TECH_POINT_X_3600);
		IOSBillingManager.purchase(IOSBillingManager.TECH_POINT_X_3600);
		// No step comes before this check, so the paid iOS purchase is credited inside the
		// purchase call itself.
		Assert.Equal(3600, SaveLoadManager.getTechnicalPoint());
		Assert.Equal(3600, SavedTechnicalPoint());
	}
}
