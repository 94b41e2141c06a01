/*
 * Tests that UnitValue.fillData copies table rows onto a unit prefab. The tables are GoogleFu
 * components on a module object, and each row is found by the prefab's name. Each test works in
 * four steps. It adds tables to the module through the generic Table helper. It builds a prefab
 * with named child bones and resources registered at their paths. It calls fillData, then compares
 * the unit's fields, and those of a nested UnitValue, with the values in the rows.
 */
using System.Collections.Generic;
using System.Linq;
using GoogleFu;
using UnityEngine;
using Xunit;

// UnitValue.fillData() (the editor's "데이터 채우기") fills a unit prefab from the GoogleFu tables.
public class UnitDataTests
{
	/// <summary>
	/// The object every table component is added to; xUnit builds a new test instance per test, so
	/// each test gets its own module.
	/// </summary>
	readonly GameObject mModule;

	public UnitDataTests()
	{
		EngineHost.Reset();
		mModule = new GameObject("DefaultGameModule");
		mModule.AddComponent<DefaultGameModule>();
	}

	// A table on the module with rows at the given names; each row is a list of column/value pairs.
	TTable Table<TTable, TRow>(string[] names, params string[][] rows) where TTable : GoogleFuComponentBase
	{
		TTable table = mModule.AddComponent<TTable>();
		if (names != null)
			typeof(TTable).GetField("rowNames").SetValue(table, names);
		// Columns come from the row type's first constructor parameter names with leading
		// underscores trimmed, so a parameter "_DAMAGE" becomes column "DAMAGE"; their order fixes
		// the position of each value in the row list.
		List<string> columns = typeof(TRow).GetConstructors()[0].GetParameters().Select(p => p.Name.TrimStart('_')).ToList();
		foreach (string[] nameValues in rows)
		{
			// Every column starts as an empty string, so any column a test does not name stays
			// empty in the row.
			List<string> row = columns.Select(c => string.Empty).ToList();
			// Pairs are read as name then value: {"DAMAGE","4","FIREBONE","gun1"} sets the DAMAGE
			// slot to "4" and the FIREBONE slot to "gun1". A name that is not a column makes
			// IndexOf return -1, and the indexer then throws.
			for (int i = 0; i < nameValues.Length; i += 2)
				row[columns.IndexOf(nameValues[i])] = nameValues[i + 1];
			// The row is passed whole, one string per column in constructor-parameter order.
			table.AddRowGeneric(row);
		}
		return table;
	}

	/// <summary>
	/// Bones are plain named children; fillData matches bone columns such as FIREBONE "gun1"
	/// against these names.
	/// </summary>
	static Transform Child(Transform parent, string name)
	{
		Transform child = new GameObject(name).transform;
		child.parent = parent;
		return child;
	}

	/// <summary>
	/// The prefab is registered under its path so a path column such as DESTROYEFFECT "fx/boom"
	/// resolves to it; the tests compare against the asset's transform.
	/// </summary>
	static GameObject Resource(string path)
	{
		GameObject asset = EngineHost.CreatePrefab(path);
		EngineHost.RegisterResource(path, asset);
		return asset;
	}

