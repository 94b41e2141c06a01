/*
 * Lists a slot's parts levels as detail entries in a table and registers itself as the dialog on
 * show. Other dialogs can then call updateIcons to rebuild the list after an equip or upgrade.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChangePartsDialog : MonoBehaviour {
    public GameObject PartsDetailPrefab;
    public UITable AvailablePartsTable;

    private PartsControl mControl;
    private PartsSlot mSlot;
    private List<GameObject> mPartsList = new List<GameObject>();


    public static ChangePartsDialog ShowingChangePartsDialog;

    public void show(PartsSlot slot)
    {
        mSlot = slot;

        

        foreach( PartsLevel lv in mSlot.PartsLevelList )
        {
            GameObject partsDetail = NGUITools.AddChild(AvailablePartsTable.gameObject, PartsDetailPrefab);

            partsDetail.GetComponent<PartDetail>().set(lv);
            mPartsList.Add(partsDetail);
        }
        // Asks the table to lay out the newly added children.
        AvailablePartsTable.repositionNow = true;

        ChangePartsDialog.ShowingChangePartsDialog = this;
	}
    public void updateIcons()
    {
        foreach(GameObject go in mPartsList)
        {
            // Old entries are destroyed and the list cleared before show runs again, so entries do
            // not pile up.
            Destroy(go);
        }
        mPartsList.Clear();
        show(mSlot);
    }
}
