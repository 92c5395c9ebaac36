/*
 * Holds the welcome screen's fields: account name, selected server, and the start, switch-account
 * and switch-server buttons.
 */
using UnityEngine;

public class UIWelcomeScript : MonoBehaviour
{
    //用户名
    public UILabel lblusername;
    //服务器编号和名字
    public UILabel serverNo;
    public UILabel serverName;
    //开始游戏、切换账号、选择服务器
    public UIEventListener btnGameStart;
    public UIEventListener btnChangeUser;
    public UIEventListener btnChangeServer;
}
