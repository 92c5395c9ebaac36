/*
 * Bind stores the step to run and makes this hand's own object clickable; a tap schedules the hand
 * for removal and then runs the step.
 */
using UnityEngine;

/// <summary>
/// 新手引导的手：指向要点击的按钮，点击后执行引导的委托并消失
/// </summary>
public class NewbieHandController : MonoBehaviour
{
    public delegate void NewbieDelegate();

    public NewbieDelegate onTap;

    public void Bind(NewbieDelegate tap)
    {
        onTap = tap;
        UIEventListener.Get(gameObject).onClick = Tap;
    }

    void Tap(GameObject go)
    {
        // The delegate is read into a local before Destroy, so the step still runs after the hand
        // is scheduled for removal.
        NewbieDelegate tap = onTap;
        Destroy(gameObject);
        if (tap != null)
        {
            tap();
        }
    }

    //手的图片（移动它来指向别的按钮）和可点击的区域
    public GameObject HandPos;
    public GameObject ClickBtn;
}
