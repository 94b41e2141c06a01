using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Launches carrier fighters one at a time and sends all of them at one target. Each destroyed
/// fighter holds a launch slot for up to FighterPrepairTime seconds.
/// </summary>
[Serializable]
public class FighterControlInfo : AttackInfo
{
    public int FighterControlMaxCount = 4; /// <summary> 최대 전투기 수 </summary>
    public float CommandFrequencyTime = 0.5f; /// <summary> 공격 빈도 수 </summary>
    public float FighterPrepairTime = 10.0f;

    public Transform FireBone; /// <summary> 전투기 스폰 위치 </summary>
    public Transform FighterUnit; /// <summary> 전투기 프리팹 </summary>
    [Description("공격 타겟을 지정한 경우에만 공격 함.")]
    public bool DoNotUseAutoTarget; /// <summary> 자동 타겟 설정 하지 않음 </summary>

    private float mFighterPrepairTime;
    private List<Transform> mFighterList = new List<Transform>();

    #region 다형성 실행 함수

    /// <summary>
    /// 전투기 컨트롤 공통 스킬
    /// </summary>
    public override IEnumerator attack(Transform target, Transform attacker)
    {
        // The cooldown drops by one fixed step on every call, even on calls that return at once
        // because an attack is still running.
        if (mFighterPrepairTime > 0.0f)
        {
            mFighterPrepairTime -= Time.fixedDeltaTime;
        }

        if (mIsAttack)
        {
            yield break;
        }

        mIsAttack = true;

        // This check runs again after the range test below, because that test can clear a target
        // the player assigned.
        if (DoNotUseAutoTarget && target == null) /// <summary> 자동타겟 지정 하지 않고 타겟이 지정되지 않았으면 회수 및 재 시도 </summary>
        {
            returnRequest();
            yield return new WaitForSeconds(CommandFrequencyTime);
            mIsAttack = false;
            yield break;
        }

        Unit unit = attacker.GetComponent<Unit>();

        if (unit.IsHalt == true) /// <summary> 지정 행동 일때 공격 안함 </summary>
        {
            yield return new WaitForSeconds(1.0f);
            mIsAttack = false;
            yield break;
        }

        if (target != null)
        {
            if (!unit.search.InRangeUnitList.ContainsKey(target) || unit.search.InRangeUnitList[target] > getAttackRangePow())
            {
                target = null;
            }
        }

        if (DoNotUseAutoTarget && target == null) /// <summary> 자동타겟 지정 하지 않고 타겟이 지정되지 않았으면 회수 및 재 시도 </summary>
        {
            returnRequest();
            yield return new WaitForSeconds(CommandFrequencyTime);
            mIsAttack = false;
            yield break;
        }

        if (target != null)
        {
            UnitValue.ShipGrade targetShipGrade = target.GetComponent<UnitValue>().Grade;

            // Every grade bit of the target must be set in CanAttackTarget. A partial match drops
            // the target.
            if ((CanAttackTarget & targetShipGrade) != targetShipGrade)
            {
                target = null;
            }
        }

        if (target == null)
        {
            target = unit.search.getNearestUnitInDistance(AttackRange, CanAttackTarget); /// <summary> 가장 근접한 타겟 탐색 </summary>
        }

        if (target == null || unit.search.InRangeUnitList.ContainsKey(target) == false)
        {
            mIsAttack = false;
            yield break;
        }

        if (unit.search.InRangeUnitList[target] > getAttackRangePow())
        {
            mIsAttack = false;
            yield break;
        }

        // Each pending period reserves one slot. Example: max 4 and FighterPrepairTime 10, two
        // losses give 20. After 5 seconds, 15/10 rounds up to 2, so only 2 fighters may be out.
        int prepairCount = Mathf.CeilToInt(mFighterPrepairTime / FighterPrepairTime);

        // At most one fighter is launched per call, so filling the wing takes several command
        // cycles.
        if (mFighterList.Count < FighterControlMaxCount - prepairCount)
        {
            if (FighterUnit == null)
            {
                yield break;
            }

            if (FireBone == null)
            {
                yield break;
            }

            Transform fighter = Instantiate<Transform>(FighterUnit, FireBone.position, FireBone.rotation);
            mFighterList.Add(fighter);

            fighter.GetComponent<Fighter>().BelongCarrier = FireBone;
            fighter.GetComponent<Fighter>().Full = 30;
            fighter.GetComponent<Fighter>().FighterControl = this;
        }

        if (mFighterList.Count > 0)
        {
            // This walks backwards so RemoveAt does not shift entries still to be visited.
            // Destroyed fighters compare equal to null.
            for (int ii = mFighterList.Count - 1; ii > -1; ii--)
            {
                if (mFighterList[ii] == null)
                {
                    mFighterList.RemoveAt(ii);
                }
            }

            unit.ShowSpeechBubble("RUN_FIGHTER");

            foreach (Transform fighter in mFighterList) /// <summary> 전투기에 가능한 가까이 따라 붙음 </summary>
            {
                if (fighter == null)
                {
                    continue;
                }

                fighter.GetComponent<Fighter>().attackTarget(target);
            }
        }

        yield return new WaitForSeconds(CommandFrequencyTime);
        mIsAttack = false;
    }

    /// <summary>
    /// 전투기 회수 요청
    /// </summary>
    public void returnRequest()
    {
        if (mFighterList.Count > 0)
        {
            for (int ii = mFighterList.Count - 1; ii > -1; ii--)
            {
                if (mFighterList[ii] == null)
                {
                    mFighterList.RemoveAt(ii);
                }
            }

            foreach (Transform fighter in mFighterList) /// <summary> 전투기에 회수 요청 </summary>
            {
                if (fighter == null)
                {
                    continue;
                }

                // A null target is the recall order, the same one sent when no target may be
                // chosen.
                fighter.GetComponent<Fighter>().attackTarget(null);
            }
        }
    }

    /// <summary>
    /// 출격 한 전투기 수 반환
    /// </summary>
    /// <returns></returns>
    public int getLaunchOutFightersCount()
    {
        return mFighterList.Count;
    }

    /// <summary>
    /// 전투기 홈으로 귀환 요청이 왔을때
    /// </summary>
    public void storeFighter(Transform fighter)
    {
        GameManager.PlayerUnitList.Remove(fighter);
        mFighterList.Remove(fighter);
        GameObject.Destroy(fighter.gameObject);

        // A stored fighter cancels one pending period. The total can go below zero: 3 - 10 gives
        // -7, which rounds to 0 reserved slots.
        if (mFighterPrepairTime > 0.0f)
        {
            mFighterPrepairTime -= FighterPrepairTime;
        }
    }

    /// <summary>
    /// 전투기가 파괴 되었음을 알림
    /// </summary>
    public void reportDestroied()
    {
        // Adds a full period per loss, so losses stack into more reserved slots.
        mFighterPrepairTime += FighterPrepairTime;
    }
    #endregion
}
