/*
 * Instance points at the latest live controller. In the Login scene, each Callback plays the next
 * of the three login steps while Step is 0. Start makes the first call for new players, and each
 * later call advances one step.
 */
using UnityEngine;

/// <summary>
/// 新手引导：Step 是服务器记录的新手进度，localStep 是当前进度里的小步骤
/// 登录场景里依次播放开场、创建角色、选择队长，由 LoginController.PlayController 执行
/// </summary>
public class NewbieController : MonoBehaviour
{
    public static NewbieController Instance;

    public int Step;
    public int localStep;
    //战斗里的存盘点
    public int FightStep;

    //登录场景里新手的步骤
    static readonly SystemStruct.NewbieState[] LoginSteps = new SystemStruct.NewbieState[]
    {
        SystemStruct.NewbieState.PlayMovie,
        SystemStruct.NewbieState.SelectSex,
        SystemStruct.NewbieState.SelectCaptain
    };

    void Awake()
    {
        Instance = this;
        Step = PlayerConfig.UserBasic.newbie_state;
        localStep = 0;
    }

    void Start()
    {
        //新玩家从开场开始
        if (Application.loadedLevelName == "Login" && Step == 0)
        {
            Callback();
        }
    }

    void OnDestroy()
    {
        // Cleared only if it still points here, so a newer controller's reference survives.
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// 当前步骤完成，进入下一步
    /// </summary>
    public void Callback()
    {
        if (Application.loadedLevelName == "Login")
        {
            if (Step == 0 && localStep < LoginSteps.Length)
            {
                // localStep 0 plays PlayMovie and becomes 1; after SelectCaptain it is 3, and
                // further calls do nothing.
                LoginController.instance.PlayController(LoginSteps[localStep++]);
            }
        }
    }
}
