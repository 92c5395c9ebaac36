/*
 * ShowStage is a click handler: the clicked button's name is the map ID, stored as text here and
 * as a number in UIClass.CurrentMapID.
 */
using UnityEngine;

/// <summary>
/// 世界地图：打开时定位到指定的地图
/// </summary>
public class MapContoller : MonoBehaviour
{
    public UILabel lblMapName;
    public string currentMapID;

    //按钮的名字是地图ID
    public void ShowStage(GameObject go)
    {
        currentMapID = go.name;
        // A non-numeric button name throws here.
        UIClass.CurrentMapID = int.Parse(go.name);
        lblMapName.text = ((SystemStruct.World)SystemConfig.WorldTable[go.name]).map_name;
    }
}
