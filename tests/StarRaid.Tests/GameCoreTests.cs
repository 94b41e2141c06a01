using System.Collections.Generic;
using System.Linq;
using GoogleFu;
using UnityEngine;
using Xunit;

// Movement, fleets, multi-selection and the data tables, through the game's own callers.
public class GameCoreTests
{
	public GameCoreTests()
	{
		EngineHost.Reset();
		new GameObject("PlayerInfo").AddComponent<PlayerInfo>();
	}

	// A ship placed in the scene: a prefab holding only UnitValue, whose Awake builds the unit.
	static Unit Ship(string name, UnitValue.TeamSide side, Vector3 position, UnitValue.ShipType type = UnitValue.ShipType.NormalShip)
	{
		GameObject prefab = EngineHost.CreatePrefab(name);
		UnitValue value = prefab.AddComponent<UnitValue>();
		value.UnitName = name;
		value.Side = side;
		value.ShipControlType = type;
		value.Grade = type == UnitValue.ShipType.FlagShip ? UnitValue.ShipGrade.FLAG_SHIP : UnitValue.ShipGrade.STANDARD_SHIP;
		value.MoveSpeed = 2f;
		value.Acceleration = 4f;
		value.Deceleration = 4f;
		value.RotateSpeed = 6f;
		value.DestroyEffect = EngineHost.CreatePrefab("boom").transform;
		return Object.Instantiate(prefab, position, Quaternion.identity).GetComponent<Unit>();
	}

	[Fact]
	public void MovementBringsAShipToItsPointStopsAndTurnsToTheLookAngle()
	{
		Unit ship = Ship("ship", UnitValue.TeamSide.NONE, Vector3.zero);
		Vector3 target = new Vector3(4f, 3f, 0f);
		ship.destination.TargetPos = target;
		ship.destination.LookAngle = 0f;

		EngineHost.Run(1f);
		Assert.InRange(Vector2.Distance(ship.transform.position, target), 0.5f, 4.9f);   // under way
		EngineHost.Run(10f);
		Assert.True(Vector2.Distance(ship.transform.position, target) <= ship.destination.DistanceTolerance);
		Assert.True(ship.destination.isLookTarget());
		Assert.Equal(1f, ship.transform.up.x, 3);                                      // heading 0: facing +x
		Vector3 stopped = ship.transform.position;
		EngineHost.Run(1f);
		Assert.Equal(stopped, ship.transform.position);
	}

	[Fact]
	public void AStunnedShipDoesNotMoveUntilTheStunEnds()
	{
		Unit ship = Ship("ship", UnitValue.TeamSide.NONE, Vector3.zero);
		ship.destination.TargetPos = new Vector3(0f, 5f, 0f);
		ship.StunRemainTime = 2f;

		EngineHost.Run(1.5f);
		Assert.Equal(Vector3.zero, ship.transform.position);
		EngineHost.Run(3f);
		Assert.True(ship.transform.position.y > 1f);
	}

	[Fact]
	public void AShipFollowsItsFlagshipInFormationAndLeavesWhenSentBeyondTheLeaveRange()
	{
		GameObject refs = new GameObject("Refs");
		refs.AddComponent<Refs>().TargetCircle = EngineHost.CreatePrefab("TargetCircle").transform;
		refs.GetComponent<Refs>().TargetCircle.gameObject.AddComponent<SpriteRenderer>();
		refs.GetComponent<Refs>().TargetCircle.gameObject.AddComponent<TargetCircle>();
		new GameObject("LeaveFleetButton").AddComponent<LeaveFleetButton>();
		new GameObject("SelectCircle").AddComponent<SelectCircle>();
		Unit flag = Ship("flag", UnitValue.TeamSide.PLAYER, Vector3.zero, UnitValue.ShipType.FlagShip);
		Unit member = Ship("member", UnitValue.TeamSide.PLAYER, new Vector3(1f, -1f, 0f), UnitValue.ShipType.UnderCommandShip);
		flag.destination.LookAngle = 0f;                        // the flagship faces +x
		EngineHost.Run(2f);

		flag.flagShip.addUnderCommandUnit(member.transform);
		Assert.Same(flag.transform, member.underShip.ParentShip);
		flag.destination.TargetPos = new Vector3(0f, 6f, 0f);
		flag.destination.LookAngle = 90f;
		EngineHost.Run(15f);
		Assert.True(Vector2.Distance(flag.transform.position, new Vector3(0f, 6f, 0f)) < 0.05f);
		// (1, -1) right-behind while facing +x is (1, 1) once the flagship faces +y
		Assert.True(Vector2.Distance(member.transform.position, new Vector3(1f, 7f, 0f)) < 0.05f);

		Vector3 far = flag.transform.position + new Vector3(flag.flagShip.getFleetLeaveRange() + 1f, 0f, 0f);
		member.touchControl.multiDragStart(far);
		member.touchControl.multiDragEnd(far, null);
		Assert.Null(member.underShip.ParentShip);
		Assert.Empty(flag.flagShip.UnderCommandUnitList);
		EngineHost.Run(10f);
		Assert.True(Vector2.Distance(member.transform.position, far) < 0.05f);
	}

