using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

// Gunfire, laser, launched weapons, repair, carrier fighters, damage and death, in the battle scene.
public class CombatTests
{
	/// <summary>
	/// GameManager's private mThread, read by reflection, is the search thread the last frame
	/// started.
	/// </summary>
	static readonly FieldInfo sSearchThread = typeof(GameManager).GetField("mThread", BindingFlags.NonPublic | BindingFlags.Instance);

	// n frames; after each, the search thread the frame started is let finish (bounded), as a frame's time would.
	internal static void Frames(int n)
	{
		for (int i = 0; i < n; i++)
		{
			EngineHost.Step();
			Thread search = (Thread)sSearchThread.GetValue(GameManager.Instance);
			// Null when the frame started no search. Join(1000) bounds the wait so a stuck search
			// cannot hang the test.
			if (search != null)
				search.Join(1000);
		}
	}

	internal static void Seconds(float seconds)
	{
		// One frame is 0.02 s, so 0.7 s is 35 frames.
		Frames((int)Math.Round(seconds / 0.02f));
	}

	// Frames until the condition holds (at most the seconds given); the simulated seconds it took.
	internal static float Until(Func<bool> condition, float maxSeconds = 10f)
	{
		float start = Time.time;
		// At most maxSeconds / 0.02 frames: 500 for the default 10 s.
		for (int i = 0; i < maxSeconds / 0.02f && !condition(); i++)
			Frames(1);
		// The condition is checked again so a timeout fails with the message rather than returning
		// a time.
		Assert.True(condition(), "not reached in " + maxSeconds + " s");
		return Time.time - start;
	}

	internal static UnitValue Spawn(string row, float x, float y, bool armed = true)
	{
		UnitValue unit = BattleScene.Spawn(row, new Vector3(x, y, 0));
		// Clearing its attacks leaves the unit unable to fire back, so the damage counts come from
		// one shooter only.
		if (!armed)
			unit.NormalAttackInfoList.Clear();
		return unit;
	}

	// The gunship's cannon (NormalAttackInfo, started by Unit.Start) hits the nearest enemy in range,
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
		// 80 - 7 = 73.
		Assert.Equal(73, near.HealthPoint);
		// 0.7 s is short of the 0.8 s between shots, and 0.9 s is past it, so the second shot
		// lands: 73 - 7 = 66.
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

	// The NormalWeapon part: its hit-rate bonus beats the target's avoid rate (the splash, without one, is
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

	// After its recharge (3 s) and 1 s of warm-up, the beam (4 - defence 1 a tick) hits every 0.4 s for the
	// rest of KeepUpTime 4 (8 ticks) the target, the enemy behind it on the ray and the one within splash 0.3 of
	// the ray, not the one off it; after the beam, a new recharge, then a new beam.
	[Fact]
	public void LaserBeamHitsTheUnitsOnItsRayEveryTickForItsKeepUpTime()
	{
		BattleScene.Build();
		Spawn(BattleScene.LaserShip, -3, 0.02f);                  // its fire bone at (-3, 0.5)
		UnitValue target = Spawn(BattleScene.Raider, 1, 0.5f, false);
		UnitValue behind = Spawn(BattleScene.Raider, 3, 0.5f, false);
		UnitValue splashed = Spawn(BattleScene.Raider, 2, 1.4f, false);
		UnitValue off = Spawn(BattleScene.Raider, 1, 2.5f, false);

		// Recharge 3 s + warm-up 1 s = 4 s to the first tick.
		Assert.InRange(Until(() => target.HealthPoint < 80), 4f, 4.2f);
		// 80 - (4 - 1) = 77.
		Assert.Equal(77, target.HealthPoint);
		Seconds(0.2f);
		Assert.Equal(77, target.HealthPoint);
		Seconds(0.2f);
		Assert.Equal(74, target.HealthPoint);
		Seconds(3f);
		foreach (UnitValue hit in new[] { target, behind, splashed })
			Assert.Equal(56, hit.HealthPoint);
		Assert.Equal(80, off.HealthPoint);
		// No tick through the next recharge, then a new beam within a second.
		Seconds(4f);
		Assert.Equal(56, target.HealthPoint);
		Until(() => target.HealthPoint < 56, 1f);
	}

