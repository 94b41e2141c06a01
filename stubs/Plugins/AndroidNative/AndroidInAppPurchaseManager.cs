// Stands in for Stan's Android Native plug-in: Google Play in-app billing (AndroidInAppPurchaseManager,
// AndroidInventory, BillingResult, GooglePurchaseTemplate, GoogleProductTemplate).
// The store connects and lists the products the host adds. Every purchase answers unpaid (a failed
// BillingResult) unless the host's own MarkPaid(SKU) paid for it first; no licence key is made or checked.
// Results are delivered at once, through the plug-in's static actions.
using System;
using System.Collections.Generic;

public class BillingResult
{
	public const int BILLING_RESPONSE_RESULT_OK = 0;
	public const int BILLING_RESPONSE_RESULT_USER_CANCELED = 1;

	private int _response;
	private string _message;
	private GooglePurchaseTemplate _purchase;

	public BillingResult(int response, string message, GooglePurchaseTemplate purchase = null)
	{
		_response = response;
		_message = message;
		_purchase = purchase;
	}

	public int response { get { return _response; } }
	public string message { get { return _message; } }
	public GooglePurchaseTemplate purchase { get { return _purchase; } }
	public bool isSuccess { get { return _response == BILLING_RESPONSE_RESULT_OK; } }
}

public class GooglePurchaseTemplate
{
	public string SKU;
}

public class GoogleProductTemplate
{
	public string SKU { get; private set; }
	public string Title { get; private set; }
	public string Description { get; private set; }
	public string LocalizedPrice { get; private set; }

	internal GoogleProductTemplate(string sku, string title, string description, string localizedPrice)
	{
		SKU = sku;
		Title = title;
		Description = description;
		LocalizedPrice = localizedPrice;
	}
}

public class AndroidInventory
{
	private readonly List<GoogleProductTemplate> _products = new List<GoogleProductTemplate>();
	internal readonly List<GooglePurchaseTemplate> Purchases = new List<GooglePurchaseTemplate>();

	public List<GoogleProductTemplate> Products { get { return _products; } }

	// bought and not yet consumed
	public bool IsProductPurchased(string SKU)
	{
		return Purchases.Exists(p => p.SKU == SKU);
	}
}

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager>
{
	private const int BILLING_RESPONSE_RESULT_ERROR = 6;
	private const int BILLING_RESPONSE_RESULT_ITEM_NOT_OWNED = 8;

	public static Action<BillingResult> ActionBillingSetupFinished = delegate { };
	public static Action<BillingResult> ActionRetrieveProducsFinished = delegate { };
	public static Action<BillingResult> ActionProductPurchased = delegate { };
	public static Action<BillingResult> ActionProductConsumed = delegate { };

	private readonly AndroidInventory _inventory = new AndroidInventory();
	private readonly List<GoogleProductTemplate> _offered = new List<GoogleProductTemplate>();
	private readonly List<string> _paid = new List<string>();

	public AndroidInventory Inventory { get { return _inventory; } }

	// stand-in only: a product the store offers (listed by the next RetrieveProducDetails)
	public void AddProduct(string SKU, string title, string description, string localizedPrice)
	{
		_offered.RemoveAll(p => p.SKU == SKU);
		_offered.Add(new GoogleProductTemplate(SKU, title, description, localizedPrice));
	}

	// stand-in only: the test pays for one purchase of SKU
	public void MarkPaid(string SKU)
	{
		_paid.Add(SKU);
	}

	public void LoadStore(string base64EncodedPublicKey)
	{
		ActionBillingSetupFinished(new BillingResult(BillingResult.BILLING_RESPONSE_RESULT_OK, "Setup successful."));
	}

	public void RetrieveProducDetails()
	{
		_inventory.Products.Clear();
		_inventory.Products.AddRange(_offered);
		ActionRetrieveProducsFinished(new BillingResult(BillingResult.BILLING_RESPONSE_RESULT_OK, "Products retrieved."));
	}

	public void Purchase(string SKU)
	{
		if (!_paid.Remove(SKU))
		{
			ActionProductPurchased(new BillingResult(BILLING_RESPONSE_RESULT_ERROR, "Not paid."));
			return;
		}
		GooglePurchaseTemplate purchase = new GooglePurchaseTemplate();
		purchase.SKU = SKU;
		_inventory.Purchases.Add(purchase);
		ActionProductPurchased(new BillingResult(BillingResult.BILLING_RESPONSE_RESULT_OK, "Purchase successful.", purchase));
	}

	public void Consume(string SKU)
	{
		GooglePurchaseTemplate purchase = _inventory.Purchases.Find(p => p.SKU == SKU);
		if (purchase == null)
		{
			ActionProductConsumed(new BillingResult(BILLING_RESPONSE_RESULT_ITEM_NOT_OWNED, "Item not owned."));
			return;
		}
		_inventory.Purchases.Remove(purchase);
		ActionProductConsumed(new BillingResult(BillingResult.BILLING_RESPONSE_RESULT_OK, "Consumed.", purchase));
	}
}