	[Fact]
	public void ARectangleSelectsOnlyThePlayerShipsInsideIt()
	{
		Unit a = Ship("a", UnitValue.TeamSide.PLAYER, new Vector3(1f, 1f, 0f));
		Unit b = Ship("b", UnitValue.TeamSide.PLAYER, new Vector3(3f, 2f, 0f));
		Ship("outside", UnitValue.TeamSide.PLAYER, new Vector3(8f, 1f, 0f));
		Ship("ally", UnitValue.TeamSide.ALLIANCE, new Vector3(2f, 2f, 0f));   // listed with the player's units, not controlled
		EngineHost.Step();

		MultiSelection.setSelect(new Rect(0f, 0f, 5f, 5f));
		Assert.Equal(new[] { a.transform, b.transform }, MultiSelection.getSelectedUnitList().OrderBy(t => t.position.x));
		Assert.Equal(new Vector3(2f, 1.5f, 0f), MultiSelection.getPosition());
		MultiSelection.clear();
		Assert.False(MultiSelection.isSelected());
	}

	// The sheet's columns for a row class, by column name (the rest empty).
	static List<string> Columns<TRow>(params string[] nameValues)
	{
		List<string> names = typeof(TRow).GetConstructors()[0].GetParameters().Select(p => p.Name.TrimStart('_')).ToList();
		List<string> columns = names.Select(n => string.Empty).ToList();
		for (int i = 0; i < nameValues.Length; i += 2)
			columns[names.IndexOf(nameValues[i])] = nameValues[i + 1];
		return columns;
	}

	[Fact]
	public void FillDataFindsTheRowsByTheNamesInRowNames()
	{
		GameObject module = new GameObject("DefaultGameModule");
		module.AddComponent<DefaultGameModule>();
		UnitList units = module.AddComponent<UnitList>();
		units.rowNames = new[] { "other", "cruiser" };
		units.AddRowGeneric(Columns<UnitListRow>("UNITNAME", "other", "MOVESPEED", "9"));
		units.AddRowGeneric(Columns<UnitListRow>("UNITNAME", "cruiser", "GRADE", "TACTICS_SHIP", "MOVESPEED", "1.5",
			"INITMOVETYPE", "1", "LASERATTACKLINK", "laserB", "FIGHTERCONTROLLINK", "hangar", "SKILLLINK", "warp"));
		LaserAttack lasers = module.AddComponent<LaserAttack>();
		lasers.rowNames = new[] { "laserA", "laserB" };
		lasers.AddRowGeneric(Columns<LaserAttackRow>("DAMAGE", "1"));
		lasers.AddRowGeneric(Columns<LaserAttackRow>("DAMAGE", "7", "ATTACKRANGE", "4", "FIRECOREEFFECTSCALE", "1, 2, 3"));
		FighterControl hangars = module.AddComponent<FighterControl>();
		hangars.rowNames = new[] { "hangar" };
		hangars.AddRowGeneric(Columns<FighterControlRow>("FIGHTERCONTROLMAXCOUNT", "6", "ATTACKRANGE", "5"));
		SkillList skills = module.AddComponent<SkillList>();
		skills.rowNames = new[] { "warp" };
		skills.AddRowGeneric(Columns<SkillListRow>("INDEX", "2", "METHOD", "1", "WARPRANGERADIUS", "8"));

		UnitValue cruiser = new GameObject("cruiser").AddComponent<UnitValue>();
		cruiser.fillData();

		Assert.Equal(1.5f, cruiser.MoveSpeed);
		Assert.Equal(UnitValue.ShipGrade.TACTICS_SHIP, cruiser.Grade);
		Assert.Equal(Movement.MOVE.FowardNonStopMove, cruiser.InitMoveType);
		LaserAttackInfo laser = Assert.Single(cruiser.LaserAttackInfoList);
		Assert.Equal(7f, laser.Damage);
		Assert.Equal(4f, laser.AttackRange);
		Assert.Equal(new Vector3(1f, 2f, 3f), laser.FireCoreEffectScale);
		FighterControlInfo hangar = Assert.Single(cruiser.FighterControlInfoList);
		Assert.Equal(6, hangar.FighterControlMaxCount);
		Assert.Equal(5f, hangar.AttackRange);
		Skill warp = Assert.Single(cruiser.SkillList);
		Assert.Equal(Skill.SkillIndex.WarpMove, warp.Index);
		Assert.Equal(Skill.SkillMethod.FieldTabAndInActive, warp.Method);
		Assert.Equal(8f, warp.WarpRangeRadius);
	}
}
