// The host's two tables, the only stand-in for the missing scenes and prefabs: each scene's root objects (name, tag,
// the game's own scripts on it) and, for a prefab whose own script the game relies on without asking for it, that script.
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
            new SceneObject("Main Camera", "MainCamera", typeof(Camera)));
        Engine.RegisterScene("Fight",
            new SceneObject("UIRoot", "UIParent"),
            new SceneObject("Main Camera", "MainCamera", typeof(Camera)));

        Engine.RegisterPrefab("Music", typeof(MusicController));
        Engine.RegisterPrefab("UILoadingClose", typeof(UILoading));
        Engine.RegisterPrefab("NetError", typeof(WebError));
        Engine.RegisterPrefab("OnlineAwardPanel", typeof(OnlineAwardControlls));
        Engine.RegisterPrefab("Shop", typeof(Shop));
        Engine.RegisterPrefab("UIGuanQiaPanelAct", typeof(UIGuanQiaAct));
        Engine.RegisterPrefab("UIHirelingPanel", typeof(UIHirelingScript));
        Engine.RegisterPrefab("BlackShop", typeof(BlackShopController));
        Engine.RegisterPrefab("UILotteryPanel", typeof(LotteryController));
        // the panels' arrays of buttons and places, as the prefabs hold them
        Engine.RegisterElements("allactstageitem", "stage1", "stage2", "stage3", "stage4");
        Engine.RegisterElements("lbldiffi", "lbldiffi1", "lbldiffi2", "lbldiffi3", "lbldiffi4");
        Engine.RegisterElements("lblStageName", "lblStageName1", "lblStageName2", "lblStageName3", "lblStageName4");
        Engine.RegisterElements("RandomGaunqias", "Random1", "Random2", "Random3");
        Engine.RegisterElements("BossPlace", "BossPlace1", "BossPlace2", "BossPlace3");
        Engine.RegisterElements("BossDi", "BossDi1", "BossDi2", "BossDi3");
        Engine.RegisterElements("BossBg", "BossBg1", "BossBg2", "BossBg3");
        Engine.RegisterElements("TeamId", "1", "2", "3", "4");
        Engine.RegisterElements("btnTeam", "btnTeam1", "btnTeam2", "btnTeam3", "btnTeam4");
        Engine.RegisterElements("EventListeners", "market_btn", "shangren_btn", "dalao_btn", "Shop_btn");
        Engine.RegisterElements("btnCanGet", "1", "2");
        Engine.RegisterChildren("BlackShop", "ScrollView/grid");
        Engine.RegisterWithout("act", typeof(UIEventListener));
    }
}
