// Stands in for the Everyplay game-recording SDK: it is never recording; nothing is recorded or shared.
using UnityEngine;

public class Everyplay : MonoBehaviour
{
	public static bool IsRecording()
	{
		return false;
	}

	public static void StopRecording()
	{
	}

	public static void ShowSharingModal()
	{
	}
}
