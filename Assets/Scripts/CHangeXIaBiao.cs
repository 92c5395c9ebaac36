using UnityEngine;

/// <summary>
/// 队伍里的空位（预设 EmptyMember）
/// </summary>
public class CHangeXIaBiao : MonoBehaviour
{
    /// <summary>
    /// Public so the sprite can be assigned on the EmptyMember prefab.
    /// </summary>
    public UISprite XiaBiao;
}
