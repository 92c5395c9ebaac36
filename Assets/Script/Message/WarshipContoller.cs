/*
 * Expedition fleet panel that, on each enable, counts how far the player has cleared the
 * expedition maps.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 远征舰队界面
/// </summary>
public class WarshipContoller : MonoBehaviour
{
    public static WarshipContoller Instance;

    void Awake()
    {
        Instance = this;
    }

    //选中的舰队页，舰队号 = 1000 + currentSelectTab
    public int currentSelectTab = 1;
    //远征已通过的关卡数
    public int lastStageCount;
    //出战的队伍号
    public int userLastSelectTeamNo = 1;

    void OnEnable()
    {
        //通关记录里远征地图（map_type "6"）从头连续通过的关卡数
        lastStageCount = 0;
        foreach (SystemStruct.World world in SystemConfig.WorldTable.Values)
        {
            if (world.map_type == "6")
            {
                foreach (SystemStruct.Stage stage in (List<SystemStruct.Stage>)SystemConfig.StageTable[world.map_id])
                {
                    if (!PlayerConfig.StageHistory.ContainsKey(stage.stage_id))
                    {
                        // Only the leading run of cleared stages counts: with stages A, B and C
                        // and only A and C cleared, the map adds 1. The counts from every map of
                        // type "6" are summed.
                        break;
                    }
                    lastStageCount++;
                }
            }
        }
    }
}
