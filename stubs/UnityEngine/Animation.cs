// A plain stand-in for the Unity engine (part of StarRaid's build; renders nothing, plays no sound):
// Animator keeps its parameters and triggers, Animation its playing and queued clip names; nothing
// animates. Host members (stand-in only): Animator.IsTriggerSet(name), Animator.TriggerCount(name);
// Animation.playingClip, Animation.queuedClips.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Animator : Behaviour
	{
		[NonSerialized] Dictionary<string, object> mParameters;
		[NonSerialized] Dictionary<string, int> mTriggerCounts;

		Dictionary<string, object> Parameters { get { return mParameters ?? (mParameters = new Dictionary<string, object>()); } }
		Dictionary<string, int> TriggerCounts { get { return mTriggerCounts ?? (mTriggerCounts = new Dictionary<string, int>()); } }

		public void SetBool(string name, bool value) { Parameters[name] = value; }
		public void SetInteger(string name, int value) { Parameters[name] = value; }

		public void SetTrigger(string name)
		{
			Parameters[name] = true;
			int count;
			TriggerCounts.TryGetValue(name, out count);
			TriggerCounts[name] = count + 1;
		}

		public void ResetTrigger(string name) { Parameters[name] = false; }

		public bool GetBool(string name)
		{
			object value;
			return Parameters.TryGetValue(name, out value) && value is bool b && b;
		}

		public int GetInteger(string name)
		{
			object value;
			return Parameters.TryGetValue(name, out value) && value is int i ? i : 0;
		}

		// Stand-in only: the trigger is set (not yet reset; no state machine consumes it here).
		public bool IsTriggerSet(string name) { return GetBool(name); }

		// Stand-in only: how many times SetTrigger was called with this name.
		public int TriggerCount(string name)
		{
			int count;
			return TriggerCounts.TryGetValue(name, out count) ? count : 0;
		}
	}

	public sealed class AnimationState
	{
		internal AnimationState() { }
	}

	public sealed class Animation : Behaviour
	{
		[NonSerialized] string mPlaying;
		[NonSerialized] List<string> mQueued;

		List<string> Queued { get { return mQueued ?? (mQueued = new List<string>()); } }

		// Stand-in only: the clip playing now (null when stopped) and the clips queued after it.
		public string playingClip { get { return mPlaying; } }
		public IList<string> queuedClips { get { return Queued.AsReadOnly(); } }

		public bool Play(string animation)
		{
			mPlaying = animation;
			Queued.Clear();
			return true;
		}

		public AnimationState PlayQueued(string animation)
		{
			if (mPlaying == null)
				mPlaying = animation;
			else
				Queued.Add(animation);
			return new AnimationState();
		}

		public bool IsPlaying(string name) { return mPlaying != null && mPlaying == name; }

		public void Stop()
		{
			mPlaying = null;
			Queued.Clear();
		}
	}
}
