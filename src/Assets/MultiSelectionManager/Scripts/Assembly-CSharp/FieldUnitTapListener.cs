/*
 * Keeps a static list of enabled listeners; fieldTapTrigger and unitTapTrigger make each one send
 * its own event name to its PlayMakerFSM, which defaults to the one on the same object.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 플레이어가 필드나 유닛을 탭했을 때 FSM 에 이벤트를 보낸다. (튜토리얼 등 시나리오용)
/// GameManager.OnFieldTab / OnUnitTab 이 fieldTapTrigger / unitTapTrigger 를 부른다.
/// </summary>
public class FieldUnitTapListener : MonoBehaviour
{
	private static List<FieldUnitTapListener> mListenerList = new List<FieldUnitTapListener>();
	
	public PlayMakerFSM Receiver;
	public string FieldTapEventName = "OnFieldTap";
	public string UnitTapEventName = "OnUnitTap";
	
	void OnEnable()
	{
		if(Receiver == null)
		{
			Receiver = GetComponent<PlayMakerFSM>();
		}
		if(!mListenerList.Contains(this))
		{
			mListenerList.Add(this);
		}
	}
	
	void OnDisable()
	{
		mListenerList.Remove(this);
	}
	
	public static void fieldTapTrigger()
	{
		// Loops over a copy, so a listener disabled while handling the event cannot change the
		// list in mid-loop.
		foreach(FieldUnitTapListener ear in mListenerList.ToArray())
		{
			if(ear != null)
			{
				ear.send(ear.FieldTapEventName);
			}
		}
	}
	
	public static void unitTapTrigger()
	{
		foreach(FieldUnitTapListener ear in mListenerList.ToArray())
		{
			if(ear != null)
			{
				ear.send(ear.UnitTapEventName);
			}
		}
	}
	
	void send(string eventName)
	{
		// A null or empty event name sends nothing.
		if(Receiver != null && eventName != null && eventName.Length > 0)
		{
			Receiver.SendEvent(eventName);
		}
	}
}
