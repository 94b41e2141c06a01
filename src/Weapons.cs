using UnityEngine;

public abstract class Weapons : MonoBehaviour {
	// 공격 목표 부품을 찾는 유닛 정보
    protected Unit mUnit;
    // 사용자에 의해 결정될 수도 있다.
    // 공격 가능 범위
    public float AttackRange = 3;
    // 공격 대상
    public UnitValue.ShipGrade CanAttackTarget = UnitValue.ShipGrade.SHIP_FIGHTER_PLATFORM;
    // 딜레이를 줄이기 위해 실시간으로 계산하지 않는다.
    protected float mAttackRangePow = -1;

    // 해당 유닛의 무리를 찾아 유닛 정보를 추가한다. 만일 무리들을 찾지 못하면 실패하게 되며, 이것은 제작진에 의해 발생한다.
    protected bool Init()
    {
        mUnit = GetComponent<Unit>();
        if (mUnit == null && transform.parent != null)
        {
            mUnit = transform.GetComponentInParent<Unit>();
        }
        if (mUnit == null && transform.root != null)
        {
            mUnit = transform.root.GetComponent<Unit>();
        }

        if (mUnit != null)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    // 누적된 타겟이 범위 이내의 대상 중에 있으면 그 대상을 바꾸지 않고,
    // 누적 타겟의 구성이 바뀌었으면(없어지거나 또는 가장 가까운 거리 누적타겟과 바꾼다.) 바꾼다.
    // 공격 타겟을 지정한다. 이미 지정된 타겟의 위치가 조금이라도 변하면 타겟을 변경한다.
    protected GameObject getTarget()
    {
        Transform target = null;
        if (mUnit.AttackTarget != null)
        {
            UnitValue.ShipGrade grade = mUnit.AttackTarget.GetComponent<UnitValue>().Grade;
            if ((CanAttackTarget & grade) == grade)
            {
                target = mUnit.AttackTarget;
            }
        }

        if (target == null 
            || !mUnit.search.InRangeUnitList.ContainsKey(target.transform)
            || mUnit.search.InRangeUnitList[target.transform] > getAttackRangePow())
        {
            target = mUnit.search.getNearestUnitInDistance(AttackRange, CanAttackTarget);
        }

        if (target == null)
        {
            return null;
        }
        return target.gameObject;
    }

    protected float getAttackRangePow()
    {
        if (mAttackRangePow < 0)
        {
            mAttackRangePow = AttackRange * AttackRange;
        }
        return mAttackRangePow;
    }

    // 거리에 따라 실패할 수 있다.
    // 타격 판정을할 타겟의 영역으로부터 거리가 AttackRange 보다 짧으면 대상이 된다.
    protected bool overlapTarget(Rect targetRect)
    {
        float x = transform.position.x;
        float y = transform.position.y;

        if (x < targetRect.xMin)
        {
            x = targetRect.xMin;
        }
        else if (x > targetRect.xMax)
        {
            x = targetRect.xMax;
        }

        if (y < targetRect.yMin)
        {
            y = targetRect.yMin;
        }
        else if (y > targetRect.yMax)
        {
            y = targetRect.yMax;
        }

        x = x - transform.position.x;
        y = y - transform.position.y;

        float distancePow = x * x + y * y;
        return (distancePow < getAttackRangePow());
    }
}
