// The host's two tables, the only stand-in for the missing scenes and prefabs: each scene's root objects (name, tag,
// the game's own scripts on it) and, for a prefab whose own script the game relies on without asking for it, that script.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Scenes
{
    public static void Register()
    {
        Engine.RegisterScene("Login",
            new SceneObject("UIRoot", "UIParent", typeof(LoginController)),
            new SceneObject("UIGlobleController", "UIGlobleController"),
            new SceneObject("Main Camera", "MainCamera", typeof(Camera)));
        Engine.RegisterScene("Main",
            new SceneObject("UIRoot", "UIParent", typeof(MainSceneContoller))
            {
                Names = { ["btnNiudan"] = "btnNiuDan", ["btnactivity"] = "btnActivity", ["currentPanel"] = null, ["UniWebViewObject"] = null }
            },
            new SceneObject("Main Camera", "MainCamera", typeof(Camera)),
            new SceneObject("WindowsCauth", null, typeof(WindowsCauthControls)));
        Engine.RegisterScene("ModelCheckScene",
            new SceneObject("UIRoot", "UIParent", typeof(ModelCheckScene))
            {
                Children = { "panel/btnPrevious", "panel/btnNext", "panel/btnAttack", "panel/btnMove", "panel/btnBeaten", "panel/btnWin" }
            },
            new SceneObject("Main Camera", "MainCamera", typeof(Camera)));
        Engine.RegisterScene("Fight",
            new SceneObject("UIRoot", "UIParent"),
            new SceneObject("Main Camera", "MainCamera", typeof(Camera)));

        Engine.RegisterPrefab("Music", typeof(MusicController));
        Engine.RegisterPrefab("UILoadingClose", typeof(UILoading));
        Engine.RegisterPrefab("NetError", typeof(WebError));
        Engine.RegisterPrefab("OnlineAwardPanel", typeof(OnlineAwardControlls));
        Engine.RegisterPrefab("PaiHangBangPanel", typeof(PaiHangBangController));
        Engine.RegisterNames(typeof(PaiHangBangController), new Dictionary<string, string> { ["btnBang"] = "Bang1,Bang2,Bang3,Bang4,Bang5,Bang6,Bang7,Bang8,Bang9,Bang10" });
        // a ranking row's figures are under the group of their board, which Bind shows alone
        Engine.RegisterNames(typeof(AllPaiHangBangItems), new Dictionary<string, string>
        {
            ["Pve_DuizhanNums"] = "List_Pve/Pve_DuizhanNums", ["Pve_Shenglv"] = "List_Pve/Pve_Shenglv", ["Pvp_ChangeThings"] = "List_pvp/Pvp_ChangeThings",
            ["Pvp_ShengLv"] = "List_pvp/Pvp_ShengLv", ["Pvp_Rank"] = "List_pvp/Pvp_Rank", ["Pvp_duanwei"] = "List_pvp/Pvp_duanwei",
            ["Stars_changeThings"] = "List_zhandouli/Stars_changeThings", ["FuBen_Stars"] = "List_fuben/FuBen_Stars",
            ["FuBen_GuanQiaNums"] = "List_fuben/FuBen_GuanQiaNums", ["FuBen_VipLevel"] = "List_fuben/FuBen_VipLevel",
            ["YuanZ_VipLevel"] = "List_yuanzheng/YuanZ_VipLevel", ["YuanZ_GuanQiaNum"] = "List_yuanzheng/YuanZ_GuanQiaNum"
        });
        Engine.RegisterPrefab("Skill005", typeof(Skill005));
        Engine.RegisterPrefab("Skill006", typeof(Skill006));
        Engine.RegisterPrefab("Shop", typeof(Shop), typeof(Shopping));
        Engine.RegisterPrefab("ActivityShowPanel", typeof(ActivityShowPanel));
        Engine.RegisterPrefab("AwardPrefab", typeof(AwardCtrl));
        Engine.RegisterPrefab("YuanZhengPanel", typeof(WarshipContoller), typeof(NebulaContoller));
        Engine.RegisterNames(typeof(AwardCtrl), new Dictionary<string, string> { ["btnList"] = "richang_btn,renwu_btn,chengjiu_btn,huodong_btn,collect_btn" });
        Engine.RegisterNames(typeof(Shopping), new Dictionary<string, string>
        {
            ["Butns"] = "TeQuanBtn,ChongZhiBtn,Next/NextPage,Pre/PrePage",
            ["vipShowFirst"] = "vipShowFirst0,vipShowFirst1,vipShowFirst2", ["vipShowSecond"] = "vipShowSecond0,vipShowSecond1,vipShowSecond2"
        });
        Engine.RegisterPrefab("WagnerLibraryPanel", typeof(WargnerLibraryPanelControlls), typeof(UIPetTeamControlls));
        Engine.RegisterPrefab("MemberLongDetail", typeof(UIDragScrollView));
        Engine.RegisterPrefab("PetDetailPanel", typeof(UIPetDetailPanelController));
        Engine.RegisterPrefab("BattleFrame", typeof(PVEContoller));
        Engine.RegisterPrefab("LadderMatchPanel", typeof(LadderMatchController));
        // the tabs, team buttons, seats and lock icons the team panels switch on by name
        Engine.RegisterNames(typeof(WargnerLibraryPanelControlls), new Dictionary<string, string>
        {
            ["btn_biaoqian"] = "team_btn,pet_btn,depot_btn,icon_btn", ["biaoqian_BG"] = "team_bg,pet_bg,depot_bg", ["biaoqian_Name"] = "team_name,pet_name,depot_name"
        });
        var team = new Dictionary<string, string>
        {
            ["Btn_ChangeTeam"] = "Team1,Team2,Team3,Team4", ["RepacePetLIst"] = "UIPetMakeUpTeam/ScrollView/RepacePetLIst",
            ["UIPetMakeUpTeam"] = "-UIPetMakeUpTeam", ["UIpetmakeZZ"] = "-UIpetmakeZZ", ["LeaderSkillShow"] = "-LeaderSkillShow",
            ["LeaderShow"] = "-LeaderShow", ["SaveTeamChange"] = "-SaveTeamChange", ["UIAdjustPanel"] = "-UIAdjustPanel",
            ["Btn_CloseAdjust"] = "UIAdjustPanel/cancle_btn,UIAdjustPanel/adjust_btn", ["AdjustPetsList"] = "UIAdjustPanel/AdjustPetsList",
            ["AdjustSeats"] = string.Join(",", new[] { 1, 2, 3, 4, 5, 6, 7, 8 }.Select(i => "=UIAdjustPanel/Seat" + i)),
            ["posLockIcon"] = "UIAdjustPanel/Seat7/0,UIAdjustPanel/Seat6/1,UIAdjustPanel/Seat5/2"
        };
        Engine.RegisterNames(typeof(PveTeamChangeControlls), team);
        // in the library, the team tab's own objects are under its page
        team = new Dictionary<string, string>(team) { ["Btn_ChangeTeam"] = "TeamPetPal/Team1,TeamPetPal/Team2,TeamPetPal/Team3,TeamPetPal/Team4" };
        foreach (string page in new[] { "PetTeamList", "TeamFight", "PlayerLadder", "Btn_ZhanWei" }) team[page] = "TeamPetPal/" + page;
        Engine.RegisterNames(typeof(UIPetTeamControlls), team);
        Engine.RegisterNames(typeof(PVEContoller), new Dictionary<string, string> { ["TeamChange"] = "TeamChangePanel/TeamChange" });
        Engine.RegisterNames(typeof(LadderMatchController), new Dictionary<string, string> { ["TeamChange"] = "TeamChangePanel/TeamChange" });
        Engine.RegisterPrefab("UIGuanQiaPanelAct", typeof(UIGuanQiaAct));
        Engine.RegisterPrefab("UIHirelingPanel", typeof(UIHirelingScript));
        Engine.RegisterPrefab("BlackShop", typeof(BlackShopController));
        Engine.RegisterPrefab("UILotteryPanel", typeof(LotteryController));
        // the activity, boss, hireling, black-market and lottery panels' arrays of buttons and places, as the prefabs hold them
        Engine.RegisterNames(typeof(ActStageContoller), new Dictionary<string, string>
        {
            ["allactstageitem"] = "stage1,stage2,stage3,stage4", ["lbldiffi"] = "lbldiffi1,lbldiffi2,lbldiffi3,lbldiffi4",
            ["lblStageName"] = "lblStageName1,lblStageName2,lblStageName3,lblStageName4", ["RandomGaunqias"] = "Random1,Random2,Random3",
            ["BossPlace"] = "BossPlace1,BossPlace2,BossPlace3", ["BossDi"] = "BossDi1,BossDi2,BossDi3", ["BossBg"] = "BossBg1,BossBg2,BossBg3"
        });
        Engine.RegisterNames(typeof(BossTiaoZhanControlls), new Dictionary<string, string> { ["TeamId"] = "1,2,3,4" });
        Engine.RegisterNames(typeof(UIHirelingScript), new Dictionary<string, string> { ["btnTeam"] = "btnTeam1,btnTeam2,btnTeam3,btnTeam4" });
        Engine.RegisterNames(typeof(BlackShopController), new Dictionary<string, string> { ["EventListeners"] = "market_btn,shangren_btn,dalao_btn,Shop_btn" });
        Engine.RegisterNames(typeof(LotteryController), new Dictionary<string, string> { ["btnCanGet"] = "1,2" });
        Engine.RegisterChildren("BlackShop", "ScrollView/grid");
        Engine.RegisterWithout("act", typeof(UIEventListener));
    }
}
