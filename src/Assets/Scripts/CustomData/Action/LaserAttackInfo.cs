using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Beam weapon. After each recharge it picks one target and holds a beam on it. Every
/// DelayDamageTime it damages each eligible unit the beam touches, until the beam expires, leaves
/// range or misses its target.
/// </summary>
[Serializable]
public class LaserAttackInfo : AttackInfo
{
    public float Damage = 5; /// <summary> 공격 데미지 </summary>
    public float FireEffectScale = 1; /// <summary> 발사 할때 나오는 이펙트 크기 </summary>
    public float HitEffectScale = 1; /// <summary> 히트 할때 나오는 이펙트 크기 </summary>
    public bool HitEffectRoateToDirection = true; /// <summary> 히트 이펙트의 회전을 히트 방향과 같게 함. </summary>
    public float DelayDamageTime = 0.4f; /// <summary> 데미지를 주는 텀의 시간 </summary>
    public float RechargeTime = 4; /// <summary> 재충전 시간 </summary>
    public float KeepUpTime = 8; /// <summary> 유지 시간 </summary>
    [HideInInspector]
    public float CurrentKeepUpTime = 8; /// <summary> 현재 유지 시간 </summary>

    public Transform FireBone; /// <summary> 발사 자리 </summary>
    public Transform FireEffect; /// <summary> 발사 할때 생성되는 이펙트 </summary>
    public Vector3 FireCoreEffectScale; /// <summary> 발사 이펙트 중 코어 조절 </summary>
    public Transform HitEffect; /// <summary> 히트 할때 생성되는 이펙트 </summary>
    public AudioClip HitSound; /// <summary> 히트 할때 나오는 사운드 </summary>
    public bool IsOnlyShotFoward; /// <summary> 정면에만 발사 함. </summary>

    [Description("공격 타겟을 지정한 경우에만 공격 함.")]
    public bool DoNotUseAutoTarget; /// <summary> 자동 타겟 설정 하지 않음 </summary>

    public bool IsTargetTrace = true; /// <summary> 타겟 추적 유무 </summary>

    public float SplashRange; /// <summary> 레이저의 스플래시 범위, 꽁무니에 달려 있는 각 유닛의 히트 박스와 판정 함. </summary>
    private float SplashRangeSqr; //제곱한 레이저의 스플래시 범위

    #region 다형성 실행 함수

