/// <summary>
/// 战斗里的一个单位（战姬或怪物）；不是 SystemStruct.Pet（配置）也不是 PlayerStruct.Pet（玩家的战姬）
/// 成员随战斗场景加入
/// </summary>
public class Pet
{
    //单位的属性
    public PetAttribute mAttribute;
    //战斗进行到的回合
    public int round;
}
