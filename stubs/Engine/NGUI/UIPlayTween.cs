// Stand-in for NGUI's UIPlayTween: the game only holds it as a field.
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
}
