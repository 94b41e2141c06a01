using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Groups the parts of one level of a slot. The save data maps this level's ID to the ID of its
/// chosen part.
/// </summary>
[ExecuteInEditMode]
public class PartsLevel : MonoBehaviour {
    private PartsSlot mSlot;

    [HideInInspector]
    public Parts ActiveParts;

    private string mUniqueID;

    /// <summary>
    /// 자주 못 만드는 대상이 아니면 PartsLevel은 자신이 가진 부품만 관리 가능 한 정보를 가지고 있음.
    /// </summary>
    public List<Parts> PartsList = new List<Parts>();

    /// <summary>
    /// Must run before getUniqueID, which needs the slot to build and cache the ID.
    /// </summary>
    public void setSlot(PartsSlot slot) {
        mSlot = slot;

        foreach (Parts parts in PartsList) {
            if (parts == null) {
                continue;
            }

            parts.setLevel(this);
        }
    }

    public PartsSlot getSlot() {
        return mSlot;
    }

    /// <summary>
    /// 유저 입력을 받은 상황.
    /// 메인 메뉴에서 플레이어가 입력한 결과에 따라 파츠가 변경 됨.
    /// </summary>
    /// <param name="parts"></param>
    public void setEquip(Parts parts) {
        // Stores the part choice under this level. The slot then records this level and refreshes.
        SaveLoadManager.setParts(getUniqueID(), parts.getUniqueID());
        mSlot.setEquip(this);
    }

    /// <summary>
    /// 해당 슬롯레벨로 세팅 된 부품인지 체크..
    /// </summary>
    /// <returns></returns>
    public bool isEquiped() {
        // Equipped means the slot's saved choice equals this level's ID. A missing or empty entry
        // means false.
        string partsID = SaveLoadManager.getPartsSetInfo(mSlot.getUniqueID());
        if (partsID == null || partsID.Length < 1) {
            return false;
        }
        if (partsID.CompareTo(getUniqueID()) != 0) {
            return false;
        }
        else {
            return true;
        }
    }

    /// <summary>
    /// 부품을 전부 비활성화 시킴...
    /// </summary>
    public void PartsAllDisable() {
        foreach (Parts parts in PartsList) {
            if (parts == null) {
                continue;
            }
            parts.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 부품상태 업뎃.
    /// </summary>
    public void PartsUpdate() {
        string partsID = SaveLoadManager.getPartsSetInfo(getUniqueID());
        foreach (Parts parts in PartsList) {
            if (parts == null) {
                continue;
            }
            if (partsID == null || partsID.Length < 1 || parts.getUniqueID().CompareTo(partsID) != 0) {
                parts.gameObject.SetActive(false);
                continue;
            }

            parts.gameObject.SetActive(true);
            // Only the part whose ID matches the saved one is left active.
            ActiveParts = parts;
        }
    }

    public PartsSlotCategory getSlotCategory() {
        return mSlot.Category;
    }

    public Unit getOwnUnit() {
        if (mSlot.OwnUnit == null) {
            // Looked up once on the root object and cached on the slot, where all its levels share
            // it.
            mSlot.OwnUnit = this.transform.root.GetComponent<Unit>();
        }
        return mSlot.OwnUnit;
    }

    /// <summary>
    /// 슬롯의 유닛에 파츠 스텟을 적용 함.
    /// </summary>
    public void applyPartsAbility() {
        if (ActiveParts != null) {
            ActiveParts.applyPartsAbility();
        }
    }

    /// <summary>
    /// 슬롯의 유닛에 스프라이트 정렬 순서를 적용 함.
    /// </summary>
    public void applySpriteOrder(int order) {
        if (ActiveParts != null) {
            ActiveParts.applySpriteOrder(order);
        }
    }

    /// <summary>
    /// 현재 레벨에서 장착된 부품을 리턴.
    /// </summary>
    /// <returns></returns>
    public Parts getCurrentLevelParts() {
        // Lookup order is ActiveParts, then the saved choice, then the first listed part. An empty
        // list gives null.
        if (ActiveParts != null) {
            return ActiveParts;
        }

        string partsID = SaveLoadManager.getPartsSetInfo(getUniqueID());
        foreach (Parts parts in PartsList) {
            if (parts == null || partsID == null || partsID.Length < 1 || parts.getUniqueID().CompareTo(partsID) != 0) {
                continue;
            }
            return parts;
        }

        if (PartsList.Count > 0) {
            return PartsList[0];
        }

        return null;
    }

    public string getUniqueID() {
        // Cached on first use, so a later rename does not change it. Slot ID "Cruiser_Gun1" and
        // object "Lv2" give "Cruiser_Gun1_Lv2".
        if (mUniqueID == null) {
            mUniqueID = mSlot.getUniqueID() + "_" + this.gameObject.name;
        }
        return mUniqueID;
    }
}
