/*
 * Only holds references to the stage labels, buttons and drop grid, with no behaviour of its own.
 */
using UnityEngine;

/// <summary>
/// 远征关卡信息：关卡名、说明、掉落（Grid）、开始和关闭按钮，由 NebulaContoller 填写
/// </summary>
public class YZStageInfo : MonoBehaviour
{
    public UILabel lblstageName;
    public UILabel lblstageDesc;
    public UIEventListener btnClose;
    public UIEventListener btnGameStart;
    public GameObject Grid;
}