	// The beam stops when its target leaves the range; the unit behind it is hit no more.
	[Fact]
	public void LaserBeamStopsWhenItsTargetLeavesRange()
	{
		BattleScene.Build();
		Spawn(BattleScene.LaserShip, -3, 0.02f);
		UnitValue target = Spawn(BattleScene.Raider, 1, 0.5f, false);
		UnitValue behind = Spawn(BattleScene.Raider, 3, 0.5f, false);

		Until(() => target.HealthPoint < 80);
		// The unit is set out of range, and its destination is reset so it does not fly back.
		target.unit.movement.setPosition(new Vector3(1, 20, 0));
		target.unit.destination.TargetPos = target.transform.position;
		Seconds(2f);
		Assert.Equal(77, target.HealthPoint);
		Assert.Equal(77, behind.HealthPoint);
	}

	static bool Aimed(Transform vehicle, Transform target)
	{
		// The vehicle's up is its heading. A dot product over 0.99 means within about 8 degrees of
		// the target.
		return Vector3.Dot(vehicle.up, (target.position - vehicle.position).normalized) > 0.99f;
	}

	// The missile ship's launcher (LauncherAttackInfo, started by Unit.FixedUpdate) creates a MissileUnit aimed
	// at the target, which follows the target as it moves; on overlap its ProximityAttackInfo deals 20 (piercing 2
	// over defence 1), stuns the target and the enemy within splash range 0.5 (not the one 0.7 away), and the
	// missile destroys itself.
	[Fact]
	public void MissileFollowsItsTargetAndExplodesWithSplashAndStun()
	{
		BattleScene.Build();
		// Set on the shared prefab, so every missile launched from it stuns.
		BattleScene.Prefab(BattleScene.Missile).GetComponent<UnitValue>().ProximityAttackInfoList[0].StunTime = 1;
		Spawn(BattleScene.MissileShip, -4, 0);
		UnitValue target = Spawn(BattleScene.Raider, 2, 0, false);
		UnitValue beside = Spawn(BattleScene.Raider, 2, 1.75f, false);
		UnitValue apart = Spawn(BattleScene.Raider, 2, 2.1f, false);

		MissileUnit missile = null;
		Until(() => (missile = UnityEngine.Object.FindObjectOfType<MissileUnit>()) != null);
		Assert.Same(target.transform, missile.unit.destination.TargetObject);
		Frames(1);
		Assert.True(Aimed(missile.transform, target.transform));
		target.unit.destination.TargetPos = new Vector3(2, 1, 0);           // it moves away from the launch line
		Until(() => target.HealthPoint < 80);
		Assert.True(target.transform.position.y > 0.9f);
		// Piercing 2 over defence 1 leaves the full 20: 80 - 20 = 60.
		Assert.Equal(60, target.HealthPoint);
		Assert.True(target.unit.StunRemainTime > 0.9f);
		Assert.Equal(60, beside.HealthPoint);
		Assert.True(beside.unit.StunRemainTime > 0.9f);
		Assert.Equal(80, apart.HealthPoint);
		Frames(1);
		Assert.True(missile == null);
	}

	// A torpedo template: a Torpedo unit whose warhead is a ProximityWeapon (15 damage, stun 1.5, splash 1.5).
	static Transform TorpedoTemplate()
	{
		GameObject torpedo = EngineHost.CreatePrefab("Torpedo");
		GameObject hull = new GameObject("hull");
		hull.transform.parent = torpedo.transform;
		hull.AddComponent<SpriteRenderer>().sprite = new Sprite { bounds = new Bounds(Vector3.zero, new Vector3(0.3f, 0.3f, 0)) };
		GameObject warhead = new GameObject("warhead");
		warhead.transform.parent = torpedo.transform;
		Torpedo value = torpedo.AddComponent<Torpedo>();
		// Graded as a launch vehicle, and FowardNonStopMove makes it run straight.
		value.Grade = UnitValue.ShipGrade.LAUNCHVEHICLE;
		value.SeekRange = 2;
		value.MoveSpeed = 3;
		value.Acceleration = 10;
		value.InitMoveType = Movement.MOVE.FowardNonStopMove;
		value.ExposureSize = new Vector3(0.3f, 0.3f, 0);
		ProximityWeapon blast = warhead.AddComponent<ProximityWeapon>();
		blast.FireBone = warhead.transform;
		blast.AttackRange = 0.5f;
		blast.Damage = 15;
		blast.StunTime = 1.5f;
		blast.SplashRange = 1.5f;
		blast.CanAttackTarget = UnitValue.ShipGrade.SHIPS;
		return torpedo.transform;
	}

