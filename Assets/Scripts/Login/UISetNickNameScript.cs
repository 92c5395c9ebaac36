/*
 * Holds the nickname screen's widgets. Start renames the gender buttons to "man" and "woman" so
 * click handlers can tell them apart by name, and hides the nickname panel until a gender is
 * chosen.
 */
using UnityEngine;

public class UISetNickNameScript : MonoBehaviour
{
    public UIInput inputNickName;
    //选择性别后显示的昵称面板
    public GameObject nicknamePanel;
    public GameObject manbg;
    public GameObject womanbg;
    //按钮名字为 man 的是男性
    public UIEventListener btnSelectMan;
    public UIEventListener btnSelectWoMan;
    public UIEventListener btnSumbit;
    public UIEventListener btnRandomName;
    //是否由外部监听按钮
    public bool isotherListen;

    void Start()
    {
        btnSelectMan.gameObject.name = "man";
        btnSelectWoMan.gameObject.name = "woman";
        NGUITools.SetActive(nicknamePanel, false);
    }
}
