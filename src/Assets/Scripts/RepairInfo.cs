/*
 * Runs a repair beam in place of its base class's attack. Each call counts down a recharge, then
 * picks the friendly unit in range with the lowest health ratio and spawns a beam effect on
 * FireBone that follows it. It then heals Damage points every RepairDelay seconds until KeepUpTime
 * runs out, the target leaves the list, or the healer is stunned. InRangeUnitList, DistancePowList
 * and HealthRateList are parallel lists rebuilt together by refreshInRangeUnitList, so one index
 * means the same unit in all three; OnDisable tears down a live beam and starts a full recharge.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class RepairInfo : AttackInfo
{
	public List<Transform> InRangeUnitList = new List<Transform>();
	public List<float> DistancePowList = new List<float>();
	public List<float> HealthRateList = new List<float>();

	public Transform FireBone;
	public Transform CureEffect;
	public Vector3 CureEffectScale;
	public Transform HitEffect;
	public AudioClip HitSound;

	public float Damage = 5.0f;
	public float HitEffectScale = 1.0f;
	public bool HitEffectRoateToDirection = true;

	public float RechargeTime = 2.0f;
	public float KeepUpTime = 5.0f;
	private float CurrentKeepUpTime = 5.0f;
	public float RepairDelay = 0.4f;

	public float RepairEffectHeight = 0.9f;

	#region 공용 함수

	/// <summary>
	/// Candidates come from the healer's own side list, with PLAYER and ALLIANCE sharing the player
	/// list. Launch vehicles, destroyed units, the healer itself, units without Destroyable and
	/// units at full health are skipped. The range test starts from FireBone and uses no exposure
	/// check, and the health rate is HP/Max, e.g. 30 of 120 gives 0.25.
	/// </summary>
	public void refreshInRangeUnitList(Unit unit)
	{
		InRangeUnitList.Clear();
		DistancePowList.Clear();
		HealthRateList.Clear();

		List<Transform> CurrentUnitList = null;

		// 시전자가 플레이어 기지의 경우
		if (unit.unitValue.Side == UnitValue.TeamSide.PLAYER || unit.unitValue.Side == UnitValue.TeamSide.ALLIANCE)
		{
			CurrentUnitList = GameManager.PlayerUnitList;
		}
		else
		{
			CurrentUnitList = GameManager.EnemyUnitList;
		}

		foreach (Transform element in CurrentUnitList)
		{
			if (element == null)
			{
				continue;
			}
			UnitValue elementUnitValue = element.GetComponent<UnitValue>();

			// 수리는 전투 신조에 대해서만 가능하다
			if (elementUnitValue.Grade == UnitValue.ShipGrade.LAUNCHVEHICLE)
			{
				continue;
			}
			if (elementUnitValue.IsDestroyed)
			{
				continue;
			}
			// 자기 자신은 수리하지 않는다.
			if (element == unit.transform)
			{
				continue;
			}

			Destroyable elementDestroyable = element.GetComponent<Destroyable>();

			if (elementDestroyable == null)
			{
				continue;
			}

			// 최대치에 있는 함선은 수리 옵션에 포함시키지 않는다.
			if (elementUnitValue.MaxHealthPoint <= elementUnitValue.HealthPoint)
			{
				continue;
			}

			// 수리중인 함선이 필요하다.
			if (FireBone == null)
			{
				continue;
			}

			// 유닛과 유닛 사이의 길이를 계산한다(수리는 노출  체크 없이 탐색해서 체크한다)
			float distancePow = unit.search.isInRange(element, FireBone.position, AttackRange);
			// isInRange returns -1 when the unit is out of range, otherwise the squared distance,
			// so 0 (inside the bounds) still counts.
			if (distancePow >= 0)
			{
				InRangeUnitList.Add(element);
				DistancePowList.Add(distancePow);
				HealthRateList.Add(elementUnitValue.HealthPoint / elementUnitValue.MaxHealthPoint);
			}
		}
	}

	private void resetRepairEffect(Transform RepairEffect, Transform CureTarget)
	{
		if (RepairEffect != null && CureTarget != null)
		{
			var distance = Vector2.Distance(RepairEffect.position, CureTarget.position);

			// Stretches the child named repair_main_code so its height spans the gap, e.g. a
			// distance of 1.8 with RepairEffectHeight 0.9 scales y to 2. The distance uses only x
			// and y, and attack resets a zero RepairEffectHeight to 0.9 before any call, so this
			// division stays defined.
			var newHeightScale = distance / RepairEffectHeight;
			var RepairEffectMain = RepairEffect.Find("repair_main_code");
			if (RepairEffectMain != null)
			{
				RepairEffectMain.localScale = new Vector3(1, newHeightScale, 1);
			}
		}
	}

	public Transform getClosestTeamUnit()
	{
		// Only units strictly closer than AttackRange squared can win; an empty list returns null.
		float shortestDistance = AttackRange * AttackRange;

		Transform CureTarget = null;

		for (int i = 0; i < DistancePowList.Count; i++)
		{
			if (DistancePowList[i] < shortestDistance)
			{
				CureTarget = InRangeUnitList[i];
				shortestDistance = DistancePowList[i];
			}
		}

		return CureTarget;
	}

	public Transform getLowestHealthUnit()
	{
		// Starting at 1.0 means only damaged units qualify, matching the full-health filter; on a
		// tie the earlier index is kept.
		float lowestHealthPercent = 1.0f;

		Transform CureTarget = null;

		for (int i = 0; i < HealthRateList.Count; i++)
		{
			if (HealthRateList[i] < lowestHealthPercent)
			{
				CureTarget = InRangeUnitList[i];
				lowestHealthPercent = HealthRateList[i];
			}
		}

		return CureTarget;
	}
	public void OnDisable()
	{
		if (EffectInstance != null)
		{
			// Clearing mIsAttack and setting a full recharge means a re-enabled healer waits
			// RechargeTime before its next beam.
			EffectInstance.parent = null;
			Destroy(EffectInstance.gameObject);
		}

		CurrentRechargeTime = RechargeTime;
		mIsAttack = false;
	}

	#endregion

	#region 수리

	private float CurrentRechargeTime
		= 0;
	private Transform EffectInstance
		= null;

	public override IEnumerator attack(Transform target, Transform attacker)
	{
		if (CurrentRechargeTime > 0)
		{
			// The cooldown shrinks by one fixed step per call, so it only advances while attack
			// keeps being invoked.
			CurrentRechargeTime -= Time.fixedDeltaTime;
		}

		// 1. 수리 함선의 Effect High 는 기본 값 강제 설정
		if (RepairEffectHeight == 0)
			RepairEffectHeight = 0.9f;

		// 2. 수리 중 이거나 재충전시 : 수리. Recharge.
		if (mIsAttack || CurrentRechargeTime > 0)
		{
			yield break;
		}

		// 2.5. 내 유닛 찾는다.
		Unit attackerUnit = attacker.GetComponent<Unit>();
		// A halted healer waits a second and exits without touching mIsAttack or the recharge.
		if (attackerUnit.IsHalt)
		{
			yield return new WaitForSeconds(1.0f);
			yield break;
		}

		// 3. 사용 가능한 주위 우군 찾는다
		// attack range 에 속한 아군 갱신
		refreshInRangeUnitList( attackerUnit );
		if (InRangeUnitList.Count < 1)
			// 3.1 없으면 리턴.
		{
			yield break;
		}
		// 3.2 찾았으면 수리 시작
		mIsAttack = true;

		// mIsAttack is set before the target pick so that a concurrent call exits early; a null
		// pick clears it again.
		target = getLowestHealthUnit();
		if (target == null)
		{
			mIsAttack = false;
			yield break;
		}
		// 4. 수리 시작
		/// 4.1 이펙트 생성
		Vector3 repairStartPoint = new Vector3(FireBone.position.x, FireBone.position.y, 0);
		float targetAngle = AttributeUtil.getAngle(repairStartPoint, target.position) - 90.0f;

		// Spawned at FireBone with z forced to 0 and rotated toward the target, then parented to
		// FireBone so the beam moves with the healer.
		EffectInstance
			= Instantiate(CureEffect, repairStartPoint, Quaternion.AngleAxis(targetAngle, Vector3.forward)) as Transform;
		EffectInstance.localScale = CureEffectScale;
		EffectInstance.parent = FireBone;

		// 타겟 추적 부착
		if( EffectInstance.GetComponent<TargetTracer>() == null )
			EffectInstance.gameObject.AddComponent<TargetTracer>();
		EffectInstance.GetComponent<TargetTracer>().IsTrace = true;
		EffectInstance.GetComponent<TargetTracer>().Target = target;

		resetRepairEffect(EffectInstance, target);

		// 수리 함선 고치는 시간 정함
		CurrentKeepUpTime = KeepUpTime;
		// 0.3667 초 순간이동 소요
		yield return new WaitForSeconds(0.3667f);
		// Worked budget: KeepUpTime 5 minus the 0.3667 s wait leaves 4.6333, and each 0.4 s tick
		// subtracts RepairDelay, so the loop runs 12 ticks.
		CurrentKeepUpTime -= 0.3667f;

		attackerUnit.ShowSpeechBubble( "REPAIR_START" );

		///// 수리 들어간다
		///// 조건 1. 수리할 함선이 없어지는 경우 ( 파괴 )
		///// 조건 2. 최대치 도달 하는 경우
		while( target != null && CurrentKeepUpTime > 0 )
		{
			/// 범위 체크
			refreshInRangeUnitList( attackerUnit );
			// The list is rebuilt every tick, so a target that is destroyed, reaches full health
			// or moves out of range drops out and ends the loop.
			if( InRangeUnitList.Contains( target ) == false ){ break;}
			if ( attackerUnit.StunRemainTime > 0.0f ){ break; }

			resetRepairEffect(EffectInstance, target);

			// 유효하게 설정한다.
			Ray repairRay = new Ray( EffectInstance.position, EffectInstance.up );
			// Healing lands only while a ray along the beam's up axis crosses the target's
			// exposure bounds.
			if( target.GetComponent<Unit>().getExposureBounds().IntersectRay( repairRay ) )
			{
				Destroyable targetDestroyable = target.GetComponent<Destroyable>();
				UnitValue targetValue = target.GetComponent<UnitValue>();

				if (targetDestroyable == null || targetValue == null)
				{
					continue;
				}
				// 1 이상 수리 된다.
				if( targetValue.HealthPoint < targetValue.MaxHealthPoint ){
					// Adds Damage and clamps at MaxHealthPoint, e.g. 95 of 100 plus 10 ends at
					// 100.
					targetValue.HealthPoint += Damage;
					if( targetValue.HealthPoint > targetValue.MaxHealthPoint ){
						targetValue.HealthPoint = targetValue.MaxHealthPoint;
					}
				}

				if (HitEffect != null)
				{
					Transform targetHitEffect
						= Instantiate( HitEffect, target.position, Quaternion.identity ) as Transform;

					if (targetHitEffect != null)
					{
						// 히트이펙트
						targetHitEffect.localScale = new Vector3(HitEffectScale, HitEffectScale, HitEffectScale);

						if (HitEffectRoateToDirection)
						{
							float hitEffectAngle = AttributeUtil.getAngle(FireBone.position, targetHitEffect.position) - 90.0f;
							targetHitEffect.Rotate(new Vector3(0, 0, 1), hitEffectAngle);
						}

						// 사운드
						if (HitSound != null)
						{
							// Volume is taken from the healer's FireBone position, not from the
							// target.
							SoundManager.PlaySFX(HitSound, false, 0.0f, GameManager.getVolumeByPosition(FireBone.position));
						}
					}
				}
			}

			yield return new WaitForSeconds( RepairDelay );
			CurrentKeepUpTime -= RepairDelay;
		}

		// 범위 밖으로 벗어나면 수리 중지
		EffectInstance.GetComponent<Animator>().SetBool("IsOff", true);
		yield return new WaitForSeconds( 0.5f );
		Destroy( EffectInstance.gameObject );

		CurrentRechargeTime = RechargeTime;
		mIsAttack = false;
	}

	#endregion
}
