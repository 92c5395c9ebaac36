/*
 * Holds one battle unit's attributes: the config entry it came from, current and maximum HP,
 * active states, and AI trigger counts for the battle, keyed by skill ID plus event index.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 战斗单位的属性：配置表里的静态属性，和战斗中变化的数值
/// </summary>
public class PetAttribute
{
    //配置表里的属性（pet_id, main_property ...）
    public SystemStruct.Pet staticAttribute;
    public int HP;
    public int MaxHP;
    //身上的状态
    public List<SystemStruct.StateProperty> BuffList = new List<SystemStruct.StateProperty>();
    //本场战斗里AI事件触发的次数：技能ID+事件下标 → 次数
    public Hashtable skillTriggerTimes = new Hashtable();
}
