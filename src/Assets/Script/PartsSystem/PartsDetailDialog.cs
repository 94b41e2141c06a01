/*
 * Detail dialog for one parts. set fills the texts and picks the buy, equip and upgrade buttons
 * from the parts' bought, equipped and upgradable state. It also fills the specification table
 * with the current parts against the target parts. setEquip and upgrade change the parts, redraw
 * this dialog and rebuild the open change-parts list. canPurchase and canUpgrade check funds, and
 * the consume methods subtract them through SaveLoadManager.
 */
using UnityEngine;

public class PartsDetailDialog : MonoBehaviour {

    public UI2DSprite Icon;
    public UILabel Title;
    public UILabel Description;
    public UILabel DetailDescription;
    public UILabel PurchaseDescription;

    public UILabel Value;
    public UILabel Credit;
    public GameObject BuyButton;
    public GameObject UpgradeButton;
    public GameObject EquipButton;
    public SpecificationTable Specific;
    public GameObject RightArrow;

    private Parts mParts;

    
    public void set(Parts parts)
    {
        Icon.sprite2D = parts.Icon;
        Title.text = Localization.Get( parts.Name );
        Description.text = Localization.Get( parts.Description );
        DetailDescription.text = Localization.Get( parts.DetailDescription );

        Value.text = parts.Value + string.Empty;
        Credit.text = parts.Credit.ToString();
        
        mParts = parts;


        // Every button, the arrow and the price labels are reset first, because set runs again on
        // the same dialog after an equip or upgrade.
        BuyButton.SetActive(false);
        UpgradeButton.SetActive(false);
        EquipButton.SetActive(false);

        PurchaseDescription.gameObject.SetActive(true);
        Value.gameObject.SetActive(true);
        Credit.gameObject.SetActive(true);
        

        RightArrow.SetActive(false);

        // Not bought: only Buy shows, and the table compares the parts with itself.
        if(!parts.isBuyed())
        {
            BuyButton.SetActive(true);
            UpgradeButton.SetActive(false);
            EquipButton.SetActive(false);

            Specific.gameObject.SetActive(true);
            Specific.setParts(parts,parts);
        }
        else
        {
            // Bought but not equipped shows Equip; this check is separate from the upgrade branch,
            // so Equip and Upgrade can show together.
            if(!parts.isEquiped())
            {
                BuyButton.SetActive(false);
                EquipButton.SetActive(true);
            }
            // With an upgrade available, the price label shows the upgrade's value and the table
            // compares the current parts with the upgraded parts. Without one, the purchase text,
            // price and currency labels are hidden.
            if(parts.canUpgrade())
            {
                RightArrow.SetActive(true);

                UpgradeButton.SetActive(true);
                Value.text = parts.getUpgradeValue() + string.Empty;
                Specific.gameObject.SetActive(true);
                Specific.setParts(parts,parts.getUpgradeParts());
                
            }else
            {
                UpgradeButton.SetActive(false);
                Specific.gameObject.SetActive(true);
                Specific.setParts(parts,parts);

                PurchaseDescription.gameObject.SetActive(false);
                Value.gameObject.SetActive(false);
                Credit.gameObject.SetActive(false);
            }
        
            
        }








	}

    public void setEquip()
    {
        mParts.setEquip();
        set(mParts);

        if(ChangePartsDialog.ShowingChangePartsDialog != null)
        {
            // Rebuilds the parts list so its entries reflect the newly equipped parts.
            ChangePartsDialog.ShowingChangePartsDialog.updateIcons();       
        }

    }
    public void upgrade()
    {
        mParts.upgrade();
        InfoAlert.ShowInfoAlert("ID_INFO_DIALOG_TITLE_UPGRADE_COMPLETE");
        set(mParts.getUpgradeParts());

        //start google analytic
        AndroidGoogleAnalytics.instance.SendEvent("Parts","Upgrade",mParts.Name);
        //end google analytic

        if(ChangePartsDialog.ShowingChangePartsDialog != null)
        {
            ChangePartsDialog.ShowingChangePartsDialog.updateIcons();       
        }

    }
    public bool canPurchase()
    {
        // canPurchase checks the parts' own price, while canUpgrade checks the price of its
        // upgrade parts.
        return checkCredit(mParts);
    }
    public bool canUpgrade()
    {
        return checkCredit(mParts.getUpgradeParts());
    }
    public void consumeResource() //구매 성공시 화폐 감소
    {
        //start google analytic
        AndroidGoogleAnalytics.instance.SendEvent("Parts","Purchase",mParts.Name);
        //end google analytic



        SaveLoadManager.consume(mParts.Credit , mParts.Value);
    }
    /// <summary>
    /// Charges the upgrade parts' currency and value, matching what canUpgrade checked.
    /// </summary>
    public void consumeResourceForUpgrade() //구매 성공시 화폐 감소
    {
        Parts targetParts = mParts.getUpgradeParts();

        

        SaveLoadManager.consume(targetParts.Credit , targetParts.Value);

    }
    /// <summary>
    /// Compares the balance in the parts' currency with its Value; for example, a parts costing 300
    /// Sherrayn passes with a balance of 300 or more. Any other MoneyKind returns false.
    /// </summary>
    private bool checkCredit(Parts parts)
    {

        

        if(parts.Credit == MoneyKind.Sherrayn)
        {
            if(SaveLoadManager.getSherRayn() >= parts.Value)
            {
                return true;
            }
        }
        else if(parts.Credit == MoneyKind.TechnicalPoint)
        {
            if(SaveLoadManager.getTechnicalPoint() >= parts.Value)
            {
                return true;
            }
        }


        return false;

    }

}
