/*
 * Drives the iOS StoreKit plugin for three technical-point products. init registers the product
 * ids and event handlers once, then asks the store to load on every call. A successful StoreKit
 * init sets IsInit, which Billing reads to switch the shop objects. Purchased or restored
 * transactions credit the points, show an alert and save; failed ones show an error message chosen
 * by the error code.
 */
using UnityEngine;

public class IOSBillingManager : MonoBehaviour {

    public const string TECH_POINT_X_1000 = "technical_point";
    public const string TECH_POINT_X_2200 = "technical_point_2";
    public const string TECH_POINT_X_3600 = "technical_point_3";
    

    /// <summary>
    /// Guards the one-time registration, so repeated init calls do not add the product ids or
    /// handlers twice.
    /// </summary>
    private static bool IsInitialized = false;
    /// <summary>
    /// Public readiness flag, set only when the StoreKit init callback reports success.
    /// </summary>
    public static bool IsInit = false;
    public static void init() 
    {
        if(!IsInitialized)
        {
            ISN_Singleton<IOSInAppPurchaseManager>.Instance.AddProductId(TECH_POINT_X_1000);
            ISN_Singleton<IOSInAppPurchaseManager>.Instance.AddProductId(TECH_POINT_X_2200);
            ISN_Singleton<IOSInAppPurchaseManager>.Instance.AddProductId(TECH_POINT_X_3600);
            



            IOSInAppPurchaseManager.OnVerificationComplete += HandleOnVerificationComplete;

            IOSInAppPurchaseManager.OnStoreKitInitComplete += OnStoreKitInitComplete;
            IOSInAppPurchaseManager.OnTransactionComplete += OnTransactionComplete;
            IOSInAppPurchaseManager.OnRestoreComplete += OnRestoreComplete;


            





            IsInitialized = true;
        }


        // Outside the guard, so every init call asks the store to load again.
        ISN_Singleton<IOSInAppPurchaseManager>.Instance.LoadStore();



    }
    public static void purchase(string productId)
    {
        ISN_Singleton<IOSInAppPurchaseManager>.Instance.BuyProduct(productId);
        
    }
    /// <summary>
    /// Adds points for the product id; for example, "technical_point_2" gives 2200 and shows an
    /// alert. Save data is written for any id, matched or not.
    /// </summary>
    private static void UnlockProducts(string productIdentifier)
    {
        switch(productIdentifier)
        {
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



    



    //--------------------------------------
    //  EVENTS
    //--------------------------------------
    
    private static void OnTransactionComplete(IOSStoreKitResult result)
    {
        // Restored transactions are credited the same way as new purchases; deferred and failed
        // states credit nothing.
        switch (result.State) 
        {
            case InAppPurchaseState.Purchased:
                UnlockProducts (result.ProductIdentifier);
                break;

            case InAppPurchaseState.Deferred:         
                break;
            case InAppPurchaseState.Failed:                
                break;
            case InAppPurchaseState.Restored:
                UnlockProducts (result.ProductIdentifier);
                break;                 
        }
        
        
        // Error code 0 shows its description through the game alert, code 2 shows nothing, and any
        // other code opens a native popup with the code and description.
        if(result.State == InAppPurchaseState.Failed)
        {
            if(result.Error.Code == 0)
            {
                GameManager.showAlert(result.Error.Description);
            }else if(result.Error.Code != 2)
            {
                IOSNativePopUpManager.showMessage("Transaction Failed", "Error code: " + result.Error.Code + "\nError description:" + result.Error.Description);
            }
        }
    }
    
    private static void OnRestoreComplete (IOSStoreKitRestoreResult res) 
    {
    }
    
    private static void HandleOnVerificationComplete(IOSStoreKitVerificationResponse response) 
    {
    }
    
    
    /// <summary>
    /// A failed init leaves IsInit false; only a later init call reloads the store.
    /// </summary>
    private static void OnStoreKitInitComplete(ISN_Result result) 
    {       
        if(result.IsSucceeded)
        {
            IsInit = true;
        }
    }


    
}
