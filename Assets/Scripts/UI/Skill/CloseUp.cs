/*
 * Holds the data the battle fills in before a close-up plays: the model names of the attacker and
 * its targets, and the callback that resumes the fight.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 大招特写的基类：战斗放大招时生成特写，填好宠物、敌人的模型名和回调，特写播完后调用回调
/// </summary>
public class CloseUp : MonoBehaviour
{
	//放大招的宠物的模型名
	public string PetModelName;
	public string EnemyModelName;
	//被打的敌人的模型名，最多4个
	public List<string> EnemyModelNameQueue = new List<string>();
	//特写结束后战斗继续
	public System.Action callback;
}