    /// <summary>
    /// 레이저 발사 스킬
    /// </summary>
    public override IEnumerator attack(Transform target, Transform attacker)
    {
        Unit unit = attacker.GetComponent<Unit>();
        Transform thisAttackTarget = null;
        // canSplash reads this squared value, so it is refreshed before any tick runs.
        SplashRangeSqr = SplashRange * SplashRange;

        while (attacker != null) /// <summary> 공격자가 DestroyRoutine 에 의해 파괴됬으낀 </summary>
        {
            if (unit.IsHalt == true) /// <summary> 지정 행동 일때 공격 안함 </summary>
            {
                yield return new WaitForSeconds(1.0f);
                continue;
            }

            // The recharge wait also comes before the very first shot.
            yield return new WaitForSeconds(RechargeTime); /// <summary> 재충전까지 대기 </summary>

            while (attacker != null) /// <summary> 공격자가 DestroyRoutine 이 호출됬으낀 </summary>
            {
                if (unit.search.isExistNearEnemy() == false) /// <summary> 룩업 리스트에 적 반응이 없으면 계속 대기 </summary>
                {
                    yield return new WaitForSeconds(0.12f);
                    continue;
                }

                if (unit.StunRemainTime > 0.0f) /// <summary> 스턴 상태 이면 </summary>
                {
                    yield return new WaitForSeconds(unit.StunRemainTime);
                    continue;
                }

                thisAttackTarget = null;

                // If the player-assigned target's grade is not allowed, there is no fallback to
                // auto targeting. The loop just waits and retries.
                if (unit.AttackTarget != null) /// <summary> 지정한 적이 있으면 타겟을 지정 함 </summary>
                {
                    UnitValue.ShipGrade targetShipGrade = unit.AttackTarget.GetComponent<UnitValue>().Grade;

                    if ((CanAttackTarget & targetShipGrade) == targetShipGrade)
                    {
                        thisAttackTarget = unit.AttackTarget;
                    }
                }
                else if (DoNotUseAutoTarget == false) /// <summary> 자동 타겟 이면 </summary>
                {
                    thisAttackTarget = unit.search.getNearestUnitInDistance(AttackRange, CanAttackTarget); /// <summary> 가장 근접한 타겟 탐색 </summary>
                }

                if (thisAttackTarget == null)
                {
                    yield return new WaitForSeconds(0.12f);
                    continue;
                }

                // The target's exposure bounds must cross the ray along FireBone.up.
                if (IsOnlyShotFoward) /// <summary> 정면 발사를 지정 했으면 정면에 타겟이 존재 하지 않으면 쏘지 않음 </summary>
                {
                    Ray rayFromFireBone = new Ray(FireBone.position, FireBone.up);
                    if (thisAttackTarget.GetComponent<Unit>().getExposureBounds().IntersectRay(rayFromFireBone) == false)
                    {
                        yield return new WaitForSeconds(0.12f);
                        continue;
                    }
                }

                Vector3 rayCenterPos = new Vector3(FireBone.position.x, FireBone.position.y, 0);
                // The 90 is subtracted because the beam direction comes from the effect's up axis,
                // as the hit ray below shows.
                float angle = AttributeUtil.getAngle(rayCenterPos, thisAttackTarget.position) - 90;

                Transform fireEffect = null;

                // The first child of FireBone is taken as the beam effect from an earlier shot and
                // reused. Setting PowerOff false turns it back on. In forward-only mode it keeps
                // its current rotation.
                if (FireBone.childCount > 0)
                {
                    fireEffect = FireBone.GetChild(0);
                    fireEffect.GetComponent<Animator>().SetBool("PowerOff", false);

                    if (IsOnlyShotFoward == false) /// <summary> 정면 발사가 아니면 각도 조절 함. </summary>
                    {
                        fireEffect.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
                    }
                }
                else
                {
                    fireEffect = Instantiate<Transform>(FireEffect, rayCenterPos, Quaternion.AngleAxis(angle, Vector3.forward));
                    fireEffect.localScale = new Vector3(FireEffectScale, FireEffectScale, FireEffectScale);
                    fireEffect.parent = FireBone;
                }

                if (fireEffect.GetComponent<TargetTracer>() == null)
                {
                    fireEffect.gameObject.AddComponent<TargetTracer>();
                }

                fireEffect.GetComponent<TargetTracer>().IsTrace = IsTargetTrace;
                fireEffect.GetComponent<TargetTracer>().Target = thisAttackTarget;
                CurrentKeepUpTime = KeepUpTime;

                Transform coreEffect = fireEffect.Find("lazer");

                if (coreEffect != null)
                {
                    coreEffect.localScale = FireCoreEffectScale;
                }


                unit.ShowSpeechBubble("BEAM_CANNON_ATTACK");
                // The one-second charge counts against keep-up time. Example: KeepUpTime 8 and
                // DelayDamageTime 0.4 leave 7 seconds, which allows 18 damage ticks (the 18th
                // starts with 0.2 left).
                yield return new WaitForSeconds(1.0f); /// <summary> 레이저 발사 준비 되기까지 기다림 </summary>
                CurrentKeepUpTime -= 1.0f;

                // isTargetHit starts true so the first tick runs. After that, any tick in which
                // the assigned target took no damage ends the beam.
                bool isTargetHit = true;

                while (thisAttackTarget != null && thisAttackTarget.gameObject.activeSelf && CurrentKeepUpTime > 0.0f && isTargetHit) /// <summary> 타겟을 파괴 하거나 유지를 많원했을 경우 </summary>
                {
                    if (unit.search.InRangeUnitList.ContainsKey(thisAttackTarget) == false || unit.search.InRangeUnitList[thisAttackTarget] > getAttackRangePow())
                    {
                        break; /// <summary> 타겟 범위 밖으로 벗어난게 확인 되면 사격 종료 </summary>
                    }

                    Ray ray = new Ray(fireEffect.position, fireEffect.up);
                    // This becomes true only when the assigned target passes every check below,
                    // including having a Destroyable.
                    isTargetHit = false;

                    foreach (Transform inRangeUnit in unit.search.InRangeUnitList.Keys) /// <summary> 룩업 범위 내에 있으면서 (공격 범위 보다 적음.) </summary>
                    {
                        if (inRangeUnit == null)
                        {
                            continue;
                        }

                        if (unit.search.InRangeUnitList[inRangeUnit] < getAttackRangePow()) /// <summary> 룩업 범위보다 사거리가 짧아 보이는 유닛을 제외 함 </summary>
                        {
                            Unit targetUnit = inRangeUnit.GetComponent<Unit>();

                            // Units other than the target are hit only when their IndirectDamage
                            // flag is set.
                            if ((targetUnit.unitValue.IndirectDamage == true || inRangeUnit == thisAttackTarget) == false)
                            {
                                continue;
                            }

                            if (targetUnit.getExposureBounds().IntersectRay(ray) == false) /// <summary> 레이저가 닿지는 않았지만 스플래시 범위 내가 적중 했다면 </summary>
                            {
                                // The hull size uses only the x extent of the bounds.
                                if (canSplash(ray, targetUnit.search.Info.FixPosition, targetUnit.getExposureBounds().size.x) == false)
                                {
                                    continue;
                                }
                            }

                            Destroyable inRangeDestroyable = targetUnit.destroyable;

                            if (inRangeDestroyable == null)
                            {
                                continue;
                            }

                            Transform targetHitEffect = inRangeDestroyable.applyRayDamage(Damage, ray, HitEffect);

                            if (targetHitEffect != null)
                            {
                                float hitEffectAngle = AttributeUtil.getAngle(FireBone.position, targetHitEffect.position) - 90;
                                targetHitEffect.localScale = new Vector3(HitEffectScale, HitEffectScale, HitEffectScale);

                                if (HitEffectRoateToDirection)
                                {
                                    targetHitEffect.Rotate(new Vector3(0, 0, 1), hitEffectAngle);
                                }

                                if (HitSound != null)
                                {
                                    SoundManager.PlaySFX(HitSound, false, 0.0f, GameManager.getVolumeByPosition(FireBone.position, 0.0f));
                                }
                            }

                            if (thisAttackTarget == inRangeUnit) /// <summary> 레이저가 타겟이 있는 방향으로 발사됨 </summary>
                            {
                                isTargetHit = true;
                            }
                        }
                    }

                    yield return new WaitForSeconds(DelayDamageTime);
                    CurrentKeepUpTime -= DelayDamageTime;
                }

                // Only the animator is switched off. The effect stays under FireBone and is reused
                // on the next shot.
                fireEffect.GetComponent<Animator>().SetBool("PowerOff", true);

                yield return new WaitForSeconds(0.6f); /// <summary> 꺼지는 애니메이션이 다 될때까지 </summary>

                // Leaves the search loop, so the outer loop waits RechargeTime again.
                break;
            }
        }
    }
    #endregion

    /// <summary>
    /// 레이저의 스플래시 적용이 가능한지 확인, 레이저가 측면에서 충돌했으나 측면에 판정영역을 넓히기 위한거
    /// </summary>
    /// <param name="ray"></param>
    /// <param name="targetPosition"></param>
    /// <param name="targetHullSize"></param>
    /// <returns></returns>
    private bool canSplash(Ray ray, Vector3 targetPosition, float targetHullSize)
    {
        // A SplashRange under 0.1 turns splash off entirely.
        if (SplashRange < 0.1f)
        {
            return false;
        }

        // Unity's Ray stores a normalised direction, so the squared length of this cross product
        // is the squared distance from the target to the beam line. The limit adds squares, not
        // lengths: SplashRange 2 and hull 3 give 4 + 9 = 13, about 3.6 units, not 5.
        return (Vector3.Cross(ray.direction, targetPosition - ray.origin).sqrMagnitude <= SplashRangeSqr + targetHullSize * targetHullSize);
    }
}
