/*
 * Typed lookups into the SystemConfig tables by string ID.
 */
using System.Collections.Generic;

/// <summary>
/// 按ID查系统数据（SystemConfig 的表）
/// </summary>
public static class HashCenter
{
    //怪物的个体：pet_id → Monster
    public static SystemStruct.Monster monster(string petId)
    {
        return (SystemStruct.Monster)SystemConfig.MonsterTable[petId];
    }

    //AI的事件，按顺序；没有事件时为空
    public static List<SystemStruct.MonsterAIEvent> skillAiEvents(string aiId)
    {
        List<SystemStruct.MonsterAIEvent> events = SystemConfig.MonsterAIEventTable[aiId] as List<SystemStruct.MonsterAIEvent>;
        // A missing entry gives a new empty list on each call, which is not stored in the table,
        // so callers can loop without a null check.
        return events != null ? events : new List<SystemStruct.MonsterAIEvent>();
    }

    public static SystemStruct.SkillProperty skill(string skillId)
    {
        return (SystemStruct.SkillProperty)SystemConfig.SkillTable[skillId];
    }
}
