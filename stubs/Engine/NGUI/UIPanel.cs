// Stand-in for NGUI's UIPanel: keeps its depth and clipping region; draws nothing.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public int depth;
    public Vector2 clipOffset;
    public Vector4 baseClipRegion;

    public GameObject cachedGameObject { get { return gameObject; } }
}
