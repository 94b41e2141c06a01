/*
 * Drives a continuous beam from a coroutine. After each RechargeTime it waits for an enemy and
 * picks a target, then turns on a beam effect that can follow that target. After a one-second
 * warm-up it deals ray damage every DelayDamageTime seconds. This stops when the target dies,
 * leaves range or stops being hit, or when KeepUpTime runs out. Each tick casts a ray along the
 * beam effect's up axis and hurts the target plus in-range indirect-damage units the ray or
 * canSplash reaches. The effect object is created once, parented to the weapon, and reused through
 * its Animator PowerOff flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LaserWeapon : Weapons {
    public float Damage = 5;
    public Transform FireEffect;
    public float FireEffectScale = 1.0f;
    public Vector3 FireCoreEffectScale;
    public Transform HitEffect;
    public float HitEffectScale = 1f;
    public bool HitEffectRoateToDirection = true;
    public AudioClip HitSound;
    public float DelayDamageTime = 0.4f;
    public float RechargeTime = 4f;
    public float KeepUpTime = 8f;
    [HideInInspector]
    public float CurrentKeepUpTime = 8.0f;
    public bool IsOnlyShotFoward;
    public bool IsTargetTrace = true;

    [Description("공격 타겟을 지정한 경우에만 공격 함.")]
    public bool DoNotUseAutoTarget;

    // 스플래시 적용 범위..
    public float SplashRange;
    /// <summary>
    /// Squared SplashRange, computed once in Start. Later changes to SplashRange alter only the
    /// enable check in canSplash, not this threshold.
    /// </summary>
    private float SplashRangeSqr;

    // Use this for initialization
    void Start () {
        SplashRangeSqr = SplashRange * SplashRange;
        if (Init()) {
            StartCoroutine(attack());
        }
	}
	
    public string getStatus() {
        string retStatus = string.Empty;

        if (AttackRange > 0) {
            retStatus += Localization.Get("ID_PARTS_ATTACKRANGE") + " : " + this.AttackRange;
        }
        if (Damage > 0) {
            retStatus += "\n" + Localization.Get("ID_PARTS_ATTACKPOWER") + " : " + this.Damage;
        }
        if (RechargeTime > 0) {
            retStatus += "\n" + Localization.Get("ID_PARTS_RECHARGETIME") + " : " + this.RechargeTime;
        }
        if (KeepUpTime > 0) {
            retStatus += "\n" + Localization.Get("ID_PARTS_ATTACKDURATION") + " : " + this.KeepUpTime;
        }
        if (SplashRange > 0) {
            retStatus += "\n" + Localization.Get("ID_PARTS_SPLASHRANGE") + " : " + this.SplashRange;
        }

        return retStatus;
    }

    public IEnumerator attack() {
        Transform thisAttackTarget = null;
        Transform fireEffect = null;

        while(true) {
            // Halt is tested once per shot, here, before the recharge wait; the inner search loop
            // does not test it again.
            if (mUnit.IsHalt) {
                yield return new WaitForSeconds(1);
                continue;
            }

            // 최초 심사숙고..
            yield return new WaitForSeconds(RechargeTime);
            // Search loop: polls every 0.12 s until a shot is fired, then breaks out, so the next
            // shot again waits a full RechargeTime.
            while(true) {
                if (!mUnit.search.isExistNearEnemy()) {
                    yield return new WaitForSeconds(0.12f);
                    continue;
                }

                if (mUnit.StunRemainTime > 0) {
                    // Waits out the whole remaining stun in one step, then repeats every check.
                    yield return new WaitForSeconds(mUnit.StunRemainTime);
                    continue;
                }

                // 공격할 타겟을 확정 함.
                thisAttackTarget = null;
                if (mUnit.AttackTarget != null) {
                    UnitValue.ShipGrade targetShipGrade = mUnit.AttackTarget.GetComponent<UnitValue>().Grade;
                    // Bit-mask test: a forced target is accepted only if every bit of its grade is
                    // set in CanAttackTarget. A mask holding two grades accepts a target of either
                    // one. A rejected forced target does not fall back to auto-targeting.
                    if ((CanAttackTarget & targetShipGrade) == targetShipGrade) {
                        thisAttackTarget = mUnit.AttackTarget; 
                    }
                }
                else if (!DoNotUseAutoTarget) {
                    // Auto-targeting runs only when no target was forced and DoNotUseAutoTarget is
                    // off.
                    thisAttackTarget = mUnit.search.getNearestUnitInDistance(AttackRange, CanAttackTarget);
                }
                if (thisAttackTarget == null) {
                    yield return new WaitForSeconds(0.12f);
                    continue;
                }

                if (IsOnlyShotFoward) {
                    // Forward-only mounts fire only when the target's exposure bounds lie on the
                    // ray from the weapon along its up axis. Otherwise the search keeps polling.
                    Ray rayFromFireBone = new Ray(this.transform.position, this.transform.up);
                    if (!thisAttackTarget.GetComponent<Unit>().getExposureBounds().IntersectRay(rayFromFireBone)) {
                        yield return new WaitForSeconds(0.12f);
                        continue;
                    }
                }

                // Z is flattened to 0 so the beam lies in the 2D play plane.
                Vector3 firePosition = new Vector3(this.transform.position.x, this.transform.position.y, 0);
                // The damage ray later uses fireEffect.up, so this rotation decides where damage
                // lands.
                float angle = AttributeUtil.getAngle(firePosition, thisAttackTarget.position) - 90;
                if (fireEffect == null) {
                    fireEffect = Instantiate(FireEffect, firePosition, Quaternion.AngleAxis(angle, Vector3.forward)) as Transform;
                    fireEffect.localScale = new Vector3(FireEffectScale, FireEffectScale, FireEffectScale);
                    fireEffect.parent = transform;
                }
                else {
                    // 이펙트 상태 초기화..
                    fireEffect.GetComponent<Animator>().SetBool("PowerOff", false);
                    // A forward-only beam keeps the rotation it gets from its parent instead of
                    // being re-aimed.
                    if (!IsOnlyShotFoward) {
                        fireEffect.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
                    }
                }

                // TargetTracer is added once and only its settings change afterwards, so a reused
                // effect never gets a second tracer.
                if (fireEffect.GetComponent<TargetTracer>() == null) {
                    fireEffect.gameObject.AddComponent<TargetTracer>();
                }
                fireEffect.GetComponent<TargetTracer>().IsTrace = IsTargetTrace;
                fireEffect.GetComponent<TargetTracer>().Target = thisAttackTarget;

                CurrentKeepUpTime = KeepUpTime;

                Transform coreEffect = fireEffect.Find("lazer");
                if (coreEffect != null) {
                    coreEffect.localScale = FireCoreEffectScale;
                }

                // 대사 출력 해주고..
                mUnit.ShowSpeechBubble("BEAM_CANNON_ATTACK");
                yield return new WaitForSeconds(1);

                // Example: KeepUpTime 8 and DelayDamageTime 0.4 leave 7 after the warm-up. That
                // gives about 18 ticks, at 7, 6.6 … 0.2, before the time runs out.
                CurrentKeepUpTime--;
                
                // 이렇게 하는 이유는 데미지 주기전에 타겟을 소멸 시키지 않은 상황에서 공격 명령을 취소 시키기 위해서.
                bool isTargetHit = true;
                // isTargetHit starts true so the first tick always runs. After that the beam stops
                // as soon as a tick passes without hitting the chosen target, even if it hit
                // others.
                while(thisAttackTarget != null && thisAttackTarget.gameObject.activeSelf && CurrentKeepUpTime > 0 && isTargetHit) {
                    // The target must still be in the in-range map with a stored value no greater
                    // than getAttackRangePow(). ContainsKey is checked first so the indexer never
                    // throws.
                    if (!mUnit.search.InRangeUnitList.ContainsKey(thisAttackTarget) || mUnit.search.InRangeUnitList[thisAttackTarget] > getAttackRangePow()) {
                        break;
                    }

                    Ray ray = new Ray(fireEffect.position, fireEffect.up);
                    isTargetHit = false;

                    foreach (Transform inRangeUnit in mUnit.search.InRangeUnitList.Keys) {
                        if (inRangeUnit == null) {
                            continue;
                        }
                        if (mUnit.search.InRangeUnitList[inRangeUnit] < getAttackRangePow()) {
                            Unit targetUnit = inRangeUnit.GetComponent<Unit>();
                            // Units other than the chosen target are damaged only if their
                            // unitValue has IndirectDamage set.
                            if (!targetUnit.unitValue.IndirectDamage && inRangeUnit != thisAttackTarget) {
                                continue;
                            }

                            // 타겟의 히트박스와 레이저 인터센트 체크...
                            if (!targetUnit.getExposureBounds().IntersectRay(ray)) {
                                // 타겟의 히트넓이가 큰 경우는 스플래시 적용.
                                if (!canSplash(ray, targetUnit.search.Info.FixPosition, targetUnit.getExposureBounds().size.x)) {
                                    continue;
                                }
                            }

                            // A unit without a Destroyable takes no damage, and if it is the
                            // target it does not count as hit.
                            Destroyable destroyable = targetUnit.destroyable;
                            if (destroyable == null) {
                                continue;
                            }

                            // When applyRayDamage returns no hit effect, the effect styling and
                            // hit sound are skipped but the hit still counts.
                            Transform targetHitEffect = destroyable.applyRayDamage(Damage, ray, HitEffect);
                            if (targetHitEffect != null) {
                                float hitEffectAngle = AttributeUtil.getAngle(this.transform.position, targetHitEffect.position) - 90;
                                targetHitEffect.localScale = new Vector3(HitEffectScale, HitEffectScale, HitEffectScale);
                                if (HitEffectRoateToDirection) {
                                    targetHitEffect.Rotate(new Vector3(0,0,1), hitEffectAngle);      
                                }
                                if (HitSound != null) {
                                    SoundManager.PlaySFX(HitSound, false, 0, GameManager.getVolumeByPosition(this.transform.position, 0));
                                }
                            }

                            if (thisAttackTarget == inRangeUnit) {
                                isTargetHit = true;
                            }
                        }
                    }

                    yield return new WaitForSeconds(DelayDamageTime);
                    CurrentKeepUpTime -= DelayDamageTime;
                }

                // 이펙트 끄기..
                fireEffect.GetComponent<Animator>().SetBool("PowerOff", true);
                // Gives the PowerOff animation time to play before the next recharge wait starts.
                yield return new WaitForSeconds(0.6f);
                break;
            }
        } // while(true)
    }

    /// <summary>
    /// Unity normalizes a Ray's direction, so the squared cross product equals the squared distance
    /// from targetPosition to the ray's line. That is compared with SplashRange squared plus the
    /// hull width squared. With SplashRange 3 and width 4 the limit is 9 + 16 = 25, so a unit up to
    /// 5 units from the line passes.
    /// </summary>
    private bool canSplash(Ray ray, Vector3 targetPosition, float targetHullSize) {
        // Splash is off for ranges under 0.1.
        if (SplashRange < 0.1f) {
            return false;
        }
        // addition of squares is always faster than expensive square root operation.
        return (Vector3.Cross(ray.direction, (targetPosition - ray.origin))).sqrMagnitude <= (SplashRangeSqr + targetHullSize * targetHullSize);
    }
}
