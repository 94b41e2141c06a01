// Stands in for Stan's iOS Native plug-in: StoreKit in-app purchases (IOSInAppPurchaseManager, ISN_Result,
// ISN_Error, IOSStoreKitResult, IOSStoreKitRestoreResult, IOSStoreKitVerificationResponse, InAppPurchaseState)
// and IOSNativePopUpManager. The store loads the product ids the game adds; every purchase answers unpaid
// (a Failed transaction) unless the host's own MarkPaid(productId) paid for it first. Pop-ups show nothing.
using System;
using System.Collections.Generic;

public enum InAppPurchaseState
{
	Purchased,
	Restored,
	Deferred,
	Failed
}

public class ISN_Error
{
	private int _code;
	private string _description;

	public ISN_Error(int code, string description)
	{
		_code = code;
		_description = description;
	}

	public int Code { get { return _code; } }
	public string Description { get { return _description; } }
}

public class ISN_Result
{
	private bool _isSucceeded;
	private ISN_Error _error;

	public ISN_Result(bool isSucceeded)
	{
		_isSucceeded = isSucceeded;
	}

	public ISN_Result(ISN_Error error)
	{
		_isSucceeded = false;
		_error = error;
	}

	public bool IsSucceeded { get { return _isSucceeded; } }
	public ISN_Error Error { get { return _error; } }
}

public class IOSStoreKitResult : ISN_Result
{
	private string _productIdentifier;
	private InAppPurchaseState _state;

	public IOSStoreKitResult(string productIdentifier, InAppPurchaseState state) : base(true)
	{
		_productIdentifier = productIdentifier;
		_state = state;
	}

	public IOSStoreKitResult(string productIdentifier, ISN_Error error) : base(error)
	{
		_productIdentifier = productIdentifier;
		_state = InAppPurchaseState.Failed;
	}

	public string ProductIdentifier { get { return _productIdentifier; } }
	public InAppPurchaseState State { get { return _state; } }
}

public class IOSStoreKitRestoreResult
{
}

public class IOSStoreKitVerificationResponse
{
}

public class IOSInAppPurchaseManager : ISN_Singleton<IOSInAppPurchaseManager>
{
	public static event Action<ISN_Result> OnStoreKitInitComplete = delegate { };
	public static event Action<IOSStoreKitResult> OnTransactionComplete = delegate { };
	public static event Action<IOSStoreKitRestoreResult> OnRestoreComplete = delegate { };
	public static event Action<IOSStoreKitVerificationResponse> OnVerificationComplete = delegate { };

	// stand-in only: the product ids the game asked the store for
	public readonly List<string> ProductIds = new List<string>();
	private readonly List<string> _paid = new List<string>();

	public void AddProductId(string productId)
	{
		if (!ProductIds.Contains(productId))
		{
			ProductIds.Add(productId);
		}
	}

	// stand-in only: the test pays for one purchase of productId
	public void MarkPaid(string productId)
	{
		_paid.Add(productId);
	}

	/// <summary>
	/// Always succeeds at once without asking StoreKit, which can fail to load the products.
	/// </summary>
	public void LoadStore()
	{
		OnStoreKitInitComplete(new ISN_Result(true));
	}

	public void BuyProduct(string productId)
	{
		if (!_paid.Remove(productId))
		{
			OnTransactionComplete(new IOSStoreKitResult(productId, new ISN_Error(0, "Not paid.")));
			return;
		}
		OnTransactionComplete(new IOSStoreKitResult(productId, InAppPurchaseState.Purchased));
	}
}

public class IOSNativePopUpManager
{
	public static void showMessage(string title, string message)
	{
	}
}
