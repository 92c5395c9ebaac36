/*
 * Sets localized texts on the login screen at Start. The switch-button label is always set. The
 * account and password labels are set only when they are null or empty, so text already placed on
 * them is kept.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class UILoginScript : MonoBehaviour
{

    public UIInput txtUserName;
    public UIInput txtPassword;
    public UIToggle isSaveLoginInfo;
    public UIEventListener forgotPassword;
    public UIEventListener btnRegister;
    public UIEventListener btnLogin;
    public UIEventListener btnRushLogin;
    public UILabel CHange;//切换界面按钮文本
    public UILabel Zhanhao;//账号
    public UILabel Mima;//密码
    // Use this for initialization
    void Start()
    {
        CHange.text = ChineseConfig.LoginLbl[UIClass.LanguangType][0];
        if (Zhanhao.text == null|| Zhanhao.text == string.Empty)
        {
            Zhanhao.text = ChineseConfig.LoginLbl[UIClass.LanguangType][2];
        }
        if (Mima.text == null || Mima.text == string.Empty)
        {
            Mima.text = ChineseConfig.LoginLbl[UIClass.LanguangType][3];
        }
        
    }


}
