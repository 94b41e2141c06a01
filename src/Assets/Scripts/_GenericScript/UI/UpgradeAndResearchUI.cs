/*
 * Builds the upgrade table once on Awake, in the order of the inspector list. An entry with its
 * own prefab in InstedUse is added to the table as that prefab. Any other entry adds the shared
 * ItemPrefab and binds its UpgradeItemInfo to the entry's PartsControl.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class UpgradeItem
{
    public GameObject InstedUse;
    public PartsControl Unit;
}


public class UpgradeAndResearchUI : MonoBehaviour
{
    public UITable UpgradeItemTable;

    public GameObject ItemPrefab;

    public List<UpgradeItem> UpgradeItemList = new List<UpgradeItem>();

    void Awake()
    {
        if (UpgradeItemList.Count > 0)
        {
            foreach (UpgradeItem item in UpgradeItemList)
            {
                if (item.InstedUse != null)
                {
                    NGUITools.AddChild(UpgradeItemTable.gameObject, item.InstedUse);
                }
                else
                {
                    GameObject obj = NGUITools.AddChild(UpgradeItemTable.gameObject, ItemPrefab);
                    UpgradeItemInfo upgradeInfo = obj.GetComponent<UpgradeItemInfo>();
                    upgradeInfo.setInfo(item.Unit);
                }
            }
        }

    }
}
