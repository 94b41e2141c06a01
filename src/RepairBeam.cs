using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class RepairBeam : Weapons
{
    // 선체 총 부품을 기준으로 사격 방향을 결정한다.
    public Transform FireBone = null;
    public Transform CureEffect = null;
    public Vector3 CureEffectScale;

    public Transform HitEffect = null;
    public AudioClip HitSound = null;         // 맞을 때 사운드
    public float Damage = 5;
    public float HitEffectScale = 1;
    public bool HitEffectRoateToDirection = true;
    // 공격 사이의 딜레이
    public float RechargeTime = 2.0f;
    public float KeepUpTime = 5.0f;
    private float CurrentKeepUpTime = 5;
    public float RepairDelay = 0.4f;

    // 특별하게 사용되는 변수
    public float RepairEffectHeight = 0.9f;

    public List<Transform> InRangeUnitList = new List<Transform>();
    public List<float> DistancePowList = new List<float>();
    public List<float> HealthRateList = new List<float>();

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
        if (AttackRange > 0)
        {
            status += Localization.Get("ID_PARTS_ATTACKRANGE") + " : " + AttackRange;
        }
        
        if(Damage > 0)
        {
            status += "\n" + Localization.Get("ID_PARTS_REPAIRAMOUNT") + " : " + Damage;
        }
        
        if(KeepUpTime > 0)
        {
            status += "\n" + Localization.Get("ID_PARTS_ATTACKDURATION") + " : " + KeepUpTime;
        }
        
        if(RechargeTime > 0)
        {
            status += "\n" + Localization.Get("ID_PARTS_RECHARGETIME") + " : " + RechargeTime;
        }
        return status;
    }
    
    public void refreshInRangeUnitList(Unit unit)
    {
        InRangeUnitList.Clear();
        DistancePowList.Clear();
        HealthRateList.Clear();

        List<Transform> teamUnitList;
        if (unit.unitValue.Side == UnitValue.TeamSide.PLAYER ||
            unit.unitValue.Side == UnitValue.TeamSide.ALLIANCE)
        {
            teamUnitList = GameManager.PlayerUnitList;
        }
        else
        {

            teamUnitList = GameManager.EnemyUnitList;
        }

        foreach (Transform teamUnit in teamUnitList)
        {
            if (teamUnit == null)
            {
                continue;
            }

            UnitValue teamUnitValue = teamUnit.GetComponent<UnitValue>();
            if (teamUnitValue.Grade == UnitValue.ShipGrade.LAUNCHVEHICLE || teamUnitValue.IsDestroyed)
            {
                continue;
            }
            if (teamUnit == unit.transform)
            {
                continue;
            }

            // 복구 가능한 장갑이 있는 유닛만 리스트에 포함시킨다.
            Destroyable destroyable = teamUnit.GetComponent<Destroyable>();
            if (destroyable == null)
            {
                continue;
            }
            if (teamUnitValue.MaxHealthPoint <= teamUnitValue.HealthPoint)
            {
                continue;
            }

            float DistancePow = unit.search.isInRange(teamUnit, FireBone.position, AttackRange);
            if (DistancePow >= 0)
            {
                InRangeUnitList.Add(teamUnit);
                DistancePowList.Add(DistancePow);
                HealthRateList.Add(teamUnitValue.HealthPoint / teamUnitValue.MaxHealthPoint);
            }
        }
    }

    private void resetRepairEffect(Transform RepairEffect, GameObject CureTarget)
    {
        if (RepairEffect != null && CureTarget != null)
        {
            // 주파수의 거리에 따라 이펙트의 길이를 조절
            float length = Vector2.Distance(RepairEffect.position, CureTarget.transform.position) / RepairEffectHeight;
            Transform mainBeam = RepairEffect.Find("repair_main_code");
            if (mainBeam != null)
            {
                mainBeam.localScale = new Vector3(1, length, 1);
            }
        }
    }

    public Transform getClosestTeamUnit()
    {
        float closestDistancePow = AttackRange * AttackRange;
        Transform target = null;
        for (int i = 0; i < DistancePowList.Count; i++)
        {
            if (DistancePowList[i] < closestDistancePow)
            {
                target = InRangeUnitList[i];
                closestDistancePow = DistancePowList[i];
            }
        }
        return target;
    }

    public GameObject getLowestHealthUnit()
    {
        float healthRate = 1.0f;
        Transform target = null;
        for (int i = 0; i < HealthRateList.Count; i++)
        {
            if (HealthRateList[i] < healthRate)
            {
                target = InRangeUnitList[i];
                healthRate = HealthRateList[i];
            }
        }
        if(target == null)
        {
            return null;
        }
        return target.gameObject;
    }

    // 공격 패턴과 공격 대상을 찾는다. 
    public IEnumerator attack()
    {
        GameObject target = null;
        bool needCharge = true;

        if (RepairEffectHeight == 0)
        {
            RepairEffectHeight = 0.9f;
        }

        Transform EffectInstance = null;

        while (true)
        {
            // 다음 공격 까지 큰 딜레이를 준다.
            if (needCharge)
            {
                needCharge = false;
                yield return new WaitForSeconds(RechargeTime);
                continue;
            }

            // 정지상태인지 확인한다.
            if (mUnit.IsHalt)
            {
                yield return new WaitForSeconds(1);
                continue;
            }

            // 범위전체 목록을 초기화 하여 다시 만든다.
            refreshInRangeUnitList(mUnit);

            // 복구시킬 대상이 없으면, 공격을 시작하지 않는다.
            if (InRangeUnitList.Count < 1)
            {
                yield return new WaitForSeconds(1);
                continue;
            }

            // 가장 체력이 낮은 유닛.
            target = getLowestHealthUnit();

            // 타겟이 되는 유닛이 없으면, 공격을 시작하지 않는다.
            if (target == null)
            {
                yield return new WaitForSeconds(1);
                continue;
            }

            Vector3 firePos = new Vector3(FireBone.position.x, FireBone.position.y, 0);
            float angle = AttributeUtil.getAngle(firePos, target.transform.position) - 90;
            // 레이져 이펙트를 표현한다. 
            if (EffectInstance == null)
            {
                EffectInstance = Instantiate(CureEffect
                    , firePos
                    , Quaternion.AngleAxis(angle, Vector3.forward)) as Transform;
                EffectInstance.localScale = CureEffectScale;
                EffectInstance.parent = FireBone;
            }
            else
            {
                EffectInstance.gameObject.SetActive(true);
            }

            if (EffectInstance.GetComponent<TargetTracer>() == null)
            {
                EffectInstance.gameObject.AddComponent<TargetTracer>();
            }
            EffectInstance.GetComponent<TargetTracer>().IsTrace = true;
            EffectInstance.GetComponent<TargetTracer>().Target = target.transform;

            resetRepairEffect(EffectInstance, target);

            // 또한 정비 시간을 정해준다.
            CurrentKeepUpTime = KeepUpTime;

            // 공격 준비시간을 보여준다.
            yield return new WaitForSeconds(0.3667f);

            CurrentKeepUpTime -= 0.3667f;

            // 공격 시작을 알린다.
            mUnit.ShowSpeechBubble("REPAIR_START");

            // 공격시간 또는 대장장치가 파괴될 때가지 (공격줄기가 끊이지 않는다.)
            while (target != null && CurrentKeepUpTime > 0)
            {
                refreshInRangeUnitList(mUnit);
                if (!InRangeUnitList.Contains(target.transform))
                {
                    target = getLowestHealthUnit();
                    if (target == null)
                    {
                        break;
                    }
                }
                // 스턴에 걸렸는지 확인한다.
                if (mUnit.StunRemainTime > 0)
                {
                    break;
                }

                resetRepairEffect(EffectInstance, target);

                Destroyable destroyable = target.GetComponent<Destroyable>();
                UnitValue unitValue = target.GetComponent<UnitValue>();
                if (destroyable == null || unitValue == null)
                {
                    continue;
                }
                if (unitValue.HealthPoint < unitValue.MaxHealthPoint)
                {
                    unitValue.HealthPoint += Damage;
                    if (unitValue.HealthPoint > unitValue.MaxHealthPoint)
                    {
                        unitValue.HealthPoint = unitValue.MaxHealthPoint;
                    }
                }

                // 유닛이 맞았을 때 타격 이펙트를 표현한다.
                if(HitEffect != null)
                {
                    Transform targetHitEffect = Instantiate(HitEffect
                           , target.transform.position
                           , Quaternion.identity) as Transform;

                    if (targetHitEffect != null)
                    {
                        targetHitEffect.localScale = new Vector3(HitEffectScale, HitEffectScale, HitEffectScale);
                        if (HitEffectRoateToDirection)
                        {
                            float hitEffectAngle = AttributeUtil.getAngle(FireBone.position, targetHitEffect.position) - 90;
                            targetHitEffect.Rotate(new Vector3(0, 0, 1), hitEffectAngle);
                        }

                        if (HitSound != null)
                        {
                            SoundManager.PlaySFX(HitSound, false, 0, GameManager.getVolumeByPosition(FireBone.position));
                        }
                    }
                }
                

                yield return new WaitForSeconds(RepairDelay);
                CurrentKeepUpTime -= RepairDelay;
            }

            // 이펙트를 끝낸다.
            EffectInstance.GetComponent<Animator>().SetBool("IsOff", true);
            yield return new WaitForSeconds(0.5f);
            Destroy(EffectInstance.gameObject);
            EffectInstance = null;
            needCharge = true;
        }
    }
}
