// Plain stand-in for NGUI's UISprite: a widget keeping its colour, size, fill and sprite name; draws nothing.
using UnityEngine;

public class UISprite : UIBasicSprite
{
	[SerializeField] string mSpriteName;

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}
}
