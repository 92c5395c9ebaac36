// Stand-in for NGUI's NGUITools: adding a prefab copy as a child, activating, destroying and setting layers.
using UnityEngine;

public static class NGUITools
{
    // Instantiates prefab under parent with local position zero, no rotation, scale one and the parent's layer.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab) as GameObject;
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    public static void SetActive(GameObject go, bool state)
    {
        if (go != null) go.SetActive(state);
    }

    public static void Destroy(Object obj)
    {
        if (obj != null) Object.Destroy(obj);
    }

    // Sets the layer of go and of everything below it.
    public static void SetLayer(GameObject go, int layer)
    {
        go.layer = layer;
        foreach (Transform child in go.transform) SetLayer(child.gameObject, layer);
    }
}
