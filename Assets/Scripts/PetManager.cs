/*
 * Holds both sides' units for one battle; the getters return the live lists and queue, not copies.
 */
using System.Collections.Generic;

/// <summary>
/// 战斗中双方的单位
/// </summary>
public class PetManager
{
    //我方的战姬，按站位；阵亡的位置为 null
    public List<Pet> pets = new List<Pet>();
    //敌方的怪物
    public List<Pet> monsters = new List<Pet>();
    //之前阵亡的角色的 pet_id
    public Queue<string> previousDeathQueue = new Queue<string>();

    public List<Pet> getMonsters()
    {
        return monsters;
    }

    //双方全部的单位
    public List<Pet> getAll()
    {
        // Builds a new list with pets first, null slots included, then monsters.
        List<Pet> all = new List<Pet>(pets);
        all.AddRange(monsters);
        return all;
    }

    public Queue<string> GetPreviousDeathQueue()
    {
        return previousDeathQueue;
    }
}
