/// <summary>
/// 战斗的管理
/// </summary>
public class GameManager
{
    //双方的单位
    public PetManager petManager = new PetManager();
}