	// The tables every link column reads, with the rows the cruiser and its turret name (LauncherAttack,
	// ProximityAttack and Repair find rows by their generated rowIds, so their first id is used).
	void Tables()
	{
		// The cruiser row fills every link column. "gunA, gunB" is comma-separated and "beam
		// ghost" is space-separated; the turret row sets only grade, health and one gun.
		Table<UnitList, UnitListRow>(new[] { "cruiser", "turret" },
			new[] { "UNITNAME", "Cruiser", "GRADE", "GRAND_SHIP", "SIDE", "1", "HEALTHPOINT", "250", "MAXHEALTHPOINT", "300",
				"SHIELDPOINT", "40", "DEFENCE", "3", "AVOIDRATE", "0.1", "SEEKRANGE", "6", "MOVESPEED", "1.5", "ROTATESPEED", "2",
				"ACCELERATION", "0.5", "DECELERATION", "0.7", "INITMOVETYPE", "1", "SHIPCONTROLTYPE", "0", "INDIRECTDAMAGE", "true",
				"DESTROYEFFECT", "fx/boom", "HULLMINALPHAHPPERCENT", "0.35", "SHIPRANGECIRCLELINK", "sight", "SKILLLINK", "torpedo",
				"NORMALATTACKLINK", "gunA, gunB", "LASERATTACKLINK", "beam ghost", "LAUNCHERATTACKLINK", "P01_Torpedo_V2_ATKer_01",
				"PROXIMITYATTACKLINK", "P01_Torpedo_V2_ATKer_Proximity", "FIGHTERCONTROLLINK", "hangar", "REPAIRLINK", "P01_Repair_1" },
			new[] { "GRADE", "PLATFORM", "HEALTHPOINT", "30", "NORMALATTACKLINK", "gunA" });
		// COLOR "1, 0, 0, 1" is the value later compared with Color.red.
		Table<GoogleFu.ShipRangeCircle, ShipRangeCircleRow>(new[] { "sight" }, new[] { "BONE", "radar", "COLOR", "1, 0, 0, 1", "RADIUS", "6" });
		// "nobone" names no child of the prefab, so only tubeL and tubeR end up in the bone list.
		Table<SkillList, SkillListRow>(new[] { "torpedo" }, new[] { "INDEX", "0", "METHOD", "2", "LAUNCHVEHICLEPREFAB", "fx/torpedo",
			"LAUNCHPOINTBONELIST", "tubeL, tubeR, nobone", "TARGETANIMATOR", "body", "TRIGGERNAME", "fire", "WARPRANGERADIUS", "7" });
		Table<NormalAttack, NormalAttackRow>(new[] { "gunA", "gunB" },
			new[] { "DAMAGE", "4", "FIREBONE", "gun1", "FIREEFFECT", "fx/flash", "FIRESOUND", "snd/shot" },
			new[] { "DAMAGE", "6", "FIREBONE", "gun2" });
		Table<LaserAttack, LaserAttackRow>(new[] { "beam" }, new[] { "DAMAGE", "9" });
		// With no row names, this row is reached through its generated id; its SIDELAUNCHERLINK
		// "side" names a row of the SideLauncher table.
		Table<LauncherAttack, LauncherAttackRow>(null, new[] { "LAUNCHVEHICLE", "fx/torpedo", "FIREBONE", "tubeL",
			"TARGETANIMATOR", "body", "SIDELAUNCHERLINK", "side" });
		Table<SideLauncher, SideLauncherRow>(new[] { "side" }, new[] { "FIREBONE", "tubeR", "ANGLE", "30" });
		Table<ProximityAttack, ProximityAttackRow>(null, new[] { "DAMAGE", "20" });
		Table<FighterControl, FighterControlRow>(new[] { "hangar" }, new[] { "FIGHTERCONTROLMAXCOUNT", "3" });
		Table<Repair, RepairRow>(null, new[] { "DAMAGE", "2", "CUREEFFECT", "fx/flash" });
	}

