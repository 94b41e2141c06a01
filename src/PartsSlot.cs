using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One equipment slot on a unit. The save data maps its ID to the chosen level's ID, and that
/// level's ID to a part.
/// </summary>
[ExecuteInEditMode]
public class PartsSlot : MonoBehaviour {
    /// <summary>
    /// 해당 슬롯의 종류.
    /// 슬롯 정보를 보고 적합한 부품을 장치 할 수 있음.
    /// </summary>
	public PartsSlotCategory Category;

    /// <summary>
    /// 슬롯의 UI 표현 위치..
    /// </summary>
    [Range(-1f, 1f)]
    public float AnchorX_InUI;
    [Range(-1f, 1f)]
    public float AnchorY_InUI;

    /// <summary>
    /// 슬롯의 설명 아이콘 위치..
    /// </summary>
    public PartsDescriptionAnchor DescriptionAnchor;

    public Vector2 IconPos = Vector2.zero;

    [HideInInspector]
    public PartsLevel ActivePartsLevel;

    [HideInInspector]
    public PartIconUI PartIconUI_Instance;

    /// <summary>
    /// DB의 Unit_Parts 테이블 데이터를 읽어서 생성한 부품은 해당 필드에 유닛정보를 넣고있음.
    /// </summary>
	[HideInInspector]
    public Unit OwnUnit;

    /// <summary>
    /// 특수한 경우만 세팅하면 됨............소스에서 동적 부품을 만들었을 때 파츠를 바로 세팅 해줌
    /// </summary>
    public Parts DefaultParts;

    /// <summary>
    /// 일반적으로 레벨업 하고나서 슬롯에 세팅된 파츠를 교환 하는 형식.
    /// 자주 안 만드는 유닛은 가진 부품 목록을 관리 하고 있으면 됨.
    /// </summary>
    public List<PartsLevel> PartsLevelList = new List<PartsLevel>();

    private string mUniqueID;

    /// <summary>
    /// UI에 읽기 위해 주기적으로 호출 되는 함수!!! 슬롯에 부품 레벨 세팅.
    /// </summary>
    public void PartsUpdate() {
        // 슬롯에 레벨을 세팅..
        foreach (PartsLevel level in PartsLevelList) {
            // Levels need the slot set before their IDs are built below.
            if (level != null) {
                level.setSlot(this);
            }
        }

        string partsID = SaveLoadManager.getPartsSetInfo(getUniqueID());

        foreach (PartsLevel level in PartsLevelList) {
            if (level == null) {
                continue;
            }
            // Every level object stays active. Levels that are not chosen only have their parts
            // switched off.
            level.gameObject.SetActive(true);

            if (partsID == null || partsID.Length < 1 || level.getUniqueID().CompareTo(partsID) != 0) {
                level.PartsAllDisable();
            }
            else {
                ActivePartsLevel = level;
                level.PartsUpdate();
            }
        }

        // 슬롯에 설정된 부품 발견 못함.
        if (ActivePartsLevel == null && DefaultParts != null) {
            // When no saved level matched, DefaultParts equips itself.
            DefaultParts.setEquip();
        }

        if (OwnUnit != null) {
            // Sort order is reapplied because the active part may have changed.
            applySpriteOrder(OwnUnit.SpriteSortingOrder);
        }

        if (PartIconUI_Instance != null) {
            PartIconUI_Instance.refreshIcon();
        }
    }

    /// <summary>
    /// 슬롯에 장치 할 레벨을 지정 함.
    /// </summary>
    public void setEquip(PartsLevel partsLevel) {
        // Saves first so PartsUpdate reads the new choice.
        SaveLoadManager.setParts(getUniqueID(), partsLevel.getUniqueID());
        PartsUpdate();
    }

    /// <summary>
    /// 슬롯의 유닛에 파츠 스텟을 적용 함.
    /// </summary>
    public void applyPartsAbility() {
        if (ActivePartsLevel != null) {
            ActivePartsLevel.applyPartsAbility();
        }
    }

    /// <summary>
    /// 슬롯의 유닛에 스프라이트 정렬 순서를 적용 함.
    /// </summary>
    public void applySpriteOrder(int order) {
        if (ActivePartsLevel != null) {
            ActivePartsLevel.applySpriteOrder(order);
        }
    }

    /// <summary>
    /// 현재 슬롯에 장착된 레벨의 수트 아이콘
    /// </summary>
    /// <returns></returns>
    public Sprite getActivePartsIcon() {
        Parts parts = getActiveParts();
        return parts != null ? parts.Icon : null;
    }

    /// <summary>
    /// 현재 슬롯에 장착된 수트.
    /// ActivePartsLevel 비활성화 시키는데 시간이 좀 걸림, 속성값을 설정한 후에 꺼지기 때문에 종종 비활성화 된 수트를 넘겨주는 경우가 있기 때문에 파츠 슬롯에 장착된 레벨의 파츠로 설정하는 의미로 사용하려면 이 함수를 쓰면됨.
    /// </summary>
    /// <returns></returns>
    public Parts getActiveParts() {
        // Falls back to DefaultParts when no level has an active part.
        if (ActivePartsLevel != null && ActivePartsLevel.ActiveParts != null) {
            return ActivePartsLevel.ActiveParts;
        }
        return DefaultParts;
    }

    public string getUniqueID() {
        if (mUniqueID == null) {
            // Needs OwnUnit set. The ID is cached, so unit name "Cruiser" and object "Gun1" give
            // "Cruiser_Gun1" from then on.
            mUniqueID = OwnUnit.unitValue.UnitName + "_" + this.gameObject.name;
        }
        return mUniqueID;
    }
}
