using UnityEngine;
using Xunit;

// Fog of war. The scene's "FogOfWar" object draws the player beacons' map on its own thread; the
// search thread decides which enemies are exposed, and Searching.setIsExposed hides the rest.
public class FogTests
{
	[Fact]
	public void PlayerShipsBeaconIsDrawnIntoTheFogMap()
	{
		BattleScene.Build();
		FogOfWar fog = GameObject.Find("FogOfWar").GetComponent<FogOfWar>();
		Material material = fog.GetComponent<MeshRenderer>().material;
		UnitValue gunship = BattleScene.Spawn(BattleScene.Gunship, new Vector3(0, 0, 0));
		UnitValue raider = BattleScene.Spawn(BattleScene.Raider, new Vector3(30, 0, 0));
		EngineHost.Step();
		Beacon beacon = gunship.GetComponent<Beacon>();
		Assert.Equal(new[] { beacon }, fog.StaticBeacons);          // the enemy has none
		Assert.Null(raider.GetComponent<Beacon>());
		Assert.Equal(6f, beacon.Range);                             // its seek range

		// The map is drawn on the fog's own thread, so the test waits for the texture.
		EnemyAiTests.WaitFor(() => material.GetTexture("CurrentBeaconMap") != null);

		// 6 × 1.1 = 6.6 on each side.
		Vector4 viewport = material.GetVector("CurrentViewport");   // the beacon's range and a tenth around it
		Assert.Equal(-6.6f, viewport.x, 3);
		Assert.Equal(6.6f, viewport.w, 3);
		Color[] map = ((Texture2D)material.GetTexture("CurrentBeaconMap")).GetPixels();
		Assert.Equal(FogOfWar.Precision * FogOfWar.Precision, map.Length);
		Assert.Equal(0f, map[32 * FogOfWar.Precision + 32].a, 3);  // clear at the ship
		Assert.Equal(1f, map[0].a);                                 // full fog in the corner
		Assert.Equal(1f, material.GetFloat("Strength"));

		// Destroying the ship takes its beacon off the fog's list.
		Object.Destroy(gunship.gameObject);
		EngineHost.Step();
		Assert.Empty(fog.StaticBeacons);
	}

	[Fact]
	public void EnemyOutOfSightIsHiddenShownWhenSeenAndShownWithoutFog()
	{
		BattleScene.Build();
		BattleScene.Spawn(BattleScene.Gunship, new Vector3(0, 1, 0));    // not at 0: an unfixed position searches nothing
		UnitValue raider = BattleScene.Spawn(BattleScene.Raider, new Vector3(30, 0, 0));
		Renderer hull = raider.transform.Find("hull").GetComponent<Renderer>();

		// Exposure is decided on the search thread, so each change is waited for.
		EnemyAiTests.WaitFor(() => !hull.enabled);
		Assert.False(hull.enabled);
		Assert.False(raider.canShowHPBar());

		raider.transform.position = new Vector3(5, 0, 0);         // within the gunship's seek range 6
		EnemyAiTests.WaitFor(() => hull.enabled);
		Assert.True(hull.enabled);
		Assert.True(raider.canShowHPBar());

		raider.transform.position = new Vector3(30, 0, 0);
		EnemyAiTests.WaitFor(() => !hull.enabled);
		Assert.False(hull.enabled);
		// The fog setting is static; it is turned back on at the end so later tests still have
		// fog.
		FogOfWar.setFogUse(false);
		Assert.False(GameObject.Find("FogOfWar").GetComponent<Renderer>().enabled);
		EnemyAiTests.WaitFor(() => hull.enabled);
		Assert.True(hull.enabled);                                  // still out of sight
		Assert.True(raider.canShowHPBar());
		FogOfWar.setFogUse(true);
	}

	// A raider whose prefab sets no exposure size is exposed by its hull: 1 wide at 6.3, it reaches 5.8, inside
	// the gunship's seek range 6.
	[Fact]
	public void EnemyWithoutAnExposureSizeIsSeenByItsHull()
	{
		BattleScene.Build();
		// The prefab is changed before spawning, so the raider is made with a zero size.
		BattleScene.Prefab(BattleScene.Raider).GetComponent<UnitValue>().ExposureSize = Vector3.zero;
		UnitValue gunship = BattleScene.Spawn(BattleScene.Gunship, new Vector3(0, 1, 0));
		UnitValue raider = BattleScene.Spawn(BattleScene.Raider, new Vector3(6.3f, 1, 0));

		// Ten frames give the search time to run.
		CombatTests.Frames(10);
		Assert.Contains(raider.transform, gunship.unit.search.InRangeUnitList.Keys);
		Assert.True(raider.transform.Find("hull").GetComponent<Renderer>().enabled);
	}
}
