// Plain stand-in for NGUI's UICamera (the event system on a camera): keeps its event type; sends no events.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public enum EventType
	{
		World_3D,
		UI_3D,
	}

	public EventType eventType = EventType.UI_3D;
}
