using UnityEngine;

/// <summary>
/// 远征舰队界面
/// </summary>
public class WarshipContoller : MonoBehaviour
{
    public static WarshipContoller Instance;

    void Awake()
    {
        Instance = this;
    }
}
