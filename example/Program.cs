// The start of StarRaid here: builds the battle scene (BattleScene.cs), places ships of both sides within
// reach of each other and runs simulated time, printing what the game's classes report as it happens.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		int seconds = args.Length > 0 ? int.Parse(args[0], CultureInfo.InvariantCulture) : 60;
		BattleScene.Build();
		List<UnitValue> units = new List<UnitValue>();
		units.Add(BattleScene.Spawn(BattleScene.Flagship, new Vector3(-5, 0, 0)));
		units.Add(BattleScene.Spawn(BattleScene.Gunship, new Vector3(-2.5f, 1.5f, 0)));
		units.Add(BattleScene.Spawn(BattleScene.LaserShip, new Vector3(-2.5f, -1.5f, 0)));
		units.Add(BattleScene.Spawn(BattleScene.MissileShip, new Vector3(-4, 3, 0)));
		units.Add(BattleScene.Spawn(BattleScene.RepairShip, new Vector3(-4, -3, 0)));
		units.Add(BattleScene.Spawn(BattleScene.Raider, new Vector3(2, 1, 0)));
		units.Add(BattleScene.Spawn(BattleScene.Raider, new Vector3(2, -1, 0)));
		units.Add(BattleScene.Spawn(BattleScene.Cruiser, new Vector3(4, 0, 0)));
		for (int t = 1; t <= seconds; t++)
		{
			EngineHost.Run(1f);
			foreach (UnitValue u in units)
				if (u != null)
					Console.WriteLine("t=" + t + " " + u.name + " HP " + u.HealthPoint + " shield " + u.ShieldPoint);
		}
	}
}
