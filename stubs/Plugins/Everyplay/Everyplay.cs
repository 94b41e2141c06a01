// Stands in for the Everyplay game-recording SDK: nothing is recorded or shared; calls are recorded.
using System.Collections.Generic;
using UnityEngine;

public class Everyplay : MonoBehaviour
{
	// stand-in only: whether a recording is running (the host may set it)
	public static bool Recording = false;
	// stand-in only: the calls made, by name
	public static readonly List<string> Calls = new List<string>();

	public static bool IsRecording()
	{
		return Recording;
	}

	public static void StopRecording()
	{
		Recording = false;
		Calls.Add("StopRecording");
	}

	public static void ShowSharingModal()
	{
		Calls.Add("ShowSharingModal");
	}
}
