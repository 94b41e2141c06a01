using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

// J4-J9: gunfire, laser, launched weapons, repair, carrier fighters, damage and death, in the battle scene.
public class CombatTests
{
	static readonly FieldInfo sSearchThread = typeof(GameManager).GetField("mThread", BindingFlags.NonPublic | BindingFlags.Instance);

	// n frames; after each, the search thread the frame started is let finish (bounded), as a frame's time would.
	static void Frames(int n)
	{
		for (int i = 0; i < n; i++)
		{
			EngineHost.Step();
			Thread search = (Thread)sSearchThread.GetValue(GameManager.Instance);
			if (search != null)
				search.Join(1000);
		}
	}

	static void Seconds(float seconds)
	{
		Frames((int)Math.Round(seconds / 0.02f));
	}

	// Frames until the condition holds (at most the seconds given); the simulated seconds it took.
	static float Until(Func<bool> condition, float maxSeconds = 10f)
	{
		float start = Time.time;
		for (int i = 0; i < maxSeconds / 0.02f && !condition(); i++)
			Frames(1);
		Assert.True(condition(), "not reached in " + maxSeconds + " s");
		return Time.time - start;
	}

	static UnitValue Spawn(string row, float x, float y, bool armed = true)
	{
		UnitValue unit = BattleScene.Spawn(row, new Vector3(x, y, 0));
		if (!armed)
			unit.NormalAttackInfoList.Clear();
		return unit;
	}

	// J4: the gunship's cannon (NormalAttackInfo, started by Unit.Start) hits the nearest enemy in range,
	// 8 - defence 1 = 7 a shot, a shot every DelayBeforShot 0.2 + DelayAfterShot 0.6 s; the one beyond range is spared.
	[Fact]
	public void GunfireHitsTheNearestEnemyInRangeOnTheWeaponsDelays()
	{
		BattleScene.Build();
		UnitValue gunship = Spawn(BattleScene.Gunship, -3, 0);
		UnitValue near = Spawn(BattleScene.Raider, 2, 0, false);
		UnitValue farther = Spawn(BattleScene.Raider, 2.2f, 1.5f, false);   // 4.8 away, in range 5
		UnitValue beyond = Spawn(BattleScene.Raider, 3.4f, -0.5f, false);   // 5.9 away, only in seek range 6

		Until(() => near.HealthPoint < 80);
		Assert.Equal(73, near.HealthPoint);
		Seconds(0.7f);
		Assert.Equal(73, near.HealthPoint);
		Seconds(0.2f);
		Assert.Equal(66, near.HealthPoint);
		Assert.Equal(80, farther.HealthPoint);
		Assert.Equal(80, beyond.HealthPoint);
		Assert.Contains(beyond.transform, gunship.unit.search.InRangeUnitList.Keys);
	}

	// A part component under a ship (its Start finds the Unit above it).
	static T Part<T>(UnitValue ship) where T : Component
	{
		GameObject part = new GameObject(typeof(T).Name);
		part.transform.parent = ship.transform;
		part.transform.localPosition = Vector3.zero;
		return part.AddComponent<T>();
	}

	// J4, the NormalWeapon part: its hit-rate bonus beats the target's avoid rate (the splash, without one, is
	// avoided), piercing 1 cancels defence 1, the target is stunned, and the splash hits the enemy beside the hit.
	[Fact]
	public void NormalWeaponHitsThroughAvoidanceStunsAndSplashesTheEnemiesAround()
	{
		BattleScene.Build();
		UnitValue gunship = Spawn(BattleScene.Gunship, -3, 0, false);
		NormalWeapon gun = Part<NormalWeapon>(gunship);
		gun.AttackRange = 5;
		gun.FireInfoList.Add(new NormalWeaponFireInfo());
		gun.BeforeDelay = 0.5f;
		gun.Damage = 10;
		gun.Piercing = 1;
		gun.HitRatePlus = 1;
		gun.StunTime = 2;
		gun.HitEffect = EngineHost.CreatePrefab("hit").transform;
		gun.SplashRange = 1.5f;
		gun.SplashDamage = 5;
		UnitValue target = Spawn(BattleScene.Raider, 2, 0, false);
		target.unit.destroyable.UseAvoidDamage = true;
		target.unit.destroyable.AvoidRate = 1;                   // avoids every hit without a bonus
		UnitValue beside = Spawn(BattleScene.Raider, 2, 1.6f, false);
		UnitValue apart = Spawn(BattleScene.Raider, 2, 3.5f, false);

		Until(() => target.HealthPoint < 80);
		Assert.Equal(70, target.HealthPoint);                   // 10, no splash
		Assert.True(target.unit.StunRemainTime > 1.9f);
		Assert.Equal(76, beside.HealthPoint);                   // splash 5 - defence 1
		Assert.Equal(0, beside.unit.StunRemainTime);
		Assert.Equal(80, apart.HealthPoint);
	}
}
