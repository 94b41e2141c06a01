using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 선택한 유닛의 스킬 버튼들.
/// 필드 탭 스킬(FieldTab, FieldTabAndInActive)의 버튼을 누르면 유닛의 CurrentSkillIndex 로 선택되어
/// 다음 필드 탭(Unit.onFieldTab)에서 사용되고, ButtonTab 스킬은 누르는 즉시 Skill.run 으로 사용된다.
/// 버튼은 NGUI 의 UIButtonMessage 등으로 OnSkillButton(버튼 GameObject) 을 호출한다.
/// </summary>
public class UnitSkillLayout : MonoBehaviour
{
	public static UnitSkillLayout Instance = null;

	// 스킬 순서대로의 버튼. 비어 있으면 자식들을 순서대로 사용한다.
	public List<Transform> SkillButtonList = new List<Transform>();

	private Unit mUnit = null;

	void Awake()
	{
		Instance = this;

		if(SkillButtonList.Count == 0)
		{
			for(int i = 0; i < transform.childCount; i++)
			{
				SkillButtonList.Add(transform.GetChild(i));
			}
		}

		setButtonsActive(false);
	}

	public static void Hide()
	{
		if(Instance != null)
		{
			Instance.hide();
		}
	}

	public void show(Transform unit)
	{
		Unit newUnit = unit.GetComponent<Unit>();
		if(mUnit != newUnit)
		{
			InActive();
		}
		mUnit = newUnit;

		List<Skill> skillList = mUnit.unitValue.SkillList;
		for(int i = 0; i < SkillButtonList.Count; i++)
		{
			bool hasSkill = i < skillList.Count 
				&& skillList[i].Index != Skill.SkillIndex.None 
				&& skillList[i].Method != Skill.SkillMethod.None;

			SkillButtonList[i].gameObject.SetActive(hasSkill);
			if(hasSkill)
			{
				setButtonSprite(SkillButtonList[i], i == mUnit.CurrentSkillIndex ? skillList[i].OnSpriteName : skillList[i].DefaultSpriteName);
			}
		}
	}

	public void hide()
	{
		InActive();
		mUnit = null;
		setButtonsActive(false);
	}

	/// <summary>
	/// 선택된 필드 탭 스킬을 해제한다.
	/// </summary>
	public void InActive()
	{
		if(mUnit == null)
		{
			return;
		}

		if(mUnit.selectedSkillButton != null 
			&& mUnit.CurrentSkillIndex >= 0 
			&& mUnit.CurrentSkillIndex < mUnit.unitValue.SkillList.Count)
		{
			setButtonSprite(mUnit.selectedSkillButton, mUnit.unitValue.SkillList[mUnit.CurrentSkillIndex].DefaultSpriteName);
		}

		mUnit.CurrentSkillIndex = -1;
		mUnit.selectedSkillButton = null;
	}

	/// <summary>
	/// 스킬 버튼을 눌렀을 때.
	/// </summary>
	public void OnSkillButton(GameObject button)
	{
		if(GameManager.Instance != null && !GameManager.Instance.GameControlActive)
		{
			return;
		}

		if(mUnit == null)
		{
			return;
		}

		int index = SkillButtonList.IndexOf(button.transform);
		if(index < 0 || index >= mUnit.unitValue.SkillList.Count)
		{
			return;
		}

		Skill skill = mUnit.unitValue.SkillList[index];
		switch(skill.Method)
		{
		case Skill.SkillMethod.ButtonTab:
			skill.run(mUnit.unitValue);
			break;
		case Skill.SkillMethod.FieldTab:
		case Skill.SkillMethod.FieldTabAndInActive:
			// 선택된 버튼을 다시 누르면 해제
			if(mUnit.CurrentSkillIndex == index)
			{
				InActive();
				break;
			}
			InActive();
			mUnit.CurrentSkillIndex = index;
			mUnit.selectedSkillButton = button.transform;
			setButtonSprite(button.transform, skill.OnSpriteName);
			break;
		}
	}

	void setButtonsActive(bool isActive)
	{
		foreach(Transform button in SkillButtonList)
		{
			if(button != null)
			{
				button.gameObject.SetActive(isActive);
			}
		}
	}

	void setButtonSprite(Transform button, string spriteName)
	{
		UISprite sprite = button.GetComponent<UISprite>();
		if(sprite != null && spriteName != null && spriteName.Length > 0)
		{
			sprite.spriteName = spriteName;
		}
	}
}