	// A LauncherWeapon part launches a Torpedo aimed at the target; it runs straight, and its ProximityWeapon
	// blasts on overlap: 15 - defence 1 and a 1.5 s stun to the target and, with its splash flag on, the enemy
	// within splash range; then the torpedo is gone.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void TorpedoRunsToItsTargetAndBlastsWithSplashAndStun(bool splash)
	{
		BattleScene.Build();
		UnitValue ship = Spawn(BattleScene.Gunship, -4, 0, false);
		LauncherWeapon launcher = Part<LauncherWeapon>(ship);
		launcher.AttackRange = 6;
		launcher.BeforeDelay = 0.5f;
		Transform template = TorpedoTemplate();
		template.Find("warhead").GetComponent<ProximityWeapon>().IsSplash = splash;
		launcher.FireInfoList.Add(new LauncherWeaponFireInfo { LaunchVehicle = template, FirePointOffset = new Vector3(0, 0.5f, 0) });
		UnitValue target = Spawn(BattleScene.Raider, 1, 0, false);
		UnitValue beside = Spawn(BattleScene.Raider, 1.3f, 1, false);
		UnitValue apart = Spawn(BattleScene.Raider, 1, -2.5f, false);

		Torpedo torpedo = null;
		Until(() => (torpedo = UnityEngine.Object.FindObjectOfType<Torpedo>()) != null);
		Assert.True(Aimed(torpedo.transform, target.transform));
		Until(() => torpedo == null);
		// 80 - (15 - 1) = 66.
		Assert.Equal(66, target.HealthPoint);
		Assert.Equal(splash ? 66 : 80, beside.HealthPoint);
		Assert.True(target.unit.StunRemainTime > 1.4f && (beside.unit.StunRemainTime > 1.4f) == splash);
		Assert.Equal(80, apart.HealthPoint);
	}

	// A LauncherWeapon whose target has no Destroyable launches nothing and waits; the frames go on.
	[Fact]
	public void LauncherWeaponWaitsWhenItsTargetHasNoDestroyable()
	{
		BattleScene.Build();
		UnitValue ship = Spawn(BattleScene.Gunship, -4, 0, false);
		LauncherWeapon launcher = Part<LauncherWeapon>(ship);
		launcher.AttackRange = 6;
		launcher.FireInfoList.Add(new LauncherWeaponFireInfo { LaunchVehicle = TorpedoTemplate() });
		UnitValue target = Spawn(BattleScene.Raider, 1, 0, false);
		Frames(1);
		// One frame first, so the launcher already holds the target when its Destroyable goes.
		UnityEngine.Object.Destroy(target.unit.destroyable);

		// The frames run on a background thread with a 10 s Join, so a hang fails the test instead
		// of blocking the run.
		Thread frames = new Thread(() => Seconds(2f)) { IsBackground = true };
		frames.Start();
		Assert.True(frames.Join(10000), "the frames hang");
		Assert.Null(UnityEngine.Object.FindObjectOfType<Torpedo>());
	}

	// A missile that hits nothing ends itself after SelfDestroyTimer (its death effect plays, it leaves the lists
	// and is destroyed after its delay).
	[Fact]
	public void MissileThatHitsNothingEndsOnItsSelfDestroyTimer()
	{
		BattleScene.Build();
		BattleScene.Prefab(BattleScene.Missile).GetComponent<MissileUnit>().SelfDestroyTimer = 1;
		Spawn(BattleScene.MissileShip, -4, 0);
		UnitValue target = Spawn(BattleScene.Raider, 2, 0, false);

		MissileUnit missile = null;
		Until(() => (missile = UnityEngine.Object.FindObjectOfType<MissileUnit>()) != null);
		Transform missileTransform = missile.transform;
		Assert.Contains(missileTransform, GameManager.PlayerUnitList);
		Assert.InRange(Until(() => missile == null, 2f), 1.45f, 1.6f);     // 1 s, then the row's DestroyDelayFromEffect 0.5
		Assert.DoesNotContain(missileTransform, GameManager.PlayerUnitList);
		Assert.Equal(80, target.HealthPoint);
		// The clone shows the death effect was spawned.
		Assert.NotNull(GameObject.Find("PlayerDestroy(Clone)"));
	}

