/*
 * Switches to the Fight scene by name, replacing the current scene.
 */
using UnityEngine;

public static class SceneController
{
    //进入战斗场景
    public static void enterFight()
    {
        Application.LoadLevel("Fight");
    }
}
