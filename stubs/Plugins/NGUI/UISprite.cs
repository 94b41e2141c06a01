// Plain stand-in for NGUI's UISprite: a widget keeping its colour, size and fill; draws nothing.
public class UISprite : UIBasicSprite
{
}
