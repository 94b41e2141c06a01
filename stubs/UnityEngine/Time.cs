// A plain stand-in for the Unity engine (part of StarRaid's build; it renders nothing):
// simulated time, advanced by EngineHost.Step in fixed steps of 0.02 s.
namespace UnityEngine
{
	public static class Time
	{
		internal const float Step = 0.02f;
		internal static double sTime;

		public static float time
		{
			get { return (float)sTime; }
		}

		public static float deltaTime
		{
			get { return Step; }
		}

		public static float fixedDeltaTime
		{
			get { return Step; }
		}
	}
}
