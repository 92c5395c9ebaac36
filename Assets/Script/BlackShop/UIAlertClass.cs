/*
 * Destroys the whole alert object; the GameObject parameter lets the method serve as a click
 * handler.
 */
using UnityEngine;

/// <summary>
/// 弹窗预设上的脚本：关闭弹窗
/// </summary>
public class UIAlertClass : MonoBehaviour
{
    public void ClosePanel(GameObject go)
    {
        Destroy(gameObject);
    }
}
