/*
 * Wraps the Android in-app purchase plugin. init attaches the handlers and loads the store. The
 * setup callback then requests product details, and a successful retrieval consumes any tech-point
 * products still owned before marking the store ready. A purchase goes through OnProductPurchased,
 * which consumes the SKU; OnProductConsumed then credits SherRayn or technical points to the save
 * data and saves. All members are static, so callers use the class without an instance.
 */
using UnityEngine;

public class BillingManager : MonoBehaviour
{

	public const string SHERRAYN_X_1  = "SHERRAYN_X_1";
	public const string SHERRAYN_X_5  = "SHERRAYN_X_5";

    public const string TECH_POINT_X_1000 = "technical_point";
    public const string TECH_POINT_X_2200 = "technical_point_2";
    public const string TECH_POINT_X_3600 = "technical_point_3";

    public const string COINS_BOOST  = "coins_bonus";

    public const string TEST_SHIP  =  "TEST_SHIP";

	private static bool _isInited = false;
    /// <summary>
    /// Set once the purchase, consume and setup handlers are attached and the store load has been
    /// requested; later init calls skip straight to a product-details request.
    /// </summary>
    private static bool ListnersAdded;

    public static void init() 
	{
        if(ListnersAdded)
        {
            // OnRetrieveProductsFinised removes itself each time it runs, so it has to be added
            // again before every new request.
            AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinised;
            AndroidInAppPurchaseManager.instance.RetrieveProducDetails(); 
            
            return;
        }


		AndroidInAppPurchaseManager.ActionProductPurchased   += OnProductPurchased;
		AndroidInAppPurchaseManager.ActionProductConsumed    += OnProductConsumed;
		
		//Connection to Billing service extablished
		AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected; 	




		// The handlers are attached before this call, so they are in place when the plugin raises
		// its setup event.
		AndroidInAppPurchaseManager.instance.LoadStore("YOUR_BASE64_ENCODED_PUBLIC_KEY");
		ListnersAdded = true;



	}
    public static void purchase(string SKU)
    {
        AndroidInAppPurchaseManager.instance.Purchase(SKU);

	}
    public static void consume(string SKU)
    {
        AndroidInAppPurchaseManager.instance.Consume(SKU);
    }
    /// <summary>
    /// True only after product details were retrieved successfully; Billing reads it to switch the
    /// shop objects.
    /// </summary>
    public static bool isInited 
	{
		get {
			return _isInited;	
		}
	}





	/// <summary>
	/// Only starts consumption of each consumable SKU; the reward comes later in
	/// OnProcessingConsumeProduct, after consumption succeeds. TEST_SHIP is left unconsumed, and
	/// unknown SKUs do nothing.
	/// </summary>
	private static void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase) 
	{
		switch(purchase.SKU)
		{
	        case SHERRAYN_X_1: consume(SHERRAYN_X_1);break;
	        case SHERRAYN_X_5: consume(SHERRAYN_X_5);break;

	        case TECH_POINT_X_1000: consume(TECH_POINT_X_1000);break;
	        case TECH_POINT_X_2200: consume(TECH_POINT_X_2200);break;
	        case TECH_POINT_X_3600: consume(TECH_POINT_X_3600);break;

	        case TEST_SHIP: break;
		}
	}

	/// <summary>
	/// Credits by SKU: for example, SHERRAYN_X_5 adds 5 SherRayn and TECH_POINT_X_2200 adds 2200
	/// technical points with a success alert. Save data is written for every consumed SKU,
	/// including ones that match no case.
	/// </summary>
	private static void OnProcessingConsumeProduct(GooglePurchaseTemplate purchase) 
	{
		switch(purchase.SKU)
		{
            case SHERRAYN_X_1: SaveLoadManager.addSherRayn(1); break;
            case SHERRAYN_X_5: SaveLoadManager.addSherRayn(5); break;

            case TECH_POINT_X_1000:
                SaveLoadManager.addTechnicalPoint(1000);
                GameManager.showAlert("TP 1000 "+Localization.Get("ID_PURCHASE_SUCCESS"));
                break;
            case TECH_POINT_X_2200:
                SaveLoadManager.addTechnicalPoint(2200);
                GameManager.showAlert("TP 2200 "+Localization.Get("ID_PURCHASE_SUCCESS"));
                break;
            case TECH_POINT_X_3600:
                SaveLoadManager.addTechnicalPoint(3600);
                GameManager.showAlert("TP 3600 "+Localization.Get("ID_PURCHASE_SUCCESS"));
                break;

		}


        SaveLoadManager.SaveSaveData();
        return;
	}


	/// <summary>
	/// An OK result goes on to consumption. A user cancel and response -1005 are passed over
	/// silently; any other response shows the localized IAP error alert.
	/// </summary>
	private static void OnProductPurchased(BillingResult result) {	
		//Change UI according to the result
		if(result.response == BillingResult.BILLING_RESPONSE_RESULT_OK) 
		{
			OnProcessingPurchasedProduct(result.purchase);
		} 
        else if(result.response == BillingResult.BILLING_RESPONSE_RESULT_USER_CANCELED)
        {
        }
        else if(result.response == -1005)
        {
        }
        else
        {
            GameManager.showAlert(Localization.Get("ID_IAP_ERROR"));

        }
        


	}

	/// <summary>
	/// A failed consumption shows a native message with the response code and text, and no reward
	/// is credited.
	/// </summary>
	private static void OnProductConsumed(BillingResult result) {
		//product is consumed. 
        if (result.isSuccess) 
		{
			OnProcessingConsumeProduct(result.purchase);
		} 
		else 
		{
            AndroidMessage.Create ("Product Cousume Failed", result.response.ToString() +" " + result.message);
		}
	}




	/// <summary>
	/// Runs once because it unsubscribes itself; only a successful setup goes on to request product
	/// details, so a failed setup leaves isInited false.
	/// </summary>
	private static void OnBillingConnected(BillingResult result) 
	{
		AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected; 
		
		if(result.isSuccess) 
		{
			AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinised;
			AndroidInAppPurchaseManager.instance.RetrieveProducDetails(); 
		} 

	}


	/// <summary>
	/// Also removes itself; isInited becomes true only on success, after UpdateStoreData has run.
	/// </summary>
	private static void OnRetrieveProductsFinised(BillingResult result) {
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinised;
		
		if(result.isSuccess) 
		{
			UpdateStoreData();
			_isInited = true;
		} 
		
	}



	/// <summary>
	/// Consumes tech-point products that the inventory still lists as purchased, so their reward is
	/// credited through OnProductConsumed once retrieval succeeds. SherRayn SKUs are not checked
	/// here.
	/// </summary>
	private static void UpdateStoreData()
	{
		if(AndroidInAppPurchaseManager.instance.Inventory.IsProductPurchased(BillingManager.TECH_POINT_X_1000))
			BillingManager.consume(BillingManager.TECH_POINT_X_1000);
		
		if(AndroidInAppPurchaseManager.instance.Inventory.IsProductPurchased(BillingManager.TECH_POINT_X_2200))
			BillingManager.consume(BillingManager.TECH_POINT_X_2200);
		
		if(AndroidInAppPurchaseManager.instance.Inventory.IsProductPurchased(BillingManager.TECH_POINT_X_3600))
			BillingManager.consume(BillingManager.TECH_POINT_X_3600);
	}


}
