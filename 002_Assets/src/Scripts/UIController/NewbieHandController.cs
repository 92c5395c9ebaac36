using UnityEngine;

/// <summary>
/// 新手引导的手：指向要点击的按钮，点击后执行引导的委托并消失
/// </summary>
public class NewbieHandController : MonoBehaviour
{
    public delegate void NewbieDelegate();

    public NewbieDelegate onTap;
    //手是否旋转、是否显示遮罩
    public bool isRotate;
    public bool isMask;

    public void Bind(NewbieDelegate tap, bool rotate, bool mask)
    {
        onTap = tap;
        isRotate = rotate;
        isMask = mask;
        if (isRotate)
        {
            transform.localEulerAngles = new Vector3(0, 0, 180);
        }
        UIEventListener.Get(gameObject).onClick = Tap;
    }

    void Tap(GameObject go)
    {
        NewbieDelegate tap = onTap;
        Destroy(gameObject);
        if (tap != null)
        {
            tap();
        }
    }
}
