using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Timed attack that loops for the attacker's lifetime. Each cycle waits DelayBeforShot, tries one
/// hit, then waits DelayAfterShot, so the defaults give one shot per second.
/// </summary>
[Serializable]
public class NormalAttackInfo : AttackInfo
{
    [Description("공격 데미지")]
    public float Damage = 5; /// <summary> 공격 데미지 </summary>
    public float FireEffectScale = 1; /// <summary> 발사 하기 전 이펙트 크기 </summary>
    public float HitEffectScale = 1; /// <summary> 발사 후 이펙트 크기 </summary>
    public bool HitEffectRoateToDirection = true; /// <summary> 히트 이펙트의 회전을 히트 방향과 같게 함. </summary>
    public float DelayBeforShot = 0.5f; /// <summary> 발사 하기 전 딜레이 </summary>
    public float DelayAfterShot = 0.5f; /// <summary> 발사 한 후 딜레이 </summary>

    public Transform FireBone; /// <summary> 발사 위치 </summary>
    public Transform FireEffect; /// <summary> 발사 이펙트 </summary>
    public Transform HitEffect; /// <summary> 히트 이펙트 </summary>
    public AudioClip FireSound; /// <summary> 발사 할때 나오는 사운드 </summary>
    public AudioClip HitSound; /// <summary> 히트 할때 나오는 사운드 </summary>

    [Description("적 회피율을 수치만큼 감소 한다.")]
    public float HitRatePlus; /// <summary> 타격 확률 증가 </summary>

    [Description("적에게 시간 만큼 스턴을 준다.")]
    public float StunTime; /// <summary> 적에게 스텐을 줌 </summary>
    public Transform StunEffect; /// <summary> 적에게 스텐 줄때 이펙트 나오는 것 </summary>

    [Description("적의 방어력을 수치 만큼 무시한다.")]
    public float Piercing; /// <summary> 적의 방어력을 수치 만큼 무시 함 </summary>

    #region 다형성 실행 함수

    /// <summary>
    /// 일반적인 타이머 방식 공격 스킬
    /// </summary>
    public override IEnumerator attack(Transform target, Transform attacker)
    {
        if (FireBone == null)
        {
            yield break;
        }

        Unit unit = attacker.GetComponent<Unit>();
        Transform thisAttackTarget = null;

        while (attacker != null) /// <summary> 공격자가 DestroyRoutine 에 의해 파괴됬으낀 </summary>
        {
            if (unit.IsHalt == true) /// <summary> 지정 행동 일때 공격 안함 </summary>
            {
                yield return new WaitForSeconds(1.0f);
                continue;
            }
            else if (unit.search.isExistNearEnemy() == false) /// <summary> 룩업 리스트에 적 반응이 없으면 계속 대기 </summary>
            {
                yield return new WaitForSeconds(0.12f);
                continue;
            }

            yield return new WaitForSeconds(DelayBeforShot);

            // The unit component goes with the attacker, so the loop must stop before it reads
            // unit again.
            if (attacker == null) /// <summary> NOTE - DelayBeforShot 만큼 기다리고 있었는데 attacker가 파괴된 경우 </summary>
            {
                yield break;
            }

            if (unit.StunRemainTime > 0.0f) /// <summary> 스턴 상태 이면 </summary>
            {
                // The cycle restarts after the stun, so DelayBeforShot is paid again.
                yield return new WaitForSeconds(unit.StunRemainTime);
                continue;
            }

            thisAttackTarget = null;

            if (unit.AttackTarget != null) /// <summary> 지정한 적이 있으면 타겟을 지정 함 </summary>
            {
                UnitValue.ShipGrade targetShipGrade = unit.AttackTarget.GetComponent<UnitValue>().Grade;

                if ((CanAttackTarget & targetShipGrade) == targetShipGrade)
                {
                    thisAttackTarget = unit.AttackTarget;
                }
            }

            // Unlike the laser, an assigned target that is not allowed or is out of range always
            // falls back to the nearest valid unit.
            if (thisAttackTarget == null || unit.search.InRangeUnitList.ContainsKey(thisAttackTarget) == false || unit.search.InRangeUnitList[thisAttackTarget] > getAttackRangePow())
            {
                thisAttackTarget = unit.search.getNearestUnitInDistance(AttackRange, CanAttackTarget); /// <summary> 가장 근접한 타겟 탐색 </summary>
            }

            if (thisAttackTarget == null)
            {
                yield return new WaitForSeconds(0.12f);
                continue;
            }

            // The speech bubble shows before damage is tried, so it also appears on misses.
            if (thisAttackTarget.GetComponent<UnitValue>().IsShip == true)
            {
                unit.ShowSpeechBubble("NORMAL_ATTACK_SHIP");
            }
            else
            {
                unit.ShowSpeechBubble("NORMAL_ATTACK_TORPEDO");
            }

            Destroyable destroyable = thisAttackTarget.GetComponent<Destroyable>();

            if (destroyable != null) /// <summary> 데미지 적용 가능한 오브젝트인 경우 </summary>
            {
                Vector3 firePos = FireBone.position;
                Transform targetHitEffect = destroyable.applyDamage(Damage, HitEffect, attacker, HitRatePlus, Piercing); /// <summary> 히트 효과 적용을 시도 함 </summary>

                // Stun is applied whether or not the damage call reported a hit.
                if (StunTime > 0.0f)
                {
                    destroyable.applyStun(StunTime, StunEffect); /// <summary> 스턴 상태 이상 </summary>
                }

                if (targetHitEffect != null) /// <summary> 단일 타겟에 히트 이펙트가 나왔다는 것은 히트 되었다는 것의 의미 </summary>
                {
                    Vector3 hitPos = targetHitEffect.position;
                    // Aimed at the hit effect's position, not at the target's position.
                    float angle = AttributeUtil.getAngle(firePos, hitPos) - 90;

                    // The fire effect and both sounds play only on a hit. A miss shows and plays
                    // nothing.
                    if (FireEffect != null) /// <summary> 발사 시 이펙트 존재 </summary>
                    {
                        Transform fireEffect = GameManager.EffectPool.Spawn(FireEffect, FireBone.position, Quaternion.AngleAxis(angle, Vector3.forward));
                        fireEffect.localScale = new Vector3(FireEffectScale, FireEffectScale, FireEffectScale);
                    }

                    targetHitEffect.localScale = new Vector3(HitEffectScale, HitEffectScale, HitEffectScale);

                    if (HitEffectRoateToDirection) /// <summary> 히트 이펙트 회전 </summary>
                    {
                        targetHitEffect.Rotate(new Vector3(0, 0, 1), angle);
                    }

                    if (FireSound != null)
                    {
                        SoundManager.PlaySFX(FireSound, false, 0.0f, GameManager.getVolumeByPosition(firePos, 0.0f));
                    }

                    if (HitSound != null)
                    {
                        SoundManager.PlaySFX(HitSound, false, 0.0f, GameManager.getVolumeByPosition(hitPos, 0.0f));
                    }
                }
            }

            // This is also reached when the target has no Destroyable, so a cycle never gets
            // shorter.
            yield return new WaitForSeconds(DelayAfterShot);
        }
    }
    #endregion
}
