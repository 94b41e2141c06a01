using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class ProximityWeapon : Weapons
{
    public Transform FireBone = null;
    public float Damage = 5;
    public Transform FireEffect = null;
    public float FireEffectScale = 1;
    public AudioClip FireSound = null;        // 발사 사운드
    public Transform HitEffect = null;
    public AudioClip HitSound = null;         // 맞을 때 사운드
    public float HitEffectScale = 1;
    public bool HitEffectRoateToDirection = true;
    [Description("적에게 시간 만큼 스턴을 준다.")]
    public float StunTime = 0;
    public Transform StunEffect = null;
    [Description("적의 방어력을 수치 만큼 무시한다.")]
    public float Piercing = 0;
    // 공격 주기 (공격판정이 끝난 다음 주기를 지켜 다시 공격판정)

    public float AttackPostDelay = 0;

    public bool IsSplash = true;
    public float SplashRange = 1;

    public bool IsSelfDestruction = true;

    void Start()
    {
        if (Init())
        {
        	StartCoroutine(attack());
        }
    }
    
    public string getStatus()
    {
        string status = string.Empty;
        if(AttackRange > 0)
        {
            status += Localization.Get("ID_PARTS_ATTACKRANGE") + " : " + AttackRange;
        }
        
        if(Damage > 0)
        {
            status += "\n" + Localization.Get("ID_PARTS_ATTACKPOWER") + " : " + Damage;
        }
        
        if(StunTime > 0)
        {
            status += "\n" + Localization.Get("ID_PARTS_STUNTIME") + " : " + StunTime;
        }
        
        if(SplashRange > 0)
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
        while (true)
        {
            // 정지상태인지 확인한다.
            if (mUnit.IsHalt)
            {
                yield return new WaitForSeconds(1);
                continue;
            }
            
            // 공격 타겟을 지정한다. 이미 지정된 타겟의 위치가 조금이라도 변하면 타겟을 변경한다.
            target = getTarget();
                

            // 타겟이 죽으면 공격을 시작하지 않는다.
            if (target == null)
            {
                yield return new WaitForFixedUpdate();
                continue;
            }
            
            // 공격 범위에 겹치면 타격판정을 시작
            Searching targetSearching = target.GetComponent<Searching>(); 
            Rect targetRect = targetSearching.getCurrentExposureRect();
            if(overlapTarget(targetRect))
            {
                Destroyable destroyable = target.GetComponent<Destroyable>();
                if (destroyable != null)
                {
                    Vector3 firePos = FireBone.position;
                    Transform targetHitEffect = destroyable.applyNearDamage(Damage, FireBone.position, HitEffect, Piercing);
                    
                    if (StunTime > 0)
                    {
                        destroyable.applyStun(StunTime, StunEffect);
                    }

                    if (targetHitEffect != null)
                    {
                        Vector3 targetPos = targetHitEffect.position;
                        float angle = AttributeUtil.getAngle(firePos, targetPos) - 90;
                        if (FireEffect != null)
                        {
                            Transform fireEffect = Instantiate(FireEffect
                                                               , FireBone.position
                                                               , Quaternion.AngleAxis(angle, Vector3.forward)) as Transform;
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
                    }

                    IEnumerable<Transform> inScopeUnits = mUnit.search.InRangeUnitList
                        .Where(element => IsSplash && element.Value < SplashRange * SplashRange)
                        .Select(element => element.Key);

                    foreach (Transform inScopeUnit in inScopeUnits)
                    {
                        if (inScopeUnit == null)
                        {
                            continue;
                        }
                        Unit targetUnit = inScopeUnit.GetComponent<Unit>();
                        if(!targetUnit.unitValue.IndirectDamage) 
                        {
                            continue;
                        }
                        if (inScopeUnit != target.transform && (targetUnit.unitValue.Grade & CanAttackTarget) == targetUnit.unitValue.Grade)
                        {
                            targetUnit.destroyable.applyNearDamage(Damage, FireBone.position, HitEffect, Piercing);
                            if (StunTime > 0)
                            {
                                targetUnit.destroyable.applyStun(StunTime, StunEffect);
                            }
                        }
                    }

                    // 공격이 끝나면 유닛을 제거한다.
                    if (IsSelfDestruction)
                    {
                        Destroy(mUnit.gameObject);
                        break;
                    }
                }
            }

            // 다음 공격 까지 큰 딜레이를 준다.
            if (AttackPostDelay < 0.1f)
            {
                yield return new WaitForFixedUpdate();
            }
            else
            {
                yield return new WaitForSeconds(AttackPostDelay);
            }
        }
    }
}
