// Stand-in for NGUI's UIButton: the game only holds it as a field.
using UnityEngine;

public class UIButton : MonoBehaviour
{
}
