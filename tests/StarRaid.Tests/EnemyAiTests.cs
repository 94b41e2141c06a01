using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;
using static SceneObjects;
using Object = UnityEngine.Object;

// The enemy AI. EnemyMainAI's grid is made on a thread that first sleeps a real second; the PlayMaker
// graphs that call its public methods are not written, so the tests call them as the graphs would.
public class EnemyAiTests
{
	// Steps frames (about in real time) until done() or 10 real seconds have passed.
	internal static void WaitFor(Func<bool> done)
	{
		Stopwatch watch = Stopwatch.StartNew();
		// The 10 s cap ends a wait that never comes true, so the asserts after it fail instead of
		// the test hanging.
		while (!done() && watch.ElapsedMilliseconds < 10000)
		{
			// Sleeping keeps frames near real time, because the grid thread waits a real second
			// before its first pass.
			Thread.Sleep(10);
			EngineHost.Step();
		}
	}

	// A new main AI in place of the scene's, set up before its Awake as a scene object would be.
	static EnemyMainAI NewAI(Action<EnemyMainAI> setUp)
	{
		// The scene's main AI is removed so that only the new one is present.
		Object.DestroyImmediate(BattleScene.Managers.GetComponent<EnemyMainAI>());
		GameObject go = new GameObject("EnemyMainAI");
		// The object is inactive while the component is added, so Awake is held back until setUp
		// has run.
		go.SetActive(false);
		EnemyMainAI ai = go.AddComponent<EnemyMainAI>();
		ai.IsDebug = false;
		setUp(ai);
		// Activation runs Awake with the settings from setUp.
		go.SetActive(true);
		return ai;
	}

	[Fact]
	public void GridCountsBothSidesAndNumbersThePlayerCellInDebug()
	{
		BattleScene.Build();
		GameObject cell = EngineHost.CreatePrefab("GridUI");
		SpriteRenderer sprite = Child(cell, "sprite").AddComponent<SpriteRenderer>();
		TextMesh info = Child(cell, "info").AddComponent<TextMesh>();
		TextMesh number = Child(cell, "number").AddComponent<TextMesh>();
		GridUI cellUI = cell.AddComponent<GridUI>();
		cellUI.SprRenderer = sprite;
		cellUI.Info = info;
		cellUI.Number = number;
		EnemyMainAI ai = NewAI(a => {
			a.IsDebug = true;
			a.TestGridUIPrefab = cell.transform;
			a.Area = new Rect(-20, -20, 40, 40);          // 4 x 4 cells of 10, centred on -20, -10, 0, 10
			a.GridDivideWidthCount = 4;
			a.GridDivideHeightCount = 4;
		});
		// (1, -2) lies in the cell centred on 0, 0; (-10, -19) lies in the one centred on -10,
		// -20.
		BattleScene.Spawn(BattleScene.Gunship, new Vector3(1, -2, 0));
		BattleScene.Spawn(BattleScene.Raider, new Vector3(-10, -19, 0));

		// The grid is filled on its own thread, so the test waits for the first target to appear.
		WaitFor(() => ai.getTargetNumber(0) > 0);

		Assert.Equal(1, ai.getTargetNumber(0));
		Assert.Equal(120, ai.getPlayerTotalPower(1));            // the gunship's power (its max HP)
		Assert.Equal(Vector3.zero, ai.getTargetPosition(1));     // the centre of its cell
		// There is no second target; its position comes back with z -100.
		Assert.Equal(new Vector3(0, 0, -100), ai.getTargetPosition(2));
		GridUI[] cells = Object.FindObjectsOfType<GridUI>();
		// 4 × 4 = 16 cells are drawn in debug.
		Assert.Equal(16, cells.Length);
		GridUI playerCell = cells.Single(c => c.transform.position == Vector3.zero);
		GridUI enemyCell = cells.Single(c => c.transform.position == new Vector3(-10, -20, 0));
		Assert.Equal("\nPlayer Count : 1\nPlayer TotalPower : 120", playerCell.Info.text);
		Assert.Equal("1", playerCell.Number.text);
		Assert.Equal("\nEnemy Count : 1\nEnemy TotalPower : 80", enemyCell.Info.text);
		Assert.Equal(new Color(1, 0.1f, 0.1f, 0.65f), enemyCell.SprRenderer.color);
	}

