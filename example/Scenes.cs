// The host's two tables, the only stand-in for the missing scenes and prefabs: each scene's root objects (name, tag,
// the game's own scripts on it) and, for a prefab whose own script the game relies on without asking for it, that script.
using UnityEngine;

public static class Scenes
{
    public static void Register()
    {
        Engine.RegisterScene("Login",
            new SceneObject("UI Root", "UIParent"),
            new SceneObject("Main Camera", "MainCamera", typeof(Camera)));
        Engine.RegisterScene("Main",
            new SceneObject("UI Root", "UIParent"),
            new SceneObject("Main Camera", "MainCamera", typeof(Camera)));
        Engine.RegisterScene("Fight",
            new SceneObject("UI Root", "UIParent"),
            new SceneObject("Main Camera", "MainCamera", typeof(Camera)));
    }
}
