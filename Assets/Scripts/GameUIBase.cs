/*
 * Subclasses call bindButtons on a root and override buttonClick to handle every descendant that
 * has a collider.
 */
using UnityEngine;

/// <summary>
/// 界面脚本的基类：bindButtons 把一个节点下的按钮都接到 buttonClick
/// </summary>
public class GameUIBase : GameBase
{
    public void bindButtons(Transform root)
    {
        // The true argument includes inactive children, so buttons hidden at bind time still get
        // the handler.
        foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
        {
            if (t != root && t.collider != null)
            {
                // Assignment replaces any onClick the object already had.
                UIEventListener.Get(t.gameObject).onClick = buttonClick;
            }
        }
    }

    /// <summary>
    /// An override that does not call base plays no click sound.
    /// </summary>
    protected virtual void buttonClick(GameObject button)
    {
        MusicCtrl.PlayEffect("button");
    }

    public T safeGetCompontent<T>(Transform t) where T : Component
    {
        return sim.safeGetCompontent<T>(t);
    }
}
