using System.Linq;
using UnityEngine;
using Xunit;
using static SceneObjects;

// Building ships from a build button and a field tap; the build tabs, the upgrade, the tag counts.
public class BuildTests
{
	// A build button as the HUD holds it: the button with its Overlay cover, price label and Selected mark.
	static BuildButton Button(Transform prefab, BuildUnit buildUnit = null)
	{
		// The children are looked up later by these exact names (Cover reads Overlay, the asserts
		// read ResourcePrice and Selected), so renaming one breaks the tests; Selected starts
		// hidden and is shown only while the button is chosen.
		GameObject button = new GameObject("BuildButton");
		button.AddComponent<UIButton>();
		Child(button, "Overlay").AddComponent<UISprite>();
		Child(button, "ResourcePrice").AddComponent<UILabel>();
		Child(button, "Selected").SetActive(false);
		BuildButton build = button.AddComponent<BuildButton>();
		// Prefab and BuildUnit are set before the first EngineHost.Step, when the button reads
		// them; with a null Prefab the BuildUnit test expects it filled from
		// BuildUnit.TargetUnitPrefab.
		build.Prefab = prefab;
		build.BuildUnit = buildUnit;
		return build;
	}

	static float Cover(BuildButton build)
	{
		// The Overlay sprite's fill is the cooldown cover: 0 when the button is ready, 1 right
		// after a build, falling in between.
		return build.transform.Find("Overlay").GetComponent<UISprite>().fillAmount;
	}

	static UnitValue[] Ships(string unitName)
	{
		// Only ships already in GameManager.PlayerUnitList count, so during the warp-in delay this
		// gives an empty array.
		return GameManager.PlayerUnitList.Select(t => t.GetComponent<UnitValue>()).Where(v => v.UnitName == unitName).ToArray();
	}

	static ResourceManager Resource(float amount)
	{
		// IsAddResouce is switched off before the amount is set, and the exact resource asserts in
		// these tests depend on that amount not changing between steps.
		ResourceManager.Instance.IsAddResouce = false;
		ResourceManager.Instance.CurrentResource = amount;
		return ResourceManager.Instance;
	}

	[Fact]
	public void BuildButtonPaysAndTheShipWarpsInAtTheTappedPoint()
	{
		BattleScene.Build();
		ResourceManager resource = Resource(5f);
		BuildButton build = Button(BattleScene.Prefab(BattleScene.Gunship).transform);
		EngineHost.Step();
		// The Gunship prefab's UnitValue gives cost 10 and build time 3 s; the price label shows
		// the cost as text.
		Assert.Equal(10f, build.ConsumeResource);                // cost and time from the prefab's UnitValue
		Assert.Equal(3f, build.WaitTime);
		Assert.Equal("10", build.transform.Find("ResourcePrice").GetComponent<UILabel>().text);
		// 5 is below the cost of 10.
		Assert.False(build.GetComponent<UIButton>().isEnabled);  // resource short: disabled, a click does nothing
		build.OnClick();
		Assert.Null(GameManager.Instance.SelectedBuildButton);

		// With 25, one build of 10 leaves the 15 asserted after the tap.
		resource.CurrentResource = 25f;
		EngineHost.Step();
		Assert.True(build.GetComponent<UIButton>().isEnabled);
		build.OnClick();
		Assert.Equal(build.transform, GameManager.Instance.SelectedBuildButton);
		Assert.True(build.transform.Find("Selected").gameObject.activeSelf);

		TapField(new Vector3(3f, 2f, 0f));
		Assert.Equal(15f, resource.CurrentResource);
		Assert.Null(GameManager.Instance.SelectedBuildButton);
		Assert.False(build.transform.Find("Selected").gameObject.activeSelf);
		Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.name.StartsWith("WarpEffect") && t.position == new Vector3(3f, 2f, 0f));
		Assert.Empty(Ships(BattleScene.Gunship));                // the ship comes 0.1 s after the warp effect

