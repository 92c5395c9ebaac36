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
        Engine.RegisterPrefab("Skill005", typeof(Skill005));
        Engine.RegisterPrefab("Skill006", typeof(Skill006));
        Engine.RegisterPrefab("Shop", typeof(Shop), typeof(Shopping));
        Engine.RegisterPrefab("ActivityShowPanel", typeof(ActivityShowPanel));
        Engine.RegisterPrefab("AwardPrefab", typeof(AwardCtrl));
        Engine.RegisterPrefab("YuanZhengPanel", typeof(WarshipContoller), typeof(NebulaContoller));
        Engine.RegisterElements(typeof(AwardCtrl), "btnList", "richang_btn", "renwu_btn", "chengjiu_btn", "huodong_btn", "collect_btn");
        Engine.RegisterElements(typeof(Shopping), "Butns", "TeQuanBtn", "ChongZhiBtn", "Next/NextPage", "Pre/PrePage");
        Engine.RegisterElements(typeof(Shopping), "vipShowFirst", "vipShowFirst0", "vipShowFirst1", "vipShowFirst2");
        Engine.RegisterElements(typeof(Shopping), "vipShowSecond", "vipShowSecond0", "vipShowSecond1", "vipShowSecond2");
    }
}
