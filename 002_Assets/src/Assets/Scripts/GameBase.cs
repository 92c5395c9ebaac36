using UnityEngine;

/// <summary>
/// 游戏脚本的基类，sim 是常用的组件工具
/// </summary>
public class GameBase : MonoBehaviour
{
    public static Sim sim = new Sim();

    public class Sim
    {
        //取组件，没有就添加
        public T safeGetCompontent<T>(Transform t) where T : Component
        {
            T c = t.GetComponent<T>();
            return c != null ? c : t.gameObject.AddComponent<T>();
        }

        public T addCompontent<T>(Transform t) where T : Component
        {
            return t.gameObject.AddComponent<T>();
        }
    }
}