	// A side launcher of the launcher fires its own vehicle DelayBeforShot after the main one, Angle off its line.
	[Fact]
	public void SideLauncherFiresItsVehicleAtItsAngleFromTheMainLaunch()
	{
		BattleScene.Build();
		UnitValue ship = Spawn(BattleScene.MissileShip, -4, 0);
		ship.LauncherAttackInfoList[0].SideLauncherInfoList.Add(new SideLauncherAttackInfo
			{ LaunchVehicle = BattleScene.Prefab(BattleScene.Missile).transform, FireBone = ship.transform.Find("launcher"), Angle = 30 });
		Spawn(BattleScene.Raider, 2, 0, false);

		MissileUnit main = null;
		Until(() => (main = UnityEngine.Object.FindObjectOfType<MissileUnit>()) != null);
		// The main heading turned 30 degrees clockwise about z.
		Vector3 sideLine = Quaternion.AngleAxis(-30, Vector3.forward) * main.transform.up;
		Assert.InRange(Until(() => UnityEngine.Object.FindObjectsOfType<MissileUnit>().Length == 2, 1f), 0.09f, 0.13f);
		MissileUnit side = UnityEngine.Object.FindObjectsOfType<MissileUnit>().Single(m => m != main);
		Assert.True(Vector3.Dot(sideLine, side.transform.up) > 0.999f);
	}

	// The side launcher fires though the target is destroyed before its DelayBeforShot is over.
	[Fact]
	public void SideLauncherFiresAfterItsTargetIsDestroyed()
	{
		BattleScene.Build();
		UnitValue ship = Spawn(BattleScene.MissileShip, -4, 0);
		ship.LauncherAttackInfoList[0].SideLauncherInfoList.Add(new SideLauncherAttackInfo
			{ LaunchVehicle = BattleScene.Prefab(BattleScene.Missile).transform, FireBone = ship.transform.Find("launcher"), DelayBeforShot = 1 });
		UnitValue target = Spawn(BattleScene.Raider, 2, 0, false);

		MissileUnit main = null;
		Until(() => (main = UnityEngine.Object.FindObjectOfType<MissileUnit>()) != null);
		// Zero HP kills the target while the side launcher's 1 s DelayBeforShot is still running.
		target.HealthPoint = 0;
		Until(() => target == null, 0.8f);
		Until(() => UnityEngine.Object.FindObjectsOfType<MissileUnit>().Any(m => m != main), 1f);
	}

	// The repair ship's RepairInfo (started by Unit.FixedUpdate) beams the most damaged ally in range first,
	// 3 HP every 0.4 s, up to its maximum and not beyond, then the next; never itself, never a launch vehicle,
	// never an ally out of range.
	[Fact]
	public void RepairHealsTheMostDamagedAllyInRangeUpToItsMaximum()
	{
		BattleScene.Build();
		UnitValue repairer = Spawn(BattleScene.RepairShip, 0, 0);
		UnitValue worst = Spawn(BattleScene.Gunship, 2, 0, false);
		UnitValue scratched = Spawn(BattleScene.Gunship, -2, 0, false);
		UnitValue far = Spawn(BattleScene.Gunship, 9, 0, false);
		// An allied launch vehicle at 1 HP, which the repair must skip.
		UnitValue missile = Spawn(BattleScene.Missile, 0, 2);
		// Most damaged first: worst at 60 is in range. far is out of range. The repairer never
		// heals itself.
		repairer.HealthPoint = 50;
		worst.HealthPoint = 60;
		scratched.HealthPoint = 110;
		far.HealthPoint = 10;
		missile.HealthPoint = 1;

		Until(() => worst.HealthPoint > 60);
		// 60 + 3 = 63.
		Assert.Equal(63, worst.HealthPoint);
		Assert.Equal(110, scratched.HealthPoint);
		Seconds(0.4f);
		Assert.Equal(66, worst.HealthPoint);
		Seconds(8f);
		Assert.Equal(1, missile.HealthPoint);                                   // circling within the beam's range
		Assert.InRange(Vector3.Distance(missile.transform.position, repairer.transform.position), 0f, 4f);
		// scratched is healed only once worst is full at 120.
		Until(() => scratched.HealthPoint == 120, 10f);
		Assert.Equal(120, worst.HealthPoint);
		Assert.Equal(50, repairer.HealthPoint);
		Assert.Equal(10, far.HealthPoint);
	}

