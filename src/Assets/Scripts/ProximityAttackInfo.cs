/*
 * Runs one close-range attack as a coroutine. It blocks overlapping runs with mIsAttack, then
 * re-checks the target against the attacker's Searching range list or replaces it. It requires the
 * two exposure rectangles to overlap, then damages and optionally stuns the target and each
 * allowed unit in splash range. Effects and sounds play only when the target's Destroyable returns
 * a hit effect, and with IsSelfDestruction the attacker leaves both global unit lists and is
 * destroyed after the hit.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class ProximityAttackInfo : AttackInfo
{	
	public Transform FireBone;
	
	public bool IsSplash = true;
	public float SplashRange = 1.0f;
	public Transform FireEffect;
	public AudioClip FireSound;
	public Transform HitEffect;
	public AudioClip HitSound;

	public float Damage = 5.0f;
	public float FireEffectScale = 1.0f;
	public float HitEffectScale = 1.0f;
	public bool HitEffectRoateToDirection = true;
	public bool IsSelfDestruction = true;

	public bool CollisionSizeUseAttackRange = false;

	[Description("적에게 시간 만큼 스턴을 준다.")]
	public float StunTime = 0.0f;
	public Transform StunEffect;

	[Description("적의 방어력을 수치 만큼 무시한다.")]
	public float Piercing = 0.0f;

	#region 공격

	public ProximityAttackInfo()
	{
	}

	public override IEnumerator attack(Transform target, Transform attacker)
	{
		// mIsAttack stays true for the whole run, so a second start while one is in progress exits
		// at once; every exit path below clears it again.
		if (mIsAttack)
		{
			yield break;
		}
		mIsAttack = true;

		Unit attackerUnit = attacker.GetComponent<Unit>();
		// A halted attacker idles one second before releasing the flag, which spaces out retries.
		if (attackerUnit.IsHalt)
		{
			yield return new WaitForSeconds(1.0f);
			mIsAttack = false;
			yield break;
		}

		// 0. 타겟이 null이거나 없어졌을 경우 dim에서 타겟을 찾아준다.
		if (target != null)
		{
			// InRangeUnitList stores squared distances, so the value is compared with
			// getAttackRangePow() rather than with AttackRange.
			if (!attackerUnit.search.InRangeUnitList.ContainsKey(target) || attackerUnit.search.InRangeUnitList[target] > getAttackRangePow())
			{
				target = null;
			}
		}
		if (target != null)
		{
			UnitValue.ShipGrade targetShipGrade = target.GetComponent<UnitValue>().Grade;
			// Grades are bit flags: the target is kept only if every bit of its grade is also set
			// in CanAttackTarget.
			if ((CanAttackTarget & targetShipGrade) != targetShipGrade)
				target = null;
		}

		if (target == null)
		{
			// Falls back to the nearest allowed unit within AttackRange; a null result ends the
			// run in the check below.
			target = attackerUnit.search.getNearestUnitInDistance(AttackRange, CanAttackTarget);
		}

		if (target == null || !attackerUnit.search.InRangeUnitList.ContainsKey(target))
		{
			mIsAttack = false;
			yield break;
		}
		else
		{
			if (attackerUnit.search.InRangeUnitList[target] > getAttackRangePow())
			{
				mIsAttack = false;
				yield break;
			}
		}

		bool canAttack = true;
		Searching targetSearching = target.GetComponent<Searching>();
		Rect targetRect = targetSearching.getCurrentExposureRect();
		Rect thisRect = attackerUnit.search.getCurrentExposureRect();

		if (CollisionSizeUseAttackRange)
		{
			// With CollisionSizeUseAttackRange the attacker's rectangle becomes a square of side
			// 2×AttackRange, e.g. range 1.5 gives 3×3. The center is saved and restored because
			// setting width and height keeps the minimum corner fixed.
			Vector2 tCenter = thisRect.center;
			thisRect.height = AttackRange * 2.0f;
			thisRect.width = AttackRange * 2.0f;
			thisRect.center = tCenter;
		}

		canAttack = thisRect.Overlaps(targetRect);

		if (canAttack)
		{

			// 2. 타격점 계산
			Destroyable targetDestroyable = target.GetComponent<Destroyable>();
			if (targetDestroyable != null)
			{
				Vector3 fireEffectPoint = FireBone.position;
				Transform targetHitEffect = targetDestroyable.applyNearDamage(Damage, FireBone.position, HitEffect, Piercing);

				if (StunTime > 0.0f)
				{
					targetDestroyable.applyStun(StunTime, StunEffect);
				}

				if (targetHitEffect != null)
				{
					Vector3 hitEffectPoint = targetHitEffect.position;

					// getAngle measures from +x, so subtracting 90 turns an effect whose local up
					// axis is +y to point from the fire bone toward the hit point.
					float angle = AttributeUtil.getAngle(fireEffectPoint, hitEffectPoint) - 90.0f;

					// 파이어 이펙트
					if (FireEffect != null)
					{
						Transform fireEffect = Instantiate(FireEffect, FireBone.position, Quaternion.AngleAxis(angle, Vector3.forward)) as Transform;
						fireEffect.localScale = new Vector3(FireEffectScale, FireEffectScale, FireEffectScale);
					}

					// 히트이펙트
					targetHitEffect.localScale = new Vector3(HitEffectScale, HitEffectScale, HitEffectScale);

					if (HitEffectRoateToDirection)
					{
						targetHitEffect.Rotate(new Vector3(0, 0, 1), angle);
					}

					// 사운드
					if (FireSound != null)
					{
						SoundManager.PlaySFX(FireSound, false, 0.0f, GameManager.getVolumeByPosition(fireEffectPoint));
					}
					if (HitSound != null)
					{
						SoundManager.PlaySFX(HitSound, false, 0.0f, GameManager.getVolumeByPosition(hitEffectPoint));
					}
				}

				// 스플레쉬 데미지

				// 유닛들을 체크하여 검출한된 유닛에 대해서 스플레쉬 데미지
				// 개편 - [스플레쉬 범위] 안의 적들 구함
				var elements = from element in attackerUnit.search.InRangeUnitList
							   where IsSplash && element.Value < SplashRange * SplashRange
							   select element.Key;

				// [스플레쉬 범위] 안의 적들 한대에 대해서
				foreach (Transform inScopeUnit in elements)
				{
					if (inScopeUnit == null)
					{
						continue;
					}
					Unit targetUnit = inScopeUnit.GetComponent<Unit>();

					// Units with IndirectDamage off never take splash damage or splash stun.
					if (!targetUnit.unitValue.IndirectDamage)
					{
						continue;
					}

					// 공격한 적은 이미 맞았으니 패스
					if (inScopeUnit != target)
					{
						if ((targetUnit.unitValue.Grade & CanAttackTarget) == targetUnit.unitValue.Grade)
						{
							targetUnit.destroyable.applyNearDamage(Damage, FireBone.position, HitEffect, Piercing);

							if (StunTime > 0.0f)
							{
								targetUnit.destroyable.applyStun(StunTime, StunEffect);
							}
						}
					}
				}

				// 셀프 디스트럭션
				if (IsSelfDestruction)
				{
					// The attacker is removed from both lists because its side is not checked
					// here; removing an absent entry has no effect.
					GameManager.PlayerUnitList.Remove(attacker);
					GameManager.EnemyUnitList.Remove(attacker);

					// 객체 소멸
					Destroy(attacker.gameObject);
				}

			}

		}

		// Also reached when the rectangles do not overlap or the target has no Destroyable, so the
		// attack ends without damage.
		mIsAttack = false;

	}

	#endregion
}
