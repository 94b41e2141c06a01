using UnityEngine;
using Xunit;
using static CombatTests;

// Damage, death and score, and the rules weapons follow in choosing and hurting a target.
public class DamageTests
{
	// A cannon shot (8 - defence 1) brings the raider to 0: its death effect plays, it leaves GameManager's
	// lists at once and is destroyed after DestroyDelayFromEffect 0.5 s; Statistics counts the made and destroyed
	// units per name, and the score adds the player ship made and the enemy ship destroyed (100 each).
	[Fact]
	public void AKilledUnitPlaysItsDeathLeavesTheListsIsDestroyedAndCountsInTheScore()
	{
		BattleScene.Build();
		Spawn(BattleScene.Gunship, -3, 0);
		UnitValue raider = Spawn(BattleScene.Raider, 2, 0, false);
		// A second raider, far out of range, so the raiders' counts come out made 2, destroyed 1,
		// current 1.
		Spawn(BattleScene.Raider, 20, 0, false);
		// 7 is exactly one cannon shot (8 - defence 1), so the first hit lands on 0 rather than
		// below it.
		raider.HealthPoint = 7;
		// The transform is kept now because once the raider is destroyed it can no longer be read,
		// yet the list checks below need it.
		Transform raiderTransform = raider.transform;
		// 100 so far: only the gunship has been made on the player side.
		Assert.Equal(100, Statistics.Instance.getTotalScore());

		Until(() => raider.HealthPoint <= 0);
		Assert.Equal(0, raider.HealthPoint);
		Assert.NotNull(GameObject.Find("EnemyDestroy(Clone)"));
		Assert.DoesNotContain(raiderTransform, GameManager.EnemyUnitList);
		Assert.DoesNotContain(raider, GameManager.UnitValueList);
		Assert.DoesNotContain(raider.unit.search, GameManager.EnemySearchList);
		// Until returns the time waited; the window allows one frame either side of the 0.5 s
		// delay.
		Assert.InRange(Until(() => raider == null), 0.45f, 0.55f);

		AboutUnit raiders = Statistics.Instance.getAboutUnit(BattleScene.Raider);
		Assert.Equal(2, raiders.MakedCount);
		Assert.Equal(1, raiders.DestroiedCount);
		Assert.Equal(1, raiders.CurrentCount);
		Assert.Equal(1, Statistics.Instance.getAboutUnit(BattleScene.Gunship).MakedCount);
		Assert.Equal(200, Statistics.Instance.getTotalScore());
	}

	// damage - (Defence - piercing), at least 1; piercing above the defence leaves the whole damage; none while
	// IsTakeDamage is off.
	[Fact]
	public void DamageCalcTakesDefenceLessPiercingWithAMinimumOfOne()
	{
		BattleScene.Build();
		Destroyable cruiser = Spawn(BattleScene.Cruiser, 0, 0, false).unit.destroyable;     // defence 2

		Assert.Equal(9, cruiser.damageCalc(10, 1));                                      // 10 - (2 - 1)
		// 2 - defence 2 leaves 0, which is raised to the minimum of 1.
		Assert.Equal(1, cruiser.damageCalc(2));
		// Piercing 5 is above defence 2, so nothing is taken off.
		Assert.Equal(10, cruiser.damageCalc(10, 5));
		cruiser.IsTakeDamage = false;
		Assert.Equal(0, cruiser.damageCalc(10));
	}

	// The shield takes a hit first: a hit it holds costs no HP; the part of a hit beyond it goes through defence.
	[Fact]
	public void ShieldAbsorbsWhatItHoldsAndTheRestGoesThroughDefence()
	{
		BattleScene.Build();
		UnitValue cruiser = Spawn(BattleScene.Cruiser, 0, 0, false);                         // shield 60, defence 2
		// No regeneration between hits, so the shield values stay exact.
		cruiser.ShieldGenAmount = 0;
		int shieldHits = 0;
		cruiser.unit.destroyable.OnShieldNormalHit = () => shieldHits++;

		cruiser.unit.destroyable.applyDamage(50, null, null);
		// 60 - 50 = 10 left in the shield.
		Assert.Equal(10, cruiser.ShieldPoint);
		Assert.Equal(300, cruiser.HealthPoint);
		Assert.Equal(1, shieldHits);
		cruiser.unit.destroyable.applyDamage(30, null, null);
		Assert.Equal(0, cruiser.ShieldPoint);
		Assert.Equal(282, cruiser.HealthPoint);                                          // 30 - 10 - defence 2
		// The second hit broke the shield, so it does not count as a normal shield hit.
		Assert.Equal(1, shieldHits);
	}