	[Fact]
	public void StrongestCellIsNumberedFirstAndItsNeighbourSharesTheNumber()
	{
		BattleScene.Build();
		EnemyMainAI ai = EnemyMainAI.MainAI;            // 10 x 20 cells of 10 over (-50, -100, 100, 200)
		BattleScene.Spawn(BattleScene.Flagship, new Vector3(-30, 50, 0));   // 400, alone in its cell
		BattleScene.Spawn(BattleScene.Gunship, new Vector3(0, 0, 0));       // 120
		BattleScene.Spawn(BattleScene.LaserShip, new Vector3(10, 0, 0));    // 100, the next cell

		// The wait is for the second target, which appears only after a full grid pass.
		WaitFor(() => ai.getPlayerTotalPower(2) > 0);

		Assert.Equal(400, ai.getPlayerTotalPower(1));
		Assert.Equal(new Vector3(-30, 50, 0), ai.getTargetPosition(1));
		// The neighbouring cells add up: 120 + 100.
		Assert.Equal(220, ai.getPlayerTotalPower(2));
		Assert.Equal(Vector3.zero, ai.getTargetPosition(2));      // the stronger cell of the two
		// Only two targets exist, so the third has no power.
		Assert.Equal(0, ai.getPlayerTotalPower(3));
		Assert.Equal(2, ai.getTargetNumber(2));                   // a target still there is kept
		Assert.Contains(ai.getTargetNumber(7), new[] { 1, 2 });   // a gone one is replaced
	}

	[Fact]
	public void DefenceTargetBuildingAndNewShipsFollowTheEnemyPlatform()
	{
		BattleScene.Build();
		EnemyMainAI ai = EnemyMainAI.MainAI;
		// createBuilding stores what it makes in this FSM variable, which is read back after each
		// call.
		FsmGameObject built = BattleScene.Managers.AddComponent<PlayMakerFSM>().FsmVariables.GetFsmGameObject("건물");
		BattleScene.Spawn(BattleScene.Flagship, new Vector3(0, 0, 0));       // target 1, the strongest
		BattleScene.Spawn(BattleScene.Gunship, new Vector3(-30, 50, 0));     // target 2, near the platform
		UnitValue platform = BattleScene.Spawn(BattleScene.Platform, new Vector3(-30, 70, 0));

		WaitFor(() => ai.getDefenceTargetNumber() > 0);

		Assert.Equal(2, ai.getDefenceTargetNumber());
		Assert.Same(platform.transform, ai.getRandomEnemyPlatform().OwnTransform);

		GameObject building = EngineHost.CreatePrefab("Building");
		// Twelve tries, because the building's cell is picked at random.
		for (int i = 0; i < 12; i++)
		{
			ai.createBuilding("건물", building);
			Vector3 at = built.Value.transform.position;
			Assert.InRange(at.x, -50, -20);                     // cells x 0..3, y 16..18 around the platform's (2, 17)
			Assert.InRange(at.y, 60, 80);
			Assert.NotEqual(new Vector3(-30, 70, 0), at);       // not on the platform's own cell
		}

		UnitValue raider = BattleScene.Spawn(BattleScene.Raider, new Vector3(20, 20, 0));
		// An enemy ship made now joins the waiting list.
		Assert.Contains(raider.unit, ai.WaitingUnitList);
		Vector3 gather = raider.unit.destination.TargetPos;
		// It is sent to gather within a few units of the platform at (-30, 70).
		Assert.InRange(gather.x, -34, -27);
		Assert.InRange(gather.y, 66, 73);
	}

	// A spawner at (0, 80) making the raider through its egg, and the cruiser itself.
	static EnemySpwaner MakeSpawner()
	{
		// These lists are static; clearing them keeps spawners from earlier tests out of the
		// choice.
		EnemySpwaner.SpwanerList.Clear();
		EnemySpwaner.AvailableSpwanUnitList.Clear();
		GameObject egg = EngineHost.CreatePrefab("Egg");
		UnitValue eggValue = egg.AddComponent<UnitValue>();
		eggValue.UnitName = "EGG";
		eggValue.Side = UnitValue.TeamSide.ENEMY;
		eggValue.Grade = UnitValue.ShipGrade.PLATFORM;
		// The egg hatches the unit named in its FSM variable, here the raider.
		eggValue.IsStartWithEgg = true;
		egg.AddComponent<PlayMakerFSM>().FsmVariables.GetFsmGameObject("생성할 유닛").Value = BattleScene.Prefab(BattleScene.Raider);
		GameObject go = new GameObject("Spawner");
		// The spawner stays inactive until its prefab list holds both entries.
		go.SetActive(false);
		go.transform.position = new Vector3(0, 80, 0);
		EnemySpwaner spawner = go.AddComponent<EnemySpwaner>();
		spawner.UnitPrefabList.Add(egg);
		spawner.UnitPrefabList.Add(BattleScene.Prefab(BattleScene.Cruiser));
		go.SetActive(true);
		return spawner;
	}

	static UnitSpwanRate Rate(string rowName, float rate, int maxCount)
	{
		return new UnitSpwanRate { UnitPrefab = BattleScene.Prefab(rowName), Rate = rate, MaxCount = maxCount, MinRate = 4, MaxRate = 5 };
	}

