/*
 * Backs one upgrade entry. It can fill its labels and icon directly, or only remember a
 * PartsControl. On click it opens a new upgrade dialog under the lobby UI for the remembered
 * control.
 */
using UnityEngine;

public class UpgradeItemInfo : MonoBehaviour
{
    public UILabel Title;
    public UILabel Description;
    public UI2DSprite Icon;
    public UILabel Value;
    public UILabel Credit;

    public GameObject ShipUpgradeDialog;

    PartsControl mPartsControl;

    public void setInfo(string title, string description, Sprite icon, int value, string credit)
    {
        Title.text = title;
        this.Description.text = description;
        Icon.sprite2D = icon;
        Value.text = value + string.Empty;
        this.Credit.text = credit;
    }

    public void setInfo(PartsControl partsControl)
    {
        // Only stores the control and changes no labels. onClick passes this field to the dialog,
        // so before this call it passes null.
        mPartsControl = partsControl;
    }

    public void onClick()
    {
        ShipUpgradeDialog shipUpgradeDialog = this.ShipUpgradeDialog.GetComponent<ShipUpgradeDialog>();

        GameObject obj = NGUITools.AddChild(LobyUI.Instance.gameObject, this.ShipUpgradeDialog);

        shipUpgradeDialog = obj.GetComponent<ShipUpgradeDialog>();
        // Moves the new dialog to x = 100 in its parent's space and keeps its y and z.
        shipUpgradeDialog.transform.localPosition = new Vector3(100, shipUpgradeDialog.transform.localPosition.y, shipUpgradeDialog.transform.localPosition.z);
        shipUpgradeDialog.Show(mPartsControl);
    }
}
