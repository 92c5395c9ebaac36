// Stand-in for NGUI's SpringPosition: the game only holds it as a field.
using UnityEngine;

public class SpringPosition : MonoBehaviour
{
}
