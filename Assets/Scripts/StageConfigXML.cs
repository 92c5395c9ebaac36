/*
 * Loads the stage-map positions for the current language from two XML text assets, filling list
 * (main stages) and yzlist in file order.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;
using UnityEngine;

/// <summary>
/// 关卡地图的配置：主线关卡和远征关卡
/// </summary>
public class StageConfigXML
{
    public List<SystemStruct.StageMapConfig> list = new List<SystemStruct.StageMapConfig>();
    public List<SystemStruct.StageMapConfig> yzlist = new List<SystemStruct.StageMapConfig>();

    public StageConfigXML()
    {
        Read("stage_config", list);
        Read("yz_stage_config", yzlist);
    }

    //XML<语言>/name：<config><stage><useimage/><x/><y/></stage>...</config>
    void Read(string name, List<SystemStruct.StageMapConfig> configs)
    {
        XmlDocument doc = new XmlDocument();
        // With no resolver, DTDs and external entities in the asset are not fetched.
        doc.XmlResolver = null;
        // The path is XML plus the language number; for example, XML0/stage_config when
        // UIClass.LanguangType is 0.
        doc.LoadXml(Encoding.UTF8.GetString(((TextAsset)Resources.Load("XML" + UIClass.LanguangType + "/" + name)).bytes));
        // Every child of config must be an element with useimage, x and y; any other node type
        // fails the cast.
        foreach (XmlElement xe1 in doc.SelectSingleNode("config").ChildNodes)
        {
            SystemStruct.StageMapConfig config = new SystemStruct.StageMapConfig();
            config.useimage = xe1["useimage"].InnerText;
            // The invariant culture keeps "12.5" readable on devices that use a decimal comma.
            config.x = float.Parse(xe1["x"].InnerText, CultureInfo.InvariantCulture);
            config.y = float.Parse(xe1["y"].InnerText, CultureInfo.InvariantCulture);
            configs.Add(config);
        }
    }
}
