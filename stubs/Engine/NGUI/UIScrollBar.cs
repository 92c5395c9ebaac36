// Stand-in for NGUI's UIScrollBar: keeps its bar size; draws nothing.
using UnityEngine;

public class UIScrollBar : MonoBehaviour
{
    public float barSize = 1f;
}
