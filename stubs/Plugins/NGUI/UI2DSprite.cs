// Plain stand-in for NGUI's UI2DSprite: keeps the Unity sprite the game gives it; draws nothing.
using UnityEngine;

public class UI2DSprite : UIBasicSprite
{
	[SerializeField] Sprite mSprite;

	public Sprite sprite2D
	{
		get { return mSprite; }
		set { mSprite = value; }
	}
}
