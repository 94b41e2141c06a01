// Plain stand-in for HUD Text's HUDRoot: marks the object under which the HUD is built (HUDRoot.go).
using UnityEngine;

public class HUDRoot : MonoBehaviour
{
	public static GameObject go;

	void Awake()
	{
		go = gameObject;
	}
}
