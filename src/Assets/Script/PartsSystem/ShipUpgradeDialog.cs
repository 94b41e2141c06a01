/*
 * Shows a ship's name and description from its UnitValue and places one PartIconUI per slot beside
 * the ship sprite. It can also open a change-parts dialog for a slot.
 */
using UnityEngine;

public class ShipUpgradeDialog : MonoBehaviour {

    public GameObject LeftPartUI;
    public GameObject RightPartUI;
    public UILabel ShipName;
    public UILabel ShipDescription;
    public UI2DSprite ShipSprite;

    public GameObject ChangePartsDialogPrefab;

    public void Show( PartsControl partsControl )
    {
        ShipName.text = partsControl.gameObject.GetComponent<UnitValue>().UnitName;
        ShipDescription.text = partsControl.gameObject.GetComponent<UnitValue>().UnitDescription;
        foreach (PartsSlot partsPos in partsControl.PartsSlotList)
        {
            makePartIcon(partsPos);
        }
    }

    public void makePartIcon(PartsSlot slot)
    {
        // Slots with category None get no icon.
        if (slot.Category != PartsSlotCategory.None)
        {
            float anchorXPos = ShipSprite.width * 0.5f * slot.AnchorX_InUI;
            // The Y position is the slot's Y anchor times half the sprite height; for example,
            // height 400 and anchor 0.5 give 100.
            float anchorYPos = ShipSprite.height * 0.5f * slot.AnchorY_InUI;
            GameObject go = null ;

            // A positive X anchor uses the right-side prefab at x 350; zero or negative uses the
            // left one at x -370.
            if (slot.AnchorX_InUI > 0)
            {
                go = NGUITools.AddChild(ShipSprite.gameObject, RightPartUI);
                go.transform.localPosition = new Vector3(350, anchorYPos, 0);
            }
            else
            {
                go = NGUITools.AddChild(ShipSprite.gameObject, LeftPartUI);
                go.transform.localPosition = new Vector3(-370, anchorYPos, 0);
            }






            go.GetComponent<PartIconUI>().set( slot );
        }
    }

    public void ShowChangePartsDialog(PartsSlot slot)
    {
        // Does nothing when either the slot or the prefab is missing.
        if (slot == null || ChangePartsDialogPrefab == null ) return;

        GameObject go = NGUITools.AddChild(LobyUI.Instance.gameObject , ChangePartsDialogPrefab);
        ChangePartsDialog changePartsDialog = go.GetComponent<ChangePartsDialog>();;
        changePartsDialog.show(slot);

        changePartsDialog.transform.localPosition = new Vector3(-400f, 300f, 0f);


    }
}
