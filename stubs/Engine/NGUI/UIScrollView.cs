// Stand-in for NGUI's UIScrollView: a drag (from a UIDragScrollView below it) moves the view and its panel's clipping, telling onDragStarted and onDragFinished; ResetPosition puts it back where it began.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public delegate void OnDragNotification();

    public OnDragNotification onDragStarted;
    public OnDragNotification onDragFinished;

    UIPanel mPanel;
    Vector3 mStartPosition;
    Vector2 mStartOffset;
    bool mPressed;
    bool mDragStarted;

    public UIPanel panel
    {
        get
        {
            if (mPanel == null)
            {
                mPanel = GetComponent<UIPanel>();
                if (mPanel == null) mPanel = gameObject.AddComponent<UIPanel>();
            }
            return mPanel;
        }
    }

    void Awake()
    {
        mStartPosition = transform.localPosition;
        mStartOffset = panel.clipOffset;
    }

    public void ResetPosition()
    {
        StopSpring();
        transform.localPosition = mStartPosition;
        panel.clipOffset = mStartOffset;
    }

    public void Press(bool pressed)
    {
        if (pressed)
        {
            StopSpring();
            mPressed = true;
            mDragStarted = false;
        }
        else
        {
            bool dragged = mPressed && mDragStarted;
            mPressed = false;
            mDragStarted = false;
            if (dragged && onDragFinished != null) onDragFinished();
        }
    }

    /// <summary>
    /// Every drag moves the view by the whole delta on both axes, with no momentum or bounds.
    /// NGUI's scroll view keeps to its movement axes and springs back within its bounds.
    /// </summary>
    public void Drag(Vector2 delta)
    {
        if (!mPressed) return;
        if (!mDragStarted)
        {
            mDragStarted = true;
            if (onDragStarted != null) onDragStarted();
        }
        transform.localPosition += new Vector3(delta.x, delta.y, 0f);
        panel.clipOffset = panel.clipOffset - delta;
    }

    void StopSpring()
    {
        foreach (SpringPanel sp in GetComponents<SpringPanel>()) sp.enabled = false;
    }
}
