/*
 * Destroys a UI object and, when asked, unloads assets that nothing references any more.
 */
using UnityEngine;

public static class MemoryManager
{
    //销毁界面，需要时释放没用的资源
    public static void release(GameObject go, bool unloadAssets)
    {
        Object.Destroy(go);
        if (unloadAssets)
        {
            Resources.UnloadUnusedAssets();
        }
    }
}
