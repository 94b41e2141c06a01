/*
 * Fills one shop entry's title and price from the Android inventory product whose SKU equals
 * ProductID. On touch it publishes that product through static fields and opens the detail dialog
 * that reads them.
 */
using UnityEngine;

public class ShopItem : MonoBehaviour {

    public static string CurrentProductID = string.Empty;
    public static GoogleProductTemplate CurrentProductInfo = null;

    public string ProductID;
    public UILabel TitleLabel;
    public UILabel PriceLabel;
    public GameObject DetailDialogPrefab;
    private GoogleProductTemplate mProductInfo;




    void OnEnable()
    {
        foreach(GoogleProductTemplate product in AndroidInAppPurchaseManager.instance.Inventory.Products)
        {
            if(product.SKU.CompareTo( ProductID ) == 0)
            {
                mProductInfo = product;
                break;
            }
        }

        // With no matching product, the labels keep whatever text they had.
        if(mProductInfo == null) return;


        TitleLabel.text = mProductInfo.Title;
        PriceLabel.text = mProductInfo.LocalizedPrice;

    }

    public void touch()
    {
        // The static fields are set before AddChild so that the new dialog's OnEnable already
        // finds them.
        CurrentProductID = mProductInfo.SKU;
        CurrentProductInfo = mProductInfo;
        NGUITools.AddChild( HUDRoot.go , DetailDialogPrefab );
    }

	

}
