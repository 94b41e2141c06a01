// A plain stand-in for the Unity engine (part of StarRaid's build; renders nothing, plays no sound):
// AudioClip, AudioSource and AudioListener keep what is set on them. Host members (stand-in only):
// new AudioClip(), AudioSource.playCount.
using System;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		// Stand-in only: a clip the host makes (to register as a resource).
		public AudioClip() { }
	}

	public sealed class AudioSource : Behaviour
	{
		[NonSerialized] int mPlayCount;

		// Stand-in only: how many times Play was called.
		public int playCount { get { return mPlayCount; } }

		public void Play() { mPlayCount++; }
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;

		internal static void Reset() { volume = 1f; }
	}
}
