// Stand-in for NGUI's UIWidget: keeps its colour, pivot, depth and size; draws nothing.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    public Color color = Color.white;
    public Pivot pivot = Pivot.Center;
    public int depth;
    public int width = 100;
    public int height = 100;

    // Sizes the widget to its art: there is no art here, so nothing changes.
    public virtual void MakePixelPerfect() { }
}
