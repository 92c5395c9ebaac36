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
            // the seats in two rows of four, half a unit apart: a model dropped within 0.18 of a seat lands on it
            ["AdjustSeats"] = string.Join(",", new[] { 1, 2, 3, 4, 5, 6, 7, 8 }.Select(i => "=UIAdjustPanel/Seat" + i + "@" + new[] { "-0.75", "-0.25", "0.25", "0.75" }[(i - 1) % 4] + (i < 5 ? " 0.25" : " -0.25"))),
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
        // each world's view starts hidden and holds its own objects: hallo (Hallo), nohallo (gold, material: the stage tiles,
        // hidden until used, hold their labels), boss, RandomTiaozhanObj (random), BossTiaozhanObj (boss challenge)
        Engine.RegisterNames(typeof(ActStageContoller), new Dictionary<string, string>
        {
            ["allactstageitem"] = "-stage1,-stage2,-stage3,-stage4", ["lbldiffi"] = "stage1/lbldiffi1,stage2/lbldiffi2,stage3/lbldiffi3,stage4/lbldiffi4",
            ["lblStageName"] = "stage1/lblStageName1,stage2/lblStageName2,stage3/lblStageName3,stage4/lblStageName4",
            ["hallo"] = "-hallo", ["btnHallo"] = "hallo/btnHallo", ["hallomove"] = "hallo/hallomove", ["lblHalloDiff"] = "hallo/lblHalloDiff",
            ["lblHalloName"] = "hallo/lblHalloName", ["nohallo"] = "-nohallo", ["lastcailiaojudian"] = "nohallo/lastcailiaojudian",
            ["jinbijudian3"] = "nohallo/jinbijudian3", ["jinbijudian4"] = "nohallo/jinbijudian4", ["boss"] = "-boss", ["btnBoss"] = "boss/btnBoss",
            ["lblBossTitle"] = "boss/lblBossTitle", ["lblBossStagename"] = "boss/lblBossStagename", ["RandomTiaozhanObj"] = "-RandomTiaozhanObj",
            ["Random_Times"] = "RandomTiaozhanObj/Random_Times", ["RandomTips"] = "RandomTiaozhanObj/RandomTips",
            ["RandomGaunqias"] = "RandomTiaozhanObj/Random1,RandomTiaozhanObj/Random2,RandomTiaozhanObj/Random3", ["BossTiaozhanObj"] = "-BossTiaozhanObj",
            ["FightTimes"] = "BossTiaozhanObj/FightTimes", ["Btn_BossShow"] = "BossTiaozhanObj/Btn_BossShow", ["BossPlace"] = "BossTiaozhanObj/BossPlace1,BossTiaozhanObj/BossPlace2,BossTiaozhanObj/BossPlace3",
            ["BossDi"] = "BossTiaozhanObj/BossDi1,BossTiaozhanObj/BossDi2,BossTiaozhanObj/BossDi3", ["BossBg"] = "BossTiaozhanObj/BossBg1,BossTiaozhanObj/BossBg2,BossTiaozhanObj/BossBg3"
        });
        Engine.RegisterNames(typeof(BossTiaoZhanControlls), new Dictionary<string, string> { ["TeamId"] = "1,2,3,4" });
        Engine.RegisterNames(typeof(UIHirelingScript), new Dictionary<string, string> { ["btnTeam"] = "btnTeam1,btnTeam2,btnTeam3,btnTeam4" });
        Engine.RegisterNames(typeof(BlackShopController), new Dictionary<string, string> { ["EventListeners"] = "market_btn,shangren_btn,dalao_btn,Shop_btn" });
        Engine.RegisterNames(typeof(LotteryController), new Dictionary<string, string> { ["btnCanGet"] = "1,2" });
        Engine.RegisterChildren("BlackShop", "ScrollView/grid");
        Engine.RegisterWithout("act", typeof(UIEventListener));
        // the move arrows (bits 1 to 128), the position markers (seats 1 to 8), the pet warehouse's sort entries (the seventh
        // cancels), the gem demo's buttons, a task row's claim button (hidden until the task is done), the captain choice's
        // buttons (shown once a girl is chosen)
        Engine.RegisterNames(typeof(UIDirecter), new Dictionary<string, string> { ["DirectorTag"] = "arrow1,arrow2,arrow3,arrow4,arrow5,arrow6,arrow7,arrow8" });
        Engine.RegisterNames(typeof(UIMemberAdjust), new Dictionary<string, string> { ["DirecterController"] = null });
        Engine.RegisterNames(typeof(UIStations), new Dictionary<string, string> { ["StationsTag"] = "Station1,Station2,Station3,Station4,Station5,Station6,Station7,Station8" });
        Engine.RegisterNames(typeof(UIPetWarehouseSort), new Dictionary<string, string> { ["SortEventHandle"] = "sort1,sort2,sort3,sort4,sort5,sort6,cancel" });
        Engine.RegisterNames(typeof(AvailableAward), new Dictionary<string, string> { ["Butns"] = "gem1,gem2,gem3,gem4,gem5,Close" });
        Engine.RegisterNames(typeof(AwardShow), new Dictionary<string, string> { ["getBtn"] = "-getBtn", ["btnGetItem"] = "getBtn/btnGetItem" });
        Engine.RegisterNames(typeof(UISelectGirlScript), new Dictionary<string, string> { ["btnBack"] = "-btnBack", ["btnSelect"] = "-btnSelect" });
    }
}