	[Fact]
	public void SpawnerHatchesTheChosenUnitAndTheChoiceFollowsTheRates()
	{
		BattleScene.Build();
		MakeSpawner();
		EnemyMainAI ai = NewAI(a => {
			a.SpwanRate.Add(Rate(BattleScene.Raider, 1, -1));
			a.SpwanRate.Add(Rate(BattleScene.Cruiser, 1, -1));
		});
		GameObject raider = BattleScene.Prefab(BattleScene.Raider), cruiser = BattleScene.Prefab(BattleScene.Cruiser);
		Assert.Contains(ai.getRandomSpwanUnit(), new[] { raider, cruiser });

		Assert.True(ai.spwanUnit(raider));
		Assert.False(ai.spwanUnit(BattleScene.Prefab(BattleScene.Gunship)));   // no spawner makes it
		EngineHost.Step();
		UnitValue egg = Object.FindObjectsOfType<UnitValue>().Single(u => u.UnitName == "EGG");
		// The egg appears within 4 of the spawner at (0, 80).
		Assert.InRange(egg.transform.position.x, -4, 4);
		Assert.InRange(egg.transform.position.y, 76, 84);
		Assert.Equal(1, Statistics.Instance.getAboutUnit(ai.SpwanRate[0].UnitName).CurrentCount);   // counted as the raider

		// one raider made, no cruiser yet: the cruiser is below its share, the raider is not
		for (int i = 0; i < 10; i++)
			Assert.Same(cruiser, ai.getRandomSpwanUnit());
		// The raider's expected share is 1.
		Assert.Equal(1, ai.SpwanRate[0].ExpectCount);

		ai.randomSpwanRate();
		Assert.All(ai.SpwanRate, r => Assert.Equal(4f, r.Rate));     // Range(MinRate 4, MaxRate 5)
	}

	[Fact]
	public void SpawnRateSkipsAUnitAtItsMaxCount()
	{
		BattleScene.Build();
		MakeSpawner();
		EnemyMainAI ai = NewAI(a => {
			a.SpwanRate.Add(Rate(BattleScene.Raider, 1, -1));
			a.SpwanRate.Add(Rate(BattleScene.Cruiser, 3, 1));     // wanted three times as much, but one at most
		});
		// This makes one cruiser, so it has reached its MaxCount of 1.
		Assert.True(ai.spwanUnit(BattleScene.Prefab(BattleScene.Cruiser)));
		EngineHost.Step();

		for (int i = 0; i < 10; i++)
			Assert.Same(BattleScene.Prefab(BattleScene.Raider), ai.getRandomSpwanUnit());
		Assert.Equal(1, ai.SpwanRate[1].CurrentCount);
	}

	[Fact]
	public void AUnitStaysOnOfferWhileAnotherActiveSpawnerMakesIt()
	{
		BattleScene.Build();
		MakeSpawner();
		GameObject cruiser = BattleScene.Prefab(BattleScene.Cruiser);
		GameObject other = new GameObject("Spawner2");
		other.SetActive(false);
		other.AddComponent<EnemySpwaner>().UnitPrefabList.Add(cruiser);
		other.SetActive(true);
		// The second spawner is activated and then turned off again.
		other.SetActive(false);                              // the first spawner still makes the cruiser
		EnemyMainAI ai = NewAI(a => a.SpwanRate.Add(Rate(BattleScene.Cruiser, 1, -1)));

		Assert.Same(cruiser, ai.getRandomSpwanUnit());
	}

	[Fact]
	public void EnemyLevelRaisesASpawnedEnemysStats()
	{
		BattleScene.Build();
		EnemyMainAI.setUnitLevel(2);
		// The level stays 2.
		EnemyMainAI.setUnitLevel(0);                        // level 0 is not taken
		UnitValue raider = BattleScene.Spawn(BattleScene.Raider, new Vector3(0, 60, 0));
		UnitValue gunship = BattleScene.Spawn(BattleScene.Gunship, new Vector3(0, -60, 0));
		foreach (UnitValue unit in new[] { raider, gunship })
		{
			LevelController level = unit.gameObject.AddComponent<LevelController>();
			level.MaxHealth.IsUse = true;
			level.Defence.IsUse = true;
		}
		LaserWeaponLevelData laser = new LaserWeaponLevelData();
		laser.Target = raider.gameObject.AddComponent<LaserWeapon>();
		laser.Damage.IsUse = true;
		raider.GetComponent<LevelController>().LaserWeaponLevelDataList.Add(laser);
		// One frame lets the LevelControllers apply the level.
		EngineHost.Step();

		// 80 × (1 + 2 × 0.05) = 88.
		Assert.Equal(88f, raider.MaxHealthPoint, 3);        // 80 + 5% a level
		Assert.Equal(88f, raider.HealthPoint, 3);
		Assert.Equal(1.1f, raider.Defence, 3);
		Assert.Equal(5.5f, laser.Target.Damage, 3);
		Assert.Equal(120f, gunship.MaxHealthPoint);          // a player ship keeps its level 0
		// The controller removes itself once it has applied the level.
		Assert.Null(raider.GetComponent<LevelController>());
	}

