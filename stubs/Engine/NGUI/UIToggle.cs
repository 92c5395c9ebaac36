// Stand-in for NGUI's UIToggle: keeps its value; a tap (the OnClick message) flips a checkbox and sets a radio button of a group, clearing the others of the group.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    static List<UIToggle> list = new List<UIToggle>();

    public int group;   // 0: a checkbox; otherwise the radio group it belongs to

    bool mValue;

    public bool value
    {
        get { return mValue; }
        set
        {
            mValue = value;
            if (value && group != 0)
                foreach (UIToggle t in list.ToArray())
                    if (t != this && t.group == group) t.mValue = false;
        }
    }

    void OnEnable() { list.Add(this); }
    void OnDisable() { list.Remove(this); }

    void OnClick()
    {
        if (!enabled) return;
        if (group == 0) value = !value;
        else value = true;
    }
}
