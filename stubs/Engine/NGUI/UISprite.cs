// Stand-in for NGUI's UISprite: keeps its sprite name (and the widget's colour, size, fill); draws nothing.
using UnityEngine;

public class UISprite : UIBasicSprite
{
    public string spriteName;
}
