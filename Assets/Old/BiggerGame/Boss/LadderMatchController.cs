/*
 * Shows the ladder match panel's selected team number and member names, and opens the shared
 * team-formation view for that team. The team index is kept in PlayerPrefs under the user id plus
 * "LadderTeamID". Start wires the buttons, hides the formation panel and fills the labels. Each
 * frame, Update rebinds the labels once the formation panel is hidden and the stored team no
 * longer matches the label.
 */
using UnityEngine;

/// <summary>
/// 天梯匹配面板：出战队伍，换队伍打开队伍编成（PveTeamChangeControlls.FirstShow）
/// </summary>
public class LadderMatchController : MonoBehaviour
{
    public static LadderMatchController Instance;
    public UIEventListener Btn_close;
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
        btnChangeTeam.onClick = ShowTeamChange;
        Btn_close.onClick = Close;
        NGUITools.SetActive(TeamChangePanel, false);
        BindTeamInfo();
    }

    void Update()
    {
        //队伍编成关闭后显示选中的队伍
        if (!TeamChangePanel.activeSelf && lblTeamNo.text != TeamNo().ToString())
        {
            BindTeamInfo();
        }
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    int TeamNo()
    {
        // PlayerPrefs holds a zero-based index that defaults to 0, so a stored 2 gives team 3 and
        // no stored value gives team 1.
        return PlayerPrefs.GetInt(PlayerConfig.UserBasic.user_id + "LadderTeamID", 0) + 1;
    }

    void BindTeamInfo()
    {
        lblTeamNo.text = TeamNo().ToString();
        lblTeamMember.text = PVEContoller.TeamMemberNames(TeamNo());
    }

    void ShowTeamChange(GameObject go)
    {
        NGUITools.SetActive(TeamChangePanel, true);
        TeamChange.FirstShow(TeamNo());
    }

    void Close(GameObject go)
    {
        Destroy(gameObject);
    }
}
