// Stand-in for NGUI's UIBasicSprite: keeps its sprite type and fill amount; draws nothing.
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled, Filled, Advanced }

    public Type type = Type.Simple;
    public float fillAmount = 1f;
}