	[Fact]
	public void FleetTakesWaitingShipsButNoWorkerAndMovesThem()
	{
		BattleScene.Build();
		EnemyMainAI ai = EnemyMainAI.MainAI;
		BattleScene.Spawn(BattleScene.Gunship, new Vector3(-30, -50, 0));
		UnitValue first = BattleScene.Spawn(BattleScene.Raider, new Vector3(0, 60, 0));
		UnitValue second = BattleScene.Spawn(BattleScene.Raider, new Vector3(2, 60, 0));
		UnitValue worker = BattleScene.Spawn(BattleScene.Raider, new Vector3(4, 60, 0));
		// This raider is named "worker", and the fleet leaves that name out.
		worker.name = "worker";
		first.gameObject.AddComponent<Reactor>();
		// a ship made while there is no main AI waits through EnemyUnitDelayedRegister
		EnemyMainAI.MainAI = null;
		UnitValue late = BattleScene.Spawn(BattleScene.Raider, new Vector3(-4, 60, 0));
		late.gameObject.AddComponent<EnemyUnitDelayedRegister>();
		EngineHost.Step();
		Assert.DoesNotContain(late.unit, ai.WaitingUnitList);
		EnemyMainAI.MainAI = ai;
		// The helper registers the ship once the AI is back, then removes itself.
		EngineHost.Step();
		Assert.Equal(new List<Unit> { first.unit, second.unit, worker.unit, late.unit }, ai.WaitingUnitList);
		Assert.Null(late.GetComponent<EnemyUnitDelayedRegister>());
		// The late ship is taken out, so only the first three are offered to the fleet.
		ai.WaitingUnitList.Remove(late.unit);

		GameObject handler = EngineHost.CreatePrefab("UnitAI");
		handler.AddComponent<PlayMakerFSM>();
		EnemyFleetAI fleet = new GameObject("Fleet").AddComponent<EnemyFleetAI>();
		fleet.UnitAI = handler;
		Vector3 point = new Vector3(1, 56, 0);
		// Three are asked for, but only the two raiders are taken, which still empties the waiting
		// list.
		fleet.requestUnit(point, 3);
		EngineHost.Step();

		Assert.Empty(ai.WaitingUnitList);
		// 2 × 80.
		Assert.Equal(160f, fleet.getFleetTotalPower());      // the two raiders, not the worker
		Assert.Null(first.GetComponent<Reactor>());
		foreach (UnitValue taken in new[] { first, second })
			Assert.Equal(point, taken.unit.destination.TargetPos);
		Assert.Null(worker.GetComponentInChildren<PlayMakerFSM>());
		Assert.False(fleet.isArrival(point, 2, 0.5f));

		fleet.moveToPosition(point);
		Assert.Equal(point, fleet.transform.position);
		Assert.Equal(point, second.GetComponentInChildren<PlayMakerFSM>().FsmVariables.GetFsmVector3("대기위치").Value);
		// The wait covers both the move and the fleet's grid, which runs on a thread.
		WaitFor(() => fleet.isArrival(point, 2, 0.5f) && fleet.getTargetNumber(0) > 0);
		Assert.True(fleet.isArrival(point, 2, 0.5f));
		int target = fleet.getTargetNumber(0);
		Assert.Equal(new Vector3(-30, -50, 0), fleet.getTargetPosition(target));
		Assert.Equal(120f, fleet.getPlayerTotalPower(target));
	}

	// A fleet ship destroyed in battle is not counted: the one ship left is at the point, so the fleet has arrived.
	[Fact]
	public void FleetArrivesWithoutItsDestroyedShip()
	{
		BattleScene.Build();
		Vector3 point = new Vector3(1, 56, 0);
		BattleScene.Spawn(BattleScene.Raider, point);
		UnitValue lost = BattleScene.Spawn(BattleScene.Raider, new Vector3(20, 56, 0));
		EnemyFleetAI fleet = new GameObject("Fleet").AddComponent<EnemyFleetAI>();
		fleet.UnitAI = EngineHost.CreatePrefab("UnitAI");
		fleet.requestUnit(point, 2);
		// The ship is lost after joining the fleet; two frames let the destroy take effect.
		Object.Destroy(lost.gameObject);
		CombatTests.Frames(2);

		Assert.True(fleet.isArrival(point, 2, 0.5f));
	}
}