	[Fact]
	public void FillDataFillsAUnitAndItsSubUnitsFromTheRowsItsRowNames()
	{
		Tables();
		GameObject boom = Resource("fx/boom"), flash = Resource("fx/flash"), torpedo = Resource("fx/torpedo");
		// The clip is registered under the FIRESOUND path of gunA, so FireSound resolves to this
		// exact object.
		AudioClip shot = new AudioClip();
		EngineHost.RegisterResource("snd/shot", shot);
		// The prefab's name "cruiser" is what selects the first UnitList row; the child "turret"
		// likewise selects the second.
		GameObject prefab = EngineHost.CreatePrefab("cruiser");
		Transform gun1 = Child(prefab.transform, "gun1"), gun2 = Child(prefab.transform, "gun2");
		Transform tubeL = Child(prefab.transform, "tubeL"), tubeR = Child(prefab.transform, "tubeR");
		Transform radar = Child(prefab.transform, "radar"), body = Child(prefab.transform, "body");
		Animator animator = body.gameObject.AddComponent<Animator>();
		Transform turret = Child(prefab.transform, "turret");
		// The turret has its own "gun1", distinct from the cruiser's; the asserts show each unit
		// takes the bone under itself.
		Transform turretGun = Child(turret, "gun1");
		UnitValue sub = turret.gameObject.AddComponent<UnitValue>();
		UnitValue cruiser = prefab.AddComponent<UnitValue>();

		cruiser.fillData();

		// Values follow the column order HEALTHPOINT through DECELERATION in the cruiser row.
		Assert.Equal(new[] { 250f, 300f, 40f, 3f, 0.1f, 6f, 1.5f, 2f, 0.5f, 0.7f }, new[] { cruiser.HealthPoint, cruiser.MaxHealthPoint,
			cruiser.ShieldPoint, cruiser.Defence, cruiser.AvoidRate, cruiser.SeekRange, cruiser.MoveSpeed, cruiser.RotateSpeed,
			cruiser.Acceleration, cruiser.Deceleration });
		Assert.Equal("Cruiser", cruiser.UnitName);
		Assert.Equal(UnitValue.ShipGrade.GRAND_SHIP, cruiser.Grade);
		// The numeric columns are read as enum members: SIDE "1" as ENEMY, INITMOVETYPE "1" as
		// FowardNonStopMove, and SHIPCONTROLTYPE "0" as FlagShip.
		Assert.Equal(UnitValue.TeamSide.ENEMY, cruiser.Side);
		Assert.Equal(Movement.MOVE.FowardNonStopMove, cruiser.InitMoveType);
		Assert.Equal(UnitValue.ShipType.FlagShip, cruiser.ShipControlType);
		Assert.Equal(0.35f, cruiser.HullMinAlphaHP_Percent);
		Assert.Same(boom.transform, cruiser.DestroyEffect);

		ShipRangeCircle circle = Assert.Single(cruiser.ShipRangeCircleList);
		Assert.Same(radar, circle.Bone);
		Assert.Equal(6f, circle.Radius);
		Assert.Equal(Color.red, circle.Color);

		Skill skill = Assert.Single(cruiser.SkillList);
		// INDEX "0" gives Torpedo and METHOD "2" gives ButtonTab.
		Assert.Equal(Skill.SkillIndex.Torpedo, skill.Index);
		Assert.Equal(Skill.SkillMethod.ButtonTab, skill.Method);
		Assert.Equal(7f, skill.WarpRangeRadius);
		Assert.Same(torpedo.transform, skill.LaunchVehiclePrefab);
		Assert.Equal(new[] { tubeL, tubeR }, skill.LaunchPointBoneList);    // "nobone" has no bone
		Assert.Same(animator, skill.TargetAnimator);
		Assert.Equal("fire", skill.TriggerName);

		// two names in one link give two entries, with their bones, prefabs and sounds
		Assert.Equal(new[] { 4f, 6f }, cruiser.NormalAttackInfoList.Select(a => a.Damage));
		Assert.Equal(new[] { gun1, gun2 }, cruiser.NormalAttackInfoList.Select(a => a.FireBone));
		Assert.Same(flash.transform, cruiser.NormalAttackInfoList[0].FireEffect);
		Assert.Same(shot, cruiser.NormalAttackInfoList[0].FireSound);
		Assert.Equal(9f, Assert.Single(cruiser.LaserAttackInfoList).Damage);   // "ghost" has no row
		LauncherAttackInfo launcher = Assert.Single(cruiser.LauncherAttackInfoList);
		Assert.Same(torpedo.transform, launcher.LaunchVehicle);
		Assert.Same(tubeL, launcher.FireBone);
		Assert.Same(animator, launcher.TargetAnimator);
		// The side launcher is reached through the launcher row's own link column, one level
		// deeper than the unit's links.
		SideLauncherAttackInfo side = Assert.Single(launcher.SideLauncherInfoList);
		Assert.Same(tubeR, side.FireBone);
		Assert.Equal(30f, side.Angle);
		Assert.Equal(20f, Assert.Single(cruiser.ProximityAttackInfoList).Damage);
		Assert.Equal(3, Assert.Single(cruiser.FighterControlInfoList).FighterControlMaxCount);
		RepairInfo repair = Assert.Single(cruiser.RepairInfoList);
		Assert.Equal(2f, repair.Damage);
		// Repair's CUREEFFECT reuses the "fx/flash" prefab, so it is the same transform as gunA's
		// FireEffect.
		Assert.Same(flash.transform, repair.CureEffect);

		// the turret (a UnitValue under the cruiser) is filled from its own row, its bones found under it
		Assert.Equal(30f, sub.HealthPoint);
		Assert.Equal(UnitValue.ShipGrade.PLATFORM, sub.Grade);
		Assert.Same(turretGun, Assert.Single(sub.NormalAttackInfoList).FireBone);
	}

