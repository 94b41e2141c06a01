// Plain stand-in for PlayMaker's Fsm: holds the FSM's variables and the name of its active state. No states
// run here: the active state's name stays empty.
using System;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	[Serializable]
	public class Fsm
	{
		[SerializeField] FsmVariables variables = new FsmVariables();
		[SerializeField] string activeStateName = "";

		public FsmVariables Variables { get { return variables; } }

		public string ActiveStateName { get { return activeStateName; } }
	}
}
