/*
 * Fires volleys of launched objects from a coroutine. Once it has a target with a Destroyable, it
 * waits BeforeDelay and then walks FireInfoList in order. Each entry spawns an optional muzzle
 * effect, an optional launch prefab and a sound, all aimed at where the target stood when the
 * volley began. Optional Animator triggers mark the start of the wait, the moment before the first
 * shot, and the end of each cycle. getStatus builds a text summary from these fields plus the
 * stats of each launch prefab.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LauncherWeapon : Weapons {
    public Transform FireEffect;
    public float FireEffectScale = 1f;
    public AudioClip FireSound;

    /// <summary>
    /// One entry per shot in a volley, fired in list order. Start begins attacking only if the list
    /// has at least one entry.
    /// </summary>
    public List<LauncherWeaponFireInfo> FireInfoList = new List<LauncherWeaponFireInfo>();
    public bool IsLaunchToTarget = true;

    public Animator TargetAnimator;
    public bool DelayStartTrigger;
    public string DelayStartTriggerName = "DelayStart";

    public bool BeforeShotTrigger;
    public string BeforeShotTriggerName = "BeforeShot";

    public bool AfterShotTrigger;
    public string AfterShotTriggerName = "AfterShot";

    /// <summary>
    /// Wait before each volley, also shown as the attack-speed line in getStatus.
    /// </summary>
    public float BeforeDelay = 3;

    // Use this for initialization
    void Start () {
        if (Init() && FireInfoList.Count > 0) {
            StartCoroutine(attack());
        }
	}

    public string getStatus() {
        string retStatus = string.Empty;

        if (AttackRange > 0) {
            retStatus += Localization.Get("ID_PARTS_ATTACKRANGE") + " : " + this.AttackRange;
        }
        if (FireInfoList.Count > 0) {
            retStatus += "\n" + Localization.Get("ID_PARTS_ATTACKCOUNT") + " : " + this.FireInfoList.Count;
        }
        if (BeforeDelay > 0) {
            retStatus += "\n" + Localization.Get("ID_PARTS_ATTACKSPEED") + " : " + this.BeforeDelay;
        }

        for (int i = 0; i < FireInfoList.Count; i++) {
            Transform launchVehicle = FireInfoList[i].LaunchVehicle;
            if (launchVehicle == null) {
                continue;
            }

            // A prefab with a ProximityWeapon reports its own status and skips the UnitValue
            // lines. Otherwise only the first ProximityAttackInfoList entry is shown, and each
            // value only when above zero.
            ProximityWeapon proximityWeapon = launchVehicle.GetComponent<ProximityWeapon>();
            if (proximityWeapon != null) {
                retStatus += proximityWeapon.getStatus();
                continue;
            }

            UnitValue proximityUnitValue = launchVehicle.GetComponent<UnitValue>();
            if (proximityUnitValue != null && proximityUnitValue.ProximityAttackInfoList.Count > 0) {
                if (proximityUnitValue.ProximityAttackInfoList[0].Damage > 0) {
                    retStatus += "\n" + Localization.Get("ID_PARTS_TORPEDO") + " " + Localization.Get("ID_PARTS_ATTACKPOWER") + " : " + proximityUnitValue.ProximityAttackInfoList[0].Damage;
                }
                if (proximityUnitValue.ProximityAttackInfoList[0].StunTime > 0) {
                    retStatus += "\n" + Localization.Get("ID_PARTS_TORPEDO") + " " + Localization.Get("ID_PARTS_STUNTIME") + " : " + proximityUnitValue.ProximityAttackInfoList[0].StunTime;
                }
            }
        }
        return retStatus;
    }

    public IEnumerator attack() {
        GameObject target = null;
        while (true) {
            if (mUnit.IsHalt) {
                yield return new WaitForSeconds(1);
                continue;
            }

            // Stun is waited out in one step, then halt and stun are tested again.
            if (mUnit.StunRemainTime > 0) {
                yield return new WaitForSeconds(mUnit.StunRemainTime);
                continue;
            }

            target = getTarget();
            // 타겟이 없으면 발사 종료.
            if (target == null) {
                // Without a target the coroutine polls again once a second.
                yield return new WaitForSeconds(1);
                continue;
            }

            // 발사 정보 갱신..
            if (target == null) {
                target = getTarget();
            }

            // 갱신 했는데도 없으면 발사 종료.
            if (target == null) {
                yield return new WaitForSeconds(1);

                // 트리거 값이 있는 경우는, 즉시 애니메이션을 한번 끝 냄.
                if (TargetAnimator != null && AfterShotTrigger) {
                    TargetAnimator.SetTrigger(AfterShotTriggerName);
                }
                continue;
            }
            
            // 마지막으로 포착한 타겟에 미사일 발사..(목적지 미리 받아오고).
            Vector3 targetPosition = target.transform.position;
            // A target without a Destroyable is not fired at. The coroutine waits one second and
            // still fires AfterShot if it is set.
            Destroyable destroyable = target.GetComponent<Destroyable>();
            if(destroyable != null) {
                // DelayStart fires before the BeforeDelay wait and BeforeShot after it, so an
                // animation can cover the wind-up.
                if (TargetAnimator != null && DelayStartTrigger) {
                    TargetAnimator.SetTrigger(DelayStartTriggerName);
                }

                yield return new WaitForSeconds(BeforeDelay);
                if (TargetAnimator != null && BeforeShotTrigger) {
                    TargetAnimator.SetTrigger(BeforeShotTriggerName);
                }

                foreach (LauncherWeaponFireInfo info in FireInfoList) {
                    // Each entry's delay comes before its own shot, so a positive value on the
                    // first entry also delays the first shot after BeforeShot.
                    if (info.DelayPrevShot > 0) {
                        yield return new WaitForSeconds(info.DelayPrevShot);
                    }

                    Vector3 firePosition;
                    if (info.FireBone == null) {
                        // Without a FireBone, the offset is rotated by the weapon's localRotation
                        // only and added to its world position.
                        firePosition = this.transform.position + this.transform.localRotation * info.FirePointOffset;
                    }
                    else {
                        firePosition = info.FireBone.position;
                    }

                    // Angles use the position captured before the delays, while missiles receive
                    // the live transform. info.Angle adds a fixed offset: two entries with Angle
                    // -10 and 10 and no DelayPrevShot fire a two-shot spread in the same frame.
                    float angle = AttributeUtil.getAngle(firePosition, targetPosition) - 90 + info.Angle;
                    if (FireEffect != null) {
                        Transform fireEffect = Instantiate(FireEffect, firePosition, Quaternion.AngleAxis(angle, Vector3.forward)) as Transform;
                        fireEffect.localScale = new Vector3(FireEffectScale, FireEffectScale, FireEffectScale);
                    }
                    if (info.LaunchVehicle != null) {
                        // 미사일...
                        Transform vehicle = Instantiate(info.LaunchVehicle, firePosition, Quaternion.AngleAxis(angle, Vector3.forward)) as Transform;
                        // 공격 무인기 설정..
                        if (vehicle.GetComponent<MissileUnit>() != null) {
                            // The target can be destroyed during the delays; then the missile is
                            // spawned without a target.
                            if (target != null) {
                                vehicle.GetComponent<MissileUnit>().setTarget(target.transform);
                            }
                            // The speech line follows the prefab type: MissileUnit prefabs get the
                            // missile line, all others the torpedo line.
                            mUnit.ShowSpeechBubble("MISSILE_ATTACK");
                        }
                        else {
                            mUnit.ShowSpeechBubble("TORPEDO_ATTACK");
                        }
                    }
                    if (FireSound != null) {
                        SoundManager.PlaySFX(FireSound, false, 0, GameManager.getVolumeByPosition(firePosition, 0));
                    }
                }
            }
            else {
                yield return new WaitForSeconds(1);
            }

            // 트리거 값이 있는 경우 발사 종료시 즉시 끊어준다. 일반적으로는 트리거에 분기를 다 나둠.
            if (TargetAnimator != null && AfterShotTrigger) {
                // AfterShot fires once per cycle, whether or not a volley was fired.
                TargetAnimator.SetTrigger(AfterShotTriggerName);
            }
        }
    }
}

/// <summary>
/// Serializable so FireInfoList entries can be edited in the Inspector. The launcher reads every
/// field of each entry per shot.
/// </summary>
[System.Serializable]
public class LauncherWeaponFireInfo {
    // 유닛의 회전에 따름.
    public Transform FireBone;
    // 유닛의 회전에 따름.
    public Vector3 FirePointOffset = Vector3.zero;

    // 이전 발사 딜레이. 동시 발사에는 0을 넣음..
    public float DelayPrevShot;
    
    /// <summary>
    /// Prefab spawned per shot. When null, the entry still produces the muzzle effect and sound.
    /// </summary>
    public Transform LaunchVehicle;
    // 발사 각의 수정치
    public float Angle;
}
