/*
 * Holds one shared Sim instance. Its helpers add components on demand, search a hierarchy by tag,
 * and toggle objects while ignoring null.
 */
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
            // Never returns null, because a missing component is added.
            return c != null ? c : t.gameObject.AddComponent<T>();
        }

        public T addCompontent<T>(Transform t) where T : Component
        {
            // Adds a component even when one already exists, so a second copy can result.
            return t.gameObject.AddComponent<T>();
        }

        //在所有子孙里找第一个带这个tag的
        public Transform deepSearchChildWithTag(Transform root, string tag)
        {
            // Searches depth-first, so each child's whole subtree is checked before its next
            // sibling; root itself is never tested.
            foreach (Transform child in root)
            {
                if (child.CompareTag(tag))
                    return child;
                Transform found = deepSearchChildWithTag(child, tag);
                if (found != null)
                    return found;
            }
            return null;
        }

        //模型上没有的特效就不管
        public void disable(Transform t)
        {
            if (t != null)
                t.gameObject.SetActive(false);
        }

        public void enable(Transform t)
        {
            if (t != null)
                t.gameObject.SetActive(true);
        }
    }
}
