// The start of StarRaid here: builds the battle scene (BattleScene.cs), places ships of both sides within
// reach of each other and runs simulated time (seconds from the first argument, default 60), printing what
// the game's own classes show as it happens. Every number printed is read from them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Keyed by each unit's Transform: a label of UnitName and the order the unit was first seen,
	/// e.g. "PlayerFlagship#1".
	/// </summary>
	static readonly Dictionary<Transform, string> sLabels = new Dictionary<Transform, string>();
	/// <summary>
	/// Kept after a unit leaves the game's lists, so Report and the final table can still reach its
	/// UnitValue.
	/// </summary>
	static readonly Dictionary<Transform, UnitValue> sUnits = new Dictionary<Transform, UnitValue>();
	/// <summary>
	/// An x of NegativeInfinity marks a unit already announced as gone; Watch and Report skip it
	/// from then on.
	/// </summary>
	static readonly Dictionary<Transform, Vector2> sLast = new Dictionary<Transform, Vector2>();   // HP, shield

	public static void Main(string[] args)
	{
		// Invariant culture for threads that set none, matching what BattleScene.Build sets on
		// this thread.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		// A non-numeric argument throws, and 0 or a negative number runs no step; "30" gives 30 *
		// 50 = 1500 steps.
		int seconds = args.Length > 0 ? int.Parse(args[0], CultureInfo.InvariantCulture) : 60;
		BattleScene.Build();
		SaveLoadManager.Instance.LoadSaveData(null);

		BattleScene.Spawn(BattleScene.Flagship, new Vector3(-3, 0, 0));
		BattleScene.Spawn(BattleScene.Gunship, new Vector3(-1.5f, 1.2f, 0));
		BattleScene.Spawn(BattleScene.LaserShip, new Vector3(-1.5f, -1.2f, 0));
		BattleScene.Spawn(BattleScene.MissileShip, new Vector3(-3.5f, 2.5f, 0));
		BattleScene.Spawn(BattleScene.RepairShip, new Vector3(-3.5f, -2.5f, 0));
		BattleScene.Spawn(BattleScene.Raider, new Vector3(1.5f, 1.5f, 0));
		BattleScene.Spawn(BattleScene.Raider, new Vector3(1.5f, -1.5f, 0));
		BattleScene.Spawn(BattleScene.Cruiser, new Vector3(3.5f, 0, 0));
		Console.WriteLine("StarRaid battle: " + seconds + " s of simulated time, 50 steps a second");

		// Report fires on every 50th step with the whole second, so step 50 is second 1 and step
		// 3000 is second 60.
		for (int step = 1; step <= seconds * 50; step++)
		{
			EngineHost.Step();
			// Watch runs every step, not every second, so a missile that launches and explodes
			// within one second is still labelled and announced.
			Watch();
			if (step % 50 == 0)
				Report(step / 50);
		}

		Console.WriteLine("--- after " + seconds + " s");
		// Destroyed units compare equal to null under Unity's object equality and are left out.
		foreach (KeyValuePair<Transform, UnitValue> unit in sUnits)
			if (unit.Value != null && unit.Value.Grade != UnitValue.ShipGrade.LAUNCHVEHICLE)
				Console.WriteLine(string.Format("{0,-20} HP {1,6:0.#}/{2,-4} shield {3,5:0.#}/{4}", sLabels[unit.Key],
					unit.Value.HealthPoint, unit.Value.MaxHealthPoint, unit.Value.ShieldPoint, unit.Value.MaxShieldPoint));
		Console.WriteLine("Statistics score " + Statistics.Instance.getTotalScore());
		foreach (string row in new[] { BattleScene.Flagship, BattleScene.Gunship, BattleScene.LaserShip, BattleScene.MissileShip,
			BattleScene.RepairShip, BattleScene.Missile, BattleScene.Raider, BattleScene.Cruiser })
		{
			// A row with no record comes back null and prints nothing.
			AboutUnit about = Statistics.Instance.getAboutUnit(row);
			if (about != null)
				Console.WriteLine(string.Format("  {0,-18} made {1,3}  destroyed {2,3}", row, about.MakedCount, about.DestroiedCount));
		}
		SaveLoadManager.SaveSaveData();
		Console.WriteLine("saved through SaveLoadManager (save version " + SaveLoadManager.Instance.getSaveData().VersionCode + ") in "
			+ Application.persistentDataPath + ": " + string.Join(", ", Array.ConvertAll(Directory.GetFiles(Application.persistentDataPath), Path.GetFileName)));
	}

	// Each step: units that join the game's lists (ships placed, missiles launched) and units that leave them.
	static void Watch()
	{
		// A Transform in either list with no label yet is new, and gets a label, its UnitValue and
		// a first HP and shield baseline.
		foreach (List<Transform> list in new[] { GameManager.PlayerUnitList, GameManager.EnemyUnitList })
			foreach (Transform unit in list)
				if (unit != null && !sLabels.ContainsKey(unit))
				{
					UnitValue value = unit.GetComponent<UnitValue>();
					// The number is taken before the label is added, so the first unit seen is #1
					// and the third is #3.
					sLabels[unit] = value.UnitName + "#" + (sLabels.Count + 1);
					sUnits[unit] = value;
					sLast[unit] = new Vector2(value.HealthPoint, value.ShieldPoint);
					bool launched = value.Grade == UnitValue.ShipGrade.LAUNCHVEHICLE;
					Print(sLabels[unit] + (launched ? " launched" : " enters the battle (" + value.Side + ", " + value.Grade + ")"));
				}
		// A labelled unit in neither list has left the battle; it is printed once and then marked
		// so later steps skip it.
		foreach (KeyValuePair<Transform, string> unit in sLabels)
		{
			UnitValue value = sUnits[unit.Key];
			if (GameManager.PlayerUnitList.Contains(unit.Key) || GameManager.EnemyUnitList.Contains(unit.Key)
				|| sLast[unit.Key].x == float.NegativeInfinity)
				continue;
			bool missile = value.Grade == UnitValue.ShipGrade.LAUNCHVEHICLE;
			Print(unit.Value + (missile ? " explodes" : " is DESTROYED (HP " + value.HealthPoint.ToString("0.#") + ")"));
			sLast[unit.Key] = new Vector2(float.NegativeInfinity, 0);
		}
	}

	// Each second: every ship's HP and shield change, with the attacker its Destroyable has on record.
	static void Report(int second)
	{
		foreach (KeyValuePair<Transform, string> unit in sLabels)
		{
			UnitValue value = sUnits[unit.Key];
			if (value == null || sLast[unit.Key].x == float.NegativeInfinity || value.Grade == UnitValue.ShipGrade.LAUNCHVEHICLE)
				continue;
			Vector2 last = sLast[unit.Key];
			// HP must match exactly and shield within 0.5, so a shield going from 30 to 30.3 with
			// HP unchanged prints nothing.
			if (last.x == value.HealthPoint && Mathf.Abs(last.y - value.ShieldPoint) < 0.5f)
				continue;
			Destroyable destroyable = value.unit.destroyable;
			// HP that rose reads as a repair; otherwise an attacker is named only if the
			// Destroyable records an attack by a labelled unit.
			string by = value.HealthPoint > last.x ? " (repaired)"
				: destroyable.IsAttacked && destroyable.AttackUnit != null && sLabels.ContainsKey(destroyable.AttackUnit)
					? " (attacked by " + sLabels[destroyable.AttackUnit] + ")" : "";
			Print(string.Format("{0,-20} HP {1,5:0.#} -> {2,5:0.#}  shield {3,5:0.#} -> {4,5:0.#}{5}",
				unit.Value, last.x, value.HealthPoint, last.y, value.ShieldPoint, by));
			// The baseline moves only when a line is printed, so shield changes under 0.5 add up
			// until together they reach it.
			sLast[unit.Key] = new Vector2(value.HealthPoint, value.ShieldPoint);
		}
		if (second % 10 == 0)
			Print(string.Format("resource {0:0.0}; units: {1} player, {2} enemy", ResourceManager.Instance.CurrentResource,
				GameManager.PlayerUnitList.Count, GameManager.EnemyUnitList.Count));
	}

	static void Print(string line)
	{
		// Prefixes the simulated time, e.g. 1.5 s as "[ 1.50s] ".
		Console.WriteLine(string.Format("[{0,5:0.00}s] ", Time.time) + line);
	}
}
