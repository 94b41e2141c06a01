// A plain stand-in for the Unity engine (part of StarRaid's build; renders nothing, plays no sound):
// Input and Screen hold what the host sets. Host members (stand-in only): Input.mousePosition setter,
// Input.SetKey(key, held), Input.SetKeyDown(key), Input.SetTouches(touches); Screen.width/height/dpi setters.
// Keys pressed down and touches last one step: EngineHost clears them at the end of each step.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Tab = 9,
		Escape = 27,
		Dollar = 36,
		LeftShift = 304,
		Menu = 319
	}

	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Ended = 3
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public TouchPhase phase { get; set; }
		public Vector2 position { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> sHeld = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> sDown = new HashSet<KeyCode>();
		static Touch[] sTouches = new Touch[0];

		public static Vector3 mousePosition { get; set; }

		public static int touchCount { get { return sTouches.Length; } }

		public static Touch GetTouch(int index)
		{
			if (index < 0 || index >= sTouches.Length)
				throw new ArgumentException("Index out of bounds.");
			return sTouches[index];
		}

		public static bool GetKey(KeyCode key) { return sHeld.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return sDown.Contains(key); }

		// Stand-in only: the key goes down during the coming step (and is held until SetKey(key, false)).
		public static void SetKeyDown(KeyCode key)
		{
			sDown.Add(key);
			sHeld.Add(key);
		}

		// Stand-in only: holds or releases a key.
		public static void SetKey(KeyCode key, bool held)
		{
			if (held)
				sHeld.Add(key);
			else
				sHeld.Remove(key);
		}

		// Stand-in only: the touches of the coming step.
		public static void SetTouches(params Touch[] touches)
		{
			sTouches = touches == null ? new Touch[0] : (Touch[])touches.Clone();
		}

		internal static void EndFrame()
		{
			sDown.Clear();
			sTouches = new Touch[0];
		}

		internal static void Reset()
		{
			EndFrame();
			sHeld.Clear();
			mousePosition = Vector3.zero;
		}
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	// A phone held in landscape; the host may set other values.
	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 800;
		public static float dpi { get; set; } = 320f;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

		internal static void Reset()
		{
			width = 1280;
			height = 800;
			dpi = 320f;
			sleepTimeout = SleepTimeout.SystemSetting;
		}
	}
}
