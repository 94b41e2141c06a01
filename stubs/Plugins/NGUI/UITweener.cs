// Plain stand-in for NGUI's UITweener: Play sets the tween's end state at once (the "to" value when played
// forward, the "from" value when played in reverse) instead of animating over time.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public int tweenGroup = 0;

	public void Play(bool forward)
	{
		SetEndState(forward);
	}

	// Applies "to" (forward) or "from" (reverse).
	protected abstract void SetEndState(bool forward);
}
