// Plain stand-in for NGUI's TweenAlpha: sets the alpha of the widget on its object to its end value.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1.0f;
	public float to = 1.0f;

	protected override void SetEndState(bool forward)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null) widget.alpha = forward ? to : from;
	}
}