	[Fact]
	public void AUnitWithNoRowKeepsItsValues()
	{
		Tables();
		// "frigate" is not among the UnitList row names, so fillData finds no row for it.
		UnitValue unit = EngineHost.CreatePrefab("frigate").AddComponent<UnitValue>();
		unit.MoveSpeed = 3f;
		unit.Grade = UnitValue.ShipGrade.TACTICS_SHIP;
		NormalAttackInfo gun = new NormalAttackInfo();
		unit.NormalAttackInfoList.Add(gun);

		unit.fillData();

		// The values set before the call survive, and the list still holds the same
		// NormalAttackInfo instance rather than a rebuilt entry.
		Assert.Equal(3f, unit.MoveSpeed);
		Assert.Equal(UnitValue.ShipGrade.TACTICS_SHIP, unit.Grade);
		Assert.Same(gun, Assert.Single(unit.NormalAttackInfoList));
	}

	// fillObject maps every value field and string to the "_" + NAME column and leaves enum fields to fillData;
	// a grade is read from its name (an unknown one gives NONE), a list of grades adds up (unknown ones ignored).
	[Fact]
	public void RowsMapOntoValueFieldsAndGradesAreReadFromTheirNames()
	{
		// "BATTLESHIP" is not a ShipGrade name, which is why Grade ends up NONE below.
		Table<UnitList, UnitListRow>(new[] { "drone" }, new[] { "GRADE", "BATTLESHIP", "ISCHECKSKILLTAB", "false",
			"HPBARFILLCOLOR", "0, 1, 0, 1", "SKILLLINK", "warp", "NORMALATTACKLINK", "gun" });
		Table<SkillList, SkillListRow>(new[] { "warp" }, new[] { "INDEX", "2", "CONSUMEENERGYAMOUNT", "15", "MAXCHARGINGCOUNT", "4" });
		// "FIGHTER, PLATFORM LAUNCHVEHICLE cruiser" mixes comma and space separators; FIGHTER,
		// PLATFORM and LAUNCHVEHICLE are OR-ed together and "cruiser" adds nothing.
		Table<NormalAttack, NormalAttackRow>(new[] { "gun" }, new[] { "ATTACKRANGE", "5", "HITEFFECTROATETODIRECTION", "false",
			"CANATTACKTARGET", "FIGHTER, PLATFORM LAUNCHVEHICLE cruiser" });
		UnitValue drone = EngineHost.CreatePrefab("drone").AddComponent<UnitValue>();

		drone.fillData();

		Assert.Equal(UnitValue.ShipGrade.NONE, drone.Grade);
		Assert.False(drone.IsCheckSkillTab);
		// HPBARFILLCOLOR "0, 1, 0, 1" matches the three-argument Color, whose alpha is 1.
		Assert.Equal(new Color(0f, 1f, 0f), drone.HPBarFillColor);
		Skill warp = Assert.Single(drone.SkillList);
		// INDEX "2" gives WarpMove.
		Assert.Equal(Skill.SkillIndex.WarpMove, warp.Index);
		Assert.Equal(15f, warp.ConsumeEnergyAmount);
		Assert.Equal(4, warp.MaxChargingCount);
		NormalAttackInfo gun = Assert.Single(drone.NormalAttackInfoList);
		Assert.Equal(5f, gun.AttackRange);
		Assert.False(gun.HitEffectRoateToDirection);
		Assert.Equal(UnitValue.ShipGrade.FIGHTER | UnitValue.ShipGrade.PLATFORM | UnitValue.ShipGrade.LAUNCHVEHICLE, gun.CanAttackTarget);
	}
}
