using System.Collections.Generic;

/// <summary>
/// 关卡地图的配置：主线关卡和远征关卡
/// </summary>
public class StageConfigXML
{
    public List<SystemStruct.StageMapConfig> list = new List<SystemStruct.StageMapConfig>();
    public List<SystemStruct.StageMapConfig> yzlist = new List<SystemStruct.StageMapConfig>();
}
