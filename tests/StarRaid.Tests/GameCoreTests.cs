using UnityEngine;
using Xunit;

// A stunned ship's movement, through the game's own callers.
public class GameCoreTests
{
	public GameCoreTests()
	{
		EngineHost.Reset();
		new GameObject("PlayerInfo").AddComponent<PlayerInfo>();
	}

	// A ship placed in the scene: a prefab holding only UnitValue, whose Awake builds the unit.
	static Unit Ship(string name, UnitValue.TeamSide side, Vector3 position)
	{
		GameObject prefab = EngineHost.CreatePrefab(name);
		UnitValue value = prefab.AddComponent<UnitValue>();
		value.UnitName = name;
		value.Side = side;
		// These speeds let the ship pass y 1 soon after the stun ends.
		value.MoveSpeed = 2f;
		value.Acceleration = 4f;
		value.Deceleration = 4f;
		value.RotateSpeed = 6f;
		value.DestroyEffect = EngineHost.CreatePrefab("boom").transform;
		return Object.Instantiate(prefab, position, Quaternion.identity).GetComponent<Unit>();
	}

	[Fact]
	public void AStunnedShipDoesNotMoveUntilTheStunEnds()
	{
		Unit ship = Ship("ship", UnitValue.TeamSide.NONE, Vector3.zero);
		ship.destination.TargetPos = new Vector3(0f, 5f, 0f);
		ship.StunRemainTime = 2f;

		// 1.5 s is still inside the 2 s stun.
		EngineHost.Run(1.5f);
		Assert.Equal(Vector3.zero, ship.transform.position);
		// This runs past the end of the stun.
		EngineHost.Run(3f);
		Assert.True(ship.transform.position.y > 1f);
	}
}
