/*
 * Instantiates a Resources prefab under an NGUI parent.
 */
using UnityEngine;

/// <summary>
/// 从 Resources 生成对象
/// </summary>
public static class ResourceCenter
{
    public static GameObject createUI(string resName, GameObject parent)
    {
        GameObject go = NGUITools.AddChild(parent, Resources.Load(resName) as GameObject);
        // The instance is named after the full resource path.
        go.name = resName;
        return go;
    }
}
