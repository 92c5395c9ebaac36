// Stand-in for NGUI's UILabel: keeps its text (and the widget's colour, pivot, depth, width); draws nothing.
using UnityEngine;

public class UILabel : UIWidget
{
    public string text = "";
}
