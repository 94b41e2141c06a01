using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// 공격 정보 공통 부모 (NormalAttackInfo, LaserAttackInfo, LauncherAttackInfo, ProximityAttackInfo, FighterControlInfo, RepairInfo)
/// </summary>
[Serializable]
public abstract class AttackInfo
{
    [Description("공격 사거리")]
    public float AttackRange = 3; /// <summary> 공격 사거리 </summary>
    public UnitValue.ShipGrade CanAttackTarget = UnitValue.ShipGrade.SHIP_FIGHTER_PLATFORM; /// <summary> 공격 가능한 대상 등급 </summary>

    protected bool mIsAttack = false; /// <summary> 공격 진행 중 </summary>

    public bool IsAttack
    {
        get
        {
            return mIsAttack;
        }
        set
        {
            mIsAttack = value;
        }
    }

    #region 다형성 실행 함수

    /// <summary>
    /// 공격 코루틴. 유닛이 StartCoroutine 으로 실행 한다.
    /// </summary>
    public abstract IEnumerator attack(Transform target, Transform attacker);

    #endregion

    /// <summary>
    /// 사거리의 제곱 (Searching.InRangeUnitList 의 거리 제곱과 비교)
    /// </summary>
    protected float getAttackRangePow()
    {
        return AttackRange * AttackRange;
    }

    protected static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : UnityEngine.Object
    {
        return UnityEngine.Object.Instantiate<T>(original, position, rotation);
    }

    protected static void Destroy(UnityEngine.Object obj)
    {
        UnityEngine.Object.Destroy(obj);
    }
}
