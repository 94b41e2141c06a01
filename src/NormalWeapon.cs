/*
 * Fires instant-hit attack cycles from a coroutine. It waits BeforeDelay, checks halt, stun and
 * nearby enemies, and picks a target. Then, for each FireInfoList entry, it deals damage directly
 * through the target's Destroyable, with optional stun, muzzle and hit effects, sounds, and
 * square-area splash on enemies listed in GameManager. No projectile is spawned; effects are
 * placed from the hit effect that applyDamage returns. Only a finished pass over the entries makes
 * the next cycle wait BeforeDelay again.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class NormalWeapon : Weapons
{
    // 한 사이클의 공격 정보로 구성
    public List<NormalWeaponFireInfo> FireInfoList = new List<NormalWeaponFireInfo>();
    public float Damage = 5;
    public Transform FireEffect = null;
    public float FireEffectScale = 1;
    public Transform HitEffect = null;
    public float HitEffectScale = 1;
    public bool HitEffectRoateToDirection = true;
    public AudioClip FireSound = null;        // 발사 사운드
    public AudioClip HitSound = null;         // 맞을 때 사운드
    [Description("적 회피율을 수치만큼 감소 한다.")]
    public float HitRatePlus = 0;
    [Description("적에게 시간 만큼 스턴을 준다.")]
    public float StunTime = 0;
    public Transform StunEffect = null;
    [Description("적의 방어력을 수치 만큼 무시한다.")]
    public float Piercing = 0;
    // 한 사이클 전에 Delay를 준다.
    public float BeforeDelay = 3;
    /// <summary>
    /// Half the side of the square splash area centred on the hit point; 0 turns splash off.
    /// </summary>
    public float SplashRange = 0;
    public float SplashDamage = 0;
    public Transform SplashHitEffect = null;
    public float SplashHitEffectScale = 1;
    public AudioClip SplashHitSound = null;   // 맞을 때 사운드
    public float SplashPiercing = 0;
    public float SplashHitRatePlus = 0;

    /// <summary>
    /// Bit mask of grades that splash may hit. An enemy qualifies only when every bit of its grade
    /// is set here.
    /// </summary>
    public UnitValue.ShipGrade SplashCanAttackTarget = UnitValue.ShipGrade.SHIP_FIGHTER_PLATFORM;

    void Start()
    {
        if(Init())
        {
            if (FireInfoList.Count > 0)
            {
                StartCoroutine(attack());
            }
        }
    }

    public string getStatus()
    {
        string status = string.Empty;
        if (AttackRange > 0)
        {
            status += Localization.Get("ID_PARTS_ATTACKRANGE") + " : " + AttackRange;
        }
        if (Damage > 0)
        {
            status += "\n" + Localization.Get("ID_PARTS_ATTACKPOWER") + " : " + Damage;
        }
        if (FireInfoList.Count > 0)
        {
            status += "\n" + Localization.Get("ID_PARTS_ATTACKCOUNT") + " : " + FireInfoList.Count;
        }
        if (HitRatePlus > 0)
        {
            status += "\n" + Localization.Get("ID_PARTS_ACCURACY") + " : " + HitRatePlus;
        }
        if(StunTime > 0)
        {
            status += "\n" + Localization.Get("ID_PARTS_STUNTIME") + " : " + StunTime;
        }

        if (BeforeDelay > 0)
        {
            status += "\n" + Localization.Get("ID_PARTS_ATTACKSPEED") + " : " + BeforeDelay;
        }
        if (SplashRange > 0)
        {
            status += "\n" + Localization.Get("ID_PARTS_SPLASHRANGE") + " : " + SplashRange;
        }
        return status;
    }

    // 공격 패턴과 공격 대상을 찾는다. 
    // 비행기는 대상을 찾아 순찰한다.
    public IEnumerator attack()
    {
        GameObject target = null;
        // True at start and after each full cycle. The halt, stun, enemy and target checks below
        // use continue without setting it, so polling again does not repeat BeforeDelay.
        bool isNeedCharging = true;
        while (true)
        {
            // 사이클 사이에 딜레이를 준다.
            if (isNeedCharging)
            {
                isNeedCharging = false;
                yield return new WaitForSeconds(BeforeDelay);
            }

            if (mUnit.IsHalt)
            {
                yield return new WaitForSeconds(1);
                continue;
            }
            // 스턴에 걸렸는지 확인한다.
            if (mUnit.StunRemainTime > 0)
            {
                yield return new WaitForSeconds(mUnit.StunRemainTime);
                continue;
            }

            // 범위내에 적이 있는지 확인한다.
            if (!mUnit.search.isExistNearEnemy())
            {
                yield return new WaitForSeconds(0.62f);
                continue;
            }

            // 공격 타겟을 지정한다. 이미 지정된 타겟의 위치가 조금이라도 변하면 타겟을 변경한다.
            target = getTarget();

            // 타겟이 죽으면 공격을 시작하지 않는다.
            if (target == null)
            {
                yield return new WaitForSeconds(0.82f);
                continue;
            }

            // Chooses the ship line or the torpedo line from the target's UnitValue.IsShip.
            if (target.GetComponent<UnitValue>().IsShip)
            {
                mUnit.ShowSpeechBubble("NORMAL_ATTACK_SHIP");
            }
            else
            {
                mUnit.ShowSpeechBubble("NORMAL_ATTACK_TORPEDO");
            }

            foreach (NormalWeaponFireInfo info in FireInfoList)
            {
                // 이전 샷과의 딜레이를 정한다.
                if (info.DelayPrevShot > 0)
                {
                    yield return new WaitForSeconds(info.DelayPrevShot);
                }

                // A target destroyed during a shot delay compares equal to null, so a new one is
                // fetched. If none is found, each remaining entry is skipped but still waits its
                // own delay.
                if (target == null)
                {
                    target = getTarget();
                }

                // 대상이 죽으면 공격을 멈춘다.
                if (target == null)
                {
                    continue;
                }

                Destroyable destroyable = target.GetComponent<Destroyable>();
                if (destroyable == null)
                {
                    continue;
                }

                Vector3 firePos;
                if (info.FireBone == null)
                {
                    firePos = transform.position + (transform.localRotation * info.FirePointOffset);
                }
                else
                {
                    firePos = info.FireBone.position;
                }
                // Damage is applied at once, before any effect is spawned. Stun follows right
                // after, whether or not a hit effect comes back.
                Transform targetHitEffect = destroyable.applyDamage(Damage,
                    HitEffect,
                    mUnit.transform,
                    HitRatePlus, Piercing);

                if (StunTime > 0)
                {
                    destroyable.applyStun(StunTime, StunEffect);
                }

                // With no hit effect returned, this shot shows no muzzle effect, plays no sound
                // and deals no splash.
                if (targetHitEffect == null)
                {
                    continue;
                }

                Vector3 targetPos = targetHitEffect.position;
                // The angle runs from the fire point to the hit effect, not to the target centre.
                // It aims the muzzle effect and, when HitEffectRoateToDirection is set, turns the
                // hit effect.
                float angle = AttributeUtil.getAngle(firePos, targetPos) - 90;
                if (FireEffect != null)
                {
                    // Muzzle effects come from the shared EffectPool rather than from Instantiate.
                    Transform fireEffect = GameManager.EffectPool.Spawn(FireEffect, firePos, Quaternion.AngleAxis(angle, Vector3.forward));
                    fireEffect.localScale = new Vector3(FireEffectScale, FireEffectScale, FireEffectScale);
                }

                targetHitEffect.localScale = new Vector3(HitEffectScale, HitEffectScale, HitEffectScale);
                if (HitEffectRoateToDirection)
                {
                    targetHitEffect.Rotate(new Vector3(0, 0, 1), angle);
                }

                if (FireSound != null)
                {
                    SoundManager.PlaySFX(FireSound, false, 0, GameManager.getVolumeByPosition(firePos));
                }

                if (HitSound != null)
                {
                    SoundManager.PlaySFX(HitSound, false, 0, GameManager.getVolumeByPosition(targetPos));
                }

                if (SplashRange > 0)
                {
                    // Example: SplashRange 2 and a hit at (5, 3) give a square covering x 3 to 7
                    // and y 1 to 5, so corners beyond distance 2 are still hit.
                    Rect splashRect = new Rect(targetPos.x - SplashRange, 
                                               targetPos.y - SplashRange, 
                                               SplashRange * 2, 
                                               SplashRange * 2);
                    // The main target is not excluded, so if its rect overlaps the square it takes
                    // SplashDamage on top of Damage.
                    foreach (SearchInfo searchInfo in GameManager.EnemySearchInfoList)
                    {
                        if ((searchInfo.Grade & SplashCanAttackTarget) != searchInfo.Grade)
                        {
                            continue;
                        }
                        if (!searchInfo.getExposureRect().Overlaps(splashRect))
                        {
                            continue;
                        }
                        Transform hitEffect = searchInfo.OwnTransform.GetComponent<Destroyable>().applyDamage(
                            SplashDamage,
                            SplashHitEffect,
                            mUnit.transform,
                            SplashHitRatePlus, SplashPiercing);

                        // 타격이펙트를 표현한다.
                        if (hitEffect != null)
                        {
                            // Splash hit effects keep z scale 1, unlike the main hit effect, which
                            // is scaled on all three axes.
                            hitEffect.localScale = new Vector3(SplashHitEffectScale, SplashHitEffectScale, 1);
                            // 보이스 센드
                            if (SplashHitSound != null)
                            {
                                SoundManager.PlaySFX(SplashHitSound, false, 0, GameManager.getVolumeByPosition(hitEffect.position));
                            }
                        }
                    }
                }
            }
            // Only a completed pass over FireInfoList sets up the BeforeDelay wait again.
            isNeedCharging = true;
        }
    }
}
