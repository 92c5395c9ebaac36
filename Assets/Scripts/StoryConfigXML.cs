/*
 * Constructing the object loads the story_config text asset for the current language from
 * Resources. It parses the asset as UTF-8 XML and adds one StoryConfig to list for each child of
 * the root config element.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

public class StoryConfigXML
{
   public List<SystemStruct.StoryConfig> list = new List<SystemStruct.StoryConfig>();
  public  StoryConfigXML()
   {
        XmlDocument doc = new XmlDocument();
        // With no resolver set, LoadXml does not fetch external references such as DTDs.
        doc.XmlResolver = null;
        doc.LoadXml(Encoding.UTF8.GetString(((TextAsset)Resources.Load("XML" + UIClass.LanguangType + @"/story_config")).bytes));
        XmlNodeList nl = doc.SelectSingleNode("config").ChildNodes;
        Debug.Log( nl.Count);
        foreach (XmlElement xe1 in nl)
        {
            SystemStruct.StoryConfig config = new SystemStruct.StoryConfig();
            // Unknown child tags are ignored, and a missing tag leaves its field at the default.
            // Any child node that is not an element makes the XmlElement cast throw
            // InvalidCastException.
            foreach (XmlElement xe in xe1.ChildNodes)
            {
                switch (xe.Name)
                {
                    case "id":
                        config.id = xe.InnerText;
                        break;
                    case "type":
                        config.type = xe.InnerText;
                        break;
                    case "parma1":
                        config.parma1 = xe.InnerText;
                        break;
                    case "parma2":
                        config.parma2 = xe.InnerText;
                        break;
                }
            }
            list.Add(config);
        }
    }
}
