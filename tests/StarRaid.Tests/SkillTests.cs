/*
 * Tests skills used by a field tap: a torpedo launch, a warp move of a flagship together with its
 * fleet, and the checks that refuse a skill plus the recharge that runs each step. Each test
 * builds BattleScene, spawns ships, configures a Skill by hand and steps once so the spawned units
 * start. Choose then adds the skill and presses its button the way the unit's touch would. Taps go
 * through TapField, so they travel the full route into the unit. Resource fixes the resource
 * amount with IsAddResouce off, so the asserted amounts change only by skill costs.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static SceneObjects;

// Skills chosen with a skill button (UnitSkillLayout) and used by a field tap (FieldScroll.OnClick -> GameManager.OnFieldTab ->
// Unit.onFieldTab). The button choice itself and FieldTabAndInActive are in GameUiTests.
public class SkillTests
{
	// The ship gets the skill, is tapped and shown (as its touch and the select circle do), and the skill's button is pressed.
	static void Choose(UnitValue ship, Skill skill)
	{
		// The skill becomes index 0 of the list, which is the index the assert below expects the
		// button to choose.
		ship.SkillList.Add(skill);
		GameObject button = new GameObject("SkillButton");
		// The button sits under the layout and in its list, so OnSkillButton can map it to a skill
		// index.
		button.transform.parent = UnitSkillLayout.Instance.transform;
		UnitSkillLayout.Instance.SkillButtonList.Add(button.transform);
		// OnUnitTab makes the ship GameManager's tap target, the unit whose skill the button
		// chooses.
		GameManager.Instance.OnUnitTab(ship.transform, ship.transform.position);
		ship.unit.showRange();
		UnitSkillLayout.Instance.OnSkillButton(button);
		Assert.Equal(0, ship.unit.CurrentSkillIndex);
	}

	static Transform Bone(UnitValue ship, string name, Vector3 localPosition)
	{
		// Makes a child at a local offset from the ship, used as a torpedo launch point or as the
		// object holding an animator.
		Transform bone = new GameObject(name).transform;
		bone.parent = ship.transform;
		bone.localPosition = localPosition;
		return bone;
	}

	static ResourceManager Resource(float amount)
	{
		ResourceManager.Instance.IsAddResouce = false;
		ResourceManager.Instance.CurrentResource = amount;
		return ResourceManager.Instance;
	}

	[Fact]
	public void TorpedoSkillLaunchesFromEachBoneTowardTheTapAndConsumes()
	{
		BattleScene.Build();
		ResourceManager resource = Resource(50f);
		UnitValue ship = BattleScene.Spawn(BattleScene.Gunship, new Vector3(0f, 0f, 0f));
		Skill skill = new Skill();
		skill.Index = Skill.SkillIndex.Torpedo;
		skill.LaunchVehiclePrefab = BattleScene.Prefab(BattleScene.Missile).transform;
		// Two bones at x -0.5 and 0.5 give two torpedoes, one launched from each bone.
		skill.LaunchPointBoneList.Add(Bone(ship, "boneL", new Vector3(-0.5f, 0f, 0f)));
		skill.LaunchPointBoneList.Add(Bone(ship, "boneR", new Vector3(0.5f, 0f, 0f)));
		skill.ConsumeEnergyAmount = 30f;
		skill.ConsumeResourceAmount = 20f;
		// A charge of 2 lets one use go through and leaves 1 behind.
		skill.CurrentChargingCount = 2f;
		skill.CurrentDelay = 0f;
		skill.InitDelay = 2f;
		// One step lets the spawned ship start before the skill is chosen.
		EngineHost.Step();
		Choose(ship, skill);

		Vector3 tap = new Vector3(3f, 6f, 0f);
		TapField(tap);
		// One MissileUnit exists for each bone, placed at that bone's world position.
		MissileUnit[] torpedoes = Object.FindObjectsOfType<MissileUnit>();
		Assert.Equal(new[] { new Vector3(-0.5f, 0f, 0f), new Vector3(0.5f, 0f, 0f) },
			torpedoes.Select(t => t.transform.position).OrderBy(p => p.x));
		// Each torpedo's up axis points at the tap, within a tenth of a degree.
		foreach (MissileUnit torpedo in torpedoes)
			Assert.True(Vector3.Angle(torpedo.transform.up, tap - torpedo.transform.position) < 0.1f);
		// A SkillPoint marker is placed at the tap point.
		Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.name.StartsWith("SkillPoint") && t.position == tap);
		// Costs traced: energy 100 - 30 = 70, resource 50 - 20 = 30, charge 2 - 1 = 1, and the
		// delay is reset to InitDelay 2.
		Assert.Equal(70f, ship.EnergyPoint);
		Assert.Equal(30f, resource.CurrentResource);
		Assert.Equal(1f, skill.CurrentChargingCount);
		Assert.Equal(2f, skill.CurrentDelay);
		Assert.Equal(0, ship.unit.CurrentSkillIndex);             // FieldTab: stays chosen

		TapField(tap);                    // delayed now
		// Still two torpedoes: the delay of 2 refuses the second tap.
		Assert.Equal(2, Object.FindObjectsOfType<MissileUnit>().Length);
	}

	[Fact]
	public void WarpMoveSkillMovesTheShipAndItsFleetToATapWithinRange()
	{
		BattleScene.Build();
		UnitValue flagship = BattleScene.Spawn(BattleScene.Flagship, new Vector3(0f, 0f, 0f));
		UnitValue member = BattleScene.Spawn(BattleScene.Gunship, new Vector3(1.5f, 0f, 0f));
		// The UnderShip component lets the member be put under the flagship's command below.
		member.gameObject.AddComponent<UnderShip>();
		Skill skill = new Skill();
		skill.Index = Skill.SkillIndex.WarpMove;
		// With FieldTabAndInActive the choice is dropped after a tap, even a refused one, as the
		// -1 below shows.
		skill.Method = Skill.SkillMethod.FieldTabAndInActive;
		skill.WarpRangeRadius = 5f;
		skill.ConsumeEnergyAmount = 40f;
		skill.MaxChargingCount = 0;
		skill.CurrentDelay = 0f;
		skill.InitDelay = 4f;
		EngineHost.Step();
		flagship.unit.flagShip.addUnderCommandUnit(member.transform);
		Choose(flagship, skill);

		TapField(new Vector3(6f, 0f, 0f)); // beyond WarpRangeRadius: nothing happens
		EngineHost.Run(1f);
		// The position is compared to one decimal place.
		Assert.Equal(0f, flagship.transform.position.x, 1);
		Assert.Equal(100f, flagship.EnergyPoint);
		Assert.Equal(-1, flagship.unit.CurrentSkillIndex);

		// The skill has to be chosen again because the refused tap cleared the choice.
		UnitSkillLayout.Instance.OnSkillButton(UnitSkillLayout.Instance.SkillButtonList[0].gameObject);
		// (3, 3) is about 4.24 from the flagship at the origin, inside the 5 unit radius.
		TapField(new Vector3(3f, 3f, 0f));
		// The warp costs 100 - 40 = 60 energy and sets the delay to InitDelay 4 straight away.
		Assert.Equal(60f, flagship.EnergyPoint);
		Assert.Equal(4f, skill.CurrentDelay);
		EngineHost.Run(0.4f);
		Assert.Equal(new Vector3(1000f, 1000f, 0f), flagship.transform.position);   // gone into the warp
		EngineHost.Run(0.5f);
		// By 0.9 seconds after the tap the flagship has come out at the tap point.
		Assert.True(Vector3.Distance(new Vector3(3f, 3f, 0f), flagship.transform.position) < 0.2f);
		// The member keeps its 1.5 unit offset along x: 3 + 1.5 = 4.5.
		Assert.True(Vector3.Distance(new Vector3(4.5f, 3f, 0f), member.transform.position) < 0.2f);
	}

	[Fact]
	public void SkillIsRefusedWhileDelayedShortOrStunnedAndRechargesEachStep()
	{
		BattleScene.Build();
		ResourceManager resource = Resource(50f);
		UnitValue ship = BattleScene.Spawn(BattleScene.Gunship, new Vector3(0f, 0f, 0f));
		// The shield starts inactive, so finding it active shows the Animator skill ran.
		GameObject shield = Bone(ship, "shield", Vector3.zero).gameObject;
		Animator animator = shield.AddComponent<Animator>();
		shield.SetActive(false);
		Skill skill = new Skill();
		skill.Index = Skill.SkillIndex.Animator;
		skill.TargetAnimator = animator;
		skill.TriggerName = "Raise";
		skill.ConsumeEnergyAmount = 30f;
		skill.ConsumeResourceAmount = 20f;
		skill.MaxChargingCount = 3;
		skill.CurrentChargingCount = 3f;
		skill.CurrentDelay = 0f;
		skill.InitDelay = 1f;
		EngineHost.Step();
		Choose(ship, skill);
		Vector3 tap = new Vector3(2f, 2f, 0f);

		skill.CurrentDelay = 0.5f;                               // each refusal, no step between
		// Refused while a delay remains.
		TapField(tap);
		skill.CurrentDelay = 0f;
		skill.CurrentChargingCount = 0.5f;
		// Refused with less than one charge.
		TapField(tap);
		skill.CurrentChargingCount = 3f;
		ship.EnergyPoint = 20f;
		// Refused with 20 energy against a cost of 30.
		TapField(tap);
		ship.EnergyPoint = 100f;
		resource.CurrentResource = 10f;
		// Refused with 10 resource against a cost of 20.
		TapField(tap);
		resource.CurrentResource = 50f;
		ship.unit.StunRemainTime = 1f;
		// Refused while stunned.
		TapField(tap);
		ship.unit.StunRemainTime = 0f;
		Assert.Equal(0, animator.TriggerCount("Raise"));
		Assert.False(shield.activeSelf);

		// With every condition met again the skill runs once.
		TapField(tap);
		Assert.Equal(1, animator.TriggerCount("Raise"));
		Assert.True(shield.activeSelf);                          // the animator's object is switched on
		Assert.Equal(70f, ship.EnergyPoint);
		Assert.Equal(30f, resource.CurrentResource);
		// Charge goes 3 - 1 = 2, and the delay is reset to InitDelay 1.
		Assert.Equal(2f, skill.CurrentChargingCount);
		Assert.Equal(1f, skill.CurrentDelay);

		EngineHost.Step(10);                                     // Unit.FixedUpdate: charge, delay and energy come back
		// Ten steps took the charge from 2 to 2.5 and the delay from 1 to 0.8, which is 0.05
		// charge and 0.02 delay per step.
		Assert.Equal(2.5f, skill.CurrentChargingCount, 3);
		Assert.Equal(0.8f, skill.CurrentDelay, 3);
		Assert.Equal(70f + 10 * ship.EnergyRegenPointPerTick, ship.EnergyPoint, 3);
		// 1.1 more seconds fill the charge back to its maximum of 3 and run the delay out.
		EngineHost.Run(1.1f);
		Assert.Equal(3f, skill.CurrentChargingCount);
		TapField(tap);
		Assert.Equal(2, animator.TriggerCount("Raise"));

		Object.Destroy(resource);                                // a resource skill needs the ResourceManager
		// The wait runs out the delay from the second use, so only the missing ResourceManager can
		// refuse the tap below.
		EngineHost.Run(1.1f);
		float energy = ship.EnergyPoint;
		TapField(tap);
		Assert.Equal(2, animator.TriggerCount("Raise"));
		// The refused tap spends no energy either.
		Assert.Equal(energy, ship.EnergyPoint);
	}
}
