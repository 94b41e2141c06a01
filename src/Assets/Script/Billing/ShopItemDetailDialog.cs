/*
 * Shows the product chosen by the last ShopItem touch, read from ShopItem's static fields when
 * enabled, and sends that SKU to Android billing on Purchase.
 */
using UnityEngine;

public class ShopItemDetailDialog : MonoBehaviour {

    public UILabel Title;
    public UILabel Description;
    public UILabel Price;
    
    void OnEnable()
    {
        Title.text = ShopItem.CurrentProductInfo.Title;
        Description.text = ShopItem.CurrentProductInfo.Description;
        Price.text = ShopItem.CurrentProductInfo.LocalizedPrice;
    }

    public void Purchase()
    {
        BillingManager.purchase(ShopItem.CurrentProductID);
    }
}