		// 0.2 s covers the 0.1 s between the warp effect and the ship.
		EngineHost.Run(0.2f);
		UnitValue ship = Assert.Single(Ships(BattleScene.Gunship));
		Assert.Equal(new Vector3(3f, 2f, 0f), ship.transform.position);
	}

	[Fact]
	public void CooldownCoverEmptiesOverTheBuildTimeAndBlocksTheButtonMeanwhile()
	{
		BattleScene.Build();
		Resource(100f);
		BuildButton build = Button(BattleScene.Prefab(BattleScene.Gunship).transform);
		EngineHost.Step();
		Assert.Equal(0f, Cover(build));
		build.OnClick();
		TapField(Vector3.zero);
		Assert.Equal(1f, Cover(build));

		// Half of the 3 s build time has passed, so the cover is near 0.5 (asserted to one decimal
		// place).
		EngineHost.Run(1.5f);
		Assert.Equal(0.5f, Cover(build), 1);
		build.OnClick();                                         // still cooling down
		Assert.Null(GameManager.Instance.SelectedBuildButton);
		// Calling callUnit directly during the cooldown charges nothing: 100 minus the first
		// build's 10 still leaves 90.
		build.callUnit(Vector3.zero);
		Assert.Equal(90f, ResourceManager.Instance.CurrentResource);

		// 1.5 + 1.6 = 3.1 s, past the 3 s build time, so the cover is back to 0 and a click
		// selects again.
		EngineHost.Run(1.6f);
		Assert.Equal(0f, Cover(build));
		build.OnClick();
		Assert.Equal(build.transform, GameManager.Instance.SelectedBuildButton);
	}

	[Fact]
	public void WithWarpRegionsOnlyATapInsideOneBuilds()
	{
		BattleScene.Build();
		ResourceManager resource = Resource(50f);
		// The region is centred at (10, 0) with radius 3: the tap at (2, 0) is 8 away, outside it,
		// while (11, 2) is about 2.24 away, inside it.
		WarpRegion region = new GameObject("WarpModule").AddComponent<WarpRegion>();
		region.transform.position = new Vector3(10f, 0f, 0f);
		region.Radius = 3f;
		BuildButton build = Button(BattleScene.Prefab(BattleScene.Gunship).transform);
		EngineHost.Step();

		build.OnClick();                                         // the zones show while a build button is chosen
		Transform zone = region.transform.Find("warpRegionZone");
		Assert.True(zone.gameObject.activeSelf);
		// A tap outside every region builds nothing and costs nothing, yet it still clears the
		// selection and hides the zone.
		TapField(new Vector3(2f, 0f, 0f));
		EngineHost.Run(0.2f);
		Assert.Equal(50f, resource.CurrentResource);
		Assert.Empty(Ships(BattleScene.Gunship));
		Assert.False(zone.gameObject.activeSelf);
		Assert.Null(GameManager.Instance.SelectedBuildButton);

		build.OnClick();
		TapField(new Vector3(11f, 2f, 0f));
		EngineHost.Run(0.2f);
		// The accepted tap costs 10: 50 - 10 = 40.
		Assert.Equal(40f, resource.CurrentResource);
		Assert.Equal(new Vector3(11f, 2f, 0f), Assert.Single(Ships(BattleScene.Gunship)).transform.position);
		Assert.False(zone.gameObject.activeSelf);
	}

	[Fact]
	public void BuildUnitBuildsTheHaltedShipUpToFullHealthThenCloses()
	{
		BattleScene.Build();
		Resource(50f);
		// The dock template finishes the ship after Delay 1 s and closes CloseAnimationDuration
		// 0.5 s later.
		GameObject dock = EngineHost.CreatePrefab("BuildDock");
		dock.AddComponent<Animator>();
		BuildUnit buildUnit = dock.AddComponent<BuildUnit>();
		buildUnit.TargetUnitPrefab = BattleScene.Prefab(BattleScene.Gunship).transform;
		buildUnit.Delay = 1f;
		buildUnit.CloseAnimationDuration = 0.5f;
		BuildButton build = Button(null, buildUnit);
		EngineHost.Step();
		Assert.Equal(buildUnit.TargetUnitPrefab, build.Prefab);

		build.OnClick();
		TapField(new Vector3(-4f, 1f, 0f));
		EngineHost.Run(0.2f);
		BuildUnit building = Object.FindObjectOfType<BuildUnit>();
		Assert.Equal(new Vector3(-4f, 1f, 0f), building.transform.position);
		UnitValue ship = Assert.Single(Ships(BattleScene.Gunship));
		Assert.True(ship.unit.IsHalt);
		Assert.False(ship.IsBuildComplete);
		// The ship appears halted and unfinished, with health between 1 and half its maximum.
		Assert.InRange(ship.HealthPoint, 1f, ship.MaxHealthPoint * 0.5f);

		EngineHost.Run(1f);
		Assert.Equal(ship.MaxHealthPoint, ship.HealthPoint);
		Assert.False(ship.unit.IsHalt);
		Assert.True(ship.IsBuildComplete);
		Assert.True(building.GetComponent<Animator>().GetInteger("progress") >= 100);
		// These use Unity's overloaded == on the destroyed object; Assert.NotNull and Assert.Null
		// would check only the C# reference, which stays set after Destroy.
		Assert.True(building != null);
		EngineHost.Run(0.6f);
		Assert.True(building == null);                           // closed after CloseAnimationDuration
	}

	[Fact]
	public void BuildTabsSlideTheChosenLayoutInAndTheOldOneOut()
	{
		BattleScene.Build();
		GameObject root = new GameObject("BuildButtons");
		root.transform.position = new Vector3(0f, -4f, 0f);
		foreach (string tab in new[] { "BattleBuildButtonLayout", "TacticsBuildButtonLayout", "GrandBuildButtonLayout", "ResourceBuildButtonLayout" })
			Child(root, tab).transform.localPosition = Vector3.zero;
		BuildButtonLayout layout = root.AddComponent<BuildButtonLayout>();
		// The hidden position is 1.5 below the root's -4, and the shown one is the root's own
		// position.
		Vector3 shown = new Vector3(0f, -4f, 0f), hidden = new Vector3(0f, -5.5f, 0f);
		Assert.Equal(hidden, layout.BattleBuildButtonLayout.position);

		layout.SlideIn();
		EngineHost.Run(0.6f);
		Assert.Equal(shown, layout.BattleBuildButtonLayout.position);

		// Within 0.6 s the chosen tab slides up to the shown position and the one shown before
		// slides down to hidden.
		layout.SetTactics();
		EngineHost.Run(0.6f);
		Assert.Equal(layout.TacticsBuildButtonLayout, layout.CurrentLayout);
		Assert.Equal(shown, layout.TacticsBuildButtonLayout.position);
		Assert.Equal(hidden, layout.BattleBuildButtonLayout.position);

		layout.SetResource();
		EngineHost.Run(0.6f);
		Assert.Equal(shown, layout.ResourceBuildButtonLayout.position);
		Assert.Equal(hidden, layout.TacticsBuildButtonLayout.position);
	}

	[Fact]
	public void UpgradeReplacesTheSelectedShipOnlyWhenResourceAllows()
	{
		BattleScene.Build();
		ResourceManager resource = Resource(5f);
		UnitValue gunship = BattleScene.Spawn(BattleScene.Gunship, new Vector3(2f, 3f, 0f));
		EngineHost.Step();
		// Tapping the ship makes it GameManager's TapTargetUnit, which the upgrade then replaces.
		GameManager.Instance.OnUnitTab(gunship.transform, gunship.transform.position);
		Assert.Equal(gunship.transform, GameManager.Instance.TapTargetUnit);
		Transform upgrade = BattleScene.Prefab(BattleScene.LaserShip).transform;

		// 5 is below the upgrade price of 20, so the gunship stays and nothing is charged.
		GameManager.Instance.TargetUnitUpgrade(upgrade, 20f);
		EngineHost.Step();
		Assert.True(gunship != null);
		Assert.Equal(5f, resource.CurrentResource);

		resource.CurrentResource = 30f;
		// 30 - 20 = 10; the gunship is destroyed, the tap target is cleared and the laser ship
		// takes its position (2, 3, 0).
		GameManager.Instance.TargetUnitUpgrade(upgrade, 20f);
		EngineHost.Step();
		Assert.True(gunship == null);
		Assert.Null(GameManager.Instance.TapTargetUnit);
		Assert.Equal(10f, resource.CurrentResource);
		Assert.Equal(new Vector3(2f, 3f, 0f), Assert.Single(Ships(BattleScene.LaserShip)).transform.position);
	}

	// A listener set up as in the scene (its fields are set before it wakes and registers).
	static UnitCountLimitListener Listener(string tag, bool countOnlyBuildComplete)
	{
		GameObject go = new GameObject(tag);
		go.SetActive(false);
		UnitCountLimitListener listener = go.AddComponent<UnitCountLimitListener>();
		listener.Tag = tag;
		listener.LimitCount = 2;
		listener.CountOnlyBuildComplete = countOnlyBuildComplete;
		go.SetActive(true);
		return listener;
	}

	[Fact]
	public void TagCountListenersHearTheUnitCountAndBuiltOnlyListenersCountBuiltShips()
	{
		BattleScene.Build();
		// The tag is set on the prefab before spawning, so both spawned gunships carry it.
		BattleScene.Prefab(BattleScene.Gunship).GetComponent<UnitValue>().TagForCount = "BuildTestGun";
		UnitCountLimitListener all = Listener("BuildTestGun", false);
		UnitCountLimitListener built = Listener("BuildTestGun", true);
		EngineHost.Step();
		Assert.True(all.gameObject.activeSelf);

		BattleScene.Spawn(BattleScene.Gunship, new Vector3(-2f, 0f, 0f));
		UnitValue second = BattleScene.Spawn(BattleScene.Gunship, new Vector3(2f, 0f, 0f));
		// The second spawn reaches LimitCount 2; the asserts see it at once, without a step.
		Assert.False(all.gameObject.activeSelf);                 // 2 of 2: the build button hides
		second.IsBuildComplete = false;
		// After IsBuildComplete changes, the test calls checkTagCount itself: counting all ships
		// still gives 2 of 2, counting built ones only gives 1.
		GameManager.checkTagCount("BuildTestGun");
		Assert.False(all.gameObject.activeSelf);
		Assert.True(built.gameObject.activeSelf);                // only 1 finished

		// Destroy takes effect on the next step; with 1 of 2 left, the listener is shown again.
		Object.Destroy(second.gameObject);
		EngineHost.Step();
		Assert.True(all.gameObject.activeSelf);                  // a unit left: shown again
	}
}
