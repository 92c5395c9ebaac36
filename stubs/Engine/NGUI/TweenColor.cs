// Stand-in for NGUI's TweenColor: tweens the colour of the widget on the object (or the first one below it).
using UnityEngine;

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    Color mColor = Color.white;   // the colour kept when there is no widget to hold it

    Color value
    {
        get { UIWidget w = FindWidget(); return w != null ? w.color : mColor; }
        set { UIWidget w = FindWidget(); if (w != null) w.color = value; else mColor = value; }
    }

    UIWidget FindWidget()
    {
        UIWidget[] widgets = GetComponentsInChildren<UIWidget>(true);
        return widgets.Length > 0 ? widgets[0] : null;
    }

    protected override void Sample(float factor) { value = Color.Lerp(from, to, factor); }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor comp = UITweener.Begin<TweenColor>(go, duration);
        comp.from = comp.value;
        comp.to = color;
        return comp;
    }
}