	// A gun whose CanAttackTarget leaves out platforms ignores the platform it is ordered at, nearer though it
	// is, and fires at the ship in range.
	[Fact]
	public void AWeaponIgnoresATargetOfAGradeItCannotAttack()
	{
		BattleScene.Build();
		UnitValue gunship = Spawn(BattleScene.Gunship, -3, 0);
		gunship.NormalAttackInfoList[0].CanAttackTarget = UnitValue.ShipGrade.SHIPS;
		UnitValue platform = Spawn(BattleScene.Platform, 0, 0, false);
		UnitValue raider = Spawn(BattleScene.Raider, 2, 1, false);
		gunship.unit.setAttackTarget(platform.transform);

		Until(() => raider.HealthPoint < 80);
		Assert.Equal(500, platform.HealthPoint);
	}

	// The ordered target is fired at only within AttackRange (its distance squared against getAttackRangePow):
	// beyond it the gun takes the nearest enemy in range; once the target comes within range, it is hit.
	[Fact]
	public void AnOrderedTargetIsFiredAtOnlyWithinAttackRange()
	{
		BattleScene.Build();
		UnitValue gunship = Spawn(BattleScene.Gunship, -3, 0);
		UnitValue ordered = Spawn(BattleScene.Raider, 3.1f, 0, false);                  // 5.6 away: in seek range 6 only
		UnitValue near = Spawn(BattleScene.Raider, 1, 2, false);
		gunship.unit.setAttackTarget(ordered.transform);

		Until(() => near.HealthPoint < 80);
		Assert.Equal(80, ordered.HealthPoint);
		ordered.unit.movement.setPosition(new Vector3(2.4f, 0, 0));                     // 4.9 away
		// Its destination moves with it, so it does not travel back out of range.
		ordered.unit.destination.TargetPos = ordered.transform.position;
		Until(() => ordered.HealthPoint < 80, 2f);
		Assert.Equal(73, near.HealthPoint);                                               // the next shot went to the ordered one
	}

	// A hit lands on the body part under it: at 0 part HP the part's destroy effect plays and the part is hidden.
	[Fact]
	public void ABodyPartHitToZeroPlaysItsEffectAndIsHidden()
	{
		BattleScene.Build();
		GameObject armor = new GameObject("armor");
		// The part goes on the prefab before spawning, so the spawned ship carries a copy of it.
		armor.transform.parent = BattleScene.Prefab(BattleScene.Gunship).transform;
		// A 1 × 1 sprite gives the part bounds that a hit can land in.
		armor.AddComponent<SpriteRenderer>().sprite = new Sprite { bounds = new Bounds(Vector3.zero, new Vector3(1, 1, 0)) };
		armor.AddComponent<BodyPart>().CurrentHP = 10;
		UnitValue ship = Spawn(BattleScene.Gunship, 0, 0, false);
		Frames(1);
		BodyPart part = ship.GetComponentInChildren<BodyPart>();
		Transform hit = EngineHost.CreatePrefab("hit").transform;

		ship.unit.destroyable.applyDamage(8, hit, null);
		// 10 - 8 = 2: the part's HP takes the raw damage.
		Assert.Equal(2, part.CurrentHP);
		Assert.True(part.GetComponent<Renderer>().enabled);
		ship.unit.destroyable.applyDamage(8, hit, null);
		Assert.False(part.GetComponent<Renderer>().enabled);
		Assert.NotNull(GameObject.Find("PlayerDestroy(Clone)"));
		// The hull loses 7 a hit as well: 120 - 2 × 7 = 106.
		Assert.Equal(106, ship.HealthPoint);
	}
}
