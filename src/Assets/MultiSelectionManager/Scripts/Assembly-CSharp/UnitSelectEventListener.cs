using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 이름이 UnitName 인 플레이어 유닛이 선택되면 FSM 에 SelectEventName 을 보낸다.
/// 다른 유닛이 선택되어 GameManager 가 Clear 를 부르면, 선택되었던 리스너들은 ClearEventName 을 보낸다.
/// 켜져 있는 동안 GameManager.UnitSelectEventList 에 등록된다.
/// </summary>
public class UnitSelectEventListener : MonoBehaviour
{
	private static List<UnitSelectEventListener> mSelectedList = new List<UnitSelectEventListener>();
	
	public string UnitName = string.Empty;
	public PlayMakerFSM Receiver;
	public string SelectEventName = "OnUnitSelect";
	public string ClearEventName = "OnUnitSelectClear";
	
	void OnEnable()
	{
		if(Receiver == null)
		{
			Receiver = GetComponent<PlayMakerFSM>();
		}
		if(!GameManager.UnitSelectEventList.ContainsKey(UnitName))
		{
			GameManager.UnitSelectEventList[UnitName] = new List<UnitSelectEventListener>();
		}
		if(!GameManager.UnitSelectEventList[UnitName].Contains(this))
		{
			GameManager.UnitSelectEventList[UnitName].Add(this);
		}
	}
	
	void OnDisable()
	{
		if(GameManager.UnitSelectEventList.ContainsKey(UnitName))
		{
			GameManager.UnitSelectEventList[UnitName].Remove(this);
		}
		mSelectedList.Remove(this);
	}
	
	public void OnSelect()
	{
		if(!mSelectedList.Contains(this))
		{
			mSelectedList.Add(this);
		}
		send(SelectEventName);
	}
	
	public static void Clear()
	{
		UnitSelectEventListener[] selected = mSelectedList.ToArray();
		mSelectedList.Clear();
		foreach(UnitSelectEventListener ear in selected)
		{
			if(ear != null)
			{
				ear.send(ear.ClearEventName);
			}
		}
	}
	
	void send(string eventName)
	{
		if(Receiver != null && eventName != null && eventName.Length > 0)
		{
			Receiver.SendEvent(eventName);
		}
	}
}
