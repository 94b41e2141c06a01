// Plain stand-in for NGUI's TweenColor: sets the colour of the widget on its object to its end value.
using UnityEngine;

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void SetEndState(bool forward)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null) widget.color = forward ? to : from;
	}
}
