// Stand-in for NGUI's UIInput: keeps the typed value, the input type and whether it is selected; draws nothing.
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public enum InputType { Standard, AutoCorrect, Password }

    public string value = "";
    public InputType inputType = InputType.Standard;
    public bool isSelected;
}
