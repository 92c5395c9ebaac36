/*
 * Chooses which skills a monster uses. SkillAi pairs the monster's AI events with its skill list
 * by position, and for each pair it checks the event's condition through canTrigger, rolls the
 * event's rate and checks a per-event use limit kept in the monster's skillTriggerTimes. Each pair
 * that passes adds its skill id to the result, and the MonsterAI table caps how many are added.
 * canTrigger reads the monster's HP, round and buffs, and the pet managers' lists through
 * existCurrentProperty and agentCountWithID.
 */
using UnityEngine;
using System.Collections.Generic;
//这里是怪物大师AI的类

public class MasterAIClass : ApplicationBase
{
    public static List<string> SetCurrentMasterSkillAI(Pet monster)
    {

        return SkillAi(monster);
    }

    /// <summary>
    /// 动作（技能）AI
    /// </summary>
    public static List<string> SkillAi(Pet monster)
    {
        string petID = monster.mAttribute.staticAttribute.pet_id;
        SystemStruct.Monster monsterStatistic = HashCenter.monster(petID);//个体
        List<string> skills = (List<string>)SystemConfig.MonsterSkill[petID];//该个体的技能列表
        string ai_id = monsterStatistic.monster_ai_id;//该个体的AI的ID
        // Every early exit returns this empty list, never null: when there is no skill list, when
        // the AI id is "0", or when the cap is 0 or less.
        List<string> strArray = new List<string>();
        if (skills == null)
            return strArray;
        if (ai_id == "0")
            return strArray;
        // The MonsterAI entry for this AI id is parsed as the cap on skills added per call; a
        // non-numeric entry throws FormatException.
        string ai_event_id = (string)SystemConfig.MonsterAI[ai_id];//该ID下的事件ID
        int max = int.Parse(ai_event_id);
        if (max <= 0)
            return strArray;
        int triggerTimes = 0;
        int index = -1;

        List<SystemStruct.MonsterAIEvent> aiEvents = HashCenter.skillAiEvents(ai_id);
        foreach (SystemStruct.MonsterAIEvent aiEvent in aiEvents)
        {
            index++;
            //开始遍历一套事件。指定次数的触发过程中。必须达到条件才能触发
            Debug.Log("--------------" + aiEvent.monster_ai_id + " " + aiEvent.skill_event_type + " " + aiEvent.event_rate + " " + aiEvent.event_times);
            if (index >= skills.Count) break;//如果次数大于技能的数量的时候我们直接退出检查
            string skill_id = skills[index];
            SystemStruct.SkillProperty skill = HashCenter.skill(skill_id);
            Debug.Log(skill.skill_id + " " + skill.skill_desc);
            // Ends the loop once max skills have been added in this call.
            if (triggerTimes >= max) break;

            //先判断是否是能够触发.因为只要事件达成就应该触发，
            //而不是ID判断是否可以触发
            bool bTrigger = canTrigger(aiEvent, monster);
            //然后判断概率
            bool bRand = false;
            int rate = int.Parse(aiEvent.event_rate);
            // The roll is drawn on every pass, even when the condition has already failed.
            // Random.Range with int bounds excludes 1001, so r runs from 0 to 1000: rate 300
            // passes for r 0 to 299, about 30%, and 1001 or more always passes.
            int r = Random.Range(0, 1001);
            if (rate <= 0)
            {
                bRand = false;
            }
            else
            {
                if (r < rate)
                {
                    bRand = true;
                }
            }
           bTrigger = (bTrigger && bRand) ? true : false;
            //判断触发
            if (!bTrigger)
                continue;
            //动作次数结算。是在当前战斗中哪个下标的事件触发， 判断是否可以放入技能技能
            //在判断技能条件过程中。哪个事件触发了就放入对应的技能。
            int limitTime = int.Parse(aiEvent.event_times);//0 无限 其它正整数为次数
            // The key joins the skill id and the event position, so one skill listed under two
            // events keeps separate counts; e.g. skill "105" at index 2 gives "1052". The counts
            // sit on the monster and are not reset here.
            string _key = skill_id + index.ToString();
            if (!monster.mAttribute.skillTriggerTimes.Contains(_key))
                monster.mAttribute.skillTriggerTimes.Add(_key, 0);
            int triggers = (int)monster.mAttribute.skillTriggerTimes[_key];
            // A limit of 2 still allows a use while the stored count is 1, then skips the event
            // once the count reaches 2.
            if (limitTime == 0)
            {
            }
            else if (triggers >= limitTime)
                continue;//正整数肯定是存在的。所以以此来判断
            triggerTimes += 1;//触发计数
                              //添加相对应的技能编号
            monster.mAttribute.skillTriggerTimes[_key] = triggers + 1;
            strArray.Add(skill_id);
        }
        return strArray;
    }
    /// <summary>
    /// 判断技能发动的条件
    /// </summary>
    static bool canTrigger(SystemStruct.MonsterAIEvent aiEvent, Pet monster)
    {
        bool bTrigger = false;
        string type = aiEvent.skill_event_type;//触发类型
        // Any unlisted event type returns false; what event_param means depends on
        // skill_event_type.
        switch (type)
        {
            case "0"://技能开始，必定发动          
                bTrigger = true;  //能触发
                break;
            case "1"://hp少于X%
                // Type 1 reads event_param in thousandths, so 300 becomes 0.3, and 30 HP of 100
                // triggers while 31 does not.
                float ht = float.Parse(aiEvent.event_param);
                ht = ht / 1000.0f;
                if (float.Parse(monster.mAttribute.HP.ToString()) / float.Parse(monster.mAttribute.MaxHP.ToString()) <= ht)
                {
                    bTrigger = true;
                }
                break;
            case "2"://hp少于X
                ht = float.Parse(aiEvent.event_param);
                if (float.Parse(monster.mAttribute.HP.ToString()) <= ht)
                {
                    bTrigger = true;
                }
                break;
            case "3":
                // Type 3 fires on every positive round that is a multiple of event_param, e.g. 3
                // fires on rounds 3, 6 and 9; a param of 0 makes % throw DivideByZeroException.
                int cont = int.Parse(aiEvent.event_param);
                if (monster.round % cont == 0 && monster.round != 0)
                {
                    bTrigger = true;
                }
                break;
            case "4":
                // Type 4 fires only on the single round equal to event_param and never on round 0.
                cont = int.Parse(aiEvent.event_param);
                if (monster.round == cont && monster.round != 0)
                {
                    bTrigger = true;
                }
                break;
            case "5":
                string state = aiEvent.event_param;
                foreach (SystemStruct.StateProperty prty in monster.mAttribute.BuffList)
                {
                    if (prty.state_id == state)
                    {
                        bTrigger = true;
                    }
                }
                break;
            case "6":
                // Type 6 fires if any pet from getMonsters has event_param as its main property.
                if (existCurrentProperty(aiEvent.event_param))
                    bTrigger = true;
                break;
            case "7":
                string id = aiEvent.event_param;
                // Type 7 fires while at most event_param_adt pets with pet id event_param exist,
                // so 0 means only when none exist. Type 9 is the reverse and needs at least that
                // many.
                int count = int.Parse(aiEvent.event_param_adt);
                int existNum = agentCountWithID(id);
                if (existNum <= count)
                {
                    bTrigger = true;
                }
                break;
            case "8":
                string nameId = aiEvent.event_param;
                //检查之前已经死亡的角色囊
                if (GetPetManager().GetPreviousDeathQueue().Contains(nameId))
                {
                    bTrigger = true;
                }
                break;
            case "9":
                string exsitId = aiEvent.event_param;
                count = int.Parse(aiEvent.event_param_adt);
                existNum = agentCountWithID(exsitId);
                if (existNum >= count)
                {
                    bTrigger = true;
                }
                break;
            default:
                break;
        }
        return bTrigger;
    }
    /// <summary>
    /// 检测是否含有该系怪
    /// </summary>
    /// <param name="property"></param>
    /// <returns></returns>
    static bool existCurrentProperty(string property)
    {
        List<Pet> monsters = GameController.instance.gameManager.petManager.getMonsters();//寻找怪物
        foreach (Pet p in monsters)
        {
            if (p.mAttribute.staticAttribute.main_property == property)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 检测该系怪物的数目
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    static int agentCountWithID(string id)
    {
        // Counts over getAll and skips null pets or pets without attributes, whereas
        // existCurrentProperty reads getMonsters and returns at the first match.
        int existNum = 0;
        List<Pet> monsters = ApplicationBase.GetPetManager().getAll();
        foreach (Pet p in monsters)
        {
            if (p == null || p.mAttribute == null)
                continue;
            if (p.mAttribute.staticAttribute.pet_id == id)
            {
                existNum += 1;
            }
        }
        return existNum;
    }

}
