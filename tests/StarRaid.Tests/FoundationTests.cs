/*
 * Checks small game helpers on their own: AttributeUtil.getAngle in all four quadrants, the Repair
 * and ProximityAttack tables that turn rows of string columns into typed rows found by name, and
 * TargetTracer turning its up axis toward a target. The constructor resets the engine host before
 * each test, so objects left by an earlier test are gone.
 */
using System.Collections.Generic;
using GoogleFu;
using UnityEngine;
using Xunit;

// The game's small building blocks: angles, data-table rows, the target tracer.
public class FoundationTests
{
	public FoundationTests()
	{
		// xUnit builds a new instance of the class for each test, so this reset runs before every
		// one.
		EngineHost.Reset();
	}

	[Theory]
	[InlineData(1f, 0f, 0f)]
	[InlineData(1f, 1f, 45f)]
	[InlineData(-1f, 1f, 135f)]
	[InlineData(-1f, -1f, 225f)]   // negative atan2 wraps to 0..360
	[InlineData(1f, -1f, 315f)]
	public void GetAngleCoversTheFourQuadrants(float dx, float dy, float expected)
	{
		// The start point is not the origin, so the angle can only come from the offset: (2,3) to
		// (1,2) gives dx = -1, dy = -1 and 225 degrees.
		Vector3 from = new Vector3(2f, 3f, 0f);
		float angle = AttributeUtil.getAngle(from, new Vector3(2f + dx, 3f + dy, 0f));
		Assert.Equal(expected, angle, 3);
	}

	/// <summary>
	/// Wraps the column strings in the list type that AddRowGeneric takes.
	/// </summary>
	static List<string> Columns(params string[] values)
	{
		return new List<string>(values);
	}

	[Fact]
	public void RepairRowsParseAndAreFoundByName()
	{
		Repair table = new GameObject().AddComponent<Repair>();
		// Each row has thirteen columns. The second row's unparsable number, boolean and
		// two-number vector check the fallbacks asserted below.
		table.AddRowGeneric(Columns("3", "Bone", "5", "Cure", "1, 2, 3", "Hit", "0.5", "true", "snd", "2", "1", "0.25", "4"));
		table.AddRowGeneric(Columns("12.5", "Bone2", "many", "Cure2", "1, 2", "Hit2", "x", "no", "snd2", "3", "2", "0.5", "1"));

		// A row's name comes from its position, so the second row added answers to the _2 name.
		// GetRow returns the same object that Rows holds.
		RepairRow second = table.GetRow("P01_Repair_2");
		Assert.Same(table.Rows[1], second);
		Assert.Equal(12.5f, second._ATTACKRANGE);
		Assert.Equal(0f, second._DAMAGE);                  // a bad number becomes 0
		Assert.Equal(Vector3.zero, second._CUREEFFECTSCALE); // not three numbers
		Assert.False(second._HITEFFECTROATETODIRECTION);
		RepairRow first = table.GetRow("P01_Repair_1");
		Assert.Equal(new Vector3(1f, 2f, 3f), first._CUREEFFECTSCALE);
		Assert.True(first._HITEFFECTROATETODIRECTION);
		Assert.Null(table.GetRow("P01_Repair_Unknown"));
		Assert.Null(table.GetRow("P01_Repair_Flag_DEF_LV02_01")); // a known name with no row yet
	}

	[Fact]
	public void ProximityAttackRowsParseAndAreFoundByName()
	{
		ProximityAttack table = new GameObject().AddComponent<ProximityAttack>();
		table.AddRowGeneric(Columns("4", "30", "true", "2.5", "Bone", "0, 1, 0", "0.5, 0.5, 1", "Fire", "1", "fs",
			"Hit", "bad", "hs", "false", "SHIPS", "true", "false", "true", "1.5", "Stun", "0.25"));

		// The only row added is found under this fixed name.
		ProximityAttackRow row = table.GetRow("P01_Torpedo_V2_ATKer_Proximity");
		Assert.Equal(30f, row._DAMAGE);
		Assert.True(row._ISSPLASH);
		Assert.Equal(new Vector3(0f, 1f, 0f), row._COLLISIONBOUNDCENTER);
		Assert.Equal(new Vector3(0.5f, 0.5f, 1f), row._COLLISIONBOUNDEXTEND);
		// The unparsable "bad" column reads as 0 instead of failing the row.
		Assert.Equal(0f, row._HITEFFECTSCALE);
		Assert.Null(table.GetRow("E09_Unknown_Proximity"));
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void TargetTracerTurnsTowardItsTargetWhenTracing(bool trace)
	{
		GameObject target = new GameObject("target");
		target.transform.position = new Vector3(-3f, 1f, 0f);
		TargetTracer tracer = new GameObject("tracer").AddComponent<TargetTracer>();
		tracer.transform.position = new Vector3(0f, 1f, 0f);
		tracer.Target = target.transform;
		tracer.IsTrace = trace;

		EngineHost.Step();

		Vector3 up = tracer.transform.up;
		// The tracer at (0,1) and the target at (-3,1) give the direction (-1,0,0). With tracing
		// off, up stays the world up of a fresh object.
		Vector3 expected = trace ? new Vector3(-1f, 0f, 0f) : new Vector3(0f, 1f, 0f);
		Assert.True(Vector3.Distance(expected, up) < 1e-4f, "up is " + up);
	}
}
