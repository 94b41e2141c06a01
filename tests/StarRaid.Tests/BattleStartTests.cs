using System.Threading;
using UnityEngine;
using Xunit;

// The battle scene starts (BattleScene builds it as the example does); units register and search.
public class BattleStartTests
{
	[Fact]
	public void UnitsRegisterAndOpposingShipsInSeekRangeFindEachOther()
	{
		BattleScene.Build();
		UnitValue flagship = BattleScene.Spawn(BattleScene.Flagship, new Vector3(-6, 0, 0));
		UnitValue gunship = BattleScene.Spawn(BattleScene.Gunship, new Vector3(-3, 0, 0));
		UnitValue raider = BattleScene.Spawn(BattleScene.Raider, new Vector3(2, 0, 0));
		UnitValue far = BattleScene.Spawn(BattleScene.Cruiser, new Vector3(40, 0, 0));
		EngineHost.Step(2);

		// Each side's list keeps spawn order, and the side comes from the prefab spawned.
		Assert.Equal(new[] { flagship.transform, gunship.transform }, GameManager.PlayerUnitList);
		Assert.Equal(new[] { raider.transform, far.transform }, GameManager.EnemyUnitList);
		Assert.Equal(new[] { flagship.transform, gunship.transform }, PlayerInfo.Instance.PlayerUnitList);

		// the search runs on a thread started each fixed step: step until both have found the other
		Searching gunshipSearch = gunship.unit.search, raiderSearch = raider.unit.search;
		// Bounded at 500 steps, so a search that never finds the other ship fails on the asserts
		// below instead of hanging the run.
		for (int i = 0; i < 500 && !(gunshipSearch.InRangeUnitList.ContainsKey(raider.transform)
			&& raiderSearch.InRangeUnitList.ContainsKey(gunship.transform)); i++)
		{
			// The sleep gives the search thread started by the last step time to run before the
			// next step starts another.
			Thread.Sleep(1);
			EngineHost.Step();
		}
		Assert.Equal(new[] { raider.transform }, gunshipSearch.InRangeUnitList.Keys);
		Assert.Equal(new[] { gunship.transform }, raiderSearch.InRangeUnitList.Keys);
		Assert.Empty(flagship.unit.search.InRangeUnitList);      // 8 apart: beyond both seek ranges
	}
}
