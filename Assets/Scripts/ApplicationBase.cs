/*
 * Static battle helpers: one frees assets after a fight, the other reaches the battle's PetManager
 * through GameController.
 */
using UnityEngine;

/// <summary>
/// 战斗程序的基类
/// </summary>
public class ApplicationBase : MonoBehaviour
{
    //离开战斗后释放战斗用的资源
    public static void release()
    {
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    //战斗中的单位
    public static PetManager GetPetManager()
    {
        return GameController.instance.gameManager.petManager;
    }
}
