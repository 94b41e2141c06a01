/*
 * Fires one launcher volley per call of attack. The inherited mIsAttack flag works as a lock, and
 * every exit after it is set clears it again. The target is checked against range and the grade
 * mask, and the nearest valid unit replaces it if it fails. A pre-shot delay follows, then the
 * fire effect, projectile, sound and side launchers start together. A post-shot delay ends the
 * volley, and optional animator triggers can be timed inside either delay.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class LauncherAttackInfo : AttackInfo
{
    public float FireEffectScale = 1; /// <summary> 발사 이펙트 크기 </summary>
    public float DelayBeforShot = 0.5f; /// <summary> 발사 하기 전 딜레이 </summary>
    public float DelayAfterShot = 0.5f; /// <summary> 발사 한 후 딜레이 </summary>
    public bool IsLaunchToTarget = true; /// <summary> 발사 발체 목표 함: 미사일 같이 목표를 추적하는 발사체 필요 함. </summary>

    public Transform LaunchVehicle; /// <summary> 발사체 </summary>
    public Transform FireBone; /// <summary> 발사 위치 </summary>
    public Transform FireEffect; /// <summary> 발사 이펙트 </summary>
    public AudioClip FireSound;  /// <summary> 발사 사운드 </summary>

    /// <summary>
    /// Optional animator cues. BeforeShotTime and AfterShotTime set how far into a delay the
    /// trigger fires; a value of 0 or one longer than its delay fires the trigger at once.
    /// </summary>
    public Animator TargetAnimator;
    public bool BeforeShotTrigger = false;
    public float BeforeShotTime;
    public string BeforeShotTriggerName = "BeforeShot";
    public bool AfterShotTrigger = false;
    public float AfterShotTime;
    public string AfterShotTriggerName = "AfterShot";

    /// <summary>
    /// Each entry runs as its own coroutine on the attacking unit, using the main shot's angle. The
    /// main shot does not wait for these.
    /// </summary>
    public List<SideLauncherAttackInfo> SideLauncherInfoList = new List<SideLauncherAttackInfo>(); /// <summary> 메인 발사체 옆에 발사되는 발사체 </summary>

    #region 다형성 실행 함수

    /// <summary>
    /// 런처 발사 스킬
    /// </summary>
    public override IEnumerator attack(Transform target, Transform attacker)
    {
        // A second call while a volley is running ends at once, so volleys never overlap.
        if (mIsAttack || FireBone == null)
        {
            yield break;
        }

        mIsAttack = true;

        Unit unit = attacker.GetComponent<Unit>();

        if (unit.IsHalt == true) /// <summary> 지정 행동 일때 공격 안함 </summary>
        {
            yield return new WaitForSeconds(1.0f);
            mIsAttack = false;
            yield break;
        }

        if (target != null)
        {
            // The target is kept only if the unit's search list holds it and its stored distance
            // is within getAttackRangePow().
            if (!unit.search.InRangeUnitList.ContainsKey(target) || unit.search.InRangeUnitList[target] > getAttackRangePow())
            {
                target = null;
            }
        }

        if (target != null)
        {
            UnitValue.ShipGrade targetShipGrade = target.GetComponent<UnitValue>().Grade;

            // The target's grade must fit fully inside the CanAttackTarget bit mask; sharing only
            // some bits is not enough.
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

        if(TargetAnimator != null && BeforeShotTrigger)
        {
            // With DelayBeforShot 0.5 and BeforeShotTime 0.2, the code waits 0.3, fires the
            // trigger, then waits 0.2. The trigger lands 0.2 before the shot and the total delay
            // stays 0.5.
            if(BeforeShotTime > DelayBeforShot || BeforeShotTime == 0)
            {
                TargetAnimator.SetTrigger(BeforeShotTriggerName);
                yield return new WaitForSeconds(DelayBeforShot);
            }
            else
            {
                yield return new WaitForSeconds(DelayBeforShot - BeforeShotTime);
                if (TargetAnimator != null)
                {
                    TargetAnimator.SetTrigger(BeforeShotTriggerName);
                }
                yield return new WaitForSeconds(BeforeShotTime);
            }
        }
        else 
        {
            yield return new WaitForSeconds(DelayBeforShot);
        }
        
        // Unity's null check catches a target or attacker destroyed during the delay. The
        // post-shot delay still runs before the lock is released.
        if (target == null || attacker == null)
        {
            yield return new WaitForSeconds(DelayAfterShot);
            mIsAttack = false;
            yield break;
        }

        // A stunned unit skips the shot and keeps the lock through the stun plus the post-shot
        // delay.
        if (unit.StunRemainTime > 0.0f) /// <summary> 스턴 상태 이면 </summary>
        {
            yield return new WaitForSeconds(DelayAfterShot + unit.StunRemainTime);
            mIsAttack = false;
            yield break;
        }

        Destroyable destroyable = target.GetComponent<Destroyable>();

        // Nothing is fired at a target without a Destroyable, but the post-shot delay below still
        // runs.
        if (destroyable != null)
        {
            Vector3 firePosion = new Vector3(FireBone.position.x, FireBone.position.y, 0);
            // The angle is measured on the z = 0 plane and offset by -90 degrees. The effect and
            // projectile are rotated by it around the z axis.
            float angle = AttributeUtil.getAngle(firePosion, target.position) - 90;

            if (FireEffect != null) /// <summary> 발사 시 이펙트 존재 </summary>
            {
                Transform fireEffect = Instantiate<Transform>(FireEffect, firePosion, Quaternion.AngleAxis(angle, Vector3.forward));
                fireEffect.localScale = new Vector3(FireEffectScale, FireEffectScale, FireEffectScale);
            }

            if (LaunchVehicle != null) /// <summary> 발사체를 지정 했으면 </summary>
            {
                Transform vehicle = Instantiate<Transform>(LaunchVehicle, new Vector3(FireBone.position.x, FireBone.position.y, 0), Quaternion.AngleAxis(angle, Vector3.forward));

                // A MissileUnit projectile is given the target to follow. Any other projectile
                // flies along its spawn rotation.
                if (vehicle.GetComponent<MissileUnit>() != null)
                {
                    vehicle.GetComponent<MissileUnit>().setTarget(target);
                    unit.ShowSpeechBubble("MISSILE_ATTACK");
                }
                else
                {
                    unit.ShowSpeechBubble("TORPEDO_ATTACK");
                }
            }

            if (FireSound != null)
            {
                SoundManager.PlaySFX(FireSound, false, 0.0f, GameManager.getVolumeByPosition(firePosion, 0.0f));
            }

            if (SideLauncherInfoList.Count > 0)
            {
                foreach (SideLauncherAttackInfo sideAttack in SideLauncherInfoList)
                {
                    unit.StartCoroutine(sideAttack.attack(angle));
                }
            }
        }

        if (TargetAnimator != null && AfterShotTrigger)
        {
            // With DelayAfterShot 0.5 and AfterShotTime 0.2, the code waits 0.2, clears the
            // pending before-shot trigger, sets the after-shot trigger, then waits 0.3.
            if (AfterShotTime > DelayAfterShot || AfterShotTime == 0)
            {
                TargetAnimator.SetTrigger(AfterShotTriggerName);
                yield return new WaitForSeconds(DelayAfterShot);
            }
            else
            {
                yield return new WaitForSeconds(AfterShotTime);
                if (TargetAnimator != null)
                {
                    TargetAnimator.ResetTrigger(BeforeShotTriggerName);
                    TargetAnimator.SetTrigger(AfterShotTriggerName);
                }
                yield return new WaitForSeconds(DelayAfterShot - AfterShotTime);
            }
        }
        else
        {
            yield return new WaitForSeconds(DelayAfterShot);
        }

        mIsAttack = false;
    }
    #endregion
}
