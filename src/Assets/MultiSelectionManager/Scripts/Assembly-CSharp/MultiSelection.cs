using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 플레이어 함선 다중 선택. 화면(월드) 사각형 안의 조종 가능한 함선을 고른다.
/// </summary>
public class MultiSelection {

	static List<Transform> mSelectedUnitList = new List<Transform>();
	static bool mIsActive = false;

	static Action mOnSelect;
	static Action mOnDeselect;

	public static void addCallback(Action onSelect, Action onDeselect)
	{
		mOnSelect += onSelect;
		mOnDeselect += onDeselect;
	}

	public static void setSelect(Rect rect)
	{
		setSelect(rect, null);
	}

	/// <summary>
	/// rect 안의 조종 가능한(TouchControl 이 있는) 플레이어 함선을 선택한다. unitName 이 있으면 그 이름의 함선만.
	/// </summary>
	public static void setSelect(Rect rect, string unitName)
	{
		clear();

		foreach(Transform unit in GameManager.PlayerUnitList)
		{
			if(unit == null || !unit.gameObject.activeSelf)
			{
				continue;
			}
			UnitValue unitValue = unit.GetComponent<UnitValue>();
			if(unitValue == null || !unitValue.IsShip)
			{
				continue;
			}
			if(unitValue.unit == null || unitValue.unit.touchControl == null || unitValue.unit.IsHalt)
			{
				continue;
			}
			if(unitName != null && unitValue.UnitName.CompareTo(unitName) != 0)
			{
				continue;
			}
			if(rect.Contains(unit.position))
			{
				mSelectedUnitList.Add(unit);
			}
		}

		if(mSelectedUnitList.Count > 0)
		{
			mIsActive = true;
			call(ref mOnSelect);
		}
	}

	public static void clear()
	{
		mSelectedUnitList.Clear();
		if(mIsActive)
		{
			mIsActive = false;
			call(ref mOnDeselect);
		}
	}

	public static bool isSelected()
	{
		return getSelectedUnitList().Count > 0;
	}

	public static List<Transform> getSelectedUnitList()
	{
		mSelectedUnitList.RemoveAll(unit => unit == null);
		return mSelectedUnitList;
	}

	/// <summary>
	/// 선택된 함선들의 가운데. 없으면 Vector3.zero
	/// </summary>
	public static Vector3 getPosition()
	{
		List<Transform> units = getSelectedUnitList();
		if(units.Count < 1)
		{
			return Vector3.zero;
		}

		Vector3 sum = Vector3.zero;
		foreach(Transform unit in units)
		{
			sum += unit.position;
		}
		return new Vector3(sum.x / units.Count, sum.y / units.Count, 0);
	}

	/// <summary>
	/// 선택된 함선 모두가 enemy 를 공격 대상으로 한다.
	/// </summary>
	public static void setTargetEnemy(GameObject enemy)
	{
		foreach(Transform unit in getSelectedUnitList())
		{
			TouchControl control = unit.GetComponent<TouchControl>();
			if(control != null)
			{
				control.setTargetEnemy(enemy.transform);
			}
		}
	}

	/// <summary>
	/// 함대에 들어갈 수 없는(UnderShip 이 없는) 함선을 선택에서 뺀다.
	/// </summary>
	public static void removeNoUnderCommandShip()
	{
		mSelectedUnitList.RemoveAll(unit => unit == null || unit.GetComponent<UnderShip>() == null);
	}

	// 파괴된 오브젝트의 콜백은 부르지 않고 지운다.
	static void call(ref Action callback)
	{
		if(callback == null)
		{
			return;
		}
		foreach(Action action in callback.GetInvocationList())
		{
			UnityEngine.Object owner = action.Target as UnityEngine.Object;
			if(action.Target is UnityEngine.Object && owner == null)
			{
				callback -= action;
				continue;
			}
			action();
		}
	}
}
