/*
 * Drives a skill through the skill buttons. Showing the layout for a unit turns its button on,
 * pressing the button selects the skill, and a field tap then fires the animator trigger once. A
 * FieldTabAndInActive skill resets its delay and clears the selection to -1 after that single use,
 * while a tap with nothing selected does nothing.
 */
using UnityEngine;
using Xunit;

// Skills reach the unit only through the skill buttons (UnitSkillLayout).
public class GameUiTests
{
	public GameUiTests()
	{
		EngineHost.Reset();
	}

	[Fact]
	public void SkillButtonChoosesTheFieldTapSkillAndUseClearsIt()
	{
		GameObject layoutObject = new GameObject("SkillButtons");
		GameObject button = new GameObject("Skill0");
		button.transform.parent = layoutObject.transform;
		UnitSkillLayout layout = layoutObject.AddComponent<UnitSkillLayout>();

		UnitValue unitValue = new GameObject("ship").AddComponent<UnitValue>();
		Animator animator = unitValue.gameObject.AddComponent<Animator>();
		Skill skill = new Skill();
		skill.Index = Skill.SkillIndex.Animator;
		skill.Method = Skill.SkillMethod.FieldTabAndInActive;
		skill.TargetAnimator = animator;
		skill.TriggerName = "Fire";
		// With no charges and no delay, the skill can be used at once.
		skill.MaxChargingCount = 0;
		skill.CurrentDelay = 0f;
		unitValue.SkillList.Add(skill);
		Unit unit = unitValue.unit;

		layout.show(unit.transform);
		Assert.True(button.activeSelf);

		unit.onFieldTab(new Vector3(3f, 4f, 0f));          // no skill chosen: the tap does nothing
		Assert.Equal(0, animator.TriggerCount("Fire"));

		layout.OnSkillButton(button);
		Assert.Equal(0, unit.CurrentSkillIndex);

		unit.onFieldTab(new Vector3(3f, 4f, 0f));
		Assert.Equal(1, animator.TriggerCount("Fire"));
		Assert.Equal(skill.InitDelay, skill.CurrentDelay);
		Assert.Equal(-1, unit.CurrentSkillIndex);           // FieldTabAndInActive: used once, then cleared
	}
}
