/*
 * Checks ResourceManager: the resource grows by a fixed amount each fixed step and takes
 * deliveries, the manager finds the gathering point nearest a position and picks random work spots
 * inside its sprite, gathering fades a point until it is removed, and a mission setter swaps the
 * start resource in and back.
 */
using UnityEngine;
using Xunit;

// The resource grows each fixed step; gathering points are found, worked and gathered out.
public class ResourceTests
{
	/// <summary>
	/// The sprite bounds are centred on zero, so the point covers its position plus or minus half
	/// of width and height; with 100 as the maximum, 25 gathered is a quarter.
	/// </summary>
	static GatheringPoint Point(Vector3 position, float width, float height)
	{
		GameObject go = new GameObject("GatheringPoint");
		go.transform.position = position;
		go.AddComponent<SpriteRenderer>().sprite = new Sprite { bounds = new Bounds(Vector3.zero, new Vector3(width, height, 0f)) };
		GatheringPoint point = go.AddComponent<GatheringPoint>();
		point.MaxResourceAmount = 100f;
		return point;
	}

	[Fact]
	public void ResourceGrowsEachFixedStepWhileAddingAndReceivesDeliveries()
	{
		BattleScene.Build();
		ResourceManager resource = ResourceManager.Instance;
		float start = resource.CurrentResource;
		EngineHost.Step(10);
		// Ten steps add AddResouce ten times.
		Assert.Equal(start + 10 * resource.AddResouce, resource.CurrentResource, 4);

		resource.IsAddResouce = false;
		float stopped = resource.CurrentResource;
		EngineHost.Step(10);
		Assert.Equal(stopped, resource.CurrentResource);
		resource.receiveResource(12f);
		Assert.Equal(stopped + 12f, resource.CurrentResource);
	}

	[Fact]
	public void NearestPointIsFoundWorkedAtRandomInsideAndFadesUntilGatheredOut()
	{
		BattleScene.Build();
		ResourceManager resource = ResourceManager.Instance;
		Assert.False(resource.isExistGatheringPointInScene());
		// With no points, the manager answers Vector3.zero.
		Assert.Equal(Vector3.zero, resource.getGatheringRandomPoint(new Vector3(3f, 3f, 0f)));
		GatheringPoint near = Point(new Vector3(0f, 0f, 0f), 2f, 2f);
		GatheringPoint far = Point(new Vector3(10f, 0f, 0f), 4f, 2f);
		EngineHost.Step();

		// From (4, 1) the near point is about 4.1 away and the far one about 6.1; from (6, -1) it
		// is the other way round.
		Assert.Same(near, resource.getGatheringPoint(new Vector3(4f, 1f, 0f)));
		Assert.Same(far, resource.getGatheringPoint(new Vector3(6f, -1f, 0f)));
		float minX = 10f, maxX = 10f;
		for (int i = 0; i < 20; i++)
		{
			Vector3 work = resource.getGatheringRandomPoint(new Vector3(9f, 0f, 0f));
			// The far point is 4 by 2 at x = 10, so spots fall within x 8..12 and y -1..1.
			Assert.InRange(work.x, 8f, 12f);                     // inside the point's sprite
			Assert.InRange(work.y, -1f, 1f);
			minX = Mathf.Min(minX, work.x);
			maxX = Mathf.Max(maxX, work.x);
		}
		Assert.True(maxX - minX > 2f);                           // spread over it, not one spot

		far.gatherResource(25f);
		// 25 of 100 gathered leaves alpha at 1 - 0.25 = 0.75.
		Assert.Equal(0.75f, far.GetComponent<SpriteRenderer>().color.a, 4);
		far.gatherResource(75f);
		EngineHost.Step();
		Assert.True(far == null);
		Assert.Equal(new[] { near.gameObject }, resource.GatherPointList);
		Assert.Same(near, resource.getGatheringPoint(new Vector3(9f, 0f, 0f)));
	}

	[Fact]
	public void MissionResourceSetterGivesTheStartResourceAndTheOldBackOnDestroy()
	{
		BattleScene.Build();
		ResourceManager resource = ResourceManager.Instance;
		resource.IsAddResouce = false;
		resource.CurrentResource = 30f;
		MVMResourceSetter setter = new GameObject("MVM").AddComponent<MVMResourceSetter>();
		setter.StartResource = 200f;
		EngineHost.Step();
		Assert.Equal(200f, resource.CurrentResource);

		resource.CurrentResource -= 50f;
		// 200 - 50 leaves 150, yet destroying the setter restores the 30 held before, not the
		// spent amount.
		Object.Destroy(setter.gameObject);
		EngineHost.Step();
		Assert.Equal(30f, resource.CurrentResource);
	}
}
