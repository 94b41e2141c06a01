// Plain stand-in for PlayMaker's PlayMakerFSM component: holds an Fsm with its named variables and records
// the events sent to it (SendEvent, or BroadcastEvent to every enabled FSM of the scene); no state machine runs.
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
	[SerializeField] Fsm fsm = new Fsm();

	List<string> mReceivedEvents = new List<string>();

	public Fsm Fsm { get { return fsm; } }

	public FsmVariables FsmVariables { get { return fsm.Variables; } }

	// Stand-in only: the events this FSM received, oldest first.
	public IReadOnlyList<string> ReceivedEvents { get { return mReceivedEvents; } }

	public void SendEvent(string eventName)
	{
		mReceivedEvents.Add(eventName);
	}

	public static void BroadcastEvent(string fsmEventName)
	{
		foreach (PlayMakerFSM fsm in Object.FindObjectsOfType<PlayMakerFSM>())
		{
			if (fsm.enabled) fsm.SendEvent(fsmEventName);
		}
	}
}