	// A RepairBeam part heals the ally in its range after its recharge, Damage every RepairDelay, for its
	// KeepUpTime; the next beam comes after a new recharge.
	[Fact]
	public void RepairBeamPartHealsTheAllyInRangeAndRechargesBetweenBeams()
	{
		BattleScene.Build();
		UnitValue ship = Spawn(BattleScene.Gunship, 0, 0, false);
		RepairBeam beam = Part<RepairBeam>(ship);
		beam.FireBone = beam.transform;
		beam.CureEffect = BattleScene.Prefab(BattleScene.RepairShip).GetComponent<UnitValue>().RepairInfoList[0].CureEffect;
		beam.AttackRange = 4;
		beam.Damage = 5;
		beam.RechargeTime = 1;
		beam.KeepUpTime = 1;
		UnitValue ally = Spawn(BattleScene.Gunship, 2, 0, false);
		ship.HealthPoint = 100;
		ally.HealthPoint = 100;

		Assert.InRange(Until(() => ally.HealthPoint > 100), 1.3f, 1.5f);      // recharge 1 + 0.37 to aim
		Assert.Equal(105, ally.HealthPoint);
		Seconds(0.4f);
		Assert.Equal(110, ally.HealthPoint);
		Assert.Equal(100, ship.HealthPoint);
		Assert.InRange(Until(() => ally.HealthPoint > 110), 2.1f, 2.4f);      // 0.4 + 0.5 off + recharge 1 + 0.37
	}

	static Fighter[] Fighters()
	{
		return UnityEngine.Object.FindObjectsOfType<Fighter>();
	}

	// The carrier's FighterControlInfo (started by Unit.FixedUpdate) launches fighters up to its limit 2 and
	// sends them at the target; a lost fighter delays the next by FighterPrepairTime 3 s; when the target is
	// gone the fighters fly back and are stored in the carrier.
	[Fact]
	public void CarrierLaunchesFightersUpToItsLimitReplacesALostOneLaterAndStoresThemOnReturn()
	{
		BattleScene.Build();
		UnitValue carrier = Spawn(BattleScene.Carrier, -4, 0);
		UnitValue target = Spawn(BattleScene.Raider, 2, 0, false);
		FighterControlInfo wing = carrier.FighterControlInfoList[0];

		// The wing stops at its limit of 2.
		Until(() => Fighters().Length == 2);
		Seconds(2f);
		Assert.Equal(2, Fighters().Length);
		Assert.All(Fighters(), f => Assert.Same(target.transform, f.unit.AttackTarget));
		Until(() => target.HealthPoint < 80);

		// Zero HP removes the fighter, which starts the 3 s wait for its replacement.
		Fighters()[0].HealthPoint = 0;
		Until(() => Fighters().Length == 1);
		Assert.InRange(Until(() => Fighters().Length == 2, 4f), 2.95f, 3.55f); // 3 s, at the next command (each 0.5 s)

		target.HealthPoint = 0;
		Until(() => Fighters().Length == 0, 20f);
		// Every fighter has returned and been stored, so none count as out.
		Assert.Equal(0, wing.getLaunchOutFightersCount());
	}

	// A FighterCommandPost part launches its ready fighter, readies the next after its prepare time, and
	// stores them when they fly back with no target.
	[Fact]
	public void FighterCommandPostLaunchesItsReadyFightersAndStoresThemOnReturn()
	{
		BattleScene.Build();
		UnitValue ship = Spawn(BattleScene.Gunship, -4, 0, false);
		FighterCommandPost post = Part<FighterCommandPost>(ship);
		post.FireBone = post.transform;
		post.FighterUnit = BattleScene.Prefab(BattleScene.Fighter).transform;
		post.AttackRange = 7;
		// One fighter is ready at the start; the second readies after the 2 s FighterPrepairTime.
		post.ReadyFighterCount = 1;
		post.FighterControlMaxCount = 2;
		post.FighterPrepairTime = 2;
		UnitValue target = Spawn(BattleScene.Raider, 2, 0, false);

		Until(() => Fighters().Length == 1);
		// Bounds around the 2 s prepare time, allowing for the frame the command lands on.
		Assert.InRange(Until(() => Fighters().Length == 2, 3f), 1.5f, 2.1f);
		Assert.All(Fighters(), f => Assert.Same(target.transform, f.unit.AttackTarget));
		Until(() => target.HealthPoint < 80);

		target.HealthPoint = 0;
		Until(() => Fighters().Length == 0, 20f);
		Assert.Equal(0, post.getLaunchOutFightersCount());
	}
}
