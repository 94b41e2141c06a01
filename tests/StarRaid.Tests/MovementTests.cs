using System.Collections.Generic;
using React;
using UnityEngine;
using Xunit;

// Ships move to their destination (Movement, Destination), driven by the Unit move helpers and the React
// node methods an AI graph calls.
public class MovementTests
{
	public MovementTests()
	{
		EngineHost.Reset();
	}

	// A ship as UnitValue.Awake builds it, started.
	static Unit Ship(Vector3 position, Transform anchor = null)
	{
		GameObject prefab = EngineHost.CreatePrefab("ship");
		UnitValue value = prefab.AddComponent<UnitValue>();
		value.Side = UnitValue.TeamSide.NONE;
		value.MoveSpeed = 2f;
		value.Acceleration = 4f;
		value.Deceleration = 4f;
		value.RotateSpeed = 6f;
		if (anchor != null)
			value.TargetListForAI.Add(anchor);
		Unit ship = Object.Instantiate(prefab, position, Quaternion.identity).GetComponent<Unit>();
		// One step so the unit has started before a test drives it.
		EngineHost.Step();
		return ship;
	}

	// Steps a node as a React tree does: one tick per frame until it answers Success or Failure.
	static NodeResult Tick(IEnumerator<NodeResult> node, int maxFrames = 2000)
	{
		// Bounded at maxFrames so a node that never finishes returns Continue and fails the
		// assertion instead of hanging.
		for (int frame = 0; frame < maxFrames; frame++)
		{
			// MoveNext before Step, as a tree ticks a node at the start of its frame.
			node.MoveNext();
			if (node.Current != NodeResult.Continue)
				return node.Current;
			EngineHost.Step();
		}
		return NodeResult.Continue;
	}

	[Fact]
	public void AShipSentByANodeArrivesSucceedsAndThenFacesWhereItWasToldToLook()
	{
		Unit ship = Ship(Vector3.zero);
		Vector3 point = new Vector3(3f, 4f, 0f);
		IEnumerator<NodeResult> node = ship.moveToPosition(point);
		node.MoveNext();
		Assert.Equal(NodeResult.Continue, node.Current);
		ship.lookTargetPos(new Vector3(3f, 0f, 0f));            // look down (-y) once there

		Assert.Equal(NodeResult.Success, Tick(node));
		Assert.Equal(point, ship.transform.position);           // stopped on the point
		Assert.True(Time.time > 2.5f);                          // 5 units at 2 per second, after turning
		EngineHost.Run(1f);
		Assert.Equal(-1f, ship.transform.up.y, 3);
		Assert.True(ship.destination.isLookTarget());
		Assert.Equal(point, ship.transform.position);
	}

	[Fact]
	public void AHaltedShipStaysAndANonStopShipKeepsGoingPastItsPoint()
	{
		Unit ship = Ship(Vector3.zero);
		ship.moveToTargetPosition(new Vector3(0f, 2f, 0f));
		ship.IsHalt = true;
		EngineHost.Run(1f);
		Assert.Equal(Vector3.zero, ship.transform.position);

		ship.IsHalt = false;
		ship.setMoveType((int)Movement.MOVE.FowardNonStopMove);
		EngineHost.Run(3f);
		Vector3 before = ship.transform.position;
		EngineHost.Step();
		// MoveSpeed is 2, so one fixed step covers 2 * fixedDeltaTime.
		Assert.Equal(2f * Time.fixedDeltaTime, Vector3.Distance(before, ship.transform.position), 3);   // at full speed

		ship.restoreMoveType();
		EngineHost.Run(5f);
		// Back to the stopping move, the ship returns to its point (0, 2) and arrives.
		Assert.True(ship.isArrival());
	}

