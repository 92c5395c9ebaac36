using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

public class StoryXML
{
    public List<SystemStruct.StorySetp> list = new List<SystemStruct.StorySetp>();
    /// <summary>
    /// index picks the file: 3 loads "story_3" from the current language folder.
    /// </summary>
    public StoryXML(int index)
    {
        XmlDocument doc = new XmlDocument();
        // A null resolver keeps the parser from fetching external DTDs or entities.
        doc.XmlResolver = null;
        doc.LoadXml(Encoding.UTF8.GetString(((TextAsset)Resources.Load("XML" + UIClass.LanguangType + @"/story_" + index)).bytes));
        // The root must be AllStep. Otherwise SelectSingleNode returns null and ChildNodes throws.
        XmlNodeList nl = doc.SelectSingleNode("AllStep").ChildNodes;

        // One step per child element, kept in file order. A comment or text node among the
        // children fails the XmlElement cast.
        foreach (XmlElement xe1 in nl)
        {
            SystemStruct.StorySetp setp = new SystemStruct.StorySetp();
            foreach (XmlElement xe in xe1.ChildNodes)
            {
                // Names are matched case-sensitively and values stay raw strings, so number
                // formats are only checked where they are used. Unknown tags are skipped.
                // "RoleType" is stored in RoleTpye.
                switch (xe.Name)
                {
                    case "BGMusic":
                        setp.BGMusic = xe.InnerText;
                        break;
                    case "BGImage":
                        setp.BGImage = xe.InnerText;
                        break;
                    case "RoleType":
                        setp.RoleTpye = xe.InnerText;
                        break;
                    case "RoleName":
                        setp.RoleName = xe.InnerText;
                        break;
                    case "RoleImage":
                        setp.RoleImage = xe.InnerText;
                        break;
                    case "RolePos":
                        setp.RolePos = xe.InnerText;
                        break;
                    case "Body":
                        setp.Body = xe.InnerText;
                        break;
                    case "IsHide":
                        setp.IsHide = xe.InnerText;
                        break;
                    case "Sound":
                        setp.Sound = xe.InnerText;
                        break;
                    case "DisplayShock":
                        setp.DisplayShock = xe.InnerText;
                        break;
                    case "DisplayShockTime":
                        setp.DisplayShockTime = xe.InnerText;
                        break;
                    case "RolePShock":
                        setp.RolePShock = xe.InnerText;
                        break;
                    case "RolePShockPos":
                        setp.RolePShockPos = xe.InnerText;
                        break;
                    case "RolePShockTime":
                        setp.RolePShockTime = xe.InnerText;
                        break;
                    case "Effect":
                        setp.Effect = xe.InnerText;
                        break;
                    case "EffectPos":
                        setp.EffectPos = xe.InnerText;
                        break;
                }
            }
            list.Add(setp);
        }
    }
}
