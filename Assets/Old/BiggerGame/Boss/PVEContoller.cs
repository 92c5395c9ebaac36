/*
 * Arena panel that shows the chosen arena team and opens team formation for it, unless a pending
 * ladder request makes it replace itself with the ladder match panel at start. The team index is
 * read from PlayerPrefs under the user id plus "PVESElectTeamNO" and shown one-based.
 * TeamMemberNames is static and also used by the ladder panel.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 竞技场（PVE）面板（主界面的 BattleFrame）：出战队伍，换队伍打开队伍编成（PveTeamChangeControlls.FirstShow）
/// </summary>
public class PVEContoller : MonoBehaviour
{
    public static PVEContoller Instance;
    public UIEventListener btnClose;
    public UIEventListener btnChangeTeam;
    //队伍编成在 TeamChangePanel 下，关闭时它隐藏 TeamChangePanel
    public GameObject TeamChangePanel;
    public PveTeamChangeControlls TeamChange;
    public UILabel lblTeamNo;
    public UILabel lblTeamMember;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        //活动要求打开天梯（UIClass.NeedOpenPvp）：换成天梯匹配面板；NeedOpenPve 留在竞技场
        if (UIClass.NeedOpenPvp)
        {
            // The flag is cleared first, so the next arena panel opens normally instead of
            // redirecting again.
            UIClass.NeedOpenPvp = false;
            // The ladder panel is created under the same parent and recorded as the main scene's
            // current panel before this one is destroyed; the return skips the arena setup.
            MainSceneContoller.Instance.currentPanel = NGUITools.AddChild(transform.parent.gameObject, NetworkResources.GetInstance().UIBundle.Load("LadderMatchPanel") as GameObject);
            Destroy(gameObject);
            return;
        }
        UIClass.NeedOpenPve = false;
        btnChangeTeam.onClick = ShowTeamChange;
        NGUITools.SetActive(TeamChangePanel, false);
        BindDefaultTeamInfo();
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// 显示选中的出战队伍（PlayerPrefs 里是 0 开始的序号）
    /// </summary>
    public void BindDefaultTeamInfo()
    {
        int teamNo = PlayerPrefs.GetInt(PlayerConfig.UserBasic.user_id + "PVESElectTeamNO", 0) + 1;
        lblTeamNo.text = teamNo.ToString();
        lblTeamMember.text = TeamMemberNames(teamNo);
        // The close handler is wired here rather than in Start, so closing works only after this
        // method has run.
        btnClose.onClick = Close;
    }

    //队伍里战姬的名字，队长在前
    public static string TeamMemberNames(int teamNo)
    {
        List<string> names = new List<string>();
        // Teams are keyed by the team number as a string; a missing key or a value of another type
        // gives null, and the result is an empty string.
        List<PlayerStruct.PetTeam> team = PlayerConfig.UserPetTeamList[teamNo.ToString()] as List<PlayerStruct.PetTeam>;
        if (team != null)
        {
            foreach (PlayerStruct.PetTeam pt in team)
            {
                string name = GlobalPetsController.GetCurrentPetDetail((PlayerStruct.Pet)PlayerConfig.UserPetList[pt.AutoPetID]).Name;
                // A leader goes to the front and other members are appended: A, B (Leader "1"), C
                // give "B,A,C".
                names.Insert(pt.Leader == "1" ? 0 : names.Count, name);
            }
        }
        return string.Join(",", names.ToArray());
    }

    void ShowTeamChange(GameObject go)
    {
        NGUITools.SetActive(TeamChangePanel, true);
        TeamChange.FirstShow(PlayerPrefs.GetInt(PlayerConfig.UserBasic.user_id + "PVESElectTeamNO", 0) + 1);
    }

    //回到主界面
    void Close(GameObject go)
    {
        MainSceneContoller.Instance.MainReturn();
    }
}
