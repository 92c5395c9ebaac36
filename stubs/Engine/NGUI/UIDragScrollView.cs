// Stand-in for NGUI's UIDragScrollView: passes the OnPress and OnDrag messages on to the UIScrollView above it.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
    UIScrollView mScroll;

    void OnPress(bool pressed)
    {
        UIScrollView sv = FindScrollView();
        if (sv != null) sv.Press(pressed);
    }

    void OnDrag(Vector2 delta)
    {
        UIScrollView sv = FindScrollView();
        if (sv != null) sv.Drag(delta);
    }

    UIScrollView FindScrollView()
    {
        if (mScroll == null)
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                UIScrollView[] found = t.GetComponents<UIScrollView>();
                if (found.Length > 0) { mScroll = found[0]; break; }
            }
        }
        return mScroll;
    }
}
