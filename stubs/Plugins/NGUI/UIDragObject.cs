// Plain stand-in for NGUI's UIDragObject: the game only switches it on and off; no dragging is simulated.
using UnityEngine;

public class UIDragObject : MonoBehaviour
{
}
