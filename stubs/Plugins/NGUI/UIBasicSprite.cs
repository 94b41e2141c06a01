// Plain stand-in for NGUI's UIBasicSprite (base of UISprite and UI2DSprite): keeps the fill amount; draws nothing.
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
	[SerializeField] protected float mFillAmount = 1.0f;

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}
