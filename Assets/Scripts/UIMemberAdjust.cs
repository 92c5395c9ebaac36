/*
 * Holds a seat order, a pet AutoID and a UIDirecter reference, with no behaviour.
 */
using UnityEngine;

/// <summary>
/// 站位调整里的战姬模型：它的站位和战姬
/// </summary>
public class UIMemberAdjust : MonoBehaviour
{
    public int CurrentOrder;
    public string AutoID;
    public UIDirecter DirecterController;
}