	[Fact]
	public void TheMoveHelpersSetTheDestinationAroundTheirTarget()
	{
		Unit ship = Ship(Vector3.zero);
		Transform enemy = new GameObject("enemy").transform;
		enemy.position = new Vector3(5f, 0f, 0f);

		ship.moveToTargetDistance(2f);                          // no attack target: nothing changes
		Assert.Equal(Vector3.zero, ship.destination.TargetPos);
		ship.setAttackTarget(enemy);
		ship.moveToTargetDistance(2f);                          // 2 short of the target, on the ship's side
		Assert.Equal(new Vector3(3f, 0f, 0f), ship.destination.TargetPos);
		// Radius 2 round (5, 0): the ship's side (-2, 0), turned 90 degrees, gives (5, -2).
		ship.moveTargetAround(2f, enemy.position, 90f);         // a quarter turn round the target from the ship
		Assert.Equal(-2f, ship.destination.TargetPos.y, 4);
		Assert.Equal(5f, ship.destination.TargetPos.x, 4);

		// A point given later replaces the followed object: the ship stops at (0, 3) though the
		// enemy moves.
		ship.destination.TargetObject = enemy;                  // following the enemy ...
		ship.moveToTargetPosition(new Vector3(0f, 3f, 0f));     // ... until sent to a point
		enemy.position = new Vector3(5f, 5f, 0f);
		EngineHost.Run(6f);
		Assert.True(Vector2.Distance(ship.transform.position, new Vector3(0f, 3f, 0f)) <= ship.destination.DistanceTolerance);
	}

	[Fact]
	public void ATargetListNodeFollowsItsAnchorAndNodesFailWithoutTheirTarget()
	{
		Transform anchor = new GameObject("anchor").transform;
		// Anchor at the origin, so the ship keeps an offset of (1, 0): the anchor at (0, 3) puts
		// it at (1, 3).
		Unit ship = Ship(new Vector3(1f, 0f, 0f), anchor);     // keeps (1, 0) from the anchor
		anchor.position = new Vector3(0f, 3f, 0f);

		Assert.Equal(NodeResult.Success, Tick(ship.moveToTargetList(0)));
		Assert.Equal(new Vector3(1f, 3f, 0f), ship.transform.position);
		EngineHost.Step();                                      // the tree's next frame

		// Index 1 is past the one anchor, the position list is empty, and there is no attack
		// target yet: all three fail.
		Assert.Equal(NodeResult.Failure, Tick(ship.moveToTargetList(1)));
		Assert.Equal(NodeResult.Failure, Tick(ship.moveToPositionList(0)));
		Assert.Equal(NodeResult.Failure, Tick(ship.moveToAttackTargetUseDistance()));

		GameObject enemy = new GameObject("enemy");
		enemy.transform.position = new Vector3(1f, -5f, 0f);
		ship.setAttackTarget(enemy.transform);
		IEnumerator<NodeResult> chase = ship.moveToAttackTargetUseDistance();
		chase.MoveNext();
		// The destroy is deferred; Tick's first Step removes the target and the chase fails.
		Object.Destroy(enemy);                                   // the target is lost on the way
		Assert.Equal(NodeResult.Failure, Tick(chase));
	}

	// A destination with an offset from its object: a copy keeps the offset, and asked each frame it stays at the
	// object's last place plus the offset once the object is gone.
	[Fact]
	public void ADestinationTargetKeepsItsOffsetWhenCopiedAndAskedAgain()
	{
		GameObject anchor = new GameObject("anchor");
		anchor.transform.position = new Vector3(2f, 0f, 0f);
		DestinationTarget target = new DestinationTarget();
		target.setTarget(anchor.transform, new Vector3(1f, 1f, 0f));
		DestinationTarget copy = new DestinationTarget();
		copy.setTarget(target);
		// Anchor (2, 0) plus offset (1, 1).
		Assert.Equal(new Vector3(3f, 1f, 0f), copy.getTargetPos());

		Assert.Equal(new Vector3(3f, 1f, 0f), target.getTargetPos());
		Object.Destroy(anchor);
		EngineHost.Step();
		target.getTargetPos();
		Assert.Equal(new Vector3(3f, 1f, 0f), target.getTargetPos());
	}
}
