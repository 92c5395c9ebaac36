/// <summary>
/// 战斗里的一个单位（战姬或怪物）；不是 SystemStruct.Pet（配置）也不是 PlayerStruct.Pet（玩家的战姬）
/// 成员随战斗场景加入
/// </summary>
public class Pet
{
}
