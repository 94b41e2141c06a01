using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 함대의 중심 (기함 유닛 또는 그룹 패널).
/// 함대에 들어온 함선은 Destination.TargetObject 로 이 오브젝트를 따라가며,
/// Destination.OffsetWithAngle 로 기함의 방향 기준 상대 위치(진형)를 지킨다.
/// </summary>
[AddComponentMenu("StarRaid/FlagShip")]
public class FlagShip : MonoBehaviour
{
    public List<Transform> UnderCommandUnitList = new List<Transform>();

    /// <summary> 기함으로부터 이 거리보다 멀리 보내면 함대에서 빠진다 </summary>
    public float FleetLeaveRange = 5.0f;

    private GroupButton mGroupButton;

    /// <summary>
    /// 함대에 넣는다. 지금 자리가 진형에서의 자리가 된다.
    /// </summary>
    public void addUnderCommandUnit(Transform unit)
    {
        if (unit == null || unit == transform) {
            return;
        }

        UnderShip underShip = unit.GetComponent<UnderShip>();
        if (underShip == null) {
            return;
        }

        //다른 함대에 속해 있으면 먼저 빠진다
        if (underShip.ParentShip != null && underShip.ParentShip != transform) {
            FlagShip prevFlagShip = underShip.ParentShip.GetComponent<FlagShip>();
            if (prevFlagShip != null) {
                prevFlagShip.removeUnderCommandUnit(unit);
            }
        }

        if (!UnderCommandUnitList.Contains(unit)) {
            UnderCommandUnitList.Add(unit);
        }
        underShip.ParentShip = transform;

        UnitValue unitValue = unit.GetComponent<UnitValue>();
        UnitValue flagValue = GetComponent<UnitValue>();
        if (unitValue != null && flagValue != null) {
            unitValue.ParentUniqueId = flagValue.UniqueId;
        }

        updateRelativePos(unit, unit.position);
        updateCount();
    }

    /// <summary>
    /// 함대에서 뺀다. 따라가기를 멈추고 지금 가던 곳으로 간다.
    /// </summary>
    public void removeUnderCommandUnit(Transform unit)
    {
        UnderCommandUnitList.Remove(unit);

        if (unit != null) {
            UnderShip underShip = unit.GetComponent<UnderShip>();
            if (underShip != null && underShip.ParentShip == transform) {
                underShip.ParentShip = null;
            }

            UnitValue unitValue = unit.GetComponent<UnitValue>();
            if (unitValue != null) {
                unitValue.ParentUniqueId = string.Empty;
            }

            Destination destination = unit.GetComponent<Destination>();
            if (destination != null) {
                if (destination.TargetObject == transform) {
                    destination.TargetObject = null;
                }
                destination.OffsetWithAngle = Vector3.zero;
            }
        }
        updateCount();
    }

    public void removeAllUnderCommandUnit()
    {
        List<Transform> units = new List<Transform>(UnderCommandUnitList);
        foreach (Transform unit in units) {
            removeUnderCommandUnit(unit);
        }
    }

    /// <summary>
    /// 다중 선택된 함선 중 함대에 들어갈 수 있는 함선을 모두 넣는다.
    /// </summary>
    public void addMultiSelectedUnit()
    {
        MultiSelection.removeNoUnderCommandShip();
        List<Transform> units = new List<Transform>(MultiSelection.getSelectedUnitList());
        foreach (Transform unit in units) {
            addUnderCommandUnit(unit);
        }
        MultiSelection.clear();
    }

    /// <summary>
    /// 함대 안에서 unit 의 자리를 targetPos 로 바꾼다 (기함의 방향 기준 상대 위치)
    /// </summary>
    public void updateRelativePos(Transform unit, Vector3 targetPos)
    {
        Destination destination = unit.GetComponent<Destination>();
        if (destination == null) {
            return;
        }

        Vector3 gap = targetPos - transform.position;
        gap.z = 0;
        destination.OffsetWithAngle = Quaternion.AngleAxis(-(getLookAngle() - 90), new Vector3(0, 0, 1)) * gap;
        destination.TargetObject = transform;
    }

    public float getFleetLeaveRange()
    {
        return FleetLeaveRange;
    }

    /// <summary>
    /// 함대의 수를 보여 줄 그룹 버튼. 새 그룹은 아직 비어 있으므로 함선이 있을 때만 수를 알린다.
    /// </summary>
    public void setGroupButton(GroupButton button)
    {
        mGroupButton = button;
        if (UnderCommandUnitList.Count > 0) {
            updateCount();
        }
    }

    /// <summary>
    /// 진형의 기준 각도 (Destination 과 같은 방법으로 구함)
    /// </summary>
    private float getLookAngle()
    {
        Unit unit = GetComponent<Unit>();
        if (unit != null) {
            return unit.destination.LookAngle;
        }
        GroupTouchPanel panel = GetComponent<GroupTouchPanel>();
        if (panel != null) {
            return panel.LookAngle;
        }
        return 90;
    }

    private void updateCount()
    {
        UnderCommandUnitList.RemoveAll(unit => unit == null);
        if (mGroupButton != null) {
            mGroupButton.setCount(UnderCommandUnitList.Count);
        }
    }
}
